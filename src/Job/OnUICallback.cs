/*
 * Forwards job-list, single-job and notice updates to the static UI methods, which is how
 * JobManager, JobRunner and JobStore reach the screen.
 */
namespace Garmelia.Robot.Job
{
    public class OnUICallback
    {
        public OnUICallback() { }

        public void OnJobInfosUpdated(JobInfos jobInfos)
        {
            UI.refreshChatList(jobInfos);
        }

        public void OnJobInfoUpdated(JobInfo jobInfo, bool autoScrollBottom = false)
        {
            UI.refreshChatInfo(jobInfo, autoScrollBottom);
        }

        /// <summary>
        /// The timeout comes in milliseconds; UI.NoticeMessage counts seconds.
        /// </summary>
        public void OnNoticeMessage(string message, int timeout = 5000)
        {
            // Integer division truncates, so 1500 ms shows for 1 second and anything under 1000 ms
            // becomes 0.
            UI.NoticeMessage(message, timeout / 1000);
        }
    }
}
