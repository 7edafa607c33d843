using System.Collections.Generic;

namespace Garmelia.Robot.Model
{
    /// <summary>
    /// 无返回参数的处理结果
    /// </summary>
    public class ContractResult
    {
        /// <summary>
        /// A new result starts as failed with a default message, so a path that never calls
        /// SetSuccessful reports failure.
        /// </summary>
        public ContractResult()
        {
            Success = false;
            ErrorMessage = "业务处理失败";
        }

        /// <summary>
        /// 描述业务处理的成功或失败
        /// </summary>
        public bool Success { get; set; }

        /// <summary>
        /// 错误反馈信息
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// 设置错误信息
        /// </summary>
        public ContractResult SetError(string message)
        {
            this.Success = false;
            this.ErrorMessage = message;
            return this;
        }
        /// <summary>
        /// 判断操作是否成功
        /// </summary>
        public bool IsSuccessful()
        {
            return Success;
        }
        /// <summary>
        /// 返回一个成功的操作
        /// </summary>
        /// <returns>ContractResult</returns>

        public ContractResult SetSuccessful()
        {
            // "SUCCESS" replaces any earlier error text.
            this.Success = true;
            this.ErrorMessage = "SUCCESS";
            return this;
        }

    }


    /// <summary>
    /// 有返回参数的处理结果
    /// </summary>
    public class ContractResult<T> : ContractResult
    {
        /// <summary>
        /// Repeats the defaults the base constructor has already set.
        /// </summary>
        public ContractResult()
        {
            Success = false;
            ErrorMessage = "业务处理失败";
        }

        /// <summary>
        /// 返回的数据实体
        /// </summary>
        public T Data { get; set; }
        /// <summary>
        /// 返回一个成功的操作
        /// </summary>
        /// <returns>ContractResult</returns>
        public ContractResult<T> SetSuccessful(T data = default(T))
        {
            this.Success = true;
            // A null argument leaves Data unchanged, so SetSuccessful() keeps previously set data.
            // For value types, default is not null, so 0 or false does overwrite it.
            if (data != null)
            {
                this.Data = data;
            }

            this.ErrorMessage = "SUCCESS";
            return this;
        }
        /// <summary>
        /// 设置错误信息
        /// </summary>
        public ContractResult<T> SetError(string message)
        {
            // Hides the base SetError so a chained call returns ContractResult<T>; called through
            // a base reference, the base version runs with the same effect.
            this.Success = false;
            this.ErrorMessage = message;
            return this;
        }
    }


    /// <summary>
    /// 从服务器端加载任务的结果
    /// </summary>
    public class LoadJobFromServerRes
    {
        /// <summary>
        /// 需要插入的任务列表
        /// </summary>
        public List<ChatDetailInfoModel> InsertList { get; set; }
        /// <summary>
        /// 需要更新的任务列表
        /// </summary>
        public List<ChatDetailInfoModel> UpdateList { get; set; }
        /// <summary>
        /// 需要删除的任务列表
        /// </summary>
        public List<ChatDetailInfoModel> DeleteList { get; set; }
    }
}
