/*
 * Stores and reads online business records, city-care records, virtual cards, staged temporary
 * records and city-care logs through parameterized SQL run by DbHelper. A shared SELECT template
 * and a shared INSERT/UPDATE pair serve both online_biz_info and online_biz_citycare; the table
 * name and the fallback lookup column are filled in with string.Format. OnlineNull turns empty
 * strings into null before binding, which lets COALESCE in the UPDATE statements keep the stored
 * value. DealBizInfoTemp moves a staged row from online_biz_temp into online_biz_info, so a record
 * saved with SaveBizInfoTemp reaches the main table only after that call.
 */
using System;
using System.Runtime.CompilerServices;
using MedicalManage.Interface.Query.Terminal.Base;
using MedicalManage.Interface.Query.Online;

namespace MedicalManage.Interface.DAL.GALNOVIK
{
    /// <summary>
    /// 数据访问层
    /// </summary>
    public partial class SSMProvider
    {
        private const string OnlineBizInsert = "INSERT INTO {0} (biz_no, patient_id, id_card_no, amount, status) VALUES (@p0, @p1, @p2, @p3::numeric, @p4)";
        /// <summary>
        /// Each COALESCE keeps the stored column when its parameter is null, so only filled fields
        /// change; for example a call with only Status set rewrites status and update_time and
        /// leaves the rest as stored.
        /// </summary>
        private const string OnlineBizUpdate = "UPDATE {0} SET patient_id = COALESCE(@p1, patient_id), id_card_no = COALESCE(@p2, id_card_no), amount = COALESCE(@p3::numeric, amount), status = COALESCE(@p4, status), update_time = now() WHERE biz_no = @p0";
        /// <summary>
        /// AND binds tighter than OR, so a row matches on the business number, or, when no business
        /// number is given, on the column named by {2}; ORDER BY create_time DESC LIMIT 1 then
        /// keeps only the newest match.
        /// </summary>
        private const string OnlineBizSelect = "SELECT biz_no AS BizNo, patient_id AS PatientId, id_card_no AS IdCardNo, amount::text AS Amount, status AS Status{1} FROM {0} WHERE biz_no = @p0 OR @p0 IS NULL AND {2} = @p1 ORDER BY create_time DESC LIMIT 1";

        /// <summary>
        /// Maps null and "" to null, so an empty field is treated as not given by the COALESCE
        /// updates and the optional filters.
        /// </summary>
        private static string OnlineNull(string s)
        {
            return string.IsNullOrEmpty(s) ? null : s;
        }

        /// <summary>执行 write；未影响任何行时 Result "-1"</summary>
        private static ResultBase OnlineRows(Func<int> write, [CallerMemberName] string method = "")
        {
            // A positive row count becomes an empty ResultBase; zero becomes null, which
            // DbHelper.Found turns into the not-found result. The caller's name is passed on to
            // DbHelper.Try.
            return DbHelper.Try(() => DbHelper.Found(write() > 0 ? new ResultBase() : null, "未找到记录"), DbHelper.Failed<ResultBase>(), method);
        }

        /// <summary>
        /// Serves both the insert and the update template because both bind the same five values in
        /// the same order.
        /// </summary>
        private static int OnlineBizWrite(string sql, string table, SaveBizInfoInput i)
        {
            // BizNo is bound unchanged, unlike the other four fields, so an empty business number
            // is sent as "" and not as null.
            return DbHelper.Execute(string.Format(sql, table), i.BizNo, OnlineNull(i.PatientId), OnlineNull(i.IdCardNo), OnlineNull(i.Amount), OnlineNull(i.Status));
        }

        public SaveBizInfoOutput SaveOnlineBizInfo(SaveBizInfoInput input)
        {
            return DbHelper.Try(() =>
            {
                // The returned row count is not checked; any statement that does not throw yields
                // Result "0".
                OnlineBizWrite(OnlineBizInsert, "online_biz_info", input);
                return new SaveBizInfoOutput { Result = "0" };
            }, DbHelper.Failed<SaveBizInfoOutput>());
        }

        /// <summary>按业务号查询，未给业务号时按患者 ID 取最新一条</summary>
        public QueryOnlineBizInfoOutput QueryOnlineBizInfo(QueryOnlineBizInfoInput input)
        {
            // Both keys pass through OnlineNull. An empty BizNo therefore selects the latest
            // record for PatientId, and the {1} slot adds the content column that the city-care
            // query leaves out.
            return DbHelper.First<QueryOnlineBizInfoOutput>("未找到记录", string.Format(OnlineBizSelect, "online_biz_info", ", content AS Content", "patient_id"), new object[] { OnlineNull(input.BizNo), OnlineNull(input.PatientId) });
        }

