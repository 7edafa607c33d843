using System.Reflection;
using Garmelia.Robot.Job;
using Garmelia.Robot.Network;
using Xunit;

namespace Garmelia.Robot.Tests
{
    /// <summary>
    /// JobStore and HeartManager against the vendor server stand-in, each test as a new user.
    /// </summary>
    public class JobStoreTests : VendorServerTestBase
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets a fresh store and a fresh
        /// sign-in.
        /// </summary>
        private readonly JobStore store = new JobStore();

        public JobStoreTests()
        {
            SignIn();
        }

        private static JobInfo NewJob(int tagCount = 3)
        {
            return JobInfo.parseByJobParams(ScriptManager.SendToTags, new JobParams
            {
                label = new List<JobTag> { new JobTag("friends", tagCount) },
                message = new List<JobMessage> { new JobMessage("hi 亲密昵称"), new JobMessage("image", new List<string> { "a.png" }) },
                intervals = "2-5",
                sendTime = new DateTime(2026, 1, 2, 3, 4, 5)
            });
        }

        private static JobInfo OnServer(long id)
        {
            // This list includes deleted jobs, so isDel can be checked after RemoveJob.
            var jobs = JobResponse.parse(NetworkHelper.GetRpaJobListIncludeDel(new JobInfos())).data;
            return jobs.Single(j => j.id == id);
        }

        /// <summary>
        /// One pass of the store's merge thread. Open runs it on an STA thread, which only Windows
        /// can start, so here the same load is called directly and merged into the store's list.
        /// </summary>
        private void MergeFromServer()
        {
            // The private method is found by name. Renaming it breaks this test only when it runs.
            var loaded = (JobInfos)typeof(JobStore).GetMethod("loadFromServer", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(store, null);
            // Each loaded job goes through JobInfos.Add, so it is merged by id like any other Add.
            loaded.ForEach(job => store.GetJobInfos().Add(job));
        }

        [Fact]
        public void AddTakesTheServerIdAndChangesReachTheServer()
        {
            var job = NewJob();
            Assert.True(store.Add(job));
            // After the save, the job carries the id the server gave it and is no longer local.
            Assert.True(job.id > 0);
            Assert.Equal(0, job.isLocal);

            var filed = OnServer(job.id);
            Assert.Equal(new[] { "friends" }, filed.JobParams.getTagNameList());
            // TotalUser is taken from the tag count of 3.
            Assert.Equal(3, filed.TotalUser);
            Assert.Equal((2, 5), filed.JobParams.getIntervals());
            Assert.Equal(new DateTime(2026, 1, 2, 3, 4, 5), filed.JobParams.getSendTime());
            Assert.Equal(new[] { "a.png" }, filed.JobParams.getImageList());

            job.Status = (int)JobStatus.Running;
            job.CurrentUser = 1;
            job.NameList.Add("Ann");
            store.Change(job);
            var changed = OnServer(job.id);
            Assert.Equal((int)JobStatus.Running, changed.Status);
            Assert.Equal(1, changed.CurrentUser);
            Assert.Equal(new[] { "Ann" }, changed.NameList);

            job.jobResult = "[{\"Tag\":\"friends\",\"NickName\":[\"Ann\"]}]";
            store.SetJobResult(job);
            Assert.Equal(job.jobResult, OnServer(job.id).jobResult);

            store.RemoveJob(job);
            Assert.Equal(1, OnServer(job.id).isDel);
        }

        [Fact]
        public void RefusedSaveThrowsAndListsNothing()
        {
            var job = NewJob();
            // The server refuses an id it never issued.
            job.id = 99999;

            var error = Assert.Throws<Exception>(() => store.Add(job));
            Assert.Equal("networkFail", error.Source);
            // The job is only listed after the server accepts it, so a refused save leaves the
            // store empty.
            Assert.Empty(store.GetJobInfos());
        }

        [Fact]
        public void MergeTakesJobsFiledElsewhereAndNeverPopsADeletedOne()
        {
            // Filed for this device by another client: one deleted, one waiting.
            var deleted = NewJob();
            // These jobs are filed through NetworkHelper, bypassing the store, the way another
            // client would file them.
            deleted.id = NetworkHelper.ChangeRpaJob(deleted).Data.Id;
            NetworkHelper.DeleteJob(deleted);
            var waiting = NewJob();
            waiting.id = NetworkHelper.ChangeRpaJob(waiting).Data.Id;

            MergeFromServer();
            // The deleted job is still merged into the list, but Pop never returns it.
            Assert.Equal(new[] { deleted.id, waiting.id }, store.GetJobInfos().Select(j => j.id));
            Assert.Equal(waiting.id, store.Pop().id);

            waiting.Status = (int)JobStatus.Success;
            waiting.CurrentUser = 3;
            NetworkHelper.OptRpaJobData(waiting);
            MergeFromServer();
            // Index 1 holds because the merge keeps the order of the first load and updates rows
            // in place.
            Assert.Equal((int)JobStatus.Success, store.GetJobInfos()[1].Status);
            Assert.Equal(3, store.GetJobInfos()[1].CurrentUser);
            Assert.Null(store.Pop());
        }

        [Fact]
        public void HeartbeatsReachTheServerUntilShutdown()
        {
            var device = Util.DeviceHelper.GetDeviceId();
            var before = Server.LastHeartbeat(device);
            HeartManager.StartUp();
            // The first beat comes from the heartbeat thread at a time the test cannot know, so
            // the test polls for it.
            WaitUntil(() => Server.LastHeartbeat(device) != before);

            HeartManager.Shutdown();
            var last = Server.LastHeartbeat(device);
            // Once Shutdown returns, no beat lands within the following six seconds.
            Thread.Sleep(6000);
            Assert.Equal(last, Server.LastHeartbeat(device));
        }
    }
}
