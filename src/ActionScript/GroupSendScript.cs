using Garmelia.Robot.AutoUi;
using Garmelia.Robot.Job;
using Garmelia.Robot.Job.Models;
using Garmelia.Robot.Model;
using Garmelia.Robot.Util;
using FlaUIApp = FlaUI.Core.Application;
namespace Garmelia.Robot.ActionScript
{
    public partial class GroupSendScript : Script
    {
        /// <summary>
        /// Running sent total carried across labels. Each label starts from the total the previous
        /// label returned.
        /// </summary>
        public int ScriptSendCount;

        /// <summary>
        /// 群发消息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public ContractResult<ScriptResult> SendToTags(ScriptRunRequest req, JobInfo jobInfo, JobRunner.ProgressDelegate onProgress)
        {
            // Status codes used here: Running means in progress, Stop means ended by failure.
            var result = new ContractResult<ScriptResult>()
            {
                Data = new ScriptResult()
                {
                    JobId = req.JobId,
                    SendCount = req.SendCount,
                    Count = req.Count,
                    Status = (int)JobStatus.Running,  //进行中
                }
            };
            if (!string.IsNullOrEmpty(req.Message))
            {
                // Only trailing newline characters are trimmed. Leading text and inner line breaks
                // are kept.
                req.Message = req.Message.TrimEnd('\n', '\r');
            }
            jobInfo.TagAndNick = new List<ThisSendTagAndNick>();
            ScriptSendCount = req.SendCount;
            foreach (var tagName in req.TagNameList)
            {
                // The entry is added before the stop check. Every requested label therefore gets
                // an entry, even when it is skipped after a stop.
                jobInfo.TagAndNick.Add(new ThisSendTagAndNick() { Tag = tagName, NickName = new List<string>() });
                if (ConstObject.NeedStop)
                {
                    continue;
                }
                try
                {
                    var scriptObj = new SingleScriptRunRequest()
                    {
                        FormName = req.FormName,
                        TagName = tagName,
                        NameList = req.NameList,
                        Message = req.Message,
                        LocalFileUrl = req.LocalFileUrl,
                        WithNickName = req.WithNickName,
                        Count = req.Count,
                        SendCount = ScriptSendCount,
                        JobId = req.JobId,
                    };
                    //发送到一个标签
                    var one = SendToTag(scriptObj, jobInfo, onProgress);
                    if (one.IsSuccessful())
                    {
                        // The total advances only on success. A failed label leaves the previous
                        // count in place.
                        ScriptSendCount = one.Data.SendCount;
                        result.Data.SendCount = one.Data.SendCount;
                        result.Data.Status = one.Data.Status;

                    }
                    else
                    {
                        result.Data.Status = (int)JobStatus.Stop; //失败结束
                    }

                    // A label ending with status Stop stops the remaining labels. Its data message is
                    // preferred, with the error message as fallback.
                    if (one.Data.Status == (int)JobStatus.Stop)
                    {
                        result.Data.Message = string.IsNullOrEmpty(one.Data.Message) ? one.ErrorMessage : one.Data.Message;
                        break; //中间跳出
                    }

                }
                catch (Exception ex)
                {
                    result.Data.Status = (int)JobStatus.Stop;//失败结束
                    // An exception returns at once as an error. No further labels are tried.
                    return result.SetError(ex.Message);
                }
            }
            // Also reached after a break with status Stop, so callers must check Data.Status.
            return result.SetSuccessful();
        }

    }
}
