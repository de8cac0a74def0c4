using System;
using System.Collections.Generic;

namespace Mars.Core
{
    public class Radix36Util
    {
        const string X36 = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        const string X32 = "23456789ABCDEFGHJKLMNPQRSTUVWXYZ";
        /// <summary>
        /// Maps an ASCII byte to a base-36 digit value, treating upper and lower case letters
        /// alike. Any other byte is treated as a decimal digit, so bytes outside 0-9 give results
        /// outside 0-35.
        /// </summary>
        public static int ChangeDec(byte ch)
        {
            int digit = 0;
            if (ch >= 65 && ch <= 90)
            {
                digit = ch - 65 + 10;
            }
            else if (ch >= 97 && ch <= 122)
            {
                digit = ch - 97 + 10;
            }
            else
            {
                digit = ch - 48;
            }
            return digit;
        }
        public static string ConvertTo36(long val)
        {
            string str = string.Empty;
            // Prepends one digit per division. 1295 leaves remainder 35 ('Z'), then 35 itself adds
            // another 'Z', giving "ZZ". Zero gives "0", and a negative input returns an empty
            // string.
            for (; val >= 36; val /= 36)
            {
                str = X36[(int)(val % 36)] + str;
            }
           
            if (val >= 0)
			{
				str = X36[(int)val] + str;
			}

            return str;
        }

        public static long ConvertTo10(string ThirtySixStr)
        {
            long val = 0;
            int len = ThirtySixStr.Length;
            // Only uppercase letters and digits are accepted; a lowercase letter throws.
            for (int i = 0; i < len; i++)
            {
                char ch = ThirtySixStr[i];
                int digit;

                if (ch >= 'A' && ch <= 'Z')
                {
                    digit = ch - 65 + 10;
                }
                else if (ch >= '0' && ch <= '9')
                {
                    digit = ch - 48;
                }
                else
                {
                    throw new Exception(string.Format("存在不合法字符:{0}", ch));
                }
                val = (val * 36) + digit;
            }

            return val;
        }

        public static string ConvertTo32(long val)
        {
            string str = string.Empty;
            for (; val >= 32; val /= 32)
            {
                str = X32[(int)(val % 32)] + str;
            }
           
            if (val >= 0)
			{
				str = X32[(int)val] + str;
			}

            return str;
        }
        /// <summary>
        /// Inverse of X32: each character maps to its index, for use by Convert32To10.
        /// </summary>
        static Dictionary<char, int> dict = new Dictionary<char, int>()
        {
            {'2' , 0 },
		{'3' , 1 },
		{'4' , 2 },
		{'5' , 3 },
		{'6' , 4 },
		{'7' , 5 },
		{'8' , 6 },
		{'9' , 7 },
		{'A' , 8 },
		{'B' , 9 },
		{'C' , 10 },
		{'D' , 11 },
		{'E' , 12 },
		{'F' , 13 },
		{'G' , 14 },
		{'H' , 15 },
		{'J' , 16 },
		{'K' , 17 },
		{'L' , 18 },
		{'M' , 19 },
		{'N' , 20 },
		{'P' , 21 },
		{'Q' , 22 },
		{'R' , 23 },
		{'S' , 24 },
		{'T' , 25 },
		{'U' , 26 },
		{'V' , 27 },
		{'W' , 28 },
		{'X' , 29 },
		{'Y' , 30 },
		{'Z' , 31 },
        };
        public static long Convert32To10(string ThirtyTwoStr)
        {
            long val = 0;
            int len = ThirtyTwoStr.Length;
            for (int i = 0; i < len; i++)
            {
                char ch = ThirtyTwoStr[i];
                
                // A character outside the table throws KeyNotFoundException. "2A" decodes as
                // 0*32+8 = 8.
                int digit = dict[ch];
                val = (val * 32) + digit;
            }

            return val;
        }
    }
}
