/*
 * Defines the job states, each paired with a Chinese display label through the Description
 * attribute.
 */
using System.ComponentModel;

namespace Garmelia.Robot.Job
{
    public enum JobStatus
    {
        /// <summary>
        /// Error is -1, so Wait at 0 is the default value of an unset JobStatus.
        /// </summary>
        [Description("失败")]
        Error = -1,
        [Description("待运行")]
        Wait = 0,
        [Description("运行")]
        Running = 1,
        [Description("暂停")]
        Pause = 2,
        [Description("恢复")]
        Resume = 3,
        [Description("停止")]
        Stop = 4,
        [Description("完成")]
        Success = 5,
    }
}
