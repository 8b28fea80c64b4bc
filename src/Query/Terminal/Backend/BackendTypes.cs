/*
 * Result shapes for terminal back-office statistics and note-box clearing, plus the prepay and
 * clear-upload inputs. Counts, amounts and times are all strings, and every output type derives
 * from ResultBase.
 */
using MedicalManage.Interface.Query.Terminal.Base;

namespace MedicalManage.Interface.Query.Terminal.Backend
{
    /// <summary>
    /// Plain input, not a ResultBase. Payment mode, bank card, POS transaction number and cash
    /// count travel with the amount as text.
    /// </summary>
    public class DoPrepayIn
    {
        public string Amount { get; set; }
        public string PayMode { get; set; }
        public string BankCardNo { get; set; }
        public string PosTransNo { get; set; }
        public string CashCount { get; set; }
    }

    /// <summary>
    /// Carries both this clearing time and the previous one alongside the cleared totals.
    /// </summary>
    public class DoClearNoteBoxOut : ResultBase
    {
        public string ClearTime { get; set; }
        public string LastClearTime { get; set; }
        public string TotalAmount { get; set; }
        public string TotalCount { get; set; }
    }

    public class GetCreateCardRecordInfoOut : ResultBase
    {
        public string CardCount { get; set; }
        public string FeeAmount { get; set; }
    }

    public class GetPayRecordInfoOut : ResultBase
    {
        public string RegisterCount { get; set; }
        public string RegisterAmount { get; set; }
        public string PayCount { get; set; }
        public string PayAmount { get; set; }
    }

    /// <summary>
    /// Three count and amount pairs, one per source named in the property prefixes.
    /// </summary>
    public class GetPrepayRecordInfoOut : ResultBase
    {
        public string NoteCount { get; set; }
        public string NoteAmount { get; set; }
        public string CardCount { get; set; }
        public string CardAmount { get; set; }
        public string HosCount { get; set; }
        public string HosAmount { get; set; }
    }

    public class GetBankPayRecordInfoOut : ResultBase
    {
        public string BankCount { get; set; }
        public string BankAmount { get; set; }
        public string HosBankCount { get; set; }
        public string HosBankAmount { get; set; }
    }

    public class GetPrepayClearRecordInfoOut : ResultBase
    {
        public string OperatorName { get; set; }
        public string ClearTime { get; set; }
        public string TotalAmount { get; set; }
    }

    /// <summary>
    /// Input rather than result: names the terminal and operator for a clearing time and amount.
    /// </summary>
    public class UploadClearIn
    {
        public string TerminalCode { get; set; }
        public string OperatorNo { get; set; }
        public string ClearTime { get; set; }
        public string Amount { get; set; }
    }
}
