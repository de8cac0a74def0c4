namespace Mars.Core
{
    /// <summary>
    /// 日志级别, 由低到高: setting.Level <= level 时输出, level >= MarkedLevel 时附带堆栈
    /// </summary>
    public enum LogLevel
    {
        DEBUG,
        INFO,
        WARNING,
        ERROR,
    }
}
