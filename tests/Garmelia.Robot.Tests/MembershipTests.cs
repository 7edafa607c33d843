using System.Collections.ObjectModel;
using Garmelia.Robot.Job;
using Garmelia.Robot.Model;
using Garmelia.Robot.Network;
using Garmelia.Robot.Util;
using Xunit;

namespace Garmelia.Robot.Tests
{
    /// <summary>
    /// ConstObject is static, so the constructor and Dispose set and clear the login state around
    /// every test.
    /// </summary>
    public class MembershipTests : IDisposable
    {
        public MembershipTests()
        {
            // With IsLogin set, BasicUserInfo alone decides membership.
            ConstObject.IsLogin = true;
        }

        public void Dispose()
        {
            ConstObject.IsLogin = false;
            ConstObject.BasicUserInfo = null;
            JobManager.Stop();
        }

        [Fact]
        public void NoUserInfoIsNoMemberAndQueuesNothing()
        {
            ConstObject.BasicUserInfo = null;

            Assert.False(NetworkExt.IsVipAvailabe());
            // A look-up before any Start leaves no unopened store behind for Start to keep.
            Assert.Null(JobManager.Get(1));
            Assert.Null(JobManager.Start());
            Assert.Null(JobRunner.Start());
            // Add returns -1 and queues nothing when the user is not a member.
            Assert.Equal(-1, JobManager.Add(ScriptManager.SendToTags, new List<TagItem> { new TagItem { TagName = "t", TagCount = "1" } },
                "hi", new ObservableCollection<string>(), DateTime.Now, new[] { 1, 2 }));
        }

        /// <summary>
        /// A member needs a flag set together with an end time still ahead. A past end time or a
        /// zero flag fails, whatever the other pair says.
        /// </summary>
        [Theory]
        [InlineData(1, 1, 0, 0, true)]
        [InlineData(1, -1, 0, 0, false)]
        [InlineData(0, 1, 0, 0, false)]
        [InlineData(0, 0, 1, 1, true)]
        [InlineData(1, -1, 1, -1, false)]
        public void MemberOnlyWhileAnEndTimeLiesAhead(int vipType, int vipDays, int freeCodeVip, int freeCodeDays, bool member)
        {
            ConstObject.BasicUserInfo = new BasicUserInfoRes
            {
                VipType = vipType,
                VipEndTime = DateTime.Now.AddDays(vipDays).ToString("yyyy-MM-dd HH:mm:ss"),
                FreeCodeVip = freeCodeVip,
                FreeCodeVipEndTime = DateTime.Now.AddDays(freeCodeDays).ToString("yyyy-MM-dd HH:mm:ss")
            };

            Assert.Equal(member, NetworkExt.IsVipAvailabe());
        }
    }
}
