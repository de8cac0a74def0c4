/*
 * Routes log calls from a process-wide singleton to up to two output devices per setting. Untyped
 * calls use the global GSetting. Calls that pass a System.Type look up a setting registered under
 * the type's Name and fall back to GSetting. Each public method first asks IsLogNeedRecord whether
 * the setting is enabled, the level passes and a device is bound, so string formatting is skipped
 * otherwise. It then turns the message into a string and hands it to every non-null device.
 * Exceptions are gated at ERROR level and passed to devices as exception objects.
 */
using System;
using System.Collections.Generic;

namespace Mars.Core
{
    /// <summary>
    /// 日志管理器
    /// </summary>
    public class LogMgr
    {
        /// <summary>
        /// Created by the static constructor, so it exists before any other static access to
        /// LogMgr; it is a public field and can be reassigned.
        /// </summary>
        public static LogMgr Instance;
        static LogMgr()
        {
            // Slot 0 of the global setting gets a Unity console device with newLine false, and
            // slot 1 stays empty. Typed settings registered later start with no devices, since
            // LogSetting's constructor leaves both slots null.
            Instance = new LogMgr();
            // 默认总是启用 unity log
            Instance.GSetting.BindDevice(0, new UnityLoggerDevice(false));
        }

        // 全局日志设置
        public readonly LogSetting GSetting = new LogSetting();

        // 分类日志设置
        private Dictionary<string, LogSetting> TypeSettings = new Dictionary<string, LogSetting>();

        public LogMgr()
        {

        }

        // 根据类型名获取注册的配置
        public LogSetting GetRegisteredSettingOfType(string type)
        {
            AssertX.CheckCondition(type != null);
            LogSetting setting;
            // Returns null rather than GSetting when nothing is registered; GetSettingOfType
            // applies the fallback.
            if (!TypeSettings.TryGetValue(type, out setting)) return null;
            return setting;
        }

        /// <summary>
        /// 向指定类型注册 log 配置
        /// </summary>
        public void RegisterSettingOfType(string type, LogSetting setting)
        {
            AssertX.CheckCondition(type != null && setting != null);
            // Removing first lets a second registration for the same name replace the earlier one,
            // instead of making Add throw on a duplicate key.
            if (TypeSettings.ContainsKey(type)) TypeSettings.Remove(type);
            TypeSettings.Add(type, setting);
        }

        /// <summary>
        /// 删除指定类型注册的 log 配置
        /// </summary>
        public void UnregisterSettingOfType(string type)
        {
            AssertX.CheckCondition(type != null);
            // Unregistering a name that was never registered does nothing; later typed calls for
            // that name fall back to GSetting.
            if (TypeSettings.ContainsKey(type)) TypeSettings.Remove(type);
        }

        // 根据类型名获取对应的 log 配置
        private LogSetting GetSettingOfType(string type)
        {
            LogSetting setting = GetRegisteredSettingOfType(type);
            // Keys are Type.Name without the namespace, so two types with the same short name in
            // different namespaces share one entry.
            return setting ?? GSetting;
        }

        // 判断是否需要 log
        private bool IsLevelEnabled(LogSetting setting, LogLevel level)
        {
            // Compares by the enum's underlying order: a message passes when its level is at or
            // above the setting's Level, which defaults to INFO.
            return setting.Level <= level;
        }

        // 判断是否需要 log
        private bool IsLogNeedRecord(LogSetting setting, LogLevel level)
        {
            // A message is recorded only when the setting is enabled, the level passes and at
            // least one device slot is non-null. The public methods rely on this to avoid calling
            // string.Format for messages that would be dropped.
            if (!setting.IsEnabled || !IsLevelEnabled(setting, level)) return false;
            foreach (ILogDevice device in setting.Devices)
            {
                if (device != null) return true;
            }
            return false;
        }

        // 判断是否需要 log
        private bool IsLogNeedRecord(string type, LogSetting setting, LogLevel level)
        {
            // Same test as the untyped overload; the type name plays no part in the decision.
            if (!setting.IsEnabled || !IsLevelEnabled(setting, level)) return false;
            foreach (ILogDevice device in setting.Devices)
            {
                if (device != null) return true;
            }
            return false;
        }

        // log 一个异常
        private void LogException(LogSetting setting, Exception ex)
        {
            ILogDevice[] ds = setting.Devices;
            // Null slots are skipped, so a setting with one unbound slot still reaches its other
            // device.
            foreach (ILogDevice d in ds)
            {
                if (d != null) d.LogException(setting, ex);
            }
        }

