#pragma warning disable 612
using System;
using System.Collections;
using System.Linq;
using MedicalManage.Interface.BLL.Service;
using MedicalManage.Interface.DAL.GALNOVIK;
using MedicalManage.Interface.Query.Terminal.Base;
using MedicalManage.Interface.Query.Terminal.Other;
using MedicalManage.Interface.Query.Terminal.Reg;
using Xunit;

namespace MedicalManage.Interface.Tests
{
    public class RegTests : IDisposable
    {
        private readonly BusinessService bs = new BusinessService();
        /// <summary>
        /// "T" plus ten GUID hex digits. Every code a test writes starts with it, so Ids can pick
        /// out this run's rows.
        /// </summary>
        private readonly string k = "T" + Guid.NewGuid().ToString("N").Substring(0, 10);

        // configuration rows (set REG or WY) are written per test and deleted again by Dispose
        private static void Config(string set, params string[] kv)
        {
            // kv holds name and value pairs, so it steps by two and must have an even length.
            for (int i = 0; i < kv.Length; i += 2)
            {
                DbHelper.Execute("INSERT INTO reg_config VALUES (@p0, @p1, @p2)", set, kv[i], kv[i + 1]);
            }
        }

        public void Dispose()
        {
            // Deletes every REG and WY row, not only this test's, which relies on tests running
            // one at a time.
            DbHelper.Execute("DELETE FROM reg_config WHERE set_name IN ('REG', 'WY')");
        }

        // codes of this run's rows in a result list, in order
        private string Ids<T>(IEnumerable l, Func<T, string> f, string pre = null) => string.Join(",", l.Cast<T>().Select(f).Where(s => s.StartsWith(pre ?? k)));

        /// <summary>
        /// Passes an empty prefix, so every DoctorCode is kept and the level codes are compared in
        /// full.
        /// </summary>
        private string Levels(ArrayList l) => Ids<QueryToRegDoctorOut>(l, o => o.DoctorCode, "");

        /// <summary>
        /// Today at the given hour as local text. The level and pact rules compare it with
        /// ClinicTime.
        /// </summary>
        private static string At(int hour) => DateTime.Today.AddHours(hour).ToString();

        private void Dept(string kind, string code) => DbHelper.Execute("INSERT INTO reg_department VALUES (@p0, @p1)", kind, code);

        private string Depts(BaseArrayList l) => Ids<DepartmentInfo>(l.list, d => d.DepartmentCode);

        // the pact level XNHPZRegLevel is dropped only after the cutoff ClinicTime
        [Fact]
        public void RegOptionsComeFromTables()
        {
            Dept("REG", k);
            DbHelper.Execute("INSERT INTO reg_disease_type VALUES (@p0, 'flu'), (@p0 || 'n', 'none'); INSERT INTO reg_disease_dept VALUES (@p0, @p0);"
                + "INSERT INTO reg_pactcode VALUES ('REG', @p0, 'pz', 'PZ', '0', 1), ('REG', @p0 || 'o', 'o', '1', '0', 2)", k);
            Config("REG", "ClinicTime", "12:00", "XNHPZRegLevel", "PZ");
            // Before 12:00 both pacts come back in their sort order. After it, only k+"o" remains.
            Func<int, string> pacts = h => Ids<PactCodeInfo>(bs.GetPactCode(At(h)).list, p => p.RegTypeCode);
            Assert.Equal(k + "," + k + "o|" + k + "o", pacts(11) + "|" + pacts(13));
            Func<bool, string> types = need => Ids<DiseaseTypeInfo>(bs.GetDiseaseType(need).list, d => d.DiseaseCode);
            // Without the flag every disease type is listed. With it, only types linked in
            // reg_disease_dept come back, so k+"n" drops out.
            Assert.Equal(k + "," + k + "n|" + k, types(false) + "|" + types(true));
            Assert.Equal(k + "|" + k, Depts(bs.GetDepartment()) + "|" + Depts(bs.GetDeptByDisease(new QueryToRegDepartmentIn { DiseaseCode = k })));
        }

        [Fact]
        public void WYListsComeFromTables()
        {
            // Department kind WY1 feeds the level-one list and WYJZ the JZ list.
            Dept("WY1", k);
            Dept("WYJZ", k + "j");
            DbHelper.Execute("INSERT INTO reg_pactcode VALUES ('WY', @p0, 'wy', '2', '0', 1)", k);
            Assert.Equal(k, Ids<PactCodeInfo>(bs.WYGetPactCode().list, p => p.RegTypeCode));
            Assert.Equal(k + "|" + k + "j", Depts(bs.WYGetLevelOneDepartmentType()) + "|" + Depts(bs.WYGetJZDepartment()));
        }

        [Fact]
        public void SurveysAreReadAndStored()
        {
            DbHelper.Execute("INSERT INTO sat_question VALUES (@p0, 'q2', 'B', 2), (@p0, 'q1', 'A', 1); INSERT INTO survey_questionnaire VALUES (@p0, '[1]')", k);
            Assert.Equal("q1,q2", string.Join(",", bs.GetSatisfactionList(k).list.Select(q => q.QuestionId)));
            bs.SubmitAnswerList(new UploadAnswerListIn { SaName = k, Answers = "q1:5" });
            Assert.Equal("q1:5", DbHelper.Scalar("SELECT answers FROM sat_answer WHERE sa_name = @p0", k));
            Assert.Equal("[1]", bs.QueryQuestionnaire(k).ReturnValue);
            bs.UploadSurvey("{\"n\":\"" + k + "\"}");
            Assert.Equal(1L, DbHelper.Scalar("SELECT count(*) FROM survey_upload WHERE content->>'n' = @p0", k));
            Assert.Equal("-1", bs.UploadSurvey("not json").Result);
        }

