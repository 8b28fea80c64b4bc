using System;
using System.Collections.Generic;
using System.Data;
using MedicalManage.Common.Log4Net;
using MedicalManage.Constant;
using MedicalManage.Interface.Query.Terminal;
using MedicalManage.Interface.Query.Terminal.Backend;
using MedicalManage.Interface.Query.Terminal.Base;
using MedicalManage.Interface.Query.Terminal.Bills;
using MedicalManage.Interface.Query.Terminal.Card;
using MedicalManage.Interface.Query.Terminal.Common;
using MedicalManage.Interface.Query.Terminal.HealthCard;
using MedicalManage.Interface.Query.Terminal.Other;
using MedicalManage.Interface.Query.Terminal.Perscription;
using MedicalManage.Interface.Query.Terminal.Reg;
using MedicalManage.Interface.Query.Terminal.System;
using MedicalManage.Interface.Query.Online;
using PayLib.Entity.AliPayF2F;
using PayLib.Entity.WeChat;
using PayLib.Entity.Feifan;

namespace MedicalManage.Interface.DAL.GALNOVIK
{
    /// <summary>
    /// 数据访问层
    /// </summary>
    public partial class SSMProvider
    {
        public void RecordCard(string serial, string terminalCode, string bankTerminalNo, string patientName, string patientNO, string cardTypeID, string idCardNO, string cardNO, string telephone, string strTime, string status, string fee, string operatorNo, string bankCardNO, string nation, string job, string sex, string address)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public void UpDateCardNoInfoStatus(string bankTerminalNo, string bankNO, string status)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public void UpdateCardCount(string terminalNo, int count)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public int RecordPersonDirecInfo(string terminalid, string id, string name, string status, string telNo, string picBase64, string mCardNo, string secrityNo)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public int RecordPersonDirecInfo(string terminalid, string id, string name, string status, string telNo, string picBase64, string mCardNo, string secrityNo, string openId, string cardTypeID, string extData)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public int UpdatePersonDirecInfo(string terminalid, string id, string name, string status, string telNo, string picBase64, string mCardNo, string secrityNo, string openId, string cardTypeID, string extData)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public int RemovePersonDirecInfo(string id, string mCardNo, string openId)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public List<OnlineBindCardInfoOutput> QueryCardInfoFromOpenid(string openId, string idcard)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public int SetCardInfoToDefalut(string id, string cardno, string openId)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public GetPersonfileInfoOut GetPersonPicBase64ByIdCardNo(string id)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public List<GetPersonfileInfoOut> GetPersonIdByTel(string telNo)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public List<string> GetPersonOpenidByIdCardNo(string id)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public List<QueryAccompanyCardOutput> QueryRecordAccompanyCardInfo(string inPatientID)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public int RecordAccompanyCardInfo(string patientName, string inPatientID, string ward, string bedNo, string personName, string personTel, string personIDCardNO, string relationship, string personAddress, string personDetailAddress, string hatFreePhoto, string idCardImage, string nucleicAcidReportImage, string state, string remark)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public int ChangeStateOfAccompanyCardInfo(string patientName, string inPatientID, string ward, string bedNo, string state)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public int UpdateAccompanyCardInfo(string patientName, string inPatientID, string ward, string bedNo, string personName, string personTel, string personIDCardNO, string relationship, string personAddress, string personDetailAddress, string hatFreePhoto, string idCardImage, string nucleicAcidReportImage, string remark)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public void LogUpdateBillData(string input, string output, string ip, string id)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public void UpdateLogHisBillDataSuccess(string id)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public List<BillsInfo> QueryBillsUnSucess()
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public int RemoveBillOfHis(string startTime, string endTime)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public int UploadBills(DataTable input)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public void StartOperation(string operation, string serial, string terminal, string userID, string patient, string idcard, string card, string cardType, string patientID, string amount, string medFund, string medAccount, string hosAccount, string receipt, string registerNo, string status, string tranFlow, string balance, string dtBegin, string day, string cityCardNo)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public void EndOperation(string serial, string receipt, string registerNo = "")
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public void StartInHospitalDeposit(string serial, string terminal, string inHospitalFlow, string inHospitalNo, string idcard, string patientName, string posTransNo, string amount, string payMode, string payBank, string cashCount)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public void EndInHospitalDeposit(string serial, string tranFlow, string inBalance)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public void StartDeposit(string serial, string operation, string terminalCode, string patient, string card, DoPrepayIn payment, string idcard, string cardType, string patientid, string status, string datetime)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public void EndDeposit(string serial, string status, string tranFlow, string patientID, string payMode, string amount)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public bool VerifyOperator(string operater, ref string operatorName)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public bool VerifyTerminal(string terminal)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public int GetClearCount(string terminal)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public DoClearNoteBoxOut ClearNoteBox(string operater, string terminalCode, string operaterName, string datetime)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public ResultBase GetLatestClearTime(string terminal)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public GetPrepayClearRecordInfoOut GetClearRecord(string terminalCode)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public string UploadClear(UploadClearIn ip)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public GetCreateCardRecordInfoOut GetRecordsCards(string tid, string datetime)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public GetPayRecordInfoOut GetRecordsRegists(string tid, string datetime)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public GetPrepayRecordInfoOut GetDepositNote(string tid, string datetime)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public GetPrepayRecordInfoOut GetCardDepositNote(GetPrepayRecordInfoOut output, string tid, string datetime)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public GetPrepayRecordInfoOut GetHosDepositNote(GetPrepayRecordInfoOut output, string tid, string datetime)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public GetBankPayRecordInfoOut GetDepositBank(string tid, string datetime)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public GetBankPayRecordInfoOut GetHosDepositBank(GetBankPayRecordInfoOut output, string tid, string datetime)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public int HealthCardOperation(string terminalCode, string operatorID, string cardno, string operationType)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public BaseList<HealthCardProcessInfoOut> HealthCardGetProcessRecord(string terminalCode, string beginTime, string endTime)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public BaseList<HealthCardOperationInfoOut> HealthCardGetOperationRecord(string terminalCode, string beginTime, string endTime, string operationType)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public HealthCardClearInfoOut HealthCardGetClearInfo(string terminalCode, string operatorid)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public BaseList<HealthCardInfoOut> GetFailCardInfoList(string terminalBankNo, string beginTime, string endTime, CommonPageInfo pageInfo)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public BaseList<QueryNoUpLoadPersonIDOut> QueryNoUpLoadPersonID(string terminalID)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public void UpDatePersonInfoStatus(string terminalID, List<string> idNoList)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public ResultBase AddHealthCardsAuthority(string tid, string id, string name, string message)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public ResultBase GetHealthCardsAuthorityStatus(string tid, string id, string name, string message)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public bool DeleteInfo_DrugTable_HZ(string itemClass)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public bool InsertDataToInfo_DrugTable_HZ(string itemClass, BaseArrayList baseArrayList)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public bool DeleteInfo_DrugTable(string itemClass)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

        public bool InsertDataToInfo_DrugTable(string itemClass, BaseList<DrugInfo> baseList)
        {
            throw new NotImplementedException("Cards, patients, transaction log, clearing, statistics, health cards and drug tables (J10–J19)");
        }

    }
}
