using System.Net.Http;
using System.Text;
using Garmelia.Robot.Network;
using Garmelia.Robot.Util;
using Newtonsoft.Json;
using VendorServer;
using Xunit;

namespace Garmelia.Robot.Tests
{
    /// <summary>
    /// Starts the vendor server stand-in on 127.0.0.1 once, points the program at it through
    /// GARMELIA_API_URL, and signs users in through the program's own calls.
    /// </summary>
    public abstract class VendorServerTestBase : IDisposable
    {
        protected const string Url = "http://127.0.0.1:5081/";
        private static int mobiles;

        protected static readonly VendorService Server = StartServer();

        private static VendorService StartServer()
        {
            Environment.SetEnvironmentVariable("GARMELIA_API_URL", Url);
            var server = new VendorService();
            server.Start(Url);
            return server;
        }

        public virtual void Dispose()
        {
            ConstObject.IsLogin = false;
            ConstObject.UserCode = null;
            ConstObject.AccessToken = null;
            ConstObject.BasicUserInfo = null;
        }

        protected static string NewMobile()
        {
            return Base64Helper.Encode($"139{Interlocked.Increment(ref mobiles):D8}");
        }

        /// <summary>
        /// Signs a new user in with the SMS code, as LoginWindow does, and returns the access token.
        /// </summary>
        protected static string SignIn()
        {
            var mobile = NewMobile();
            NetworkHelper.SendSms(mobile, 3);
            var result = NetworkHelper.LoginWithValCode(mobile, Server.SmsCode(mobile));
            ConstObject.UserCode = result.Data.UserCode;
            ConstObject.AccessToken = result.Data.AccessToken;
            ConstObject.IsLogin = true;
            NetworkExt.GetBasicUserInfo();
            return result.Data.AccessToken;
        }

        /// <summary>
        /// A call that is not the program's: the phone app or the test-only payment route.
        /// </summary>
        protected static void PostAsOutsider(string url, object body)
        {
            using var client = new HttpClient();
            client.PostAsync(url, new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();
        }

        protected static string TestRoute(string path)
        {
            return Url + path;
        }

        protected static void WaitUntil(Func<bool> condition)
        {
            var end = DateTime.Now.AddSeconds(15);
            while (!condition() && DateTime.Now < end)
            {
                Thread.Sleep(200);
            }
            Assert.True(condition());
        }
    }
}
