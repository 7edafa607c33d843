namespace Garmelia.Robot.Network
{
    /// <summary>
    /// 设备产品绑定信息
    /// </summary>
    public class TRpaDeviceProduct
    {
        public int Id { get; set; }

        /// <summary>
        /// 设备
        /// </summary>
        public string PCDevice { get; set; }

        /// <summary>
        /// 产品线
        /// </summary>
        public int ProductId { get; set; }

        /// <summary>
        /// UserCode and PcUserCode are separate fields, as are ProductId and PcProductId; keep them
        /// apart when mapping.
        /// </summary>
        public string UserCode { get; set; }

        public string PcUserCode { get; set; }

        public int PcProductId { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public string CreateTime { get; set; }

        /// <summary>
        /// Access token returned with the binding; keep it out of logs.
        /// </summary>
        public string AccessToken { get; set; }
    }
}
