/*
 * Partial data-access class that keeps terminal records in PostgreSQL. It covers card issues,
 * per-person bindings, accompany passes, HIS bill sync logs, the operation log of payments,
 * note-box and health-card clears, health-card authorisations and drug tables. Nearly every method
 * sends one statement through DbHelper.Try with a per-method fallback (-1, false, null or an empty
 * list), and each @pN placeholder binds to the Nth argument after the SQL. Transactions are
 * written in pairs keyed by serial: a Start method inserts the operation_log row and the matching
 * End method stamps end_time. The daily report methods count only rows that carry that end_time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using MedicalManage.Interface.Query.Terminal.Backend;
using MedicalManage.Interface.Query.Terminal.Base;
using MedicalManage.Interface.Query.Terminal.Bills;
using MedicalManage.Interface.Query.Terminal.Card;
using MedicalManage.Interface.Query.Terminal.Common;
using MedicalManage.Interface.Query.Terminal.HealthCard;
using MedicalManage.Interface.Query.Terminal.Perscription;

namespace MedicalManage.Interface.DAL.GALNOVIK
{
    /// <summary>
    /// 数据访问层
    /// </summary>
    public partial class SSMProvider
    {
        /// <summary>
        /// PostgreSQL to_char pattern, quotes included, so every query that concatenates it formats
        /// timestamps as 24-hour text with seconds.
        /// </summary>
        private const string CardFmt = "'YYYY-MM-DD HH24:MI:SS'";
        /// <summary>
        /// Key for an accompany pass. Callers must pass patient name, in-patient id, ward and bed
        /// as their first four arguments so these placeholders bind to them.
        /// </summary>
        private const string CardAccKey = " WHERE patient_name = @p0 AND in_patient_id = @p1 AND ward = @p2 AND bed_no = @p3";
        private const string CardTimeRange = "coalesce(@p0::text, '') IN ('', terminal_code) AND operation_time >= coalesce(@p1::timestamp, '-infinity') AND operation_time <= coalesce(@p2::timestamp, 'infinity')";

        /// <summary>解析时间，不能解析时为 null</summary>
        private static object CardTime(string s)
        {
            // TryParse uses the current culture. Any text it rejects, including null or empty,
            // gives null, and the SQL coalesce calls then swap in the current time or an open
            // bound.
            DateTime t;
            return DateTime.TryParse(s, out t) ? (object)t : null;
        }

        /// <summary>当天已完成交易的笔数与金额（operation_log），失败时 o.Result "-1"</summary>
        private static string[] CardSum(ResultBase o, string cond, string tid, string datetime, [CallerMemberName] string name = "")
        {
            // Counts and sums finished operations (end_time set) for one terminal on the calendar
            // day of datetime, narrowed by cond. An unparseable datetime casts to a NULL date, so
            // nothing matches and the result is "0", "0". The caller's method name is passed on to
            // DbHelper.Try.
            string[] s = DbHelper.Try(() =>
            {
                DataRow r = DbHelper.Query("SELECT count(*)::text, coalesce(sum(amount), 0)::text FROM operation_log WHERE terminal_code = @p0 AND begin_time::date = @p1::date AND end_time IS NOT NULL AND " + cond, tid, CardTime(datetime)).Rows[0];
                return new[] { (string)r[0], (string)r[1] };
            }, null, name);
            // A null from Try marks failure and sets Result to "-1". On success an existing Result
            // is kept, so when two calls share one output object, an earlier "-1" survives a later
            // success.
            o.Result = s == null ? "-1" : o.Result ?? "0";
            o.Message = s == null ? DbHelper.DbError : o.Message;
            // On failure the caller still gets "0" counts, so it can fill its fields without null
            // checks.
            return s ?? new[] { "0", "0" };
        }

        /// <summary>
        /// Every row gets the same item_class and is inserted into the named table. The result is
        /// true when ExecuteBatch returns zero or more, and the fallback is false.
        /// </summary>
        private static bool CardDrugs(string table, string itemClass, IEnumerable<DrugInfo> drugs, [CallerMemberName] string name = "")
        {
            return DbHelper.Try(() => DbHelper.ExecuteBatch("INSERT INTO " + table + " (item_class, drug_code, drug_name, initials, spec, price, unit) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)", drugs.Select(d => new object[] { itemClass, d.DrugCode, d.DrugName, d.Initials, d.Spec, d.Price, d.Unit })) >= 0, false, name);
        }

        /// <summary>
        /// card_time defaults to the current time when strTime does not parse. An empty fee is
        /// stored as NULL rather than failing the numeric cast.
        /// </summary>
        public void RecordCard(string serial, string terminalCode, string bankTerminalNo, string patientName, string patientNO, string cardTypeID, string idCardNO, string cardNO, string telephone, string strTime, string status, string fee, string operatorNo, string bankCardNO, string nation, string job, string sex, string address)
        {
            DbHelper.Try(() => DbHelper.Execute("INSERT INTO card_record (serial, terminal_code, bank_terminal_no, patient_name, patient_no, card_type_id, idcard_no, card_no, telephone, card_time, status, fee, operator_no, bank_card_no, nation, job, sex, address) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, coalesce(@p9::timestamp, localtimestamp), @p10, NULLIF(@p11, '')::numeric, @p12, @p13, @p14, @p15, @p16, @p17)",
                serial, terminalCode, bankTerminalNo, patientName, patientNO, cardTypeID, idCardNO, cardNO, telephone, CardTime(strTime), status, fee, operatorNo, bankCardNO, nation, job, sex, address), -1);
        }

        /// <summary>
        /// Matches every card_record row with this bank terminal and bank card number, not a single
        /// serial.
        /// </summary>
        public void UpDateCardNoInfoStatus(string bankTerminalNo, string bankNO, string status)
        {
            DbHelper.Try(() => DbHelper.Execute("UPDATE card_record SET status = @p2 WHERE bank_terminal_no = @p0 AND bank_card_no = @p1", bankTerminalNo, bankNO, status), -1);
        }

        public void UpdateCardCount(string terminalNo, int count)
        {
            // Adds to the running total, with NULL counted as 0. For example, NULL plus 3 gives 3,
            // then plus 2 gives 5. A negative count lowers it.
            DbHelper.Try(() => DbHelper.Execute("UPDATE terminal SET discarded_cards = coalesce(discarded_cards, 0) + @p1 WHERE terminal_code = @p0", terminalNo, count), -1);
        }

        public int RecordPersonDirecInfo(string terminalid, string id, string name, string status, string telNo, string picBase64, string mCardNo, string secrityNo)
        {
            // Short form that leaves open_id, card_type_id and ext_data NULL.
            return RecordPersonDirecInfo(terminalid, id, name, status, telNo, picBase64, mCardNo, secrityNo, null, null, null);
        }

        public int RecordPersonDirecInfo(string terminalid, string id, string name, string status, string telNo, string picBase64, string mCardNo, string secrityNo, string openId, string cardTypeID, string extData)
        {
            // Plain insert with no uniqueness check, so calling it twice creates two bindings.
            return DbHelper.Try(() => DbHelper.Execute("INSERT INTO person_direc_info (terminal_id, id_card_no, name, status, tel_no, pic_base64, m_card_no, security_no, open_id, card_type_id, ext_data) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10)",
                terminalid, id, name, status, telNo, picBase64, mCardNo, secrityNo, openId, cardTypeID, extData), -1);
        }

        public int UpdatePersonDirecInfo(string terminalid, string id, string name, string status, string telNo, string picBase64, string mCardNo, string secrityNo, string openId, string cardTypeID, string extData)
        {
            // A row is found by id card, medical card and open_id together, which cannot change
            // here. Because this uses SQL equality, a NULL openId matches no row and 0 rows are
            // updated.
            return DbHelper.Try(() => DbHelper.Execute("UPDATE person_direc_info SET terminal_id = @p0, name = @p2, status = @p3, tel_no = @p4, pic_base64 = @p5, security_no = @p7, card_type_id = @p9, ext_data = @p10 WHERE id_card_no = @p1 AND m_card_no = @p6 AND open_id = @p8",
                terminalid, id, name, status, telNo, picBase64, mCardNo, secrityNo, openId, cardTypeID, extData), -1);
        }

        public int RemovePersonDirecInfo(string id, string mCardNo, string openId)
        {
            // Uses the same three-column key as UpdatePersonDirecInfo.
            return DbHelper.Try(() => DbHelper.Execute("DELETE FROM person_direc_info WHERE id_card_no = @p0 AND m_card_no = @p1 AND open_id = @p2", id, mCardNo, openId), -1);
        }

        /// <summary>openId 的绑卡，idcard 为空时不按身份证筛选</summary>
        public List<OnlineBindCardInfoOutput> QueryCardInfoFromOpenid(string openId, string idcard)
        {
            // is_default DESC puts the default binding ('1') before '0', and older bindings come
            // first among equals.
            return DbHelper.Try(() => DbHelper.List<OnlineBindCardInfoOutput>("SELECT id_card_no AS IdCardNo, name AS Name, tel_no AS TelNo, m_card_no AS CardNo, card_type_id AS CardTypeID, is_default AS IsDefault, ext_data AS ExtData FROM person_direc_info WHERE open_id = @p0 AND coalesce(@p1::text, '') IN ('', id_card_no) ORDER BY is_default DESC, created", openId, idcard), new List<OnlineBindCardInfoOutput>());
        }

        /// <summary>该绑定设为默认，openId 的其他绑定设为非默认；绑定不存在时不改动</summary>
        public int SetCardInfoToDefalut(string id, string cardno, string openId)
        {
            // A single UPDATE sets the chosen pair to '1' and every other binding of this openId
            // to '0'. For example, with bindings A (default) and B, choosing B turns A to '0' and
            // B to '1'. If the pair is not bound, EXISTS is false and nothing changes.
            return DbHelper.Try(() => DbHelper.Execute("UPDATE person_direc_info SET is_default = CASE WHEN id_card_no = @p0 AND m_card_no = @p1 THEN '1' ELSE '0' END WHERE open_id = @p2 AND EXISTS (SELECT 1 FROM person_direc_info WHERE open_id = @p2 AND id_card_no = @p0 AND m_card_no = @p1)", id, cardno, openId), -1);
        }

        public GetPersonfileInfoOut GetPersonPicBase64ByIdCardNo(string id)
        {
            // Takes the newest row for the id card. When there is no row or Try yields null, an
            // empty object is returned instead of null.
            return DbHelper.Try(() => DbHelper.List<GetPersonfileInfoOut>("SELECT id_card_no AS IdCardNo, name AS Name, tel_no AS TelNo, pic_base64 AS PicBase64 FROM person_direc_info WHERE id_card_no = @p0 ORDER BY created DESC LIMIT 1", id).FirstOrDefault(), null) ?? new GetPersonfileInfoOut();
        }

        public List<GetPersonfileInfoOut> GetPersonIdByTel(string telNo)
        {
            // DISTINCT ON with created DESC keeps the newest row per id card, so each person
            // appears once even if several rows share the phone number.
            return DbHelper.Try(() => DbHelper.List<GetPersonfileInfoOut>("SELECT DISTINCT ON (id_card_no) id_card_no AS IdCardNo, name AS Name, tel_no AS TelNo FROM person_direc_info WHERE tel_no = @p0 ORDER BY id_card_no, created DESC", telNo), new List<GetPersonfileInfoOut>());
        }

        public List<string> GetPersonOpenidByIdCardNo(string id)
        {
            // open_id <> '' drops empty values, and NULL ones too because the comparison yields
            // NULL.
            return DbHelper.Try(() => DbHelper.Query("SELECT DISTINCT open_id FROM person_direc_info WHERE id_card_no = @p0 AND open_id <> ''", id).Rows.Cast<DataRow>().Select(r => (string)r[0]).ToList(), new List<string>());
        }

        public List<QueryAccompanyCardOutput> QueryRecordAccompanyCardInfo(string inPatientID)
        {
            // Returns all passes for the admission, oldest first. There is no filter on state.
            return DbHelper.Try(() => DbHelper.List<QueryAccompanyCardOutput>("SELECT patient_name AS PatientName, in_patient_id AS InPatientID, ward AS Ward, bed_no AS BedNo, person_name AS AccompanyingPersonName, person_tel AS AccompanyingPersonTel, person_idcard_no AS AccompanyingPersonIDCardNO, relationship AS RelationshipWithPatient, person_address AS AccompanyingPersonAddress, person_detail_address AS AccompanyingPersonDetailAddress, hat_free_photo AS HatFreePhoto, idcard_image AS IDCardImage, nucleic_acid_report_image AS NucleicAcidReportImage, state AS State FROM accompany_card WHERE in_patient_id = @p0 ORDER BY created", inPatientID), new List<QueryAccompanyCardOutput>());
        }

        public int RecordAccompanyCardInfo(string patientName, string inPatientID, string ward, string bedNo, string personName, string personTel, string personIDCardNO, string relationship, string personAddress, string personDetailAddress, string hatFreePhoto, string idCardImage, string nucleicAcidReportImage, string state, string remark)
        {
            // Plain insert. Later updates locate the row by the four CardAccKey columns, so
            // duplicates on those columns are all changed together.
            return DbHelper.Try(() => DbHelper.Execute("INSERT INTO accompany_card (patient_name, in_patient_id, ward, bed_no, person_name, person_tel, person_idcard_no, relationship, person_address, person_detail_address, hat_free_photo, idcard_image, nucleic_acid_report_image, state, remark) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14)",
                patientName, inPatientID, ward, bedNo, personName, personTel, personIDCardNO, relationship, personAddress, personDetailAddress, hatFreePhoto, idCardImage, nucleicAcidReportImage, state, remark), -1);
        }

        public int ChangeStateOfAccompanyCardInfo(string patientName, string inPatientID, string ward, string bedNo, string state)
        {
            // state is @p4 because CardAccKey takes @p0–@p3.
            return DbHelper.Try(() => DbHelper.Execute("UPDATE accompany_card SET state = @p4" + CardAccKey, patientName, inPatientID, ward, bedNo, state), -1);
        }

        public int UpdateAccompanyCardInfo(string patientName, string inPatientID, string ward, string bedNo, string personName, string personTel, string personIDCardNO, string relationship, string personAddress, string personDetailAddress, string hatFreePhoto, string idCardImage, string nucleicAcidReportImage, string remark)
        {
            // Changes every detail except state, which only ChangeStateOfAccompanyCardInfo sets.
            // Fields start at @p4 to leave @p0–@p3 for CardAccKey.
            return DbHelper.Try(() => DbHelper.Execute("UPDATE accompany_card SET person_name = @p4, person_tel = @p5, person_idcard_no = @p6, relationship = @p7, person_address = @p8, person_detail_address = @p9, hat_free_photo = @p10, idcard_image = @p11, nucleic_acid_report_image = @p12, remark = @p13" + CardAccKey,
                patientName, inPatientID, ward, bedNo, personName, personTel, personIDCardNO, relationship, personAddress, personDetailAddress, hatFreePhoto, idCardImage, nucleicAcidReportImage, remark), -1);
        }

        public void LogUpdateBillData(string input, string output, string ip, string id)
        {
            // The id is the last argument but binds as @p3. Logging the same id again overwrites
            // the payload and resets success to '0', which puts it back in the retry list.
            DbHelper.Try(() => DbHelper.Execute("INSERT INTO his_bill_sync_log (id, input, output, ip) VALUES (@p3, @p0, @p1, @p2) ON CONFLICT (id) DO UPDATE SET input = @p0, output = @p1, ip = @p2, success = '0'", input, output, ip, id), -1);
        }

        public void UpdateLogHisBillDataSuccess(string id)
        {
            // Once success is '1', QueryBillsUnSucess no longer returns the entry.
            DbHelper.Try(() => DbHelper.Execute("UPDATE his_bill_sync_log SET success = '1' WHERE id = @p0", id), -1);
        }

        public List<BillsInfo> QueryBillsUnSucess()
        {
            // Returns entries still marked '0', oldest first, for resending.
            return DbHelper.Try(() => DbHelper.List<BillsInfo>("SELECT id AS Id, input AS Input, output AS Output, ip AS Ip FROM his_bill_sync_log WHERE success = '0' ORDER BY created"), new List<BillsInfo>());
        }

        public int RemoveBillOfHis(string startTime, string endTime)
        {
            // BETWEEN includes both ends. The strings are cast inside the statement, so text
            // PostgreSQL cannot read as a timestamp makes the whole DELETE fail.
            return DbHelper.Try(() => DbHelper.Execute("DELETE FROM his_bill WHERE trade_time BETWEEN @p0::timestamp AND @p1::timestamp", startTime, endTime), -1);
        }

        /// <summary>插入 HIS 账单，读列 TradeNo, TradeTime, Amount, PayMode, PatientID；返回插入行数，失败 -1</summary>
        public int UploadBills(DataTable input)
        {
            // Reads each DataRow by column name, in row order. A missing column makes the DataRow
            // indexer throw. TradeTime and Amount are cast in SQL, so their values must be
            // convertible text or compatible types.
            return DbHelper.Try(() => DbHelper.ExecuteBatch("INSERT INTO his_bill (trade_no, trade_time, amount, pay_mode, patient_id) VALUES (@p0, @p1::timestamp, @p2::numeric, @p3, @p4)",
                input.Rows.Cast<DataRow>().Select(r => new[] { r["TradeNo"], r["TradeTime"], r["Amount"], r["PayMode"], r["PatientID"] })), -1);
        }

        public void StartOperation(string operation, string serial, string terminal, string userID, string patient, string idcard, string card, string cardType, string patientID, string amount, string medFund, string medAccount, string hosAccount, string receipt, string registerNo, string status, string tranFlow, string balance, string dtBegin, string day, string cityCardNo)
        {
            // Empty money fields become NULL numerics. begin_time falls back to the current time
            // when dtBegin does not parse. The row counts in the CardSum reports only after
            // EndOperation sets end_time for the same serial.
            DbHelper.Try(() => DbHelper.Execute("INSERT INTO operation_log (operation, serial, terminal_code, user_id, patient, idcard, card, card_type, patient_id, amount, med_fund, med_account, hos_account, receipt, register_no, status, tran_flow, balance, begin_time, day, city_card_no) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, NULLIF(@p9, '')::numeric, NULLIF(@p10, '')::numeric, NULLIF(@p11, '')::numeric, NULLIF(@p12, '')::numeric, @p13, @p14, @p15, @p16, NULLIF(@p17, '')::numeric, coalesce(@p18::timestamp, localtimestamp), @p19, @p20)",
                operation, serial, terminal, userID, patient, idcard, card, cardType, patientID, amount, medFund, medAccount, hosAccount, receipt, registerNo, status, tranFlow, balance, CardTime(dtBegin), day, cityCardNo), -1);
        }

        public void EndOperation(string serial, string receipt, string registerNo = "")
        {
            // Sets end_time, which makes the operation a finished one for CardSum. An empty
            // registerNo keeps the stored register_no.
            DbHelper.Try(() => DbHelper.Execute("UPDATE operation_log SET receipt = @p1, register_no = coalesce(NULLIF(@p2, ''), register_no), end_time = localtimestamp WHERE serial = @p0", serial, receipt, registerNo), -1);
        }

        /// <summary>住院预交金，操作名“住院预交金”，住院流水号记在 register_no</summary>
        public void StartInHospitalDeposit(string serial, string terminal, string inHospitalFlow, string inHospitalNo, string idcard, string patientName, string posTransNo, string amount, string payMode, string payBank, string cashCount)
        {
            // The in-hospital flow goes into register_no and the in-hospital number into
            // patient_id. An empty cashCount becomes NULL, which the report filters treat as
            // non-cash.
            DbHelper.Try(() => DbHelper.Execute("INSERT INTO operation_log (operation, serial, terminal_code, register_no, patient_id, idcard, patient, pos_trans_no, amount, pay_mode, pay_bank, cash_count) VALUES ('住院预交金', @p0, @p1, @p2, @p3, @p4, @p5, @p6, NULLIF(@p7, '')::numeric, @p8, @p9, NULLIF(@p10, '')::int)",
                serial, terminal, inHospitalFlow, inHospitalNo, idcard, patientName, posTransNo, amount, payMode, payBank, cashCount), -1);
        }

        public void EndInHospitalDeposit(string serial, string tranFlow, string inBalance)
        {
            // Closes the deposit found by serial and stamps end_time. An empty balance is stored
            // as NULL.
            DbHelper.Try(() => DbHelper.Execute("UPDATE operation_log SET tran_flow = @p1, balance = NULLIF(@p2, '')::numeric, end_time = localtimestamp WHERE serial = @p0", serial, tranFlow, inBalance), -1);
        }

        /// <summary>门诊预交金，银行卡号记在 pay_bank</summary>
        public void StartDeposit(string serial, string operation, string terminalCode, string patient, string card, DoPrepayIn payment, string idcard, string cardType, string patientid, string status, string datetime)
        {
            // The DoPrepayIn fields are stored as follows: BankCardNo goes to pay_bank and
            // PosTransNo to pos_trans_no. A non-empty PosTransNo is what GetCardDepositNote counts
            // as a card payment. A positive CashCount is what marks a cash payment.
            DbHelper.Try(() => DbHelper.Execute("INSERT INTO operation_log (serial, operation, terminal_code, patient, card, idcard, card_type, patient_id, status, begin_time, amount, pay_mode, pay_bank, pos_trans_no, cash_count) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, coalesce(@p9::timestamp, localtimestamp), NULLIF(@p10, '')::numeric, @p11, @p12, @p13, NULLIF(@p14, '')::int)",
                serial, operation, terminalCode, patient, card, idcard, cardType, patientid, status, CardTime(datetime), payment.Amount, payment.PayMode, payment.BankCardNo, payment.PosTransNo, payment.CashCount), -1);
        }

        public void EndDeposit(string serial, string status, string tranFlow, string patientID, string payMode, string amount)
        {
            // An empty patientID, payMode or amount keeps the value written by StartDeposit.
            // status and tranFlow are always overwritten.
            DbHelper.Try(() => DbHelper.Execute("UPDATE operation_log SET status = @p1, tran_flow = @p2, patient_id = coalesce(NULLIF(@p3, ''), patient_id), pay_mode = coalesce(NULLIF(@p4, ''), pay_mode), amount = coalesce(NULLIF(@p5, '')::numeric, amount), end_time = localtimestamp WHERE serial = @p0",
                serial, status, tranFlow, patientID, payMode, amount), -1);
        }

        /// <summary>经办人（role 'operator'，且被分配到终端）</summary>
        public bool VerifyOperator(string operater, ref string operatorName)
        {
            // Returns a row only when the number has role 'operator' and at least one
            // operator_right row. coalesce turns a NULL name into '', so that operator still
            // passes with an empty name.
            string name = DbHelper.Try(() => (string)DbHelper.Scalar("SELECT coalesce(name, '') FROM operator o WHERE number = @p0 AND role = 'operator' AND EXISTS (SELECT 1 FROM operator_right r WHERE r.number = o.number)", operater), null);
            // operatorName is changed only on success. On failure the caller's value stays as it
            // was.
            operatorName = name ?? operatorName;
            return name != null;
        }

        /// <summary>终端存在且未禁止发码</summary>
        public bool VerifyTerminal(string terminal)
        {
            // A NULL forbid_send counts as '0', so the terminal is allowed. The result is false
            // when there is no row or Try falls back.
            return DbHelper.Try(() => DbHelper.Scalar("SELECT 1 FROM terminal WHERE terminal_code = @p0 AND coalesce(forbid_send, '0') <> '1'", terminal) != null, false);
        }

        public int GetClearCount(string terminal)
        {
            // Number of note-box clears recorded for the terminal. -1 is the fallback.
            return DbHelper.Try(() => Convert.ToInt32(DbHelper.Scalar("SELECT count(*) FROM note_box_clear WHERE terminal_code = @p0", terminal)), -1);
        }

        /// <summary>记录清机，返回上次清机后现金交易（cash_count > 0）的笔数与金额</summary>
        public DoClearNoteBoxOut ClearNoteBox(string operater, string terminalCode, string operaterName, string datetime)
        {
            // l always yields one row because it is an aggregate with no GROUP BY. t is the
            // previous clear (NULL if none) and c is the given time or now. The LATERAL subquery
            // sums cash operations with begin_time in (t, c], whether or not they ended. For
            // example, with t at 10:00, c at 18:00 and cash rows at 09:00, 12:00 (100) and 17:00
            // (50), it stores and returns total 150 and count 2.
            return DbHelper.First<DoClearNoteBoxOut>("无记录", "WITH l AS (SELECT max(clear_time) t, coalesce(@p3::timestamp, localtimestamp) c FROM note_box_clear WHERE terminal_code = @p1) "
                + "INSERT INTO note_box_clear (terminal_code, operator_no, operator_name, clear_time, last_clear_time, total_amount, total_count) SELECT @p1, @p0, @p2, l.c, l.t, s.a, s.n FROM l, LATERAL "
                + "(SELECT coalesce(sum(amount), 0) a, count(*) n FROM operation_log WHERE terminal_code = @p1 AND cash_count > 0 AND begin_time > coalesce(l.t, '-infinity') AND begin_time <= l.c) s "
                + "RETURNING to_char(clear_time, " + CardFmt + ") AS ClearTime, to_char(last_clear_time, " + CardFmt + ") AS LastClearTime, total_amount::text AS TotalAmount, total_count::text AS TotalCount",
                new object[] { operater, terminalCode, operaterName, CardTime(datetime) });
        }

        public ResultBase GetLatestClearTime(string terminal)
        {
            // Without HAVING, a terminal with no clears would give one row with a NULL time.
            // HAVING makes that case return no row.
            return DbHelper.First<ResultBase>("无记录", "SELECT to_char(max(clear_time), " + CardFmt + ") AS ReturnValue FROM note_box_clear WHERE terminal_code = @p0 HAVING count(*) > 0", new object[] { terminal });
        }

        public GetPrepayClearRecordInfoOut GetClearRecord(string terminalCode)
        {
            // Returns the newest clear only.
            return DbHelper.First<GetPrepayClearRecordInfoOut>("无记录", "SELECT operator_name AS OperatorName, to_char(clear_time, " + CardFmt + ") AS ClearTime, total_amount::text AS TotalAmount FROM note_box_clear WHERE terminal_code = @p0 ORDER BY clear_time DESC LIMIT 1", new object[] { terminalCode });
        }

        /// <summary>清机工具上报的清机，成功 "0"</summary>
        public string UploadClear(UploadClearIn ip)
        {
            // The aggregate SELECT gives one row even for a first clear, with last_clear_time
            // NULL. An unknown operator number leaves operator_name NULL. total_count is not set
            // on this path. "0" is returned only when the value from Try is above zero.
            return DbHelper.Try(() => DbHelper.Execute("INSERT INTO note_box_clear (terminal_code, operator_no, operator_name, clear_time, last_clear_time, total_amount) SELECT @p0, @p1, (SELECT name FROM operator WHERE number = @p1), coalesce(@p2::timestamp, localtimestamp), max(clear_time), NULLIF(@p3, '')::numeric FROM note_box_clear WHERE terminal_code = @p0",
                ip.TerminalCode, ip.OperatorNo, CardTime(ip.ClearTime), ip.Amount), -1) > 0 ? "0" : "-1";
        }

        public GetCreateCardRecordInfoOut GetRecordsCards(string tid, string datetime)
        {
            // Counts card issues on the day of datetime, with no completion filter, unlike
            // CardSum. A NULL fee sum becomes 0.
            return DbHelper.First<GetCreateCardRecordInfoOut>("无记录", "SELECT count(*)::text AS CardCount, coalesce(sum(fee), 0)::text AS FeeAmount FROM card_record WHERE terminal_code = @p0 AND card_time::date = @p1::date", new object[] { tid, CardTime(datetime) });
        }

        public GetPayRecordInfoOut GetRecordsRegists(string tid, string datetime)
        {
            var o = new GetPayRecordInfoOut();
            // Both totals write into the same o, so if either query fails, Result ends as "-1".
            string[] r = CardSum(o, "operation IN ('挂号', '预约挂号')", tid, datetime), p = CardSum(o, "operation = '缴费'", tid, datetime);
            o.RegisterCount = r[0];
            o.RegisterAmount = r[1];
            o.PayCount = p[0];
            o.PayAmount = p[1];
            return o;
        }

        /// <summary>门诊预交金现金</summary>
        public GetPrepayRecordInfoOut GetDepositNote(string tid, string datetime)
        {
            var o = new GetPrepayRecordInfoOut();
            // Starts the deposit summary. GetCardDepositNote and GetHosDepositNote take this
            // object and fill more fields, and a failure in any of them leaves Result at "-1".
            // Rows with NULL cash_count are excluded.
            string[] s = CardSum(o, "operation <> '住院预交金' AND cash_count > 0", tid, datetime);
            o.NoteCount = s[0];
            o.NoteAmount = s[1];
            return o;
        }

        /// <summary>门诊预交金银行卡（有 POS 流水）</summary>
        public GetPrepayRecordInfoOut GetCardDepositNote(GetPrepayRecordInfoOut output, string tid, string datetime)
        {
            // pos_trans_no <> '' excludes both empty and NULL, so only rows with a POS flow count.
            string[] s = CardSum(output, "operation <> '住院预交金' AND pos_trans_no <> ''", tid, datetime);
            output.CardCount = s[0];
            output.CardAmount = s[1];
            return output;
        }

        /// <summary>住院预交金现金</summary>
        public GetPrepayRecordInfoOut GetHosDepositNote(GetPrepayRecordInfoOut output, string tid, string datetime)
        {
            // Same cash test as GetDepositNote, limited to in-hospital deposits.
            string[] s = CardSum(output, "operation = '住院预交金' AND cash_count > 0", tid, datetime);
            output.HosCount = s[0];
            output.HosAmount = s[1];
            return output;
        }

        /// <summary>门诊预交金其他渠道（非现金、无 POS 流水）</summary>
        public GetBankPayRecordInfoOut GetDepositBank(string tid, string datetime)
        {
            var o = new GetBankPayRecordInfoOut();
            // A NULL or empty pay_mode is excluded. coalesce treats a missing cash_count or POS
            // flow as none, so these rows do not overlap the cash or card totals.
            string[] s = CardSum(o, "operation <> '住院预交金' AND pay_mode <> '' AND coalesce(cash_count, 0) = 0 AND coalesce(pos_trans_no, '') = ''", tid, datetime);
            o.BankCount = s[0];
            o.BankAmount = s[1];
            return o;
        }

        /// <summary>住院预交金非现金</summary>
        public GetBankPayRecordInfoOut GetHosDepositBank(GetBankPayRecordInfoOut output, string tid, string datetime)
        {
            // coalesce counts rows with a NULL cash_count here, the complement of
            // GetHosDepositNote.
            string[] s = CardSum(output, "operation = '住院预交金' AND coalesce(cash_count, 0) = 0", tid, datetime);
            output.HosBankCount = s[0];
            output.HosBankAmount = s[1];
            return output;
        }

        public int HealthCardOperation(string terminalCode, string operatorID, string cardno, string operationType)
        {
            // Appends one operation. operation_time is not supplied, so the column's own value
            // applies.
            return DbHelper.Try(() => DbHelper.Execute("INSERT INTO health_card_operation (terminal_code, operator_id, card_no, operation_type) VALUES (@p0, @p1, @p2, @p3)", terminalCode, operatorID, cardno, operationType), -1);
        }

        public BaseList<HealthCardProcessInfoOut> HealthCardGetProcessRecord(string terminalCode, string beginTime, string endTime)
        {
            // The arguments follow CardTimeRange's @p0–@p2 order. An unparseable beginTime or
            // endTime becomes NULL and leaves that side of the range open instead of failing.
            return DbHelper.ResultList<HealthCardProcessInfoOut>(DbHelper.Main, "SELECT terminal_code AS TerminalCode, operation_type AS OperationType, count(*)::text AS Count FROM health_card_operation WHERE " + CardTimeRange + " GROUP BY 1, 2 ORDER BY 1, 2",
                new object[] { terminalCode, CardTime(beginTime), CardTime(endTime) });
        }

        public BaseList<HealthCardOperationInfoOut> HealthCardGetOperationRecord(string terminalCode, string beginTime, string endTime, string operationType)
        {
            // An empty or null operationType (@p3) returns all types, using the same test as the
            // terminal filter.
            return DbHelper.ResultList<HealthCardOperationInfoOut>(DbHelper.Main, "SELECT terminal_code AS TerminalCode, operator_id AS OperatorID, card_no AS CardNo, operation_type AS OperationType, to_char(operation_time, " + CardFmt + ") AS OperationTime FROM health_card_operation WHERE " + CardTimeRange + " AND coalesce(@p3::text, '') IN ('', operation_type) ORDER BY operation_time",
                new object[] { terminalCode, CardTime(beginTime), CardTime(endTime), operationType });
        }

        /// <summary>记录清机，返回上次清机后的操作笔数</summary>
        public HealthCardClearInfoOut HealthCardGetClearInfo(string terminalCode, string operatorid)
        {
            // Works like ClearNoteBox, but it always uses the current time and counts every
            // operation after the previous clear with no upper limit. On a first clear it counts
            // all operations and LastClearTime is NULL.
            return DbHelper.First<HealthCardClearInfoOut>("无记录", "WITH l AS (SELECT max(clear_time) t FROM health_card_clear WHERE terminal_code = @p0) INSERT INTO health_card_clear (terminal_code, operator_id, clear_time, last_clear_time, card_count) "
                + "SELECT @p0, @p1, localtimestamp, t, (SELECT count(*) FROM health_card_operation WHERE terminal_code = @p0 AND operation_time > coalesce(l.t, '-infinity')) FROM l "
                + "RETURNING card_count::text AS CardCount, to_char(last_clear_time, " + CardFmt + ") AS LastClearTime", new object[] { terminalCode, operatorid });
        }

        /// <summary>发送失败（status 不为 "0"）的发卡，第 StartNumber 到 EndNumber 行，ReturnValue 为总数</summary>
        public BaseList<HealthCardInfoOut> GetFailCardInfoList(string terminalBankNo, string beginTime, string endTime, CommonPageInfo pageInfo)
        {
            // A NULL status counts as failed through coalesce. Time bounds that do not parse are
            // left open.
            const string from = " FROM card_record WHERE bank_terminal_no = @p0 AND coalesce(status, '') <> '0' AND card_time BETWEEN coalesce(@p1::timestamp, '-infinity') AND coalesce(@p2::timestamp, 'infinity')";
            // StartNumber and EndNumber are 1-based and inclusive. For example, 11 and 20 give
            // OFFSET 10 and LIMIT 10.
            object[] args = { terminalBankNo, CardTime(beginTime), CardTime(endTime), pageInfo.StartNumber - 1, pageInfo.EndNumber - pageInfo.StartNumber + 1 };
            var o = DbHelper.ResultList<HealthCardInfoOut>(DbHelper.Main, "SELECT card_no AS CardNo, idcard_no AS IdCardNo, patient_name AS Name, to_char(card_time, " + CardFmt + ") AS SendTime" + from + " ORDER BY card_time, card_no OFFSET @p3 LIMIT @p4", args);
            // The count query uses only @p0–@p2, so only the first three arguments are passed.
            // count is cast to text so the result reads as a string, and ReturnValue is null on
            // failure.
            o.ReturnValue = DbHelper.Try(() => DbHelper.Scalar("SELECT count(*)::text" + from, args.Take(3).ToArray()) as string, null);
            return o;
        }

        /// <summary>终端上未上传（status '0'）的人员</summary>
        public BaseList<QueryNoUpLoadPersonIDOut> QueryNoUpLoadPersonID(string terminalID)
        {
            // DISTINCT collapses repeated bindings of the same person on this terminal.
            return DbHelper.ResultList<QueryNoUpLoadPersonIDOut>(DbHelper.Main, "SELECT DISTINCT id_card_no AS IdCardNo, name AS Name FROM person_direc_info WHERE terminal_id = @p0 AND status = '0'", new object[] { terminalID });
        }

        public void UpDatePersonInfoStatus(string terminalID, List<string> idNoList)
        {
            // Sends the list as an array for ANY. An empty list updates nothing. Afterwards these
            // people drop out of QueryNoUpLoadPersonID.
            DbHelper.Try(() => DbHelper.Execute("UPDATE person_direc_info SET status = '1' WHERE terminal_id = @p0 AND id_card_no = ANY(@p1)", terminalID, idNoList.ToArray()), -1);
        }

        public ResultBase AddHealthCardsAuthority(string tid, string id, string name, string message)
        {
            // Upserts on terminal and id card. The conflict branch changes only name and message
            // and leaves created as it was, so the reported authorisation time stays that of the
            // first insert.
            int n = DbHelper.Try(() => DbHelper.Execute("INSERT INTO health_card_authority (terminal_code, id_card_no, name, message) VALUES (@p0, @p1, @p2, @p3) ON CONFLICT (terminal_code, id_card_no) DO UPDATE SET name = @p2, message = @p3", tid, id, name, message), -1);
            // Success means at least one row was written. On failure Message carries
            // DbHelper.DbError.
            return new ResultBase { Result = n > 0 ? "0" : "-1", Message = n > 0 ? "" : DbHelper.DbError };
        }

        /// <summary>有授权时 Result "0"，Message 为授权时的说明，ReturnValue 为授权时间</summary>
        public ResultBase GetHealthCardsAuthorityStatus(string tid, string id, string name, string message)
        {
            // Only tid and id select the row.
            return DbHelper.First<ResultBase>("无记录", "SELECT message AS Message, to_char(created, " + CardFmt + ") AS ReturnValue FROM health_card_authority WHERE terminal_code = @p0 AND id_card_no = @p1", new object[] { tid, id });
        }

        public bool DeleteInfo_DrugTable_HZ(string itemClass)
        {
            // Deleting zero rows still returns true. Call it before the matching insert to replace
            // one item_class.
            return DbHelper.Try(() => DbHelper.Execute("DELETE FROM info_drugtable_hz WHERE item_class = @p0", itemClass) >= 0, false);
        }

        public bool InsertDataToInfo_DrugTable_HZ(string itemClass, BaseArrayList baseArrayList)
        {
            // Cast throws if any list element is not a DrugInfo. The elements are read lazily
            // inside the batch.
            return CardDrugs("info_drugtable_hz", itemClass, baseArrayList.list.Cast<DrugInfo>());
        }

        public bool DeleteInfo_DrugTable(string itemClass)
        {
            // Same as the _HZ delete, on the other drug table.
            return DbHelper.Try(() => DbHelper.Execute("DELETE FROM info_drugtable WHERE item_class = @p0", itemClass) >= 0, false);
        }

        public bool InsertDataToInfo_DrugTable(string itemClass, BaseList<DrugInfo> baseList)
        {
            // Companion to DeleteInfo_DrugTable. All rows get the given itemClass.
            return CardDrugs("info_drugtable", itemClass, baseList.list);
        }
    }
}
