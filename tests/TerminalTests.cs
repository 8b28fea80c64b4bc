/*
 * Covers the terminal-side methods of BusinessService: server time, terminal registration and
 * keys, serial numbers, advertisements, operators and their rights, print records, hospital data,
 * drug paging and nurse-station lookups. Each test tags its rows with u, ten GUID hex digits,
 * prefixed by a letter per role so rows from different runs and roles do not clash. DbHelper
 * inserts rows directly where the service only reads, and reads them back where the service only
 * writes.
 */
using System;
using System.Configuration;
using System.Linq;
using MedicalManage.Interface.BLL.Service;
using MedicalManage.Interface.DAL.GALNOVIK;
using MedicalManage.Interface.Query.Terminal.Common;
using Xunit;

namespace MedicalManage.Interface.Tests
{
    public class TerminalTests
    {
        private readonly BusinessService s = new BusinessService();
        private readonly string u = Guid.NewGuid().ToString("N").Substring(0, 10);

        [Fact]
        public void ServerTimeAndSocketAddress()
        {
            // The server time text must parse and lie within one minute of the local clock.
            Assert.True(Math.Abs((DateTime.Parse(s.QueryServerTime().ReturnValue) - DateTime.Now).TotalMinutes) < 1);
            // The socket port must equal the SocketPort app setting.
            Assert.Equal(ConfigurationManager.AppSettings["SocketPort"], s.GetSocketInfo("T1").Port);
        }

        [Fact]
        public void TerminalRegistersAndIsFoundByKey()
        {
            // Registering the same key twice returns the same terminal code. The second call's
            // address replaces the first, as the later read shows.
            string code = s.AutoAddTerminal(u, "KIOSK", "1", "Hall").ReturnValue;
            Assert.Equal(code, s.AutoAddTerminal(u, "KIOSK", "1", "Floor 2").ReturnValue);
            var key = s.GetKeyByCode(u, "KIOSK", "Floor 2");
            string terminal = null;
            // ParseKey must turn the key back into the terminal code through the ref argument.
            Assert.True(s.ParseKey(key.Key, ref terminal));
            Assert.Equal(code, terminal);
            Assert.Equal(1, s.UpdateTerminalVersion(code, "2.1"));
            Assert.Equal("0", s.UpdateTerminalDeviceStatus(code, "ok").Result);
            // institution_id is set through SQL because no service call here sets it.
            DbHelper.Execute("UPDATE terminal SET institution_id = 'I7' WHERE terminal_code = @p0", code);
            var info = s.GetNumberByCode(u);
            Assert.Equal(code + "|Floor 2|2.1|I7|ok", string.Join("|", info.TerminalCode, info.Address, info.Version, info.InstitutionId, info.DeviceStatus));
            Assert.Equal("I7", s.GetInstitutionIdFromTerminalCode(code));
            // A key that was never registered yields "-1".
            Assert.Equal("-1", s.GetKeyByCode("nope" + u, "KIOSK", "").Result);
        }

        [Fact]
        public void SerialsAreDistinctAndIncreasing()
        {
            // Serials compare ordinally in creation order, and 20 parallel calls must give 20
            // distinct values.
            string a = s.GenerateSN().ReturnValue, b = s.GenerateSN().ReturnValue;
            Assert.True(string.CompareOrdinal(a, b) < 0);
            Assert.Equal(20, Enumerable.Range(0, 20).AsParallel().Select(i => s.GenerateSN().ReturnValue).Distinct().Count());
        }

