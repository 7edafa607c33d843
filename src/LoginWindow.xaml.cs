using Microsoft.Extensions.DependencyInjection;
using QRCoder;
using System;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Garmelia.Robot.Forms;
using Garmelia.Robot.FunUI;
using Garmelia.Robot.Job;
using Garmelia.Robot.Model;
using Garmelia.Robot.Network;
using Garmelia.Robot.Properties;
using Garmelia.Robot.Util;

namespace Garmelia.Robot
{
    /// <summary>
    /// LoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWindow : Window
    {

        /// <summary>
        /// Each QR tab selection or refresh cancels the current source, then creates a new source
        /// and thread here. Window_Closing and a successful scan cancel whichever source is current.
        /// </summary>
        private Thread thread;
        private CancellationTokenSource cts;
        /// <summary>
        /// Sent with every poll. It holds the server time when that call succeeds, otherwise the
        /// local time set in Window_Loaded or the value left by an earlier fetch.
        /// </summary>
        private DateTime CurrentTime;
        private DispatcherTimer smsTimer;
        /// <summary>
        /// Counts down by one per tick, then resets to 60 once it reaches zero.
        /// </summary>
        private int sendSmsSeconds = 60;
        public LoginWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            CurrentTime = DateTime.Now;

        }





        /// <summary>
        /// 线程方法，保持本线程一直运行
        /// </summary>
        /// <param name="token">Token.</param>
        private void DoWork(CancellationToken token)
        {
            // Cancellation is only checked at the top of the loop, so a cancel can take up to the
            // 5-second sleep to take effect.
            while (true)
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }

