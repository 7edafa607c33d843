namespace Garmelia.Robot.Network
{
    /// <summary>
    /// The fields every request carries; NetworkHelper.InitBaseReq fills them.
    /// </summary>
    public class BaseReq
    {
        public string AccessToken { get; set; }

        /// <summary>
        /// 设备号
        /// </summary>
        public string DeviceId { get; set; }

        /// <summary>
        /// Epoch milliseconds when the request was filled.
        /// </summary>
        public long TimeStamp { get; set; }
    }
}
