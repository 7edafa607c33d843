/*
 * One part of a job's message: text by default, or a list of image paths when type is "image".
 */
namespace Garmelia.Robot.Job
{
    public class JobMessage
    {
        public string type = "text";
        public List<string> content = new List<string>();

        public JobMessage() { }

        public JobMessage(string content)
        {
            this.content.Add(content);
        }


        public JobMessage(string type, List<string> content) { this.type = type; this.content = content; }

        /// <summary>
        /// Joins the content with commas, and for text also trims leading whitespace from the
        /// joined result, so [" hi", "there"] gives "hi,there".
        /// </summary>
        public string getContent()
        {
            if (type == "image")
            {
                return String.Join(",", content);
            }
            else
            {
                return String.Join(",", content.ToArray()).TrimStart();
            }
        }
    }
}
