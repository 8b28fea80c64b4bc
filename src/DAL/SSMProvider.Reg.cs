using System;
using System.Collections;
using System.Data;
using MedicalManage.Common.Log4Net;
using MedicalManage.Constant;
using MedicalManage.Interface.Query.Terminal.Base;
using MedicalManage.Interface.Query.Terminal.Other;
using MedicalManage.Interface.Query.Terminal.Reg;

namespace MedicalManage.Interface.DAL.GALNOVIK
{
    /// <summary>
    /// 数据访问层：挂号选项、满意度与健康调研、院内导览、码表与运维记录
    /// </summary>
    public partial class SSMProvider
    {
        private const string DeptSql = "SELECT dept_code AS DepartmentCode, dept_name AS DepartmentName, address AS DepartmentAddress FROM reg_department ";
        private const string PactSql = "SELECT reg_type_code AS RegTypeCode, reg_type_name AS RegTypeName, reg_level_code AS RegLevelCode, is_disease AS isDisease FROM reg_pactcode WHERE set_name = @p0 ORDER BY sort, reg_type_code";

        /// <summary>查询列表（db 库），出错时记日志并返回 Result "-1"</summary>
        private static BaseList<T> Rows<T>(string method, string db, string sql, params object[] args) where T : new()
        {
            var r = new BaseList<T> { Result = "0" };
            try
            {
                r.list = DbHelper.ListOn<T>(db, sql, args);
            }
            catch (Exception ex)
            {
                NeuLogger.Error(LogTypeConstant.LogTypeDB + method, ex);
                r.Result = "-1";
                r.Message = ex.Message;
            }
            return r;
        }

        private static BaseArrayList Arr<T>(string method, string sql, params object[] args) where T : new()
        {
            var l = Rows<T>(method, DbHelper.Main, sql, args);
            return new BaseArrayList { Result = l.Result, Message = l.Message, list = new ArrayList(l.list) };
        }

        /// <summary>读 reg_config 中一组配置（键为 ConfigInfo 的属性名）</summary>
        private static ConfigInfo Config(string set)
        {
            var c = new ConfigInfo();
            try
            {
                DataTable t = DbHelper.Query("SELECT key, value FROM reg_config WHERE set_name = @p0", set);
                foreach (DataRow row in t.Rows)
                {
                    typeof(ConfigInfo).GetProperty((string)row[0])?.SetValue(c, row[1] as string);
                }
                c.Result = t.Rows.Count > 0 ? "0" : "-1";
                c.Message = t.Rows.Count > 0 ? null : "未配置" + set;
            }
            catch (Exception ex)
            {
                NeuLogger.Error(LogTypeConstant.LogTypeDB + "Config", ex);
                c.Result = "-1";
                c.Message = ex.Message;
            }
            return c;
        }

        public ConfigInfo GetConfig()
        {
            return Config("REG");
        }

        public BaseArrayList GetPactCode()
        {
            return Arr<PactCodeInfo>("GetPactCode", PactSql, "REG");
        }

        /// <summary>疾病类型；isNeedDept 时只列出有对应科室的</summary>
        public BaseArrayList GetDiseaseType(bool isNeedDept)
        {
            return Arr<DiseaseTypeInfo>("GetDiseaseType", "SELECT disease_code AS DiseaseCode, disease_name AS DiseaseName FROM reg_disease_type t WHERE NOT @p0 OR EXISTS (SELECT 1 FROM reg_disease_dept d WHERE d.disease_code = t.disease_code) ORDER BY disease_code", isNeedDept);
        }

        public BaseArrayList GetDepartment()
        {
            return Arr<DepartmentInfo>("GetDepartment", DeptSql + "WHERE kind = 'REG' ORDER BY dept_code");
        }

        public BaseArrayList GetDeptByDisease(QueryToRegDepartmentIn input)
        {
            return Arr<DepartmentInfo>("GetDeptByDisease", DeptSql + "JOIN reg_disease_dept d USING (dept_code) WHERE kind = 'REG' AND d.disease_code = @p0 ORDER BY dept_code", input.DiseaseCode);
        }

        public ConfigInfo WYGetConfig()
        {
            return Config("WY");
        }

        public BaseArrayList WYGetPactCode()
        {
            return Arr<PactCodeInfo>("WYGetPactCode", PactSql, "WY");
        }

        public BaseArrayList WYGetLevelOneDepartmentType()
        {
            return Arr<DepartmentInfo>("WYGetLevelOneDepartmentType", DeptSql + "WHERE kind = 'WY1' ORDER BY dept_code");
        }

        public BaseArrayList WYGetJZDepartment()
        {
            return Arr<DepartmentInfo>("WYGetJZDepartment", DeptSql + "WHERE kind = 'WYJZ' ORDER BY dept_code");
        }

        public BaseList<GetSatisfactionListOut> GetSatisfactionList(string saName)
        {
            return Rows<GetSatisfactionListOut>("GetSatisfactionList", DbHelper.Main, "SELECT question_id AS QuestionId, question AS Question FROM sat_question WHERE sa_name = @p0 ORDER BY sort, question_id", saName);
        }

        /// <summary>保存一份满意度答卷，ReturnValue 为答卷号</summary>
        public UploadAnswerListOut SubmitAnswerList(UploadAnswerListIn input)
        {
            var r = new UploadAnswerListOut();
            Store(r, "SubmitAnswerList", "INSERT INTO sat_answer (sa_name, terminal_code, answers) VALUES (@p0, @p1, @p2) RETURNING id", input.SaName, input.TerminalCode, input.Answers);
            return r;
        }

