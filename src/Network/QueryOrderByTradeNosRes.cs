using System.Collections.Generic;

namespace Garmelia.Robot.Network
{
    /// <summary>
    /// 批量订单查询结果
    /// </summary>
    public class QueryOrderByTradeNosRes
    {
        /// <summary>
        /// One item per order, pairing OrderNo with its PayStatus; null if the server omits the
        /// list.
        /// </summary>
        public List<QueryOrderByTradeNoItem> QueryOrderByTradeNos { get; set; }
    }

    /// <summary>
    /// 订单支付状态
    /// </summary>
    public class QueryOrderByTradeNoItem
    {
        /// <summary>
        /// 订单号
        /// </summary>
        public string OrderNo { get; set; }

        /// <summary>
        /// 支付状态
        /// </summary>
        public int PayStatus { get; set; }
    }
}
