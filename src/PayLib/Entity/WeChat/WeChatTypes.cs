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

    public class WeChatOrderState
    {
        public string out_trade_no { get; set; }
        public string trade_state { get; set; }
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
    /// 微信对账单明细行，索引器按账单文件的列顺序取值
    /// </summary>
    public class WeChatBill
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
