/*
 * Holds a case-insensitive string-to-string settings table and fills it from three sources:
 * another Properties, key/value text lines with backslash escapes, or -Dkey=value command-line
 * arguments. Every load path ends in PutProperty, which adds or overwrites an entry under a lock
 * on the dictionary, so a later source replaces an earlier value for the same key. The typed
 * getters read back through GetProperty and fall back to a caller default when a key is absent.
 * The static Instance is one shared table for code that does not build its own.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace Mars.Core
{
    public class Properties
    {
        /// <summary>
        /// Process-wide shared table; it starts empty because it is built with no defaults.
        /// </summary>
        public static Properties Instance = new Properties();

        /// <summary>
        /// Callback for arguments that are not -D defines. It receives the whole array and the
        /// index by ref, so it can advance i past extra arguments it consumes, and the loop resumes
        /// after them.
        /// </summary>
        public delegate void CommandLineparser(string[] args, ref int i);

        /// <summary>
        /// Uppercase digits indexed by nibble value, read by ToHex.
        /// </summary>
        static readonly char[] hexDigit =
        {
            '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F'
        };

        /// <summary>
        /// Key lookups ignore case, so "Port" and "port" name one entry; each access locks on this
        /// dictionary.
        /// </summary>
        protected Dictionary<string, string> Props;
        /// <summary>
        /// Used to split -D arguments at the first '=' only.
        /// </summary>
        readonly char[] DEFAULT_PROP_SEP = { '=' };
        #region constructors
        public Properties()
            : this(null)
        {
        }
        /// <summary>
        /// Copies every entry of defaults into the new table when defaults is not null; later loads
        /// overwrite those entries key by key.
        /// </summary>
        public Properties(Properties defaults)
        {
            this.Props = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            LoadProperties(defaults);
        }
        #endregion constructors
        #region load properties
        /**
         * Copies all property mappings from the specified Properties in this <code>Properties</code>.
         * 
         * @param prop the Properties
         * @postcondition for any keys in this Properties if the key was also in prop, 
         *                the value is changed in this Props to the mapped value from prop
         */
        public void LoadProperties(Properties prop)
        {
            // A null source is ignored, which lets the parameterless constructor pass null to mean
            // no defaults.
            if (prop != null)
            {
                foreach (KeyValuePair<string, string> pair in prop.Props)
                {
                    PutProperty(pair.Key, pair.Value);
                }
            }
        }

        public void LoadFromText(Stream inStream)
        {
            this.LoadFromText(new StreamReader(inStream));
        }

        public void LoadFromText(TextReader sr)
        {
            // Scratch buffer for LoadConvert. A key or value longer than 1024 characters gets a
            // larger temporary buffer there, and this one stays unchanged.
            char[] convtBuf = new char[1024];

            string line;
            while ((line = sr.ReadLine()) != null)
            {
                // Leading and trailing whitespace is dropped first, so an indented '#' line still
                // counts as a comment.
                line = line.Trim();

                // Skip blanks and comments
                if (line.Length == 0 || (line[0] == '#')) continue;

                int limit = line.Length;
                // Look for a =:
                char c = '\0';
                // The key ends at the first '=', ':' or whitespace that is not escaped by a
                // backslash. keyLen is that position, or the line length if no such character is
                // found.
                int keyLen = 0;
                int valueStart = limit;
                bool hasSep = false;
                bool precedingBackslash = false;

                while (keyLen < limit)
                {
                    c = line[keyLen];

                    //need check if escaped.
                    if ((c == '=' || c == ':') && !precedingBackslash)
                    {
                        valueStart = keyLen + 1;
                        hasSep = true;
                        break;
                    }
                    else if ((c == ' ' || c == '\t' || c == '\f') && !precedingBackslash)
                    {
                        valueStart = keyLen + 1;
                        break;
                    }

                    // Toggling handles runs of backslashes. In the text a\\=b the second backslash
                    // cancels the first, so the '=' still separates, and the key decodes to a\.
                    if (c == '\\')
                        precedingBackslash = !precedingBackslash;
                    else
                        precedingBackslash = false;
                    keyLen = keyLen + 1;
                }

                // Skips whitespace after the key, plus at most one '=' or ':' when the key ended
                // on whitespace. For "name = x" the key stops at the space, this loop skips ' ',
                // '=' and ' ', and valueStart lands on 'x'. A second separator stays in the value,
                // so "a==b" gives the value "=b".
                while (valueStart < limit)
                {
                    c = line[valueStart];
                    if (c != ' ' && c != '\t' && c != '\f')
                    {
                        if (!hasSep && (c == '=' || c == ':'))
                        {
                            hasSep = true;
                        }
                        else
                        {
                            break;
                        }
                    }
                    valueStart = valueStart + 1;
                }

                // Both parts are unescaped. A line holding only a key gives an empty value,
                // because valueStart then equals limit.
                string key = LoadConvert(line.ToCharArray(), 0, keyLen, convtBuf);
                string value = LoadConvert(line.ToCharArray(), valueStart,
                        limit - valueStart, convtBuf);
                PutProperty(key, value);
            }
        }
        #endregion load properties
        #region Get & Set
        public void LoadFromCommandLine()
        {
            LoadFromCommandLine((CommandLineparser)null);
        }

        /// <summary>
        /// Environment.GetCommandLineArgs includes the program path as element 0, so a custom
        /// parser is handed that element too.
        /// </summary>
        public void LoadFromCommandLine(CommandLineparser parser)
        {
            var args = Environment.GetCommandLineArgs();
            LoadFromCommandLine(args, parser);
        }

        public void LoadFromCommandLine(string commandLine)
        {
            LoadFromCommandLine(commandLine, null);
        }

        /// <summary>
        /// Splits on single spaces only and honors no quotes, so a value cannot contain a space.
        /// </summary>
        public void LoadFromCommandLine(string commandLine, CommandLineparser parser)
        {
            var args = commandLine.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            LoadFromCommandLine(args, parser);
        }

        void LoadFromCommandLine(string[] args, CommandLineparser parser)
        {
            // Arguments starting with -D are always taken as defines and never reach the custom
            // parser; with no parser, all other arguments are ignored.
            for (var i = 0; i < args.Length; i++)
            {
                if (args[i].StartsWith("-D"))
                {
                    ParseDefineProperty(args[i]);
                }
                else if (parser != null)
                {
                    parser(args, ref i);
                }
            }
        }

        void ParseDefineProperty(string arg)
        {
            //格式-Dxxxx=yyyy=zzzz
            string prop = arg.Substring(2); //去除-D
            // Yields at most two parts and drops empty ones. -Dk=a=b gives key k and value a=b,
            // while -Dk=, -D=v or -Dk throw FormatException.
            var parts = prop.Split(DEFAULT_PROP_SEP, 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts == null || parts.Length != 2)
            {
                throw new FormatException(string.Format("{0}格式错误，-D必须是key=value的格式", arg));
            }
            var key = parts[0];
            var value = parts[1];
            PutProperty(key, value);
        }
        #endregion Get & Set
        #region Internal
        /// <summary>
        /// Maps the low four bits of nibble to an uppercase hex digit; 26 (0x1A) gives 'A'.
        /// </summary>
        char ToHex(int nibble)
        {
            return hexDigit[(nibble & 0xF)];
        }

        string LoadConvert(char[] inChars, int off, int len, char[] convtBuf)
        {
            if (convtBuf.Length < len)
            {
                // Doubles the required length, and a product that overflows to a negative number
                // is clamped to Int32.MaxValue. The new buffer is local, so the caller's buffer
                // keeps its old size.
                var newLen = len * 2;
                if (newLen < 0)
                {
                    newLen = System.Int32.MaxValue;
                }
                convtBuf = new char[newLen];
            }
            char aChar;
            char[] outBuffer = convtBuf;
            var outLen = 0;
            var end = off + len;

            while (off < end)
            {
                aChar = inChars[off++];
                if (aChar == '\\' && off < end)
                {
                    aChar = inChars[off++];
                    if (aChar == 'u')
                    {
                        // Read the xxxx
                        int value = 0;
                        for (int i = 0; i < 4; i++)
                        {
                            aChar = inChars[off++];
                            switch (aChar)
                            {
                                case '0':
                                case '1':
                                case '2':
                                case '3':
                                case '4':
                                case '5':
                                case '6':
                                case '7':
                                case '8':
                                case '9':
                                    value = (value << 4) + aChar - '0';
                                    break;
                                case 'a':
                                case 'b':
                                case 'c':
                                case 'd':
                                case 'e':
                                case 'f':
                                    value = (value << 4) + 10 + aChar - 'a';
                                    break;
                                case 'A':
                                case 'B':
                                case 'C':
                                case 'D':
                                case 'E':
                                case 'F':
                                    value = (value << 4) + 10 + aChar - 'A';
                                    break;
                                default:
                                    throw new Exception(
                                        "Malformed \\uxxxx encoding.");
                            }
                        }
                        outBuffer[outLen++] = (char)value;
                    }
                    else
                    {
                        if (aChar == 't')
                        {
                            aChar = '\t';
                        }
                        else if (aChar == 'r')
                        {
                            aChar = '\r';
                        }
                        else if (aChar == 'n')
                        {
                            aChar = '\n';
                        }
                        else if (aChar == 'f')
                        {
                            aChar = '\f';
                        }
                        outBuffer[outLen++] = aChar;
                    }
                }
                else
                {
                    outBuffer[outLen++] = aChar;
                }
            }
            return new String(outBuffer, 0, outLen);
        }
        #endregion Internal
        #region Core functions
        /// <summary>
        /// Returns null both for a missing key and for a key stored with a null value.
        /// </summary>
        string GetProperty(string key)
        {
            lock (Props)
            {
                string value = null;
                if (Props.TryGetValue(key, out value))
                {
                    return value;
                }
                return null;
            }
        }

        /// <summary>
        /// Returns the previous value, or null when the key was new.
        /// </summary>
        string PutProperty(string key, string value)
        {
            string oldValue = null;
            lock (Props)
            {
                if (Props.TryGetValue(key, out oldValue))
                {
                    Props[key] = value;
                }
                else
                {
                    Props.Add(key, value);
                }
            }
            return oldValue;
        }
        public string SetProperty(string key, string value)
        {
            return PutProperty(key, value);
        }
        /**
         * Searches for the property with the specified key and returns the value
         * if found.
         * 
         * @param key the property key
         * @return the associated value, or null if the key cannot be found.
         */
        public string GetProperty(string key, string defaultValue)
        {
            var value = GetProperty(key);
            return value == null ? defaultValue : value;
        }

        public bool Contains(string key)
        {
            lock (Props)
            {
                return Props.ContainsKey(key);
            }
        }

        /// <summary>
        /// int.Parse throws on text that is not an integer; only a missing key falls back to
        /// defaultValue.
        /// </summary>
        public int GetPropertyInt(string key, int defaultValue)
        {
            var val = GetProperty(key, null);
            if (val == null)
            {
                return defaultValue;
            }
            return int.Parse(val);
        }

        /// <summary>
        /// bool.Parse accepts True or False in any case, with surrounding whitespace, and throws on
        /// anything else, such as 1 or yes.
        /// </summary>
        public bool GetPropertyBoolean(string key, bool defaultValue)
        {
            var val = GetProperty(key, null);
            if (val == null)
            {
                return defaultValue;
            }
            return bool.Parse(val);
        }
        #endregion Core functions
    }
}
