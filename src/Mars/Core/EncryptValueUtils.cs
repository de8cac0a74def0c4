/*
 * Masks ints, longs, floats and doubles by XOR with per-process random seeds, keeping a value copy
 * and a check copy, and on decrypt unmasks both and demands they match. A mismatch goes through
 * ThrowException, which notifies EncryptInt.ValueCheckAbnormal and then throws
 * MemoryCheatException. Floats and doubles are handled through their raw bit patterns.
 */
using System;

namespace Mars.Core
{
    /// <summary>
    /// Thrown when the two stored copies no longer decode to the same value.
    /// </summary>
    public class MemoryCheatException : Exception
    {
        public MemoryCheatException()
        {
        }
    }
    
    static class EncryptValueUtils
    {
        /// <summary>
        /// Seeds are chosen once per process, so masked values are only meaningful within the
        /// running process.
        /// </summary>
        private static int valueSeed;
        private static long value64Seed;
        
        private static int checkValueSeed;
        private static long checkValue64Seed;
        
        
        static EncryptValueUtils()
        {
            var r = new Random();
            // Random.Next's upper bound is exclusive, so the seed lies in [2^28, Int32.MaxValue).
            valueSeed = r.Next(1 << 28, Int32.MaxValue);
            value64Seed = (valueSeed << 0) + valueSeed;
            
            checkValueSeed = r.Next(1 << 28, Int32.MaxValue);
            checkValue64Seed = (checkValueSeed << 0) + checkValueSeed;
        }

        public static void Encrypt(float srcValue, out int encryptValue, out int checkValue)
        {
            // Works on the float's bit pattern, so NaN and negative zero survive the round trip.
            byte[] bytes = BitConverter.GetBytes(srcValue);
            encryptValue = BitConverter.ToInt32(bytes, 0) ^ valueSeed;
            checkValue = BitConverter.ToInt32(bytes, 0) ^ checkValueSeed;
        }

        public static void Encrypt(double srcValue, out long encryptValue, out long checkValue)
        {
            long longValue = BitConverter.DoubleToInt64Bits(srcValue);
            // Reinterprets the double's bits as a long and reuses the long overload.
            Encrypt(longValue, out encryptValue, out checkValue);
        }
        
        public static void Encrypt(int srcValue, out int encryptValue, out int checkValue)
        {
            // Example: with 5, seeds S and C give val = 5^S and check = 5^C; XOR is its own
            // inverse, so decrypting gives 5 from each.
            encryptValue = srcValue ^ valueSeed;
            checkValue = srcValue ^ checkValueSeed;
        }
        
        public static void Encrypt(long srcValue, out long encryptValue, out long checkValue)
        {
            encryptValue = srcValue ^ value64Seed;
            checkValue = srcValue ^ checkValue64Seed;
        }

        public static void ThrowException()
        {
            if (EncryptInt.ValueCheckAbnormal != null)
            {
                // The hook runs before the throw, so callers can log even if the exception goes
                // uncaught.
                EncryptInt.ValueCheckAbnormal("checkValue");
            }
            throw new MemoryCheatException();
        }
        
        public static int DecryptInt(int encryptValue, int checkValue)
        {
            encryptValue ^= valueSeed;
            checkValue ^= checkValueSeed;
            // If memory edits only one copy, say val, the two unmasked results differ and the read
            // throws.
            if (encryptValue != checkValue)
            {
                ThrowException();
            }
            return encryptValue;
        }
        
        public static long DecryptLong(long encryptValue, long checkValue)
        {
            encryptValue ^= value64Seed;
            checkValue ^= checkValue64Seed;
            if (encryptValue != checkValue)
            {
                ThrowException();
            }
            return encryptValue;
        }
        
        public static double DecryptDouble(long encryptValue, long checkValue)
        {
            long longValue = DecryptLong(encryptValue, checkValue);
            return BitConverter.Int64BitsToDouble(longValue);
        }

        public static float DecryptFloat(int encryptValue, int checkValue)
        {
            float value = BitConverter.ToSingle(BitConverter.GetBytes(encryptValue ^ valueSeed), 0);
            float check = BitConverter.ToSingle(BitConverter.GetBytes(checkValue ^ checkValueSeed), 0);
            
            // NaN never equals NaN, so a plain comparison would throw on a legitimately stored
            // NaN; the inner test skips that case.
            if (value != check)
            {
                // 如果各自都是 NaN，那么就略过此次判断
                if (!(Single.IsNaN(value) && Single.IsNaN(check)))
                {
                    ThrowException();
                }
                
            }
            return value;
        }
    }
}
