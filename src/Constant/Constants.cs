/*
 * String constants for log category prefixes and for error codes returned when input validation
 * fails. DbHelper.Try joins LogTypeDB and the method name with an extra "$", so its entries read
 * like "DB$$GetList".
 */
namespace MedicalManage.Constant
{
    /// <summary>
    /// 日志类型前缀
    /// </summary>
    public static class LogTypeConstant
    {
        public const string LogTypeService = "Service$";
        public const string LogTypeDB = "DB$";
    }

    /// <summary>
    /// 入参校验失败的错误码
    /// </summary>
    public static class ExceptionCodeConstant
    {
        public const string INPUT_REQUIRED_ERROR = "E1001";
        public const string INPUT_REGULAREXPRESSION_ERROR = "E1002";
        public const string INPUT_RANGE_ERROR = "E1003";
    }
}