        // log 一个异常
        private void LogException(string type, LogSetting setting, Exception ex)
        {
            ILogDevice[] ds = setting.Devices;
            foreach (ILogDevice d in ds)
            {
                if (d != null) d.LogException(type, setting, ex);
            }
        }

        // log 一条日志
        private void Log(LogSetting setting, LogLevel level, object log)
        {
            string logstr;
            // A null message prints as "(null)". Non-string objects are converted with ToString
            // once, before any device sees them.
            if (log == null) logstr = "(null)";
            else if (!(log is string)) logstr = log.ToString();
            else logstr = (string)log;
            
            // With the default MarkedLevel of ERROR, error messages are wrapped in the RED and NOR
            // escape codes and followed by a stack trace. UnityLoggerDevice later turns these
            // codes into rich-text color tags.
            if(level >= setting.MarkedLevel)
            {
                logstr = LogColor.RED + logstr + LogColor.NOR + "\r\n";
                // Skipping two frames drops this method and the public Debug/Info/Warning/Error
                // caller, so the trace starts at the code that called the logger; false leaves out
                // file and line information.
                var trace = new System.Diagnostics.StackTrace(2, false);
                logstr += trace.ToString();
            }

            ILogDevice[] ds = setting.Devices;
            foreach (ILogDevice d in ds)
            {
                if (d != null) d.Log(setting, level, logstr);
            }
        }

        // log 一条日志
        private void Log(string type, LogSetting setting, LogLevel level, object log)
        {
            string logstr;
            if (log == null) logstr = "(null)";
            else if (!(log is string)) logstr = log.ToString();
            else logstr = (string)log;
            // Unlike the untyped overload, this one makes no MarkedLevel check, so typed messages
            // get no red wrapping or stack trace; each device receives the type name instead.
            ILogDevice[] ds = setting.Devices;
            foreach (ILogDevice d in ds)
            {
                if (d != null) d.Log(type, setting, level, logstr);
            }
        }

        // 全局 debug log
        public void Debug(object log)
        {
            LogSetting setting = GSetting;
            if (IsLogNeedRecord(setting, LogLevel.DEBUG)) Log(setting, LogLevel.DEBUG, log);
        }

        // 全局 debug log
        public void Debug(string fmt, params object[] args)
        {
            // A null fmt becomes a null message, which Log prints as "(null)". Otherwise
            // string.Format runs only after the gate has passed.
            if (IsLogNeedRecord(GSetting, LogLevel.DEBUG)) Log(GSetting, LogLevel.DEBUG, fmt == null ? null : string.Format(fmt, args));
        }

        // 按 type 分类 debug log
        public void Debug(System.Type type, object log)
        {
            // type must be non-null, since type.Name is read directly for both the lookup and the
            // device prefix.
            LogSetting setting = GetSettingOfType(type.Name);
            if (IsLogNeedRecord(type.Name, setting, LogLevel.DEBUG)) Log(type.Name, setting, LogLevel.DEBUG, log);
        }

        // 按 type 分类 debug log
        public void Debug(System.Type type, string fmt, params object[] args)
        {
            LogSetting setting = GetSettingOfType(type.Name);
            // Here fmt goes straight to string.Format with no null check, unlike the global format
            // overloads.
            if (IsLogNeedRecord(type.Name, setting, LogLevel.DEBUG)) Log(type.Name, setting, LogLevel.DEBUG, string.Format(fmt, args));
        }

        // 全局 info log
        public void Info(object log)
        {
            LogSetting setting = GSetting;
            if (IsLogNeedRecord(setting, LogLevel.INFO)) Log(setting, LogLevel.INFO, log);
        }

        // 全局 info log
        public void Info(string fmt, params object[] args)
        {
            if (IsLogNeedRecord(GSetting, LogLevel.INFO)) Log(GSetting, LogLevel.INFO, fmt == null ? null : string.Format(fmt, args));
        }

        // 按 type 分类 info log
        public void Info(System.Type type, object log)
        {
            LogSetting setting = GetSettingOfType(type.Name);
            if (IsLogNeedRecord(type.Name, setting, LogLevel.INFO)) Log(type.Name, setting, LogLevel.INFO, log);
        }

        // 按 type 分类 info log
        public void Info(System.Type type, string fmt, params object[] args)
        {
            LogSetting setting = GetSettingOfType(type.Name);
            if (IsLogNeedRecord(type.Name, setting, LogLevel.INFO)) Log(type.Name, setting, LogLevel.INFO, string.Format(fmt, args));
        }

        // 全局 warning log
        public void Warning(object log)
        {
            LogSetting setting = GSetting;
            if (IsLogNeedRecord(setting, LogLevel.WARNING)) Log(setting, LogLevel.WARNING, log);
        }

