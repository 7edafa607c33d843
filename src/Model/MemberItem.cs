/*
 * Holds one member's NickName, WechatNo, Sex and Area as plain strings, with no change
 * notification.
 */
using System.Runtime.CompilerServices;

namespace Garmelia.Robot.Model
{
    public class MemberItem
    {
        public string NickName { get; set; }
        public string WechatNo { get; set; }
        public string Sex { get; set; }
        public string Area { get; set; }  
    }
}
