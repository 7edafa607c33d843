/*
 * A tag name paired with its member count, which JobParams.getMemberCount sums.
 */
namespace Garmelia.Robot.Job
{
    public class JobTag
    {
        public JobTag(string tagName, int tagCount)
        {
            TagName = tagName;
            TagCount = tagCount;
        }

        public string TagName;
        public int TagCount;
    }
}
