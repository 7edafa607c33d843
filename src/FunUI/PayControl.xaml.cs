/*
 * A membership purchase panel that, once loaded for a logged-in user, shows VIP status, fetches
 * the start config to fill three price labels, and requests a pre-order for each of price levels 1
 * to 3. Each payment body is drawn as a QR code, and a background thread polls until any of those
 * orders is paid. The three LastOutOrderNo fields are the state shared between threads:
 * GenPerOrder writes them, from the startup thread or a refresh click, and DoWork reads them on
 * every pass. A paid order and an accepted F code both refresh user info, start the job manager
 * and runner, and switch the main window to the Info page. When no one is logged in, the login
 * window opens instead.
 */
using HandyControl.Controls;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using Garmelia.Robot.Network;
using Garmelia.Robot.Util;
using Application = System.Windows.Application;
using UserControl = System.Windows.Controls.UserControl;
using Button = System.Windows.Controls.Button;
using Image = System.Windows.Controls.Image;
using MessageBox = System.Windows.MessageBox;

namespace Garmelia.Robot.FunUI
{
    /// <summary>
    /// PayControl.xaml 的交互逻辑
    /// </summary>
    public partial class PayControl : UserControl
    {
        /// <summary>
        /// Runs DoWork, whose loop ends when one of the plan orders is paid or when the control is
        /// unloaded, which cancels queryCts.
        /// </summary>
        private Thread QueryOrders;
        /// <summary>
        /// Replaced on every load. The old source is cancelled first, so only the newest poll keeps
        /// running.
        /// </summary>
        private CancellationTokenSource queryCts;
        /// <summary>
        /// Order number of the latest QR code for each price level. An empty or blank value means
        /// no order yet, and DoWork leaves it out of the query.
        /// </summary>
        private String LastOutOrderNo1="";
        private String LastOutOrderNo2 = "";
        private String LastOutOrderNo3 = "";
        /// <summary>
        /// Null until the startup thread's StartConfig call returns. ShowPrices and the two link
        /// handlers read it.
        /// </summary>
        private StartConfigRes serverStartConfig;  // 记载配置信息
        public PayControl()
        {
            InitializeComponent();        
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (ConstObject.IsLogin)
            {
                if (ConstObject.BasicUserInfo != null)
                {
                    if ( !NetworkExt.IsVipAvailabe())
                    {
                        LabUserInfo.Content = "请开通会员";
                    }
                    else
                    {
                        LabUserInfo.Content = "会员到期时间：" + ConstObject.BasicUserInfo.VipEndTime;
                    }
                }

                // The network calls run off the UI thread. ShowPrices is queued only after
                // serverStartConfig is assigned, and only when the server sent it, because it reads
                // that field.
                new Thread(() => {
                    // A blocking network call on this worker thread, which keeps it off the UI
                    // thread.
                    serverStartConfig = NetworkHelper.StartConfig().Data;
                    if (serverStartConfig != null)
                        Dispatcher.BeginInvoke(new Action(ShowPrices), null);

                    // 生成 3 个
                    GenPerOrder(1);
                    GenPerOrder(2);
                    GenPerOrder(3);
                }).Start();        
                
                // 异步查一次订单，看看订单是否存在，
                // 使用循环看订单
                queryCts?.Cancel();
                queryCts = new CancellationTokenSource();
                var token = queryCts.Token;
                QueryOrders = new Thread(
                   () =>
                   {
                       DoWork(token);
                   }
                );
                // The poll waits for a paid order, so it must not keep the program alive.
                QueryOrders.IsBackground = true;
                QueryOrders.Start();
            }
            else
            {
                // The login window is owned by the main window here. The F code path further down
                // shows it without an owner.
                LoginWindow loginWindow = App.Current.ServiceProvider.GetRequiredService<LoginWindow>();
                MainWindow mainWindow = App.Current.ServiceProvider.GetRequiredService<MainWindow>();
                loginWindow.Owner = mainWindow;
                loginWindow.Show();
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Only signals the token. DoWork checks it at the top of each pass, so it can keep
            // going through a 5 second sleep or an in-flight query first.
            queryCts?.Cancel();
        }

        private void RenderQrCode(System.Windows.Controls.Image img,String level , String qrContent)
        {

            // "L", "M" and "Q" map to their levels, and any other string, null included, gives H.
            // For example, "m" in lowercase yields H.
            QRCoder.QRCodeGenerator.ECCLevel eCCLevel = level == "L" ? QRCoder.QRCodeGenerator.ECCLevel.L : (
                  level == "M" ? QRCoder.QRCodeGenerator.ECCLevel.M :
                  (
                   level == "Q" ? QRCoder.QRCodeGenerator.ECCLevel.Q : QRCoder.QRCodeGenerator.ECCLevel.H
                  ));

            using (QRCoder.QRCodeGenerator qrGenerator = new QRCoder.QRCodeGenerator())
            using (var qrCodeData = qrGenerator.CreateQrCode(qrContent, eCCLevel))
            using (var qrCode = new QRCoder.QRCode(qrCodeData))
            {
                  using System.Drawing.Bitmap logo = global::Garmelia.Robot.Properties.Resources.logo2;

                  // 画图
                  using System.Drawing.Bitmap outputImg = qrCode.GetGraphic(
                                       pixelsPerModule: 100,
                                       darkColor: System.Drawing.Color.Black,
                                       lightColor: System.Drawing.Color.White,
                                       icon: logo,
                                       iconSizePercent: 15,
                                       iconBorderWidth: 0,
                                       drawQuietZones: true,
                                       iconBackgroundColor: null
                                   );

                  // Only the raw handle crosses threads. The BitmapSource is created on the UI
                  // thread so that the Image, which belongs to that thread, can take it as Source;
                  // the source holds a copy, so the handle is deleted there.
                  IntPtr imgPtr = outputImg.GetHbitmap();

                  // 确保 UI 线程执行
                  this.Dispatcher.BeginInvoke(new Action(
                      () =>
                      {
                          var source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                             imgPtr, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                          DeleteObject(imgPtr);

                          img.Source = source;
                      }));
            }  
        }
        
        /// <summary>
        /// Frees the GDI bitmap handle that GetHbitmap allocates; without it, every render leaks a
        /// handle.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        private void BtnRefresh_Click(object sender, RoutedEventArgs e)
        {
            // The button name picks the level. Any other name leaves level 0, which GenPerOrder
            // sends as PriceType 0 but never renders, because 0 matches no branch there.
            Button senderButton = sender as Button;
             int level = 0;
            if (senderButton.Name == "BtnRefresh1")
            {
                level = 1;
            }
            else if (senderButton.Name == "BtnRefresh2")
            {
                level = 2;
            }
            else if (senderButton.Name == "BtnRefresh3")
            {
                level = 3;
            }
            // Unlike the startup calls, this request runs synchronously on the UI thread.
            GenPerOrder(level);
        }

        private void GenPerOrder(int level)
        {
            // Only PriceType varies between calls; the other request fields are fixed.
            BaseRestfulResult<PerOrderRes> response = NetworkHelper.PerOrder(new PerOrderReq()
            {
                PriceType = level,
                TradeType = "APP",
                PayMethod = 1,
                IsContinuePay = 0,
                PrivilegeLevel = 0,
                IsQrCode = 1
            });
            // If the response is null, not status 200 or not marked succeeded, the previous QR
            // code and order number stay in place.
            if (response != null && response.StatusCode == 200 && response.IsSucceed)
            {
                var text = response.Data.Body;
                // This default is overwritten in each branch. A level outside 1 to 3 renders
                // nothing and stores no order number.
                Image img = this.pictureBoxQRCode1;
                if (level == 1)
                {
                    img = this.pictureBoxQRCode1 ;
                    RenderQrCode(img, "M", text);
                    // DoWork picks up the new number on its next pass, and the older order of this
                    // level is no longer queried.
                    this.LastOutOrderNo1 = response.Data.OutTradeNo;
                }
                else if (level == 2)
                {
                    img = this.pictureBoxQRCode2;
                    RenderQrCode(img, "M", text);
                    this.LastOutOrderNo2 = response.Data.OutTradeNo;
                }
                else if (level == 3)
                {
                    img = this.pictureBoxQRCode3;
                    RenderQrCode(img, "M", text);
                    this.LastOutOrderNo3 = response.Data.OutTradeNo;
                }
            }

        }

        /// <summary>
        /// Must run on the UI thread after serverStartConfig is set. A missing PriceNo makes ?.
        /// yield null, and concatenation treats null as empty, so the label shows only its prefix.
        /// </summary>
        private void ShowPrices()
        {
            //  显示三种价格
            LabPrice1.Content = "月会员价格：" + serverStartConfig.ShowPriceTypes.FirstOrDefault(p => p.PriceNo == 1)?.AliPrice;
            LabPrice2.Content = "季会员价格：" + serverStartConfig.ShowPriceTypes.FirstOrDefault(p => p.PriceNo == 2)?.AliPrice;
            LabPrice3.Content = "年会员价格：" + serverStartConfig.ShowPriceTypes.FirstOrDefault(p => p.PriceNo == 3)?.AliPrice;

        }
        /// <summary>
        /// Runs on a background thread and queries every 5 seconds. A paid order ends the loop, and
        /// the UI work after it is marshalled to the dispatcher; a cancel ends it with nothing more.
        /// </summary>
        private void DoWork(CancellationToken token)
        {
            while (true)
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }
                QueryOrderByOrderNosReq queryOrderByOrderNosReq = new QueryOrderByOrderNosReq();
                queryOrderByOrderNosReq.OrderNos = new List<string>();
                // The list is rebuilt on each pass, so numbers written by a refresh click are
                // queried on the next loop.
                if(!string.IsNullOrWhiteSpace(this.LastOutOrderNo1))
                    queryOrderByOrderNosReq.OrderNos.Add(this.LastOutOrderNo1);
                if (!string.IsNullOrWhiteSpace(this.LastOutOrderNo2))
                    queryOrderByOrderNosReq.OrderNos.Add(this.LastOutOrderNo2);
                if (!string.IsNullOrWhiteSpace(this.LastOutOrderNo3))
                    queryOrderByOrderNosReq.OrderNos.Add(this.LastOutOrderNo3);
                // 没有订单号就等待
                if (queryOrderByOrderNosReq.OrderNos == null || queryOrderByOrderNosReq.OrderNos.Count()==0)
                   Thread.Sleep(5000);
                else
                {
                
                    var response = NetworkHelper.QueryOrderByOrderNos(queryOrderByOrderNosReq);
                    if (response == null || response.Data == null || response.Data.QueryOrderByTradeNos == null)
                    {
                        Thread.Sleep(5000);
                    }
                    else
                    {
                        // 查询支付成功没有 ，
                        var orders = response.Data.QueryOrderByTradeNos.Where(p => p.PayStatus == 1);
                        if (orders == null || orders.Count() == 0)
                        {
                            Thread.Sleep(5000);
                        }
                        else
                        {
                            // 这种订单就退出了
                            break;
                        }
                    }
                }
            }
            // 异步支付成功，就结束这边 直接退出
            this.Dispatcher.BeginInvoke(new Action(() => {
                // 跳转到主窗口
                NetworkExt.GetBasicUserInfo();
                LabUserInfo.Content = "会员到期时间：" + ConstObject.BasicUserInfo.VipEndTime;
                // The new thread only queues the report back on this dispatcher, so the report
                // runs after this whole action finishes.
                new Thread(() =>
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        NetworkExt.ReportTraceInfo(new ReportItem(1, "click", this.Name,"支付成功"));  // 上报
                    }));
                }).Start();
                // The message box blocks this action until dismissed. Jobs start and the page
                // switches only after the user closes it.
                MessageBox.Show("支付会员成功！");
                // 启用任务调度
                Robot.Job.JobManager.Start();
                Robot.Job.JobRunner.Start();

