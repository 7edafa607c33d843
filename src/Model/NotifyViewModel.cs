using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Garmelia.Robot.Model
{
    /// <summary>
    /// 界面通知
    /// </summary>
    public class NotifyViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 消息
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// 通知自动关闭延时时间
        /// 单位秒
        /// </summary>
        public int CloseDelaySecond { get; set; }

        /// <summary>
        /// 通知
        /// </summary>
        public void Notify()
        {
            
        }

        /// <summary>
        /// 设置消息，并马上进行通知
        /// </summary>
        /// <param name="message">要通知的消息</param>
        /// <param name="closeDelaySecond">通知自动关闭延时时间，单位：秒</param>
        public void SetMessage(string message, int closeDelaySecond = 30)
        {
            // Both values are assigned together, so Message and its delay always match.
            Message = message;
            // The delay is stored unchanged, so 0 or a negative value reaches CloseDelaySecond as
            // is; if omitted, it is 30 seconds.
            CloseDelaySecond = closeDelaySecond;
        }
    }
}
