namespace Garmelia.Robot.Network
{
    /// <summary>
    /// 预下单结果
    /// </summary>
    public class PerOrderRes
    {
        public string Body { get; set; }

        /// <summary>
        /// Typed as object, so its shape is whatever the JSON holds; inspect it before use.
        /// </summary>
        public object Parameter { get; set; }

        public string ReturnMsg { get; set; }

        /// <summary>
        /// 支付方式
        /// </summary>
        public int PayMethod { get; set; }

        /// <summary>
        /// 支付链接
        /// </summary>
        public string CodeUrl { get; set; }

        /// <summary>
        /// 订单号
        /// </summary>
        public string OutTradeNo { get; set; }
    }
}
