using System.Windows;

namespace Garmelia.Robot.Model
{
    /// <summary>
    /// 脚本执行运行状态
    /// </summary>
    public class ScriptResult
    {
        /// <summary>
        /// 任务ID
        /// </summary>
        public int JobId { get; set; }
        /// <summary>
        /// 消息发送总数量
        /// </summary>
        public int SendCount { get; set; }

        /// <summary>
        /// 成功发送数量
        /// </summary>
        public int Count { get; set; }
        /// <summary>
        /// 发送状态(0:未执行 1:执行中 2:完成 3:暂停 4:中止)
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 执行状态描述
        /// </summary>
        public string Message { get; set; }
    }
}
