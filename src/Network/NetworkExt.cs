using Garmelia.Robot.Job;
using Garmelia.Robot.Util;

namespace Garmelia.Robot.Network
{
    public static class NetworkExt
    {
        /// <summary>
        /// Fetches the signed-in user's info into ConstObject.BasicUserInfo; a failed call leaves it
        /// as it was.
        /// </summary>
        public static void GetBasicUserInfo()
        {
            var result = NetworkHelper.Post<BasicUserInfoRes>("api/GetBasicUserInfo", NetworkHelper.InitBaseReq(new BaseReq()));
            if (result.IsSucceed && result.Data != null)
            {
                ConstObject.BasicUserInfo = result.Data;
            }
        }

        /// <summary>
        /// The membership check: true only while a membership, bought or granted by an F-code, is
        /// set and ends in the future.
        /// </summary>
        public static bool IsVipAvailabe()
        {
            var info = ConstObject.BasicUserInfo;
            if (info == null)
            {
                return false;
            }
            return IsAhead(info.VipType, info.VipEndTime) || IsAhead(info.FreeCodeVip, info.FreeCodeVipEndTime);
        }

        private static bool IsAhead(int vipType, string endTime)
        {
            return vipType > 0 && DateTime.TryParse(endTime, out var end) && end > DateTime.Now;
        }

        public static BaseRestfulResult<AddReportRes> ReportTraceInfo(ReportItem item)
        {
            var req = new AddReportReq
            {
                smId = DeviceHelper.GetDeviceId(),
                productId = ConstObject.ProductId,
                userCode = ConstObject.UserCode,
                accessToken = ConstObject.AccessToken,
                httpMethod = "POST",
                platform = "PC",
                timeStamp = DateTimeOffset.Now.ToUnixTimeMilliseconds(),
                data = JsonHelper.stringify(new List<ReportItem> { item })
            };
            return NetworkHelper.Post<AddReportRes>("api/AddReport", req);
        }
    }
}