        [Fact]
        public void DailySerialRestartsOnNewDay()
        {
            // Yesterday's counter is forced to 5000. Today's serial must be today's yyyyMMdd plus
            // today's highest number plus one in six digits, so it ends in 000001 when today has
            // no row, and yesterday's row must stay at 5000.
            DbHelper.Execute("INSERT INTO sn_daily VALUES (current_date - 1, 5000) ON CONFLICT (day) DO UPDATE SET num = 5000");
            int today = Convert.ToInt32(DbHelper.Scalar("SELECT COALESCE(max(num), 0) FROM sn_daily WHERE day = current_date"));
            string sn = s.GenerateSN_EveryDay().ReturnValue;
            Assert.Equal(DateTime.Today.ToString("yyyyMMdd") + (today + 1).ToString("D6"), sn);
            Assert.Equal(5000, DbHelper.Scalar("SELECT num FROM sn_daily WHERE day = current_date - 1"));
        }

        [Fact]
        public void AdvertisementsAreRead()
        {
            DbHelper.Execute("INSERT INTO ad_info (title, content, url) VALUES (@p0, 'c', 'http://ad')", u);
            Assert.Contains(s.GetAdertisementInfo().list, a => a.Title == u && a.Url == "http://ad");
        }

        /// <summary>
        /// Each operator gets one right row, for terminal "T"+u, and its role decides which checks
        /// it passes.
        /// </summary>
        private void AddOperator(string number, string role, string photo)
        {
            DbHelper.Execute("INSERT INTO operator (number, name, password, role, photo, print_authority) VALUES (@p0, 'N', 'pw', @p1, @p2, '1')", number, role, photo);
            DbHelper.Execute("INSERT INTO operator_right VALUES (@p0, @p1)", number, "T" + u);
        }

        [Fact]
        public void OperatorsRightsPasswordsAndPhotos()
        {
            AddOperator("O" + u, "operator", null);
            AddOperator("C" + u, "checker", "data:image/png;base64,QUJD");
            AddOperator("L" + u, "locker", null);
            // The operator has a right on its terminal. The checker passes only through
            // CherkerHasRight, and HasRight refuses it.
            Assert.True(s.HasRight("O" + u, "T" + u) && s.CherkerHasRight("C" + u, "T" + u));
            Assert.False(s.HasRight("O" + u, "X" + u) || s.HasRight("C" + u, "T" + u));
            Assert.Equal("0", s.ValidateCherkerPassword("C" + u, "pw").Result);
            Assert.Equal("pw", s.GetLockerPassword("L" + u).Password);
            // After the change, the new password validates and the result carries the operator's
            // name, N, in ReturnValue.
            Assert.Equal("0", s.ChangeOperatorPassword("O" + u, "pw", "new").Result);
            Assert.Equal("N", s.ValidateOperatorPassword("O" + u, "new").ReturnValue);
            Assert.Equal("0", s.ChangeOperatorFinger("O" + u, "RklO").Result);
            Assert.Equal("RklO", DbHelper.Scalar("SELECT finger FROM operator WHERE number = @p0", "O" + u));
            Assert.Equal("0", s.VarifyOperatorPrintAuthority("O" + u, "T" + u).Result);
            // GetBase64String must strip the data URI prefix from the stored photo, leaving only
            // the part after the comma.
            Assert.Equal("QUJD", s.GetBase64String(s.GetCheckersPhotos()["C" + u]));
        }

        [Fact]
        public void WrongPasswordRefused()
        {
            AddOperator("O" + u, "operator", null);
            Assert.Equal("-1", s.ValidateOperatorPassword("O" + u, "bad").Result);
            Assert.Equal("-1", s.ChangeOperatorPassword("O" + u, "bad", "x").Result);
            // Failed attempts change nothing, so the original password still validates.
            Assert.Equal("0", s.ValidateOperatorPassword("O" + u, "pw").Result);
        }

