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
        public SaveBizInfoOutput SaveOnlineBizInfo(SaveBizInfoInput input)
        {
            throw new NotImplementedException("Online services, virtual card, temporary records, city service log and input validation (J34–J38)");
        }

        public QueryOnlineBizInfoOutput QueryOnlineBizInfo(QueryOnlineBizInfoInput input)
        {
            throw new NotImplementedException("Online services, virtual card, temporary records, city service log and input validation (J34–J38)");
        }

        public void UpdateBizInfo(SaveBizInfoInput input)
        {
            throw new NotImplementedException("Online services, virtual card, temporary records, city service log and input validation (J34–J38)");
        }

        public ResultBase SaveOnlineBizInfoCityCare(SaveBizInfoCityCareInput input)
        {
            throw new NotImplementedException("Online services, virtual card, temporary records, city service log and input validation (J34–J38)");
        }

        public QueryOnlineBizInfoCityCareOutput QueryOnlineBizInfoCityCare(QueryOnlineBizInfoCityCareInput input)
        {
            throw new NotImplementedException("Online services, virtual card, temporary records, city service log and input validation (J34–J38)");
        }

        public void UpdateBizInfoCityCare(SaveBizInfoCityCareInput input)
        {
            throw new NotImplementedException("Online services, virtual card, temporary records, city service log and input validation (J34–J38)");
        }

        public CreateVirtualCardOutput SaveVirtualCard(CreateVirtualCardInput input, string securityNo)
        {
            throw new NotImplementedException("Online services, virtual card, temporary records, city service log and input validation (J34–J38)");
        }

        public QueryVirtualCardInfoOutput QueryVirtualCard(QueryVirtualCardInfoInput input)
        {
            throw new NotImplementedException("Online services, virtual card, temporary records, city service log and input validation (J34–J38)");
        }

        public ResultBase SaveBizInfoTemp(SaveBizInfoTempInput input)
        {
            throw new NotImplementedException("Online services, virtual card, temporary records, city service log and input validation (J34–J38)");
        }

        public QueryBizInfoTempOutput QueryBizInfoTemp(QueryBizInfoTempInput input)
        {
            throw new NotImplementedException("Online services, virtual card, temporary records, city service log and input validation (J34–J38)");
        }

        public void UpdateBizInfoTemp(SaveBizInfoTempInput input)
        {
            throw new NotImplementedException("Online services, virtual card, temporary records, city service log and input validation (J34–J38)");
        }

        public ResultBase DealBizInfoTemp(SaveBizInfoTempInput input)
        {
            throw new NotImplementedException("Online services, virtual card, temporary records, city service log and input validation (J34–J38)");
        }

        public void Test()
        {
            throw new NotImplementedException("Online services, virtual card, temporary records, city service log and input validation (J34–J38)");
        }

        public ResultBase SaveMobileCityCareLog(TableMobileCityCareLog input)
        {
            throw new NotImplementedException("Online services, virtual card, temporary records, city service log and input validation (J34–J38)");
        }

        public ResultBase UpdateMobileCityCareLog(TableMobileCityCareLog input)
        {
            throw new NotImplementedException("Online services, virtual card, temporary records, city service log and input validation (J34–J38)");
        }

        public BaseList<TableMobileCityCareLog> QueryMobileCityCareLog(TableMobileCityCareLog input)
        {
            throw new NotImplementedException("Online services, virtual card, temporary records, city service log and input validation (J34–J38)");
        }

    }
}
