using System.Collections.Specialized;
using FlaUI.Core.AutomationElements;
using FlaUI.Core.Definitions;
using FlaUI.Core.Input;
using FlaUI.Core.WindowsAPI;
using Garmelia.Robot.AutoUi;
using Garmelia.Robot.Job;
using Garmelia.Robot.Model;
using Garmelia.Robot.Util;

namespace Garmelia.Robot.ActionScript
{
    public partial class GroupSendScript
    {
        /// <summary>
        /// 发送到一个标签的所有成员
        /// Members already in jobInfo.NameList are skipped. Errors throw; SendToTags turns them into
        /// its error result.
        /// </summary>
        public ContractResult<ScriptResult> SendToTag(SingleScriptRunRequest req, JobInfo jobInfo, JobRunner.ProgressDelegate onProgress)
        {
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
            var members = ReadMembers(req.TagName);
            var tagAndNick = jobInfo.TagAndNick.Last(p => p.Tag == req.TagName);
            var wechat = UiHelper.GetMainForm(req.FormName, "微信");
            var (start, end) = jobInfo.JobParams.getIntervals();
            foreach (var member in members.Where(m => !jobInfo.NameList.Contains(m.NickName)))
            {
                if (ConstObject.NeedStop)
                {
                    result.Data.Status = (int)JobStatus.Stop; //中止
                    result.Data.Message = "任务已停止";
                    return result.SetSuccessful();
                }
                OpenChat(wechat, member.NickName);
                if (!string.IsNullOrEmpty(req.Message))
                {
                    Paste(() => System.Windows.Clipboard.SetText(req.WithNickName ? req.Message.Replace(JobInfo.NickTag, member.NickName) : req.Message));
                }
                foreach (var file in req.LocalFileUrl ?? Enumerable.Empty<string>())
                {
                    Paste(() => System.Windows.Clipboard.SetFileDropList(new StringCollection { file }));
                }
                jobInfo.addNameList(member.NickName);
                tagAndNick.NickName.Add(member.NickName);
                result.Data.SendCount++;
                jobInfo.setCurrentUser(result.Data.SendCount, onProgress);
                Thread.Sleep(UiHelper.GetRandomValue(start, end + 1) * 1000);
            }
            result.Data.Status = (int)JobStatus.Success;
            jobInfo.jobResult = JsonHelper.stringify(jobInfo.TagAndNick);
            JobManager.SetJobResult(jobInfo);
            return result.SetSuccessful();
        }

        /// <summary>
        /// Opens the tag in the contact-management window and reads its members' names, scrolling
        /// the member list until no new name shows.
        /// </summary>
        private List<MemberItem> ReadMembers(string tagName)
        {
            var tagList = new ContactScript().OpenTagList(out var listViewWindow);
            var tagEl = tagList.FindAllDescendants().FirstOrDefault(cf => cf.ControlType == ControlType.Text && cf.Name == tagName);
            if (tagEl == null)
            {
                LogHelper.WriteError($"找不到标签：{tagName}");
                throw new Exception($"找不到标签：{tagName}");
            }
            tagEl.Click();
            Thread.Sleep(10 * ConstObject.Delta);

            // The members of the chosen tag fill the window's last list.
            var memberList = listViewWindow.FindAllDescendants().Last(cf => cf.ControlType == ControlType.List);
            var rect = memberList.BoundingRectangle;
            var members = new List<MemberItem>();
            int countBefore;
            do
            {
                countBefore = members.Count;
                foreach (var row in memberList.FindAllChildren(cf => cf.ByControlType(ControlType.ListItem)))
                {
                    var name = row.FindFirstDescendant(cf => cf.ByControlType(ControlType.Text))?.Name;
                    if (!string.IsNullOrEmpty(name) && !members.Any(m => m.NickName == name))
                    {
                        members.Add(new MemberItem { NickName = name });
                    }
                }
                Mouse.MoveTo(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
                Mouse.Scroll(-5);
                Thread.Sleep(ConstObject.Delta);
            } while (members.Count > countBefore);
            listViewWindow.Close();
            return members;
        }

        /// <summary>
        /// Finds the contact through the search box and opens the chat with it.
        /// </summary>
        private static void OpenChat(Window wechat, string nickName)
        {
            UiHelper.ClickElement(wechat, "搜索");
            Paste(() => System.Windows.Clipboard.SetText(nickName), false);
            Thread.Sleep(10 * ConstObject.Delta);
            Keyboard.Type(VirtualKeyShort.RETURN);
            Thread.Sleep(10 * ConstObject.Delta);
            if (!wechat.ExistElement(nickName))
            {
                LogHelper.WriteError($"找不到联系人：{nickName}");
                throw new Exception($"找不到联系人：{nickName}");
            }
        }

        /// <summary>
        /// Puts content on the clipboard (the runner's thread is STA for this), pastes it into the
        /// focused box and sends it with Enter.
        /// </summary>
        private static void Paste(Action setClipboard, bool send = true)
        {
            setClipboard();
            Keyboard.TypeSimultaneously(VirtualKeyShort.CONTROL, VirtualKeyShort.KEY_V);
            Thread.Sleep(2 * ConstObject.Delta);
            if (send)
            {
                Keyboard.Type(VirtualKeyShort.RETURN);
                Thread.Sleep(5 * ConstObject.Delta);
            }
        }
    }
}
