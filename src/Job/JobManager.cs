/*
 * Static entry point to the job list: one instance owning a JobStore exists only after Start
 * succeeds while the user is logged in with VIP access, and each static method returns a default
 * or does nothing when it is absent. Add turns UI input into JobParams and a new JobInfo, saves it
 * to the server through the store and notifies the UI. Save, Change, SetJobResult and RemoveJob
 * forward to the store's server calls, while Gets, Get and Pop read the store's in-memory list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Garmelia.Robot.Model;
using Garmelia.Robot.Network;
using Garmelia.Robot.Util;

namespace Garmelia.Robot.Job
{
    public class JobManager
    {
        private static JobManager instance;
        public OnUICallback onUICallback = new OnUICallback();
        private JobStore JobStore = new JobStore();

        /// <summary>
        /// Returns null when the login or VIP check fails; a second call returns the existing
        /// instance without starting it again.
        /// </summary>
        public static JobManager Start()
        {
            if (ConstObject.IsLogin && NetworkExt.IsVipAvailabe())
            {
                if (instance == null)
                {
                    instance = new JobManager();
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
            }
            // Cleared unconditionally so that the next Start builds a new instance with a new
            // store.
            instance = null;
        }
        public static JobInfo Pop()
        {
            if (instance == null)
            {
                return null;
            }
            return instance.pop();
        }

        /// <summary>
        /// 添加发送任务
        /// </summary>
        /// <param name="scriptName"></param>
        /// <param name="sendTags"></param>
        /// <param name="content"></param>
        /// <param name="Capture"></param>
        /// <param name="sendTime"></param>
        /// <param name="sendIntervals"></param>
        /// <param name="autoScrollBottom"></param>
        /// <returns></returns>
        public static long Add(string scriptName, List<TagItem> sendTags, string content, ObservableCollection<string> Capture, DateTime sendTime, int[] sendIntervals, bool autoScrollBottom = false)
        {
            // -1 means no manager is running; otherwise the result is the server-assigned id, or 0
            // when the server gave no reply, while an explicit server failure throws instead.
            if (instance == null)
            {
                return -1;
            }
            // Each TagCount string is parsed with int.Parse, so a non-numeric count throws
            // FormatException; the text content becomes the first message.
            var jobParams = new JobParams()
            {
                label = sendTags.Select(x => new JobTag(x.TagName, int.Parse(x.TagCount))).ToList(),
                message = new List<JobMessage>() { new JobMessage(content) },
            };

            if (Capture != null && Capture.Count > 0)
            {
                // Screenshots become a second message of type "image" that holds a copy of their
                // paths.
                jobParams.message.Add(new JobMessage("image", Capture.ToList()));
            }
            jobParams.sendTime = sendTime;
            // Only the first two interval values are used, so {3, 8} gives "3-8"; an array with
            // fewer than two elements throws.
            jobParams.intervals = $"{sendIntervals[0]}-{sendIntervals[1]}";
            return instance.add(JobInfo.parseByJobParams(scriptName, jobParams), autoScrollBottom);
        }

        private long add(JobInfo jobInfo, bool autoScrollBottom = false)
        {
            // The store saves to the server before merging, so the id is already set; the UI is
            // refreshed only when the list actually changed.
            bool change = JobStore.Add(jobInfo);
            if (change)
            {
                onUICallback.OnJobInfoUpdated(jobInfo, autoScrollBottom);
            }
            return jobInfo.id;
        }

        private JobInfo pop()
        {
            return JobStore.Pop();
        }

        public static JobInfos Gets()
        {
            if (instance == null)
            {
                return new JobInfos();
            }
            return instance.gets();
        }

        /// <summary>
        /// 根据jobId获取JobInfo
        /// </summary>
        /// <param name="jobId"></param>
        /// <returns></returns>
        public static JobInfo Get(int jobId)
        {
            if (instance == null)
            {
                return null;
            }
            // Searches the live list, so a job marked deleted by Remove is still found while it
            // remains there.
            return instance.gets().FirstOrDefault(m => m.id == jobId);
        }

        private JobInfos gets()
        {
            return JobStore.GetJobInfos();
        }

        private void stop()
        {
            JobStore.Close();
        }
        private void start()
        {
            JobStore.Open(onUICallback);
        }

        /// <summary>
        /// 保存对JobInfo的修改
        /// </summary>
        /// <param name="jobInfo"></param>
        public static void Save(JobInfo jobInfo)
        {
            if (instance == null) { return; }
            instance.JobStore.Save(jobInfo);
        }

        /// <summary>
        /// 保存对JobInfo的修改
        /// </summary>
        /// <param name="jobInfo"></param>
        public static void Change(JobInfo jobInfo)
        {
            if (instance == null) { return; }
            // Sends the job data and then runs the full save, so each call makes two server
            // requests.
            instance.JobStore.Change(jobInfo);
            instance.JobStore.Save(jobInfo);
        }
        /// <summary>
        /// 保存已发送信息
        /// </summary>
        /// <param name="jobInfo"></param>
        public static void SetJobResult(JobInfo jobInfo)
        {
            if (instance == null) { return; }
            instance.JobStore.SetJobResult(jobInfo);
        }

        public static void RemoveJob(JobInfo jobInfo)
        {
            if (instance == null) { return; }
            instance.JobStore.RemoveJob(jobInfo);
        }
    }
}
