/*
 * Defines two report payloads. AddReportReq is a flat envelope of lowercase-named string and
 * number fields with no behavior. ReportItem's constructor fills every field except extraJson,
 * using its four arguments, fixed values, and the current device, user and clock.
 */
using System;

namespace Garmelia.Robot.Network
{
    /// <summary>
    /// Addreport上报请求
    /// </summary>
    public class AddReportReq
    {
        public string smId { get; set; }
        public int innerVersion { get; set; }
        public string code { get; set; }
        public string data { get; set; }
        public int productId { get; set; }
        public int channelNo { get; set; }
        public string cryp { get; set; }
        public string messageId { get; set; }
        public string accessToken { get; set; }
        public string httpMethod { get; set; }
        public string userCode { get; set; }
        public string platform { get; set; }
        public long timeStamp { get; set; }
        public string password { get; set; }
        public string operate { get; set; }

        /// <summary>
        /// error exists only on the request; AddReportRes has no matching field.
        /// </summary>
        public string error { get; set; }
    }

    public class ReportItem
    {
        /// <summary>
        /// The constructor reads the device id and ConstObject's UserCode and ProductId once, so a
        /// later change to those values does not update an item that was already built. channelId
        /// and both version strings are fixed values for every item.
        /// </summary>
        public ReportItem(int Type,string EventType,string PageName,string ClickName) 
        {
            type = Type;
            smid = Util.DeviceHelper.GetDeviceId();
            userId = Util.ConstObject.UserCode;
            productId = Util.ConstObject.ProductId;
            channelId = 10000;
            appVer = "100";
            scriptVer = "100";

            eventType = EventType;
            pageName = PageName;
            clickName = ClickName;
            // eventTime and createdAt are local wall-clock strings formatted by separate calls, so
            // they can differ by a second across a tick. realTime is UTC milliseconds since the
            // Unix epoch.
            eventTime= DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            realTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            createdAt = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }
        public int type { get; set; }
        public string smid { get; set; }
        public string userId { get; set; }
        public int productId { get; set; }
        public int channelId { get; set; }
        public string appVer { get; set; }
        public string scriptVer { get; set; }
        public string eventType { get; set; }
        public string pageName {  get; set; }
        public string clickName { get; set; }
        public string eventTime { get; set; }
        public long realTime { get; set; }
        /// <summary>
        /// No constructor sets extraJson, so it stays null unless a caller assigns it.
        /// </summary>
        public string extraJson { get; set; }

        public string createdAt { get; set; }
    }
}
