/*
 * Request and response shapes for WeChat Pay barcode payment, unified order, query and refund.
 * Property names follow WeChat Pay's fields, in which total_fee, cash_fee and refund_fee are
 * counted in fen. WeChatBill maps the columns of a downloaded statement line onto named properties
 * through one array.
 */
namespace PayLib.Entity.WeChat
{
    public class WeChatBarCodePayInput
    {
        public string out_trade_no { get; set; }
        public string total_fee { get; set; }
        public string person_id { get; set; }
    }

    public class MicroPayResult
    {
        public string transaction_id { get; set; }
        public string cash_fee { get; set; }
        public string time_end { get; set; }
    }

    public class WeChatOrderPreCreatInput
    {
        public string out_trade_no { get; set; }
        public string total_fee { get; set; }
        public string person_id { get; set; }
    }

    public class UnifiedOrderEntity
    {
        public string code_url { get; set; }
    }

    public class UnifiedOrderResult
    {
        public string prepay_id { get; set; }
    }

    public class WeChatOrderQueryWithDBOutput
    {
        public bool IsSuccess { get; set; }
    }

    /// <summary>
    /// Query result holding the merchant order number, trade state, WeChat transaction id, paid
    /// amount and end time, all as text.
    /// </summary>
    public class WeChatOrderState
    {
        public string out_trade_no { get; set; }
        public string trade_state { get; set; }
        public string transaction_id { get; set; }
        public string cash_fee { get; set; }
        public string time_end { get; set; }
    }

    public class RefundResult
    {
        public string out_trade_no { get; set; }
        public string out_refund_no { get; set; }
        public string refund_fee { get; set; }
        public string refund_id { get; set; }
    }

    public class WeChatOrderInfo
    {
        public string out_trade_no { get; set; }
        public string transaction_id { get; set; }
    }

    /// <summary>
    /// 微信对账单明细行，索引器按账单文件的列顺序取值（只保留对账要用的列，其余列忽略）
    /// </summary>
    public class WeChatBill
    {
        /// <summary>
        /// Holds columns 0 to 22 of one statement line. Named properties use slots 0, 5, 6, 8, 9,
        /// 12, 14, 15, 16, 19 and 22; every other slot is reached only through the indexer.
        /// </summary>
        private readonly string[] v = new string[23];

        /// <summary>
        /// Index 22 (Fee) is the last kept column. Reads beyond it give null and writes are
        /// ignored, so a longer line can be stored column by column without checks.
        /// </summary>
        public string this[int index]
        {
            get { return index < v.Length ? v[index] : null; }
            set { if (index < v.Length) v[index] = value; }
        }

        public string TradeTime { get { return v[0]; } set { v[0] = value; } }
        public string TransactionId { get { return v[5]; } set { v[5] = value; } }
        public string OutTradeNo { get { return v[6]; } set { v[6] = value; } }
        public string TradeType { get { return v[8]; } set { v[8] = value; } }
        public string TradeState { get { return v[9]; } set { v[9] = value; } }
        public string TotalFee { get { return v[12]; } set { v[12] = value; } }
        public string RefundId { get { return v[14]; } set { v[14] = value; } }
        public string OutRefundNo { get { return v[15]; } set { v[15] = value; } }
        public string RefundFee { get { return v[16]; } set { v[16] = value; } }
        public string RefundStatus { get { return v[19]; } set { v[19] = value; } }
        public string Fee { get { return v[22]; } set { v[22] = value; } }
        /// <summary>
        /// BillDate and SellerName sit outside the array and cannot be set by column index.
        /// </summary>
        public string BillDate { get; set; }
        public string SellerName { get; set; }
    }
}
