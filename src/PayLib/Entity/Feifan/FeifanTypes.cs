/*
 * Request and response shapes for the Feifan payment channel. Precreate, cancel, query and refund
 * each identify the order by out_trade_no, and amounts and status are kept as strings.
 */
namespace PayLib.Entity.Feifan
{
    public class FeifanOrderPreCreatInput
    {
        public string out_trade_no { get; set; }
        public string total_amount { get; set; }
    }

    public class FeifanOrderCancelInput
    {
        public string out_trade_no { get; set; }
    }

    public class FeifanTradeQueryResponse
    {
        public string out_trade_no { get; set; }
        public string trade_status { get; set; }
    }

    public class FeifanOrderRefundInput
    {
        public string out_trade_no { get; set; }
        public string refund_amount { get; set; }
    }
}
