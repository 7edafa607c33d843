namespace Garmelia.Robot.Network
{
    /// <summary>
    /// 保存试用码结果
    /// </summary>
    public class SaveFreeUseCodeRes
    {
        /// <summary>
        /// 状态
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 消息
        /// </summary>
        public string Message { get; set; }
    }
}
