using System.Globalization;
using System.Net.Http;
using System.Text;
using Garmelia.Robot.Job;
using Garmelia.Robot.Model;
using Garmelia.Robot.Util;
using Newtonsoft.Json;

namespace Garmelia.Robot.Network
{
    /// <summary>
    /// The calls to the vendor server. Each POSTs its request as JSON to ConstObject.ApiUrl plus a
    /// path of its own. A call that fails in transport answers IsSucceed false with the error.
    /// </summary>
    public static class NetworkHelper
    {
        private static readonly HttpClient client = new HttpClient();

        private static readonly JsonSerializerSettings jsonSettings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };

        /// <summary>
        /// The address in the login QR code, which the phone app calls after scanning.
        /// </summary>
        public static string QrCallbackUrl => ApiPath("api/QrCallback");

        public static T InitBaseReq<T>(T req) where T : BaseReq
        {
            req.AccessToken = ConstObject.AccessToken;
            req.DeviceId = DeviceHelper.GetDeviceId();
            req.TimeStamp = DateTimeOffset.Now.ToUnixTimeMilliseconds();
            return req;
        }

        public static BaseRestfulResult<object> ChangeRpaDeviceOnline(DeviceHeartReq req)
        {
            return Post<object>("api/ChangeRpaDeviceOnline", req);
        }

