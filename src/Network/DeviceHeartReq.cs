namespace Garmelia.Robot.Network
{
    /// <summary>
    /// 设备心跳请求
    /// </summary>
    public class DeviceHeartReq : BaseReq
    {
        /// <summary>
        /// 设备
        /// </summary>
        public string PCDevice { get; set; }
    }
}
