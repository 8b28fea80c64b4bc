/*
 * Reads registration settings, pact codes, disease types and department lists for the REG and WY
 * sets, and stores satisfaction answers, survey results, guide lookups, code tables and terminal
 * maintenance records. Arr wraps typed query results into the ArrayList-based BaseArrayList, and
 * Config fills a ConfigInfo from key/value rows by reflection. The body-part guide helpers take a
 * connection name, so each guide query runs on DbHelper.Main or on DbHelper.Guide depending on the
 * public method called. The maintenance inserts run without DbHelper.Try and let database
 * exceptions reach the caller.
 */
using System.Collections;
using System.Data;
using System.Runtime.CompilerServices;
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
        /// <summary>
        /// Ends with a space so a WHERE or JOIN clause can be appended directly. The kind value
        /// picks the list: REG, WY1 or WYJZ.
        /// </summary>
        private const string DeptSql = "SELECT dept_code AS DepartmentCode, dept_name AS DepartmentName, address AS DepartmentAddress FROM reg_department ";
        private const string PactSql = "SELECT reg_type_code AS RegTypeCode, reg_type_name AS RegTypeName, reg_level_code AS RegLevelCode, is_disease AS isDisease FROM reg_pactcode WHERE set_name = @p0 ORDER BY sort, reg_type_code";

        /// <summary>
        /// The method name is forwarded so DbHelper.ResultList receives the public caller's name.
        /// </summary>
        private static BaseArrayList Arr<T>(string sql, object[] args = null, [CallerMemberName] string method = "") where T : new()
        {
            var l = DbHelper.ResultList<T>(DbHelper.Main, sql, args, method);
            // Copies Result and Message and puts the same items into an ArrayList.
            return new BaseArrayList { Result = l.Result, Message = l.Message, list = new ArrayList(l.list) };
        }

        /// <summary>读 reg_config 中一组配置（键为 ConfigInfo 的属性名）</summary>
        private static ConfigInfo Config(string set)
        {
            return DbHelper.Try(() =>
            {
                var c = new ConfigInfo();
                // Each row pairs a ConfigInfo property name with its value for the given set.
                DataTable t = DbHelper.Query("SELECT key, value FROM reg_config WHERE set_name = @p0", set);
                foreach (DataRow row in t.Rows)
                {
                    // Keys with no matching property are skipped through ?., and a value that is
                    // not a string is set as null. When a key appears twice, the later row read
                    // wins.
                    typeof(ConfigInfo).GetProperty((string)row[0])?.SetValue(c, row[1] as string);
                }
                // A set with no rows returns the not-configured result, with the set name appended
                // to the message.
                return DbHelper.Found(t.Rows.Count > 0 ? c : null, "未配置" + set);
            }, DbHelper.Failed<ConfigInfo>());
        }

        public ConfigInfo GetConfig()
        {
            return Config("REG");
        }

        public BaseArrayList GetPactCode()
        {
            return Arr<PactCodeInfo>(PactSql, new object[] { "REG" });
        }

        /// <summary>疾病类型；isNeedDept 时只列出有对应科室的</summary>
        public BaseArrayList GetDiseaseType(bool isNeedDept)
        {
            // With isNeedDept false, NOT @p0 is true and every disease type is listed. With true,
            // only types that have a row in reg_disease_dept are listed.
            return Arr<DiseaseTypeInfo>("SELECT disease_code AS DiseaseCode, disease_name AS DiseaseName FROM reg_disease_type t WHERE NOT @p0 OR EXISTS (SELECT 1 FROM reg_disease_dept d WHERE d.disease_code = t.disease_code) ORDER BY disease_code", new object[] { isNeedDept });
        }

        public BaseArrayList GetDepartment()
        {
            return Arr<DepartmentInfo>(DeptSql + "WHERE kind = 'REG' ORDER BY dept_code");
        }

        public BaseArrayList GetDeptByDisease(QueryToRegDepartmentIn input)
        {
            // USING (dept_code) joins the department to the disease link table; kind 'REG' keeps
            // only registration departments.
            return Arr<DepartmentInfo>(DeptSql + "JOIN reg_disease_dept d USING (dept_code) WHERE kind = 'REG' AND d.disease_code = @p0 ORDER BY dept_code", new object[] { input.DiseaseCode });
        }

        public ConfigInfo WYGetConfig()
        {
            return Config("WY");
        }

        public BaseArrayList WYGetPactCode()
        {
            return Arr<PactCodeInfo>(PactSql, new object[] { "WY" });
        }

        public BaseArrayList WYGetLevelOneDepartmentType()
        {
            return Arr<DepartmentInfo>(DeptSql + "WHERE kind = 'WY1' ORDER BY dept_code");
        }

        public BaseArrayList WYGetJZDepartment()
        {
            return Arr<DepartmentInfo>(DeptSql + "WHERE kind = 'WYJZ' ORDER BY dept_code");
        }

        public BaseList<GetSatisfactionListOut> GetSatisfactionList(string saName)
        {
            return DbHelper.ResultList<GetSatisfactionListOut>(DbHelper.Main, "SELECT question_id AS QuestionId, question AS Question FROM sat_question WHERE sa_name = @p0 ORDER BY sort, question_id", new object[] { saName });
        }

        /// <summary>保存一份满意度答卷，ReturnValue 为答卷号</summary>
        public UploadAnswerListOut SubmitAnswerList(UploadAnswerListIn input)
        {
            // RETURNING id AS ReturnValue fills the output's ReturnValue property directly. A null
            // not-found message is passed because an insert always returns a row.
            return DbHelper.First<UploadAnswerListOut>(null, "INSERT INTO sat_answer (sa_name, terminal_code, answers) VALUES (@p0, @p1, @p2) RETURNING id AS ReturnValue", new object[] { input.SaName, input.TerminalCode, input.Answers });
        }

        /// <summary>按名称取健康调研问卷，ReturnValue 为问卷 JSON</summary>
        public ResultBase QueryQuestionnaire(string name)
        {
            // The content column is returned as the value. An unknown name gives the "问卷不存在"
            // result.
            return DbHelper.FirstValue("问卷不存在", "SELECT content FROM survey_questionnaire WHERE name = @p0", new object[] { name });
        }

        /// <summary>保存调研结果（须为 JSON），ReturnValue 为记录号</summary>
        public ResultBase UploadSurvey(string surveyJson)
        {
            // The ::jsonb cast makes PostgreSQL reject text that is not valid JSON, so such input
            // fails the statement instead of being stored.
            return DbHelper.FirstValue(null, "INSERT INTO survey_upload (content) VALUES (@p0::jsonb) RETURNING id", new object[] { surveyJson });
        }

        private static string PartNo(string db, string partName)
        {
            // When several parts share a name, the lowest part_no is taken. No row gives null.
            return DbHelper.ScalarOn(db, "SELECT part_no FROM guide_part WHERE part_name = @p0 ORDER BY part_no LIMIT 1", partName) as string;
        }

        /// <summary>下级部位（Name 部位名，Value 部位号）；sex 为空的部位不分性别</summary>
        private static BaseList<NameValue> BodyDetail(string db, string fatherPartNo, string sex)
        {
            // A part whose sex is null or empty is always listed; other parts are listed only when
            // they equal sex. With sex null, IN ('', NULL) matches only the sex-neutral parts. The
            // method name is given as a literal because two public methods share this helper.
            return DbHelper.ResultList<NameValue>(db, "SELECT part_name AS Name, part_no AS Value FROM guide_part WHERE father_part_no = @p0 AND coalesce(sex, '') IN ('', @p1) ORDER BY part_no", new object[] { fatherPartNo, sex }, "GetGuideBodyDetail");
        }

        /// <summary>部位对应的科室（Name 科室名，Value 科室简介）</summary>
        private static BaseList<NameValue> BodyDepts(string db, string partNo)
        {
            // Name and Value are reused for the department name and its introduction text.
            return DbHelper.ResultList<NameValue>(db, "SELECT dept_name AS Name, dept_intro AS Value FROM guide_part_dept WHERE part_no = @p0 ORDER BY dept_name", new object[] { partNo }, "GetGuideBodyPartNo");
        }

        public string GetGuidePartNo(string partName)
        {
            // The plain guide methods query DbHelper.Main.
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
            // The _Neusoft variants run the same SQL on DbHelper.Guide.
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
            // Returns every code of one type, ordered by code number.
            return DbHelper.ResultList<Code>(DbHelper.Main, "SELECT type_name AS TypeName, code_no AS CodeNo, name AS Name FROM com_code WHERE type_name = @p0 ORDER BY code_no", new object[] { typeName });
        }

        public void SaveInspectionRecord(string inspectionId, string inspector, string inspectionDate, string terminalId, string institutionResult)
        {
            // All values are stored as the given strings. Without DbHelper.Try, a failed insert
            // throws to the caller.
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
            // Returns the new record's id through FirstValue.
            return DbHelper.FirstValue(null, "INSERT INTO face_detect (type, operation, scores) VALUES (@p0, @p1, @p2) RETURNING id", new object[] { type, operation, scores });
        }
    }
}
