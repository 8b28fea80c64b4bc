/*
 * Record shapes for bills and reconciliation: a request log row, a parsed platform bill, a bank
 * bill and the ChinaUnipayBill fixed-width line. ChinaUnipayBill stores fields by their 1-based
 * numbers, and its static width table uses the same numbering.
 */
using System;

namespace MedicalManage.Interface.Query.Terminal.Bills
{
    public class BillsInfo
    {
        public string Id { get; set; }
        public string Input { get; set; }
        public string Output { get; set; }
        public string Ip { get; set; }
    }

    /// <summary>
    /// 平台账单记录，属性由账单正则表达式中同名的分组填写
    /// </summary>
    public class Bill
    {
        /// <summary>
        /// Id, TradeTime and Amount are typed as Guid, DateTime and decimal here.
        /// </summary>
        public Guid Id { get; set; }
        public int PlatformId { get; set; }
        public string PlatformName { get; set; }
        public string Source { get; set; }
        public DateTime TradeTime { get; set; }
        public string TradeNo { get; set; }
        public decimal Amount { get; set; }
    }

    /// <summary>
    /// Every value here, amounts and times included, is kept as text.
    /// </summary>
    public class BankBill
    {
        public Guid Id { get; set; }
        public string merchantNO { get; set; }
        public string bankTerminalNO { get; set; }
        public string posSerial { get; set; }
        public string bankCardNO { get; set; }
        public string bankTranseTime { get; set; }
        public string transeAmount { get; set; }
        public string chargeAmount { get; set; }
        public string settlementAmount { get; set; }
        public string settlementDate { get; set; }
    }

    public class ChinaUnipayBill
    {
        /// <summary>
        /// 43 slots so that field numbers 1 to 42 index directly; the named properties never use
        /// slot 0.
        /// </summary>
        private readonly string[] fields = new string[43];

        /// <summary>字段号从 1 开始</summary>
        public string this[int index]
        {
            // No range check, unlike the Alipay and WeChat bill rows: indexes outside 0 to 42
            // throw IndexOutOfRangeException.
            get { return fields[index]; }
            set { fields[index] = value; }
        }

        public string BillDate { get; set; }
        public string SellerName { get; set; }

        // 入库的字段，下标即 INN 字段号
        public string TradeCode { get { return fields[1]; } set { fields[1] = value; } }
        public string TraceNo { get { return fields[4]; } set { fields[4] = value; } }
        public string TransTime { get { return fields[5]; } set { fields[5] = value; } }
        public string AccountNo { get { return fields[6]; } set { fields[6] = value; } }
        public string Amount { get { return fields[7]; } set { fields[7] = value; } }
        public string QueryId { get { return fields[10]; } set { fields[10] = value; } }
        public string OrderNo { get { return fields[12]; } set { fields[12] = value; } }
        public string MerchantFee { get { return fields[16]; } set { fields[16] = value; } }
        public string SettleAmount { get { return fields[17]; } set { fields[17] = value; } }
        public string MerchantCode { get { return fields[28]; } set { fields[28] = value; } }
        public string TerminalNo { get { return fields[34]; } set { fields[34] = value; } }

        // 1-40 为银联 INN 对账文件规范宽度；41 为规范的保留使用域（131 位）；42 规范中没有，取 0，
        // 在行尾（保留域后的分隔符之后）读出空串，这样一整行 42 个字段都能解析
        private static readonly int[] FieldLengths = { 0, 3, 11, 11, 6, 10, 19, 12, 4, 2, 21, 2, 32, 2, 6, 10, 13, 13, 4, 15, 2,
            2, 6, 2, 4, 32, 1, 21, 15, 1, 15, 32, 13, 13, 8, 32, 13, 13, 12, 2, 1, 131, 0 };

        public static int GetFieldLength(int fieldNo)
        {
            // Field 7 (Amount) gives 12, field 12 (OrderNo) gives 32 and field 42 gives 0. Numbers
            // outside 0 to 42 throw, as with the indexer.
            return FieldLengths[fieldNo];
        }
    }
}
