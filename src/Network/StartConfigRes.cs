/*
 * Holds the start-up configuration returned by a service: messages, price options, pay method, and
 * nested groups of links, contact details and share text. Every type here only holds data; nothing
 * is computed.
 */
using System.Collections.Generic;

namespace Garmelia.Robot.Network
{
    /// <summary>
    /// 启动配置
    /// </summary>
    public class StartConfigRes
    {
        /// <summary>
        /// 消息列表
        /// </summary>
        public List<ServerMessageInfo> MessageInfos { get; set; }

        /// <summary>
        /// 价格列表
        /// </summary>
        public List<ShowPriceType> ShowPriceTypes { get; set; }

        /// <summary>
        /// 支付方式
        /// </summary>
        public int PayMethod { get; set; }

        public string ServiceTip { get; set; }

        public string ShareUrl { get; set; }

        public StartBizInfo StartBizInfo { get; set; }

        public StartServiceInfo StartServiceInfo { get; set; }
    }

    /// <summary>
    /// 服务协议信息
    /// </summary>
    public class StartServiceInfo
    {
        public string PrivateUrl { get; set; }

        public string AgreementUrl { get; set; }

        public int ProtocolVer { get; set; }

        public string ShareMessage { get; set; }

        public string CommitmentUrl { get; set; }

        /// <summary>
        /// IsCommitment and MustCommitment are nullable, so a missing value reads as null and can
        /// be told apart from 0.
        /// </summary>
        public int? IsCommitment { get; set; }

        public int? MustCommitment { get; set; }

        public string PersonalInformationUrl { get; set; }

        public string SdkShareUrl { get; set; }
    }

    /// <summary>
    /// 业务信息
    /// </summary>
    public class StartBizInfo
    {
        public string MainContent { get; set; }

        public string Phone { get; set; }

        public string Wechat { get; set; }

        public string WechatQr { get; set; }

        public string ProductManager { get; set; }
    }

    /// <summary>
    /// 价格信息
    /// </summary>
    public class ShowPriceType
    {
        public string DisplayName { get; set; }

        public int PriceNo { get; set; }

        /// <summary>
        /// Prices are decimal, so amounts such as 19.9 keep exact cents. Each payment channel has
        /// its own current and original price, so a discount appears as, for example, AliPrice 19.9
        /// against OriginalAliPrice 29.9.
        /// </summary>
        public decimal AliPrice { get; set; }

        public decimal WechatPrice { get; set; }

        public decimal OriginalAliPrice { get; set; }

        public decimal OriginalWechatPrice { get; set; }

        public string Remark { get; set; }

        public int IsContinuePay { get; set; }

        public int PrivilegeLevel { get; set; }

        public string AppleProductId { get; set; }

        public int FunctionId { get; set; }

        public int IsBuyTimes { get; set; }

        public int FunctionTimes { get; set; }

        /// <summary>
        /// Sort is only a number here; any ordering by it happens where the list is used.
        /// </summary>
        public int Sort { get; set; }

        public int Id { get; set; }
    }

    /// <summary>
    /// 服务端消息
    /// </summary>
    public class ServerMessageInfo
    {
        public string Title { get; set; }

        /// <summary>
        /// MessageType is a plain int with no named values defined here.
        /// </summary>
        public int MessageType { get; set; }

        public string DownloadUrl { get; set; }
    }
}