        [Fact]
        public void GuideSetsReadTheirOwnDatabase()
        {
            // The same rows go into the main and the guide database with the prefixes M and G, so
            // each result shows which database the call read.
            string sql = "INSERT INTO guide_part VALUES (@p0, @p1, NULL, NULL), (@p0 || 'a', 'arm', @p0, NULL), (@p0 || 'b', 'belly', @p0, 'F');"
                + "INSERT INTO guide_part_dept VALUES (@p0 || 'a', @p0, 'intro')";
            DbHelper.Execute(sql, k + "M", k);
            DbHelper.ExecuteOn(DbHelper.Guide, sql, k + "G", k);
            // The plain call with "M" returns only the part without an 'F' mark. The _Neusoft call
            // with "F" returns both parts and reads the guide database.
            Assert.Equal(k + "Ma", Ids<NameValue>(bs.GetGuideBody(k, "M").list, n => n.Value));
            Assert.Equal(k + "Ga," + k + "Gb", Ids<NameValue>(bs.GetGuideBody_Neusoft(k, "F").list, n => n.Value));
            // The Name comes from the second guide_part_dept column, which holds the prefixed k.
            Assert.Equal(k + "M", bs.GetGuideBodyDepartmentInfo(k + "Ma").list.Single().Name);
            Assert.Equal(k + "G", bs.GetGuideBodyDepartmentInfo_Neusoft(k + "Ga").list.Single().Name);
        }

        [Fact]
        public void CodesAndUpkeepRecords()
        {
            // Codes are inserted out of order and must come back sorted by code number.
            DbHelper.Execute("INSERT INTO com_code VALUES (@p0, '02', 'B'), (@p0, '01', 'A')", k);
            Assert.Equal("01A,02B", string.Join(",", bs.GetCodes(k).list.Select(c => c.CodeNo + c.Name)));
            bs.SaveInspectionRecord(k, "a", "d1", "T1", "ok");
            bs.SaveExceptionDevice("T1", "printer", "jam", "08:00", "09:00", "1", "2", k);
            bs.SaveTerminalPower(k, "07:00", "22:00", "1", "d1");
            bs.SaveFaceDetect(k, "login", "0.93");
            // One query joins all four upkeep tables on k, used as inspection id, terminal code
            // and face-detect type, so it checks where each save put its arguments.
            Assert.Equal("ok printer 22:00 0.93", DbHelper.Scalar("SELECT concat_ws(' ', institution_result, device_name, p.end_time, scores) FROM inspection_record "
                + "JOIN exception_device USING (inspection_id), terminal_power p, face_detect f WHERE inspection_id = @p0 AND p.terminal_code = @p0 AND f.type = @p0", k));
        }

        [Fact]
        public void RegLevelByDeptRules()
        {
            Dept("REG", k);
            Config("REG", "ClinicTime", "12:00", "XNHPactCode", "X", "DeptID", k + "s", "Age", "60");
            // his supplies the current time in ReturnValue: 09:00 lies before ClinicTime and 13:00
            // after it.
            var his = new ResultBase { ReturnValue = At(9) };
            Func<string, string, string, string> lv = (pact, dept, age) => Levels(bs.GetRegLevelByDept(his,
                new QueryToRegDoctorIn { PactCode = pact, RegTypeID = age == "0" ? "新农合急诊" : "", DepartmentCode = dept, Age = age }));
            // The cases, in order: the XNHPactCode pact with the emergency RegTypeID, the same
            // pact at age 70, the DeptID department at 70, another pact at exactly the Age setting
            // of 60, and age 59 in an unlisted department.
            Assert.Equal("18|17|16|21,5|1", string.Join("|", lv("X", k, "0"), lv("X", k, "70"), lv("P", k + "s", "70"), lv("P", k, "60"), lv("P", k + "o", "59")));
            his.ReturnValue = At(13);
            // After ClinicTime the same department and age give a different single level.
            Assert.Equal("7", lv("P", k, "70"));
        }

        [Fact]
        public void WYRegLevelByDeptRules()
        {
            Config("WY", "ERDeptCode", "ER", "XNHPactCode", "X", "DeptID", k, "Age", "60");
            Func<string, string, string, string, string> lv = (level, pact, dept, age) =>
                Levels(bs.WYGetRegLevelByDept(new QueryToRegDoctorIn { RegLevelCode = level, PactCode = pact, DepartmentCode = dept, Age = age }));
            // The cases, in order: the ERDeptCode level, an explicit level 1, department D at the
            // Age setting, and the XNH pact at age 70.
            Assert.Equal("7|9,2|5|1", string.Join("|", lv("ER", "P", k, "70"), lv("1", "P", k, "70"), lv(null, "P", "D", "60"), lv(null, "X", "D", "70")));
        }
    }
}
