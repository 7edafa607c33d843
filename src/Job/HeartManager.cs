/*
 * Sends a device heartbeat to the server every five seconds on a background thread while the
 * manager is running. StartUp creates the single instance only once, and Shutdown cancels its loop
 * and clears it so that a later StartUp builds a fresh one. The heartbeat request is built once
 * from the device id and reused on every beat.
 */
using System.Windows;
using System.Windows.Controls;
using Garmelia.Robot.Util;
using static Garmelia.Robot.Network.NetworkHelper;
using static Garmelia.Robot.Network.NetworkExt;
using System.Threading;
using Garmelia.Robot.Network;

namespace Garmelia.Robot.Job
{
    public class HeartManager
    {
        private static HeartManager instance;

        public static void StartUp()
        {
            if (instance == null)
            {
                instance = new HeartManager();
                instance.Start();
            }
        }
        private string deviceId = "";

        public static void Shutdown()
        {
            if (instance != null)
            {
                instance.Stop();
                instance = null;
            }
        }
        private Thread thread;
        private CancellationTokenSource cts;

        private void Start()
        {
            // Nothing starts when DeviceHelper returns no id, so StartUp then keeps an instance
            // that has no thread.
            if (string.IsNullOrEmpty(deviceId) && !string.IsNullOrEmpty(DeviceHelper.GetDeviceId()))
            {
                deviceId = DeviceHelper.GetDeviceId();
                cts = new CancellationTokenSource();
                var req = NetworkHelper.InitBaseReq(new DeviceHeartReq { PCDevice = deviceId });
                thread = new Thread(new ThreadStart(() =>
                {
                    while (!cts.Token.IsCancellationRequested)
                    {
                        // 发送心跳到服务端
                        NetworkHelper.ChangeRpaDeviceOnline(req);
                        Thread.Sleep(5 * 1000);
                    }
                }));
                thread.Start();
            }
        }

        private void Stop()
        {
            deviceId = "";
            if (cts != null)
            {
                // The loop checks the token only between beats, so it exits once its current
                // five-second sleep ends.
                cts.Cancel();
            }
        }
    }
}
