/*
 * A drug row for the drug tables; lists are searched by Initials prefix, and Price stays text,
 * such as "1.5".
 */
namespace MedicalManage.Interface.Query.Terminal.Perscription
{
    public class DrugInfo
    {
        public string ItemClass { get; set; }
        public string DrugCode { get; set; }
        public string DrugName { get; set; }
        public string Initials { get; set; }
        public string Spec { get; set; }
        public string Price { get; set; }
        public string Unit { get; set; }
    }
}
