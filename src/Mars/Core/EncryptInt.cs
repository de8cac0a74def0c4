/*
 * Holds an int in memory only as two XOR-masked copies and unmasks and cross-checks them on every
 * read, so that a change to one stored copy is caught. Every conversion, operator, ToString,
 * Equals and GetHashCode goes through EncryptValueUtils.DecryptInt, which can raise
 * ValueCheckAbnormal and throw MemoryCheatException. Arithmetic returns a plain int, and assigning
 * that back re-masks it through the implicit conversion.
 */
using System;

namespace Mars.Core
{
    public struct EncryptInt
    {    
        /// <summary>
        /// Optional static hook that EncryptValueUtils.ThrowException calls with "checkValue"
        /// before it throws, when the two copies disagree.
        /// </summary>
        public static Action<string> ValueCheckAbnormal;
        
        /// <summary>
        /// The value masked with the check seed, paired with val below; both must unmask to the
        /// same int.
        /// </summary>
        int check;
        int val;

        public EncryptInt(int value)
        {
            int encryptValue;
            int checkValue;
            // Both masks are applied to the same source, so each field alone differs from the real
            // value.
            EncryptValueUtils.Encrypt( value,out encryptValue, out checkValue);
            val = encryptValue;
            check = checkValue;
        }

        /// <summary>
        /// Copies the masked pair as is, without unmasking, so no check runs here.
        /// </summary>
        public EncryptInt(EncryptInt a)
        {
            check = a.check;
            val = a.val;
        }

        
        
//------------------------------------------------
// 类型重载
//------------------------------------------------
        public static implicit operator int(EncryptInt value)
        {
            // Each read unmasks and compares, so a read can throw MemoryCheatException.
            return EncryptValueUtils.DecryptInt(value.val, value.check);
        }

        public static implicit operator EncryptInt(int value)
        {
            // Lets `EncryptInt x = 5;` compile, and lets an int result such as `x = x + 1` be
            // stored again.
            return new EncryptInt(value);
        }

        /// <summary>
        /// These return plain ints, not EncryptInt, so the result is unprotected until it is
        /// assigned back.
        /// </summary>
        public static int operator+(EncryptInt lhs,int rhs) { return (int)lhs+rhs; }
        public static int operator-(EncryptInt lhs,int rhs) { return (int)lhs-rhs; }
        public static int operator*(EncryptInt lhs,int rhs) { return (int)lhs*rhs; }
        public static int operator/(EncryptInt lhs,int rhs) { return (int)lhs/rhs; }
        /// <summary>
        /// Every comparison decrypts its EncryptInt operands, so each one also runs the tamper
        /// check.
        /// </summary>
        public static bool operator==(EncryptInt lhs, int rhs) { return (int)lhs == rhs; }
        public static bool operator!=(EncryptInt lhs, int rhs) { return (int)lhs != rhs; }
        public static bool operator>(EncryptInt lhs, int rhs) { return (int)lhs > rhs; }
        public static bool operator>=(EncryptInt lhs, int rhs) { return (int)lhs >= rhs; }
        public static bool operator<(EncryptInt lhs, int rhs) { return (int)lhs < rhs; }
        public static bool operator<=(EncryptInt lhs, int rhs) { return (int)lhs <= rhs; }
        
        public static bool operator==(EncryptInt lhs, EncryptInt rhs) { return (int)lhs == (int)rhs; }
        public static bool operator!=(EncryptInt lhs, EncryptInt rhs) { return (int)lhs != (int)rhs; }
        public static bool operator>(EncryptInt lhs, EncryptInt rhs) { return (int)lhs > (int)rhs; }
        public static bool operator>=(EncryptInt lhs, EncryptInt rhs) { return (int)lhs >= (int)rhs; }
        public static bool operator<(EncryptInt lhs, EncryptInt rhs) { return (int)lhs < (int)rhs; }
        public static bool operator<=(EncryptInt lhs, EncryptInt rhs) { return (int)lhs <= (int)rhs; }
        
        public static bool operator==(int lhs, EncryptInt rhs) { return lhs == (int)rhs; }
        public static bool operator!=(int lhs, EncryptInt rhs) { return lhs != (int)rhs; }
        public static bool operator>(int lhs, EncryptInt rhs) { return lhs > (int)rhs; }
        public static bool operator>=(int lhs, EncryptInt rhs) { return lhs >= (int)rhs; }
        public static bool operator<(int lhs, EncryptInt rhs) { return lhs < (int)rhs; }
        public static bool operator<=(int lhs, EncryptInt rhs) { return lhs <= (int)rhs; }
        
//------------------------------------------------
// 类型方法覆盖
//------------------------------------------------
        
        public override string ToString() {
            return EncryptValueUtils.DecryptInt(val, check).ToString();
        }
        /// <summary>
        /// For a non-EncryptInt argument this falls back to int.Equals, so a boxed int with the
        /// same value counts as equal.
        /// </summary>
        public override bool Equals(object obj) { return obj is EncryptInt ? (int)this == (int)(EncryptInt)obj : ((int)this).Equals(obj); }
        /// <summary>
        /// Hashes the decrypted int, which stays consistent with Equals.
        /// </summary>
        public override int GetHashCode() { return ((int)this).GetHashCode(); }
    }
}
