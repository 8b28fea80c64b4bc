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
        public int InsertFeifanOrderInfo(FeifanOrderPreCreatInput input, string precreat_json, string trade_no)
        {
            throw new NotImplementedException("Feifan orders, platform bills, QR pay dispatch, refunds and UnionPay bills (J28–J31)");
        }

        public int UpdateFeifanErrorInfo(string out_trade_no, string error_code, string error_msg)
        {
            throw new NotImplementedException("Feifan orders, platform bills, QR pay dispatch, refunds and UnionPay bills (J28–J31)");
        }

        public int UpdateFeifanCanCelInfo(FeifanOrderCancelInput input, string cancel_json)
        {
            throw new NotImplementedException("Feifan orders, platform bills, QR pay dispatch, refunds and UnionPay bills (J28–J31)");
        }

        public int UpdateFeifanQueryInfo(string query_json, FeifanTradeQueryResponse state)
        {
            throw new NotImplementedException("Feifan orders, platform bills, QR pay dispatch, refunds and UnionPay bills (J28–J31)");
        }

        public int UpdateFeifanRefundInfo(FeifanOrderRefundInput input, string refund_json, string gmt_refund_pay, string refundfee, string sendbackfee, string out_request_no)
        {
            throw new NotImplementedException("Feifan orders, platform bills, QR pay dispatch, refunds and UnionPay bills (J28–J31)");
        }

        public int GetFeifanOrderInfoFromOutTradeNo(string outTrade, out string tradeNo, out string totalFee, out string totalRefund)
        {
            throw new NotImplementedException("Feifan orders, platform bills, QR pay dispatch, refunds and UnionPay bills (J28–J31)");
        }

        public int AddRefundRequest(string outTradeNo, string tradeNo, string totalFee, string refundFee, string type, string returnResult)
        {
            throw new NotImplementedException("Feifan orders, platform bills, QR pay dispatch, refunds and UnionPay bills (J28–J31)");
        }

        public int RemoveBills(string billDate)
        {
            throw new NotImplementedException("Feifan orders, platform bills, QR pay dispatch, refunds and UnionPay bills (J28–J31)");
        }

        public int SaveBills(List<Bill> bills)
        {
            throw new NotImplementedException("Feifan orders, platform bills, QR pay dispatch, refunds and UnionPay bills (J28–J31)");
        }

        public int InserAlipayBarCodePayDBInfo(QRBarPayInput input, QRBarPayOutput output)
        {
            throw new NotImplementedException("Feifan orders, platform bills, QR pay dispatch, refunds and UnionPay bills (J28–J31)");
        }

        public int InserWeChatBarCodePayDBInfo(QRBarPayInput input, QRBarPayOutput output)
        {
            throw new NotImplementedException("Feifan orders, platform bills, QR pay dispatch, refunds and UnionPay bills (J28–J31)");
        }

        public int InsertChinaUnipayBarCodePayDBInfo(QRBarPayInput input, QRBarPayOutput output)
        {
            throw new NotImplementedException("Feifan orders, platform bills, QR pay dispatch, refunds and UnionPay bills (J28–J31)");
        }

        public string GetTradeNoPayType(string outTradeNo)
        {
            throw new NotImplementedException("Feifan orders, platform bills, QR pay dispatch, refunds and UnionPay bills (J28–J31)");
        }

        public int InsertAliPayF2FDBInfo(QRPayPreCreatInput input)
        {
            throw new NotImplementedException("Feifan orders, platform bills, QR pay dispatch, refunds and UnionPay bills (J28–J31)");
        }

        public int InsertWeChatPayDBInfo(QRPayPreCreatInput input)
        {
            throw new NotImplementedException("Feifan orders, platform bills, QR pay dispatch, refunds and UnionPay bills (J28–J31)");
        }

        public int InsertChinaUnipayDBInfo(QRPayPreCreatInput input)
        {
            throw new NotImplementedException("Feifan orders, platform bills, QR pay dispatch, refunds and UnionPay bills (J28–J31)");
        }

        public int UpdateChinaUnipayCancelOrder(string outTradeNo)
        {
            throw new NotImplementedException("Feifan orders, platform bills, QR pay dispatch, refunds and UnionPay bills (J28–J31)");
        }

        public int UpdateAliPayF2FPaySuccess(QRPayQueryOutput output)
        {
            throw new NotImplementedException("Feifan orders, platform bills, QR pay dispatch, refunds and UnionPay bills (J28–J31)");
        }

        public int UpdateWeChatPaySuccess(QRPayQueryOutput output)
        {
            throw new NotImplementedException("Feifan orders, platform bills, QR pay dispatch, refunds and UnionPay bills (J28–J31)");
        }

        public int UpdateChinaUnipaySuccess(QRPayQueryOutput output)
        {
            throw new NotImplementedException("Feifan orders, platform bills, QR pay dispatch, refunds and UnionPay bills (J28–J31)");
        }

        public int UpdateAliPayF2FRefundInfo(QRPayRefundInput input, QRPayRefundOutput output)
        {
            throw new NotImplementedException("Feifan orders, platform bills, QR pay dispatch, refunds and UnionPay bills (J28–J31)");
        }

        public int UpdateWeChatRefundDBInfo(QRPayRefundInput input, QRPayRefundOutput output)
        {
            throw new NotImplementedException("Feifan orders, platform bills, QR pay dispatch, refunds and UnionPay bills (J28–J31)");
        }

        public int UpdateChinaUnipayRefundDBInfo(QRPayRefundInput input, QRPayRefundOutput output)
        {
            throw new NotImplementedException("Feifan orders, platform bills, QR pay dispatch, refunds and UnionPay bills (J28–J31)");
        }

        public int UpdateAliPayF2FRefundInfo(QRPayRefundQueryInput input, QRPayRefundQueryOutput output)
        {
            throw new NotImplementedException("Feifan orders, platform bills, QR pay dispatch, refunds and UnionPay bills (J28–J31)");
        }

        public int UpdateWeChatRefundDBInfo(QRPayRefundQueryInput input, QRPayRefundQueryOutput output)
        {
            throw new NotImplementedException("Feifan orders, platform bills, QR pay dispatch, refunds and UnionPay bills (J28–J31)");
        }

        public int UpdateChinaUnipayRefundDBInfo(QRPayRefundQueryInput input, QRPayRefundQueryOutput output)
        {
            throw new NotImplementedException("Feifan orders, platform bills, QR pay dispatch, refunds and UnionPay bills (J28–J31)");
        }

        public QRPayOrderQueryOutput GetAlipayOrderInfoFromTradeNo(string outTradeNo)
        {
            throw new NotImplementedException("Feifan orders, platform bills, QR pay dispatch, refunds and UnionPay bills (J28–J31)");
        }

        public QRPayOrderQueryOutput GetWeChatOrderInfoFromOutTradeNo(string outTradeNo)
        {
            throw new NotImplementedException("Feifan orders, platform bills, QR pay dispatch, refunds and UnionPay bills (J28–J31)");
        }

        public QRPayOrderQueryOutput GetChinaUnipayOrderInfoFromOutTradeNo(string outTradeNo)
        {
            throw new NotImplementedException("Feifan orders, platform bills, QR pay dispatch, refunds and UnionPay bills (J28–J31)");
        }

        public List<QRPayOrderQueryOutput> GetAlipayRefundOrderInfoFromTradeNo(string outTradeNo)
        {
            throw new NotImplementedException("Feifan orders, platform bills, QR pay dispatch, refunds and UnionPay bills (J28–J31)");
        }

        public List<QRPayOrderQueryOutput> GetWeChatRefundOrderInfoFromOutTradeNo(string outTradeNo)
        {
            throw new NotImplementedException("Feifan orders, platform bills, QR pay dispatch, refunds and UnionPay bills (J28–J31)");
        }

        public List<QRPayOrderQueryOutput> GetChinaUnipayRefundOrderInfoFromOutTradeNo(string outTradeNo)
        {
            throw new NotImplementedException("Feifan orders, platform bills, QR pay dispatch, refunds and UnionPay bills (J28–J31)");
        }

        public int RemoveBankBills(string billDate)
        {
            throw new NotImplementedException("Feifan orders, platform bills, QR pay dispatch, refunds and UnionPay bills (J28–J31)");
        }

        public int SaveBankBills(List<BankBill> bills)
        {
            throw new NotImplementedException("Feifan orders, platform bills, QR pay dispatch, refunds and UnionPay bills (J28–J31)");
        }

        public int RemoveBillOfChinaUnipay(string billDate, string sellerName)
        {
            throw new NotImplementedException("Feifan orders, platform bills, QR pay dispatch, refunds and UnionPay bills (J28–J31)");
        }

        public int SaveBillChinaUnipay(List<ChinaUnipayBill> bills)
        {
            throw new NotImplementedException("Feifan orders, platform bills, QR pay dispatch, refunds and UnionPay bills (J28–J31)");
        }

    }
}
