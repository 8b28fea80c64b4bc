namespace MedicalManage.Interface.Query.Terminal.Common
{
    /// <summary>
    /// 分页信息：第 StartNumber 行到第 EndNumber 行（从 1 开始，含两端）
    /// </summary>
    public class CommonPageInfo
    {
        public int StartNumber { get; set; }
        public int EndNumber { get; set; }
    }
}
