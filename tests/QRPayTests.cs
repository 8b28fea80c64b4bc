/*
 * Drives the payment-order methods of BusinessService against the shared database and reads stored
 * rows back through Row, so that a single comparison can check several columns. One test follows a
 * Feifan order through create, query, refund, error and cancel. Another runs the same QR pay flow
 * for each of three pay types and checks that each type writes only to its own order table, and
 * unknown pay types must leave all three tables untouched. The bill tests feed a local file, a
 * temporary FTP server and a fixed-width record file into the save methods, saving twice so that a
 * repeat replaces the day's rows instead of adding to them.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using MedicalManage.Interface.BLL.Service;
using MedicalManage.Interface.DAL.GALNOVIK;
using MedicalManage.Interface.Query.Terminal;
using MedicalManage.Interface.Query.Terminal.Bills;
using PayLib.Entity.Feifan;
using Xunit;

namespace MedicalManage.Interface.Tests
{
    public class QRPayTests
    {
        private readonly BusinessService svc = new BusinessService();
        /// <summary>
        /// Tables and Types are parallel arrays: index i pairs a pay type with the order table it
        /// must write to, and the flow test relies on that pairing.
        /// </summary>
        private static readonly string[] Tables = { "h_org_medalipayorder", "h_org_medwechatorder", "h_org_chinaunipayorder" };
        private static readonly EnumQRPay[] Types = { EnumQRPay.Alipay, EnumQRPay.Wechat, EnumQRPay.ChinaUnipay };

        private static string Key() => "T" + Guid.NewGuid().ToString("N").Substring(0, 10);

        /// <summary>
        /// Reads one row as its columns joined by '|', matched on out_trade_no unless another
        /// column is named. For example, columns "a, b" holding 1 and 2 give "1|2".
        /// </summary>
        private static object Row(string table, string cols, string key, string by = "out_trade_no") =>
            DbHelper.Scalar("SELECT concat_ws('|', " + cols + ") FROM " + table + " WHERE " + by + " = @p0", key);

        [Fact]
        public void FeifanOrderLifecycleAndRefundRequest()
        {
            string no = Key(), t = "h_org_feifanorder";
            // InsertFeifanOrderInfo returns the inserted row count, 1, and the query update copies
            // trade_status into the state column.
            Assert.Equal(1, svc.InsertFeifanOrderInfo(new FeifanOrderPreCreatInput { out_trade_no = no, total_amount = "10" }, "{p}", "F"));
            svc.UpdateFeifanQueryInfo("{q}", new FeifanTradeQueryResponse { out_trade_no = no, trade_status = "TRADE_SUCCESS" });
            Assert.Equal("TRADE_SUCCESS", Row(t, "state", no));
            svc.UpdateFeifanRefundInfo(new FeifanOrderRefundInput { out_trade_no = no }, "{r}", "2001-01-01", "4", "3.5", "R" + no);
            svc.UpdateFeifanErrorInfo(no, "E1", "bad");
            svc.UpdateFeifanCanCelInfo(new FeifanOrderCancelInput { out_trade_no = no }, "{c}");
            // The lookup returns "1" and fills the trade number, the total fee and the refund
            // amount, all formatted with two decimals.
            Assert.Equal("1 F 10.00 4.00", svc.GetFeifanOrderInfoFromOutTradeNo(no, out string tradeNo, out string fee, out string refund) + " " + tradeNo + " " + fee + " " + refund);
            // The cancel leaves state TRADE_CLOSED and its JSON in response_json. send_back_fee
            // holds the refund call's fifth argument (3.5 becomes 3.50), not the fourth.
            Assert.Equal("TRADE_CLOSED|{c}|E1|bad|3.50|2001-01-01", Row(t, "state, response_json, error_code, error_msg, send_back_fee, gmt_refund_pay", no));
            // The refund also writes a refund_trade row keyed by the request number, with the
            // refund amount negated, so 4 becomes -4.00.
            Assert.Equal("-4.00", Row("refund_trade", "refund_amount", "R" + no, "out_request_no"));
            Assert.Equal(1, svc.AddRefundRequest(no, "F", "10", "4", "feifan", "ok"));
            Assert.Equal("F|10.00|4.00|feifan|ok", Row("h_org_refundrequest", "trade_no, total_fee, refund_fee, type, return_result", no));
        }

        [Fact]
        public void PlatformBillFileReadAndDayReplaced()
        {
            string t1 = Key(), d = "2001-02-03";
            // GetBankBill reads Bills/Platform/bill_ plus the day as yyyyMMdd. The first line is a
            // header, and the last line carries surrounding spaces that must not stop it being
            // saved, so two rows are stored.
            Directory.CreateDirectory("Bills/Platform");
            File.WriteAllLines("Bills/Platform/bill_20010203.txt", new[] { "time no amount", "09:05:07 " + t1 + " 12.5", " 23:00:00 " + Key() + " 3 " });
            // The first save seeds the day. The second must delete those two rows, reported
            // through del, and insert two again, so repeated runs never double a day.
            svc.SaveBills(svc.GetBankBill(d), d, out int del);
            Assert.Equal(2, svc.SaveBills(svc.GetBankBill(d), d, out del));
            Assert.Equal(2, del);
            // The trade time combines the bill day with the line's time, and amounts keep two
            // decimals.
            Assert.Equal("2001-02-03 09:05:07|1|Platform|12.50", Row("h_org_platformbill", "trade_time, platform_id, platform_name, amount", t1, "trade_no"));
        }

        [Fact]
        public void QRPayFlowsEachInItsOwnTable()
        {
            // The expected state for each pay type after the refund query, in Tables order, since
            // the three types end in different states.
            string[] refunded = { "TRADE_SUCCESS", "REFUND", "TRADE_REFUND" };
            // bar is declared outside the loop so the cancel after it can use the barcode order of
            // the last pay type.
            string no, bar = null;
            for (int i = 0; i < 3; i++)
            {
                no = Key();
                bar = no + "B";
                var type = Types[i];
                svc.InsertQRPayPreCreatDBInfo(new QRPayPreCreatInput { PayType = type, OutTradeNo = no, TotalAmount = "20" });
                svc.UpdateQRPayPaySuccessInfo(new QRPayQueryInput { PayType = type }, new QRPayQueryOutput { OutTradeNo = no, TradeNo = "X", PayTime = "2001-01-02" });
                // The refund records RefundTime as gmt_refund_pay, and the refund query then sets
                // send_back_fee to its RefundAmount. The row therefore reads 4.00, while the order
                // query below still reports the refund request's 5.00 as TotalRefund.
                svc.UpdateQRPayRefundInfo(new QRPayRefundInput { PayType = type, OutTradeNo = no, OutRequestNo = "R", RefundAmount = "5" }, new QRPayRefundOutput { RefundTime = "2001-01-03" });
                svc.UpdateQRPayRefundInfo(new QRPayRefundQueryInput { PayType = type, OutTradeNo = no }, new QRPayRefundQueryOutput { RefundAmount = "4" });
                Assert.Equal(refunded[i] + "|2001-01-02|2001-01-03|4.00", Row(Tables[i], "state, pay_time, gmt_refund_pay, send_back_fee", no));
                QRPayOrderQueryOutput o = svc.QRPayOrderQuery(no, type), r = svc.GetRefundOrderInfoFromTradeNo(no, type).Single();
                // QueryGetTradeNoPayType must find which table holds the order and return its pay
                // type, whose text ends the expected string.
                Assert.Equal("0 X 20.00 5.00 R 5.00 " + type, string.Join(" ", o.Result, o.TradeNo, o.TotalFee, o.TotalRefund, r.OutRequestNo, r.TotalRefund, svc.QueryGetTradeNoPayType(no)));
                Assert.Equal(1, svc.InsertQrBarPayDBInfo(new QRBarPayInput { PayType = type, OutTradeNo = bar, TotalAmount = "1.5" }, new QRBarPayOutput { Result = "0", TradeNo = "B" }));
                Assert.Equal("B|1.50", Row(Tables[i], "trade_no, total_amount", bar));
                // The trade and its barcode order share the same 11-character key, so counting by
                // left(out_trade_no, 11) gives 2 in this type's table and 0 in the other two.
                Assert.Equal(Tables.Select(t => t == Tables[i] ? "2" : "0"), Tables.Select(t => Row(t, "count(*)", no, "left(out_trade_no, 11)")));
            }
            // bar here is the barcode order from the last loop pass, which belongs to Tables[2],
            // so the cancel must close it there.
            Assert.Equal(1, svc.UpdateQRPayCancelInfo(new QRPayCancelInput { PayType = EnumQRPay.ChinaUnipay, OutTradeNo = bar }));
            Assert.Equal("TRADE_CLOSED", Row(Tables[2], "state", bar));
        }

        [Fact]
        public void UnknownPayTypeReturnsDefaultsAndWritesNoOrder()
        {
            // HJB and an out-of-range enum value are both handled as unknown types.
            foreach (var type in new[] { EnumQRPay.HJB, (EnumQRPay)99 })
            {
                string no = Key();
                // For unknown types, insert and refund give -1, the pay-success update gives 1,
                // and the order query returns null.
                Assert.Equal(-1, svc.InsertQRPayPreCreatDBInfo(new QRPayPreCreatInput { PayType = type, OutTradeNo = no }));
                Assert.Equal(1, svc.UpdateQRPayPaySuccessInfo(new QRPayQueryInput { PayType = type }, new QRPayQueryOutput { OutTradeNo = no }));
                Assert.Equal(-1, svc.UpdateQRPayRefundInfo(new QRPayRefundInput { PayType = type, OutTradeNo = no, RefundAmount = "2" }, new QRPayRefundOutput()));
                // The refund still writes the negated amount to refund_trade, keyed here by
                // out_trade_no, even though no order table gets a row.
                Assert.Equal("-2.00", Row("refund_trade", "refund_amount", no));
                Assert.Equal(new[] { "0", "0", "0" }, Tables.Select(t => Row(t, "count(*)", no)));
                Assert.Null(svc.QRPayOrderQuery(no, type));
            }
        }

        [Fact]
        public void BankBillDownloadedByFtpAndDayReplaced()
        {
            string dir = Path.Combine(Path.GetTempPath(), Key()), name = "bill_20010204.txt", m = Key();
            Directory.CreateDirectory(dir);
            // Writes one fixed-width line: {0,-15} left-aligns the merchant key in 15 columns and
            // {2,17} right-aligns an amount in 17. The transaction amount appears twice and the
            // charge once.
            File.WriteAllText(Path.Combine(dir, name), string.Format("{0,-15} TERM0001 000123 {1,-30} 0204101112 {2,17} {3,17} {2,17} 20010204", m, "6222****1234", "100.00", "0.60"));
            // Removes any copy left in Bills/Platform by an earlier run, so the result depends on
            // the FTP download.
            File.Delete("Bills/Platform/" + name);
            var ftp = Process.Start(new ProcessStartInfo("/usr/bin/python3", "-m pyftpdlib -i 127.0.0.1 -p 21031 -d " + dir) { UseShellExecute = false });
            try
            {
                // Waits up to about ten seconds, 100 tries 100 ms apart, until the server accepts
                // connections, before any download starts.
                for (int i = 0; i < 100; i++)
                    try { new TcpClient("127.0.0.1", 21031).Close(); break; } catch (SocketException) { Thread.Sleep(100); }
                svc.SaveBankBills(svc.GetBankBillNew("20010204"), "20010204", out int del);
                Assert.Equal(1, svc.SaveBankBills(svc.GetBankBillNew("20010204"), "20010204", out del));
                Assert.Equal(1, del);
                // The transaction time is read back as month, day and time, taken from its
                // ten-digit field in the file.
                Assert.Equal("TERM0001|6222****1234|02-04 10:11:12|100.00|0.60", Row("h_org_bankbill", "bank_terminal_no, bank_card_no, to_char(bank_transe_time, 'MM-DD HH24:MI:SS'), transe_amount, charge_amount", m, "merchant_no"));
            }
            finally
            {
                // The server is killed and the folder deleted even when an assertion fails, so the
                // port and files do not carry over to the next run.
                ftp.Kill();
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ChinaUnipayInnBillConvertedSavedAndFilesRemoved()
        {
            string dir = Path.Combine(Path.GetTempPath(), Key()), order = Key(), zip = "20010205_01.zip";
            // Expected widths of the 42 record fields, compared with GetFieldLength for fields 1
            // to 42. The last width is 0.
            int[] widths = "3 11 11 6 10 19 12 4 2 21 2 32 2 6 10 13 13 4 15 2 2 6 2 4 32 1 21 15 1 15 32 13 13 8 32 13 13 12 2 1 131 0".Split(' ').Select(int.Parse).ToArray();
            Assert.Equal(widths, Enumerable.Range(1, 42).Select(ChinaUnipayBill.GetFieldLength));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, zip), "zip");
            // PadLeft right-aligns each value to its field width and a space follows every field.
            // Only indexes 0, 6, 11 and 27 get values, which are the columns checked after saving.
            File.WriteAllText(Path.Combine(dir, "INN20010205_01"), string.Concat(widths.Select((w, i) => (i == 0 ? "S22" : i == 6 ? "000000001234" : i == 11 ? order : i == 27 ? "898110000000001" : "").PadLeft(w) + " ")));
            // The zip file holds only placeholder text, and the record comes from the INN file
            // beside it, which has the same day and batch suffix.
            var bills = svc.ConvertChinaUnipayBillToEntity(svc.GetChinaUnipayBillFile(dir, zip), "2001-02-05", "S1", out _);
            // Each converted bill carries an entry at index 42, past the 42 file fields.
            Assert.Equal("", bills.Single()[42]);
            svc.SaveChinaUnipayBill(bills, "2001-02-05", "S1", out int del);
            // As with the other bills, the second save deletes the first save's row for the day
            // and seller and stores it again.
            Assert.Equal(1, svc.SaveChinaUnipayBill(bills, "2001-02-05", "S1", out del));
            Assert.Equal(1, del);
            Assert.Equal("S22|000000001234|898110000000001|2001-02-05|S1", Row("h_org_chinaunipaybill", "trade_code, amount, merchant_code, bill_date, seller_name", order, "order_no"));
            svc.RemoveChinaUnipayBillFile(dir, zip);
            // Removal deletes the INN file but keeps the zip, so only the zip remains.
            Assert.Equal(new[] { zip }, Directory.GetFiles(dir).Select(Path.GetFileName));
            Directory.Delete(dir, true);
        }
    }
}
