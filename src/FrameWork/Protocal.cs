/*
 * Defines the command ids the socket client posts for connection state, and the two ways a
 * connection can end.
 */
namespace FrameWork
{
    // 链接消息
    public class Protocal
    {
        public const int Connect = 101;                                     // 连接服务器 
        public const int Exception = 102;                                   // 异常掉线
        public const int Disconnect = 103;                                  // 正常断线
    }

    // 断线类型
    public enum DisType
    {
        Exception,
        Disconnect,
    }
}
