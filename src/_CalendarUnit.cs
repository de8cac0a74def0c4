/// <summary>
/// 本地推送的重复周期(LocalPush), None 为不重复; Month/Year 不是固定秒数, LocalPush 不接受
/// </summary>
public enum _CalendarUnit
{
    None,
    Second,
    Minute,
    Hour,
    Day,
    Week,
    Month,
    Year,
}