        [Fact]
        public void ReprintAndPrintRecords()
        {
            DbHelper.Execute("INSERT INTO operation_log (serial, operation, idcard, amount, begin_time) VALUES (@p0, 'Reg', @p1, 12.5, '2025-03-10 09:00'), (@p2, 'Reg', @p1, 1, '2025-04-01')", "A" + u, u, "B" + u);
            // The end day counts in full, so the record at 09:00 on that day is listed, while the
            // record a month later is left out. Amount shows two decimals.
            var slips = s.GetReprintList(u, "2025-03-01", "2025-03-10").list;
            Assert.Equal("A" + u + " 12.50 2025-03-10 09:00:00", string.Join("|", slips.Select(x => x.Serial + " " + x.Amount + " " + x.BeginTime)));
            Assert.Equal("0", s.AddPrintResult("P" + u, u, "<xml/>", "LIS").Result);
            Assert.Equal("<xml/>", s.GetPrintResultList("P" + u, "").list.Single().XMLList);
            Assert.Equal(1, s.LogPrintInfo(u, "R1", "LIS", "U1", "3"));
            Assert.Equal("0", s.LogPrintConsumableInfo("T" + u, "ok", "80", "60").Result);
            Assert.Equal("80", DbHelper.Scalar("SELECT paper FROM print_consumable_log WHERE terminal_code = @p0", "T" + u));
        }

        [Fact]
        public void HospitalDoctorsAndDepartments()
        {
            // A conflict on id updates the name instead of failing, so GetHospital returns this
            // run's name.
            DbHelper.Execute("INSERT INTO hos_info (name) VALUES (@p0) ON CONFLICT (id) DO UPDATE SET name = @p0", "H" + u);
            DbHelper.Execute("INSERT INTO hos_department VALUES (@p0, 'Dept', 'F1'); INSERT INTO hos_doctor VALUES (@p1, 'Doc', @p0, 'Chief', 'Intro')", "D" + u, "R" + u);
            Assert.Equal("H" + u, s.GetHospital().HospitalName);
            Assert.Equal("R" + u, s.GetDoctorsList("D" + u).list.Single().DoctorCode);
            Assert.Equal("Chief", s.GetDoctorInfo("R" + u).DoctorLevel);
            Assert.Contains(s.GetDepartmentsList().list, d => d.DepartmentCode == "D" + u);
            Assert.Equal("F1", s.GetDepartmentInfo("D" + u).DepartmentAddress);
        }

        [Fact]
        public void DrugListPagesAndCounts()
        {
            for (int i = 1; i <= 5; i++)
            {
                DbHelper.Execute("INSERT INTO info_drugtable (item_class, drug_code, drug_name, initials) VALUES (@p0, @p1, 'Drug', @p2)", u, "D" + i, i < 5 ? "AB" : "X");
            }
            // Initial "A" matches the four AB drugs, and rows 2 to 3 of them are returned.
            // ReturnValue carries the full match count, 4, not the page size, and with an empty
            // filter all five are counted even though the page starts at the last row.
            var page = s.GetDrugList(u, "A", new CommonPageInfo { StartNumber = 2, EndNumber = 3 });
            Assert.Equal("D2,D3 of 4", string.Join(",", page.list.Select(d => d.DrugCode)) + " of " + page.ReturnValue);
            Assert.Equal("5", s.GetDrugList(u, "", new CommonPageInfo { StartNumber = 5, EndNumber = 9 }).ReturnValue);
        }

        [Fact]
        public void NurseStationRoomBedsAndNurses()
        {
            // The room links to terminal T+u, the bed to the room and the nurse to the bed, so
            // each lookup follows the chain one step.
            DbHelper.Execute("INSERT INTO ns_room VALUES (@p0, 'Ward', @p1); INSERT INTO ns_bed VALUES (@p2, '01', @p0, 'Li'); INSERT INTO ns_bed_nurse VALUES (@p2, 'N1', 'Wang')", "R" + u, "T" + u, "B" + u);
            Assert.Equal("R" + u, s.GetRoomInfoByTerminalCode("T" + u).RoomCode);
            Assert.Equal("Li", s.GetBedInfoByRoomCode("R" + u).Single().PatientName);
            Assert.Equal("Wang", s.GetNurseInfoByBed("B" + u).Single().NurseName);
        }
    }
}
