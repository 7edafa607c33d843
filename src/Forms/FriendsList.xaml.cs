using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Garmelia.Robot.ActionScript;
using Garmelia.Robot.Job;
using Garmelia.Robot.Model;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Win32;
using Garmelia.Robot.FunUI.InfoEdit;

namespace Garmelia.Robot.Forms
{
    /// <summary>
    /// The WeChat tags to send to and the message editor that queues the send job.
    /// </summary>
    public partial class FriendsList : UserControl
    {
        private readonly ObservableCollection<TagItem> Tags = new ObservableCollection<TagItem>();

        /// <summary>
        /// The images to send, as file paths.
        /// </summary>
        public ObservableCollection<string> Capture { get; } = new ObservableCollection<string>();

        /// <summary>
        /// Null sends at once.
        /// </summary>
        private DateTime? sendTime;

        public FriendsList()
        {
            InitializeComponent();
            TagList.ItemsSource = Tags;
            ImageList.ItemsSource = Capture;
        }

        /// <summary>
        /// Reads the tags out of WeChat off the UI thread, then lists them under a check-all item.
        /// </summary>
        public void InitTags()
        {
            Task.Run(() =>
            {
                try
                {
                    var tags = new ContactScript().ReadTags();
                    Dispatcher.BeginInvoke(() =>
                    {
                        Tags.Clear();
                        Tags.Add(new TagItem { TagName = "全选", IsCheckAllItem = true });
                        tags.ForEach(Tags.Add);
                    });
                }
                catch (Exception ex)
                {
                    Dispatcher.BeginInvoke(() => MessageBox.Show(ex.Message));
                }
            });
        }

        private void BtnRefreshTags_Click(object sender, RoutedEventArgs e)
        {
            InitTags();
        }

        private void TagCheckBox_Click(object sender, RoutedEventArgs e)
        {
            var item = (TagItem)((CheckBox)sender).DataContext;
            if (item.IsCheckAllItem)
            {
                foreach (var tag in Tags)
                {
                    tag.IsChecked = item.IsChecked;
                }
            }
        }

        private void BtnAddImages_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog { Multiselect = true, Filter = "图片|*.jpg;*.jpeg;*.png;*.gif;*.bmp" };
            if (dialog.ShowDialog() == true)
            {
                foreach (var file in dialog.FileNames)
                {
                    Capture.Add(file);
                }
            }
        }

        private void BtnClearImages_Click(object sender, RoutedEventArgs e)
        {
            Capture.Clear();
        }

        private void BtnSendTime_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new setSendTime(BtnSendTime.Content.ToString()) { Owner = Window.GetWindow(this) };
            dialog.ShowDialog();
            if (dialog.OperationState == true)
            {
                SetSendTime(dialog.SendTime);
            }
        }

        private void SetSendTime(DateTime? time)
        {
            sendTime = time;
            BtnSendTime.Content = time?.ToString("yyyy/MM/dd HH:mm:ss") ?? "定时发送";
        }

        private void BtnSend_Click(object sender, RoutedEventArgs e)
        {
            var checkedTags = Tags.Where(t => t.IsChecked && !t.IsCheckAllItem).ToList();
            if (checkedTags.Count == 0)
            {
                MessageBox.Show("请选择要发送的标签！");
                return;
            }
            if (!int.TryParse(TxbMinInterval.Text, out var min) || !int.TryParse(TxbMaxInterval.Text, out var max) || min < 0 || max < min)
            {
                MessageBox.Show("请输入正确的间隔秒数！");
                return;
            }
            var id = JobManager.Add(ScriptManager.SendToTags, checkedTags, TxbContent.Text, Capture, sendTime ?? DateTime.Now, new[] { min, max }, true);
            if (id == -1)
            {
                MessageBox.Show("请先开通会员！");
                App.Current.ServiceProvider.GetRequiredService<MainWindow>().ChangePage("Pay");
                return;
            }
            TxbContent.Text = "";
            Capture.Clear();
            SetSendTime(null);
        }
    }
}
