/*
 * Data shapes for registration: clinic configuration, contract codes, disease types, departments
 * and the doctor query with its result rows. QueryToRegDoctorIn is the only type with validation
 * attributes, and these take effect only where a caller runs data-annotation validation, such as
 * model binding; the other types accept any string.
 */
using System.ComponentModel.DataAnnotations;
using MedicalManage.Interface.Query.Terminal.Base;

namespace MedicalManage.Interface.Query.Terminal.Reg
{
    public class ConfigInfo : ResultBase
    {
        public string ClinicTime { get; set; }
        public string XNHPZRegLevel { get; set; }
        public string XNHPactCode { get; set; }
        public string DeptID { get; set; }
        public string Age { get; set; }
        public string ERDeptCode { get; set; }
    }

    public class PactCodeInfo
    {
        public string isDisease { get; set; }
        public string RegLevelCode { get; set; }
        public string RegTypeCode { get; set; }
        public string RegTypeName { get; set; }
    }

    public class DiseaseTypeInfo
    {
        public string DiseaseCode { get; set; }
        public string DiseaseName { get; set; }
    }

    public class DepartmentInfo : ResultBase
    {
        public string DepartmentCode { get; set; }
        public string DepartmentName { get; set; }
        public string Amount { get; set; }
        public string IsEndPoint { get; set; }
        public string IsSupportChooseDoctor { get; set; }
        public string DepartmentAddress { get; set; }
    }

    public class QueryToRegDepartmentIn
    {
        public string DiseaseCode { get; set; }
    }

    public class QueryToRegDoctorIn
    {
        public string PactCode { get; set; }
        /// <summary>
        /// Required rejects null, and by default also empty or whitespace-only strings.
        /// </summary>
        [Required]
        public string RegTypeID { get; set; }
        public string DepartmentCode { get; set; }
        /// <summary>
        /// Age must be one to three digits: "7" and "120" pass, while "1000", "-1" and "7.5" fail.
        /// The pattern does not bound the value, so "999" passes. RegularExpression lets null or
        /// empty through, which is why Required is also set.
        /// </summary>
        [Required]
        [RegularExpression(@"^\d{1,3}$")]
        public string Age { get; set; }
        public string RegLevelCode { get; set; }
    }

    public class QueryToRegDoctorOut
    {
        public string DoctorCode { get; set; }
        public string DoctorName { get; set; }
        public string FeeType { get; set; }
        public string SeeDate { get; set; }
        public string RegLimits { get; set; }
        public string RegNumber { get; set; }
        public string DoctorLevel { get; set; }
    }
}
