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
    /// 支付宝对账单明细行，索引器按账单文件的列顺序取值
    /// </summary>
    public class AliPayF2FBill
    {
        public string this[int index]
        {
            get { throw new System.NotImplementedException("Alipay and WeChat orders, refunds, bill import and send-back (J23–J27)"); }
            set { throw new System.NotImplementedException("Alipay and WeChat orders, refunds, bill import and send-back (J23–J27)"); }
        }

        public string BillDate { get; set; }
        public string SellerName { get; set; }
    }
}
