/*
 * Shapes a job change request. ChangeRpaJobReq adds job identity, owner, device and status fields
 * to BaseReq and nests JobParamInfo. Every JobParamInfo property carries attributes for both
 * System.Text.Json and Newtonsoft.Json, so either serializer writes the same short lowercase keys.
 * JobMessageInfo is one message entry with a type and an array of content strings.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Garmelia.Robot.Network
{
    /// <summary>
    /// 操作任务请求
    /// </summary>
    public class ChangeRpaJobReq : BaseReq
    {
        public long Id { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 产品线
        /// </summary>
        public int ProductId { get; set; }

        public string UserCode { get; set; }
        /// <summary>
        /// 设备
        /// </summary>
        public string PCDevice { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// JobParams is a typed object here, while ChangeRpaJobRes and RpaJobListRes expose
        /// JobParams as a string.
        /// </summary>
        public JobParamInfo JobParams { get; set; }

        public long UploadTime { get; set; }

        public int PCProductId { get; set; }

        public string PCUserCode { get; set; }

        /// <summary>
        /// TotalUser is nullable, so it can be left unset. JobType, in contrast, starts at 1 on
        /// every new instance.
        /// </summary>
        public int? TotalUser { get; set; }
        /// <summary>
        /// 默认1 rpa
        /// </summary>
        public int? JobType { get; set; }=1;
    }

    /// <summary>
    /// 任务参数
    /// </summary>
    [Serializable]
    public class JobParamInfo
    {
        /// <summary>
        /// 消息列表
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("message")]
        [Newtonsoft.Json.JsonProperty("message")]
        public List<JobMessageInfo> MessageList { get; set; }

        /// <summary>
        /// 标签列表
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("label")]
        [Newtonsoft.Json.JsonProperty("label")]
        public List<Garmelia.Robot.Model.UploadTagItem> LabelList { get; set; }

        /// <summary>
        /// 筛选列表
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("skip")]
        [Newtonsoft.Json.JsonProperty("skip")]
        public string[] SkipList { get; set; }

        /// <summary>
        /// 间隔次数 50|15-30
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("intervals")]
        [Newtonsoft.Json.JsonProperty("intervals")]
        public string Intervals { get; set; }
        /// <summary>
        /// 定时发送 0
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("sendTime")]
        [Newtonsoft.Json.JsonProperty("sendTime")]
        public string SendTime { get; set; }
    }

    /// <summary>
    /// Type starts as "text", so an entry built without setting it is sent with type text.
    /// ContentList goes out under the key content as an array.
    /// </summary>
    public class JobMessageInfo
    {
        /// <summary>
        /// 类型
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("type")]
        [Newtonsoft.Json.JsonProperty("type")]
        public string Type { get; set; } = "text";
        /// <summary>
        /// 消息内容
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("content")]
        [Newtonsoft.Json.JsonProperty("content")]
        public string[] ContentList { get; set; }
    }
}