                var deviceProduct = NetworkHelper.ExitRpaDeviceProduct(CurrentTime);
                if (deviceProduct != null && deviceProduct.StatusCode == 200 && deviceProduct.IsSucceed)
                {
                    if (deviceProduct.Data != null && !string.IsNullOrWhiteSpace(deviceProduct.Data.PcUserCode))
                    {
                        // The session is stored on this worker thread. All window and control work
                        // below must go through the Dispatcher.
                        ConstObject.UserCode = deviceProduct.Data.PcUserCode;
                        ConstObject.AccessToken = deviceProduct.Data.AccessToken;
                        ConstObject.IsLogin = true;
                        NetworkExt.GetBasicUserInfo();
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            this.cts.Cancel();
                            var mainForm = App.Current.ServiceProvider.GetRequiredService<MainWindow>();
                            mainForm.Title += "（已登录）";
                            var friendsForm = App.Current.ServiceProvider.GetRequiredService<FriendsList>();
                            friendsForm.InitTags();
                            // Switching back to the first tab raises SelectionChanged, but only
                            // the QR tab starts polling.
                            this.TabLogin.SelectedIndex = 0;
                            TxbValCode.Text = "";
                            this.Hide();
                            JobManager.Start();
                            JobRunner.Start();
                        }));
                        return;
                    }
                }

                Thread.Sleep(5000);
            }
        }

        private void RenderQrCode(string level, string qrContent)
        {
            // Any level other than L, M or Q falls through to H.
            QRCodeGenerator.ECCLevel Eccl = QRCodeGenerator.ECCLevel.L;
            if (level == "L")
            {
                Eccl = QRCodeGenerator.ECCLevel.L;
            }
            else if (level == "M")
            {
                Eccl = QRCodeGenerator.ECCLevel.M;
            }
            else if (level == "Q")
            {
                Eccl = QRCodeGenerator.ECCLevel.Q;
            }
            else
            {
                Eccl = QRCodeGenerator.ECCLevel.H;
            }
            using (var generator = new QRCodeGenerator())
            using (var data = generator.CreateQrCode(qrContent, Eccl))
            using (var code = new QRCode(data))
            {
                using System.Drawing.Bitmap img = Properties.Resources.logo2;
                // 100 px per module, a logo at 15% size with a 6 px border, quiet zone drawn. The
                // logo covers modules, so the error correction level must still let the code
                // decode.
                using var bitmap = code.GetGraphic(100, System.Drawing.Color.Black, System.Drawing.Color.White, img, 15, 6, true);

                // The handle is made on this worker thread, but the BitmapSource is created on the
                // UI thread because the Image control belongs to the dispatcher. The source holds a
                // copy, so the handle is deleted there.
                var ptr = bitmap.GetHbitmap();
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    var source = Imaging.CreateBitmapSourceFromHBitmap(ptr, IntPtr.Zero, Int32Rect.Empty,
                    BitmapSizeOptions.FromEmptyOptions());
                    DeleteObject(ptr);
                    pictureBoxQRCode.Source = source;
                    loading.Visibility = System.Windows.Visibility.Hidden;
                }));
            }
        }

        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        private void BtnRefresh_Click(object sender, RoutedEventArgs e)
        {
            loading.Visibility = Visibility.Visible;
            new Thread(() =>
            {
                var time = NetworkHelper.GetServerTime();
                if (time.StatusCode == 200 && time.IsSucceed)
                {
                    // Parsed with the current culture, so the server's date format must match it.
                    this.CurrentTime = DateTime.Parse(time.Data.ToString());
                }

                var model = new LoginScanModel
                {
                    Url = NetworkHelper.QrCallbackUrl,
                    PcDevice = DeviceHelper.GetDeviceId(),
                    PcUserCode = ConstObject.UserCode,
                    PcProductId = ConstObject.ProductId
                };

                // The QR content is the model serialized as JSON.
                RenderQrCode("M", JsonSerializer.Serialize(model));

            }).Start();

            // Polling starts at once and does not wait for the QR image to render.
            cts?.Cancel();
            cts = new CancellationTokenSource();
            var token = cts.Token;
            thread = new Thread(() => DoWork(token));
            thread.Start();
        }

        /// <summary>
        /// Closing is cancelled so the same instance can be shown again. Polling stops and the tab
        /// is reset first.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (cts != null)
            {
                cts.Cancel();
            }
            this.TabLogin.SelectedIndex = 0;
            this.Hide();
            e.Cancel = true;
        }

        private void TxbMobile_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Only the last character of the composed text is checked. Length is capped by
            // MaxLength 11 in the XAML.
            if (!Char.IsDigit(e.Text, e.Text.Length - 1))
                e.Handled = true;
        }

        private bool IsValidPhoneNumber(string phoneNumber)
        {
            // Exactly 11 digits, the same length the TextBox allows.
            Regex regex = new Regex(@"^\d{11}$");
            return regex.IsMatch(phoneNumber);
        }

        private void BtnLogin_Click(object sender, RoutedEventArgs e)
        {
            #region 手机验证码登录

            // The phone number is sent Base64-encoded. The code is sent as typed, trimmed.
            var mobileCode = Base64Helper.Encode(TxbMobile.Text.Trim());
            var result = NetworkHelper.LoginWithValCode(mobileCode, TxbValCode.Text.Trim());
            if (result.StatusCode == 200 && result.IsSucceed)
            {
                ConstObject.UserCode = result.Data.UserCode;
                ConstObject.AccessToken = result.Data.AccessToken;
                ConstObject.IsLogin = true;
                NetworkExt.GetBasicUserInfo();
                var mainForm = App.Current.ServiceProvider.GetRequiredService<MainWindow>();
                mainForm.Title += "（已登录）";
                MessageBox.Show("登录成功！");
                var friendsForm = App.Current.ServiceProvider.GetRequiredService<FriendsList>();
                friendsForm.InitTags();
                JobRunner.Start();
                JobManager.Start();
                this.TabLogin.SelectedIndex = 0;
                new Thread(() =>
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        NetworkExt.ReportTraceInfo(new ReportItem(1, "click", this.Name, "登录"));
                    }));
                }).Start();

                TxbValCode.Text = "";
                this.Hide();
                mainForm.ChangePage("Info");
            }
            else
            {
                MessageBox.Show("登录失败！");
            }

            #endregion 手机验证码登录
        }

        private void BtnValCode_Click(object sender, RoutedEventArgs e)
        {
            var telephone = TxbMobile.Text.Trim();
            if (string.IsNullOrEmpty(telephone) || !IsValidPhoneNumber(telephone))
            {
                // This throws before the button is disabled, so an invalid number leaves it
                // enabled.
                throw new Exception("请输入正确的手机号！") { Source = "loginFail" };
            }

            // The countdown starts whether or not the send succeeded. Ticks 1–60 show 60秒 down to
            // 1秒, and tick 61 re-enables the button, about 61 seconds in all.
            this.BtnValCode.IsEnabled = false;
            var result = NetworkHelper.SendSms(Base64Helper.Encode(telephone), 3);
            if (result.StatusCode == 200 && result.IsSucceed)
            {
                MessageBox.Show(result.Data.Message.ToString());
            }

            this.smsTimer = new DispatcherTimer();
            this.smsTimer.Interval = TimeSpan.FromSeconds(1);
            this.smsTimer.Tick += new EventHandler(this.Timer_Tick);
            this.smsTimer.Start();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            if (this.sendSmsSeconds > 0)
            {
                // Post-decrement shows the current value, then lowers it.
                this.BtnValCode.Content = $"{sendSmsSeconds--}秒";
            }
            else
            {
                this.smsTimer.Stop();
                this.smsTimer = null;
                this.BtnValCode.IsEnabled = true;
                this.BtnValCode.Content = "发送验证码";
                this.sendSmsSeconds = 60;
            }
        }

        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var tabItem = TabLogin.SelectedItem as TabItem;
            // Matched by header text, so renaming the tab in the XAML stops QR login from
            // starting.
            if (tabItem != null && tabItem.Header.ToString() == "扫码登录")
            {
                var time = NetworkHelper.GetServerTime();
                if (time.StatusCode == 200 && time.IsSucceed)
                {
                    this.CurrentTime = DateTime.Parse(time.Data.ToString());
                }

                loading.Visibility = Visibility.Visible;
                new Thread(() =>
                {
                    var time = NetworkHelper.GetServerTime();
                    if (time.StatusCode == 200 && time.IsSucceed)
                    {
                        this.CurrentTime = DateTime.Parse(time.Data.ToString());
                    }

                    var model = new LoginScanModel
                    {
                        Url = NetworkHelper.QrCallbackUrl,
                        PcDevice = DeviceHelper.GetDeviceId(),
                        PcUserCode = ConstObject.UserCode,
                        PcProductId = ConstObject.ProductId
                    };

                    RenderQrCode("M", JsonSerializer.Serialize(model));

                }).Start();

                #region  轮询状态

                cts?.Cancel();
                cts = new CancellationTokenSource();
                var token = cts.Token;
                thread = new Thread(() => DoWork(token));
                thread.Start();

                #endregion  轮询状态
            }
        }

        private void labMemberProtocal_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var agreementUrl = "https://cms.vendor.example/article/detail/member-service-agreement.html";
            // UseShellExecute is needed on .NET for a URL to open in the default browser. Its
            // default there is false.
            Process.Start(new ProcessStartInfo
            {
                FileName = agreementUrl,
                UseShellExecute = true
            });
        }
    }
}
