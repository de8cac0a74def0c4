/*
 * Decodes a tagged binary format into nested .NET objects: Dbase maps with string keys, int-keyed
 * dictionaries, typed arrays and boxed scalars. Decode first reads the shared-string header, which
 * may jump ahead to load a string table and then go back to the saved position, and only then
 * reads the root value. ReadValue reads a type tag and either returns a scalar or recurses into
 * ReadDbase, ReadIntDictionary or ReadArray, which call ReadValue again for their elements. Dbase
 * keys go through ReadShareString, which relies on the state that the header sets. Every container
 * uses the same framing: a zero count is followed by a bool that tells an empty container from
 * null.
 */
using System;
using System.Collections.Generic;

namespace Mars.Core
{
    public class JsonBinaryReader
    {
        /// <summary>
        /// Source of all bytes; InitShareStringEnv moves its Seek position forward and back.
        /// </summary>
        private PacketReader reader;
        /// <summary>
        /// Per-stream string table loaded from the header; Dbase keys below 10000 index into it.
        /// </summary>
        private List<string> shareStringList;
        /// <summary>
        /// Set from the first bool of the stream; decides whether Dbase keys are stored as table
        /// indices or as inline strings.
        /// </summary>
        private bool useShareString;

        public JsonBinaryReader(PacketReader reader)
        {
            this.reader = reader;
        }
        /// <summary>
        /// The header must come before the root value in the stream, so InitShareStringEnv has to
        /// run before ReadValue.
        /// </summary>
        public object Decode()
        {
            this.InitShareStringEnv();
            return this.ReadValue();
        }

        /// <summary>
        /// Reads a varint count, then that many pairs of a varint int key and a tagged value; a
        /// duplicate key makes Dictionary.Add throw.
        /// </summary>
        private Dictionary<int, object> ReadIntDictionary()
        {
            uint len = this.reader.ReadVarLenUint32();
            if (len == 0)
            {
                bool notNull = this.reader.ReadBool();
                if (!notNull) return null;
                return new Dictionary<int, object>();
            }
            // Counts at or above MAX_COUNT are rejected before the capacity below is allocated
            // from them.
            if (len >= JsonBinary.MAX_COUNT)
            {
                throw new Exception("The length of dictionary is overflow");
            }
            var dict = new Dictionary<int, object>((int)len);
            for (int i = 0; i < len; ++i)
            {
                int key = this.reader.ReadVarLenInt32();
                object val = this.ReadValue();
                dict.Add(key, val);
            }
            return dict;
        }
        
        /// <summary>
        /// Same count and null framing as ReadIntDictionary, but each key is read through
        /// ReadShareString, so the key format depends on useShareString.
        /// </summary>
        private Dbase ReadDbase()
        {
            uint len = this.reader.ReadVarLenUint32();
            if (len == 0)
            {
                bool notNull = this.reader.ReadBool();
                if (!notNull) return null;
                return new Dbase();
            }
            if (len >= JsonBinary.MAX_COUNT)
            {
                throw new Exception("The length of dictionary is overflow");
            }
            var dict = new Dbase(new object[]{len});
            for (int i = 0; i < len; ++i)
            {
                string key = this.ReadShareString();
                object val = this.ReadValue();
                dict.Add(key, val);
            }
            return dict;
        }
        
