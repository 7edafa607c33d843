/*
 * Mirrors AddReportReq's envelope fields under the same names, adds msgCode and message, and lacks
 * error. It holds no logic, so the meaning of these fields depends entirely on the code that reads
 * them.
 */
namespace Garmelia.Robot.Network
{
    /// <summary>
    /// Addreport上报结果
    /// </summary>
    public class AddReportRes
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
        /// msgCode is an int while code stays a string, so the two are separate fields.
        /// </summary>
        public int msgCode { get; set; }
        public string message { get; set; }
    }
}
