using Garmelia.Robot.Job;
using Xunit;

namespace Garmelia.Robot.Tests
{
    public class JobParsingTests
    {
        /// <summary>
        /// TagCount arrives as a string. intervals is "min-max".
        /// </summary>
        private const string ParamsJson =
            "{\"message\":[{\"type\":\"text\",\"content\":[\"  hi 亲密昵称\"]},{\"type\":\"text\",\"content\":[\"bye\"]}," +
            "{\"type\":\"image\",\"content\":[\"a.png\",\"b.png\"]}]," +
            "\"label\":[{\"TagName\":\"friends\",\"TagCount\":\"3\"},{\"TagName\":\"work\",\"TagCount\":\"4\"}]," +
            "\"skip\":[],\"intervals\":\"3-8\",\"sendTime\":\"2030-01-02 03:04:05\"}";

        [Fact]
        public void JobParams_ParseReadsWhatTheServerStores()
        {
            var jobParams = JobParams.parse(ParamsJson);

            Assert.Equal(new[] { "friends", "work" }, jobParams.getTagNameList());
            // The total is 3 + 4, summed from the TagCount strings.
            Assert.Equal(7, jobParams.getMemberCount());
            // Text contents are trimmed and joined with a comma. Image entries are left out.
            Assert.Equal("hi 亲密昵称,bye", jobParams.getContent());
            Assert.Equal(new[] { "a.png", "b.png" }, jobParams.getImageList());
            Assert.Equal(2, jobParams.getImageCount());
            Assert.Equal((3, 8), jobParams.getIntervals());
            Assert.Equal(new DateTime(2030, 1, 2, 3, 4, 5), jobParams.getSendTime());
        }

        [Theory]
        [InlineData("")]
        [InlineData("5")]
        [InlineData("1-2-3")]
        public void JobParams_IntervalsFallBackWithoutTwoParts(string intervals)
        {
            // Any value that does not split into exactly two parts falls back to (1, 4).
            Assert.Equal((1, 4), new JobParams { intervals = intervals }.getIntervals());
        }

        [Fact]
        public void JobResponse_ParseFillsEachJobFromItsJsonText()
        {
            // jobParams and nameList are JSON text inside the JSON reply, which is why ParamsJson
            // is serialized again and the name array is escaped.
            var reply = "{\"statusCode\":200,\"isSucceed\":true,\"data\":[{\"id\":7,\"status\":1,\"pcUserCode\":\"u1\",\"isDel\":1," +
                "\"totalUser\":7,\"currentUser\":2,\"jobParams\":" + Newtonsoft.Json.JsonConvert.SerializeObject(ParamsJson) +
                ",\"nameList\":\"[\\\"Ann\\\",\\\"Bob\\\"]\"}]}";

            var job = Assert.Single(JobResponse.parse(reply).data);

            Assert.Equal(7, job.id);
            Assert.Equal(1, job.isDel);
            // isLocal is not in the reply, so it reads as 0.
            Assert.Equal(0, job.isLocal);
            Assert.Equal("u1", job.pcUserCode);
            Assert.Equal(new[] { "Ann", "Bob" }, job.NameList);
            // The count comes from the nested params, not from totalUser. Both are 7 here.
            Assert.Equal(7, job.getMemberCount());
        }

        [Fact]
        public void JobResponse_ParseOfNoReplyIsNull()
        {
            // An empty reply or one that is not JSON gives null rather than an exception.
            Assert.Null(JobResponse.parse(""));
            Assert.Null(JobResponse.parse("<html>"));
        }
    }
}
