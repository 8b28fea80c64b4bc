/*
 * Exercises the online-business methods of BusinessService against the shared database: business
 * records and their city-care counterparts, virtual cards, temporary records, city-care logs, and
 * the inspector that checks call arguments. Each test makes fresh keys with Key so its rows cannot
 * collide with rows left by earlier runs. It then drives a save, update and query sequence and
 * asserts on the string result codes, where "0" means success and "-1" refusal in every case
 * checked here. Within a test the order matters, because updates and queries rely on the row the
 * earlier save inserted.
 */
using System;
using System.ServiceModel;
using MedicalManage.Interface.BLL.Service;
using MedicalManage.Interface.BLL.Validate;
using MedicalManage.Interface.DAL.GALNOVIK;
using MedicalManage.Interface.Query.Online;
using MedicalManage.Interface.Query.Terminal.Base;
using MedicalManage.Interface.Query.Terminal.Reg;
using Xunit;

namespace MedicalManage.Interface.Tests
{
    public class OnlineTests
    {
        private readonly BusinessService _svc = new BusinessService();

        /// <summary>
        /// Builds an 11-character key, "T" plus the first ten hex digits of a new GUID, so repeated
        /// runs create distinct business numbers, patient ids and id card numbers.
        /// </summary>
        private static string Key()
        {
            return "T" + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        [Fact]
        public void BizInfoAndCityCareSavedQueriedUpdated()
        {
            string biz = Key(), pid = Key();
            // The first save of a new BizNo returns "0", and the following save with the same
            // BizNo must be refused with "-1", so BizNo behaves as a unique key.
            Assert.Equal("0", _svc.SaveOnlineBizInfo(new SaveBizInfoInput { BizNo = biz, PatientId = pid, Amount = "12.5", Status = "0" }).Result);
            Assert.Equal("-1", _svc.SaveOnlineBizInfo(new SaveBizInfoInput { BizNo = biz }).Result);
            // The update finds the row by BizNo and changes only Status. The query by PatientId
            // then returns the amount with two decimals, so "12.5" comes back as "12.50".
            _svc.UpdateBizInfo(new SaveBizInfoInput { BizNo = biz, Status = "1" });
            var b = _svc.QueryOnlineBizInfo(new QueryOnlineBizInfoInput { PatientId = pid });
            Assert.Equal(new[] { biz, "12.50", "1" }, new[] { b.BizNo, b.Amount, b.Status });

            string idc = Key();
            Assert.Equal("0", _svc.SaveOnlineBizInfoCityCare(new SaveBizInfoCityCareInput { BizNo = biz, IdCardNo = idc, Amount = "3", Status = "0" }).Result);
            // Updating city care by BizNo overwrites both Amount and Status, so the query by
            // IdCardNo sees "4.00" and "2". A query with no IdCardNo at all must return "-1".
            _svc.UpdateBizInfoCityCare(new SaveBizInfoCityCareInput { BizNo = biz, Amount = "4", Status = "2" });
            var c = _svc.QueryOnlineBizInfoCityCare(new QueryOnlineBizInfoCityCareInput { IdCardNo = idc });
            Assert.Equal(new[] { "0", biz, "4.00", "2" }, new[] { c.Result, c.BizNo, c.Amount, c.Status });
            Assert.Equal("-1", _svc.QueryOnlineBizInfoCityCare(new QueryOnlineBizInfoCityCareInput()).Result);
        }

        [Fact]
        public void VirtualCardCreatedOncePerIdCard()
        {
            string idc = Key();
            var card = _svc.CreateVirtualCard(new CreateVirtualCardInput { IdCardNo = idc, Name = "张三", TelNo = "139" });
            Assert.Equal("0", card.Result);
            Assert.Equal("", DbHelper.Scalar("SELECT security_no FROM online_virtual_card WHERE card_no = @p0", card.CardNo));
            // A second create for the same id card must hand back the existing CardNo rather than
            // make a new card, even without TelNo.
            Assert.Equal(card.CardNo, _svc.CreateVirtualCard(new CreateVirtualCardInput { IdCardNo = idc, Name = "张三" }).CardNo);
            var q = _svc.QueryVirtualCard(new QueryVirtualCardInfoInput { IdCardNo = idc });
            Assert.Equal(new[] { card.CardNo, "张三" }, new[] { q.CardNo, q.Name });
            // A fresh random id card has no card, so the query reports "-1".
            Assert.Equal("-1", _svc.QueryVirtualCard(new QueryVirtualCardInfoInput { IdCardNo = Key() }).Result);
        }

        [Fact]
        public void TempRecordSavedUpdatedAndDealtOnce()
        {
            string biz = Key();
            _svc.Test();
            Assert.Equal("0", _svc.SaveBizInfoTemp(new SaveBizInfoTempInput { BizNo = biz, PatientId = "P1", Content = "a", Status = "0" }).Result);
            _svc.UpdateBizInfoTemp(new SaveBizInfoTempInput { BizNo = biz, Content = "b" });
            // Dealing succeeds once: the first deal returns "0" and stamps DealTime, and a repeat
            // for the same BizNo returns "-1".
            Assert.Equal("0", _svc.DealBizInfoTemp(new SaveBizInfoTempInput { BizNo = biz, Status = "1" }).Result);
            Assert.Equal("-1", _svc.DealBizInfoTemp(new SaveBizInfoTempInput { BizNo = biz }).Result);
            var t = _svc.QueryBizInfoTemp(new QueryBizInfoTempInput { BizNo = biz });
            Assert.Equal("b", t.Content);
            Assert.NotNull(t.DealTime);
            // Dealing copies the temp record into the online business table. The query by BizNo
            // sees the PatientId from the save, the Content from the update and the Status from
            // the deal.
            var b = _svc.QueryOnlineBizInfo(new QueryOnlineBizInfoInput { BizNo = biz });
            Assert.Equal(new[] { "P1", "b", "1" }, new[] { b.PatientId, b.Content, b.Status });
        }

        [Fact]
        public void CityCareLogSavedUpdatedQueriedByFilledFields()
        {
            string biz = Key();
            // Two log rows share one BizNo, and only the first row's id, taken from ReturnValue,
            // is updated.
            string id = _svc.SaveMobileCityCareLog(new TableMobileCityCareLog { BizNo = biz, Content = "x", Status = "0" }).ReturnValue;
            _svc.SaveMobileCityCareLog(new TableMobileCityCareLog { BizNo = biz, Content = "y", Status = "0" });
            // The update passes an empty Content, yet the later query still reads "x", so empty
            // fields leave columns unchanged. An id that matches no row gives "-1".
            Assert.Equal("0", _svc.UpdateMobileCityCareLog(new TableMobileCityCareLog { Id = id, Status = "1", Content = "" }).Result);
            Assert.Equal("-1", _svc.UpdateMobileCityCareLog(new TableMobileCityCareLog { Id = "-5" }).Result);
            // Queries filter only on filled fields. The empty IdCardNo is ignored, so both rows
            // match BizNo, while adding Status "1" narrows the result to the updated row.
            Assert.Equal(2, _svc.QueryMobileCityCareLog(new TableMobileCityCareLog { BizNo = biz, IdCardNo = "" }).list.Count);
            var l = _svc.QueryMobileCityCareLog(new TableMobileCityCareLog { BizNo = biz, Status = "1" }).list;
            Assert.Equal(new[] { id, "x" }, new[] { l[0].Id, l[0].Content });
            Assert.Single(l);
        }

        [Fact]
        public void BeforeCallRefusesFirstFailedCheckAndPassesValidInput()
        {
            // BeforeCall looks through the arguments for a QueryToRegDoctorIn and passes over
            // other objects such as ResultBase, strings, null and ints. It throws FaultException
            // naming the first failed check: an empty RegTypeID gives E1001 and a non-numeric Age
            // gives E1002, while valid input returns null.
            var insp = new EntryDataInspector();
            var ex = Assert.Throws<FaultException>(() => insp.BeforeCall("GetRegLevelByDept", new object[] { new ResultBase(), new QueryToRegDoctorIn { RegTypeID = "", Age = "30" } }));
            Assert.StartsWith("E1001:RegTypeID-", ex.Message);
            ex = Assert.Throws<FaultException>(() => insp.BeforeCall("WYGetRegLevelByDept", new object[] { new QueryToRegDoctorIn { RegTypeID = "1", Age = "abc" } }));
            Assert.StartsWith("E1002:Age-", ex.Message);
            Assert.Null(insp.BeforeCall("GetRegLevelByDept", new object[] { "s", null, 5, new QueryToRegDoctorIn { RegTypeID = "1", Age = "30" } }));
            Assert.Equal("null", insp.Address);
            // Two calls to PubValidator must not return equal values.
            Assert.NotEqual(insp.PubValidator(), insp.PubValidator());
        }
    }
}
