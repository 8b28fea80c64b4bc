using System;
using System.Collections.Generic;
using System.Data;
using MedicalManage.Common.Log4Net;
using MedicalManage.Constant;
using MedicalManage.Interface.Query.Terminal;
using MedicalManage.Interface.Query.Terminal.Backend;
using MedicalManage.Interface.Query.Terminal.Base;
using MedicalManage.Interface.Query.Terminal.Bills;
using MedicalManage.Interface.Query.Terminal.Card;
using MedicalManage.Interface.Query.Terminal.Common;
using MedicalManage.Interface.Query.Terminal.HealthCard;
using MedicalManage.Interface.Query.Terminal.Other;
using MedicalManage.Interface.Query.Terminal.Perscription;
using MedicalManage.Interface.Query.Terminal.Reg;
using MedicalManage.Interface.Query.Terminal.System;
using MedicalManage.Interface.Query.Online;
using PayLib.Entity.AliPayF2F;
using PayLib.Entity.WeChat;
using PayLib.Entity.Feifan;

namespace MedicalManage.Interface.DAL.GALNOVIK
{
    /// <summary>
    /// 数据访问层
    /// </summary>
    public partial class SSMProvider
    {
        public int InsertAliPayF2FDBInfo(AlipayF2FOrderPayInput input, AlipayTradePayResponse tradePayResponse)
        {
            throw new NotImplementedException("Alipay and WeChat orders, refunds, bill import and send-back (J23–J27)");
        }

        public int InsertAliPayF2FDBInfo(AlipayF2FOrderPreCreatInput input, string precreat_json)
        {
            throw new NotImplementedException("Alipay and WeChat orders, refunds, bill import and send-back (J23–J27)");
        }

        public int UpdateAliPayF2FCancelInfo(string out_trade_no)
        {
            throw new NotImplementedException("Alipay and WeChat orders, refunds, bill import and send-back (J23–J27)");
        }

        public int UpdateAliPayF2FQueryInfo(AlipayF2FOrderQueryInput input, string query_json, AliPayF2FOrderState state)
        {
            throw new NotImplementedException("Alipay and WeChat orders, refunds, bill import and send-back (J23–J27)");
        }

        public int UpdateAliPayF2FRefundInfo(AliPayF2FOrderRefundInput input, string refund_json, string gmt_refund_pay, string refundfee, string sendbackfee)
        {
            throw new NotImplementedException("Alipay and WeChat orders, refunds, bill import and send-back (J23–J27)");
        }

        public int UpdateAliPayF2FRefundInfo(AlipayF2FRefundQueryOutput output, string refund_json, string gmt_refund_pay, string refundfee, string sendbackfee)
        {
            throw new NotImplementedException("Alipay and WeChat orders, refunds, bill import and send-back (J23–J27)");
        }

        public int UpdateAliPayF2FErrorInfo(string out_trade_no, string error_code, string error_msg)
        {
            throw new NotImplementedException("Alipay and WeChat orders, refunds, bill import and send-back (J23–J27)");
        }

        public List<AliPayF2FOrderInfo> GetAliPayF2FOrderList(string personid, int days)
        {
            throw new NotImplementedException("Alipay and WeChat orders, refunds, bill import and send-back (J23–J27)");
        }

        public int GetAlipayOrderInfoFromTradeNo(string outTrade, out string tradeNo, out string totalFee, out string totalRefund, out string buyerPayAmount)
        {
            throw new NotImplementedException("Alipay and WeChat orders, refunds, bill import and send-back (J23–J27)");
        }

        /// <summary>
        /// 记录一笔退款，金额为调用方算好的带符号金额
        /// </summary>
        public int SaveRefundTrade(string outTradeNo, string outRequestNo, decimal refundAmount, string tradeNo)
        {
            return DbHelper.Execute("INSERT INTO refund_trade (out_trade_no, out_request_no, refund_amount, trade_no) VALUES (@p0, @p1, @p2, @p3)", outTradeNo, outRequestNo, refundAmount, tradeNo);
        }

        public int RemoveBillOfAlipay(string billDate)
        {
            throw new NotImplementedException("Alipay and WeChat orders, refunds, bill import and send-back (J23–J27)");
        }

        public int RemoveBillOfAlipay(string billDate, string sellerName)
        {
            throw new NotImplementedException("Alipay and WeChat orders, refunds, bill import and send-back (J23–J27)");
        }

