/*
 * Request and response shapes for QR and barcode payments, with the channel chosen per call by
 * EnumQRPay. The terminal side names a payment by OutTradeNo and the channel side by TradeNo;
 * refund calls also carry OutRequestNo. Amounts travel as strings, not numbers. Every output type
 * derives from ResultBase, and every input type selects its channel through PayType.
 */
using MedicalManage.Interface.Query.Terminal.Base;

namespace MedicalManage.Interface.Query.Terminal
{
    /// <summary>
    /// Members take the values 0 to 3 in declaration order, so reordering them changes the number
    /// any cast or numeric serialization gives.
    /// </summary>
    public enum EnumQRPay
    {
        Alipay,
        Wechat,
        HJB,
        ChinaUnipay
    }

    /// <summary>
    /// Barcode payment input; it has the same members as QRPayPreCreatInput but is a separate type.
    /// </summary>
    public class QRBarPayInput
    {
        public EnumQRPay PayType { get; set; }
        public string OutTradeNo { get; set; }
        public string TotalAmount { get; set; }
        public string PersonId { get; set; }
        public string TerminalCode { get; set; }
    }

    public class QRBarPayOutput : ResultBase
    {
        public string TradeNo { get; set; }
    }

    public class QRPayPreCreatInput
    {
        public EnumQRPay PayType { get; set; }
        public string OutTradeNo { get; set; }
        public string TotalAmount { get; set; }
        public string PersonId { get; set; }
        public string TerminalCode { get; set; }
    }

    public class QRPayCancelInput
    {
        public EnumQRPay PayType { get; set; }
        public string OutTradeNo { get; set; }
    }

    public class QRPayQueryInput
    {
        public EnumQRPay PayType { get; set; }
        public string OutTradeNo { get; set; }
    }

    public class QRPayQueryOutput : ResultBase
    {
        public string OutTradeNo { get; set; }
        public string TradeNo { get; set; }
        public string PayTime { get; set; }
    }

    /// <summary>
    /// Refund request for one order; TradeNo may be given beside OutTradeNo, and RefundAmount is
    /// text.
    /// </summary>
    public class QRPayRefundInput
    {
        public EnumQRPay PayType { get; set; }
        public string OutTradeNo { get; set; }
        public string OutRequestNo { get; set; }
        public string RefundAmount { get; set; }
        public string TradeNo { get; set; }
    }

    public class QRPayRefundOutput : ResultBase
    {
        public string RefundTime { get; set; }
    }

    public class QRPayRefundQueryInput
    {
        public EnumQRPay PayType { get; set; }
        public string OutTradeNo { get; set; }
        public string OutRequestNo { get; set; }
    }

    public class QRPayRefundQueryOutput : ResultBase
    {
        public string RefundAmount { get; set; }
    }

    /// <summary>
    /// Order-level totals, with TotalRefund beside TotalFee so the refundable rest can be worked
    /// out by the caller.
    /// </summary>
    public class QRPayOrderQueryOutput : ResultBase
    {
        public string OutTradeNo { get; set; }
        public string TradeNo { get; set; }
        public string TotalFee { get; set; }
        public string TotalRefund { get; set; }
        public string OutRequestNo { get; set; }
    }
}
