/*
 * A date-and-time picker window reports its outcome through two properties: SendTime holds the
 * chosen time or null, and OperationState holds whether the user confirmed. The starting time
 * comes from the constructor that takes content, or from Init after the parameterless constructor.
 * In both cases one fixed literal means one minute from now, and any other text is parsed as a
 * date. Confirming with a past time keeps the window open and shows an error in TipControl.
 * Cancel, the close image and a confirmed time each close it.
 */
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Garmelia.Robot.DevControl;
using Garmelia.Robot.Model;
using Garmelia.Robot.Util;
using Button = System.Windows.Controls.Button;
using Image = System.Windows.Controls.Image;
using TextBox = System.Windows.Controls.TextBox;

namespace Garmelia.Robot.FunUI.InfoEdit
{
    /// <summary>
    /// setSendTime.xaml 的交互逻辑
    /// </summary>
    public partial class setSendTime : Window
    {
        /// <summary>
        /// Stays null if the window closes without one of the handlers below running.
        /// </summary>
        public bool? OperationState { get; set; }
        public DateTime? SendTime { get; set; }
        public setSendTime(String content)
        {
            InitializeComponent();
            // 先根据内容进行渲染
            SendTime = content == "定时发送" ? DateTime.Now.AddMinutes(1) : DateTime.Parse(content);
            dateTimePicker.SelectedDateTime = SendTime;
        }
        public setSendTime()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Repeats the constructor's setup so that a window built with the parameterless
        /// constructor can be filled in afterwards.
        /// </summary>
        public void Init(String content)
        {
            // 先根据内容进行渲染
            SendTime = content == "定时发送" ? DateTime.Now.AddMinutes(1) : DateTime.Parse(content);
            dateTimePicker.SelectedDateTime = SendTime;
        }
        private void OpenDropDown_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Cancel_Button_Click(object sender, RoutedEventArgs e)
        {
            SendTime = null;
            OperationState = false;
            this.Close();
        }

        private void Confirm_Button_Click(object sender, RoutedEventArgs e)
        {
            // 获取时间
            OperationState = true;
            
            // A null selection is accepted and confirms with SendTime null and OperationState
            // true.
            var time = dateTimePicker.SelectedDateTime;
            if (time != null)
            {
                // Compared with the clock at click time, so a default of now plus one minute is
                // rejected if the dialog sits open for more than a minute.
                if (time < DateTime.Now)
                {
                    // Undoes the true set above; the window stays open for another choice.
                    OperationState = false;
                    ShowError("请重新选择时间！");
                    return;
                }
                SendTime = time;
            }
            else
            {
                SendTime = null;
            }
            this.Close();
        }
        public void ShowError(String ErrorText)
        {
            TipPanel tipPanel = new TipPanel();
            tipPanel.TipText = ErrorText;
            TipControl.Content = tipPanel;
        }

        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            OperationState = false;
            this.Close();
        }
    }
}
