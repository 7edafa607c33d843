namespace Garmelia.Robot.Network
{
    /// <summary>
    /// 接口返回结果
    /// </summary>
    /// <typeparam name="T">数据类型</typeparam>
    public class BaseRestfulResult<T>
    {
        /// <summary>
        /// 状态码
        /// </summary>
        public int? StatusCode { get; set; }

        /// <summary>
        /// 返回数据
        /// </summary>
        public T Data { get; set; }

        /// <summary>
        /// 是否成功
        /// </summary>
        public bool IsSucceed { get; set; }

        /// <summary>
        /// 消息
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// 附加消息
        /// </summary>
        public object ExtraMessage { get; set; }

        /// <summary>
        /// 时间戳
        /// </summary>
        public long Timestamp { get; set; }
    }
}
