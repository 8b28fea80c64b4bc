/*
 * Input and output shapes for online business records, city-care variants, virtual cards and
 * temporary business records. Each output derives from ResultBase, so it carries Result,
 * ReturnValue and Message next to its own fields. Inputs and the log row are plain property bags
 * with every value held as a string.
 */
using MedicalManage.Interface.Query.Terminal.Base;

namespace MedicalManage.Interface.Query.Online
{
    public class SaveBizInfoInput
    {
        public string BizNo { get; set; }
        public string PatientId { get; set; }
        public string IdCardNo { get; set; }
        public string Amount { get; set; }
        public string Status { get; set; }
    }

    public class SaveBizInfoOutput : ResultBase
    {
    }

    public class QueryOnlineBizInfoInput
    {
        public string BizNo { get; set; }
        public string PatientId { get; set; }
    }

    /// <summary>
    /// Returns the saved fields plus Content, which SaveBizInfoInput has no property for.
    /// </summary>
    public class QueryOnlineBizInfoOutput : ResultBase
    {
        public string BizNo { get; set; }
        public string PatientId { get; set; }
        public string IdCardNo { get; set; }
        public string Amount { get; set; }
        public string Status { get; set; }
        public string Content { get; set; }
    }

    /// <summary>
    /// Adds nothing to SaveBizInfoInput; it is a separate type with the same properties.
    /// </summary>
    public class SaveBizInfoCityCareInput : SaveBizInfoInput
    {
    }

    /// <summary>
    /// Looks up by BizNo and IdCardNo, where QueryOnlineBizInfoInput uses PatientId instead.
    /// </summary>
    public class QueryOnlineBizInfoCityCareInput
    {
        public string BizNo { get; set; }
        public string IdCardNo { get; set; }
    }

    /// <summary>
    /// Same fields as QueryOnlineBizInfoOutput except Content.
    /// </summary>
    public class QueryOnlineBizInfoCityCareOutput : ResultBase
    {
        public string BizNo { get; set; }
        public string PatientId { get; set; }
        public string IdCardNo { get; set; }
        public string Amount { get; set; }
        public string Status { get; set; }
    }

    public class CreateVirtualCardInput
    {
        public string IdCardNo { get; set; }
        public string Name { get; set; }
        public string TelNo { get; set; }
    }

    /// <summary>
    /// CardNo is the only value it adds to the ResultBase fields.
    /// </summary>
    public class CreateVirtualCardOutput : ResultBase
    {
        public string CardNo { get; set; }
    }

    public class QueryVirtualCardInfoInput
    {
        public string IdCardNo { get; set; }
    }

    public class QueryVirtualCardInfoOutput : ResultBase
    {
        public string CardNo { get; set; }
        public string Name { get; set; }
        public string TelNo { get; set; }
    }

    public class SaveBizInfoTempInput
    {
        public string BizNo { get; set; }
        public string PatientId { get; set; }
        public string Content { get; set; }
        public string Status { get; set; }
    }

    public class QueryBizInfoTempInput
    {
        public string BizNo { get; set; }
    }

    /// <summary>
    /// Adds DealTime to the fields SaveBizInfoTempInput carries; the time, like every other value
    /// here, is a string.
    /// </summary>
    public class QueryBizInfoTempOutput : ResultBase
    {
        public string BizNo { get; set; }
        public string PatientId { get; set; }
        public string Content { get; set; }
        public string Status { get; set; }
        public string DealTime { get; set; }
    }

    /// <summary>
    /// Not derived from ResultBase, and its Id is a string like every other field in this file.
    /// </summary>
    public class TableMobileCityCareLog
    {
        public string Id { get; set; }
        public string BizNo { get; set; }
        public string IdCardNo { get; set; }
        public string Content { get; set; }
        public string Status { get; set; }
    }
}
