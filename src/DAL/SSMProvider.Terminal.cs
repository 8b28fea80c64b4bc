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
        public GetKeyByCodeOutput GetKeyByCode(string terminalMAC, string terminalType, string address)
        {
            throw new NotImplementedException("Build, settings, schema, README commands and .ci/run; terminal, operator and hospital-information jobs (J1–J9)");
        }

        public ResultBase AutoAddTerminal(string terminalMAC, string terminalTypeCode, string terminalTypeId, string address)
        {
            throw new NotImplementedException("Build, settings, schema, README commands and .ci/run; terminal, operator and hospital-information jobs (J1–J9)");
        }

        public ResultBase GenerateSN()
        {
            throw new NotImplementedException("Build, settings, schema, README commands and .ci/run; terminal, operator and hospital-information jobs (J1–J9)");
        }

        public ResultBase GenerateSN_EveryDay()
        {
            throw new NotImplementedException("Build, settings, schema, README commands and .ci/run; terminal, operator and hospital-information jobs (J1–J9)");
        }

        public BaseList<AdvertisementInfo> GetAdertisementInfoDB()
        {
            throw new NotImplementedException("Build, settings, schema, README commands and .ci/run; terminal, operator and hospital-information jobs (J1–J9)");
        }

        public ResultBase UpdateTerminalDeviceStatus(string terminalCode, string terminalStatus)
        {
            throw new NotImplementedException("Build, settings, schema, README commands and .ci/run; terminal, operator and hospital-information jobs (J1–J9)");
        }

        public TerminalInfo GetTerminalInfoByCode(string terminalMAC)
        {
            throw new NotImplementedException("Build, settings, schema, README commands and .ci/run; terminal, operator and hospital-information jobs (J1–J9)");
        }

        public string GetInstitutionIdFromTerminalCode(string terminalCode)
        {
            throw new NotImplementedException("Build, settings, schema, README commands and .ci/run; terminal, operator and hospital-information jobs (J1–J9)");
        }

        public int UpdateTerminalVersion(string terminalno, string version)
        {
            throw new NotImplementedException("Build, settings, schema, README commands and .ci/run; terminal, operator and hospital-information jobs (J1–J9)");
        }

        public bool ParseKey(string key, ref string terminal)
        {
            throw new NotImplementedException("Build, settings, schema, README commands and .ci/run; terminal, operator and hospital-information jobs (J1–J9)");
        }

        public bool HasRight(string operater, string terminal)
        {
            throw new NotImplementedException("Build, settings, schema, README commands and .ci/run; terminal, operator and hospital-information jobs (J1–J9)");
        }

        public bool CherkerHasRight(string operater, string terminalCode)
        {
            throw new NotImplementedException("Build, settings, schema, README commands and .ci/run; terminal, operator and hospital-information jobs (J1–J9)");
        }

        public ResultBase ValidateOperatorPassword(string number, string password)
        {
            throw new NotImplementedException("Build, settings, schema, README commands and .ci/run; terminal, operator and hospital-information jobs (J1–J9)");
        }

        public ResultBase ValidateCherkerPassword(string number, string password)
        {
            throw new NotImplementedException("Build, settings, schema, README commands and .ci/run; terminal, operator and hospital-information jobs (J1–J9)");
        }

        public DoCheckPasswordOut GetLockerPassword(string number)
        {
            throw new NotImplementedException("Build, settings, schema, README commands and .ci/run; terminal, operator and hospital-information jobs (J1–J9)");
        }

        public ResultBase ChangeOperatorPassword(string number, string oldPassword, string newPassword)
        {
            throw new NotImplementedException("Build, settings, schema, README commands and .ci/run; terminal, operator and hospital-information jobs (J1–J9)");
        }

        public ResultBase ChangeOperatorFinger(string number, string fingerBase64)
        {
            throw new NotImplementedException("Build, settings, schema, README commands and .ci/run; terminal, operator and hospital-information jobs (J1–J9)");
        }

        public ResultBase VarifyOperatorPrintAuthority(string operNum, string id)
        {
            throw new NotImplementedException("Build, settings, schema, README commands and .ci/run; terminal, operator and hospital-information jobs (J1–J9)");
        }

        public Dictionary<string, string> GetCheckersPhotos()
        {
            throw new NotImplementedException("Build, settings, schema, README commands and .ci/run; terminal, operator and hospital-information jobs (J1–J9)");
        }

        public Dictionary<string, string> GetAdminsPhotos()
        {
            throw new NotImplementedException("Build, settings, schema, README commands and .ci/run; terminal, operator and hospital-information jobs (J1–J9)");
        }

        public BaseList<ReprintSlip> GetReprintList(string idcard, string dtBegin, string dtEnd)
        {
            throw new NotImplementedException("Build, settings, schema, README commands and .ci/run; terminal, operator and hospital-information jobs (J1–J9)");
        }

        public ResultBase AddPrintResult(string patientID, string IDCard, string XMLList, string type)
        {
            throw new NotImplementedException("Build, settings, schema, README commands and .ci/run; terminal, operator and hospital-information jobs (J1–J9)");
        }

        public BaseList<PrintResultItem> GetPrintResultList(string patientID, string IDCard)
        {
            throw new NotImplementedException("Build, settings, schema, README commands and .ci/run; terminal, operator and hospital-information jobs (J1–J9)");
        }

        public int LogPrintInfo(string idNo, string reportID, string type, string UserID, string pages)
        {
            throw new NotImplementedException("Build, settings, schema, README commands and .ci/run; terminal, operator and hospital-information jobs (J1–J9)");
        }

        public ResultBase LogPrintConsumableInfo(string terminalCode, string status, string paper, string ink)
        {
            throw new NotImplementedException("Build, settings, schema, README commands and .ci/run; terminal, operator and hospital-information jobs (J1–J9)");
        }

        public HospitalInfo GetHospitalDB()
        {
            throw new NotImplementedException("Build, settings, schema, README commands and .ci/run; terminal, operator and hospital-information jobs (J1–J9)");
        }

        public BaseList<DoctorInfo> GetDoctorsList(string deptCode)
        {
            throw new NotImplementedException("Build, settings, schema, README commands and .ci/run; terminal, operator and hospital-information jobs (J1–J9)");
        }

        public DoctorInfo GetDoctorInfo(string doctorNo)
        {
            throw new NotImplementedException("Build, settings, schema, README commands and .ci/run; terminal, operator and hospital-information jobs (J1–J9)");
        }

        public BaseList<DepartmentInfo> GetDepartmentsList()
        {
            throw new NotImplementedException("Build, settings, schema, README commands and .ci/run; terminal, operator and hospital-information jobs (J1–J9)");
        }

        public DepartmentInfo GetDepartmentInfo(string departmentNo)
        {
            throw new NotImplementedException("Build, settings, schema, README commands and .ci/run; terminal, operator and hospital-information jobs (J1–J9)");
        }

        public BaseList<DrugInfo> GetDrugList(string type, string initials, int startNumber, int endNumber)
        {
            throw new NotImplementedException("Build, settings, schema, README commands and .ci/run; terminal, operator and hospital-information jobs (J1–J9)");
        }

        public ResultBase GetDrugNum(string type, string initials)
        {
            throw new NotImplementedException("Build, settings, schema, README commands and .ci/run; terminal, operator and hospital-information jobs (J1–J9)");
        }

        public RoomInfo GetRoomInfoByTerminalCode(string terminalCode)
        {
            throw new NotImplementedException("Build, settings, schema, README commands and .ci/run; terminal, operator and hospital-information jobs (J1–J9)");
        }

        public List<BedInfo> GetBedInfoByRoomCode(string roomCode)
        {
            throw new NotImplementedException("Build, settings, schema, README commands and .ci/run; terminal, operator and hospital-information jobs (J1–J9)");
        }

        public List<NurseInfo> GetNurseInfoByBed(string bedId)
        {
            throw new NotImplementedException("Build, settings, schema, README commands and .ci/run; terminal, operator and hospital-information jobs (J1–J9)");
        }

    }
}
