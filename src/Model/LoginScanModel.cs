namespace Garmelia.Robot.Model
{
    /// <summary>
    /// 登录扫码二维码数据
    /// </summary>
    public class LoginScanModel
    {
        /// <summary>
        /// 链接
        /// </summary>
        public string Url { get; set; }
        /// <summary>
        /// 设备-可能为空
        /// </summary>
        public string PcDevice { get; set; }
        /// <summary>
        /// 产品线--可能为空
        /// </summary>
        public int PcProductId { get; set; }
        /// <summary>
        /// 操作账号--可能为空
        /// </summary>
        public string PcUserCode { get; set; }

    }
}
