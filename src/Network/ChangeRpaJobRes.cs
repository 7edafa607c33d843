namespace Garmelia.Robot.Network
{
    /// <summary>
    /// 操作任务结果
    /// </summary>
    public class ChangeRpaJobRes
    {
        /// <summary>
        /// 任务记录ID
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 产品线
        /// </summary>
        public int ProductId { get; set; }

        public string UserCode { get; set; }
        /// <summary>
        /// 是否删除 0未删除 1删除
        /// </summary>
        public int isDel { get; set; }

        /// <summary>
        /// 设备
        /// </summary>
        public string PCDevice { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public string CreateTime { get; set; } 

        /// <summary>
        /// 修改时间
        /// </summary>
        public string UpdateTime { get; set; } 

        /// <summary>
        /// JobResult and JobParams are raw strings and are not parsed into objects here.
        /// </summary>
        public string JobResult { get; set; }

        /// <summary>
        /// 任务参数
        /// </summary>
        public string JobParams { get; set; } 

        /// <summary>
        /// UploadTime, TotalUser and CurrentUser are nullable, so missing values stay null;
        /// PCProductId is not nullable and reads 0 when absent.
        /// </summary>
        public long? UploadTime { get; set; }

        public int PCProductId { get; set; }
        public string PCUserCode { get; set; }
        public int? TotalUser { get; set; }
        public int? CurrentUser { get; set; }
    }
}
