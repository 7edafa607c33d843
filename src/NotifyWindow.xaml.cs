using Microsoft.Extensions.DependencyInjection;
using System;
using System.ComponentModel;
using System.Timers;
using System.Windows;
using Timer = System.Timers.Timer;

namespace Garmelia.Robot
{
    /// <summary>
    /// NotifyWindow.xaml 的交互逻辑
    /// </summary>
    public partial class NotifyWindow : Window
    {
        /// <summary>
        /// System.Timers.Timer fires on a thread-pool thread. Each tick is marshalled to the UI
        /// thread, where CustomShow sets CloseDelaySecond, so the two never overlap.
        /// </summary>
        private Timer timer;

        private Model.NotifyViewModel ViewModel;

        public NotifyWindow()
        {
            this.InitializeComponent();

            ViewModel = App.Current.ServiceProvider.GetRequiredService<Model.NotifyViewModel>();
            this.DataContext = ViewModel;

            this.timer = new Timer();
            this.timer.Elapsed += Timer_Elapsed;
            this.timer.Interval = 1000;
            // Ticks every second from construction on. At zero, each tick hides the window again.
            this.timer.Start();
        }

        private void Timer_Elapsed(object? sender, ElapsedEventArgs e)
        {
            Dispatcher.Invoke(new Action(() => {
                if (ViewModel.CloseDelaySecond > 0)
                {
                    ViewModel.CloseDelaySecond = ViewModel.CloseDelaySecond - 1;
                }
                else
                {
                    this.Hide();
                }
            }));
        }

        /// <summary>
        /// Closing only hides, so the instance stays reusable. The main window is shown if it is
        /// not active.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            var mainWindow = App.Current.ServiceProvider.GetRequiredService<MainWindow>();
            if (!mainWindow.IsActive)
            {
                mainWindow.Show();
            }
            this.Hide();
            e.Cancel = true;
        }

        public void CustomShow(string message, int time)
        {
            this.Dispatcher.BeginInvoke(new Action(() => {
                
                // WorkArea excludes the taskbar. For 1920×1040 and the 300×150 window, Left = 1620
                // and Top = 890.
                System.Windows.Rect workingArea = SystemParameters.WorkArea;
                this.Topmost = true;
                this.Left = workingArea.Right - this.Width;
                this.Top = workingArea.Bottom - this.Height;
                this.Show();

                ViewModel.SetMessage(message, time);
                // Restarts the timer if it has been stopped.
                if (!this.timer.Enabled)
                {
                    this.timer.Start();
                }
            }));
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
