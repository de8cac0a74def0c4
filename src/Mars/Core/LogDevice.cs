/*
 * Defines the ANSI color escape sequences that LogMgr embeds in messages, and the abstract base
 * that log output devices derive from, with typed and untyped overloads for messages and
 * exceptions.
 */
using System;

namespace Mars.Core
{
    public class LogColor
    {
        /// <summary>
        /// The escape character that begins each color sequence; UnityLoggerDevice scans for it
        /// when converting colors.
        /// </summary>
        internal const char FLAG = (char)0x1B;

        public const string RED = "\x1B[31m";
        public const string BLUE = "\x1B[34m";
        public const string GREEN = "\x1B[32m";
        public const string NOR = "\x1B[2;37;0m";
    }

    public abstract class ILogDevice
    {
        protected bool _IsInsertNewLine = true;

        public ILogDevice(bool newLine)
        {
            _IsInsertNewLine = newLine;
        }

        public virtual bool IsInsertNewLine
        {
            get { return _IsInsertNewLine; }
            set { _IsInsertNewLine = value; }
        }

        public abstract void LogException(string type, LogSetting setting, Exception e);

        public abstract void Log(string type, LogSetting setting, LogLevel level, string msg);

        public abstract void LogException(LogSetting setting, Exception e);

        public abstract void Log(LogSetting setting, LogLevel level, string msg);
    }
}
