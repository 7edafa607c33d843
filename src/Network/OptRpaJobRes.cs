namespace Garmelia.Robot.Network
{
    /// <summary>
    /// 操作任务结果
    /// </summary>
    public class OptRpaJobRes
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

        public string JobResult { get; set; }

        /// <summary>
        /// Job parameters arrive here as a raw string, while ChangeRpaJobReq sends them as a
        /// structured JobParamInfo.
        /// </summary>
        public string JobParams { get; set; }

        /// <summary>
        /// Nullable, so a value the server leaves out stays null instead of reading as 0; TotalUser
        /// and CurrentUser below behave the same.
        /// </summary>
        public long? UploadTime { get; set; }
        public int? TotalUser { get; set; }
        public int? CurrentUser { get; set; }
    }
}
