/*
 * Maps CLR types and runtime values to the integer type tags declared here, and offers static
 * entry points that hand byte buffers to JsonBinaryReader and objects to JsonBinaryWriter. The
 * static constructor fills the 128-entry Code2Type table before any member is used. GetTypeDesc
 * can then resolve booleans, chars, strings, numeric primitives and decimal by a TypeCode lookup,
 * and only falls back to type checks for containers and other objects. The Deserialize overloads
 * funnel through a PacketReader, and the Serialize overloads through a PacketWriter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Mars.Core
{
    public class JsonBinary
    {
        public const int MAX_COUNT = 10000;

        /// <summary>
        /// The TypeDesc_* aliases below reuse these exact values, so changing one number changes
        /// both names.
        /// </summary>
        public const int TYPE_NULL = 0;
        public const int TYPE_STRING = 1;
        public const int TYPE_BOOLEAN = 2;
        public const int TYPE_CHAR = 3;
        public const int TYPE_SBYTE = 4;
        public const int TYPE_BYTE = 5;
        public const int TYPE_INT16 = 6;
        public const int TYPE_UINT16 = 7;
        public const int TYPE_INT32 = 8;
        public const int TYPE_UINT32 = 9;
        public const int TYPE_INT64 = 10;
        public const int TYPE_UINT64 = 11;
        public const int TYPE_FLOAT = 12;
        public const int TYPE_DOUBLE = 13;
        public const int TYPE_DBASE = 14;
        public const int TYPE_DBASE1 = 15;
        public const int TYPE_INT_DICT = 16;
        public const int TYPE_ARRAY = 17;
        public const int TYPE_COMMON = 18;
        public const int TYPE_FIXED_FLOAT = 19;
        public const int TYPE_DECINAL = 20;
        public const int TYPE_ENCRYPT_INT = 21;

        // JsonBinaryWriter 中使用的类型描述, 与 TYPE_* 一一对应
        public const int TypeDesc_None = TYPE_NULL;
        public const int TypeDesc_String = TYPE_STRING;
        public const int TypeDesc_Bool = TYPE_BOOLEAN;
        public const int TypeDesc_Char = TYPE_CHAR;
        public const int TypeDesc_Int8 = TYPE_SBYTE;
        public const int TypeDesc_UInt8 = TYPE_BYTE;
        public const int TypeDesc_Int16 = TYPE_INT16;
        public const int TypeDesc_UInt16 = TYPE_UINT16;
        public const int TypeDesc_Int32 = TYPE_INT32;
        public const int TypeDesc_UInt32 = TYPE_UINT32;
        public const int TypeDesc_Int64 = TYPE_INT64;
        public const int TypeDesc_UInt64 = TYPE_UINT64;
        public const int TypeDesc_Float = TYPE_FLOAT;
        public const int TypeDesc_Double = TYPE_DOUBLE;
        public const int TypeDesc_Dbase = TYPE_DBASE;
        public const int TypeDesc_NormalDbase = TYPE_DBASE1;
        public const int TypeDesc_IntDictionary = TYPE_INT_DICT;
        public const int TypeDesc_Array = TYPE_ARRAY;
        public const int TypeDesc_Object = TYPE_COMMON;
        public const int TypeDesc_FixedFloat = TYPE_FIXED_FLOAT;
        public const int TypeDesc_Decimal = TYPE_DECINAL;
        public const int TypeDesc_EncryptInt = TYPE_ENCRYPT_INT;


        /// <summary>
        /// Indexed by (int)TypeCode, with -1 marking codes that have no direct tag. Object, Empty,
        /// DBNull and DateTime are such codes, and they send GetTypeDesc on to its type checks.
        /// </summary>
        public static int[] Code2Type;
        /// <summary>
        /// Runs once before JsonBinary is first used, so Code2Type is filled before any GetTypeDesc
        /// call reads it.
        /// </summary>
        static JsonBinary()
        {
            Code2Type = new int[128];
            InitCode2Type();
        }
        static void InitCode2Type()
        {
            // Every slot is reset to -1 first, so unmapped codes stay distinct from TYPE_NULL,
            // which is 0.
            for (int i = 0; i < Code2Type.Length; i++)
            {
                Code2Type[i] = -1;
            }
            Code2Type[(int)TypeCode.Boolean] = TYPE_BOOLEAN;
            Code2Type[(int)TypeCode.String] = TYPE_STRING;
            Code2Type[(int)TypeCode.Char] = TYPE_CHAR;
            Code2Type[(int)TypeCode.SByte] = TYPE_SBYTE;
            Code2Type[(int)TypeCode.Byte] = TYPE_BYTE;
            Code2Type[(int)TypeCode.Int16] = TYPE_INT16;
            Code2Type[(int)TypeCode.UInt16] = TYPE_UINT16;
            Code2Type[(int)TypeCode.Int32] = TYPE_INT32;
            Code2Type[(int)TypeCode.UInt32] = TYPE_UINT32;
            Code2Type[(int)TypeCode.Int64] = TYPE_INT64;
            Code2Type[(int)TypeCode.UInt64] = TYPE_UINT64;
            Code2Type[(int)TypeCode.Single] = TYPE_FLOAT;
            Code2Type[(int)TypeCode.Double] = TYPE_DOUBLE;
            Code2Type[(int)TypeCode.Decimal] = TYPE_DECINAL;
        }
        //数据对象
        public static int GetTypeDesc(Type t)
        {
            // The table lookup is tried first, then the assignability checks in order, and the
            // first match wins: a type that is both a Dbase and an IList yields TYPE_DBASE.
            // Type.GetTypeCode reports an enum by its underlying type, so an int-backed enum maps
            // to TYPE_INT32.
            int code = (int)Type.GetTypeCode(t);
            int ret = Code2Type[code];
            if (ret != -1)
            {
                return ret;
            }
            if (typeof(Dbase).IsAssignableFrom(t))
            {
                return TYPE_DBASE;
            }
            if (typeof(IList).IsAssignableFrom(t))
            {
                return TYPE_ARRAY;
            }
            // IsAssignableFrom accepts only Dictionary<string, object> and its subclasses. A
            // Dictionary<string, int> is not assignable and ends as TYPE_COMMON.
            if (typeof(Dictionary<string, object>).IsAssignableFrom(t))
            {
                return TYPE_DBASE1;
            }
            if (typeof(Dictionary<int, object>).IsAssignableFrom(t))
            {
                return TYPE_INT_DICT;
            }
            return TYPE_COMMON;
        }

        //运行时数据对象
        public static int GetTypeDesc(object v)
        {
            // Null has no type to inspect, so it is tagged TYPE_NULL up front. Beyond the checks
            // of the Type overload, this runtime overload also tags Float as TYPE_FIXED_FLOAT and
            // EncryptInt as TYPE_ENCRYPT_INT.
            if (v == null)
            {
                return TYPE_NULL;
            }
            // Uses the value's actual runtime type, so a boxed short held in an object variable
            // still maps to TYPE_INT16.
            int code = (int)Type.GetTypeCode(v.GetType());
            int ret = Code2Type[code];
            if (ret != -1)
            {
                return ret;
            }

            if (v is Dbase)
            {
                return TYPE_DBASE;
            }
            if (v is IList)
            {
                return TYPE_ARRAY;
            }
            if (v is Dictionary<string, object>)
            {
                return TYPE_DBASE1;
            }
            if (v is Dictionary<int, object>)
            {
                return TYPE_INT_DICT;
            }
            if (v is Float)
            {
                return TYPE_FIXED_FLOAT;
            }
            if (v is EncryptInt)
            {
                return TYPE_ENCRYPT_INT;
            }
            return TYPE_COMMON;
        }

        /// <summary>
        /// bs must not be null, because its Length is read before any decoding starts.
        /// </summary>
        public static object Deserialize(byte[] bs)
        {
            return Deserialize(bs, 0, bs.Length);
        }

        public static object Deserialize(byte[] bs, int offset, int count)
        {
            // offset and count bound the slice the reader sees, so a payload can be decoded from
            // inside a larger buffer.
            PacketReader reader = new PacketReader(bs, offset, count);
            return Deserialize(reader);
        }

        public static object Deserialize(PacketReader reader)
        {
            return new JsonBinaryReader(reader).Decode();
        }

        public static T Deserialize<T>(byte[] bs)
        {
            return Deserialize<T>(bs, 0, bs.Length);
        }

        public static T Deserialize<T>(byte[] bs, int offset, int count)
        {
            PacketReader reader = new PacketReader(bs, offset, count);
            return Deserialize<T>(reader);
        }

        public static T Deserialize<T>(PacketReader reader)
        {
            // A null result becomes default(T), for example 0 for int. Any other value is cast
            // directly, so a boxed int requested as long throws InvalidCastException instead of
            // being converted.
            object obj = Deserialize(reader);
            if (obj == null)
                return default(T);
            return (T)obj;
        }
        public static byte[] Serialize(object v, bool sharestring)
        {
            // Encodes into the writer returned by PacketWriter.CurWriter rather than a new one, so
            // the returned array is whatever that writer's ToArray yields after Encode.
            PacketWriter writer = PacketWriter.CurWriter;
            Serialize(writer, v, sharestring);
            return writer.ToArray();
        }

        public static void Serialize(PacketWriter writer, object v, bool sharestring)
        {
            // sharestring is handed to Encode unchanged.
            new JsonBinaryWriter(writer).Encode(v, sharestring);
        }
    }
}
