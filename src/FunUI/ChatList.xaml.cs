using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Garmelia.Robot.Job;
using Garmelia.Robot.Model;

namespace Garmelia.Robot.FunUI
{
    /// <summary>
    /// The job list, with delete and send-again for each job.
    /// </summary>
    public partial class ChatList : UserControl
    {
        private readonly ObservableCollection<JobInfo> Jobs = new ObservableCollection<JobInfo>();

        public ChatList()
        {
            InitializeComponent();
            JobList.ItemsSource = Jobs;
        }

        /// <summary>
        /// Shows the jobs that are not deleted.
        /// </summary>
        public void RefreshJobList(JobInfos jobInfos, bool autoScrollBottom)
        {
            Jobs.Clear();
            foreach (var jobInfo in jobInfos.ToList().Where(j => j.isDel == 0))
            {
                FillDisplay(jobInfo);
                Jobs.Add(jobInfo);
            }
            ScrollToBottom(autoScrollBottom);
        }

        /// <summary>
        /// Adds the job, or refreshes the row of the job with its id.
        /// </summary>
        public void RefreshJobInfo(JobInfo jobInfo, bool autoScrollBottom)
        {
            FillDisplay(jobInfo);
            var shown = Jobs.FirstOrDefault(j => j.id == jobInfo.id);
            if (shown == null)
            {
                Jobs.Add(jobInfo);
            }
            else
            {
                Jobs[Jobs.IndexOf(shown)] = jobInfo;
            }
            ScrollToBottom(autoScrollBottom);
        }

        private static void FillDisplay(JobInfo jobInfo)
        {
            jobInfo.TagNameListStr = string.Join(",", jobInfo.JobParams.getTagNameList());
            jobInfo.SendTime = jobInfo.JobParams.getSendTime();
            jobInfo.MessageInfo = new MessageInfo
            {
                Content = jobInfo.getContent(),
                ImgUrlList = jobInfo.getImageList(),
                ImgCount = jobInfo.getImageCount()
            };
        }

        private void ScrollToBottom(bool autoScrollBottom)
        {
            if (autoScrollBottom && Jobs.Count > 0)
            {
                JobList.ScrollIntoView(Jobs[Jobs.Count - 1]);
            }
        }

        private void BtnRemove_Click(object sender, RoutedEventArgs e)
        {
            var jobInfo = (JobInfo)((Button)sender).DataContext;
            jobInfo.Remove();
            Jobs.Remove(jobInfo);
        }

        private void BtnRestart_Click(object sender, RoutedEventArgs e)
        {
            ((JobInfo)((Button)sender).DataContext).Restart();
        }
    }

    /// <summary>
    /// Shows a job's status as its JobStatus description.
    /// </summary>
    public class JobStatusDescriptionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var status = (JobStatus)(int)value;
            return typeof(JobStatus).GetField(status.ToString())?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? status.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
