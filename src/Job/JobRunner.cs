/*
 * Runs queued jobs one at a time on a background STA thread. Every three seconds the loop asks
 * JobManager for the next due job, runs it and saves it to the server. Progress from the job
 * returns through onProgress, which refreshes that job in the UI and shows a notice chosen by its
 * status. As with JobManager, the single instance is built only when the user is logged in with
 * VIP access.
 */
using System;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Windows;
using Garmelia.Robot.Model;
using Garmelia.Robot.Network;
using static Garmelia.Robot.Network.NetworkExt;
using Garmelia.Robot.Util;

namespace Garmelia.Robot.Job
{
    public class JobRunner
    {
        /// <summary>
        /// JobInfo calls this when its status or sent count changes; an empty message means the
        /// default notice text is used.
        /// </summary>
        public delegate void ProgressDelegate(JobInfo jobInfo, string noticeMessage = "");
        public OnUICallback onUICallback = new OnUICallback();

        private static JobRunner instance;

        public static JobRunner Start()
        {
            if (ConstObject.IsLogin && NetworkExt.IsVipAvailabe())
            {
                if (instance == null)
                {
                    instance = new JobRunner();
                    instance.start();
                }
            }
            return instance;
        }
      
        public static void Stop()
        {
            if (instance != null)
            {
                instance.stop();
                instance = null;
            }
            
        }

       

        /// <summary>
        /// Each new runner gets its own token source, so a token cancelled by Stop is never reused
        /// after the next Start.
        /// </summary>
        private CancellationTokenSource tokenSource = new CancellationTokenSource();

        private int interval = 3000; // 每次间隔，暂时 3s
        private Thread thread = null;

        private void start()
        {
            thread = new Thread(new ThreadStart(() =>
            {
                while (!tokenSource.Token.IsCancellationRequested)
                {
                    JobInfo jobInfo = JobManager.Pop();
                    if (jobInfo != null)
                    {
                        // The job runs synchronously on this thread, so no other job is popped
                        // until it finishes, and its change to Running keeps Pop from returning it
                        // again.
                        jobInfo.start(onProgress);
                        JobManager.Save(jobInfo);
                    }

                    Thread.Sleep(interval);
                }
            }));
            // Must be set before Start, because a thread's apartment state can only be chosen
            // before it starts.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        private void stop()
        {
            // Raised before cancelling; JobInfo.start clears it again at the beginning of each
            // run.
            ConstObject.NeedStop = true;
            if (tokenSource != null)
            {
                // The loop ends only at its next check, after the running job and the current
                // sleep have finished.
                tokenSource.Cancel();
            }
            thread = null;
        }

        private void onProgress(JobInfo jobInfo, string noticeMessage = "")
        {
            if (jobInfo != null && onUICallback != null)
            {
                onUICallback.OnJobInfoUpdated(jobInfo);

                switch ((JobStatus)jobInfo.Status)
                {
                    case JobStatus.Running:

                        onUICallback.OnNoticeMessage(string.IsNullOrEmpty(noticeMessage) ? "开始执行任务，请勿使用鼠标和键盘！" : noticeMessage, 5 * 1000);
                        break;
                    case JobStatus.Success:

                        //发送具体成功数量， 兼容SendToTags任务
                        string userCountMessage = "";
                        //只对sendToTags
                        if (jobInfo.CurrentUser != jobInfo.TotalUser && jobInfo.ScriptName.Equals("SendToTags"))
                        {
                            // With TotalUser 10 and CurrentUser 8 this reports 2 repeated people;
                            // the extra line is added only for the SendToTags script.
                            userCountMessage = $"\n标签总人数{jobInfo.TotalUser}，实际发送{jobInfo.CurrentUser}人，其中标签重复人数{jobInfo.TotalUser - jobInfo.CurrentUser}";
                        }
                       
                        onUICallback.OnNoticeMessage("任务完成！" + userCountMessage + "\n点击可关闭此窗口", 5 * 1000);
                        break;

                    case JobStatus.Error:
                    
                        onUICallback.OnNoticeMessage(jobInfo.error, 5 * 1000);
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
