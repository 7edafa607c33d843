using System.Collections.Generic;

namespace Garmelia.Robot.Network
{
    /// <summary>
    /// 操作任务请求
    /// </summary>
    public class OptRpaJobReq : BaseReq
    {
        /// <summary>
        /// 任务ID
        /// </summary>
        public int[] Ids { get; set; }
        /// <summary>
        /// Defaults to 1 when the caller leaves it unset, and is sent as is.
        /// </summary>
        public int sType { get; set; } = 1;
        /// <summary>
        /// 设备
        /// </summary>
        public string PCDevice { get; set; }
        /// <summary>
        /// 执行人
        /// </summary>
        public string PcUserCode { get; set; }
        /// <summary>
        /// 任务结果
        /// </summary>
        public int Status { get; set; }
        /// <summary>
        /// Free-text result sent alongside Status; it stays null unless the caller sets it.
        /// </summary>
        public string JobResult { get; set; }
        /// <summary>
        /// 总人数
        /// </summary>
        public int TotalUser { get; set; }
        /// <summary>
        /// 当前发送人数
        /// </summary>
        public int CurrentUser { get; set; }
        /// <summary>
        /// 名称列表
        /// </summary>
        public List<string> NameList { get; set; }

    }
}
