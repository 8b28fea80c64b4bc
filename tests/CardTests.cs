/*
 * Integration tests for BusinessService card, patient, billing, cashbox, health-card and drug
 * operations. Each test writes rows tagged with fresh keys from U and reads them back through the
 * service or as raw rows through DbHelper. Rows flattens a query into one string, with columns
 * joined by | and rows by ;, so one Assert.Equal checks many columns and null columns show as
 * empty text. Card and Deposit wrap RecordCard and StartDeposit with fixed filler arguments. Tests
 * that seed terminal, operator or his_bill rows delete them at the end; other rows stay, kept
 * apart only by their random keys.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using MedicalManage.Interface.BLL.Service;
using MedicalManage.Interface.DAL.GALNOVIK;
using MedicalManage.Interface.Query.Terminal.Backend;
using MedicalManage.Interface.Query.Terminal.Base;
using MedicalManage.Interface.Query.Terminal.Card;
using MedicalManage.Interface.Query.Terminal.Common;
using MedicalManage.Interface.Query.Terminal.Perscription;
using Xunit;

namespace MedicalManage.Interface.Tests
{
    public class CardTests
    {
        private readonly BusinessService s = new BusinessService();

        /// <summary>
        /// A T and ten hex digits of a new Guid, used as terminal code, card, id number or drug
        /// class so that no other test's rows match.
        /// </summary>
        private static string U()
        {
            return "T" + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        /// <summary>
        /// Nulls become empty, so J("a", null, 1) gives "a||1".
        /// </summary>
        private static string J(params object[] v)
        {
            return string.Join("|", v);
        }

        private static string Rows(string sql, string key)
        {
            return string.Join(";", DbHelper.Query(sql, key).Rows.Cast<DataRow>().Select(r => J(r.ItemArray)));
        }

        private void Card(string t, string bank, string card, string time, string status, string fee)
        {
            // CardNO fills both card_no and bank_card_no, as the first test's query shows.
            s.RecordCard(new DoCreatCardInfoIn { TerminalCode = t, BankTerminalNo = bank, CardNO = card, PatientSex = "M" }, null, time, status, fee);
        }

        private void Deposit(string serial, string t, string amount, string cash, string pos, string time)
        {
            // CashCount and PosTransNo decide how the daily statistics sort the deposit, and time
            // may be null.
            s.StartDeposit(serial, "预交金", t, "Z", "C1", new DoPrepayIn { Amount = amount, PayMode = "1", CashCount = cash, PosTransNo = pos }, "110", "1", "P1", "0", time);
        }

        [Fact]
        public void CardStatusAndDiscardsSaved()
        {
            string t = U();
            // Seeds the terminal with 2 discarded cards so the addition by UpdateCardCount can be
            // seen.
            DbHelper.Execute("INSERT INTO terminal (terminal_code, discarded_cards) VALUES (@p0, 2)", t);
            Card(t, null, t, "2024-05-01 10:00:00", "1", "5.50");
            // The first argument is empty and the card number is t; the status moves from 1 to 0.
            s.UpDateCardNoInfoStatus("", t, "0");
            s.UpdateCardCount(t, 3);
            // The null bank terminal and the unset patient number and card type read as empty, the
            // fee keeps 5.50 and the time is stored as given.
            Assert.Equal("|||5.50|0|M|2024-05-01 10:00:00", Rows("SELECT bank_terminal_no, patient_no, card_type_id, fee, status, sex, card_time::text FROM card_record WHERE card_no = @p0 AND bank_card_no = @p0", t));
            // DELETE RETURNING removes the terminal and yields 5, the seeded 2 plus the 3 added.
            Assert.Equal(5, DbHelper.Scalar("DELETE FROM terminal WHERE terminal_code = @p0 RETURNING discarded_cards", t));
        }

        [Fact]
        public void PatientCardsBoundAndUnbound()
        {
            string o = U(), id1 = U(), id2 = U(), tel = U();
            s.OnlineBindCardInfo("K", id1, "A", tel, "P1", "M1", o, "1", "x");
            s.OnlineBindCardInfo("K", id2, "B", tel, "P2", "M2", o, "1", "");
            s.RecordPersonDirecInfo("K", id1, "A", "1", tel, "P3", "M3", "S");
            // Card number M9 does not match id1's M1, so nothing changes and 0 comes back. Setting
            // id2 with its own M2 returns 2, and the listing then shows id2 with IsDefault 1 ahead
            // of id1 with 0.
            Assert.Equal("0|2|" + id2 + ",1;" + id1 + ",0", J(s.OnlineSetCardInfoToDefalut(id1, "M9", o), s.OnlineSetCardInfoToDefalut(id2, "M2", o), string.Join(";", s.OnlineQueryCardInfo(o, null).Select(x => x.IdCardNo + "," + x.IsDefault))));
            // Name, card number and card type of id1 change; the P4 passed here is not what the
            // picture lookup below returns.
            s.UpdatePersonDirecInfo("K", id1, "B2", tel, "P4", "M1", o, "2");
            Assert.Equal("B2|M1|2", s.OnlineQueryCardInfo(o, id1).Select(x => J(x.Name, x.CardNo, x.CardTypeID)).Single());
            // The picture is P3 from RecordPersonDirecInfo, both bound people share tel so the
            // count is 2, and id1 resolves to the single openid o.
            Assert.Equal("P3|2|" + o, J(s.GetPersonPicBase64ByIdCardNo(id1).PicBase64, s.GetpersonIdByTel(tel).Count, s.GetPersonOpenidByIdCardNo(id1).Single()));
            // Unbinding id1 with M1 returns 1 and leaves only id2; an empty id number lists all
            // cards of the openid, as null did.
            Assert.Equal("1|" + id2, J(s.OnlineUnBindCardInfo(id1, "M1", o), s.OnlineQueryCardInfo(o, "").Single().IdCardNo));
        }

        [Fact]
        public void AccompanyCardsUpdated()
        {
            var a = new BindAccompanyCardInput { PatientName = "P", InPatientID = U(), Ward = "W1", BedNo = "3", AccompanyingPersonName = "A1", AccompanyingPersonTel = "139" };
            s.OnlineBindAccompanyCard(a);
            a.AccompanyingPersonName = "A2";
            s.OnlineUpdateAccompanyCard(a);
            // The state change is keyed by patient, inpatient id, ward and bed, and the query
            // shows the renamed companion with State 1.
            s.OnlineChangeStateOfAccompanyCardInfo("P", a.InPatientID, "W1", "3", "1");
            Assert.Equal("A2|139|1", s.OnlineQueryAccompanyCard(a.InPatientID).Select(x => J(x.AccompanyingPersonName, x.AccompanyingPersonTel, x.State)).Single());
        }

        [Fact]
        public void HisBillSyncAndUpload()
        {
            string id = U();
            // The logged sync stays in QueryBillsUnSucess until UpdateLogHisBillDataSuccess marks
            // it.
            s.LogUpdateBillData("in", "out", "1.2.3.4", id);
            Assert.Contains(s.QueryBillsUnSucess(), b => J(b.Id, b.Input, b.Output, b.Ip) == id + "|in|out|1.2.3.4");
            s.UpdateLogHisBillDataSuccess(id);
            Assert.DoesNotContain(s.QueryBillsUnSucess(), b => b.Id == id);

            // Seeds A late on 2030-01-01 and K on the following day for this patient.
            DbHelper.Execute("INSERT INTO his_bill (trade_no, trade_time, patient_id) VALUES ('A', '2030-01-01 23:00', @p0), ('K', '2030-01-02', @p0)", id);
            var dt = new DataTable();
            dt.Columns.AddRange("TradeNo,TradeTime,Amount,PayMode,PatientID".Split(',').Select(c => new DataColumn(c)).ToArray());
            dt.Rows.Add("B1", "2030-01-01 08:00", "1.5", "1", id);
            dt.Rows.Add("B2", "2030-01-01 09:00", "2", "1", id);
            Assert.Equal(2, s.UploadBills(dt, "20300101", "20300101"));
            // A, inside the uploaded day, is gone and K, outside it, stays with no amount; 1.5 and
            // 2 read back as 1.50 and 2.00.
            Assert.Equal("B1|1.50;B2|2.00;K|", Rows("SELECT trade_no, amount FROM his_bill WHERE patient_id = @p0 ORDER BY 1", id));
            DbHelper.Execute("DELETE FROM his_bill WHERE patient_id = @p0", id);
        }

        [Fact]
        public void TransactionsStartAndEnd()
        {
            string t = U();
            // Each Start writes an operation_log row keyed by serial, and its End fills the result
            // columns and end_time; serials t1, t2 and t3 make the ORDER BY match the call order.
            s.StartRegister(t + "1", t, "u", "Z", "110", "C1", "1", "P1", "10", "", "", "", "0", "2024-05-01", "2", "");
            s.EndRegister(t + "1", "R1", "G1");
            s.StartInHospitalDeposit(t + "2", t, "F1", "H1", "110", "Z", "POS1", "200", "2", "ICBC", "");
            s.EndInHospitalDeposit(t + "2", "TF", "800");
            Deposit(t + "3", t, "50", "1", "", null);
            s.EndDeposit(t + "3", "1", "TF2", "P1", "1", "50");
            // Register: R1, G1, amount 10.00, status 0. Inpatient deposit: F1 as register_no, flow
            // TF, balance 800.00, amount 200.00. Deposit: flow TF2, amount 50.00, status 1. All
            // three have end_time set.
            Assert.Equal("预约挂号|R1|G1|||10.00|0|True;住院预交金||F1|TF|800.00|200.00||True;预交金|||TF2||50.00|1|True",
                Rows("SELECT operation, receipt, register_no, tran_flow, balance, amount, status, end_time IS NOT NULL FROM operation_log WHERE terminal_code = @p0 ORDER BY serial", t));
        }

        [Fact]
        public void VerifyAndClearSinceLastClear()
        {
            string t = U(), op = U(), chk = U(), name = "";
            // Terminal t allows sending and t + F forbids it; both operators have rights on t, one
            // as operator and one as checker.
            DbHelper.Execute("INSERT INTO terminal (terminal_code, forbid_send) VALUES (@p0, '0'), (@p0 || 'F', '1'); INSERT INTO operator (number, name, role) VALUES (@p1, 'Li', 'operator'), (@p2, 'W', 'checker');"
                + "INSERT INTO operator_right VALUES (@p1, @p0), (@p2, @p0)", t, op, chk);
            // J evaluates its arguments in order, so name is read after VerifyOperator(op) has set
            // it to Li; the checker is refused, and the terminal with forbid_send 1 fails.
            Assert.Equal("False|True|Li|True|False", J(s.VerifyOperator(chk, ref name), s.VerifyOperator(op, ref name), name, s.VerifyTerminal(t), s.VerifyTerminal(t + "F")));

            // Deposits of 100 with cash count 1 and 30 with none at 08:00, and 50 with cash count
            // 2 at 10:00; none is ended.
            Deposit(U(), t, "100", "1", "", "2024-05-01 08:00");
            Deposit(U(), t, "30", "", "", "2024-05-01 08:00");
            Deposit(U(), t, "50", "2", "", "2024-05-01 10:00");
            // The 09:00 clear counts only the 100, leaving out the 30 without cash count, and with
            // no earlier clear LastClearTime is empty.
            var c1 = s.ClearNoteBox(op, t, "Li", "2024-05-01 09:00");
            // The 11:00 clear counts only the 50 made after 09:00, and TotalCount is 1 though its
            // cash count is 2, so deposits are counted, not notes.
            var c2 = s.ClearNoteBox(op, t, "Li", "2024-05-01 11:00");
            Assert.Equal("0|100.00|1||2024-05-01 09:00:00|50.00|1|2024-05-01 09:00:00", J(c1.Result, c1.TotalAmount, c1.TotalCount, c1.LastClearTime, c1.ClearTime, c2.TotalAmount, c2.TotalCount, c2.LastClearTime));
            Assert.Equal("2024-05-01 11:00:00", s.GetLatestClearTime(t).ReturnValue);
            // The uploaded clear of 7 at 12:00 becomes the latest record: GetClearCount is 3, for
            // two cashbox clears plus this one.
            Assert.Equal("0", s.UploadClear(new UploadClearIn { TerminalCode = t, OperatorNo = op, ClearTime = "2024-05-01 12:00", Amount = "7" }));
            var r = s.GetClearRecord(t);
            Assert.Equal("3|0|Li|7.00|2024-05-01 12:00:00", J(s.GetClearCount(t), r.Result, r.OperatorName, r.TotalAmount, r.ClearTime));
            // LIKE t || '%' removes both t and t + F.
            DbHelper.Execute("DELETE FROM operator_right WHERE terminal_code = @p0; DELETE FROM operator WHERE number IN (@p1, @p2); DELETE FROM terminal WHERE terminal_code LIKE @p0 || '%'", t, op, chk);
        }

        [Fact]
        public void DailyStatisticsCountOneDay()
        {
            // now and day come from the clock, so the day counts below take today's records and
            // the 2020 card falls outside.
            string t = U(), now = DateTime.Now.ToString(), day = DateTime.Now.ToString("yyyy-MM-dd");
            Card(t, "", "C1", now, "", "5");
            Card(t, "", "C2", now, "", "10");
            Card(t, "", "C3", "2020-01-01", "", "10");
            s.StartRegister(t + "1", t, "u", "Z", "110", "C1", "1", "P1", "10", "", "", "", "0", day, "1", "");
            s.EndRegister(t + "1", "R1", "G1");
            // Each amount runs as an ended outpatient deposit and an ended inpatient deposit: 100
            // has cash count 1, 30 a POS number, 40 neither.
            foreach (string[] d in new[] { new[] { "100", "1", "" }, new[] { "30", "", "POS" }, new[] { "40", "", "" } })
            {
                Deposit(t + d[0], t, d[0], d[1], d[2], now);
                s.EndDeposit(t + d[0], "1", "TF", "P1", "1", d[0]);
                s.StartInHospitalDeposit(t + "H" + d[0], t, "F1", "H1", "110", "Z", d[2], d[0], "1", "", d[1]);
                s.EndInHospitalDeposit(t + "H" + d[0], "TF", "0");
            }
            // This deposit of 9 is never ended and appears in no count below.
            Deposit(t, t, "9", "1", "", now);
            var c = s.GetRecordsCards(t, day);
            var p = s.GetRecordsRegists(t, day);
            var n = s.GetDepositNote(t, day);
            var b = s.GetDepositBank(t, day);
            // Cards C1 and C2 give 5 + 10 = 15.00 while C3 is excluded; one registration of 10.00,
            // with no payment counted.
            Assert.Equal("0|2|15.00|0|1|10.00|0|0", J(c.Result, c.CardCount, c.FeeAmount, p.Result, p.RegisterCount, p.RegisterAmount, p.PayCount, p.PayAmount));
            // Outpatient: cash 100 counts as notes, POS 30 as card, 40 with neither as bank.
            // Inpatient: cash 100 under Hos, while 30 and 40 together make HosBank 2 for 70.00.
            Assert.Equal("0|1|100.00|1|30.00|1|100.00|0|1|40.00|2|70.00", J(n.Result, n.NoteCount, n.NoteAmount, n.CardCount, n.CardAmount, n.HosCount, n.HosAmount, b.Result, b.BankCount, b.BankAmount, b.HosBankCount, b.HosBankAmount));
        }

        [Fact]
        public void HealthCardRecordsAndAuthority()
        {
            string t = U(), id1 = U(), id2 = U();
            foreach (char k in "112")
            {
                // Writes HC1 and HC1 with type 1, then HC2 with type 2.
                s.HealthCardOperation(t, "op", "HC" + k, k.ToString());
            }
            Assert.Equal("1|2;2|1", string.Join(";", s.HealthCardGetProcessRecord(t, "2000-01-01", "2100-01-01").list.Select(x => J(x.OperationType, x.Count))));
            // Null dates still return records, and type 2 leaves only HC2.
            Assert.Equal("HC2", s.HealthCardGetOperationRecord(t, null, null, "2").list.Single().CardNo);
            var c1 = s.HealthCardGetClearInfo(t, "op");
            s.HealthCardOperation(t, "op", "HC3", "1");
            // The first clear reports all 3 operations and an empty LastClearTime, the second only
            // the 1 made since, with its time set, so each call clears and counts from the last
            // clear.
            var c2 = s.HealthCardGetClearInfo(t, "op");
            Assert.Equal("0|3||1|True", J(c1.Result, c1.CardCount, c1.LastClearTime, c2.CardCount, c2.LastClearTime != null));

            foreach (string h in new[] { "08", "09", "10", "11" })
            {
                // Cards at 08 to 11 with t as bank terminal; only 08 has status 0.
                Card(t, t, "C" + h, "2024-05-01 " + h + ":00", h == "08" ? "0" : "1", "");
            }
            // ReturnValue 3 is the total of the three status-1 cards, and rows 2 to 3 of them are
            // C10 and C11, past C09.
            var f = s.GetFailCardInfoList(t, "2024-05-01", "2024-05-02", new CommonPageInfo { StartNumber = 2, EndNumber = 3 });
            Assert.Equal("3|C10,C11", f.ReturnValue + "|" + string.Join(",", f.list.Select(x => x.CardNo)));

            s.RecordPersonDirecInfo(t, id1, "A", "0", "", "", "", "");
            s.RecordPersonDirecInfo(t, id2, "B", "0", "", "", "", "");
            // Marks id1 as uploaded, leaving id2 as the only one not uploaded.
            s.UpDatePersonInfoStatus(t, new[] { id1 }.ToList());
            Assert.Equal(id2, s.QueryNoUpLoadPersonID(t).list.Single().IdCardNo);

            // The status is -1 before AddHealthCardsAuthority and 0 after, and its Message is the
            // ok text given to Add.
            Assert.Equal("-1|0|0|ok", J(s.GetHealthCardsAuthorityStatus(t, id1, "", "").Result, s.AddHealthCardsAuthority(t, id1, "A", "ok").Result, s.GetHealthCardsAuthorityStatus(t, id1, "", "").Result, s.GetHealthCardsAuthorityStatus(t, id1, "", "").Message));
        }

        [Fact]
        public void HealthCardUploadFiles()
        {
            // The upload folder is HealthCardInfo/{id}_{type} under the current directory, here
            // with type 1.
            string id = U(), dir = Path.Combine(Environment.CurrentDirectory, "HealthCardInfo", id + "_1");
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            File.WriteAllText(Path.Combine(dir, "a.jpg"), "x");
            File.WriteAllText(Path.Combine(dir, "sub", "a.jpg"), "x");
            Assert.Equal("0", s.GetHealthCardsInfoUploadStatus(id, "1", "a.jpg").Result);
            // A file inside a subfolder reports -1 though it exists, so only names at the top of
            // the folder are found.
            Assert.Equal("-1", s.GetHealthCardsInfoUploadStatus(id, "1", "sub/a.jpg").Result);
            Assert.Equal("0", s.DeleteHealthCardsInfoUploadFolder(id, "1").Result);
            // A second delete returns -1 because the folder is already gone.
            Assert.Equal("-1", s.DeleteHealthCardsInfoUploadFolder(id, "1").Result);
        }

        [Fact]
        public void DrugTablesReplacedAndPaged()
        {
            string cls = U();
            // BaseArrayList feeds the HZ table with codes and initials only, and
            // BaseList<DrugInfo> feeds the main table with names and prices.
            var hz = new BaseArrayList();
            var list = new BaseList<DrugInfo>();
            foreach (string[] d in new[] { new[] { "D2", "AMXLJN" }, new[] { "D1", "AMXL" }, new[] { "D3", "BXX" } })
            {
                hz.list.Add(new DrugInfo { DrugCode = d[0], Initials = d[1] });
                list.list.Add(new DrugInfo { DrugCode = d[0], DrugName = "Y" + d[0], Initials = d[1], Price = "1.5" });
            }
            // && stops at the first false, so a failed delete skips the insert and fails the
            // assert.
            Assert.True(s.DeleteInfo_DrugTable_HZ(cls) && s.InsertDataToInfo_DrugTable_HZ(cls, hz));
            Assert.Equal(3L, DbHelper.Scalar("SELECT count(*) FROM info_drugtable_hz WHERE item_class = @p0", cls));
            // Insert, delete, insert: the count of 2 below shows the delete cleared the first
            // insert.
            Assert.True(s.InsertDataToInfo_DrugTable(cls, list) && s.DeleteInfo_DrugTable(cls) && s.InsertDataToInfo_DrugTable(cls, list));
            var r = s.GetDrugList(cls, "AM", new CommonPageInfo { StartNumber = 1, EndNumber = 10 });
            // AM matches AMXL and AMXLJN but not BXX, giving 2; D1 comes before D2 though D2 was
            // added first, and price 1.5 comes back as text unchanged.
            Assert.Equal("2|D1:YD1:1.5,D2:YD2:1.5", r.ReturnValue + "|" + string.Join(",", r.list.Select(x => x.DrugCode + ":" + x.DrugName + ":" + x.Price)));
        }
    }
}
