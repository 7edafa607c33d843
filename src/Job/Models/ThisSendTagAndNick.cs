/*
 * Pairs one tag with an optional list of nicknames; both may be null.
 */
namespace Garmelia.Robot.Job.Models
{
    public class ThisSendTagAndNick
    {
        public string? Tag { get; set; }

        public List<string>? NickName { get; set; }
    }
}