        public static BaseRestfulResult<ChangeRpaJobRes> ChangeRpaJob(JobInfo jobInfo)
        {
            var jobParams = jobInfo.JobParams;
            var req = InitBaseReq(new ChangeRpaJobReq
            {
                Id = jobInfo.id,
                Remark = jobInfo.remark,
                ProductId = jobInfo.productId,
                UserCode = jobInfo.userCode,
                PCDevice = jobInfo.pcDevice,
                Status = jobInfo.Status,
                UploadTime = jobInfo.uploadTime,
                PCProductId = jobInfo.pcProductId,
                PCUserCode = ConstObject.UserCode,
                TotalUser = jobInfo.TotalUser,
                JobType = jobInfo.jobType,
                JobParams = new JobParamInfo
                {
                    MessageList = jobParams.message.Select(m => new JobMessageInfo { Type = m.type, ContentList = m.content.ToArray() }).ToList(),
                    LabelList = jobParams.label.Select(l => new UploadTagItem { TagName = l.TagName, TagCount = l.TagCount.ToString() }).ToList(),
                    SkipList = jobParams.skip.Select(s => s.TagName).ToArray(),
                    Intervals = jobParams.intervals,
                    SendTime = jobParams.sendTime?.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)
                }
            });
            return Post<ChangeRpaJobRes>("api/ChangeRpaJob", req);
        }

        /// <summary>
        /// sType 1: the status, the counts and the names sent to.
        /// </summary>
        public static BaseRestfulResult<OptRpaJobRes> OptRpaJobData(JobInfo jobInfo)
        {
            var req = NewOptRpaJobReq(jobInfo, 1);
            req.Status = jobInfo.Status;
            req.TotalUser = jobInfo.TotalUser;
            req.CurrentUser = jobInfo.CurrentUser;
            req.NameList = jobInfo.NameList;
            return Post<OptRpaJobRes>("api/OptRpaJob", req);
        }

        /// <summary>
        /// sType 2: the job's result.
        /// </summary>
        public static BaseRestfulResult<OptRpaJobRes> OptRpaJobResult(JobInfo jobInfo)
        {
            var req = NewOptRpaJobReq(jobInfo, 2);
            req.JobResult = jobInfo.jobResult;
            return Post<OptRpaJobRes>("api/OptRpaJob", req);
        }

        /// <summary>
        /// sType 3: marks the job deleted.
        /// </summary>
        public static BaseRestfulResult<OptRpaJobRes> DeleteJob(JobInfo jobInfo)
        {
            return Post<OptRpaJobRes>("api/OptRpaJob", NewOptRpaJobReq(jobInfo, 3));
        }

        private static OptRpaJobReq NewOptRpaJobReq(JobInfo jobInfo, int sType)
        {
            return InitBaseReq(new OptRpaJobReq
            {
                Ids = new[] { (int)jobInfo.id },
                sType = sType,
                PCDevice = jobInfo.pcDevice,
                PcUserCode = ConstObject.UserCode
            });
        }

        /// <summary>
        /// Returns the reply's JSON text, which JobResponse.parse reads; empty when the call fails.
        /// An empty local list asks for the newest jobs, else for all from its first id on.
        /// </summary>
        public static string GetRpaJobListIncludeDel(JobInfos jobInfos)
        {
            var req = new JobRequest { LastIdx = jobInfos.Count == 0 ? 0 : (int)jobInfos.getMinId() };
            try
            {
                return Send("api/GetRpaJobListIncludeDel", req);
            }
            catch (Exception ex)
            {
                LogHelper.WriteError(ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Answers the binding of this device when a phone bound it at or after the given time.
        /// </summary>
        public static BaseRestfulResult<TRpaDeviceProduct> ExitRpaDeviceProduct(DateTime time)
        {
            var req = new TRpaDeviceProduct
            {
                PCDevice = DeviceHelper.GetDeviceId(),
                PcProductId = ConstObject.ProductId,
                CreateTime = time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)
            };
            return Post<TRpaDeviceProduct>("api/ExitRpaDeviceProduct", req);
        }

        public static BaseRestfulResult<string> GetServerTime()
        {
            return Post<string>("api/GetServerTime", InitBaseReq(new BaseReq()));
        }

        public static BaseRestfulResult<BasicUserInfoRes> LoginWithValCode(string mobile, string valCode)
        {
            return Post<BasicUserInfoRes>("api/LoginWithValCode", new { Mobile = mobile, ValCode = valCode, DeviceId = DeviceHelper.GetDeviceId() });
        }

        public static BaseRestfulResult<SendSmsCodeRes> SendSms(string mobile, int type)
        {
            return Post<SendSmsCodeRes>("api/SendSms", new { Mobile = mobile, Type = type });
        }

        public static BaseRestfulResult<PerOrderRes> PerOrder(PerOrderReq req)
        {
            return Post<PerOrderRes>("api/PerOrder", InitBaseReq(req));
        }

        public static BaseRestfulResult<QueryOrderByTradeNosRes> QueryOrderByOrderNos(QueryOrderByOrderNosReq req)
        {
            return Post<QueryOrderByTradeNosRes>("api/QueryOrderByOrderNos", InitBaseReq(req));
        }

        public static BaseRestfulResult<SaveFreeUseCodeRes> SaveFreeCode(SaveFreeUseCodeReq req)
        {
            return Post<SaveFreeUseCodeRes>("api/SaveFreeCode", InitBaseReq(req));
        }

        public static BaseRestfulResult<StartConfigRes> StartConfig()
        {
            return Post<StartConfigRes>("api/StartConfig", InitBaseReq(new BaseReq()));
        }

        public static BaseRestfulResult<T> Post<T>(string path, object req)
        {
            try
            {
                return JsonConvert.DeserializeObject<BaseRestfulResult<T>>(Send(path, req), jsonSettings)
                    ?? new BaseRestfulResult<T> { Message = "empty reply" };
            }
            catch (Exception ex)
            {
                LogHelper.WriteError($"{path}: {ex.Message}");
                return new BaseRestfulResult<T> { IsSucceed = false, Message = ex.Message };
            }
        }

        private static string Send(string path, object req)
        {
            var content = new StringContent(JsonConvert.SerializeObject(req), Encoding.UTF8, "application/json");
            using var response = client.Send(new HttpRequestMessage(HttpMethod.Post, ApiPath(path)) { Content = content });
            using var reader = new StreamReader(response.Content.ReadAsStream());
            return reader.ReadToEnd();
        }

        private static string ApiPath(string path)
        {
            return ConstObject.ApiUrl.TrimEnd('/') + "/" + path;
        }
    }
}
