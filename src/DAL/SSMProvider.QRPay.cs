/*
 * Records QR-code, barcode and Feifan payment orders, their payments, cancellations and refunds,
 * and imports platform, bank and UnionPay reconciliation bills. One private helper per operation
 * (insert, mark paid, refund, refund query, order read, refund list) takes the order table name,
 * and the public methods supply the table constant and the state string each channel uses. Table
 * names come only from the constants and are concatenated into the SQL; every value is a bound
 * parameter. Most writes run inside DbHelper.Try with -1 as the fallback, and the helpers forward
 * the public caller's name. Bill imports insert a whole list in one statement by binding one array
 * per column and expanding them with unnest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using MedicalManage.Interface.Query.Terminal;
using MedicalManage.Interface.Query.Terminal.Bills;
using PayLib.Entity.Feifan;

namespace MedicalManage.Interface.DAL.GALNOVIK
{
    /// <summary>
    /// 数据访问层
    /// </summary>
    public partial class SSMProvider
    {
        /// <summary>订单表</summary>
        private const string AliOrder = "h_org_medalipayorder", WxOrder = "h_org_medwechatorder", CupOrder = "h_org_chinaunipayorder", FeifanOrder = "h_org_feifanorder";

        /// <summary>
        /// Amount is text cast to numeric in SQL. The m parameter is forwarded explicitly, so
        /// DbHelper.Try receives the public method's name and not "QrInsert" or "QrBarPay".
        /// </summary>
        private static int QrInsert(string table, string outTradeNo, string tradeNo, string personId, string terminal, string amount, string state, string payTime, string msg, string json, [CallerMemberName] string m = null)
        {
            // Returns the affected row count, or -1 when DbHelper.Try takes its fallback.
            return DbHelper.Try(() => DbHelper.Execute("INSERT INTO " + table + " (out_trade_no, trade_no, person_id, terminal_code, total_amount, state, pay_time, error_msg, request_json) VALUES (@p0, @p1, @p2, @p3, @p4::numeric, @p5, @p6, @p7, @p8)",
                outTradeNo, tradeNo, personId, terminal, amount, state, payTime, msg, json), -1, m);
        }

        private static int QrBarPay(string table, string paid, string wait, QRBarPayInput i, QRBarPayOutput o, [CallerMemberName] string m = null)
        {
            // Result "0" is the only value treated as success; any other value is recorded as a
            // pending order carrying the channel's message.
            bool ok = o.Result == "0";
            // On success the order gets the paid state and the local time as "yyyy-MM-dd
            // HH:mm:ss", with no error text. Otherwise it gets the wait state, no pay time, and
            // o.Message as error_msg. For example, a WeChat barcode call with Result "1" stores
            // state USERPAYING.
            return QrInsert(table, i.OutTradeNo, o.TradeNo, i.PersonId, i.TerminalCode, i.TotalAmount, ok ? paid : wait, ok ? DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") : null, ok ? null : o.Message, null, m);
        }

        private static int QrPaid(string table, string state, QRPayQueryOutput o, [CallerMemberName] string m = null)
        {
            // COALESCE keeps a previously stored trade number when the query output has none.
            // pay_time is always overwritten with o.PayTime, even when that value is null.
            return DbHelper.Try(() => DbHelper.Execute("UPDATE " + table + " SET state = @p1, trade_no = COALESCE(@p2, trade_no), pay_time = @p3, updated = now() WHERE out_trade_no = @p0",
                o.OutTradeNo, state, o.TradeNo, o.PayTime), -1, m);
        }

        /// <summary>退款：累加已退金额；state 为 null 时不改状态</summary>
        private static int QrRefund(string table, string state, QRPayRefundInput i, QRPayRefundOutput o, [CallerMemberName] string m = null)
        {
            // Each call adds the refund amount, so an order with total_refund 10.00 and a refund
            // of "5.00" ends at 15.00. A repeated call for the same refund adds it again.
            return DbHelper.Try(() => DbHelper.Execute("UPDATE " + table + " SET total_refund = total_refund + @p1::numeric, gmt_refund_pay = @p2, state = COALESCE(@p3, state), updated = now() WHERE out_trade_no = @p0",
                i.OutTradeNo, i.RefundAmount, o.RefundTime, state), -1, m);
        }

        /// <summary>退款查询：记下渠道确认退回的金额（不再累加已退金额）</summary>
        private static int QrRefundQuery(string table, string state, QRPayRefundQueryInput i, QRPayRefundQueryOutput o, [CallerMemberName] string m = null)
        {
            // The null-state case is what the Alipay callers use, so only send_back_fee and
            // updated change for Alipay.
            return DbHelper.Try(() => DbHelper.Execute("UPDATE " + table + " SET send_back_fee = @p1::numeric, state = COALESCE(@p2, state), updated = now() WHERE out_trade_no = @p0",
                i.OutTradeNo, o.RefundAmount, state), -1, m);
        }

        private static QRPayOrderQueryOutput QrOrder(string table, string outTradeNo, [CallerMemberName] string m = null)
        {
            // Amounts are returned as text. An unknown out_trade_no gives the "订单不存在" result.
            return DbHelper.First<QRPayOrderQueryOutput>("订单不存在", "SELECT out_trade_no AS OutTradeNo, trade_no AS TradeNo, total_amount::text AS TotalFee, total_refund::text AS TotalRefund FROM " + table + " WHERE out_trade_no = @p0",
                new object[] { outTradeNo }, m);
        }

        /// <summary>该订单在 refund_trade 中的每笔退款（TotalRefund 为该笔退款金额）</summary>
        private static List<QRPayOrderQueryOutput> QrRefunds(string table, string outTradeNo, [CallerMemberName] string m = null)
        {
            // The value is negated because refund_trade stores refunds as negative amounts, so a
            // stored -5.00 is returned as TotalRefund "5.00". Every row carries Result "0" and the
            // order's total_amount, and DbHelper.Try falls back to null.
            return DbHelper.Try(() => DbHelper.List<QRPayOrderQueryOutput>("SELECT '0' AS Result, r.out_trade_no AS OutTradeNo, r.trade_no AS TradeNo, r.out_request_no AS OutRequestNo, o.total_amount::text AS TotalFee, (-r.refund_amount)::text AS TotalRefund FROM refund_trade r JOIN " + table + " o ON o.out_trade_no = r.out_trade_no WHERE r.out_trade_no = @p0 ORDER BY r.created",
                outTradeNo), null, m);
        }

        public int InsertFeifanOrderInfo(FeifanOrderPreCreatInput input, string precreat_json, string trade_no)
        {
            // Feifan pre-create orders start in WAIT_BUYER_PAY with no person or terminal, and the
            // raw pre-create JSON goes into request_json.
            return QrInsert(FeifanOrder, input.out_trade_no, trade_no, null, null, input.total_amount, "WAIT_BUYER_PAY", null, null, precreat_json);
        }

        public int UpdateFeifanErrorInfo(string out_trade_no, string error_code, string error_msg)
        {
            return DbHelper.Try(() => DbHelper.Execute("UPDATE " + FeifanOrder + " SET error_code = @p1, error_msg = @p2, updated = now() WHERE out_trade_no = @p0", out_trade_no, error_code, error_msg), -1);
        }

        public int UpdateFeifanCanCelInfo(FeifanOrderCancelInput input, string cancel_json)
        {
            // Cancellation always sets TRADE_CLOSED and keeps the cancel response JSON.
            return DbHelper.Try(() => DbHelper.Execute("UPDATE " + FeifanOrder + " SET state = 'TRADE_CLOSED', response_json = @p1, updated = now() WHERE out_trade_no = @p0", input.out_trade_no, cancel_json), -1);
        }

        public int UpdateFeifanQueryInfo(string query_json, FeifanTradeQueryResponse state)
        {
            // The state comes from the channel's trade_status, with the order located by its
            // out_trade_no.
            return DbHelper.Try(() => DbHelper.Execute("UPDATE " + FeifanOrder + " SET state = @p1, response_json = @p2, updated = now() WHERE out_trade_no = @p0", state.out_trade_no, state.trade_status, query_json), -1);
        }

        /// <summary>累加已退金额，并把这笔退款（out_request_no）记入 refund_trade</summary>
        public int UpdateFeifanRefundInfo(FeifanOrderRefundInput input, string refund_json, string gmt_refund_pay, string refundfee, string sendbackfee, string out_request_no)
        {
            // @p1 is used twice: added to total_refund and stored negated in refund_trade. A
            // refund of "5.00" therefore adds 5.00 and records -5.00. If no order matches, the CTE
            // returns nothing, no refund_trade row is written, and the count is 0.
            return DbHelper.Try(() => DbHelper.Execute("WITH u AS (UPDATE " + FeifanOrder + " SET total_refund = total_refund + @p1::numeric, send_back_fee = @p2::numeric, gmt_refund_pay = @p3, response_json = @p4, updated = now() WHERE out_trade_no = @p0 RETURNING out_trade_no, trade_no) "
                + "INSERT INTO refund_trade (out_trade_no, out_request_no, refund_amount, trade_no) SELECT out_trade_no, @p5, -@p1::numeric, trade_no FROM u",
                input.out_trade_no, refundfee, sendbackfee, gmt_refund_pay, refund_json, out_request_no), -1);
        }

        /// <summary>找到返回 1，否则 0</summary>
        public int GetFeifanOrderInfoFromOutTradeNo(string outTrade, out string tradeNo, out string totalFee, out string totalRefund)
        {
            // The out values are copied from the lookup result whether or not the order was found.
            var o = QrOrder(FeifanOrder, outTrade);
            tradeNo = o.TradeNo;
            totalFee = o.TotalFee;
            totalRefund = o.TotalRefund;
            // Converts the string result code into the 1/0 convention this method's callers use.
            return o.Result == "0" ? 1 : 0;
        }

        public int AddRefundRequest(string outTradeNo, string tradeNo, string totalFee, string refundFee, string type, string returnResult)
        {
            // Fees arrive as text and are cast to numeric; the raw channel return text is stored
            // alongside.
            return DbHelper.Try(() => DbHelper.Execute("INSERT INTO h_org_refundrequest (out_trade_no, trade_no, total_fee, refund_fee, type, return_result) VALUES (@p0, @p1, @p2::numeric, @p3::numeric, @p4, @p5)",
                outTradeNo, tradeNo, totalFee, refundFee, type, returnResult), -1);
        }

        public int RemoveBills(string billDate)
        {
            // Half-open range: from midnight of billDate up to, but not including, midnight of the
            // next day, because date + 1 adds one day in PostgreSQL.
            return DbHelper.Try(() => DbHelper.Execute("DELETE FROM h_org_platformbill WHERE trade_time >= @p0::date AND trade_time < @p0::date + 1", billDate), -1);
        }

        public int SaveBills(List<Bill> bills)
        {
            // Seven arrays are built from the same list in the same order, so unnest lines them up
            // by index into one row per bill. An empty list inserts no rows. The SELECT * column
            // order must match the insert column list.
            return DbHelper.Try(() => DbHelper.Execute("INSERT INTO h_org_platformbill (id, platform_id, platform_name, source, trade_time, trade_no, amount) SELECT * FROM unnest(@p0::uuid[], @p1::int[], @p2::text[], @p3::text[], @p4::timestamp[], @p5::text[], @p6::numeric[])",
                bills.Select(b => b.Id).ToArray(), bills.Select(b => b.PlatformId).ToArray(), bills.Select(b => b.PlatformName).ToArray(), bills.Select(b => b.Source).ToArray(),
                bills.Select(b => b.TradeTime).ToArray(), bills.Select(b => b.TradeNo).ToArray(), bills.Select(b => b.Amount).ToArray()), -1);
        }

        public int InserAlipayBarCodePayDBInfo(QRBarPayInput input, QRBarPayOutput output)
        {
            return QrBarPay(AliOrder, "TRADE_SUCCESS", "WAIT_BUYER_PAY", input, output);
        }

        public int InserWeChatBarCodePayDBInfo(QRBarPayInput input, QRBarPayOutput output)
        {
            // WeChat uses its own state names, SUCCESS and USERPAYING, where the other two
            // channels use TRADE_SUCCESS and WAIT_BUYER_PAY.
            return QrBarPay(WxOrder, "SUCCESS", "USERPAYING", input, output);
        }

        public int InsertChinaUnipayBarCodePayDBInfo(QRBarPayInput input, QRBarPayOutput output)
        {
            return QrBarPay(CupOrder, "TRADE_SUCCESS", "WAIT_BUYER_PAY", input, output);
        }

        /// <summary>订单所在的表给出支付类型（EnumQRPay 的名称），找不到为空串</summary>
        public string GetTradeNoPayType(string outTradeNo)
        {
            // LIMIT 1 applies to the whole UNION ALL. When no table holds the number the scalar is
            // null and the method returns "". A failure also falls back to "".
            return DbHelper.Try(() => DbHelper.Scalar("SELECT 'Alipay' FROM " + AliOrder + " WHERE out_trade_no = @p0 UNION ALL SELECT 'Wechat' FROM " + WxOrder + " WHERE out_trade_no = @p0 "
                + "UNION ALL SELECT 'ChinaUnipay' FROM " + CupOrder + " WHERE out_trade_no = @p0 LIMIT 1", outTradeNo) as string ?? "", "");
        }

        public int InsertAliPayF2FDBInfo(QRPayPreCreatInput input)
        {
            return QrInsert(AliOrder, input.OutTradeNo, null, input.PersonId, input.TerminalCode, input.TotalAmount, "WAIT_BUYER_PAY", null, null, null);
        }

        public int InsertWeChatPayDBInfo(QRPayPreCreatInput input)
        {
            // A WeChat pre-create order starts in NOTPAY, while the Alipay and UnionPay ones start
            // in WAIT_BUYER_PAY.
            return QrInsert(WxOrder, input.OutTradeNo, null, input.PersonId, input.TerminalCode, input.TotalAmount, "NOTPAY", null, null, null);
        }

        public int InsertChinaUnipayDBInfo(QRPayPreCreatInput input)
        {
            return QrInsert(CupOrder, input.OutTradeNo, null, input.PersonId, input.TerminalCode, input.TotalAmount, "WAIT_BUYER_PAY", null, null, null);
        }

        public int UpdateChinaUnipayCancelOrder(string outTradeNo)
        {
            // Only the UnionPay table has a cancel method here; it sets TRADE_CLOSED without
            // storing a response.
            return DbHelper.Try(() => DbHelper.Execute("UPDATE " + CupOrder + " SET state = 'TRADE_CLOSED', updated = now() WHERE out_trade_no = @p0", outTradeNo), -1);
        }

        public int UpdateAliPayF2FPaySuccess(QRPayQueryOutput output)
        {
            return QrPaid(AliOrder, "TRADE_SUCCESS", output);
        }

        public int UpdateWeChatPaySuccess(QRPayQueryOutput output)
        {
            return QrPaid(WxOrder, "SUCCESS", output);
        }

        public int UpdateChinaUnipaySuccess(QRPayQueryOutput output)
        {
            return QrPaid(CupOrder, "TRADE_SUCCESS", output);
        }

        public int UpdateAliPayF2FRefundInfo(QRPayRefundInput input, QRPayRefundOutput output)
        {
            // A null state leaves an Alipay order's state unchanged after a refund; WeChat and
            // UnionPay switch to their refund state.
            return QrRefund(AliOrder, null, input, output);
        }

        public int UpdateWeChatRefundDBInfo(QRPayRefundInput input, QRPayRefundOutput output)
        {
            return QrRefund(WxOrder, "REFUND", input, output);
        }

        public int UpdateChinaUnipayRefundDBInfo(QRPayRefundInput input, QRPayRefundOutput output)
        {
            return QrRefund(CupOrder, "TRADE_REFUND", input, output);
        }

        public int UpdateAliPayF2FRefundInfo(QRPayRefundQueryInput input, QRPayRefundQueryOutput output)
        {
            // This overload takes the refund query types and writes the confirmed amount rather
            // than adding to the refunded total.
            return QrRefundQuery(AliOrder, null, input, output);
        }

        public int UpdateWeChatRefundDBInfo(QRPayRefundQueryInput input, QRPayRefundQueryOutput output)
        {
            return QrRefundQuery(WxOrder, "REFUND", input, output);
        }

        public int UpdateChinaUnipayRefundDBInfo(QRPayRefundQueryInput input, QRPayRefundQueryOutput output)
        {
            return QrRefundQuery(CupOrder, "TRADE_REFUND", input, output);
        }

        public QRPayOrderQueryOutput GetAlipayOrderInfoFromTradeNo(string outTradeNo)
        {
            return QrOrder(AliOrder, outTradeNo);
        }

        public QRPayOrderQueryOutput GetWeChatOrderInfoFromOutTradeNo(string outTradeNo)
        {
            return QrOrder(WxOrder, outTradeNo);
        }

        public QRPayOrderQueryOutput GetChinaUnipayOrderInfoFromOutTradeNo(string outTradeNo)
        {
            return QrOrder(CupOrder, outTradeNo);
        }

        public List<QRPayOrderQueryOutput> GetAlipayRefundOrderInfoFromTradeNo(string outTradeNo)
        {
            return QrRefunds(AliOrder, outTradeNo);
        }

        public List<QRPayOrderQueryOutput> GetWeChatRefundOrderInfoFromOutTradeNo(string outTradeNo)
        {
            return QrRefunds(WxOrder, outTradeNo);
        }

        public List<QRPayOrderQueryOutput> GetChinaUnipayRefundOrderInfoFromOutTradeNo(string outTradeNo)
        {
            return QrRefunds(CupOrder, outTradeNo);
        }

        /// <summary>删除结算日期为 billDate 的银行账单</summary>
        public int RemoveBankBills(string billDate)
        {
            // settlement_date is compared as eight-digit year-month-day text, so billDate is
            // parsed as a date and reformatted before matching.
            return DbHelper.Try(() => DbHelper.Execute("DELETE FROM h_org_bankbill WHERE settlement_date = to_char(@p0::date, 'YYYYMMDD')", billDate), -1);
        }

        public int SaveBankBills(List<BankBill> bills)
        {
            // Projects one string field of every bill into an array so that each column becomes
            // one array parameter.
            Func<Func<BankBill, string>, string[]> c = f => bills.Select(f).ToArray();
            // Id is projected separately because c only accepts string fields. Transaction time
            // and amounts are bound as text and cast to timestamp[] and numeric[] in SQL.
            return DbHelper.Try(() => DbHelper.Execute("INSERT INTO h_org_bankbill (id, merchant_no, bank_terminal_no, pos_serial, bank_card_no, bank_transe_time, transe_amount, charge_amount, settlement_amount, settlement_date) "
                + "SELECT * FROM unnest(@p0::uuid[], @p1::text[], @p2::text[], @p3::text[], @p4::text[], @p5::timestamp[], @p6::numeric[], @p7::numeric[], @p8::numeric[], @p9::text[])",
                bills.Select(b => b.Id).ToArray(), c(b => b.merchantNO), c(b => b.bankTerminalNO), c(b => b.posSerial), c(b => b.bankCardNO), c(b => b.bankTranseTime),
                c(b => b.transeAmount), c(b => b.chargeAmount), c(b => b.settlementAmount), c(b => b.settlementDate)), -1);
        }

        public int RemoveBillOfChinaUnipay(string billDate, string sellerName)
        {
            // bill_date is compared as the given string, without the date conversion used for bank
            // bills.
            return DbHelper.Try(() => DbHelper.Execute("DELETE FROM h_org_chinaunipaybill WHERE bill_date = @p0 AND seller_name = @p1", billDate, sellerName), -1);
        }

        /// <summary>字段原文去掉首尾空白后入库</summary>
        public int SaveBillChinaUnipay(List<ChinaUnipayBill> bills)
        {
            // Trims each field and keeps null fields as null through the ?. operator; " 12.00 " is
            // stored as "12.00".
            Func<Func<ChinaUnipayBill, string>, string[]> c = f => bills.Select(b => f(b)?.Trim()).ToArray();
            // Generates "@p0::text[]" through "@p12::text[]". The 13 placeholders must match both
            // the 13 columns and the 13 arrays passed after them.
            return DbHelper.Try(() => DbHelper.Execute("INSERT INTO h_org_chinaunipaybill (bill_date, seller_name, trade_code, trace_no, trans_time, account_no, amount, query_id, order_no, merchant_fee, settle_amount, merchant_code, terminal_no) SELECT * FROM unnest("
                + string.Join(", ", Enumerable.Range(0, 13).Select(n => "@p" + n + "::text[]")) + ")",
                c(b => b.BillDate), c(b => b.SellerName), c(b => b.TradeCode), c(b => b.TraceNo), c(b => b.TransTime), c(b => b.AccountNo), c(b => b.Amount),
                c(b => b.QueryId), c(b => b.OrderNo), c(b => b.MerchantFee), c(b => b.SettleAmount), c(b => b.MerchantCode), c(b => b.TerminalNo)), -1);
        }
    }
}
