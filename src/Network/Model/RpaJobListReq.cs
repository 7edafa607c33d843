/*
 * Defines the job list request and the per-job record returned for it. It also defines
 * RpaJobParams, RpaJobParamsMessage and RpaJobLabel, which give job parameters a typed shape. The
 * record keeps JobParams and NameList as strings, so turning them into these typed objects happens
 * elsewhere.
 */
using System;
using System.Collections.Generic;

namespace Garmelia.Robot.Network.Model
{
    /// <summary>
    /// 任务列表请求
    /// </summary>
    public class RpaJobListReq
    {
        /// <summary>
        /// 每页size
        /// </summary>
        public int PageSize { get; set; }

        /// <summary>
        /// 设备号
        /// </summary>
        public string PcDevice { get; set; }
        /// <summary>
        /// 产品线 210
        /// </summary>
        public int PcProductId { get; set; }
        /// <summary>
        /// 操作账号
        /// </summary>
        public string PcUserCode { get; set; }
        /// <summary>
        /// LastIdx is sent together with PageSize. Neither has a default, so a request that sets
        /// neither carries 0 for both.
        /// </summary>
        public int LastIdx { get; set; }
    }

    /// <summary>
    /// 任务列表返回
    /// </summary>
    public class RpaJobListRes
    {
        public int Id { get; set; }

        public string Remark { get; set; }

        public int ProductId { get; set; }

        public string UserCode { get; set; }

        public string PcDevice { get; set; }

        public int Status { get; set; }

        public string CreateTime { get; set; }

        public string UpdateTime { get; set; }

        public string JobResult { get; set; }

        /// <summary>
        /// 任务参数
        /// </summary>
        public string JobParams { get; set; }

        public long UploadTime { get; set; }

        public int TotalUser { get; set; }
        public int CurrentUser { get; set; }
        /// <summary>
        /// 是否删除
        /// </summary>
        public int IsDel { get; set; }
        /// <summary>
        /// 名称列表
        /// </summary>
        public string NameList { get; set; }

    }

    /// <summary>
    /// 任务参数
    /// </summary>
    public class RpaJobParams
    {
        /// <summary>
        /// Apart from JobId, the property names here match the keys JobParamInfo writes (message,
        /// label, skip, intervals, sendTime) when case is ignored. SendTime, however, is a nullable
        /// DateTime here rather than a string, and Skip is a list rather than an array.
        /// </summary>
        public int JobId { get; set; }
        public List<RpaJobParamsMessage> Message { get; set; }
        public List<RpaJobLabel> Label { get; set; }
        public List<string> Skip { get; set; }
        public string Intervals { get; set; }
        public DateTime? SendTime { get; set; }
    }

    public class RpaJobParamsMessage
    {
        public string Type { get; set; }
        public List<string> Content { get; set; }
    }

    /// <summary>
    /// 任务参数中的label说明
    /// </summary>
    public class RpaJobLabel
    {
        /// <summary>
        /// TagCount is a string rather than a number, so counts written back must be formatted as
        /// text.
        /// </summary>
        public string TagName { get; set; }
        /// <summary>
        /// 上传的标签的值 在任务结束回传
        /// </summary>
        public string TagCount { get; set; }
    }
}
