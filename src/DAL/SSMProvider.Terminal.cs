/*
 * Serves self-service terminals from PostgreSQL as part of the SSMProvider class. It registers
 * terminals by MAC and issues their codes and keys, checks operator passwords and per-terminal
 * rights, and produces serial numbers. It also reads hospital, doctor, department, drug, ward and
 * print records. Each public method runs one parameterised SQL statement through DbHelper, with
 * @p0, @p1 and so on bound by position from the argument array. Methods returning ResultBase or a
 * row type hand DbHelper a message text or null alongside the query; the rest go through
 * DbHelper.Try with an alternative value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using MedicalManage.Interface.Query.Terminal.Base;
using MedicalManage.Interface.Query.Terminal.Perscription;
using MedicalManage.Interface.Query.Terminal.Reg;
using MedicalManage.Interface.Query.Terminal.System;

namespace MedicalManage.Interface.DAL.GALNOVIK
{
    /// <summary>
    /// 数据访问层
    /// </summary>
    public partial class SSMProvider
    {
        /// <summary>
        /// Ends with "WHERE " so each caller appends only its condition, and the list and
        /// single-doctor queries return the same columns under aliases that match the DoctorInfo
        /// property names.
        /// </summary>
        private const string DoctorSql = "SELECT doctor_code AS DoctorCode, doctor_name AS DoctorName, dept_code AS DepartmentCode, doctor_level AS DoctorLevel, introduction AS Introduction FROM hos_doctor WHERE ";
        /// <summary>
        /// Has no WHERE of its own, so GetDepartmentInfo adds " WHERE ..." itself while
        /// GetDepartmentsList appends only the ORDER BY.
        /// </summary>
        private const string HosDeptSql = "SELECT dept_code AS DepartmentCode, dept_name AS DepartmentName, address AS DepartmentAddress FROM hos_department";
        /// <summary>
        /// Starts at FROM so it can follow either a column list in GetDrugList or count(*) in
        /// GetDrugNum, which keeps a page and its total on the same filter. COALESCE turns a null
        /// prefix into '', and every string starts with '', so a null or empty initials argument
        /// matches all drugs of the class. A drug whose initials are null matches only that empty
        /// prefix.
        /// </summary>
        private const string DrugWhere = " FROM info_drugtable WHERE item_class = @p0 AND starts_with(COALESCE(initials, ''), COALESCE(@p1, ''))";

        /// <summary>按终端 MAC 取终端编码和密钥</summary>
        public GetKeyByCodeOutput GetKeyByCode(string terminalMAC, string terminalType, string address)
        {
            // "终端未注册" is the message text handed to DbHelper with the query. A MAC registered
            // through AutoAddTerminal always has both the code and the key column set.
            return DbHelper.First<GetKeyByCodeOutput>("终端未注册", "SELECT terminal_code AS TerminalCode, terminal_key AS Key FROM terminal WHERE terminal_mac = @p0", new object[] { terminalMAC });
        }

        /// <summary>按 MAC 登记终端（已登记则更新类型和地址），ReturnValue 为终端编码</summary>
        public ResultBase AutoAddTerminal(string terminalMAC, string terminalTypeCode, string terminalTypeId, string address)
        {
            // The INSERT ... SELECT produces no row when the MAC is empty, or null, since NULL <>
            // '' is not true; RETURNING then yields nothing and DbHelper gets the "MAC 为空" text. A
            // new MAC gets 'AT' plus the sequence value padded to six digits (value 7 gives
            // AT000007) and a 32-character md5 hex key. An existing MAC keeps its code and key,
            // has only type, type id and address overwritten, and still returns its code. nextval
            // is evaluated before the conflict is found, so codes can skip numbers.
            return DbHelper.FirstValue("MAC 为空", "INSERT INTO terminal (terminal_code, terminal_mac, terminal_key, terminal_type_code, terminal_type_id, address) "
                + "SELECT 'AT' || lpad(nextval('terminal_code_seq')::text, 6, '0'), @p0, md5(random()::text || clock_timestamp()), @p1, @p2, @p3 WHERE @p0 <> '' "
                + "ON CONFLICT (terminal_mac) DO UPDATE SET terminal_type_code = @p1, terminal_type_id = @p2, address = @p3 RETURNING terminal_code",
                new object[] { terminalMAC, terminalTypeCode, terminalTypeId, address });
        }

        /// <summary>流水号：日期 + 数据库序列（10 位）</summary>
        public ResultBase GenerateSN()
        {
            // Yields eight date digits from the database clock followed by the sequence value
            // left-padded to ten digits, so value 42 becomes YYYYMMDD0000000042. lpad cuts longer
            // values to ten characters, and the sequence does not restart with the date.
            return DbHelper.FirstValue(null, "SELECT to_char(now(), 'YYYYMMDD') || lpad(nextval('sn_seq')::text, 10, '0')", null);
        }

        /// <summary>每天从 1 开始的流水号：日期 + 当天计数（6 位），计数按天存于 sn_daily</summary>
        public ResultBase GenerateSN_EveryDay()
        {
            // The upsert inserts a count of 1 for the first call of a day and increments that
            // day's row on later calls, so the third call returns the date followed by 000003. The
            // conflict update locks the row, so concurrent callers get distinct counts. A count
            // past 999999 would be cut to six characters by lpad.
            return DbHelper.FirstValue(null, "INSERT INTO sn_daily VALUES (current_date, 1) ON CONFLICT (day) DO UPDATE SET num = sn_daily.num + 1 "
                + "RETURNING to_char(day, 'YYYYMMDD') || lpad(num::text, 6, '0')", null);
        }

        public BaseList<AdvertisementInfo> GetAdertisementInfoDB()
        {
            // Reads every ad_info row in id order from DbHelper.Main, the same source as the other
            // list queries.
            return DbHelper.ResultList<AdvertisementInfo>(DbHelper.Main, "SELECT title AS Title, content AS Content, url AS Url FROM ad_info ORDER BY id");
        }

        public ResultBase UpdateTerminalDeviceStatus(string terminalCode, string terminalStatus)
        {
            // Parameters bind in array order, so @p0 is the terminal code and @p1 the new status.
            // RETURNING gives a row only when a terminal matched, so an unknown code comes back
            // with no value and the "终端不存在" text.
            return DbHelper.FirstValue("终端不存在", "UPDATE terminal SET device_status = @p1 WHERE terminal_code = @p0 RETURNING terminal_code", new object[] { terminalCode, terminalStatus });
        }

        /// <summary>按 MAC 或终端编码查询终端</summary>
        public TerminalInfo GetTerminalInfoByCode(string terminalMAC)
        {
            // The single parameter is compared with both the MAC and the terminal code, so callers
            // may pass either value despite the parameter name.
            return DbHelper.First<TerminalInfo>("终端不存在", "SELECT terminal_code AS TerminalCode, terminal_mac AS TerminalMAC, terminal_type_code AS TerminalType, address AS Address, "
                + "version AS Version, institution_id AS InstitutionId, device_status AS DeviceStatus FROM terminal WHERE terminal_mac = @p0 OR terminal_code = @p0", new object[] { terminalMAC });
        }

        public string GetInstitutionIdFromTerminalCode(string terminalCode)
        {
            // Callers must be ready for null, the alternative value given to DbHelper.Try here.
            return DbHelper.Try(() => (string)DbHelper.Scalar("SELECT institution_id FROM terminal WHERE terminal_code = @p0", terminalCode), null);
        }

        public int UpdateTerminalVersion(string terminalno, string version)
        {
            // @p0 is the terminal number and @p1 the version. The Try alternative is -1, which no
            // row count can equal.
            return DbHelper.Try(() => DbHelper.Execute("UPDATE terminal SET version = @p1 WHERE terminal_code = @p0", terminalno, version), -1);
        }

        /// <summary>按密钥找终端编码</summary>
        public bool ParseKey(string key, ref string terminal)
        {
            // A null result means no terminal has this key, or else the Try alternative was used;
            // both count as not found.
            string code = DbHelper.Try(() => (string)DbHelper.Scalar("SELECT terminal_code FROM terminal WHERE terminal_key = @p0", key), null);
            if (code != null)
            {
                // The ref argument is overwritten only on a match, so on failure the caller's
                // value stays as it was.
                terminal = code;
            }
            return code != null;
        }

        public bool HasRight(string operater, string terminal)
        {
            // Same right check as CherkerHasRight except for the role: the operator must have role
            // 'operator' and an operator_right row for this terminal.
            return TerminalHasRight("operator", operater, terminal);
        }

        public bool CherkerHasRight(string operater, string terminalCode)
        {
            // Passes role 'checker'. CallerMemberName in TerminalHasRight records
            // "CherkerHasRight" as the method name handed to DbHelper.Try.
            return TerminalHasRight("checker", operater, terminalCode);
        }

        /// <summary>ReturnValue 为操作员姓名</summary>
        public ResultBase ValidateOperatorPassword(string number, string password)
        {
            // Number, password and role are matched together, so a correct password for a checker
            // or locker account fails here. ReturnValue takes the name from the single selected
            // column.
            return DbHelper.FirstValue("工号或密码错误", "SELECT name FROM operator WHERE number = @p0 AND password = @p1 AND role = 'operator'", new object[] { number, password });
        }

        public ResultBase ValidateCherkerPassword(string number, string password)
        {
            // Same check restricted to accounts with role 'checker'.
            return DbHelper.FirstValue("工号或密码错误", "SELECT name FROM operator WHERE number = @p0 AND password = @p1 AND role = 'checker'", new object[] { number, password });
        }

        public DoCheckPasswordOut GetLockerPassword(string number)
        {
            // Returns the stored password itself rather than checking one, and only for accounts
            // with role 'locker'.
            return DbHelper.First<DoCheckPasswordOut>("锁管理员不存在", "SELECT password AS Password FROM operator WHERE number = @p0 AND role = 'locker'", new object[] { number });
        }

        public ResultBase ChangeOperatorPassword(string number, string oldPassword, string newPassword)
        {
            // The old password is part of the WHERE clause, so a wrong one updates nothing.
            // RETURNING then gives no row and DbHelper gets the "工号或原密码错误" text. No role filter
            // applies.
            return DbHelper.FirstValue("工号或原密码错误", "UPDATE operator SET password = @p2 WHERE number = @p0 AND password = @p1 RETURNING number", new object[] { number, oldPassword, newPassword });
        }

        public ResultBase ChangeOperatorFinger(string number, string fingerBase64)
        {
            // Stores the Base64 fingerprint text as given. RETURNING gives a row only when the
            // number exists.
            return DbHelper.FirstValue("操作员不存在", "UPDATE operator SET finger = @p1 WHERE number = @p0 RETURNING number", new object[] { number, fingerBase64 });
        }

        /// <summary>操作员有补打权限且有终端 id 的权限；ReturnValue 为姓名</summary>
        public ResultBase VarifyOperatorPrintAuthority(string operNum, string id)
        {
            // Requires both print_authority '1' on the operator and an operator_right row for the
            // terminal id in @p1. Unlike the password checks, no role is required.
            return DbHelper.FirstValue("无补打权限", "SELECT o.name FROM operator o JOIN operator_right r ON r.number = o.number WHERE o.number = @p0 AND r.terminal_code = @p1 AND o.print_authority = '1'",
                new object[] { operNum, id });
        }

        public Dictionary<string, string> GetCheckersPhotos()
        {
            // Keys are operator numbers and values are photo text; see TerminalPhotos.
            return TerminalPhotos("checker");
        }

        public Dictionary<string, string> GetAdminsPhotos()
        {
            return TerminalPhotos("admin");
        }

        /// <summary>身份证号在日期范围内（按天，含两端）的交易</summary>
        public BaseList<ReprintSlip> GetReprintList(string idcard, string dtBegin, string dtEnd)
        {
            // Whole-day range: begin_time runs from midnight of @p1 up to, but not including,
            // midnight after @p2. Passing the same day D for both returns rows from D 00:00:00
            // through the end of D. Both strings must parse as dates for the ::date casts.
            return DbHelper.ResultList<ReprintSlip>(DbHelper.Main, "SELECT serial AS Serial, operation AS Operation, amount AS Amount, to_char(begin_time, 'YYYY-MM-DD HH24:MI:SS') AS BeginTime FROM operation_log "
                + "WHERE idcard = @p0 AND begin_time >= @p1::date AND begin_time < @p2::date + 1 ORDER BY begin_time", new object[] { idcard, dtBegin, dtEnd });
        }

        public ResultBase AddPrintResult(string patientID, string IDCard, string XMLList, string type)
        {
            // ReturnValue carries the new row's id. An INSERT ... VALUES with RETURNING yields
            // exactly one row when it succeeds, so no message text is passed.
            return DbHelper.FirstValue(null, "INSERT INTO print_result (patient_id, idcard, xml_list, type) VALUES (@p0, @p1, @p2, @p3) RETURNING id", new object[] { patientID, IDCard, XMLList, type });
        }

        public BaseList<PrintResultItem> GetPrintResultList(string patientID, string IDCard)
        {
            // NULLIF turns an empty argument into NULL, and a comparison with NULL never matches.
            // Passing '' for one identifier therefore searches by the other alone, and both empty
            // returns nothing.
            return DbHelper.ResultList<PrintResultItem>(DbHelper.Main, "SELECT xml_list AS XMLList, type AS Type, to_char(print_time, 'YYYY-MM-DD HH24:MI:SS') AS PrintTime FROM print_result "
                + "WHERE patient_id = NULLIF(@p0, '') OR idcard = NULLIF(@p1, '') ORDER BY id", new object[] { patientID, IDCard });
        }

        public int LogPrintInfo(string idNo, string reportID, string type, string UserID, string pages)
        {
            // An empty pages value becomes NULL through NULLIF before the int cast; a non-numeric
            // value fails the cast.
            return DbHelper.Try(() => DbHelper.Execute("INSERT INTO print_log (idcard, report_id, type, user_id, pages) VALUES (@p0, @p1, @p2, @p3, NULLIF(@p4, '')::int)",
                idNo, reportID, type, UserID, pages), -1);
        }

        public ResultBase LogPrintConsumableInfo(string terminalCode, string status, string paper, string ink)
        {
            return DbHelper.FirstValue(null, "INSERT INTO print_consumable_log (terminal_code, status, paper, ink) VALUES (@p0, @p1, @p2, @p3) RETURNING id", new object[] { terminalCode, status, paper, ink });
        }

        public HospitalInfo GetHospitalDB()
        {
            // hos_info is read without filter or order, so with several rows the database decides
            // which comes first.
            return DbHelper.First<HospitalInfo>("无医院信息", "SELECT name AS HospitalName, address AS HospitalAddress, tel AS HospitalTel, introduction AS HospitalIntroduction FROM hos_info", null);
        }

        public BaseList<DoctorInfo> GetDoctorsList(string deptCode)
        {
            // Appends only the condition after DoctorSql's trailing WHERE.
            return DbHelper.ResultList<DoctorInfo>(DbHelper.Main, DoctorSql + "dept_code = @p0 ORDER BY doctor_code", new object[] { deptCode });
        }

        public DoctorInfo GetDoctorInfo(string doctorNo)
        {
            return DbHelper.First<DoctorInfo>("医生不存在", DoctorSql + "doctor_code = @p0", new object[] { doctorNo });
        }

        public BaseList<DepartmentInfo> GetDepartmentsList()
        {
            return DbHelper.ResultList<DepartmentInfo>(DbHelper.Main, HosDeptSql + " ORDER BY dept_code");
        }

        public DepartmentInfo GetDepartmentInfo(string departmentNo)
        {
            // The leading space matters because HosDeptSql ends at the table name.
            return DbHelper.First<DepartmentInfo>("科室不存在", HosDeptSql + " WHERE dept_code = @p0", new object[] { departmentNo });
        }

        /// <summary>按 drug_code 排序的第 startNumber 到 endNumber 行（从 1 开始，含两端）</summary>
        public BaseList<DrugInfo> GetDrugList(string type, string initials, int startNumber, int endNumber)
        {
            // Converts the 1-based inclusive range into OFFSET and LIMIT. Start 11 and end 20 give
            // OFFSET 10 and LIMIT 10, rows 11 to 20. A start below 1 counts as 1: start 0 and end
            // 5 give OFFSET 0 and LIMIT 5. An end before the start gives LIMIT 0, an empty page.
            return DbHelper.ResultList<DrugInfo>(DbHelper.Main, "SELECT item_class AS ItemClass, drug_code AS DrugCode, drug_name AS DrugName, initials AS Initials, spec AS Spec, price AS Price, unit AS Unit"
                + DrugWhere + " ORDER BY drug_code OFFSET @p2 LIMIT @p3", new object[] { type, initials, Math.Max(startNumber - 1, 0), Math.Max(endNumber - Math.Max(startNumber, 1) + 1, 0) });
        }

        /// <summary>ReturnValue 为 GetDrugList 同一条件的总行数</summary>
        public ResultBase GetDrugNum(string type, string initials)
        {
            // An aggregate without GROUP BY always yields one row, 0 when nothing matches, so null
            // is passed as the message text.
            return DbHelper.FirstValue(null, "SELECT count(*)" + DrugWhere, new object[] { type, initials });
        }

        public RoomInfo GetRoomInfoByTerminalCode(string terminalCode)
        {
            // A terminal not linked to any ns_room row gets the "终端无护士站" text.
            return DbHelper.First<RoomInfo>("终端无护士站", "SELECT room_code AS RoomCode, room_name AS RoomName FROM ns_room WHERE terminal_code = @p0", new object[] { terminalCode });
        }

        public List<BedInfo> GetBedInfoByRoomCode(string roomCode)
        {
            // An empty list is the alternative value given to DbHelper.Try, the same shape as a
            // room with no beds.
            return DbHelper.Try(() => DbHelper.List<BedInfo>("SELECT bed_id AS BedId, bed_name AS BedName, patient_name AS PatientName FROM ns_bed WHERE room_code = @p0 ORDER BY bed_id", roomCode), new List<BedInfo>());
        }

        public List<NurseInfo> GetNurseInfoByBed(string bedId)
        {
            return DbHelper.Try(() => DbHelper.List<NurseInfo>("SELECT nurse_code AS NurseCode, nurse_name AS NurseName FROM ns_bed_nurse WHERE bed_id = @p0 ORDER BY nurse_code", bedId), new List<NurseInfo>());
        }

        /// <summary>
        /// [CallerMemberName] fills method with the public caller's name, HasRight or
        /// CherkerHasRight, which goes on to DbHelper.Try. The result is true when the join returns
        /// a row for this operator, terminal and role, that is when the scalar is not null. false
        /// is the Try alternative.
        /// </summary>
        private static bool TerminalHasRight(string role, string number, string terminalCode, [CallerMemberName] string method = "")
        {
            return DbHelper.Try(() => DbHelper.Scalar("SELECT 1 FROM operator o JOIN operator_right r ON r.number = o.number WHERE o.number = @p0 AND r.terminal_code = @p1 AND o.role = @p2",
                number, terminalCode, role) != null, false, method);
        }

        /// <summary>某角色的 工号 → 照片</summary>
        private static Dictionary<string, string> TerminalPhotos(string role, [CallerMemberName] string method = "")
        {
            // [CallerMemberName] captures GetCheckersPhotos or GetAdminsPhotos as the method name
            // passed on to DbHelper.Try. Rows with a null photo are excluded in SQL.
            return DbHelper.Try(() =>
            {
                var photos = new Dictionary<string, string>();
                foreach (DataRow row in DbHelper.Query("SELECT number, photo FROM operator WHERE role = @p0 AND photo IS NOT NULL", role).Rows)
                {
                    // Assigns through the indexer rather than Add, so a number appearing twice
                    // keeps the later row's photo instead of throwing.
                    photos[(string)row[0]] = (string)row[1];
                }
                return photos;
            }, new Dictionary<string, string>(), method);
        }
    }
}
