/*
 * Integration tests that drive BusinessService and SSMProvider against a live database and the
 * bill folders, then read results back through the service or raw SQL via DbHelper. Each test runs
 * on a fresh instance, so key is new for every test and tags the orders, bill dates and log rows
 * it writes. Payment tests follow an order through insert, state update, refund and close. Bill
 * tests write files in the channel layout, convert them and save them more than once to check that
 * the day is replaced. Send-back tests pass stub post delegates and check what was handed over and
 * what each call returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MedicalManage.Interface.BLL.Service;
using MedicalManage.Interface.DAL.GALNOVIK;
using MedicalManage.Interface.Query.Terminal.Other;
using PayLib.Entity.AliPayF2F;
using PayLib.Entity.WeChat;
using Xunit;

namespace MedicalManage.Interface.Tests
{
    public class AliWeChatTests
    {
        private readonly BusinessService svc = new BusinessService();
        /// <summary>
        /// A T followed by the first ten hex digits of a new Guid; it is unlikely to repeat, so
        /// rows left from earlier runs do not match.
        /// </summary>
        private readonly string key = "T" + Guid.NewGuid().ToString("N").Substring(0, 10);

        /// <summary>
        /// The table name is built from the argument, so "alipay" reads h_org_medalipayorder and
        /// "wechat" reads h_org_medwechatorder. Only key is a parameter and the name is
        /// concatenated, so callers pass fixed literals.
        /// </summary>
        private object State(string table)
        {
            return DbHelper.Scalar("SELECT state FROM h_org_med" + table + "order WHERE out_trade_no = @p0", key);
        }

        [Fact]
        public void AlipayOrderIsWrittenUpdatedRefundedAndReadBack()
        {
            svc.InsertAliPayF2FDBInfo(new AlipayF2FOrderPreCreatInput { out_trade_no = key, total_amount = "20.00", person_id = key }, "{}");
            svc.UpdateAliPayF2FQueryInfo(new AlipayF2FOrderQueryInput { out_trade_no = key }, "{}", AliPayF2FOrderState.TRADE_SUCCESS);
            // The refund input supplies trade_no, and that is where the read-back below gets "A" +
            // key.
            svc.UpdateAliPayF2FRefundInfo(new AliPayF2FOrderRefundInput { out_trade_no = key, out_request_no = "R1", trade_no = "A" + key }, "{}", "t", "12.50", "12.50");
            // the query confirmation of the same refund is not counted twice
            svc.UpdateAliPayF2FRefundInfo(new AlipayF2FRefundQueryOutput { out_trade_no = key, out_request_no = "R1" }, "{}", "t", "12.50", "12.50");
            // Returns 1 for the found order and fills trade number, total, refunded total and
            // buyer amount. The refund stays 12.50 after both R1 calls, and the buyer amount
            // equals the 20.00 total.
            Assert.Equal(1, svc.GetAlipayOrderInfoFromTradeNo(key, out string tradeNo, out string total, out string refund, out string buyer));
            Assert.Equal(new[] { "A" + key, "20.00", "12.50", "20.00" }, new[] { tradeNo, total, refund, buyer });
            // A partial refund of 12.50 out of 20.00 leaves the state at TRADE_SUCCESS.
            Assert.Equal("TRADE_SUCCESS", State("alipay"));
            Assert.Equal(key, svc.GetAliPayF2FOrderList(key, 1).Single().out_trade_no);
            // The error record does not stop the cancel that follows from closing the order.
            svc.UpdateAliPayF2FErrorInfo(key, "E1", "failed");
            svc.UpdateAliPayF2FCanCelInfo(new AlipayF2FOrderCancelInput { out_trade_no = key }, "{}");
            Assert.Equal("TRADE_CLOSED", State("alipay"));
        }

        [Fact]
        public void WeChatOrderIsWrittenInYuanPaidRefundedAndListed()
        {
            // total_fee is in fen: 2000 is read back below as 20.00 yuan.
            svc.InsertWeChatPayInformation(new WeChatOrderPreCreatInput { out_trade_no = key, total_fee = "2000", person_id = key }, new UnifiedOrderEntity { code_url = "u" }, new UnifiedOrderResult { prepay_id = "p" });
            Assert.False(svc.GetWeChatPayState(key).IsSuccess);
            // cash_fee 1900 becomes the buyer amount 19.00, below the 20.00 total.
            svc.UpdateWeChatPayInformation(new WeChatOrderState { out_trade_no = key, trade_state = "SUCCESS", transaction_id = "W" + key, cash_fee = "1900" });
            Assert.True(svc.GetWeChatPayState(key).IsSuccess);
            // refund_fee 1250 reads back as 12.50.
            svc.WeChatRefundInformation(new RefundResult { out_trade_no = key, out_refund_no = "R1", refund_fee = "1250", refund_id = "RF" }, "r", "T01");
            Assert.Equal(1, svc.GetWeChatOrderInfoFromOutTradeNo(key, out string tradeNo, out string total, out string refund, out string buyer));
            Assert.Equal(new[] { "W" + key, "20.00", "12.50", "19.00" }, new[] { tradeNo, total, refund, buyer });
            Assert.Equal("W" + key, svc.GetWeChatPayList(key, 1).Single().transaction_id);
            // an order turned to REFUND by the channel but not fully refunded here waits for the timed refund
            Assert.DoesNotContain(svc.GetWeChatRefundApplicationSuccessList(), o => o.out_trade_no == key);
            svc.UpdateWeChatPayInformation(new WeChatOrderState { out_trade_no = key, trade_state = "REFUND" });
            Assert.Contains(svc.GetWeChatRefundApplicationSuccessList(), o => o.out_trade_no == key);
            // Cancel writes CLOSED, where the Alipay order used TRADE_CLOSED.
            svc.UpdateWeChatCancelOrder(key);
            Assert.Equal("CLOSED", State("wechat"));
        }

        [Fact]
        public void AlipayBillIsFoundConvertedSavedAndRemoved()
        {
            // No archive is written here; GetAlipayBillFile still resolves the detail CSV from the
            // folder and the zip name.
            string dir = svc.GetAlipayBillSavePath(), zip = key + ".csv.zip";
            // {0} makes the trade numbers A1 and A2, {1} puts key in the out_trade_no column, {2}
            // fills both amount columns, and 0.01 is the service fee the sum query filters on.
            string row = "A{0},{1},交易,药,t1,t2,,,,,b,{2},{2},0,0,0,0,0,,0,0,,0.01,0,";
            // The file holds a # line, a column header and two rows, of 10.00 and -3.00, written
            // in GBK.
            File.WriteAllLines(Path.Combine(dir, key + "_业务明细.csv"), new[] { "#明细", "支付宝交易号", string.Format(row, 1, key, "10.00"), string.Format(row, 2, key, "-3.00") }, Encoding.GetEncoding("GBK"));
            // A summary file with the same key prefix sits beside the detail file; the assert
            // below shows it is not the one picked.
            File.WriteAllText(Path.Combine(dir, key + "_业务明细(汇总).csv"), "#", Encoding.GetEncoding("GBK"));
            string file = svc.GetAlipayBillFile(dir, zip);
            Assert.EndsWith(key + "_业务明细.csv", file);

            // Both converters skip the # line and the header, so each gives count 2 for the two
            // rows.
            string xml = svc.ConvertAlipayBillToXml(file, key, out int count);
            List<AliPayF2FBill> bills = svc.ConvertAlipayBillToEntity(file, key, "S1", out int count2);
            // Arguments run left to right: the xml save writes the day first, then the entity save
            // for seller S1; each returns 2.
            Assert.Equal(new[] { 2, 2, 2, 2 }, new[] { count, count2, svc.SaveAliPayBill(xml, key, out int del), svc.SaveAliPayBill(bills, key, "S1", out int del2) });
            // Saving the entities again returns 2 and sets del2 to 2, the rows the previous entity
            // save wrote, so the seller's day is replaced rather than doubled.
            Assert.Equal(2, svc.SaveAliPayBill(bills, key, "S1", out del2));
            // 10.00 plus -3.00 gives 7.00, so the negative row keeps its sign and each row is
            // counted once.
            Assert.Equal(7.00m, DbHelper.Scalar("SELECT sum(total_amount) FROM h_org_alipaybill WHERE bill_date = @p0 AND seller_name = 'S1' AND out_trade_no = @p0 AND service_fee = 0.01", key));
            // This xml save reports 4 removed rows, while the entity save reported 2, so the two
            // saves remove different sets of the day's rows.
            Assert.Equal(2, svc.SaveAliPayBill(xml, key, out del));
            Assert.Equal(new[] { 2, 4 }, new[] { del2, del });

            // Only the zip name is given, yet afterwards no file starting with key is left, so
            // both CSVs are removed.
            svc.RemoveAlipayBillFile(dir, zip);
            Assert.Empty(Directory.GetFiles(dir, key + "*"));
        }

        [Fact]
        public void WeChatBillCountsEveryBillAndReplacesTheDay()
        {
            string file = Path.Combine(svc.GetWeChatBillSavePath(), key + ".csv");
            // Fields carry a leading backquote. {6} is the refund fee, 0 in the first row and 4 in
            // the second, and the fee 0.00010 is filtered below as 0.0001.
            string row = "`t,`a,`m,`0,`d,`W{0},`{1},`u,`NATIVE,`{2},`B,`CNY,`{3},`0,`{4},`{5},`{6},`0,`,`{7},`药,`,`0.00010,`0.6%";
            // Besides the header, a two-field line and the 总交易单数 summary line follow the two rows;
            // the counts of 2 show both are skipped.
            File.WriteAllLines(file, new[] { "交易时间,公众账号ID", string.Format(row, 1, key, "SUCCESS", "10", "", "", "0", ""),
                string.Format(row, 2, key, "REFUND", "10", "RF", "R1", "4", "SUCCESS"), "`short,row", "总交易单数" }, Encoding.GetEncoding("GBK"));

            string xml = svc.ConvertWeChatBillToXml(file, key, out int count);
            List<WeChatBill> bills = svc.ConvertWeChatBillToEntity(file, key, "S1", out int count2);
            // Each call overwrites del, so only the last xml save's count reaches the next assert.
            Assert.Equal(new[] { 2, 2, 2, 2, 2 }, new[] { count, count2, svc.SaveWeChatBill(xml, key, out int del), svc.SaveWeChatBill(bills, key, "S1", out del), svc.SaveWeChatBill(xml, key, out del) });
            // The last xml save removed 4 rows: its own earlier two plus the two the entity save
            // wrote.
            Assert.Equal(4, del);
            // Only the REFUND row has a refund fee, so 0 + 4 gives 4, and the fee filter matching
            // shows 0.00010 stored as 0.0001.
            Assert.Equal(4m, DbHelper.Scalar("SELECT sum(refund_fee) FROM h_org_wechatbill WHERE bill_date = @p0 AND out_trade_no = @p0 AND fee = 0.0001", key));
            File.Delete(file);
        }

        [Fact]
        public void SendBackHandsUnsentTransactionsAndEndedActions()
        {
            // A barcode payment of "5" whose amount the posted record later shows as "5.00".
            svc.InsertAliPayF2FDBInfo(new AlipayF2FOrderPayInput { out_trade_no = key, total_amount = "5" }, new AlipayTradePayResponse());
            svc.SaveQrPayTransLog("1", key, "A", "Alipay", System.Configuration.ConfigurationManager.AppSettings["hospital"]);
            var sent = new List<Dictionary<string, string>>();
            Func<Dictionary<string, string>, string> post = r => { sent.Add(r); return "ok"; };
            // Two rounds, yet Single below finds the row posted only once, so a row that has been
            // posted is not sent again.
            svc.SendBackQrTransData(post);
            svc.SendBackQrTransData(post);
            Assert.Equal("5.00", sent.Single(r => r["out_trade_no"] == key)["total_amount"]);

            // The returned id appears in the posted text once the action is ended.
            string id = svc.BeginSaveAction(new SaveActionIn { TerminalCode = "T01", ActionName = "pay", Content = key });
            var actions = new List<string>();
            Func<string, string> postAction = a => { actions.Add(a); return "ok"; };
            // An action that has begun but not ended is not posted.
            svc.SendBackActionData(postAction);
            Assert.DoesNotContain(actions, a => a.Contains(key));
            svc.EndSaveAction(id);
            // After EndSaveAction, two rounds post the action exactly once.
            svc.SendBackActionData(postAction);
            svc.SendBackActionData(postAction);
            Assert.Single(actions, a => a.Contains(key) && a.Contains(id));
        }

        [Fact]
        public void SendBackTransDataHandsAtMostRowCountPerCall()
        {
            // key is the last argument of SaveQrPayTransLog and the first of SendBackTransData,
            // which limits the rows to this test.
            var dal = new SSMProvider();
            foreach (string sn in new[] { "0", "1", "2" })
            {
                dal.SaveQrPayTransLog(sn, key, null, "Alipay", key);
            }
            Func<Dictionary<string, string>, string> post = r => "ok";
            // With a batch size of 2 over three unsent rows, the first call sends 2, the next 1,
            // and the third finds none and returns 0.
            Assert.Equal(new[] { 2, 1, 0 }, new[] { dal.SendBackTransData(key, 2, post), dal.SendBackTransData(key, 2, post), dal.SendBackTransData(key, 2, post) });
            // a failing post leaves the row unsent and ends the loop of the caller
            dal.SaveQrPayTransLog("3", key, null, "Alipay", key);
            Assert.Equal(-1, dal.SendBackTransData(key, 2, r => throw new InvalidOperationException()));
            // The row kept back by the failure goes out on the next call with a working post.
            Assert.Equal(1, dal.SendBackTransData(key, 2, post));
        }
    }
}
