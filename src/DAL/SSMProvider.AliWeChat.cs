/*
 * Payment-side data access for Alipay face-to-face and WeChat orders. It inserts and updates rows
 * in the tables named by AliOrder and WxOrder, tracks refunds through refund_trade, stores daily
 * bill files and pushes unsent transaction and terminal-action rows to a sender supplied by the
 * caller. Amounts are stored in yuan, and WeChat amounts in fen are divided by 100 in the SQL.
 * Most methods go through DbHelper.Try, so a database error is logged and comes back as -1, an
 * empty list or null instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using MedicalManage.Common.Serialize;
using MedicalManage.Common.Log4Net;
using MedicalManage.Constant;
using MedicalManage.Interface.Query.Terminal.Other;
using PayLib.Entity.AliPayF2F;
using PayLib.Entity.WeChat;

namespace MedicalManage.Interface.DAL.GALNOVIK
{
    /// <summary>
    /// 数据访问层
    /// </summary>
    public partial class SSMProvider
    {
        /// <summary>写订单；金额按 unit（元 1，分 100）折成元</summary>
        private static int InsertOrder(string name, string table, string outTradeNo, string tradeNo, string personId, string amount, string buyerAmount, int unit, string state, string payTime, string json)
        {
            // Amounts arrive as text and are cast to numeric, then divided by unit: WeChat "1250"
            // / 100 gives 12.50 and Alipay "12.50" / 1 stays 12.50. A null buyerAmount stays NULL.
            // name is passed to Try because CallerMemberName would otherwise log "InsertOrder".
            return DbHelper.Try(() => DbHelper.Execute("INSERT INTO " + table + " (out_trade_no, trade_no, person_id, total_amount, buyer_pay_amount, state, pay_time, response_json) VALUES (@p0, @p1, @p2, @p3::numeric / @p8, @p4::numeric / @p8, @p5, @p6, @p7)",
                outTradeNo, tradeNo, personId, amount, buyerAmount, state, payTime, json, unit), -1, name);
        }

        /// <summary>更新订单状态</summary>
        private static int SetOrderState(string name, string table, string outTradeNo, string state)
        {
            // Returns the number of rows updated, which is 0 when no order has that number.
            return DbHelper.Try(() => DbHelper.Execute("UPDATE " + table + " SET state = @p1, updated = now() WHERE out_trade_no = @p0", outTradeNo, state), -1, name);
        }

        /// <summary>已退金额取 refund_trade 中该订单的合计；退足时状态改为 fullState</summary>
        private static int UpdateRefund(string name, string table, string outTradeNo, string tradeNo, string json, string gmtRefund, string sendBackFee, string fullState)
        {
            // refund_trade stores refunds as negative amounts, so -SUM gives the positive refunded
            // total: rows -3 and -2 give 5. The aggregate subquery always yields one row, so an
            // order with no refunds still updates, with total 0. The state becomes fullState only
            // once the total reaches total_amount. trade_no is filled only if it was empty, and an
            // empty sendBackFee is stored as NULL.
            return DbHelper.Try(() => DbHelper.Execute("UPDATE " + table + " o SET total_refund = r.s, state = CASE WHEN r.s >= o.total_amount THEN @p5 ELSE o.state END, trade_no = COALESCE(o.trade_no, @p1), response_json = @p2, gmt_refund_pay = @p3, send_back_fee = NULLIF(@p4, '')::numeric, updated = now() "
                + "FROM (SELECT -COALESCE(SUM(refund_amount), 0) AS s FROM refund_trade WHERE out_trade_no = @p0) r WHERE o.out_trade_no = @p0", outTradeNo, tradeNo, json, gmtRefund, sendBackFee, fullState), -1, name);
        }

        /// <summary>按商户订单号读订单（金额为元）；返回找到的行数，出错 -1</summary>
        private static int OrderInfo(string name, string table, string outTrade, out string tradeNo, out string totalFee, out string totalRefund, out string buyerPayAmount)
        {
            // The amounts are cast to text, so they come back as yuan strings. No matching row
            // leaves every out value null and returns 0; a database error also leaves them null
            // but returns -1.
            DataTable t = DbHelper.Try(() => DbHelper.Query("SELECT trade_no, total_amount::text, total_refund::text, buyer_pay_amount::text FROM " + table + " WHERE out_trade_no = @p0", outTrade), null, name);
            object[] r = t != null && t.Rows.Count > 0 ? t.Rows[0].ItemArray : new object[4];
            tradeNo = r[0] as string;
            totalFee = r[1] as string;
            totalRefund = r[2] as string;
            buyerPayAmount = r[3] as string;
            return t == null ? -1 : t.Rows.Count;
        }

        /// <summary>某人近 days 天的订单</summary>
        private static List<T> PersonOrders<T>(string table, string columns, string personId, int days) where T : new()
        {
            // days multiplies a one-day interval, so 7 means the last 7 × 24 hours before now,
            // newest first. Errors are logged as "Get" plus the table name plus "List".
            return DbHelper.Try(() => DbHelper.List<T>("SELECT " + columns + " FROM " + table + " WHERE person_id = @p0 AND created >= now() - @p1 * interval '1 day' ORDER BY created DESC", personId, days), new List<T>(), "Get" + table + "List");
        }

        /// <summary>条码付款成功后写订单</summary>
        public int InsertAliPayF2FDBInfo(AlipayF2FOrderPayInput input, AlipayTradePayResponse tradePayResponse)
        {
            // The paid amount comes from the Alipay response when present, otherwise from the
            // order total. Unit 1 is used because Alipay amounts are already in yuan.
            return InsertOrder("InsertAliPayF2FDBInfo", AliOrder, input.out_trade_no, tradePayResponse.trade_no, input.person_id, input.total_amount,
                tradePayResponse.buyer_pay_amount ?? input.total_amount, 1, AliPayF2FOrderState.TRADE_SUCCESS.ToString(), tradePayResponse.gmt_payment, null);
        }

        /// <summary>预下单后写订单，等待付款</summary>
        public int InsertAliPayF2FDBInfo(AlipayF2FOrderPreCreatInput input, string precreat_json)
        {
            // No trade number exists yet. The precreate response JSON is kept, and the order
            // starts as WAIT_BUYER_PAY.
            return InsertOrder("InsertAliPayF2FDBInfo", AliOrder, input.out_trade_no, null, input.person_id, input.total_amount, null, 1, AliPayF2FOrderState.WAIT_BUYER_PAY.ToString(), null, precreat_json);
        }

        public int UpdateAliPayF2FCancelInfo(string out_trade_no)
        {
            return SetOrderState("UpdateAliPayF2FCancelInfo", AliOrder, out_trade_no, AliPayF2FOrderState.TRADE_CLOSED.ToString());
        }

        /// <summary>轮询结果：状态与应答 json；付款成功时实付额缺省取订单金额</summary>
        public int UpdateAliPayF2FQueryInfo(AlipayF2FOrderQueryInput input, string query_json, AliPayF2FOrderState state)
        {
            // buyer_pay_amount is changed only when the new state is TRADE_SUCCESS and no amount
            // was stored yet. In that case it takes total_amount.
            return DbHelper.Try(() => DbHelper.Execute("UPDATE " + AliOrder + " SET state = @p1, response_json = @p2, buyer_pay_amount = CASE WHEN @p1 = 'TRADE_SUCCESS' THEN COALESCE(buyer_pay_amount, total_amount) ELSE buyer_pay_amount END, updated = now() WHERE out_trade_no = @p0",
                input.out_trade_no, state.ToString(), query_json), -1);
        }

        public int UpdateAliPayF2FRefundInfo(AliPayF2FOrderRefundInput input, string refund_json, string gmt_refund_pay, string refundfee, string sendbackfee)
        {
            // The refunded total is recomputed from refund_trade, so this refund must already be
            // recorded there (for example through SaveRefundTrade) for the update to count it.
            // Reaching the full amount closes the order.
            return UpdateRefund("UpdateAliPayF2FRefundInfo", AliOrder, input.out_trade_no, input.trade_no, refund_json, gmt_refund_pay, sendbackfee, AliPayF2FOrderState.TRADE_CLOSED.ToString());
        }

        /// <summary>退款查询确认：该退款请求号尚未记录时补记（元，负数），再更新订单</summary>
        public int UpdateAliPayF2FRefundInfo(AlipayF2FRefundQueryOutput output, string refund_json, string gmt_refund_pay, string refundfee, string sendbackfee)
        {
            // The negated amount is inserted only if this pair of out_trade_no and out_request_no
            // is not already recorded. Repeated confirmations of the same request therefore count
            // once: "5.00" is stored as -5.00 the first time and skipped afterwards. A database
            // error returns -1 before the order is touched.
            if (DbHelper.Try(() => DbHelper.Execute("INSERT INTO refund_trade (out_trade_no, out_request_no, refund_amount) SELECT @p0, @p1, -@p2::numeric WHERE NOT EXISTS (SELECT 1 FROM refund_trade WHERE out_trade_no = @p0 AND out_request_no = @p1)",
                output.out_trade_no, output.out_request_no, refundfee), -1) < 0)
            {
                return -1;
            }
            return UpdateRefund("UpdateAliPayF2FRefundInfo", AliOrder, output.out_trade_no, null, refund_json, gmt_refund_pay, sendbackfee, AliPayF2FOrderState.TRADE_CLOSED.ToString());
        }

        public int UpdateAliPayF2FErrorInfo(string out_trade_no, string error_code, string error_msg)
        {
            return DbHelper.Try(() => DbHelper.Execute("UPDATE " + AliOrder + " SET error_code = @p1, error_msg = @p2, updated = now() WHERE out_trade_no = @p0", out_trade_no, error_code, error_msg), -1);
        }

        public List<AliPayF2FOrderInfo> GetAliPayF2FOrderList(string personid, int days)
        {
            return PersonOrders<AliPayF2FOrderInfo>(AliOrder, "out_trade_no, trade_no, total_amount::text AS total_amount", personid, days);
        }

        public int GetAlipayOrderInfoFromTradeNo(string outTrade, out string tradeNo, out string totalFee, out string totalRefund, out string buyerPayAmount)
        {
            return OrderInfo("GetAlipayOrderInfoFromTradeNo", AliOrder, outTrade, out tradeNo, out totalFee, out totalRefund, out buyerPayAmount);
        }

        /// <summary>
        /// 记录一笔退款，金额为调用方算好的带符号金额
        /// </summary>
        public int SaveRefundTrade(string outTradeNo, string outRequestNo, decimal refundAmount, string tradeNo)
        {
            // There is no Try here, so database exceptions reach the caller. UpdateRefund sums
            // this column with its sign flipped, so a refund of 5 stored as -5 adds 5 to
            // total_refund.
            return DbHelper.Execute("INSERT INTO refund_trade (out_trade_no, out_request_no, refund_amount, trade_no) VALUES (@p0, @p1, @p2, @p3)", outTradeNo, outRequestNo, refundAmount, tradeNo);
        }

        public int RemoveBillOfAlipay(string billDate)
        {
            return RemoveBillOfAlipay(billDate, null);
        }

        /// <summary>删除该日（及该商户，sellerName 为 null 时不限）的账单行</summary>
        public int RemoveBillOfAlipay(string billDate, string sellerName)
        {
            // The @p1::text IS NULL test lets one statement serve both overloads. The cast lets
            // PostgreSQL type the null parameter. The method returns the number of rows deleted.
            return DbHelper.Try(() => DbHelper.Execute("DELETE FROM h_org_alipaybill WHERE bill_date = @p0 AND (@p1::text IS NULL OR seller_name = @p1)", billDate, sellerName), -1);
        }

        /// <summary>读 SerializeHelper 写出的账单 XML 并保存</summary>
        public int SaveBillOfAlipay(string xmlData)
        {
            // An XML parse failure is caught by the outer Try and returns -1; the inner overload
            // has its own Try around the insert.
            return DbHelper.Try(() => SaveBillOfAlipay(SerializeHelper.ConvertXmlToObject<List<AliPayF2FBill>>(xmlData), xmlData), -1);
        }

        public int SaveBillOfAlipay(List<AliPayF2FBill> bills, string xmlData)
        {
            // ExecuteBatch inserts the whole bill list in one transaction, so one bad row rolls
            // back the entire file and Try returns -1. Empty amount strings become NULL through
            // NULLIF instead of failing the numeric cast.
            return DbHelper.Try(() => DbHelper.ExecuteBatch("INSERT INTO h_org_alipaybill (bill_date, seller_name, trade_no, out_trade_no, biz_type, create_time, finish_time, total_amount, receipt_amount, refund_no, service_fee) "
                + "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, NULLIF(@p7, '')::numeric, NULLIF(@p8, '')::numeric, @p9, NULLIF(@p10, '')::numeric)",
                bills.Select(b => new object[] { b.BillDate, b.SellerName, b.TradeNo, b.OutTradeNo, b.BizType, b.CreateTime, b.FinishTime, b.TotalAmount, b.ReceiptAmount, b.RefundNo, b.ServiceFee })), -1);
        }

        /// <summary>被扫付款成功后写订单，微信金额为分，存元</summary>
        public int InsertWeChatPayDBInfo(WeChatBarCodePayInput input, MicroPayResult microPayResult)
        {
            // WeChat amounts are in fen, hence unit 100. cash_fee falls back to total_fee, and the
            // order is stored as SUCCESS.
            return InsertOrder("InsertWeChatPayDBInfo", WxOrder, input.out_trade_no, microPayResult.transaction_id, input.person_id, input.total_fee,
                microPayResult.cash_fee ?? input.total_fee, 100, "SUCCESS", microPayResult.time_end, null);
        }

        /// <summary>统一下单后写订单，等待付款</summary>
        public int InsertWeChatPayDBInfo(WeChatOrderPreCreatInput input, UnifiedOrderEntity unifiedorderResult, UnifiedOrderResult result)
        {
            // The code_url and prepay_id are joined into a small JSON string that is stored as the
            // response json. The order starts as NOTPAY.
            return InsertOrder("InsertWeChatPayDBInfo", WxOrder, input.out_trade_no, null, input.person_id, input.total_fee, null, 100, "NOTPAY", null,
                "{\"code_url\":\"" + unifiedorderResult.code_url + "\",\"prepay_id\":\"" + result.prepay_id + "\"}");
        }

        /// <summary>库中订单（商户订单号或微信订单号）是否已付款成功</summary>
        public WeChatOrderQueryWithDBOutput GetWeChatDBPayState(string tradeNO)
        {
            // Either order number can match. A database error makes Try return null, so an error
            // reads the same as unpaid: IsSuccess false.
            return new WeChatOrderQueryWithDBOutput { IsSuccess = DbHelper.Try(() => DbHelper.Scalar("SELECT 1 FROM " + WxOrder + " WHERE (out_trade_no = @p0 OR trade_no = @p0) AND state = 'SUCCESS'", tradeNO), null) != null };
        }

        /// <summary>查询结果：状态、微信订单号、实付额（分转元）、支付时间</summary>
        public int UpdateWeChatPayOrder(WeChatOrderState orderState)
        {
            // COALESCE keeps the stored trade number, amount and pay time when the query result
            // leaves them null. cash_fee "1250" becomes 12.50.
            return DbHelper.Try(() => DbHelper.Execute("UPDATE " + WxOrder + " SET state = @p1, trade_no = COALESCE(@p2, trade_no), buyer_pay_amount = COALESCE(@p3::numeric / 100, buyer_pay_amount), pay_time = COALESCE(@p4, pay_time), updated = now() WHERE out_trade_no = @p0",
                orderState.out_trade_no, orderState.trade_state, orderState.transaction_id, orderState.cash_fee, orderState.time_end), -1);
        }

        /// <summary>退款后更新订单；退款原因与终端记入应答 json</summary>
        public int UpdateWeChatRefundDBInfo(RefundResult result, string refundReason, string terminal)
        {
            var f = new Dictionary<string, string> { { "refund_id", result.refund_id }, { "out_refund_no", result.out_refund_no }, { "refund_fee", result.refund_fee }, { "reason", refundReason }, { "terminal", terminal } };
            // Each value has backslashes escaped before quotes, so the quote escapes are not
            // doubled, and a null value becomes an empty string. The refund time recorded below is
            // the server's local time.
            string json = "{" + string.Join(",", f.Select(p => "\"" + p.Key + "\":\"" + (p.Value ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"")) + "}";
            return UpdateRefund("UpdateWeChatRefundDBInfo", WxOrder, result.out_trade_no, null, json, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), null, "REFUND");
        }

        public int UpdateWeChatCancelDBInfo(string outTradeNO)
        {
            return SetOrderState("UpdateWeChatCancelDBInfo", WxOrder, outTradeNO, "REVOKED");
        }

        public int UpdateWeChatCancelOrder(string out_trade_no)
        {
            return SetOrderState("UpdateWeChatCancelOrder", WxOrder, out_trade_no, "CLOSED");
        }

        public List<WeChatOrderInfo> GetWeChatPayList(string personid, int days)
        {
            return PersonOrders<WeChatOrderInfo>(WxOrder, "out_trade_no, trade_no AS transaction_id", personid, days);
        }

        /// <summary>待定时退款：微信状态为 REFUND（转入退款）而本地尚未退足的订单</summary>
        public List<WeChatOrderInfo> GetWeChatRefundApplicationList()
        {
            // Oldest orders come first. A NULL total_refund makes the comparison unknown, so such
            // rows are not returned.
            return DbHelper.Try(() => DbHelper.List<WeChatOrderInfo>("SELECT out_trade_no, trade_no AS transaction_id FROM " + WxOrder + " WHERE state = 'REFUND' AND total_refund < total_amount ORDER BY created"), new List<WeChatOrderInfo>());
        }

        public int GetWeChatOrderInfoFromOutTradeNo(string outTrade, out string tradeNo, out string totalFee, out string totalRefund, out string buyerPayAmount)
        {
            return OrderInfo("GetWeChatOrderInfoFromOutTradeNo", WxOrder, outTrade, out tradeNo, out totalFee, out totalRefund, out buyerPayAmount);
        }

        public int RemoveBillOfWeChat(string billDate)
        {
            return RemoveBillOfWeChat(billDate, null);
        }

        public int RemoveBillOfWeChat(string billDate, string sellerName)
        {
            return DbHelper.Try(() => DbHelper.Execute("DELETE FROM h_org_wechatbill WHERE bill_date = @p0 AND (@p1::text IS NULL OR seller_name = @p1)", billDate, sellerName), -1);
        }

        public int SaveBillOfWeChat(string xmlData)
        {
            return DbHelper.Try(() => SaveBillOfWeChat(SerializeHelper.ConvertXmlToObject<List<WeChatBill>>(xmlData)), -1);
        }

        public int SaveBillOfWeChat(List<WeChatBill> bills)
        {
            // This follows the same batch rules as the Alipay bill insert: one transaction per
            // file, and empty amounts become NULL.
            return DbHelper.Try(() => DbHelper.ExecuteBatch("INSERT INTO h_org_wechatbill (bill_date, seller_name, trade_time, transaction_id, out_trade_no, trade_type, trade_state, total_fee, refund_id, out_refund_no, refund_fee, refund_status, fee) "
                + "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, NULLIF(@p7, '')::numeric, @p8, @p9, NULLIF(@p10, '')::numeric, @p11, NULLIF(@p12, '')::numeric)",
                bills.Select(b => new object[] { b.BillDate, b.SellerName, b.TradeTime, b.TransactionId, b.OutTradeNo, b.TradeType, b.TradeState, b.TotalFee, b.RefundId, b.OutRefundNo, b.RefundFee, b.RefundStatus, b.Fee })), -1);
        }

        /// <summary>把本院至多 rowCount 条未回传的交易逐条交给 postFunc（列名→值），标记已回传，返回条数；出错 -1</summary>
        public int SendBackTransData(string hospitalSource, int rowCount, Func<Dictionary<string, string>, string> postFunc)
        {
            return DbHelper.Try(() =>
            {
                // Each log row is left-joined to both order tables, and COALESCE prefers the
                // Alipay values over the WeChat ones. LIMIT caps the batch at rowCount rows in id
                // order.
                DataTable t = DbHelper.Query("SELECT l.id, l.sn, l.out_trade_no, l.trade_no, l.pay_mode, l.hospital, to_char(l.created, 'YYYY-MM-DD HH24:MI:SS') AS trans_time, COALESCE(a.total_amount, w.total_amount)::text AS total_amount, COALESCE(a.state, w.state) AS state "
                    + "FROM qr_pay_trans_log l LEFT JOIN " + AliOrder + " a ON a.out_trade_no = l.out_trade_no LEFT JOIN " + WxOrder + " w ON w.out_trade_no = l.out_trade_no WHERE l.sent_time IS NULL AND l.hospital = @p0 ORDER BY l.id LIMIT @p1", hospitalSource, rowCount);
                foreach (DataRow row in t.Rows)
                {
                    // Each row is passed as a column-name-to-text map, with NULL cells as "". The
                    // answer is only logged, and the row is marked sent whatever it says. An
                    // exception from postFunc stops the loop: rows marked so far stay marked, and
                    // Try returns -1.
                    string answer = postFunc(t.Columns.Cast<DataColumn>().ToDictionary(c => c.ColumnName, c => Convert.ToString(row[c])));
                    NeuLogger.Info(LogTypeConstant.LogTypeDB + "$SendBackTransData " + row["id"] + " : " + answer);
                    // Each mark runs on its own connection outside any transaction, so it takes
                    // effect immediately.
                    DbHelper.Execute("UPDATE qr_pay_trans_log SET sent_time = now() WHERE id = @p0", row["id"]);
                }
                return t.Rows.Count;
            }, -1);
        }

        /// <summary>已结束且未回传的操作记录逐条以 json 交给 postFunc，并标记已回传</summary>
        public void SendActionData(Func<string, string> postFunc)
        {
            DbHelper.Try(() =>
            {
                // The hospital comes from the appSettings key "hospital". json_build_object builds
                // one JSON text per row in column 1. Only finished and unsent actions are
                // selected, oldest first.
                DataTable t = DbHelper.Query("SELECT id, json_build_object('id', id, 'hospital', @p0::text, 'terminal_code', terminal_code, 'action_name', action_name, 'content', content, 'begin_time', begin_time, 'end_time', end_time)::text FROM terminal_action WHERE end_time IS NOT NULL AND sent_time IS NULL ORDER BY begin_time",
                    ConfigurationManager.AppSettings["hospital"]);
                foreach (DataRow row in t.Rows)
                {
                    // The answer is only logged, and the row is marked sent regardless. Errors
                    // stop the loop, and the -1 from Try is discarded.
                    NeuLogger.Info(LogTypeConstant.LogTypeDB + "$SendActionData " + row[0] + " : " + postFunc((string)row[1]));
                    DbHelper.Execute("UPDATE terminal_action SET sent_time = now() WHERE id = @p0", row[0]);
                }
                return t.Rows.Count;
            }, -1);
        }

        public int SaveQrPayTransLog(string sn, string out_trade_no, string trade_no, string payMode, string hospital)
        {
            return DbHelper.Try(() => DbHelper.Execute("INSERT INTO qr_pay_trans_log (sn, out_trade_no, trade_no, pay_mode, hospital) VALUES (@p0, @p1, @p2, @p3, @p4)", sn, out_trade_no, trade_no, payMode, hospital), -1);
        }

        /// <summary>开始一条操作记录，返回其 id（出错 null）</summary>
        public string BeginSaveAction(SaveActionIn ip)
        {
            // Returns the new row's id from RETURNING, or null on any error. Passing that id to
            // EndSaveAction sets end_time, which makes the row eligible for SendActionData.
            return DbHelper.Try(() => (string)DbHelper.Scalar("INSERT INTO terminal_action (terminal_code, action_name, content) VALUES (@p0, @p1, @p2) RETURNING id", ip.TerminalCode, ip.ActionName, ip.Content), null);
        }

        public void EndSaveAction(string id)
        {
            // Errors are logged and swallowed, so the caller gets no signal.
            DbHelper.Try(() => DbHelper.Execute("UPDATE terminal_action SET end_time = now() WHERE id = @p0", id), -1);
        }
    }
}
