namespace Mars.Core
{
    /// <summary>
    /// RpcConnection 的预留消息号, 不低于 PREPARE_MULTI_PACKET 的都是预留的
    /// </summary>
    public enum ReservedMsgID : ushort
    {
        PREPARE_MULTI_PACKET = 65435,
        SEND_MULTI_PACKET = 65436,
        KEEP_ALIVE = 65437,
        KEEP_ALIVE_RESP = 65438,
    }
}