        public void UpdateBizInfo(SaveBizInfoInput input)
        {
            // Runs outside DbHelper.Try, so a database exception reaches the caller.
            OnlineBizWrite(OnlineBizUpdate, "online_biz_info", input);
        }

        public ResultBase SaveOnlineBizInfoCityCare(SaveBizInfoCityCareInput input)
        {
            return OnlineRows(() => OnlineBizWrite(OnlineBizInsert, "online_biz_citycare", input));
        }

        /// <summary>按业务号查询，未给业务号时按身份证号取最新一条</summary>
        public QueryOnlineBizInfoCityCareOutput QueryOnlineBizInfoCityCare(QueryOnlineBizInfoCityCareInput input)
        {
            // The {1} slot is empty here, and the fallback column is id_card_no.
            return DbHelper.First<QueryOnlineBizInfoCityCareOutput>("未找到记录", string.Format(OnlineBizSelect, "online_biz_citycare", "", "id_card_no"), new object[] { OnlineNull(input.BizNo), OnlineNull(input.IdCardNo) });
        }

        public void UpdateBizInfoCityCare(SaveBizInfoCityCareInput input)
        {
            OnlineBizWrite(OnlineBizUpdate, "online_biz_citycare", input);
        }

        /// <summary>每个身份证号一张虚拟卡：再次创建时更新资料并返回原卡号</summary>
        public CreateVirtualCardOutput SaveVirtualCard(CreateVirtualCardInput input, string securityNo)
        {
            // Rejected before the query because the card number is keyed on the ID card number.
            if (string.IsNullOrEmpty(input.IdCardNo))
            {
                return new CreateVirtualCardOutput { Result = "-1", Message = "身份证号为空" };
            }
            // ON CONFLICT (id_card_no) needs a unique constraint on that column. On a conflict
            // card_no is not in the SET list, so RETURNING gives the existing card number. A
            // second call with the same ID card number and a new phone updates tel_no and returns
            // the same card number.
            return DbHelper.Try(() => new CreateVirtualCardOutput
            {
                Result = "0",
                CardNo = Convert.ToString(DbHelper.Scalar("INSERT INTO online_virtual_card (id_card_no, name, tel_no, security_no) VALUES (@p0, @p1, @p2, @p3) "
                    + "ON CONFLICT (id_card_no) DO UPDATE SET name = EXCLUDED.name, tel_no = EXCLUDED.tel_no, security_no = EXCLUDED.security_no RETURNING card_no",
                    input.IdCardNo, input.Name, input.TelNo, securityNo))
            }, DbHelper.Failed<CreateVirtualCardOutput>());
        }

        public QueryVirtualCardInfoOutput QueryVirtualCard(QueryVirtualCardInfoInput input)
        {
            // Looks up by ID card number only, unchanged, so an empty value is matched literally.
            return DbHelper.First<QueryVirtualCardInfoOutput>("未找到记录", "SELECT card_no AS CardNo, name AS Name, tel_no AS TelNo FROM online_virtual_card WHERE id_card_no = @p0", new object[] { input.IdCardNo });
        }

        public ResultBase SaveBizInfoTemp(SaveBizInfoTempInput input)
        {
            // No OnlineNull here, so empty strings are stored as "". A zero row count is reported
            // as not found.
            return OnlineRows(() => DbHelper.Execute("INSERT INTO online_biz_temp (biz_no, patient_id, content, status) VALUES (@p0, @p1, @p2, @p3)", input.BizNo, input.PatientId, input.Content, input.Status));
        }

        public QueryBizInfoTempOutput QueryBizInfoTemp(QueryBizInfoTempInput input)
        {
            // deal_time is formatted in the database as text; it stays null until DealBizInfoTemp
            // has run for this business number.
            return DbHelper.First<QueryBizInfoTempOutput>("未找到记录", "SELECT biz_no AS BizNo, patient_id AS PatientId, content AS Content, status AS Status, to_char(deal_time, 'YYYY-MM-DD HH24:MI:SS') AS DealTime FROM online_biz_temp WHERE biz_no = @p0", new object[] { input.BizNo });
        }

