namespace Garmelia.Robot.Network
{
    /// <summary>
    /// 发送短信验证码结果
    /// </summary>
    public class SendSmsCodeRes
    {
        /// <summary>
        /// 消息
        /// </summary>
        public string Message { get; set; }
    }
}
