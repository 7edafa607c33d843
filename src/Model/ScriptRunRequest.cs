/*
 * Request and result shapes passed to and from scripts. JobInfo.start fills ScriptRunRequest from
 * a job: tag names, the text joined into Message, image paths, the nickname flag and the sent and
 * total counters. SingleScriptRunRequest carries a single TagName instead of a list, and
 * SendToTagResult holds a count, a status and a message.
 */
using System.Collections.Generic;
using Garmelia.Robot.Job;
using Garmelia.Robot.Util;

namespace Garmelia.Robot.Model
{
    public class ScriptRunRequest
    {
        public IEnumerable<string> TagNameList { get; set; }
        public List<string> NameList { get; set; }
        public string Message { get; set; }
        public IEnumerable<string>? LocalFileUrl { get; set; }
        /// <summary>
        /// JobInfo.start sets this to true when Message contains the nickname marker.
        /// </summary>
        public bool WithNickName { get; set; }

        /// <summary>
        /// Stays 0 unless set; JobInfo.start passes the job id narrowed to int.
        /// </summary>
        public int JobId { get; set; } = 0;
        public string FormName { get; set; } = ConstObject.AppName;
        public int SendCount { get; set; } // 已发送数量
        public int Count { get; set; } // 总共数量
    }
    public class SingleScriptRunRequest
    {
        public int JobId { get; set; } = 0;
        public string TagName { get; set; }
        public List<string> NameList { get; set; }
        public string Message { get; set; }
        public IEnumerable<string>? LocalFileUrl { get; set; }
        public bool WithNickName { get; set; }
        public string FormName { get; set; } = ConstObject.AppName;
        public int SendCount { get; set; } // 已发送数量
        public int Count { get; set; } // 总共数量
    }
    public class SendToTagResult
    {
        public string Message = string.Empty;
        public int SendCount { get; set; }
        public int Status { get; set; }
    }
}
