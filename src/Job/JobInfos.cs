/*
 * Keeps the client's job list and merges server copies into it by id. Add hides List.Add with a
 * merge that updates the sent count and raises the status but never lowers it, Pop picks the next
 * due job without removing it, and RemoveByJobId drops only the first match.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Garmelia.Robot.Job
{
    public class JobInfos : List<JobInfo>
    {
        public JobInfos RemoveByJobId(long jobId)
        {
            int i = 0;
            while (i < this.Count)
            {
                if (this[i].id == jobId)
                {
                    this.RemoveAt(i);
                    break;
                }
                i += 1;
            }
            return this;
        }
        /// <summary>
        /// Every entry with the same id is updated, and through setStatus a raised status is also
        /// synced to the server; a stored status 1 meets incoming 3 and becomes 3, while incoming 0
        /// leaves it at 1.
        /// </summary>
        public bool Add(JobInfo jobInfo)
        {
            bool change = false;
            bool found = false;
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].id == jobInfo.id)
                {
                    found = true;
                    if (this[i].getCurrentUser() != jobInfo.getCurrentUser())
                    {
                        this[i].setCurrentUser(jobInfo.getCurrentUser(), null);
                        change = true;
                    }
                    if (jobInfo.Status > this[i].Status)
                    {
                        this[i].setStatus(jobInfo.Status, null);
                        change = true;
                    }
                }
            }
            if (!found)
            {
                base.Add(jobInfo);
                change = true;
            }
            return change;
        }
        /// <summary>
        /// Returns the first job in list order with the given status whose sendTime has passed and
        /// which is not deleted; the job stays in the list, and its later status change is what
        /// keeps it from being returned again.
        /// </summary>
        public JobInfo Pop(int Status = (int)JobStatus.Wait)
        {
            for (int i = 0; i < this.Count; i += 1)
            {
                if (this[i].Status == Status)
                {
                    if (this[i].JobParams.sendTime <= DateTime.Now && this[i].isDel == 0)
                    {
                        return this[i];
                    }
                }
            }
            return null;
        }
        public long getMinId()
        {
            // Returns the id of the first entry in list order; on an empty list the indexer
            // throws.
            return this[0].id;
        }
    }
}
