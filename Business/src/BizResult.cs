/*
 * Carries the outcome of one business call: an error text plus an optional payload. There is a
 * constructor for each combination, so a guard clause can return just an error without any data.
 */
namespace Business
{
    /// <summary>
    /// 业务调用的结果：ErrorMessage 为 "" 表示成功，否则为错误信息
    /// </summary>
    public class BizResult<T>
    {
        public BizResult()
        {
        }

        public BizResult(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }

        public BizResult(string errorMessage, T data)
        {
            ErrorMessage = errorMessage;
            Result_Data = data;
        }

        public BizResult(T data)
        {
            Result_Data = data;
        }

        public string ErrorMessage { get; set; } = "";

        public T Result_Data { get; set; }
    }
}