        /// <summary>
        /// After the count comes a single element-type tag that covers all elements, so the
        /// elements carry no tags of their own. Fixed-width readers are used here, while ReadValue
        /// uses varint readers for the same tags: a uint inside an array is read with ReadUint32,
        /// but as a standalone value with ReadVarLenUint32.
        /// </summary>
        private Array ReadArray()
        {
            uint len = this.reader.ReadVarLenUint32();
            if (len == 0)
            {
                bool notNull = this.reader.ReadBool();
                if (!notNull) return null;
                // The element tag is only read for a nonzero count, so an empty non-null array
                // always comes back as object[], whatever its element type would have been.
                return new object[]{};
            }
            if (len >= JsonBinary.MAX_COUNT)
            {
                throw new Exception("The length of array is overflow");
            }
            int type = this.reader.ReadInt8();
            switch (type)
            {
                case JsonBinary.TYPE_BOOLEAN:
                {
                    bool[] arr = new bool[len];
                    for (int i = 0; i < len; ++i)
                    {
                        arr[i] = this.reader.ReadBool();
                    }
                    return arr;
                }
                case JsonBinary.TYPE_BYTE:
                {
                    byte[] arr = new byte[len];
                    for (int i = 0; i < len; ++i)
                    {
                        arr[i] = (byte)this.reader.ReadUint8();
                    }
                    return arr;
                }
                case JsonBinary.TYPE_CHAR:
                {
                    char[] arr = new char[len];
                    for (int i = 0; i < len; ++i)
                    {
                        arr[i] = (char)this.reader.ReadUint16();
                    }
                    return arr;
                }
                case JsonBinary.TYPE_UINT16:
                {
                    ushort[] arr = new ushort[len];
                    for (int i = 0; i < len; ++i)
                    {
                        arr[i] = (ushort)this.reader.ReadUint16();
                    }
                    return arr;
                }
                case JsonBinary.TYPE_UINT32:
                {
                    uint[] arr = new uint[len];
                    for (int i = 0; i < len; ++i)
                    {
                        arr[i] =  this.reader.ReadUint32();
                    }
                    return arr;
                }
                case JsonBinary.TYPE_UINT64:
                {
                    ulong[] arr = new ulong[len];
                    for (int i = 0; i < len; ++i)
                    {
                        arr[i] =  this.reader.ReadUint64();
                    }
                    return arr;
                }
                case JsonBinary.TYPE_SBYTE:
                {
                    sbyte[] arr = new sbyte[len];
                    for (int i = 0; i < len; ++i)
                    {
                        arr[i] =  (sbyte)this.reader.ReadInt8();
                    }
                    return arr;
                }
                case JsonBinary.TYPE_INT16:
                {
                    short[] arr = new short[len];
                    for (int i = 0; i < len; ++i)
                    {
                        arr[i] =  (short)this.reader.ReadInt16();
                    }
                    return arr;
                }
                case JsonBinary.TYPE_INT32:
                {
                    int[] arr = new int[len];
                    for (int i = 0; i < len; ++i)
                    {
                        arr[i] =  this.reader.ReadInt32();
                    }
                    return arr;
                }
                case JsonBinary.TYPE_INT64:
                {
                    long[] arr = new long[len];
                    for (int i = 0; i < len; ++i)
                    {
                        arr[i] =  this.reader.ReadInt64();
                    }
                    return arr;
                }
                case JsonBinary.TYPE_FLOAT:
                {
                    float[] arr = new float[len];
                    for (int i = 0; i < len; ++i)
                    {
                        arr[i] =  this.reader.ReadFloat();
                    }
                    return arr;
                }
                case JsonBinary.TYPE_FIXED_FLOAT:
                {
                    // Each element is read with ReadFixedFloat, the same reader that ReadValue
                    // uses for a standalone TYPE_FIXED_FLOAT.
                    Float[] arr = new Float[len];
                    for (int i = 0; i < len; ++i)
                    {
                        arr[i] =  this.reader.ReadFixedFloat();
                    }
                    return arr;
                }
                case JsonBinary.TYPE_ENCRYPT_INT:
                {
                    EncryptInt[] arr = new EncryptInt[len];
                    for (int i = 0; i < len; ++i)
                    {
                        // Elements are read as fixed-width Int32 and then cast to EncryptInt; a
                        // standalone value uses ReadVarLenInt32 instead.
                        arr[i] = (EncryptInt)this.reader.ReadInt32();
                    }
                    return arr;
                }
                case JsonBinary.TYPE_DOUBLE:
                {
                    double[] arr = new double[len];
                    for (int i = 0; i < len; ++i)
                    {
                        arr[i] =  this.reader.ReadDouble();
                    }
                    return arr;
                }
                case JsonBinary.TYPE_DECINAL:
                {
                    decimal[] arr = new decimal[len];
                    for (int i = 0; i < len; ++i)
                    {
                        arr[i] =  this.reader.ReadDecimal();
                    }
                    return arr;
                }
                case JsonBinary.TYPE_STRING:
                {
                    string[] arr = new string[len];
                    for (int i = 0; i < len; ++i)
                    {
                        // String elements use ReadString2, while standalone strings use
                        // ReadVarLenString and keys use ReadString, so the three are read through
                        // different readers.
                        arr[i] =  this.reader.ReadString2();
                    }
                    return arr;
                }
                // Both Dbase tags decode the same way. Each element is a complete Dbase frame with
                // its own count and null flag, so individual elements can be null.
                case JsonBinary.TYPE_DBASE:
                case JsonBinary.TYPE_DBASE1:
                {
                    Dbase[] arr = new Dbase[len];
                    for (int i = 0; i < len; ++i)
                    {
                        arr[i] = this.ReadDbase();
                    }
                    return arr;
                }
                case JsonBinary.TYPE_INT_DICT:
                {
                    Dictionary<int, object>[] arr = new Dictionary<int, object>[len];
                    for (int i = 0; i < len; ++i)
                    {
                        arr[i] = this.ReadIntDictionary();
                    }
                    return arr;
                }
                // Each element is a full array frame with its own count and element tag, which
                // allows jagged arrays of mixed element types under an object[].
                case JsonBinary.TYPE_ARRAY:
                {
                    object[] arr = new object[len];
                    for (int i = 0; i < len; ++i)
                    {
                        arr[i] = this.ReadArray();
                    }
                    return arr;
                }
                // Mixed arrays: each element carries its own tag and is read by ReadValue. This
                // tag is handled only here, not in ReadValue, so it is valid only as an array
                // element type.
                case JsonBinary.TYPE_COMMON:
                {
                    object[] arr = new object[len];
                    for (int i = 0; i < len; ++i)
                    {
                        arr[i] = this.ReadValue();
                    }
                    return arr;
                }
                // The stream position has already moved past the tag when this throws.
                default:
                    throw new Exception(string.Format("Failed to parse type:{0}", type));
            }
        }

