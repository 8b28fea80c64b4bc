/*
 * Result shapes for health-card queries: per-type operation counts, single operation rows, clear
 * summaries, issued cards and people whose records are not yet uploaded. Every member is a string,
 * and only HealthCardClearInfoOut derives from ResultBase.
 */
using MedicalManage.Interface.Query.Terminal.Base;

namespace MedicalManage.Interface.Query.Terminal.HealthCard
{
    public class HealthCardProcessInfoOut
    {
        public string TerminalCode { get; set; }
        public string OperationType { get; set; }
        /// <summary>
        /// Number of operations of this OperationType in the queried range, as text; the tests read
        /// "2" for two operations of type 1.
        /// </summary>
        public string Count { get; set; }
    }

    public class HealthCardOperationInfoOut
    {
        public string TerminalCode { get; set; }
        public string OperatorID { get; set; }
        public string CardNo { get; set; }
        public string OperationType { get; set; }
        public string OperationTime { get; set; }
    }

    public class HealthCardClearInfoOut : ResultBase
    {
        public string CardCount { get; set; }
        public string LastClearTime { get; set; }
    }

    public class HealthCardInfoOut
    {
        public string CardNo { get; set; }
        public string IdCardNo { get; set; }
        public string Name { get; set; }
        public string SendTime { get; set; }
    }

    public class QueryNoUpLoadPersonIDOut
    {
        public string IdCardNo { get; set; }
        public string Name { get; set; }
    }
}
