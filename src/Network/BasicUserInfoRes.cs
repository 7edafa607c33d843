/*
 * Describes a user's profile, membership and account-binding state as data only. It has no logic
 * of its own.
 */
namespace Garmelia.Robot.Network
{
    /// <summary>
    /// 用户基本信息
    /// </summary>
    public class BasicUserInfoRes
    {
        public string UserCode { get; set; }

        /// <summary>
        /// 昵称
        /// </summary>
        public string NickName { get; set; }

        /// <summary>
        /// 头像
        /// </summary>
        public string UserHeader { get; set; }

        /// <summary>
        /// 性别
        /// </summary>
        public int Sex { get; set; }

        /// <summary>
        /// 会员类型
        /// </summary>
        public int VipType { get; set; }

        /// <summary>
        /// 会员到期时间
        /// </summary>
        public string VipEndTime { get; set; }

        /// <summary>
        /// 手机号
        /// </summary>
        public string Mobile { get; set; }

        public string UserCommit { get; set; }

        /// <summary>
        /// 生日
        /// </summary>
        public string Birthday { get; set; }

        /// <summary>
        /// IsContinueVip and the IsBind, IsReal and IsLogin fields are ints rather than bools, so
        /// callers compare numbers instead of reading true or false.
        /// </summary>
        public int IsContinueVip { get; set; }

        public int AgreementVipType { get; set; }

        public int PrivilegeLevel { get; set; }

        public string ContinueGoodId { get; set; }

        /// <summary>
        /// NextPayTime, like VipEndTime and FreeCodeVipEndTime, stays a string, so no date parsing
        /// or validation happens when this object is filled.
        /// </summary>
        public string NextPayTime { get; set; }

        public int IsBindWechat { get; set; }

        public int IsBindMobile { get; set; }

        public int IsRealValidation { get; set; }

        public int IsLogin { get; set; }

        public string AccessToken { get; set; }

        public int FreeCodeVip { get; set; }

        public string FreeCodeVipEndTime { get; set; }
    }
}