        public int SaveBillOfAlipay(string xmlData)
        {
            throw new NotImplementedException("Alipay and WeChat orders, refunds, bill import and send-back (J23–J27)");
        }

        public int SaveBillOfAlipay(List<AliPayF2FBill> bills, string xmlData)
        {
            throw new NotImplementedException("Alipay and WeChat orders, refunds, bill import and send-back (J23–J27)");
        }

        public int InsertWeChatPayDBInfo(WeChatBarCodePayInput input, MicroPayResult microPayResult)
        {
            throw new NotImplementedException("Alipay and WeChat orders, refunds, bill import and send-back (J23–J27)");
        }

        public int InsertWeChatPayDBInfo(WeChatOrderPreCreatInput input, UnifiedOrderEntity unifiedorderResult, UnifiedOrderResult result)
        {
            throw new NotImplementedException("Alipay and WeChat orders, refunds, bill import and send-back (J23–J27)");
        }

        public WeChatOrderQueryWithDBOutput GetWeChatDBPayState(string tradeNO)
        {
            throw new NotImplementedException("Alipay and WeChat orders, refunds, bill import and send-back (J23–J27)");
        }

        public int UpdateWeChatPayOrder(WeChatOrderState orderState)
        {
            throw new NotImplementedException("Alipay and WeChat orders, refunds, bill import and send-back (J23–J27)");
        }

        public int UpdateWeChatRefundDBInfo(RefundResult result, string refundReason, string terminal)
        {
            throw new NotImplementedException("Alipay and WeChat orders, refunds, bill import and send-back (J23–J27)");
        }

        public int UpdateWeChatCancelDBInfo(string outTradeNO)
        {
            throw new NotImplementedException("Alipay and WeChat orders, refunds, bill import and send-back (J23–J27)");
        }

        public int UpdateWeChatCancelOrder(string out_trade_no)
        {
            throw new NotImplementedException("Alipay and WeChat orders, refunds, bill import and send-back (J23–J27)");
        }

        public List<WeChatOrderInfo> GetWeChatPayList(string personid, int days)
        {
            throw new NotImplementedException("Alipay and WeChat orders, refunds, bill import and send-back (J23–J27)");
        }

        public List<WeChatOrderInfo> GetWeChatRefundApplicationList()
        {
            throw new NotImplementedException("Alipay and WeChat orders, refunds, bill import and send-back (J23–J27)");
        }

        public int GetWeChatOrderInfoFromOutTradeNo(string outTrade, out string tradeNo, out string totalFee, out string totalRefund, out string buyerPayAmount)
        {
            throw new NotImplementedException("Alipay and WeChat orders, refunds, bill import and send-back (J23–J27)");
        }

        public int RemoveBillOfWeChat(string billDate)
        {
            throw new NotImplementedException("Alipay and WeChat orders, refunds, bill import and send-back (J23–J27)");
        }

        public int RemoveBillOfWeChat(string billDate, string sellerName)
        {
            throw new NotImplementedException("Alipay and WeChat orders, refunds, bill import and send-back (J23–J27)");
        }

        public int SaveBillOfWeChat(string xmlData)
        {
            throw new NotImplementedException("Alipay and WeChat orders, refunds, bill import and send-back (J23–J27)");
        }

        public int SaveBillOfWeChat(List<WeChatBill> bills)
        {
            throw new NotImplementedException("Alipay and WeChat orders, refunds, bill import and send-back (J23–J27)");
        }

        public int SendBackTransData(string hospitalSource, int rowCount, Func<Dictionary<string, string>, string> postFunc)
        {
            throw new NotImplementedException("Alipay and WeChat orders, refunds, bill import and send-back (J23–J27)");
        }

        public void SendActionData(Func<string, string> postFunc)
        {
            throw new NotImplementedException("Alipay and WeChat orders, refunds, bill import and send-back (J23–J27)");
        }

        public int SaveQrPayTransLog(string sn, string out_trade_no, string trade_no, string payMode, string hospital)
        {
            throw new NotImplementedException("Alipay and WeChat orders, refunds, bill import and send-back (J23–J27)");
        }

        public string BeginSaveAction(SaveActionIn ip)
        {
            throw new NotImplementedException("Alipay and WeChat orders, refunds, bill import and send-back (J23–J27)");
        }

        public void EndSaveAction(string id)
        {
            throw new NotImplementedException("Alipay and WeChat orders, refunds, bill import and send-back (J23–J27)");
        }

    }
}
