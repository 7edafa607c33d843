using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Garmelia.Robot.Model
{
    /// <summary>
    /// 发送完成之后回传信息
    /// </summary>
    public class ProgressRequest
    {
        /// <summary>
        /// 任务ID
        /// </summary>
        public int JobId { get; set; }

        /// <summary>
        /// 成功发送的名单-新增名单
        /// </summary>
        public List<string> NameList { get; set; } = new List<string>();
        /// <summary>
        /// 消息发送总数量--需要全部发送的数量
        /// </summary>
        public int SendCount { get; set; }
    }
}
