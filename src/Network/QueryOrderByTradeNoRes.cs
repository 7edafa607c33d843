namespace Garmelia.Robot.Network
{
    /// <summary>
    /// 订单查询结果
    /// </summary>
    public class QueryOrderByTradeNoRes
    {
        /// <summary>
        /// 支付状态
        /// </summary>
        public int payStatus { get; set; }
    }
}
