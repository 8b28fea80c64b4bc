/*
 * Request and response shapes for Alipay face-to-face pay, precreate, cancel, query and refund
 * calls. Properties are snake_case after Alipay's own field names, and amounts are held as
 * strings. AliPayF2FBill maps the positional columns of a downloaded statement line onto named
 * properties through one shared array.
 */
namespace PayLib.Entity.AliPayF2F
{
    public class AlipayF2FOrderPayInput
    {
        public string out_trade_no { get; set; }
        public string total_amount { get; set; }
        public string person_id { get; set; }
    }

    public class AlipayTradePayResponse
    {
        public string trade_no { get; set; }
        public string buyer_pay_amount { get; set; }
        public string gmt_payment { get; set; }
    }

    public class AlipayF2FOrderPreCreatInput
    {
        public string out_trade_no { get; set; }
        public string total_amount { get; set; }
        public string person_id { get; set; }
    }

    public class AlipayF2FOrderCancelInput
    {
        public string out_trade_no { get; set; }
    }

    public class AlipayF2FOrderQueryInput
    {
        public string out_trade_no { get; set; }
    }

    /// <summary>
    /// Only three trade states are defined here, so any other status text has no member.
    /// </summary>
    public enum AliPayF2FOrderState
    {
        WAIT_BUYER_PAY,
        TRADE_SUCCESS,
        TRADE_CLOSED
    }

    public class AliPayF2FOrderRefundInput
    {
        public string out_trade_no { get; set; }
        public string out_request_no { get; set; }
        public string trade_no { get; set; }
    }

    public class AlipayF2FRefundQueryOutput
    {
        public string out_trade_no { get; set; }
        public string out_request_no { get; set; }
    }

    public class AliPayF2FOrderInfo
    {
        public string out_trade_no { get; set; }
        public string trade_no { get; set; }
        public string total_amount { get; set; }
    }

    /// <summary>
    /// 支付宝对账单明细行，索引器按账单文件的列顺序取值（只保留对账要用的列，其余列忽略）
    /// </summary>
    public class AliPayF2FBill
    {
        /// <summary>
        /// Holds columns 0 to 22 of one statement line. The named properties read and write slots
        /// 0, 1, 2, 4, 5, 11, 12, 21 and 22; the remaining slots are reachable only through the
        /// indexer.
        /// </summary>
        private readonly string[] v = new string[23];

        /// <summary>
        /// Reads past slot 22 give null and writes there are dropped, so a parser can store every
        /// column of a longer line by position. Column 25, for instance, is simply discarded.
        /// </summary>
        public string this[int index]
        {
            get { return index < v.Length ? v[index] : null; }
            set { if (index < v.Length) v[index] = value; }
        }

        public string TradeNo { get { return v[0]; } set { v[0] = value; } }
        public string OutTradeNo { get { return v[1]; } set { v[1] = value; } }
        public string BizType { get { return v[2]; } set { v[2] = value; } }
        public string CreateTime { get { return v[4]; } set { v[4] = value; } }
        public string FinishTime { get { return v[5]; } set { v[5] = value; } }
        public string TotalAmount { get { return v[11]; } set { v[11] = value; } }
        public string ReceiptAmount { get { return v[12]; } set { v[12] = value; } }
        public string RefundNo { get { return v[21]; } set { v[21] = value; } }
        public string ServiceFee { get { return v[22]; } set { v[22] = value; } }
        /// <summary>
        /// BillDate and SellerName live outside the array, so no column index reaches them.
        /// </summary>
        public string BillDate { get; set; }
        public string SellerName { get; set; }
    }
}
