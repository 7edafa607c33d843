namespace Garmelia.Robot.Network.Model
{
    /// <summary>
    /// 未回复用户统计请求
    /// </summary>
    public class UploderPasendMessageReq
    {
        /// <summary>
        /// 来源(1:个人助手 2:IOS广场任务,3:安卓广场任务, 5:纯推任务)
        /// </summary>
        public int Souce { get; set; } = 1;
        /// <summary>
        /// 产品Id
        /// </summary>
        public int ProductId { get; set; } = Util.ConstObject.ProductId;
        /// <summary>
        /// 发送的最后留言
        /// </summary>
        public string SendTag { get; set; }
        /// <summary>
        /// 发送的最后内容
        /// </summary>
        public string SendContent { get; set; }
        /// <summary>
        /// 未回复微信用户--UserCode
        /// </summary>
        public string UserCode { get; set; }

    }
}
