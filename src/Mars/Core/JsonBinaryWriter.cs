/*
 * Serializes a tree of primitives, strings, string- and int-keyed dictionaries, Dbase objects and
 * lists into a PacketWriter as a tagged binary format. Encode writes a bool header saying whether
 * dictionary keys are shared, then hands the value to WriteValue. WriteValue writes a type tag and
 * then the payload, passing collections to WriteDbase, WriteIntDictionary or WriteArray, which
 * call back into WriteValue for their members. With sharing on, keys become integer ids: a fixed
 * static table supplies ids from 10000, and keys first seen during the call get ids from 0 in
 * order of appearance. The per-call table is appended after the value, and a placeholder near the
 * start is patched with its offset, so the state that InitShareStringEnv sets up must live until
 * UninitShareStringEnv finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Mars.Core
{
    /// <summary>
    /// Sharing state lives in instance fields, so one instance must not run two Encode calls at
    /// once; each Encode with sharing enabled starts a fresh dynamic table.
    /// </summary>
    public class JsonBinaryWriter
    {
        #region 构造函数/成员变量
        private PacketWriter writer;

        /// <summary>
        /// Builds the reverse lookup with slot = id - 10000, so the ids must be unique and run
        /// without gaps from 10000 to 10000 + Count - 1; otherwise the indexing throws or leaves a
        /// slot null. For example, "talentv" at 10012 lands in slot 12 of the 13-entry list.
        /// </summary>
        static JsonBinaryWriter()
        {
            // 可以确定badge中的key都是字符串
            staticShareStringDic = new Dictionary<string, int>
            {
                { "level", 10000 },
                { "name", 10001 },
                { "classId", 10002 },
                { "spirit", 10003 },
                { "iid", 10004 },
                { "msut", 10005 },
                { "officer", 10006 },
                { "lsut", 10007 },
                { "expt", 10008 },
                { "expv", 10009 },
                { "owner", 10010 },
                { "amount", 10011 },
                { "talentv", 10012 },
            };
            staticShareStringList = new string[staticShareStringDic.Count];
            foreach (var item in staticShareStringDic)
            {
                staticShareStringList[item.Value - 10000] = item.Key;
            }
        }
        /// <summary>
        /// Encode writes from the writer's current Seek position onward and leaves Seek at the end
        /// of everything it wrote.
        /// </summary>
        public JsonBinaryWriter(PacketWriter writer)
        {
            this.writer = writer;
        }
        #endregion

        #region 序列化
        /// <summary>
        /// The three calls must run in this order: Init writes the header and placeholder that
        /// Uninit later patches. With stringshared false, only a false header precedes the value,
        /// and keys are written as plain strings.
        /// </summary>
        public void Encode(object value, bool stringshared)
        {
            InitShareStringEnv(stringshared);
            WriteValue(value);
            UninitShareStringEnv();
        }
        #endregion

        #region 字符串重用
        /// <summary>
        /// These static tables are shared by every instance and are never written to the stream;
        /// only their ids from 10000 upward appear in the output.
        /// </summary>
        public static Dictionary<string, int> staticShareStringDic;
        public static string[] staticShareStringList;
        /// <summary>
        /// An id in the dynamic table is always the key's position in shareStringList, because both
        /// are filled together in WriteShareString.
        /// </summary>
        private Dictionary<string, int> shareStringDic;
        private List<string> shareStringList;
        /// <summary>
        /// Holds the last id handed out; it starts at -1 so the first new key gets id 0.
        /// </summary>
        private int curShareStringIndex;
        private bool useShareString = false;

        /// <summary>
        /// Records the write position just after the four-byte placeholder; the offset is measured
        /// from here and the patch goes four bytes earlier.
        /// </summary>
        private int shareStringOffsetSeek;
        /// <summary>
        /// When sharing is disabled, this writes only the false flag and leaves any tables from an
        /// earlier call untouched, because nothing will read them.
        /// </summary>
        private void InitShareStringEnv(bool isEnable)
        {
            useShareString = isEnable;
            if (!useShareString)
            {
                writer.WriteBool(useShareString);
                return;
            }
            shareStringDic = new Dictionary<string, int>();
            shareStringList = new List<string>();
            curShareStringIndex = -1;
            useShareString = isEnable;

            writer.WriteBool(useShareString);
            if (useShareString)
            {
                // Writes a zero placeholder that UninitShareStringEnv overwrites with the distance
                // to the appended string table.
                writer.WriteInt32(0);
                shareStringOffsetSeek = writer.Seek;
            }
        }
        /// <summary>
        /// The static table is checked first, so a key listed there never enters the dynamic list.
        /// Example: with an empty dynamic table, keys "name", "hp", "hp" are written as 10001, 0,
        /// 0, and only "hp" is appended at the end.
        /// </summary>
        private void WriteShareString(string str)
        {
            if (useShareString)
            {
                int index;
                if (staticShareStringDic.TryGetValue(str, out index))
                {
                    writer.WriteVarLenUint32((uint)index);
                    return;
                }

                if (!shareStringDic.TryGetValue(str, out index))
                {
                    /*********** string need to share **************/
                    index = ++curShareStringIndex;
                    shareStringList.Add(str);
                    shareStringDic.Add(str, index);
                }

                writer.WriteVarLenUint32((uint)index);
            }
            else
            {
                writer.WriteString(str);
            }
        }
        /// <summary>
        /// Example: if the placeholder ends at position 5 and the value ends at 105, offset 100
        /// goes into bytes 1–4, then the count and strings follow from 105.
        /// </summary>
        private void UninitShareStringEnv()
        {
            if (!useShareString) return;

            int pos = writer.Seek;
            int offset = pos - shareStringOffsetSeek;
            // Stepping back four bytes reaches the start of the Int32 placeholder; this relies on
            // WriteUint32 writing the same width, or it would overwrite the start of the value.
            writer.Seek = shareStringOffsetSeek - 4;
            writer.WriteUint32((uint)offset);
            // Restores the end position so the table is appended after the value rather than over
            // it.
            writer.Seek = pos;
            writer.WriteVarLenUint32((uint)shareStringList.Count);
            foreach (var item in shareStringList)
            {
                writer.WriteString(item);
            }
        }
        #endregion

        #region 内部函数
        /// <summary>
        /// Layout: null is count 0 followed by false; empty is count 0 followed by true; otherwise
        /// the count is followed by key/value pairs with no flag. Keys are var-length Int32 and
        /// never shared, and each value carries its own tag. MAX_COUNT is an exclusive limit.
        /// </summary>
        private void WriteIntDictionary(Dictionary<int, object> db)
        {
            if (db == null)
            {
                writer.WriteVarLenUint32(0);
                writer.WriteBool(false);
                return;
            }

            int len = db.Count;
            if (len >= JsonBinary.MAX_COUNT)
            {
                throw new Exception("The length of dictionary is overflow");
            }

            writer.WriteVarLenUint32((uint)len);

            if (len == 0)
            {
                writer.WriteBool(true);  // empty dictionary
                return;
            }

            foreach (var item in db)
            {
                writer.WriteVarLenInt32(item.Key);
                WriteValue(item.Value);
            }
        }
        /// <summary>
        /// Uses the same null/empty/count layout as WriteIntDictionary, but writes keys through
        /// WriteShareString, so each key is either an id or a plain string depending on the Encode
        /// mode.
        /// </summary>
        private void WriteDbase(Dictionary<string, object> db)
        {
            if (db == null)
            {
                writer.WriteVarLenUint32(0);
                writer.WriteBool(false);
                return;
            }
            int len = db.Count;
            if (len >= JsonBinary.MAX_COUNT)
            {
                throw new Exception("The length of dbase is overflow");
            }

            writer.WriteVarLenUint32((uint)len);

            if (len == 0)
            {
                writer.WriteBool(true);  // empty dbase
                return;
            }

            foreach (var item in db)
            {
                WriteShareString(item.Key);
                WriteValue(item.Value);
            }
        }
        /// <summary>
        /// Writes the same layout as the Dictionary&lt;string, object&gt; overload, iterating the
        /// Dbase's items by Key and Value.
        /// </summary>
        private void WriteDbase(Dbase db)
        {
            if (db == null)
            {
                writer.WriteVarLenUint32(0);
                writer.WriteBool(false);
                return;
            }
            int len = db.Count;
            if (len >= JsonBinary.MAX_COUNT)
            {
                throw new Exception("The length of dbase is overflow");
            }

            writer.WriteVarLenUint32((uint)len);

            if (len == 0)
            {
                writer.WriteBool(true);  // empty dbase
                return;
            }

            foreach (var item in db)
            {
                WriteShareString(item.Key);
                WriteValue(item.Value);
            }
        }
        /// <summary>
        /// Writes the same null/empty prefix as the dictionaries. A non-empty list gets one element
        /// tag followed by untagged elements using fixed-width writers, unlike WriteValue, which
        /// uses var-length encoding for 16-, 32- and 64-bit integers.
        /// </summary>
        private void WriteArray(IList arr)
        {
            if (arr == null)
            {
                writer.WriteVarLenUint32(0);
                writer.WriteBool(false);
                return;
            }

            int len = arr.Count;
            if (len >= JsonBinary.MAX_COUNT)
            {
                throw new Exception("The length of list is overflow");
            }

            writer.WriteVarLenUint32((uint)len);

            if (len == 0)
            {
                writer.WriteBool(true);  // empty list
                return;
            }

            // One tag covers the whole list. It comes from the declared element type for arrays,
            // otherwise from the first element, or from each element's own tag when the first is
            // null. Every later element must cast to that type, or the typed foreach throws
            // InvalidCastException.
            int elementType;
            Type type = arr.GetType();
            // A T[] uses its declared element type even when the elements themselves are
            // subclasses; for example, an int[] always gets the Int32 tag.
            if (type.HasElementType)
            {
                var eleType = type.GetElementType();
                elementType = JsonBinary.GetTypeDesc(eleType);
                if (elementType == -1)
                {
                    throw new Exception(string.Format("类型为 {0} 的数组无法序列化", eleType));
                }
            }
            else
            {
                // For non-array lists such as List<T>, the declared T is ignored, and the runtime
                // type of the first element picks the tag.
                if (arr[0] != null)
                {
                    var eleType = arr[0].GetType();
                    elementType = JsonBinary.GetTypeDesc(eleType);
                    if (elementType == -1)
                    {
                        throw new Exception(string.Format("类型为 {0} 的IList无法序列化", eleType));
                    }
                }
                else
                {
                    // With TypeDesc_Object there is no dedicated case below, so the default branch
                    // writes every element with its own tag.
                    elementType = JsonBinary.TypeDesc_Object;
                }
            }

            switch (elementType)
            {
                case JsonBinary.TypeDesc_Bool:
                    writer.WriteInt8(elementType);
                    foreach (bool item in arr) { writer.WriteBool(item); }
                    break;
                case JsonBinary.TypeDesc_UInt8:
                    writer.WriteInt8(elementType);
                    foreach (byte item in arr) { writer.WriteUint8(item); }
                    break;
                case JsonBinary.TypeDesc_Char:
                    writer.WriteInt8(elementType);
                    foreach (char item in arr) { writer.WriteUint16(item); }
                    break;
                case JsonBinary.TypeDesc_UInt16:
                    writer.WriteInt8(elementType);
                    foreach (ushort item in arr) { writer.WriteUint16(item); }
                    break;
                case JsonBinary.TypeDesc_UInt32:
                    writer.WriteInt8(elementType);
                    foreach (uint item in arr) { writer.WriteUint32(item); }
                    break;
                case JsonBinary.TypeDesc_UInt64:
                    writer.WriteInt8(elementType);
                    foreach (ulong item in arr) { writer.WriteUint64(item); }
                    break;
                case JsonBinary.TypeDesc_Int8:
                    writer.WriteInt8(elementType);
                    foreach (sbyte item in arr) { writer.WriteInt8(item); }
                    break;
                case JsonBinary.TypeDesc_Int16:
                    writer.WriteInt8(elementType);
                    foreach (short item in arr) { writer.WriteInt16(item); }
                    break;
                case JsonBinary.TypeDesc_Int32:
                    writer.WriteInt8(elementType);
                    foreach (int item in arr) { writer.WriteInt32(item); }
                    break;
                case JsonBinary.TypeDesc_Int64:
                    writer.WriteInt8(elementType);
                    foreach (long item in arr) { writer.WriteInt64(item); }
                    break;
                case JsonBinary.TypeDesc_Float:
                    writer.WriteInt8(elementType);
                    foreach (float item in arr) { writer.WriteFloat(item); }
                    break;
                case JsonBinary.TypeDesc_FixedFloat:
                    writer.WriteInt8(elementType);
                    foreach (Float item in arr) { writer.WriteFixedFloat(item); }
                    break;
                // EncryptInt elements are written under the Int32 tag as plain ints, so the stream
                // holds an ordinary Int32 list; WriteValue does the same for single values.
                case JsonBinary.TypeDesc_EncryptInt:
                    writer.WriteInt8(JsonBinary.TypeDesc_Int32);
                    foreach (EncryptInt item in arr) { writer.WriteInt32((int)item); }
                    break;
                case JsonBinary.TypeDesc_Double:
                    writer.WriteInt8(elementType);
                    foreach (double item in arr) { writer.WriteDouble(item); }
                    break;
                case JsonBinary.TypeDesc_Decimal:
                    writer.WriteInt8(elementType);
                    foreach (decimal item in arr) { writer.WriteDecimal(item); }
                    break;
                case JsonBinary.TypeDesc_String:
                    writer.WriteInt8(elementType);
                    // List strings use WriteString2, whereas single string values use
                    // WriteVarLenString, and neither goes through the shared-string table.
                    foreach (string item in arr) { writer.WriteString2(item); }
                    break;
                // Nested collections carry no per-element tag, since the list tag already names
                // their kind; a null element still encodes as count 0 followed by false.
                case JsonBinary.TypeDesc_Dbase:
                    writer.WriteInt8(elementType);
                    foreach (Dbase item in arr) { WriteDbase(item); }
                    break;
                case JsonBinary.TypeDesc_NormalDbase:
                    writer.WriteInt8(elementType);
                    foreach (Dictionary<string, object> item in arr) { WriteDbase(item); }
                    break;
                case JsonBinary.TypeDesc_IntDictionary:
                    writer.WriteInt8(elementType);
                    foreach (Dictionary<int, object> item in arr) { WriteIntDictionary(item); }
                    break;
                case JsonBinary.TypeDesc_Array:
                    writer.WriteInt8(elementType);
                    foreach (IList item in arr) { WriteArray(item); }
                    break;
                // Each element is self-tagged through WriteValue, so lists tagged this way can mix
                // element types.
                default:
                    writer.WriteInt8(elementType);
                    foreach (object item in arr) { WriteValue(item); }
                    break;
            }
        }
        /// <summary>
        /// Writes the tag first and then the payload. For a non-null value, a -1 tag means the type
        /// is unsupported, and the exception is thrown before any bytes for this value are written,
        /// though bytes already written by enclosing calls remain.
        /// </summary>
        private void WriteValue(object value)
        {
            int typeDesc = JsonBinary.GetTypeDesc(value);
            if (typeDesc == -1 && value != null)
            {
                throw new Exception(string.Format("无法序列化类型:{0}", value.GetType()));
            }

            switch (typeDesc)
            {
                case JsonBinary.TypeDesc_None:
                    writer.WriteInt8(typeDesc);
                    break;
                case JsonBinary.TypeDesc_Bool:
                    writer.WriteInt8(typeDesc);
                    writer.WriteBool((bool)value);
                    break;
                case JsonBinary.TypeDesc_UInt8:
                    writer.WriteInt8(typeDesc);
                    writer.WriteUint8((byte)value);
                    break;
                case JsonBinary.TypeDesc_Char:
                    writer.WriteInt8(typeDesc);
                    writer.WriteUint16((char)value);
                    break;
                case JsonBinary.TypeDesc_UInt16:
                    writer.WriteInt8(typeDesc);
                    // UInt16 and Int16 values are widened and written through the 32-bit
                    // var-length writers, so small values take fewer bytes than their fixed width.
                    writer.WriteVarLenUint32((ushort)value);
                    break;
                case JsonBinary.TypeDesc_UInt32:
                    writer.WriteInt8(typeDesc);
                    writer.WriteVarLenUint32((uint)value);
                    break;
                case JsonBinary.TypeDesc_UInt64:
                    writer.WriteInt8(typeDesc);
                    writer.WriteVarLenUint64((ulong)value);
                    break;
                case JsonBinary.TypeDesc_Int8:
                    writer.WriteInt8(typeDesc);
                    writer.WriteInt8((sbyte)value);
                    break;
                case JsonBinary.TypeDesc_Int16:
                    writer.WriteInt8(typeDesc);
                    writer.WriteVarLenInt32((short)value);
                    break;
                case JsonBinary.TypeDesc_Int32:
                    writer.WriteInt8(typeDesc);
                    writer.WriteVarLenInt32((int)value);
                    break;
                case JsonBinary.TypeDesc_EncryptInt:
                    // The tag is rewritten to Int32, so the reader never sees TypeDesc_EncryptInt
                    // in the stream.
                    writer.WriteInt8(JsonBinary.TypeDesc_Int32);
                    writer.WriteVarLenInt32((int)(EncryptInt)value);
                    break;
                case JsonBinary.TypeDesc_Int64:
                    writer.WriteInt8(typeDesc);
                    writer.WriteVarLenInt64((long)value);
                    break;
                case JsonBinary.TypeDesc_Float:
                    writer.WriteInt8(typeDesc);
                    writer.WriteFloat((float)value);
                    break;
                case JsonBinary.TypeDesc_FixedFloat:
                    writer.WriteInt8(typeDesc);
                    writer.WriteFixedFloat((Float)value);
                    break;
                case JsonBinary.TypeDesc_Double:
                    writer.WriteInt8(typeDesc);
                    writer.WriteDouble((double)value);
                    break;
                case JsonBinary.TypeDesc_Decimal:
                    writer.WriteInt8(typeDesc);
                    writer.WriteDecimal((decimal)value);
                    break;
                case JsonBinary.TypeDesc_String:
                    writer.WriteInt8(typeDesc);
                    // Single string values are always written in full; only dictionary keys are
                    // shared.
                    writer.WriteVarLenString((string)value);
                    break;
                case JsonBinary.TypeDesc_Dbase:
                    writer.WriteInt8(typeDesc);
                    WriteDbase((Dbase)value);
                    break;
                case JsonBinary.TypeDesc_NormalDbase:
                    writer.WriteInt8(typeDesc);
                    WriteDbase((Dictionary<string, object>)value);
                    break;
                case JsonBinary.TypeDesc_IntDictionary:
                    writer.WriteInt8(typeDesc);
                    WriteIntDictionary((Dictionary<int, object>)value);
                    break;
                case JsonBinary.TypeDesc_Array:
                    writer.WriteInt8(typeDesc);
                    WriteArray((IList)value);
                    break;
                // Any tag without a case here, TypeDesc_Object included, throws, even though
                // WriteArray accepts that tag for its elements.
                default:
                    throw new Exception(string.Format("无法序列化类型:{0}", value.GetType()));
            }
        }
        #endregion
    }
}
