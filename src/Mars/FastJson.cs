/*
 * Turns an object graph into the FJSN binary format by reflection, and rebuilds it from bytes.
 * SerializeObject dispatches on the runtime type: enums, dictionaries, Float, primitives, strings,
 * collections, and otherwise the public instance fields of the object. Containers recurse through
 * it, and values equal to their type's default are dropped while enableValueCheck is on.
 * DeserializeObject reads a tag and uses the requested CLR type to decide how containers are
 * built. Maps with no usable target type become defaultType. Both static flags are set by each
 * public call and read by the helpers later in that call.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text;
using System.Collections.Generic;
using Mars;

namespace Mars {

/// <summary>
/// All members are static, so every caller shares enableValueCheck and defaultType.
/// </summary>
public class FastJson {
    private static Type objectType = typeof(object);
    private static Type IDictType = typeof(IDictionary);
    /// <summary>
    /// Set to Mars.Core.Dbase by every BinaryDeserialize call. A dictionary or user-object record
    /// whose target type is object is built as this type.
    /// </summary>
    private static Type defaultType;
    /// <summary>
    /// Set by each BinarySerialize call and read by IsDefaultValue. Being static, it is shared by
    /// any serializations that overlap.
    /// </summary>
    private static bool enableValueCheck = false;

    /// <summary>
    /// The 4-byte signature that GetBytes puts at the start of every blob and IsFastJson checks.
    /// </summary>
    public static byte[] FourCC = Encoding.ASCII.GetBytes("FJSN");

    #region public interface
    // serialize binary
    public static void BinarySerialize(string filename, object jsonOb, bool enableValueCheck = true, int capacity = 0x100000) {
        // The result is null only when jsonOb is null, which is turned into an exception here.
        byte[] bytes = BinarySerialize(jsonOb, enableValueCheck, capacity);
        if (bytes == null) {
            throw new Exception(string.Format("[FastJson] Failed to Serialize db to file, empty dbase! file={0}", filename));
        }
        // Create the file, or overwrite if the file exists.
        if (File.Exists(filename)) {
            // An existing file is removed first, then written whole.
            File.Delete(filename);
        }
        File.WriteAllBytes(filename, bytes);
    }

    /// <summary>
    /// capacity fixes the writer buffer size; a graph that encodes larger throws during writing. A
    /// null root returns null rather than a blob holding a null record.
    /// </summary>
    public static byte[] BinarySerialize(object jsonOb, bool enableValueCheck = true, int capacity = 1024 * 1024) {
        if (jsonOb == null) {
            return null;
        }

        // The flag stays in effect after this call, until the next serialization sets it.
        FastJson.enableValueCheck = enableValueCheck;
        BinaryJsonWriter JSONWriter = new BinaryJsonWriter(capacity);
        SerializeObject(jsonOb, JSONWriter);

        return JSONWriter.GetBytes();
    }

    // deserialize binary
    public static T BinaryDeserialize<T>(string filename) {
        byte[] bytes = File.ReadAllBytes(filename);
        if (bytes == null) {
            return default(T);
        }
        return BinaryDeserialize<T>(bytes);
    }

    public static T BinaryDeserialize<T>(byte[] rawBytes) {
        // default type
        defaultType = typeof(Mars.Core.Dbase);

        // check FourCC
        if (IsFastJson(rawBytes) == false) {
            // Input without the signature yields default(T) instead of an exception.
            return default(T);
        }

        BinaryJsonReader JSONReader = new BinaryJsonReader(rawBytes);

        // T steers how containers are built; the final cast throws InvalidCastException if the
        // stored root does not produce a T.
        return (T)DeserializeObject(JSONReader, typeof(T));
    }

    public static Mars.Core.Dbase BinaryDeserialize(string filename) {
        byte[] bytes = File.ReadAllBytes(filename);
        if (bytes == null) {
            return null;
        }
        return BinaryDeserialize(bytes);
    }

    public static Mars.Core.Dbase BinaryDeserialize(byte[] rawBytes) {
        // default type
        defaultType = typeof(Mars.Core.Dbase);

        // check FourCC
        if (IsFastJson(rawBytes) == false) {
            return null;
        }

        BinaryJsonReader JSONReader = new BinaryJsonReader(rawBytes);

        // The as cast yields null when the root is not a Dbase.
        return DeserializeObject(JSONReader, defaultType) as Mars.Core.Dbase;
    }

    #endregion

    #region internal class funtions 
    // 序列化各种类型对象
    private static void SerializeObject(object jsonOb, IJsonWriter JSONWriter) {
        // A null becomes a bare eJT_Null tag.
        if (jsonOb == null) {
            JSONWriter.WriteNull(jsonOb);
            return;
        }

        if (jsonOb is Enum) {
            // Unboxing to int works only for enums whose underlying type is int; others throw
            // InvalidCastException. The number is stored, not the name.
            JSONWriter.WriteEnum((int)jsonOb);
            return;
        }
        // 字典类型
        else if (jsonOb is IDictionary) {
            // Dictionaries are caught before the TypeCode switch, so they never reach the
            // IEnumerable branch and are never written as arrays.
            SerializeDictionary(jsonOb as IDictionary, JSONWriter);
            return;
        }
        else if (jsonOb is Float) {
            // 这里处理用户自定义类型Float 
            JSONWriter.WriteSingle(((Float)jsonOb).flt_value);
            return;
        }

        // 其他对象类型
        Type type = jsonOb.GetType();

        switch (Type.GetTypeCode(type)) {
            case TypeCode.Boolean:
                JSONWriter.WriteBoolean((bool)jsonOb);
                break;

            case TypeCode.Byte:
                JSONWriter.WriteByte((System.Byte)jsonOb);
                break;

            case TypeCode.Empty:
            case TypeCode.DBNull:
                JSONWriter.WriteNull(jsonOb);
                break;

            case TypeCode.Single:
                JSONWriter.WriteSingle((System.Single)jsonOb);
                break;

            case TypeCode.Double:
                // Doubles go through WriteDouble, which stores them as 4-byte floats.
                JSONWriter.WriteDouble((System.Double)jsonOb);
                break;

            case TypeCode.Int16:
                JSONWriter.WriteInt16((System.Int16)jsonOb);
                break;

            case TypeCode.Int32:
                JSONWriter.WriteInt32((System.Int32)jsonOb);
                break;

            case TypeCode.Int64:
                JSONWriter.WriteInt64((System.Int64)jsonOb);
                break;

            case TypeCode.SByte:
                JSONWriter.WriteSByte((System.SByte)jsonOb);
                break;

            case TypeCode.UInt16:
                JSONWriter.WriteUInt16((System.UInt16)jsonOb);
                break;

            case TypeCode.UInt32:
                JSONWriter.WriteUInt32((System.UInt32)jsonOb);
                break;

            case TypeCode.UInt64:
                JSONWriter.WriteUInt64((System.UInt64)jsonOb);
                break;

            case TypeCode.String:
                // Strings longer than 2 characters use the pool: "abc" costs 1 + 2 = 3 body bytes.
                // Shorter ones go inline: "ab" costs 1 + 4 + 2 = 7 and "" costs 5.
                if ((jsonOb as string).Length > 2) {
                    JSONWriter.WriteSharedString((string)jsonOb);
                }
                else {
                    JSONWriter.WriteString((string)jsonOb);
                }
                break;

            case TypeCode.Char:
            case TypeCode.Decimal:
            case TypeCode.DateTime:
                // These TypeCodes have no encoding and throw.
                throw new Exception(string.Format("Unsupported type when Serialize Json, type={0}", type.Name));

            default:
                // Remaining TypeCode.Object values: any non-dictionary IEnumerable, such as an
                // array or list, becomes an array, and anything else is written field by field.
                if (jsonOb is IEnumerable) {
                    SerializeArray(jsonOb as IEnumerable, JSONWriter);
                }
                else {
                    SerializeUserObject(jsonOb, type, JSONWriter);
                }
                break;
        }
    }

    // 序列化字典
    private static void SerializeDictionary(IDictionary dict, IJsonWriter JSONWriter) {
        IDictionaryEnumerator e = dict.GetEnumerator();
        int count = 0;
        // Entries are buffered first because the count written in the header must exclude the
        // skipped ones.
        List<object> keys = new List<object>();
        List<object> vals = new List<object>();

        // 和userObject序列化实现统一格式
        while (e.MoveNext()) {

            // 自动忽略一些属性值
            bool defVal = IsDefaultValue(e.Entry.Value);
            // Only the value is tested; an entry whose value is a default is dropped along with
            // its key.
            if (defVal) {
                continue;
            }

            keys.Add(e.Entry.Key);
            vals.Add(e.Entry.Value);
            count++;
        }

        // write dict len
        JSONWriter.WriteDictionary(count);

        // using the same format with SerializeUserObject. type? key1, value1? key2, value2? ...

        for (int i = 0; i < count; i++) {
            // Keys and values each carry their own tag, so maps with mixed key or value types can
            // be read back through DeserializeObject.
            SerializeObject(keys[i], JSONWriter);
            SerializeObject(vals[i], JSONWriter);
        }
    }

    // 序列化数组
    private static void SerializeArray(IEnumerable arr_, IJsonWriter JSONWriter) {
        IEnumerator e = arr_.GetEnumerator();
        int count = 0;
        List<object> objs = new List<object>();

        // The sequence is enumerated once and buffered, so its count is known before the header is
        // written.
        while (e.MoveNext()) {
            objs.Add(e.Current);
            count++;
        }

        // element type
        Type eleType = arr_.GetType().GetElementType();
        // GetElementType is non-null only for array types, so a List<T> or any other collection
        // falls back to object and gets per-element tags.
        if (eleType == null) {
            eleType = objectType;
        }

        // array type
        JSONType elemJsonType = JSONType.eJT_UserObject;
        // Float[] is declared as eJT_Single, and WriteObject then writes each flt_value without a
        // tag.
        if (eleType == typeof(Float)) {
            elemJsonType = JSONType.eJT_Single;
        }
        // just using basic type
        else {
            TypeCode tcode = Type.GetTypeCode(eleType);
            // For example, int[] maps to eJT_Int32, while object[] or an array of a class maps to
            // eJT_UserObject.
            elemJsonType = GetJsonType(tcode);
        }

        // write type and array len
        JSONWriter.WriteArray(elemJsonType, count);

        // ok, write object one by one
        if (elemJsonType != JSONType.eJT_UserObject) {
            // Typed elements are bare payloads: int[]{1,2} becomes tag, type byte, count 2, then 8
            // bytes.
            for (int i = 0; i < count; i++) {
                JSONWriter.WriteObject(elemJsonType, objs[i]);
            }
        }
        // userobject? using reflection to serialize
        else {
            // Otherwise each element is a full tagged record, so nulls and mixed types are
            // allowed.
            foreach (object ob in objs) {
                SerializeObject(ob, JSONWriter);
            }
        }
    }

    // 序列化自定义的对象, 使用反射机制.
    private static void SerializeUserObject(object jsonOb, Type type, IJsonWriter JSONWriter) {
        // GetFields() returns public static fields as well, so the loop below filters out the
        // static ones.
        FieldInfo[] fields = type.GetFields();
        int count = 0;

        List<string> keys = new List<string>();
        List<object> vals = new List<object>();

        foreach (FieldInfo field in fields) {
            // NOTE: 是public并且非static的field才需要保存
            if (field.IsPublic == false || field.IsStatic) {
                continue;
            }

            // ok, will write string, using string as key
            string key = field.Name;
            // Field order comes from reflection; the reader matches fields by name, not by
            // position.
            object oVal = field.GetValue(jsonOb);

            // 自动忽略一些属性值
            bool defVal = IsDefaultValue(oVal);
            // A field left out here keeps whatever value the type's parameterless constructor
            // gives it on deserialization.
            if (defVal) {
                continue;
            }

            keys.Add(key);
            vals.Add(oVal);
            count++;
        }

        // write user obj(object)
        JSONWriter.WriteUserObject(count);

        for (int i = 0; i < count; i++) {
            string key = keys[i];
            object val = vals[i];

            // ok. write key/val
            SerializeObject(key, JSONWriter);
            SerializeObject(val, JSONWriter);
        }
    }

    // 反序列化
    private static object DeserializeObject(IJsonReader JSONReader, Type type = null) {
        // The tag alone decides what is read; type only guides container construction and the
        // conversion of Int32 to float.
        JSONType jsonType = JSONReader.ReadType();

        switch (jsonType) {
            // null
            case JSONType.eJT_Null:
                return null;

            // 布尔类型
            case JSONType.eJT_Boolean:
                return JSONReader.ReadBoolean();

            // SByte
            case JSONType.eJT_SByte:
                return JSONReader.ReadSByte();

            // Int16
            case JSONType.eJT_Int16:
                return JSONReader.ReadInt16();

            // Int32
            case JSONType.eJT_Int32:
                // An integer stored where a float is expected is converted to float here.
                if (type == typeof(float)) {
                    return (float)(JSONReader.ReadInt32());
                }
                return JSONReader.ReadInt32();

            // Int64
            case JSONType.eJT_Int64:
                return JSONReader.ReadInt64();

            // Byte
            case JSONType.eJT_Byte:
                return JSONReader.ReadByte();

            // UInt16
            case JSONType.eJT_UInt16:
                return JSONReader.ReadUInt16();

            // UInt32
            case JSONType.eJT_UInt32:
                return JSONReader.ReadUInt32();

            // UInt64
            case JSONType.eJT_UInt64:
                return JSONReader.ReadUInt64();

            // float(Single/Double)
            case JSONType.eJT_Single:
			case JSONType.eJT_Double:
                // Both tags are read as 4-byte singles, matching the writer's narrowing, so double
                // targets receive a boxed float.
                return JSONReader.ReadSingle();

            // String
            case JSONType.eJT_String:
                return JSONReader.ReadString();
            
            // SharedString
            case JSONType.eJT_SharedString:
                return JSONReader.ReadSharedString();

            // Array
            case JSONType.eJT_Array:
                // Arrays depend on the target type to choose their result shape.
                return DeserializeArray(type, JSONReader);

            // Dictionary
            case JSONType.eJT_Dictionary:
            case JSONType.eJT_UserObject:
                // Both tags share the layout of a count followed by pairs. An IDictionary or
                // object target yields a map, and any other type is filled field by field.
                if (IDictType.IsAssignableFrom(type) || type == objectType) {
                    return DeserializeDictionary(type, JSONReader);
                }
                else {
                    return DeserializeUserObject(type, JSONReader);
                }

            // Enum
            case JSONType.eJT_Enum:
                // Enums come back as int; DeserializeUserObject and DeserializeArray convert them
                // when the target is an enum.
                return JSONReader.ReadInt32();

            default:
                throw new Exception("Unkown JSON type, type=" + type);
        }
    }

    // 反序列化字典
    private static object DeserializeDictionary(Type type, IJsonReader JSONReader) {
        // [type] val_type, key1, val1, key2, val2, ...
        Type valueType = null;
        // The value type is the second generic argument; non-generic maps such as Hashtable read
        // their values as object.
        Type[] genericTypes = type.GetGenericArguments();
        if (genericTypes == null || genericTypes.Length != 2) {
            valueType = objectType;
        }
        else {
            valueType = genericTypes[1];
        }

        // An untyped map is built as defaultType, which only the public BinaryDeserialize methods
        // set.
        if (type == objectType)
            type = defaultType;

        IDictionary dict = Activator.CreateInstance(type) as IDictionary;
        int count = JSONReader.ReadInt32();
        for (int i = 0; i < count; i++) {
            // Keys are read with no target type. Values get valueType so that nested containers
            // know what to build.
            object keyOb = DeserializeObject(JSONReader);
            object value = DeserializeObject(JSONReader, valueType);
            // Add is used rather than the indexer, so a repeated key follows the dictionary type's
            // Add behaviour.
            dict.Add(keyOb, value);
        }

        return dict;
    }

    // 反序列化用户自定义类型(class、struct)
    private static object DeserializeUserObject(Type type, IJsonReader JSONReader) {
        // [class_name] key1, value1, key2, value2, ...
        object jsonOb = Activator.CreateInstance(type);

        // key1, val1, key2, val2 ...
        int count = JSONReader.ReadInt32();
        for (int i = 0; i < count; i++) {
            string key = (string)DeserializeObject(JSONReader);
            // Fields are found by name among public fields; the key record is a string, whether
            // pooled or inline.
            FieldInfo fi = type.GetField(key);
            object val = null;
            if (fi == null) {
                // The value of an unknown field is still read and then dropped, which keeps the
                // reader positioned at the next key.
                val = DeserializeObject(JSONReader, objectType);
            }
            else
            {
                val = DeserializeObject(JSONReader, fi.FieldType);
            }

            if (fi != null) {
                // enum: field is enum, and val(string) is converted to string(because of json) 
                if (fi.FieldType.IsEnum && val is string) {
                    // Enum values stored as names are parsed into the field's enum type.
                    val = Enum.Parse(fi.FieldType, val as string);
                }

                fi.SetValue(jsonOb, val);
            }
        }

        return jsonOb;
    }

    // 反序列化数组
    private static object DeserializeArray(Type type, IJsonReader JSONReader) {
        // After the eJT_Array tag come the element type byte and then the 4-byte count, matching
        // WriteArray.
        JSONType eleType = JSONReader.ReadType();
        int count = JSONReader.ReadInt32();

        // Throws NullReferenceException when no target type is given. A generic list target takes
        // its element type from its type argument.
        Type clrType = type.IsGenericType ? type.GetGenericArguments()[0] : type.GetElementType();

        IList arr = null;

        // 用户类型
        if (clrType != null) {
            // An array or list target collects into an ArrayList and is converted to that element
            // type at the end.
            arr = new ArrayList();
        }
        // 数值类型(带类型)
        else {
            // With no element type from the target (for example, an object target), the element
            // tag picks a typed array. Any other tag falls to an ArrayList that becomes an
            // object[].
            switch (eleType) {
                case JSONType.eJT_Boolean:
                    arr = new bool[count];
                    break;

                // binary
                case JSONType.eJT_Byte:
                    arr = new byte[count];
                    break;

                case JSONType.eJT_UInt16:
                    arr = new UInt16[count];
                    break;

                case JSONType.eJT_UInt32:
                    arr = new UInt32[count];
                    break;

                case JSONType.eJT_UInt64:
                    arr = new UInt64[count];
                    break;

                // normal
                case JSONType.eJT_SByte:
                    arr = new sbyte[count];
                    break;

                case JSONType.eJT_Int16:
                    arr = new Int16[count];
                    break;

                case JSONType.eJT_Int32:
                    arr = new Int32[count];
                    break;

                case JSONType.eJT_Int64:
                    arr = new Int64[count];
                    break;

                case JSONType.eJT_String:
                    arr = new string[count];
                    break;

                case JSONType.eJT_Single:
                    arr = new Single[count];
                    break;

                case JSONType.eJT_Double:
                    arr = new Double[count];
                    break;

                default:
                    // array
                    arr = new ArrayList();
                    clrType = objectType;
                    break;
            }
        }

        for (int index = 0; index < count; index++) {
            object val = null;

            // Typed elements have no tags, so the reader is told their type; user-object elements
            // each carry their own tag.
            if (eleType != JSONType.eJT_UserObject) {
                val = JSONReader.ReadObject(eleType);
            } else {
                val = DeserializeObject(JSONReader, clrType);
            }

            // float 元素: int / Float 转为 float
			if (clrType == typeof(float)) {
				// Float targets accept ints as well as Float values.
				if (val is int) {
					val = (float)((int)val);
				}
                // Single(float/int), Double(int)
                else if (val is Float) {
                    val = ((Float)val).flt_value;
                }
			}

            // NOTE: 特殊处理 Float类型, 我们读取出来是int, 需要装箱一下
            if (clrType == typeof(Float) && val is int) {
                // Float targets receive ints wrapped through Float.New.
                val = Float.New((int)val);          // 这时候, 从reader读取到的值都是int.转换一下, 写入float类型
            }

            if (clrType != null && clrType.IsEnum) {
                // Enum elements are rebuilt either from a name or from a number.
                val = val is string ? Enum.Parse(clrType, val as string) : Enum.ToObject(clrType, val);
            }

            if (clrType != null) {
                arr.Add(val);
            } else {
                // Typed arrays are filled by index, so each value must already match the element
                // type.
                arr[index] = val;
            }
        }

        if (clrType != null) {
            Array ret = (arr as ArrayList).ToArray(clrType);
            // An array target gets the array itself; any other target is built from it. For
            // List<int>, clrType is int, so an int[] is passed to new List<int>(int[]).
            return type.IsInstanceOfType(ret) ? ret : Activator.CreateInstance(type, ret);
        }

        return arr;
    }

    // 是否是默认值(c#)
    static bool IsDefaultValue(object value) {
        // With checking off, nothing is skipped.
        if (enableValueCheck == false)
            return false;

        // null is not treated as default value
        if (value == null)
            return false;

        Type type = value.GetType();
        if (type.IsEnum) {
            // 以 0 值为default值
            var defVal = Activator.CreateInstance(type);
            // For enums, the default is the zero value that Activator.CreateInstance produces.
            return value.Equals(defVal);
        }

        switch (Type.GetTypeCode(type)) {
            case TypeCode.Boolean:
                return value.Equals(false);

            case TypeCode.Byte:
            case TypeCode.SByte:
            case TypeCode.UInt16:
            case TypeCode.UInt32:
            case TypeCode.UInt64:
            case TypeCode.Int16:
            case TypeCode.Int32:
            case TypeCode.Int64:
                // ChangeType boxes a zero of the same type, because a boxed Int32 0 would never
                // Equal a boxed long 0.
                return value.Equals(Convert.ChangeType(0, type));


            case TypeCode.Single:
                return value.Equals(0.0f);

            case TypeCode.Double:
                return value.Equals((double)0);

            case TypeCode.Empty:
            case TypeCode.DBNull:
                return true;

            case TypeCode.String:
				// Nulls have already returned, so a string is never treated as default; empty
				// strings are kept.
				return value == null;
				
            case TypeCode.Object:
                // Objects and collections are never skipped.
                return false;

            default:
                // Char, Decimal and DateTime values land here, so with checking on they throw
                // during the field or entry scan, before SerializeObject is reached.
                throw new System.Exception(string.Format("Unexpected type found in function IsDefaultValue. type={0} value={1}", type, value));
        }
    }

    public static bool IsFastJson(byte[] rawBytes) {
        // Null input or input shorter than 4 bytes is rejected.
        if (rawBytes == null || rawBytes.Length < 4)
            return false;

        for (int i = 0; i < 4; ++i) {
            if (FourCC[i] != rawBytes[i])
                return false;
        }

        return true;
    }

    // get json type
    static JSONType GetJsonType(TypeCode tcode) {
        // Used only for array element types: a non-primitive maps to eJT_UserObject, so each
        // element is written as its own tagged record.
        switch (tcode) {
            case TypeCode.Boolean:
                return JSONType.eJT_Boolean;

            case TypeCode.Byte:
                return JSONType.eJT_Byte;

            case TypeCode.UInt16:
                return JSONType.eJT_UInt16;

            case TypeCode.UInt32:
                return JSONType.eJT_UInt32;

            case TypeCode.UInt64:
                return JSONType.eJT_UInt64;

            case TypeCode.SByte:
                return JSONType.eJT_SByte;

            case TypeCode.Int16:
                return JSONType.eJT_Int16;

            case TypeCode.Int32:
                return JSONType.eJT_Int32;

            case TypeCode.Int64:
                return JSONType.eJT_Int64;

            case TypeCode.String:
                return JSONType.eJT_String;

            case TypeCode.Single:
                return JSONType.eJT_Single;

            case TypeCode.Double:
                return JSONType.eJT_Double;

            case TypeCode.Empty:
            case TypeCode.Char:
            case TypeCode.DBNull:
            case TypeCode.DateTime:
            case TypeCode.Decimal:
            case TypeCode.Object:
            default:
                return JSONType.eJT_UserObject;
        }
    }

    #endregion
}

}