        /// <summary>按名称取健康调研问卷，ReturnValue 为问卷 JSON</summary>
        public ResultBase QueryQuestionnaire(string name)
        {
            var r = new ResultBase();
            Store(r, "QueryQuestionnaire", "SELECT content FROM survey_questionnaire WHERE name = @p0", name);
            if (r.Result == "0" && r.ReturnValue == null)
            {
                r.Result = "-1";
                r.Message = "问卷不存在";
            }
            return r;
        }

        /// <summary>保存调研结果（须为 JSON），ReturnValue 为记录号</summary>
        public ResultBase UploadSurvey(string surveyJson)
        {
            var r = new ResultBase();
            Store(r, "UploadSurvey", "INSERT INTO survey_upload (content) VALUES (@p0::jsonb) RETURNING id", surveyJson);
            return r;
        }

        /// <summary>执行一条返回单值的语句，填写 Result/ReturnValue，出错时 Result "-1"</summary>
        private static void Store(ResultBase r, string method, string sql, params object[] args)
        {
            try
            {
                r.ReturnValue = DbHelper.Scalar(sql, args)?.ToString();
                r.Result = "0";
            }
            catch (Exception ex)
            {
                NeuLogger.Error(LogTypeConstant.LogTypeDB + method, ex);
                r.Result = "-1";
                r.Message = ex.Message;
            }
        }

        private static string PartNo(string db, string partName)
        {
            return DbHelper.ScalarOn(db, "SELECT part_no FROM guide_part WHERE part_name = @p0 ORDER BY part_no LIMIT 1", partName) as string;
        }

        /// <summary>下级部位（Name 部位名，Value 部位号）；sex 为空的部位不分性别</summary>
        private static BaseList<NameValue> BodyDetail(string db, string fatherPartNo, string sex)
        {
            return Rows<NameValue>("GetGuideBodyDetail", db, "SELECT part_name AS Name, part_no AS Value FROM guide_part WHERE father_part_no = @p0 AND coalesce(sex, '') IN ('', @p1) ORDER BY part_no", fatherPartNo, sex);
        }

        /// <summary>部位对应的科室（Name 科室名，Value 科室简介）</summary>
        private static BaseList<NameValue> BodyDepts(string db, string partNo)
        {
            return Rows<NameValue>("GetGuideBodyPartNo", db, "SELECT dept_name AS Name, dept_intro AS Value FROM guide_part_dept WHERE part_no = @p0 ORDER BY dept_name", partNo);
        }

        public string GetGuidePartNo(string partName)
        {
            return PartNo(DbHelper.Main, partName);
        }

        public BaseList<NameValue> GetGuideBodyDetail(string fatherPartNo, string sex)
        {
            return BodyDetail(DbHelper.Main, fatherPartNo, sex);
        }

        public BaseList<NameValue> GetGuideBodyPartNo(string partNo)
        {
            return BodyDepts(DbHelper.Main, partNo);
        }

        public string GetGuidePartNo_Neusoft(string partName)
        {
            return PartNo(DbHelper.Guide, partName);
        }

        public BaseList<NameValue> GetGuideBodyDetail_Neusoft(string fatherPartNo, string sex)
        {
            return BodyDetail(DbHelper.Guide, fatherPartNo, sex);
        }

        public BaseList<NameValue> GetGuideBodyPartNo_Neusoft(string partNo)
        {
            return BodyDepts(DbHelper.Guide, partNo);
        }

        public BaseList<Code> GetCodes(string typeName)
        {
            return Rows<Code>("GetCodes", DbHelper.Main, "SELECT type_name AS TypeName, code_no AS CodeNo, name AS Name FROM com_code WHERE type_name = @p0 ORDER BY code_no", typeName);
        }

        public void SaveInspectionRecord(string inspectionId, string inspector, string inspectionDate, string terminalId, string institutionResult)
        {
            DbHelper.Execute("INSERT INTO inspection_record (inspection_id, inspector, inspection_date, terminal_id, institution_result) VALUES (@p0, @p1, @p2, @p3, @p4)", inspectionId, inspector, inspectionDate, terminalId, institutionResult);
        }

        public void SaveExceptionDevice(string terminalId, string deviceName, string reason, string startTime, string endTime, string status, string times, string inspectionID)
        {
            DbHelper.Execute("INSERT INTO exception_device (terminal_id, device_name, reason, start_time, end_time, status, times, inspection_id) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)", terminalId, deviceName, reason, startTime, endTime, status, times, inspectionID);
        }

        public void SaveTerminalPower(string terminalCode, string startTime, string endTime, string status, string workdate)
        {
            DbHelper.Execute("INSERT INTO terminal_power (terminal_code, start_time, end_time, status, workdate) VALUES (@p0, @p1, @p2, @p3, @p4)", terminalCode, startTime, endTime, status, workdate);
        }

        /// <summary>人脸识别记录，ReturnValue 为记录号</summary>
        public ResultBase SaveFaceDetect(string type, string operation, string scores)
        {
            var r = new ResultBase();
            Store(r, "SaveFaceDetect", "INSERT INTO face_detect (type, operation, scores) VALUES (@p0, @p1, @p2) RETURNING id", type, operation, scores);
            return r;
        }
    }
}