                MainWindow mainWindow = App.Current.ServiceProvider.GetRequiredService<MainWindow>();
                mainWindow.ChangePage("Info");
            }), null);
        }

        private void BtnFCode_Click(object sender, RoutedEventArgs e)
        {
            // Here the login window is shown without an owner, and nothing is sent.
            if (!ConstObject.IsLogin)
            {
                LoginWindow loginWindow = App.Current.ServiceProvider.GetRequiredService<LoginWindow>();
                loginWindow.Show();
                return;
            }

            // 向服务器发起请求
            Robot.Network.BaseRestfulResult<Network.SaveFreeUseCodeRes> response = NetworkHelper.SaveFreeCode(new Network.SaveFreeUseCodeReq()
            {
                FCode = txbFCode.Text.Trim(),
                Model = "Windows",
                AndroidId = DeviceHelper.GetDeviceId()
            });
            if (response != null && response.StatusCode == 200 && response.IsSucceed)
            {
                // Shown before user info is refreshed, and the handler waits until it is
                // dismissed.
                MessageBox.Show("F码使用成功！");
                Robot.Network.NetworkExt.GetBasicUserInfo();
                // Queued, so the label updates after this handler returns, which is after the page
                // change and job start below.
                Dispatcher.BeginInvoke(new Action(
                     () =>
                     {
                         LabUserInfo.Content = "会员到期时间：" + ConstObject.BasicUserInfo.VipEndTime;
                     }));

                // 跳转主窗口
                MainWindow mainWindow = App.Current.ServiceProvider.GetRequiredService<MainWindow>();
                mainWindow.ChangePage("Info");

                // 启用任务调度
                Robot.Job.JobManager.Start();
                Robot.Job.JobRunner.Start();
            }
            else
            {
                MessageBox.Show("无效的F码！");
            }
        }

        private void labProtocal_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Needs serverStartConfig, which the startup thread in UserControl_Loaded loads; until
            // it is there the link does nothing.
            String url = serverStartConfig?.StartServiceInfo?.AgreementUrl;
            if (url == null) return;
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true }); // 使用默认浏览器打开
        }

        private void labPrivacy_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Does nothing until serverStartConfig has loaded and carries a privacy URL.
            String url = serverStartConfig?.StartServiceInfo?.PrivateUrl;
            if (url == null) return;
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true }); // 使用默认浏览器打开
        }
    }
}
