/*
 * Writes LogMgr output to the Unity console, choosing Debug.Log, LogWarning or LogError by level.
 * Before printing, it rewrites ANSI color sequences from LogColor as Unity rich-text color tags,
 * and typed messages get a [type] prefix. Exceptions that carry extra context in their Data
 * dictionary are printed as one combined error message; other exceptions go to Debug.LogException.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Text;
using UnityEngine;

namespace Mars.Core
{
    /// <summary>
    /// 输出到 Unity 控制台（logcat）
    /// </summary>
    public class UnityLoggerDevice : ILogDevice
    {
        /// <summary>
        /// newLine defaults to true here, although LogMgr's static constructor passes false.
        /// </summary>
        public UnityLoggerDevice(bool newLine = true)
            : base(newLine)
        {

        }

        private void _LogException(Exception e)
        {
            IDictionary data = e.Data;
            string thisInfo = null;
            string stackTrace = null;
            string localInfo = null;

            // Each of the three entries is read only when present, and a present value is cast to
            // string.
            if (data != null && data.Contains("ThisInfo")) thisInfo = (string)data["ThisInfo"];
            if (data != null && data.Contains("StackTrace")) stackTrace = (string)data["StackTrace"];
            if (data != null && data.Contains("LocalInfo")) localInfo = (string)data["LocalInfo"];

            // A StackTrace entry switches to a hand-built report: the message, the optional this
            // info, local variables, the stored trace and the inner exception, all sent as one
            // LogError. Without that entry, Unity's own exception logging is used.
            if (stackTrace != null)
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine(e.Message);
                if (!string.IsNullOrEmpty(thisInfo))
                {
                    sb.AppendLine("this:");
                    sb.AppendLine(thisInfo);
                }
                sb.AppendLine("Local Variables:");
                // localInfo is appended even when absent, which leaves an empty line under the
                // heading.
                sb.AppendLine(localInfo);
                sb.AppendLine(stackTrace);
                if (e.InnerException != null) sb.AppendLine(e.InnerException.ToString());

                UnityEngine.Debug.LogError(sb);
            }
            else UnityEngine.Debug.LogException(e);
        }


        public override void LogException(LogSetting setting, Exception e)
        {
            // Both overloads ignore the type and the setting, so typed exceptions get no [type]
            // prefix.
            _LogException(e);
        }

        public override void LogException(string type, LogSetting setting, Exception e)
        {
            _LogException(e);
        }

        public override void Log(LogSetting setting, LogLevel level, string msg)
        {
            msg = ConvertString(msg);
            // DEBUG and INFO both go to Debug.Log; ERROR and any unlisted level go to LogError.
            switch (level)
            {
                case LogLevel.DEBUG:
                    UnityEngine.Debug.Log(msg);
                    break;
                case LogLevel.INFO:
                    UnityEngine.Debug.Log(msg);
                    break;
                case LogLevel.WARNING:
                    UnityEngine.Debug.LogWarning(msg);
                    break;
                case LogLevel.ERROR:
                default:
                    UnityEngine.Debug.LogError(msg);
                    break;
            }
        }

        public override void Log(string type, LogSetting setting, LogLevel level, string msg)
        {
            // The prefix is added outside ConvertString, so only the message text is
            // color-converted.
            msg = "[" + type + "]" + ConvertString(msg);
            switch (level)
            {
                case LogLevel.DEBUG:
                    UnityEngine.Debug.Log(msg);
                    break;
                case LogLevel.INFO:
                    UnityEngine.Debug.Log(msg);
                    break;
                case LogLevel.WARNING:
                    UnityEngine.Debug.LogWarning(msg);
                    break;
                case LogLevel.ERROR:
                default:
                    UnityEngine.Debug.LogError(msg);
                    break;
            }
        }

        private static bool MatchColor4Console(string log, int offset, string color)
        {
            // Returns early when fewer characters remain than the sequence length, which keeps the
            // index in the loop in range.
            if (log.Length - offset < color.Length) return false;
            for (int i = 0; i < color.Length; ++i)
            {
                if (log[offset + i] != color[i]) return false;
            }
            return true;
        }

        private static string ConvertString(string x)
        {
            // p scans ahead, and s marks the start of plain text not yet copied into sb.
            int p = 0, s = 0;
            StringBuilder sb = new StringBuilder();
            while (p < x.Length)
            {
                if (x[p] != LogColor.FLAG)
                {
                    p++;
                }
                else
                {
                    // Text before the escape character is flushed first, so the tag lands at the
                    // right position.
                    if (s < p)
                    {
                        sb.Append(x.Substring(s, p - s));
                        s = p;
                    }
                    // Sequences are tried in the order red, green, blue, normal. Each match emits
                    // a tag and moves s past the sequence; for example "\x1B[31mHi\x1B[2;37;0m"
                    // becomes "<color=red>Hi</color>".
                    if (MatchColor4Console(x, p, LogColor.RED))
                    {
                        sb.Append("<color=red>");
                        p += LogColor.RED.Length;
                        s = p;
                    }
                    else if (MatchColor4Console(x, p, LogColor.GREEN))
                    {
                        sb.Append("<color=green>");
                        p += LogColor.GREEN.Length;
                        s = p;
                    }
                    else if (MatchColor4Console(x, p, LogColor.BLUE))
                    {
                        sb.Append("<color=blue>");
                        p += LogColor.BLUE.Length;
                        s = p;
                    }
                    else if (MatchColor4Console(x, p, LogColor.NOR))
                    {
                        sb.Append("</color>");
                        p += LogColor.NOR.Length;
                        s = p;
                    }
                    else
                    {
                        // An unrecognized escape character is stepped over without moving s, so it
                        // stays in the output as plain text.
                        p++;
                    }
                }
            }
            // Copies any text after the last sequence. x must be non-null, since x.Length is read.
            if (s != x.Length)
            {
                sb.Append(x.Substring(s, x.Length - s));
            }
            return sb.ToString();
        }
    }
}
