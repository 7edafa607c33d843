/*
 * Parses a job-list response and turns each job's nested JSON strings into objects.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace Garmelia.Robot.Job
{
    public class JobResponse
    {
        public JobInfos data;
        public String message;
        public String extraMessage;
        public int statusCode = (int)HttpStatusCode.OK;
        public Boolean isSucceed = true;
        public long timestamp;

        public static JobResponse? parse(String str)
        {
            var result = JsonHelper.parse<JobResponse>(str);
            if (result != null && result.data != null)
            {
                // jobParams and nameList arrive as JSON text, and each job is also marked isLocal
                // = 0. JobParams.parse calls JsonConvert without a catch, so malformed jobParams
                // text raises an exception out of this method.
                result.data.ForEach(p => { p.JobParams = JobParams.parse(p.jobParams!); p.NameList = JsonHelper.parse<List<string>>(p.nameList); p.isLocal = 0; });
            }
            return result;
        }
    }
}
