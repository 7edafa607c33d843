/*
 * Models one send job: its server-side fields, its parameters and its progress counters. Status
 * and name-list changes are pushed through JobManager.Change, which syncs them to the server,
 * while changes to the sent count reach only the optional progress callback. start runs the named
 * script with a request built from the job's messages, then sets the final status from the
 * counters or from the script result. parseByJobParams is the factory JobManager.Add uses for new
 * jobs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Garmelia.Robot.ActionScript;
using Garmelia.Robot.Job.Models;
using Garmelia.Robot.Model;
using Garmelia.Robot.Util;

namespace Garmelia.Robot.Job
{
    public class JobInfo : INotifyPropertyChanged
    {
        public int isLocal = 1;
        /// <summary>
        /// Stays 0 until a server save sets it; JobInfos matches, merges and removes jobs by this
        /// value.
        /// </summary>
        public long id;
        public string remark = "";
        /// <summary>
        /// These initializers run at construction, so a job carries the product, user, device and
        /// time current at that moment.
        /// </summary>
        public int productId = ConstObject.ProductId;
        public string userCode = ConstObject.UserCode;
        public string pcDevice = DeviceHelper.GetDeviceId();
        public DateTime createTime = DateTime.Now;
        public JobParams JobParams = new JobParams();
        public int jobType = 1;
        public int pcProductId = ConstObject.ProductId;
        public string pcUserCode { get; set; }

        public string nameList = "[]";
        public List<string> NameList = new List<string>();
        /// <summary>
        /// Holds a JobStatus value as an int; JobInfos.Add only ever raises it when merging server
        /// copies.
        /// </summary>
        public int Status { get; set; }
        public int TotalUser { get; set; }
        public int CurrentUser { get; set; }
        public string? error { get; set; } = "";
        public string ScriptName = "SendToTags";
        //启动脚本时间
        public DateTime? updateTime;

        public string jobResult;
        public string jobParams;
        public long uploadTime;

        public string TagNameListStr
        {
            get; set;
        }
        public DateTime SendTime
        {
            get; set;
        }
        /// <summary>
        /// Set to 1 by Remove; JobInfos.Pop skips jobs with this flag.
        /// </summary>
        public int isDel = 0;

        public MessageInfo MessageInfo
        {
            get; set;
        }



        /// <summary>
        /// When the joined text message contains this marker, start sets WithNickName on the script
        /// request.
        /// </summary>
        public const string NickTag = "亲密昵称";
        public List<ThisSendTagAndNick> TagAndNick
        {
            get; set;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing when the status is unchanged; otherwise the change goes through
        /// JobManager.Change, whose server save can throw on a reported failure, before onProgress
        /// is told.
        /// </summary>
        public JobInfo setStatus(int status, JobRunner.ProgressDelegate onProgress = null)
        {
            if (Status != status)
            {
                Status = status;
                JobManager.Change(this);
                if (onProgress != null)
                {
                    onProgress(this, "");
                }
            }
            return this;
        }
        public JobInfo setStatus(JobStatus status, JobRunner.ProgressDelegate onProgress = null)
        {
            setStatus((int)status, onProgress);
            return this;
        }
        /// <summary>
        /// Unlike setStatus, this always syncs, even when Status is already Wait, and reports no
        /// progress.
        /// </summary>
        public JobInfo Restart()
        {
            Status = (int)JobStatus.Wait;
            JobManager.Change(this);
            return this;
        }
        /// <summary>
        /// The job stays in the local list; the flag keeps Pop from picking it, and the server is
        /// asked to delete it.
        /// </summary>
        public void Remove()
        {
            isDel = 1;
            JobManager.RemoveJob(this);
        }
        /// <summary>
        /// Returns the number of users reached so far.
        /// </summary>
        public int getCurrentUser()
        {
            return CurrentUser;
        }

        /// <summary>
        /// Unlike setStatus this does not sync to the server; only the callback hears of the
        /// change.
        /// </summary>
        public JobInfo setCurrentUser(int currentUser, JobRunner.ProgressDelegate onProgress = null)
        {
            if (CurrentUser != currentUser)
            {
                CurrentUser = currentUser;
                if (onProgress != null)
                {
                    onProgress(this, "");
                }
            }
            return this;
        }

        public int getTotal()
        {
            // 总数来源于标签人数合计
            return TotalUser;
        }

        /// <summary>
        /// Null or empty names are ignored, and each accepted name triggers a server sync.
        /// </summary>
        public JobInfo addNameList(string nickName)
        {
            if (!string.IsNullOrEmpty(nickName))
            {
                NameList.Add(nickName);
                JobManager.Change(this);
            }
            return this;
        }

        public List<JobMessage> getMessage()
        {
            return this.JobParams.message;
        }
        public string getContent()
        {
            return this.JobParams.getContent();
        }
        public int getMemberCount()
        {
            return this.JobParams.getMemberCount();
        }
        public List<string> getImageList()
        {
            return this.JobParams.getImageList();
        }

        public int getImageCount()
        {
            return this.JobParams.getImageCount();
        }


        public bool start(JobRunner.ProgressDelegate? onProgress)
        {
            this.setStatus(JobStatus.Running, onProgress);
            // Clears the stop flag that JobRunner.Stop raises, so an earlier stop does not halt
            // this run.
            ConstObject.NeedStop = false;
            Script script = ScriptManager.GetScript(this.ScriptName);
            if (script == null)
            {
                this.error = "未找到指定的脚本";
                this.setStatus(JobStatus.Error, onProgress);
                return false;
            }
            // Text messages are joined into one comma-separated Message, and every image message's
            // paths are flattened into LocalFileUrl; texts "a" and "b" plus one image message with
            // two paths give "a,b" and two file entries.
            ScriptRunRequest request = new ScriptRunRequest
            {
                TagNameList = this.JobParams.getTagNameList(),
                NameList = NameList, //现阶段暂无意义
                Message = String.Join(",", this.JobParams.message.Where(x => x.type == "text").Select(x => x.getContent())),
                LocalFileUrl = this.JobParams.message.Where(x => x.type == "image").SelectMany(x => x.content),
                SendCount = CurrentUser, //已发送数量
                Count = TotalUser, //发送总数量
                JobId = (int)id
            };
            request.WithNickName = request.Message.Contains(NickTag);
            var result = (ContractResult<ScriptResult>)script.Run(this.ScriptName, request, this, onProgress);

            // The counters are checked before the script result, so reaching every user counts as
            // success even if the script reported an error, and a job with TotalUser 0 that sent
            // nothing also counts as done.
            if (CurrentUser == TotalUser)
            {
                setStatus(JobStatus.Success, onProgress);
                return true;
            }
            if (result.IsSuccessful())
            {
                // The script's status is an int and is stored as given through the int overload.
                this.setStatus(result.Data.Status, onProgress);
                return true;
            }
            else
            {
                this.error = result.ErrorMessage;
                this.setStatus(JobStatus.Error, onProgress);
                return false;
            }
        }


        // used for SendToTags
        public static JobInfo parseByJobParams(string scriptName, JobParams jobParams)
        {
            var jobInfo = new JobInfo()
            {
                ScriptName = scriptName,
                JobParams = jobParams,
            };
            // TotalUser is fixed here from the parameters, so later edits to JobParams do not
            // change it.
            jobInfo.TotalUser = jobInfo.getMemberCount();
            return jobInfo;
        }
    }
}