        // 全局 warning log
        public void Warning(string fmt, params object[] args)
        {
            if (IsLogNeedRecord(GSetting, LogLevel.WARNING)) Log(GSetting, LogLevel.WARNING, fmt == null ? null : string.Format(fmt, args));
        }

        // 按 type 分类 warning log
        public void Warning(System.Type type, object log)
        {
            LogSetting setting = GetSettingOfType(type.Name);
            if (IsLogNeedRecord(type.Name, setting, LogLevel.WARNING)) Log(type.Name, setting, LogLevel.WARNING, log);
        }

        // 按 type 分类 warning log
        public void Warning(System.Type type, string fmt, params object[] args)
        {
            LogSetting setting = GetSettingOfType(type.Name);
            if (IsLogNeedRecord(type.Name, setting, LogLevel.WARNING)) Log(type.Name, setting, LogLevel.WARNING, string.Format(fmt, args));
        }

        // 全局 exception log
        public void Exception(Exception log)
        {
            // Exceptions share the ERROR gate, so disabling the setting or raising Level above
            // ERROR silences them. The exception object reaches devices without string conversion
            // or MarkedLevel handling.
            if (IsLogNeedRecord(GSetting, LogLevel.ERROR)) LogException(GSetting, log);
        }

        // 按 type 分类 exception log
        public void Exception(System.Type type, Exception log)
        {
            LogSetting setting = GetSettingOfType(type.Name);
            if (IsLogNeedRecord(type.Name, setting, LogLevel.ERROR)) LogException(type.Name, setting, log);
        }

        // 全局 error log
        public void Error(object log)
        {
            LogSetting setting = GSetting;
            if (IsLogNeedRecord(setting, LogLevel.ERROR)) Log(setting, LogLevel.ERROR, log);
        }

        // 全局 error log
        public void Error(string fmt, params object[] args)
        {
            if (IsLogNeedRecord(GSetting, LogLevel.ERROR)) Log(GSetting, LogLevel.ERROR, fmt == null ? null : string.Format(fmt, args));
        }

        // 按 type 分类 error log
        public void Error(System.Type type, object log)
        {
            LogSetting setting = GetSettingOfType(type.Name);
            if (IsLogNeedRecord(type.Name, setting, LogLevel.ERROR)) Log(type.Name, setting, LogLevel.ERROR, log);
        }

        // 按 type 分类 error log
        public void Error(System.Type type, string fmt, params object[] args)
        {
            LogSetting setting = GetSettingOfType(type.Name);
            if (IsLogNeedRecord(type.Name, setting, LogLevel.ERROR)) Log(type.Name, setting, LogLevel.ERROR, string.Format(fmt, args));
        }
    }

    /// <summary>
    /// 日志配置
    /// </summary>
    public class LogSetting
    {
        /// <summary>
        /// Fixed number of device slots per setting; BindDevice and UnbindDevice accept only
        /// indices 0 and 1.
        /// </summary>
        public const int MAX_DEVICE = 2;

        public LogSetting()
        {
            // Defaults: both slots empty, INFO level, enabled, and a stack trace for ERROR and
            // above in untyped logging.
            Devices = new ILogDevice[MAX_DEVICE];
            Level = LogLevel.INFO;
            IsEnabled = true;
            MarkedLevel = LogLevel.ERROR;
        }

        /// <summary>
        /// 输出设备
        /// </summary>
        public ILogDevice[] Devices { get; private set; }

        /// <summary>
        /// 日志级别
        /// </summary>
        public LogLevel Level { get; set; }

        /// <summary>
        /// 是否启用日志
        /// </summary>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// 日志标记级别
        /// </summary>
        /// <remarks>
        /// 日志级别大于或等于该级别时，会额外输出堆栈</remarks>
        public LogLevel MarkedLevel { get; set; }

        /// <summary>
        /// 绑定日志输出设备
        /// </summary>
        public void BindDevice(int index, ILogDevice device)
        {
            AssertX.CheckCondition(index >= 0 && index < MAX_DEVICE);
            AssertX.CheckCondition(device != null);
            // Binding to an occupied slot replaces the device already there.
            Devices[index] = device;
        }

        /// <summary>
        /// 解绑日志输出设备
        /// </summary>
        public void UnbindDevice(int index)
        {
            AssertX.CheckCondition(index >= 0 && index < MAX_DEVICE);
            // Clearing a slot keeps the array length unchanged; LogMgr skips null slots when
            // dispatching.
            Devices[index] = null;
        }
    }
}