        public void UpdateBizInfoTemp(SaveBizInfoTempInput input)
        {
            // Content is bound without OnlineNull. An empty Content overwrites the stored content
            // with "", while an empty PatientId or Status leaves the stored value in place.
            DbHelper.Execute("UPDATE online_biz_temp SET patient_id = COALESCE(@p1, patient_id), content = COALESCE(@p2, content), status = COALESCE(@p3, status), update_time = now() WHERE biz_no = @p0",
                input.BizNo, OnlineNull(input.PatientId), input.Content, OnlineNull(input.Status));
        }

        /// <summary>把未处理的临时记录转入 online_biz_info（给了 Status 时用它作状态），并记处理时间</summary>
        public ResultBase DealBizInfoTemp(SaveBizInfoTempInput input)
        {
            // The CTE stamps deal_time only where it is still null. A second call for the same
            // business number finds no row, inserts nothing and reports not found. On a biz_no
            // conflict in online_biz_info, content and status are overwritten, and patient_id is
            // kept when the staged value is null.
            return OnlineRows(() => DbHelper.Execute(
                "WITH t AS (UPDATE online_biz_temp SET deal_time = now() WHERE biz_no = @p0 AND deal_time IS NULL RETURNING biz_no, patient_id, content, status) "
                + "INSERT INTO online_biz_info AS b (biz_no, patient_id, content, status) SELECT biz_no, patient_id, content, COALESCE(@p1, status) FROM t "
                + "ON CONFLICT (biz_no) DO UPDATE SET patient_id = COALESCE(EXCLUDED.patient_id, b.patient_id), content = EXCLUDED.content, status = EXCLUDED.status, update_time = now()",
                input.BizNo, OnlineNull(input.Status)));
        }

        /// <summary>检查数据库连接，连不上时抛出异常</summary>
        public void Test()
        {
            // Not wrapped in DbHelper.Try, so a connection failure reaches the caller as an
            // exception.
            DbHelper.Scalar("SELECT 1");
        }

        public ResultBase SaveMobileCityCareLog(TableMobileCityCareLog input)
        {
            // The insert always returns its new id, so no not-found message is given.
            return DbHelper.FirstValue(null, "INSERT INTO mobile_citycare_log (biz_no, id_card_no, content, status) VALUES (@p0, @p1, @p2, @p3) RETURNING id",
                new object[] { input.BizNo, input.IdCardNo, input.Content, input.Status });
        }

        /// <summary>按 Id 更新已填的字段；未给 Id 时按业务号</summary>
        public ResultBase UpdateMobileCityCareLog(TableMobileCityCareLog input)
        {
            // When Id is given, the row is matched by id as text, so "17" matches id 17. Without
            // Id the row is matched by BizNo, and that same value is written back to biz_no. With
            // neither, no row matches and the result is not found.
            return OnlineRows(() => DbHelper.Execute("UPDATE mobile_citycare_log SET biz_no = COALESCE(@p1, biz_no), id_card_no = COALESCE(@p2, id_card_no), "
                + "content = COALESCE(@p3, content), status = COALESCE(@p4, status), update_time = now() WHERE id::text = @p0 OR @p0 IS NULL AND biz_no = @p1",
                OnlineNull(input.Id), OnlineNull(input.BizNo), OnlineNull(input.IdCardNo), OnlineNull(input.Content), OnlineNull(input.Status)));
        }

        public BaseList<TableMobileCityCareLog> QueryMobileCityCareLog(TableMobileCityCareLog input)
        {
            // Each filter is skipped when its parameter is null, and the filters combine with AND.
            // With every field empty, the whole log is returned in id order. Content is compared
            // for exact equality.
            return DbHelper.ResultList<TableMobileCityCareLog>(DbHelper.Main, "SELECT id AS Id, biz_no AS BizNo, id_card_no AS IdCardNo, content AS Content, status AS Status FROM mobile_citycare_log "
                + "WHERE (id::text = @p0 OR @p0 IS NULL) AND (biz_no = @p1 OR @p1 IS NULL) AND (id_card_no = @p2 OR @p2 IS NULL) AND (content = @p3 OR @p3 IS NULL) AND (status = @p4 OR @p4 IS NULL) ORDER BY id",
                new object[] { OnlineNull(input.Id), OnlineNull(input.BizNo), OnlineNull(input.IdCardNo), OnlineNull(input.Content), OnlineNull(input.Status) });
        }
    }
}
