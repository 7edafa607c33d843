using Garmelia.Robot.Job;
using Xunit;

namespace Garmelia.Robot.Tests
{
    public class JobInfosTests
    {
        /// <summary>
        /// sendTime defaults to one minute ago, so the job is already due unless a test says
        /// otherwise.
        /// </summary>
        private static JobInfo Job(long id, int status = 0, int currentUser = 0, DateTime? sendTime = null)
        {
            return new JobInfo
            {
                id = id,
                Status = status,
                CurrentUser = currentUser,
                JobParams = new JobParams { sendTime = sendTime ?? DateTime.Now.AddMinutes(-1) }
            };
        }

        [Fact]
        public void Add_MergesByIdTakingHigherStatusAndAnyNewCount()
        {
            var jobs = new JobInfos();
            Assert.True(jobs.Add(Job(1, status: 1, currentUser: 2)));
            Assert.True(jobs.Add(Job(2)));

            // A lower status is not taken, a different count is.
            Assert.True(jobs.Add(Job(1, status: 0, currentUser: 5)));
            // Status only moves up on a merge, but CurrentUser takes whatever the incoming copy
            // holds.
            Assert.Equal(1, jobs[0].Status);
            Assert.Equal(5, jobs[0].CurrentUser);

            Assert.True(jobs.Add(Job(1, status: 5, currentUser: 5)));
            Assert.Equal(5, jobs[0].Status);

            // The same job again changes nothing and adds no row.
            Assert.False(jobs.Add(Job(1, status: 5, currentUser: 5)));
            // Rows are merged by id, so three Adds of id 1 still leave one row for it.
            Assert.Equal(2, jobs.Count);
        }

        [Fact]
        public void Pop_TakesFirstWaitingDueJobThatIsNotDeleted()
        {
            var deleted = Job(1);
            deleted.isDel = 1;
            var jobs = new JobInfos();
            jobs.Add(deleted);
            jobs.Add(Job(2, status: 5));
            jobs.Add(Job(3, sendTime: DateTime.Now.AddHours(1)));
            // A deleted job, a job at status 5 and a job due in an hour are each passed over.
            Assert.Null(jobs.Pop());

            jobs.Add(Job(4));
            jobs.Add(Job(5));
            // Of two waiting, due jobs, the one added first is returned.
            Assert.Equal(4, jobs.Pop().id);
        }
    }
}
