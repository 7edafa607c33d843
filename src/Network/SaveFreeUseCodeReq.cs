using System.Text.Json.Serialization;

namespace Garmelia.Robot.Network
{
    /// <summary>
    /// 保存试用码请求
    /// </summary>
    public class SaveFreeUseCodeReq : BaseReq
    { 
        /// <summary>
        /// 型号
        /// </summary>
        public string Model { get; set; }

        /// <summary>
        /// 试用码
        /// </summary>
        public string FCode { get; set; }

        /// <summary>
        /// 安卓Id
        /// </summary>
        public string AndroidId { get; set; }

    }
}
