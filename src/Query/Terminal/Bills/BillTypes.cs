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
        public Guid Id { get; set; }
        public int PlatformId { get; set; }
        public string PlatformName { get; set; }
        public string Source { get; set; }
        public DateTime TradeTime { get; set; }
        public string TradeNo { get; set; }
        public decimal Amount { get; set; }
    }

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
        private readonly string[] fields = new string[43];

        /// <summary>字段号从 1 开始</summary>
        public string this[int index]
        {
            get { return fields[index]; }
            set { fields[index] = value; }
        }

        public string BillDate { get; set; }
        public string SellerName { get; set; }

        public static int GetFieldLength(int fieldNo)
        {
            throw new NotImplementedException("Feifan orders, platform bills, QR pay dispatch, refunds and UnionPay bills (J28–J31)");
        }
    }
}
