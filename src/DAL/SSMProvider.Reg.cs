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
        public ConfigInfo GetConfig()
        {
            throw new NotImplementedException("Registration options, surveys, hospital guide and terminal upkeep records (J20–J22, J32, J33)");
        }

        public BaseArrayList GetPactCode()
        {
            throw new NotImplementedException("Registration options, surveys, hospital guide and terminal upkeep records (J20–J22, J32, J33)");
        }

        public BaseArrayList GetDiseaseType(bool isNeedDept)
        {
            throw new NotImplementedException("Registration options, surveys, hospital guide and terminal upkeep records (J20–J22, J32, J33)");
        }

        public BaseArrayList GetDepartment()
        {
            throw new NotImplementedException("Registration options, surveys, hospital guide and terminal upkeep records (J20–J22, J32, J33)");
        }

        public BaseArrayList GetDeptByDisease(QueryToRegDepartmentIn input)
        {
            throw new NotImplementedException("Registration options, surveys, hospital guide and terminal upkeep records (J20–J22, J32, J33)");
        }

        public ConfigInfo WYGetConfig()
        {
            throw new NotImplementedException("Registration options, surveys, hospital guide and terminal upkeep records (J20–J22, J32, J33)");
        }

        public BaseArrayList WYGetPactCode()
        {
            throw new NotImplementedException("Registration options, surveys, hospital guide and terminal upkeep records (J20–J22, J32, J33)");
        }

        public BaseArrayList WYGetLevelOneDepartmentType()
        {
            throw new NotImplementedException("Registration options, surveys, hospital guide and terminal upkeep records (J20–J22, J32, J33)");
        }

        public BaseArrayList WYGetJZDepartment()
        {
            throw new NotImplementedException("Registration options, surveys, hospital guide and terminal upkeep records (J20–J22, J32, J33)");
        }

        public BaseList<GetSatisfactionListOut> GetSatisfactionList(string saName)
        {
            throw new NotImplementedException("Registration options, surveys, hospital guide and terminal upkeep records (J20–J22, J32, J33)");
        }

        public UploadAnswerListOut SubmitAnswerList(UploadAnswerListIn input)
        {
            throw new NotImplementedException("Registration options, surveys, hospital guide and terminal upkeep records (J20–J22, J32, J33)");
        }

        public ResultBase QueryQuestionnaire(string name)
        {
            throw new NotImplementedException("Registration options, surveys, hospital guide and terminal upkeep records (J20–J22, J32, J33)");
        }

        public ResultBase UploadSurvey(string surveyJson)
        {
            throw new NotImplementedException("Registration options, surveys, hospital guide and terminal upkeep records (J20–J22, J32, J33)");
        }

        public string GetGuidePartNo(string partName)
        {
            throw new NotImplementedException("Registration options, surveys, hospital guide and terminal upkeep records (J20–J22, J32, J33)");
        }

        public BaseList<NameValue> GetGuideBodyDetail(string fatherPartNo, string sex)
        {
            throw new NotImplementedException("Registration options, surveys, hospital guide and terminal upkeep records (J20–J22, J32, J33)");
        }

        public BaseList<NameValue> GetGuideBodyPartNo(string partNo)
        {
            throw new NotImplementedException("Registration options, surveys, hospital guide and terminal upkeep records (J20–J22, J32, J33)");
        }

        public string GetGuidePartNo_Neusoft(string partName)
        {
            throw new NotImplementedException("Registration options, surveys, hospital guide and terminal upkeep records (J20–J22, J32, J33)");
        }

        public BaseList<NameValue> GetGuideBodyDetail_Neusoft(string fatherPartNo, string sex)
        {
            throw new NotImplementedException("Registration options, surveys, hospital guide and terminal upkeep records (J20–J22, J32, J33)");
        }

        public BaseList<NameValue> GetGuideBodyPartNo_Neusoft(string partNo)
        {
            throw new NotImplementedException("Registration options, surveys, hospital guide and terminal upkeep records (J20–J22, J32, J33)");
        }

        public BaseList<Code> GetCodes(string typeName)
        {
            throw new NotImplementedException("Registration options, surveys, hospital guide and terminal upkeep records (J20–J22, J32, J33)");
        }

        public void SaveInspectionRecord(string inspectionId, string inspector, string inspectionDate, string terminalId, string institutionResult)
        {
            throw new NotImplementedException("Registration options, surveys, hospital guide and terminal upkeep records (J20–J22, J32, J33)");
        }

        public void SaveExceptionDevice(string terminalId, string deviceName, string reason, string startTime, string endTime, string status, string times, string inspectionID)
        {
            throw new NotImplementedException("Registration options, surveys, hospital guide and terminal upkeep records (J20–J22, J32, J33)");
        }

        public void SaveTerminalPower(string terminalCode, string startTime, string endTime, string status, string workdate)
        {
            throw new NotImplementedException("Registration options, surveys, hospital guide and terminal upkeep records (J20–J22, J32, J33)");
        }

        public ResultBase SaveFaceDetect(string type, string operation, string scores)
        {
            throw new NotImplementedException("Registration options, surveys, hospital guide and terminal upkeep records (J20–J22, J32, J33)");
        }

    }
}
