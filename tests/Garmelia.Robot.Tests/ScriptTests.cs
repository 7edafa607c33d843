using Garmelia.Robot.ActionScript;
using Garmelia.Robot.Job;
using Garmelia.Robot.Model;
using Garmelia.Robot.Util;
using Xunit;

namespace Garmelia.Robot.Tests
{
    /// <summary>
    /// The WeChat scripts as the runner runs them, on a machine where WeChat is not running.
    /// </summary>
    public class ScriptTests : IDisposable
    {
        /// <summary>
        /// This is the exact message the scripts use when WeChat cannot be found.
        /// </summary>
        private const string NotRunning = "微信未启动，请先启动微信！";

        /// <summary>
        /// The two tags make a total of 5 users.
        /// </summary>
        private readonly JobInfo jobInfo = JobInfo.parseByJobParams(ScriptManager.SendToTags, new JobParams
        {
            label = new List<JobTag> { new JobTag("friends", 2), new JobTag("work", 3) },
            message = new List<JobMessage> { new JobMessage("hi 亲密昵称") }
        });

        public void Dispose()
        {
            // NeedStop is static, so it is reset here or every later script run would stop at
            // once.
            ConstObject.NeedStop = false;
        }

        private ContractResult<ScriptResult> RunSendToTags()
        {
            var request = new ScriptRunRequest
            {
                TagNameList = jobInfo.JobParams.getTagNameList(),
                NameList = jobInfo.NameList,
                Message = jobInfo.getContent(),
                SendCount = jobInfo.CurrentUser,
                Count = jobInfo.TotalUser
            };
            // Progress is not checked, so the callback does nothing.
            JobRunner.ProgressDelegate onProgress = (job, message) => { };
            return (ContractResult<ScriptResult>)new GroupSendScript().Run(jobInfo.ScriptName, request, jobInfo, onProgress);
        }

        [Fact]
        public void ReadTagsFailsWhenWeChatIsNotRunning()
        {
            var error = Assert.Throws<Exception>(() => new ContactScript().ReadTags());
            Assert.Equal(NotRunning, error.Message);
        }

        [Fact]
        public void SendToTagsEndsInAnErrorResultAtTheFirstTag()
        {
            var result = RunSendToTags();

            // JobInfo.start sets Error for a failed result while the total is not reached.
            Assert.False(result.IsSuccessful());
            Assert.Equal(NotRunning, result.ErrorMessage);
            // The run stops at the first tag, so only "friends" gets an entry and CurrentUser
            // stays short of the total of 5.
            Assert.Equal(4, result.Data.Status);
            Assert.NotEqual(jobInfo.TotalUser, jobInfo.CurrentUser);
            Assert.Equal("friends", Assert.Single(jobInfo.TagAndNick).Tag);
        }

        [Fact]
        public void SendToTagsSkipsEveryTagAfterAStopRequest()
        {
            // When the stop is asked for before the run, every tag still gets an entry with no
            // names and SendCount stays 0. The result still counts as successful.
            ConstObject.NeedStop = true;

            var result = RunSendToTags();

            Assert.True(result.IsSuccessful());
            Assert.Equal(0, result.Data.SendCount);
            Assert.Equal(new[] { "friends", "work" }, jobInfo.TagAndNick.Select(t => t.Tag));
            Assert.All(jobInfo.TagAndNick, t => Assert.Empty(t.NickName));
        }
    }
}