        /// <summary>
        /// Integer tags are read as varints, and narrower types are cast from the wider result. For
        /// TYPE_UINT16, a decoded 70000 cast to ushort keeps the low 16 bits in the default
        /// unchecked context, giving 4464.
        /// </summary>
        private object ReadValue()
        {
            int type = this.reader.ReadInt8();
            switch (type)
            {
                // TYPE_NULL has no payload bytes.
                case JsonBinary.TYPE_NULL:
                    return null;
                case JsonBinary.TYPE_BOOLEAN:
                    return this.reader.ReadBool();
                case JsonBinary.TYPE_BYTE:
                    return (byte)this.reader.ReadUint8();
                case JsonBinary.TYPE_CHAR:
                    return (char)this.reader.ReadUint16();
                case JsonBinary.TYPE_UINT16:
                    return (ushort)this.reader.ReadVarLenUint32();
                case JsonBinary.TYPE_UINT32:
                    return this.reader.ReadVarLenUint32();
                case JsonBinary.TYPE_UINT64:
                    return this.reader.ReadVarLenUint64();
                case JsonBinary.TYPE_SBYTE:
                    return (sbyte)this.reader.ReadInt8();
                case JsonBinary.TYPE_INT16:
                    return (short)this.reader.ReadVarLenInt32();
                case JsonBinary.TYPE_ENCRYPT_INT:
                    return (EncryptInt)this.reader.ReadVarLenInt32();
                case JsonBinary.TYPE_INT32:
                    return this.reader.ReadVarLenInt32();
                case JsonBinary.TYPE_INT64:
                    return this.reader.ReadVarLenInt64();
                case JsonBinary.TYPE_FLOAT:
                    return this.reader.ReadFloat();
                case JsonBinary.TYPE_FIXED_FLOAT:
                    return this.reader.ReadFixedFloat();
                case JsonBinary.TYPE_DOUBLE:
                    return this.reader.ReadDouble();
                case JsonBinary.TYPE_DECINAL:
                    return this.reader.ReadDecimal();
                case JsonBinary.TYPE_STRING:
                    return this.reader.ReadVarLenString();
                case JsonBinary.TYPE_DBASE:
                case JsonBinary.TYPE_DBASE1:
                    return this.ReadDbase();
                case JsonBinary.TYPE_INT_DICT:
                    return this.ReadIntDictionary();
                case JsonBinary.TYPE_ARRAY:
                    return this.ReadArray();
                default:
                    throw new Exception(string.Format("Failed to parse type:{0}", type));
            }
        }

        /// <summary>
        /// Layout when the flag is set: a uint32 byte length of the value section, the value
        /// section itself, then a varint count and that many strings. The position after the length
        /// is saved, the reader skips ahead by the length to reach the table, and then it returns
        /// to the saved position. For example, with Seek at 10 and a length of 120, the table is
        /// read from 130 and Seek is set back to 10.
        /// </summary>
        private void InitShareStringEnv()
        {
            this.useShareString = this.reader.ReadBool();
            if (this.useShareString)
            {
                this.shareStringList = new List<string>();
                int len = (int)this.reader.ReadUint32();
                // A uint32 above int.MaxValue turns negative after the cast and is rejected here.
                if (len < 0)
                {
                    throw new Exception("The offset of share string table is invalid");
                }
                int valueSeek = this.reader.Seek;
                this.reader.Seek += len;
                uint count = this.reader.ReadVarLenUint32();
                // The same MAX_COUNT limit as containers, checked before the list capacity is
                // allocated.
                if (count >= JsonBinary.MAX_COUNT)
                {
                    throw new Exception("The length of share string table is overflow");
                }
                this.shareStringList = new List<string>((int)count);
                for (int i = 0; i < count; ++i)
                {
                    this.shareStringList.Add(this.reader.ReadString());
                }
                // Without this restore, the root value in Decode would be read from after the
                // table instead of from the start of the value section.
                this.reader.Seek = valueSeek;
            }
        }

        /// <summary>
        /// With shared strings, a key is a varint index. Values from 10000 up select
        /// JsonBinaryWriter.staticShareStringList at index minus 10000 (10003 gives element 3), and
        /// lower values select the per-stream table.
        /// </summary>
        private string ReadShareString()
        {
            if (this.useShareString)
            {
                var strIndex = (int)this.reader.ReadVarLenUint32();
                // A varint above int.MaxValue turns negative after the cast.
                if (strIndex < 0)
                {
                    throw new Exception(string.Format("Invalid share string index:{0}", strIndex));
                }
                if (strIndex >= 10000)
                {
                    return JsonBinaryWriter.staticShareStringList[strIndex - 10000];
                }
                // The index must fall within the table read by InitShareStringEnv; an index past
                // its end throws.
                if (this.shareStringList == null || strIndex >= this.shareStringList.Count)
                {
                    throw new Exception(string.Format("Invalid share string index:{0}", strIndex));
                }
                return this.shareStringList[strIndex];
            }
            else
            {
                // Without shared strings, keys are stored inline and read with the same ReadString
                // used for table entries.
                return this.reader.ReadString();
            }
        }
    }
}
