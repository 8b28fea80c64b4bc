/*
 * Shapes for card creation, online card binding, accompanying-person cards and person-file lookup.
 * None derives from ResultBase, so these carry no Result or Message of their own.
 */
namespace MedicalManage.Interface.Query.Terminal.Card
{
    /// <summary>
    /// Carries the terminal, bank terminal and operator numbers together with the patient's details
    /// and the Serial of the operation.
    /// </summary>
    public class DoCreatCardInfoIn
    {
        public string Serial { get; set; }
        public string TerminalCode { get; set; }
        public string BankTerminalNo { get; set; }
        public string PatientName { get; set; }
        public string CardTypeID { get; set; }
        public string PatientIDCardNO { get; set; }
        public string CardNO { get; set; }
        public string PatientTelephone { get; set; }
        public string OperatorNo { get; set; }
        public string PatientNation { get; set; }
        public string PatientJob { get; set; }
        public string PatientSex { get; set; }
        public string PatientAddress { get; set; }
    }

    /// <summary>
    /// IsDefault is a string rather than a bool, like every other field here.
    /// </summary>
    public class OnlineBindCardInfoOutput
    {
        public string IdCardNo { get; set; }
        public string Name { get; set; }
        public string TelNo { get; set; }
        public string CardNo { get; set; }
        public string CardTypeID { get; set; }
        public string IsDefault { get; set; }
        public string ExtData { get; set; }
    }

    /// <summary>
    /// HatFreePhoto, IDCardImage and NucleicAcidReportImage travel as strings alongside the patient
    /// and companion text fields.
    /// </summary>
    public class BindAccompanyCardInput
    {
        public string PatientName { get; set; }
        public string InPatientID { get; set; }
        public string Ward { get; set; }
        public string BedNo { get; set; }
        public string AccompanyingPersonName { get; set; }
        public string AccompanyingPersonTel { get; set; }
        public string AccompanyingPersonIDCardNO { get; set; }
        public string RelationshipWithPatient { get; set; }
        public string AccompanyingPersonAddress { get; set; }
        public string AccompanyingPersonDetailAddress { get; set; }
        public string HatFreePhoto { get; set; }
        public string IDCardImage { get; set; }
        public string NucleicAcidReportImage { get; set; }
    }

    /// <summary>
    /// Returns every BindAccompanyCardInput field through inheritance, plus State.
    /// </summary>
    public class QueryAccompanyCardOutput : BindAccompanyCardInput
    {
        public string State { get; set; }
    }

    public class GetPersonfileInfoOut
    {
        public string IdCardNo { get; set; }
        public string Name { get; set; }
        public string TelNo { get; set; }
        public string PicBase64 { get; set; }
    }
}
