using Garmelia.Robot.Job;
using Xunit;

namespace Garmelia.Robot.Tests
{
    public class JobInfosTests
    {
        [Fact]
        public void Probe()
        {
            var jobs = new JobInfos();
            Assert.True(jobs.Add(new JobInfo { id = 3 }));
        }
    }
}
