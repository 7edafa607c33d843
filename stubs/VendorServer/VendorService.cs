// Stand-in for the vendor's REST server. It keeps all state in memory and answers each call in the
// reply shape that the program reads (statusCode, data, isSucceed, message, timestamp). Sign-in is a
// plain stand-in (the SMS code is printed on the console), billing answers unpaid unless the
// test-only route pays an order, and the F-code (licence) check always refuses.
using System.Globalization;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace VendorServer
{
    public class VendorService
    {
        private const string TimeFormat = "yyyy-MM-dd HH:mm:ss";

        private static readonly JsonSerializerOptions replyOptions = new JsonSerializerOptions { PropertyNamingPolicy = JsonNamingPolicy.CamelCase };
        private static readonly JsonNodeOptions requestOptions = new JsonNodeOptions { PropertyNameCaseInsensitive = true };

        private readonly HttpListener listener = new HttpListener();
        private readonly object stateLock = new object();
        private readonly Random random = new Random();
        private readonly JsonNode startConfig = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "StartConfig.json")));

        private readonly Dictionary<string, string> smsCodes = new Dictionary<string, string>();
        private readonly Dictionary<string, User> usersByMobile = new Dictionary<string, User>();
        private readonly Dictionary<string, User> usersByToken = new Dictionary<string, User>();
        private readonly Dictionary<string, Binding> bindings = new Dictionary<string, Binding>();
        private readonly Dictionary<string, Order> orders = new Dictionary<string, Order>();
        private readonly List<Job> jobs = new List<Job>();
        private readonly Dictionary<string, DateTime> heartbeats = new Dictionary<string, DateTime>();
        private readonly List<JsonNode> reports = new List<JsonNode>();

        // The pages that StartConfig.json's agreementUrl and privateUrl point at.
        private static readonly Dictionary<string, string> pages = new Dictionary<string, string>
        {
            ["agreement.html"] = Page("授权及服务协议"),
            ["privacy.html"] = Page("隐私协议")
        };

        public void Start(string url)
        {
            listener.Prefixes.Add(url.EndsWith("/") ? url : url + "/");
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        /// <summary>
        /// The last SMS code sent to a (Base64) mobile number: what the phone would receive.
        /// </summary>
        public string SmsCode(string mobile)
        {
            lock (stateLock) return smsCodes.GetValueOrDefault(mobile);
        }

        /// <summary>
        /// When the device last sent a heartbeat.
        /// </summary>
        public DateTime? LastHeartbeat(string device)
        {
            lock (stateLock) return heartbeats.TryGetValue(device, out var time) ? time : null;
        }

        /// <summary>
        /// Every reported item so far.
        /// </summary>
        public List<JsonNode> Reports()
        {
            lock (stateLock) return reports.ToList();
        }

        private void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                var path = context.Request.Url.AbsolutePath.Trim('/');
                if (context.Request.HttpMethod == "GET" && pages.TryGetValue(path, out var page))
                {
                    Console.WriteLine($"{DateTime.Now.ToString(TimeFormat)} {path}");
                    context.Response.ContentType = "text/html; charset=utf-8";
                    context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(page));
                    context.Response.Close();
                    continue;
                }
                var body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                object reply;
                lock (stateLock)
                {
                    try
                    {
                        reply = Handle(path, string.IsNullOrWhiteSpace(body) ? new JsonObject() : JsonNode.Parse(body, requestOptions));
                    }
                    catch (Exception ex)
                    {
                        reply = Fail(ex.Message, 500);
                    }
                }
                var json = JsonSerializer.Serialize(reply, replyOptions);
                Console.WriteLine($"{DateTime.Now.ToString(TimeFormat)} {path} {json.Length} bytes");
                var bytes = Encoding.UTF8.GetBytes(json);
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes);
                context.Response.Close();
            }
        }

        private object Handle(string path, JsonNode req)
        {
            switch (path)
            {
                case "api/SendSms": return SendSms(req);
                case "api/LoginWithValCode": return LoginWithValCode(req);
                case "api/GetBasicUserInfo": return UserOf(req) is User user ? Ok(user.Info()) : Fail("未登录");
                case "api/GetServerTime": return Ok(DateTime.Now.ToString(TimeFormat));
                case "api/QrCallback": return QrCallback(req);
                case "api/ExitRpaDeviceProduct": return ExitRpaDeviceProduct(req);
                case "api/StartConfig": return Ok(startConfig);
                case "api/PerOrder": return PerOrder(req);
                case "api/QueryOrderByOrderNos": return QueryOrderByOrderNos(req);
                case "test/PayOrder": return PayOrder(req);
                case "api/SaveFreeCode": return Fail("无效的F码");
                case "api/ChangeRpaJob": return ChangeRpaJob(req);
                case "api/GetRpaJobListIncludeDel": return JobList(req);
                case "api/OptRpaJob": return OptRpaJob(req);
                case "api/ChangeRpaDeviceOnline":
                    heartbeats[Text(req, "PCDevice")] = DateTime.Now;
                    return Ok(null);
                case "api/AddReport":
                    reports.AddRange(JsonNode.Parse(Text(req, "data")).AsArray().Select(item => item.DeepClone()));
                    return Ok(null);
                default: return Fail("未知接口：" + path, 404);
            }
        }

        private object SendSms(JsonNode req)
        {
            var mobile = Text(req, "Mobile");
            var code = random.Next(0, 1000000).ToString("D6");
            smsCodes[mobile] = code;
            Console.WriteLine($"SMS to {Encoding.UTF8.GetString(Convert.FromBase64String(mobile))}: {code}");
            return Ok(new { message = "验证码已发送" });
        }

        /// <summary>
        /// The last code sent to the number is taken once; each sign-in gives a new access token.
        /// </summary>
        private object LoginWithValCode(JsonNode req)
        {
            var mobile = Text(req, "Mobile");
            if (!smsCodes.TryGetValue(mobile, out var code) || code != Text(req, "ValCode"))
            {
                return Fail("验证码错误");
            }
            smsCodes.Remove(mobile);
            if (!usersByMobile.TryGetValue(mobile, out var user))
            {
                user = new User { UserCode = "U" + (usersByMobile.Count + 1).ToString("D6"), Mobile = mobile };
                usersByMobile[mobile] = user;
            }
            return Ok(user.Info(NewToken(user)));
        }

        /// <summary>
        /// The phone app's call after scanning: binds the device in the QR code to the phone's user.
        /// </summary>
        private object QrCallback(JsonNode req)
        {
            if (UserOf(req) is not User user)
            {
                return Fail("未登录");
            }
            var device = Text(req, "PcDevice");
            bindings[device] = new Binding { User = user, Time = DateTime.Now, PcAccessToken = NewToken(user), PcProductId = Number(req, "PcProductId") };
            return Ok(null);
        }

        private object ExitRpaDeviceProduct(JsonNode req)
        {
            var device = Text(req, "PCDevice");
            var since = DateTime.ParseExact(Text(req, "CreateTime"), TimeFormat, CultureInfo.InvariantCulture);
            if (!bindings.TryGetValue(device, out var binding) || binding.Time < since)
            {
                return Ok(null);
            }
            return Ok(new
            {
                pcDevice = device,
                productId = binding.PcProductId,
                pcProductId = binding.PcProductId,
                userCode = binding.User.UserCode,
                pcUserCode = binding.User.UserCode,
                status = 1,
                createTime = binding.Time.ToString(TimeFormat),
                accessToken = binding.PcAccessToken
            });
        }

        private object PerOrder(JsonNode req)
        {
            if (UserOf(req) is not User user)
            {
                return Fail("未登录");
            }
            var priceType = Number(req, "PriceType");
            if (!startConfig["showPriceTypes"].AsArray().Any(p => (int)p["priceNo"] == priceType))
            {
                return Fail("价格类型错误");
            }
            var order = new Order { OutTradeNo = $"T{DateTime.Now:yyyyMMddHHmmss}{orders.Count + 1:D4}", User = user, PriceType = priceType };
            orders[order.OutTradeNo] = order;
            return Ok(new { outTradeNo = order.OutTradeNo, body = "garmelia-pay://order/" + order.OutTradeNo, payMethod = Number(req, "PayMethod") });
        }

        private object QueryOrderByOrderNos(JsonNode req)
        {
            var items = req["OrderNos"].AsArray().Select(n => (string)n).Where(orders.ContainsKey)
                .Select(no => new { orderNo = no, payStatus = orders[no].Paid ? 1 : 0 });
            return Ok(new { queryOrderByTradeNos = items.ToList() });
        }

        /// <summary>
        /// Test only: pays an order, which gives its user one, three or twelve months of membership.
        /// </summary>
        private object PayOrder(JsonNode req)
        {
            if (!orders.TryGetValue(Text(req, "OutTradeNo"), out var order))
            {
                return Fail("订单不存在");
            }
            order.Paid = true;
            var user = order.User;
            var from = user.VipEndTime > DateTime.Now ? user.VipEndTime.Value : DateTime.Now;
            user.VipType = order.PriceType;
            user.VipEndTime = from.AddMonths(order.PriceType == 1 ? 1 : order.PriceType == 2 ? 3 : 12);
            return Ok(null);
        }

        /// <summary>
        /// Id 0 files a new job under the next id; another id updates that job.
        /// </summary>
        private object ChangeRpaJob(JsonNode req)
        {
            var id = (long)req["Id"];
            var job = id == 0 ? new Job { Id = jobs.Count + 1, CreateTime = DateTime.Now.ToString(TimeFormat) } : jobs.FirstOrDefault(j => j.Id == id);
            if (job == null)
            {
                return Fail("任务不存在");
            }
            if (id == 0)
            {
                jobs.Add(job);
            }
            job.Remark = Text(req, "Remark");
            job.ProductId = Number(req, "ProductId");
            job.UserCode = Text(req, "UserCode");
            job.PcDevice = Text(req, "PCDevice");
            job.PcProductId = Number(req, "PCProductId");
            job.PcUserCode = Text(req, "PCUserCode");
            job.Status = Number(req, "Status");
            job.TotalUser = Number(req, "TotalUser");
            job.JobType = Number(req, "JobType");
            job.UploadTime = (long)req["UploadTime"];
            job.JobParams = req["JobParams"].ToJsonString();
            job.UpdateTime = DateTime.Now.ToString(TimeFormat);
            return Ok(job);
        }

        /// <summary>
        /// The jobs of the device, product and user, deleted ones included, by id: with LastIdx 0
        /// the newest PageSize, else all from LastIdx on.
        /// </summary>
        private object JobList(JsonNode req)
        {
            var lastIdx = Number(req, "LastIdx");
            var list = jobs.Where(j => j.PcDevice == Text(req, "PcDevice") && j.PcProductId == Number(req, "PcProductId") && j.PcUserCode == Text(req, "PcUserCode"))
                .OrderBy(j => j.Id).ToList();
            return Ok(lastIdx == 0 ? list.TakeLast(Number(req, "PageSize")) : list.Where(j => j.Id >= lastIdx));
        }

        /// <summary>
        /// sType 1 sets the status, counts and names sent to, 2 the result, 3 marks deleted.
        /// </summary>
        private object OptRpaJob(JsonNode req)
        {
            var ids = req["Ids"].AsArray().Select(n => (long)n).ToList();
            var found = jobs.Where(j => ids.Contains(j.Id)).ToList();
            if (found.Count == 0)
            {
                return Fail("任务不存在");
            }
            foreach (var job in found)
            {
                switch (Number(req, "sType"))
                {
                    case 1:
                        job.Status = Number(req, "Status");
                        job.TotalUser = Number(req, "TotalUser");
                        job.CurrentUser = Number(req, "CurrentUser");
                        job.NameList = req["NameList"]?.ToJsonString() ?? "[]";
                        break;
                    case 2:
                        job.JobResult = Text(req, "JobResult");
                        break;
                    case 3:
                        job.IsDel = 1;
                        break;
                }
                job.UpdateTime = DateTime.Now.ToString(TimeFormat);
            }
            return Ok(found[0]);
        }

        private User UserOf(JsonNode req)
        {
            var token = Text(req, "AccessToken");
            return token != null ? usersByToken.GetValueOrDefault(token) : null;
        }

        private string NewToken(User user)
        {
            var token = Guid.NewGuid().ToString("N");
            usersByToken[token] = user;
            return token;
        }

        private static string Page(string title) =>
            $"<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>{title}</title></head>" +
            $"<body><h1>{title}</h1><p>本页代替服务商的《{title}》页面。</p></body></html>";

        private static string Text(JsonNode req, string name) => (string)req[name];

        private static int Number(JsonNode req, string name) => req[name] == null ? 0 : (int)req[name];

        private static object Ok(object data) => new { statusCode = 200, data, isSucceed = true, message = "SUCCESS", timestamp = DateTimeOffset.Now.ToUnixTimeMilliseconds() };

        private static object Fail(string message, int statusCode = 400) => new { statusCode, data = (object)null, isSucceed = false, message, timestamp = DateTimeOffset.Now.ToUnixTimeMilliseconds() };

        private class User
        {
            public string UserCode;
            public string Mobile;
            public int VipType;
            public DateTime? VipEndTime;

            public object Info(string accessToken = null) => new
            {
                userCode = UserCode,
                nickName = "用户" + UserCode,
                mobile = Mobile,
                vipType = VipType,
                vipEndTime = VipEndTime?.ToString(TimeFormat),
                isBindMobile = 1,
                isLogin = 1,
                accessToken
            };
        }

        private class Binding
        {
            public User User;
            public DateTime Time;
            public string PcAccessToken;
            public int PcProductId;
        }

        private class Order
        {
            public string OutTradeNo;
            public User User;
            public int PriceType;
            public bool Paid;
        }

        private class Job
        {
            public long Id { get; set; }
            public string Remark { get; set; }
            public int ProductId { get; set; }
            public string UserCode { get; set; }
            public string PcDevice { get; set; }
            public int PcProductId { get; set; }
            public string PcUserCode { get; set; }
            public int Status { get; set; }
            public int TotalUser { get; set; }
            public int CurrentUser { get; set; }
            public int IsDel { get; set; }
            public int JobType { get; set; }
            public string JobParams { get; set; }
            public string NameList { get; set; } = "[]";
            public string JobResult { get; set; }
            public string CreateTime { get; set; }
            public string UpdateTime { get; set; }
            public long UploadTime { get; set; }
        }
    }
}
