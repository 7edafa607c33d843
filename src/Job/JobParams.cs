/*
 * Holds one job's parameters, deserialized from JSON by parse. From them it derives the text to
 * send, the image list and image count, the total tag member count, the send interval range and
 * the send time. Messages are picked by their type string, "text" or "image".
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Garmelia.Robot.Job
{
    public class JobParams
    {
        /// <summary>
        /// 标签Tag名称列表
        /// </summary>
        /// <returns></returns>
        public IEnumerable<string> getTagNameList()
        {
            return label.Select(p => p.TagName);
        }

        public String getContent()
        {
            // Joins the getContent results of "text" messages only, separated by commas. With no
            // text messages the result is an empty string.
            return string.Join(",", message!.Where(x => x.type == "text").Select(x => x.getContent()));
        }

        public int getMemberCount()
        {
            return label.Sum(p => p.TagCount);
        }

        public List<string> getImageList()
        {
            return message.Where(x => x.type == "image").SelectMany(x => x.content).ToList();
        }

        public int getImageCount()
        {
            return message.Where(x => x.type == "image").Sum(x => x.content.Count);
        }

        public List<JobMessage> message = new();
        public List<JobTag> label = new();
        public List<JobTag> skip = new();
        public string intervals { get; set; } = "";
        public DateTime? sendTime = DateTime.Now;

        public (int start, int end) getIntervals()
        {
            (int, int) parsedIntervals = (1, 4);
            if (string.IsNullOrEmpty(intervals)) return parsedIntervals;

            var arr = intervals.Split("-");
            // Only an exact "a-b" form replaces the default (1, 4). For example, "3-7" gives (3,
            // 7), while "5" or "1-2-3" keep the default. int.Parse throws on parts that are not
            // numbers.
            if (arr.Any() && arr.Length == 2)
            {
                parsedIntervals = (int.Parse(arr.FirstOrDefault()!), int.Parse(arr.LastOrDefault()!));
            }
            return parsedIntervals;
        }

        public DateTime getSendTime()
        {
            return sendTime!.Value;
        }

        public static JobParams? parse(string str)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<JobParams>(str);
        }
    }
}
