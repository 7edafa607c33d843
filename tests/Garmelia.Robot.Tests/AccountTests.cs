using Garmelia.Robot.Job;
using Garmelia.Robot.Model;
using Garmelia.Robot.Network;
using Garmelia.Robot.Util;
using Xunit;

namespace Garmelia.Robot.Tests
{
    /// <summary>
    /// Sign-in, membership and the start config through NetworkHelper and NetworkExt against the
    /// vendor server stand-in.
    /// </summary>
    public class AccountTests : VendorServerTestBase
    {
        /// <summary>
        /// JobManager is static, so it is stopped before the base teardown. Otherwise a manager
        /// started by one test would still be running when the next test begins.
        /// </summary>
        public override void Dispose()
        {
            JobManager.Stop();
            base.Dispose();
        }

        [Fact]
        public void SmsSignInTakesTheSentCodeOnce()
        {
            var mobile = NewMobile();
            Assert.True(NetworkHelper.SendSms(mobile, 3).IsSucceed);
            var code = Server.SmsCode(mobile);

            // The wrong code is picked so it can never match the sent one: "111111" is used when
            // the sent code happens to be "000000".
            var wrong = NetworkHelper.LoginWithValCode(mobile, code == "000000" ? "111111" : "000000");
            Assert.False(wrong.IsSucceed);

            var login = NetworkHelper.LoginWithValCode(mobile, code);
            Assert.Equal(200, login.StatusCode);
            Assert.True(login.IsSucceed);
            // A code is used up by its first successful sign-in, so sending the same code again
            // fails.
            Assert.False(NetworkHelper.LoginWithValCode(mobile, code).IsSucceed);

            ConstObject.AccessToken = login.Data.AccessToken;
            NetworkExt.GetBasicUserInfo();
            Assert.Equal(login.Data.UserCode, ConstObject.BasicUserInfo.UserCode);
        }

        [Fact]
        public void QrSignInAnswersOnlyAfterThePhoneBoundThisDevice()
        {
            var phoneToken = SignIn();
            var phoneUser = ConstObject.UserCode;
            // Without a token, the device polls as a signed-out PC waiting on its QR code.
            ConstObject.AccessToken = null;
            // The poll time comes from the server clock rather than DateTime.Now, so the local
            // clock does not decide which binding is found.
            var shownAt = DateTime.Parse(NetworkHelper.GetServerTime().Data);

            var before = NetworkHelper.ExitRpaDeviceProduct(shownAt);
            Assert.True(before.IsSucceed);
            Assert.Null(before.Data);

            // The phone app posts what it read from the QR code with its own access token.
            PostAsOutsider(NetworkHelper.QrCallbackUrl, new
            {
                Url = NetworkHelper.QrCallbackUrl,
                PcDevice = DeviceHelper.GetDeviceId(),
                PcProductId = ConstObject.ProductId,
                AccessToken = phoneToken
            });

            var after = NetworkHelper.ExitRpaDeviceProduct(shownAt);
            Assert.Equal(phoneUser, after.Data.PcUserCode);
            Assert.False(string.IsNullOrEmpty(after.Data.AccessToken));
            // A poll stamped a minute after the binding gets no answer, so the answer is tied to
            // the moment the code was shown.
            Assert.Null(NetworkHelper.ExitRpaDeviceProduct(shownAt.AddMinutes(1)).Data);
        }

        [Fact]
        public void PaidOrderMakesTheUserAMember()
        {
            SignIn();
            Assert.False(NetworkExt.IsVipAvailabe());
            Assert.Null(JobManager.Start());

            // Price type 4 is refused. StartConfig only lists price numbers 1 to 3.
            Assert.False(NetworkHelper.PerOrder(new PerOrderReq { PriceType = 4, IsQrCode = 1 }).IsSucceed);
            var order = NetworkHelper.PerOrder(new PerOrderReq { PriceType = 1, TradeType = "APP", PayMethod = 1, IsQrCode = 1 }).Data;
            Assert.False(string.IsNullOrEmpty(order.Body));
            var query = new QueryOrderByOrderNosReq { OrderNos = new List<string> { order.OutTradeNo } };
            // PayStatus is 0 while the order is unpaid and 1 once it is paid.
            Assert.Equal(0, Assert.Single(NetworkHelper.QueryOrderByOrderNos(query).Data.QueryOrderByTradeNos).PayStatus);

            PostAsOutsider(TestRoute("test/PayOrder"), new { order.OutTradeNo });

            Assert.Equal(1, Assert.Single(NetworkHelper.QueryOrderByOrderNos(query).Data.QueryOrderByTradeNos).PayStatus);
            // Membership is read from the cached BasicUserInfo, so it has to be fetched again
            // after payment before IsVipAvailabe can see the change.
            NetworkExt.GetBasicUserInfo();
            Assert.True(NetworkExt.IsVipAvailabe());
        }

        [Fact]
        public void UnreachableServerGivesAFailedResult()
        {
            // Nothing listens on port 1. The variable is process-wide, so the finally block must
            // restore it for the other tests.
            Environment.SetEnvironmentVariable("GARMELIA_API_URL", "http://127.0.0.1:1/");
            try
            {
                var result = NetworkHelper.StartConfig();
                Assert.False(result.IsSucceed);
                Assert.False(string.IsNullOrEmpty(result.Message));
                // The job list call fails too, and parse turns that reply into null instead of
                // throwing.
                Assert.Null(JobResponse.parse(NetworkHelper.GetRpaJobListIncludeDel(new JobInfos())));
            }
            finally
            {
                Environment.SetEnvironmentVariable("GARMELIA_API_URL", Url);
            }
        }

        [Fact]
        public void FCodeIsRefused()
        {
            SignIn();
            var result = NetworkHelper.SaveFreeCode(new SaveFreeUseCodeReq { FCode = "ABCD-1234", Model = "Windows", AndroidId = DeviceHelper.GetDeviceId() });
            Assert.False(result.IsSucceed);
        }

        [Fact]
        public void StartConfigHasTheThreePrices()
        {
            var config = NetworkHelper.StartConfig().Data;

            foreach (var priceNo in new[] { 1, 2, 3 })
            {
                Assert.True(config.ShowPriceTypes.Single(p => p.PriceNo == priceNo).AliPrice > 0);
            }
            Assert.False(string.IsNullOrEmpty(config.StartServiceInfo.AgreementUrl));
        }

        [Fact]
        public void ReportReachesTheServer()
        {
            SignIn();
            NetworkExt.ReportTraceInfo(new ReportItem(1, "click", "LoginWindow", "登录"));

            Assert.Contains(Server.Reports(), r => (string)r["clickName"] == "登录" && (string)r["userId"] == ConstObject.UserCode);
        }
    }
}
