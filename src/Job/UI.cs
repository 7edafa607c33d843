/*
 * Static helpers that run chat-list and tray-notification updates on the application dispatcher
 * thread. Full job-list refreshes are debounced through a shared token source and task field.
 */
using HandyControl.Controls;
using System;
using System.Threading.Tasks;
using Garmelia.Robot.FunUI;
using Garmelia.Robot.Util;
using Microsoft.Extensions.DependencyInjection;

namespace Garmelia.Robot.Job
{
    public class UI
    {
        static CancellationTokenSource cts = new CancellationTokenSource();
        static Task? task = null;
        /// <summary>
        /// Refreshes the list after a 500 ms delay; a call while a previous task is still recorded
        /// cancels that token source, which ends the pending delay, and replaces it.
        /// </summary>
        public static void refreshChatList(JobInfos jobInfos)
        {
            // task is cleared only after a refresh has run, so a non-null task means an earlier
            // call may still be waiting.
            if(task != null)
            {
                cts.Cancel();
                cts = new CancellationTokenSource();
                task = null;
            }
            var token = cts.Token;
            // For example, calls 0 ms and 200 ms apart leave a single refresh, about 700 ms after
            // the first call. A cancelled Task.Delay throws, which skips both the refresh and the
            // reset of task below.
            task = Task.Factory.StartNew(async () => {
                await Task.Delay(500, token);
                App.Current.Dispatcher.Invoke(() =>
                {
                    App.Current.ServiceProvider.GetRequiredService<ChatList>().RefreshJobList(jobInfos, true);
                });
                task = null;
            }, token);
        }

        public static void refreshChatInfo(JobInfo jobInfo, bool autoScrollBottom = false)
        {
            // Invoke blocks the caller until the dispatcher thread has run the update.
            App.Current.Dispatcher.Invoke(() =>
            {
                App.Current.ServiceProvider.GetRequiredService<ChatList>().RefreshJobInfo(jobInfo, autoScrollBottom);
            });
        }

        public static void NoticeMessage(string message, int timeout = 5)
        {
            App.Current.Dispatcher.Invoke(() => {
                ConstObject.TrayNotificationByMessage.CustomShow(message, timeout);
            });
        }
    }
}
