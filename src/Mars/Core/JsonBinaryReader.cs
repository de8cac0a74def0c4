using System;
using System.Collections.Generic;

namespace Mars.Core
{
    public class JsonBinaryReader
    {
        private PacketReader reader;
        private List<string> shareStringList;
        private bool useShareString;

        public JsonBinaryReader(PacketReader reader)
        {
            this.reader = reader;
        }
        public object Decode()
        {
            this.InitShareStringEnv();
            return this.ReadValue();
        }

        private Dictionary<int, object> ReadIntDictionary()
        {
            uint len = this.reader.ReadVarLenUint32();
            if (len == 0)
            {
                bool tag = this.reader.ReadBool();
                if (!tag) return null;
                return new Dictionary<int, object>();
            }
            if (len >= 10000)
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
        
        private Dbase ReadDbase()
        {
            uint len = this.reader.ReadVarLenUint32();
            if (len == 0)
            {
                bool tag = this.reader.ReadBool();
                if (!tag) return null;
                return new Dbase();
            }
            if (len >= 10000)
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
        
        private Array ReadArray()
        {
            uint len = this.reader.ReadVarLenUint32();
            if (len == 0)
            {
                bool tag = this.reader.ReadBool();
                if (!tag) return null;
                return new object[]{};
            }
            if (len >= 10000)
            {
                throw new Exception("The length of array is overflow");
            }
            int type = this.reader.ReadInt8();
            switch (type)
            {
                case 2:
                {
                    bool[] arr = new bool[len];
                    for (int i = 0; i < len; ++i)
                    {
                        arr[i] = this.reader.ReadBool();
                    }
                    return arr;
                }
                case 5:
                {
                    byte[] arr = new byte[len];
                    for (int i = 0; i < len; ++i)
                    {
                        arr[i] = (byte)this.reader.ReadUint8();
                    }
                    return arr;
                }
                case 3:
                {
                    char[] arr = new char[len];
                    for (int i = 0; i < len; ++i)
                    {
                        arr[i] = (char)this.reader.ReadUint16();
                    }
                    return arr;
                }
                case 7:
                {
                    ushort[] arr = new ushort[len];
                    for (int i = 0; i < len; ++i)
                    {
                        arr[i] = (ushort)this.reader.ReadUint16();
                    }
                    return arr;
                }
                case 9:
                {
                    uint[] arr = new uint[len];
                    for (int i = 0; i < len; ++i)
                    {
                        arr[i] =  this.reader.ReadUint32();
                    }
                    return arr;
                }
                case 11:
                {
                    ulong[] arr = new ulong[len];
                    for (int i = 0; i < len; ++i)
                    {
                        arr[i] =  this.reader.ReadUint64();
                    }
                    return arr;
                }
                case 4:
                {
                    sbyte[] arr = new sbyte[len];
                    for (int i = 0; i < len; ++i)
                    {
                        arr[i] =  (sbyte)this.reader.ReadInt8();
                    }
                    return arr;
                }
                case 6:
                {
                    short[] arr = new short[len];
                    for (int i = 0; i < len; ++i)
                    {
                        arr[i] =  (short)this.reader.ReadInt16();
                    }
                    return arr;
                }
                case 8:
                {
                    int[] arr = new int[len];
                    for (int i = 0; i < len; ++i)
                    {
                        arr[i] =  this.reader.ReadInt32();
                    }
                    return arr;
                }
                case 10:
                {
                    long[] arr = new long[len];
                    for (int i = 0; i < len; ++i)
                    {
                        arr[i] =  this.reader.ReadInt64();
                    }
                    return arr;
                }
                case 12:
                {
                    float[] arr = new float[len];
                    for (int i = 0; i < len; ++i)
                    {
                        arr[i] =  this.reader.ReadFloat();
                    }
                    return arr;
                }
                case 19:
                {
                    Float[] arr = new Float[len];
                    for (int i = 0; i < len; ++i)
                    {
                        arr[i] =  this.reader.ReadFixedFloat();
                    }
                    return arr;
                }
                case 21:
                {
                    EncryptInt[] arr = new EncryptInt[len];
                    for (int i = 0; i < len; ++i)
                    {
                        arr[i] = (EncryptInt)this.reader.ReadInt32();
                    }
                    return arr;
                }
                case 13:
                {
                    double[] arr = new double[len];
                    for (int i = 0; i < len; ++i)
                    {
                        arr[i] =  this.reader.ReadDouble();
                    }
                    return arr;
                }
                case 20:
                {
                    decimal[] arr = new decimal[len];
                    for (int i = 0; i < len; ++i)
                    {
                        arr[i] =  this.reader.ReadDecimal();
                    }
                    return arr;
                }
                case 1:
                {
                    string[] arr = new string[len];
                    for (int i = 0; i < len; ++i)
                    {
                        arr[i] =  this.reader.ReadString2();
                    }
                    return arr;
                }
                case 14:
                case 15:
                {
                    Dbase[] arr = new Dbase[len];
                    for (int i = 0; i < len; ++i)
                    {
                        arr[i] = this.ReadDbase();
                    }
                    return arr;
                }
                case 16:
                {
                    Dictionary<int, object>[] arr = new Dictionary<int, object>[len];
                    for (int i = 0; i < len; ++i)
                    {
                        arr[i] = this.ReadIntDictionary();
                    }
                    return arr;
                }
                case 17:
                {
                    object[] arr = new object[len];
                    for (int i = 0; i < len; ++i)
                    {
                        arr[i] = this.ReadArray();
                    }
                    return arr;
                }
                case 18:
                {
                    object[] arr = new object[len];
                    for (int i = 0; i < len; ++i)
                    {
                        arr[i] = this.ReadValue();
                    }
                    return arr;
                }
                default:
                    throw new Exception(string.Format("Failed to parse type:{0}", type));
            }
        }

        private object ReadValue()
        {
            int type = this.reader.ReadInt8();
            switch (type)
            {
                case 0:
                    return null;
                case 2:
                    return this.reader.ReadBool();
                case 5:
                    return (byte)this.reader.ReadUint8();
                case 3:
                    return (char)this.reader.ReadUint16();
                case 7:
                    return (ushort)this.reader.ReadVarLenUint32();
                case 9:
                    return this.reader.ReadVarLenUint32();
                case 11:
                    return this.reader.ReadVarLenUint64();
                case 4:
                    return (sbyte)this.reader.ReadInt8();
                case 6:
                    return (short)this.reader.ReadVarLenInt32();
                case 21:
                    return (EncryptInt)this.reader.ReadVarLenInt32();
                case 8:
                    return this.reader.ReadVarLenInt32();
                case 10:
                    return this.reader.ReadVarLenInt64();
                case 12:
                    return this.reader.ReadFloat();
                case 19:
                    return this.reader.ReadFixedFloat();
                case 13:
                    return this.reader.ReadDouble();
                case 20:
                    return this.reader.ReadDecimal();
                case 1:
                    return this.reader.ReadVarLenString();
                case 14:
                case 15:
                    return this.ReadDbase();
                case 16:
                    return this.ReadIntDictionary();
                case 17:
                    return this.ReadArray();
                default:
                    throw new Exception(string.Format("Failed to parse type:{0}", type));
            }
        }

        private void InitShareStringEnv()
        {
            this.useShareString = this.reader.ReadBool();
            if (this.useShareString)
            {
                this.shareStringList = new List<string>();
                int len = (int)this.reader.ReadUint32();
                if (len < 0)
                {
                    throw new Exception("The offset of share string table is invalid");
                }
                int tempSeek = this.reader.Seek;
                this.reader.Seek += len;
                uint count = this.reader.ReadVarLenUint32();
                if (count >= 10000)
                {
                    throw new Exception("The length of share string table is overflow");
                }
                this.shareStringList = new List<string>((int)count);
                for (int i = 0; i < count; ++i)
                {
                    this.shareStringList.Add(this.reader.ReadString());
                }
                this.reader.Seek = tempSeek;
            }
        }

        private string ReadShareString()
        {
            if (this.useShareString)
            {
                var strIndex = (int)this.reader.ReadVarLenUint32();
                if (strIndex < 0)
                {
                    throw new Exception(string.Format("Invalid share string index:{0}", strIndex));
                }
                if (strIndex >= 10000)
                {
                    return JsonBinaryWriter.staticShareStringList[strIndex - 10000];
                }
                if (this.shareStringList == null || strIndex >= this.shareStringList.Count)
                {
                    throw new Exception(string.Format("Invalid share string index:{0}", strIndex));
                }
                return this.shareStringList[strIndex];
            }
            else
            {
                return this.reader.ReadString();
            }
        }
    }
}
