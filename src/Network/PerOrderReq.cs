namespace Garmelia.Robot.Network
{
    /// <summary>
    /// 预下单请求
    /// </summary>
    public class PerOrderReq : BaseReq
    {
        /// <summary>
        /// The PriceNo of the start config: 1 month, 2 quarter, 3 year.
        /// </summary>
        public int PriceType { get; set; }

        public string TradeType { get; set; }

        public int PayMethod { get; set; }

        public int IsContinuePay { get; set; }

        public int PrivilegeLevel { get; set; }

        /// <summary>
        /// 1 asks for a Body that is the text of the payment QR code.
        /// </summary>
        public int IsQrCode { get; set; }
    }
}
