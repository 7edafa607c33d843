/*
 * Holds the in-memory job list and keeps it in step with the server. Open starts a thread that
 * every three seconds fetches the job list including deleted jobs, sorts it by id, merges it into
 * the local list and refreshes the UI when anything changed. Writes go straight to the server: Add
 * saves and then merges, Save and Change send updates, and RemoveJob deletes. loadLocal and
 * saveLocal read and write the same list as a JSON file under the working directory.
 */
using Garmelia.Robot.Network;
using Garmelia.Robot.Util;
using static Garmelia.Robot.Network.NetworkHelper;

namespace Garmelia.Robot.Job
{
    public class JobStore
    {
        /// <summary>
        /// Resolved once, when the type is initialized, so later changes to the working directory
        /// do not move the file.
        /// </summary>
        private static readonly string jsonFilePath = Path.Combine(Environment.CurrentDirectory, "Json", "Job.json");
        private JobInfos jobInfos = new JobInfos();
        private OnUICallback onUICallback;
        private CancellationTokenSource tokenSource = new CancellationTokenSource();
        private int interval = 3000; // 每次间隔，暂时 3s
        private Thread thread = null;
        private JobSortCompare sortCompare = new JobSortCompare();


        public JobStore Open(OnUICallback onUICallback)
        {
            this.onUICallback = onUICallback;
            StartMergeFromServerThread();
            return this;
        }

        /// <summary>
        /// The token is cancelled only if a thread was started, and the loop exits after its
        /// current sleep.
        /// </summary>
        public void Close()
        {
            if (thread != null)
            {
                tokenSource.Cancel();
            }
            thread = null;
        }

        public JobInfo Pop()
        {
            return jobInfos.Pop();
        }

        public bool Add(JobInfo jobInfo)
        {
            // saveToServer can throw on a failed save, in which case nothing is added to the list.
            jobInfo = saveToServer(jobInfo);
            return jobInfos.Add(jobInfo);
        }


        public JobInfos GetJobInfos()
        {
            return jobInfos;
        }

        public void Save(JobInfo jobInfo)
        {
            saveToServer(jobInfo);
        }

        public void Change(JobInfo jobInfo)
        {
            NetworkHelper.OptRpaJobData(jobInfo);
        }

        public void SetJobResult(JobInfo jobInfo)
        {
            NetworkHelper.OptRpaJobResult(jobInfo);
        }

        public void RemoveJob(JobInfo jobInfo)
        {
            NetworkHelper.DeleteJob(jobInfo);
        }
        #region private method


        private JobStore loadLocal(int pageSize = 0)
        {
            if (File.Exists(jsonFilePath))
            {
                JobInfos jobInfos = JsonHelper.parse<JobInfos>(File.ReadAllText(jsonFilePath));
                if (jobInfos != null)
                {
                    this.jobInfos.Clear();
                    // Keeps only the newest pageSize entries by position, so with 30 stored and
                    // pageSize 10 entries 20 to 29 are kept; otherwise the parsed list replaces
                    // the current one.
                    if (pageSize > 0 && jobInfos.Count > pageSize)
                    {
                        this.jobInfos.AddRange(jobInfos.GetRange(jobInfos.Count - pageSize, pageSize));

                    }
                    else
                    {
                        this.jobInfos = jobInfos;
                    }

                    if (onUICallback != null)
                    {
                        onUICallback.OnJobInfosUpdated(this.jobInfos);
                    }
                }
            }
            else
            {
                // A missing file is created empty and the list reset, and Dispose closes the
                // handle that File.Create opens.
                File.Create(jsonFilePath).Dispose();
                this.jobInfos = new JobInfos();
            }
            return this;
        }
        private void saveLocal()
        {
            File.WriteAllText(jsonFilePath, JsonHelper.stringify(jobInfos, true));
        }

        /// <summary>
        /// Orders jobs by ascending id; loadFromServer sorts each server batch with it before
        /// merging.
        /// </summary>
        class JobSortCompare : IComparer<JobInfo>
        {
            public int Compare(JobInfo x, JobInfo y)
            {
                if (x.id < y.id)
                {
                    return -1;
                }
                else if (x.id > y.id)
                {
                    return 1;
                }
                return 0;
            }
        }
        private JobStore StartMergeFromServerThread()
        {
            thread = new Thread(new ThreadStart(() =>
            {
                while (!tokenSource.Token.IsCancellationRequested)
                {
                    var jobInfos = loadFromServer();
                    if (jobInfos != null)
                    {

                        // If any returned job has another user code, the whole batch is skipped
                        // for this round, not just that job.
                        if (jobInfos.FirstOrDefault(m => !m.pcUserCode.Equals(ConstObject.UserCode)) != null)
                        {
                            //不是自己的账号的话不显示
                            Thread.Sleep(interval);
                            continue;
                        }

                        bool change = false;
                        for (int i = 0; i < jobInfos.Count; i++)
                        {
                            // The call comes before the ||, so every job is merged even after a
                            // change has been seen.
                            change = this.jobInfos.Add(jobInfos[i]) || change;
                        }

                        if (change && onUICallback != null)
                        {
                            onUICallback.OnJobInfosUpdated(this.jobInfos);
                        }
                    }
                    Thread.Sleep(interval);
                }
            }));
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return this;
        }


        private JobInfos loadFromServer()
        {
            // Passes the current local list along with the request.
            var response = JobResponse.parse(NetworkHelper.GetRpaJobListIncludeDel(jobInfos));
            if (response != null && response.data != null)
            {
                response.data.Sort(sortCompare);
                return response.data;
            }
            return null;
        }


       


        private JobInfo saveToServer(JobInfo jobInfo)
        {

            var result = NetworkHelper.ChangeRpaJob(jobInfo);
            // Only a reply with status 200 that reports success stamps the server id and marks the
            // job as no longer local.
            if (result != null && result.StatusCode == 200 && result.IsSucceed)
            {
                jobInfo.id = result.Data.Id;
                jobInfo.isLocal = 0;
                return jobInfo;
            }
            else if (result != null && !result.IsSucceed)
            {
                // An explicit failure is thrown with Source "networkFail"; a null result, or a
                // success without status 200, returns the job unchanged.
                throw new Exception(result.Message)
                {
                    Source = "networkFail"
                };
            }
            return jobInfo;
        }

        #endregion
    }
}
