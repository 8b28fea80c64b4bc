/*
 * Exposes the terminal and online business operations as one service object. Nearly every method
 * forwards its arguments to a single SSMProvider created in the constructor and returns that
 * provider's result unchanged. A few methods do their own work around the provider calls: the
 * license check matches the caller's MAC address against a decrypted list, serial-number
 * generation retries on failure, registration levels are chosen from configuration, clinic time
 * and age, and payment bill files from disk or FTP are parsed into entities or XML. Each
 * bill-saving method calls the provider's Remove method for the bill date before its Save method.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using MedicalManage.Common.Encryption;
using MedicalManage.Common.File;
using MedicalManage.Common.Ftp;
using MedicalManage.Common.Ip;
using MedicalManage.Common.Log4Net;
using MedicalManage.Common.Serialize;
using MedicalManage.Interface.Query.Terminal;
using MedicalManage.Interface.Query.Terminal.Base;
using MedicalManage.Interface.Query.Terminal.Bills;
using MedicalManage.Interface.Query.Terminal.Card;
using MedicalManage.Interface.Query.Terminal.Common;
using MedicalManage.Interface.Query.Terminal.HealthCard;
using MedicalManage.Interface.Query.Terminal.Other;
using MedicalManage.Interface.Query.Terminal.Perscription;
using MedicalManage.Interface.Query.Terminal.Reg;
using MedicalManage.Interface.Query.Terminal.System;
using MedicalManage.Constant;
using System.Text.RegularExpressions;
using PayLib.Entity.AliPayF2F;
using PayLib.Entity.WeChat;
using PayLib.Entity.Feifan;
using MedicalManage.Interface.Query.Online;
using MedicalManage.Interface.DAL.GALNOVIK;
using MedicalManage.Interface.Query.Terminal.Backend;

namespace MedicalManage.Interface.BLL.Service
{
    public class BusinessService
    {
        /// <summary>
        /// Read once when the type is initialised and shared by every instance. It is joined to
        /// caller-supplied names by plain string concatenation, so the configured value must end
        /// with a directory separator; if the setting is absent the value is null and concatenation
        /// treats it as an empty string.
        /// </summary>
        private static readonly string healthPath = ConfigurationManager.AppSettings["healthCardInfoPhysicalPath"];

        /// <summary>
        /// The single data-access object behind every call on this instance; it is assigned only in
        /// the constructor, so all methods of one BusinessService share it.
        /// </summary>
        private readonly SSMProvider _dal;

        ///<summary>
        /// 数据库访问
        ///</summary>
        private SSMProvider dal
        {
            // Returns the same object as _dal; some methods use the property and others the field,
            // with no difference in behavior.
            get { return _dal; }
        }

        public BusinessService()
        {
            // Each BusinessService creates its own provider, so two service instances never share
            // one.
            _dal = new SSMProvider();
        }

        /// <summary>
        /// 检测Starter授权文件
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public bool checkLicenseFile(string ip)
        {
            // Returns true when license checking is switched off (IsCheckLicense is anything other
            // than "1"), or when the MAC address resolved for the caller's IP appears in the
            // license file. Returns false when the file is absent, when no entry matches, or when
            // any step throws, because the catch at the end logs and returns false.
            NeuLogger.Debug(LogTypeConstant.LogTypeService + "checkLicenseFile$ip：" + ip);
            try
            {
                // The IPv6 loopback text is rewritten to the IPv4 loopback form before the MAC
                // lookup, so local calls over either protocol resolve the same way.
                if ("::1"== ip)
                {
                    ip = "127.0.0.1";
                }
                // The MAC is resolved before the setting is read, so a failing lookup throws into
                // the catch and yields false even when license checking is disabled.
                string client_macAddress = getMacInfo.GetMacAddress(ip);
                string[] MACList;
                MACList = new string[10000];
                string ishavKey = ConfigurationManager.AppSettings["IsCheckLicense"];
                // Called on every check, before the setting is inspected, so it also runs when
                // checking is off.
                KeyCreate.initKey();
                if ("1".Equals(ishavKey))
                {
                    // The file is expected under App_Data below the application base directory;
                    // the path is built by string concatenation with a backslash separator.
                    var licensePath = AppDomain.CurrentDomain.BaseDirectory + "\\App_Data\\license.neu";
                    NeuLogger.Debug(LogTypeConstant.LogTypeService + "checkLicenseFile$lisencefile：" + licensePath);
                    if (!System.IO.File.Exists(licensePath))
                    {
                        NeuLogger.Info("未检测到名为license.neu的授权文件！");
                        return false;
                    }
                    else
                    {
                        using (var sr = File.OpenText(licensePath))
                        {
                            string line1 = "";
                            // Only the first line of the file is read and decrypted; any further
                            // lines are ignored.
                            if ((line1 = sr.ReadLine()) != null)
                            {
                                // The decrypted text is a semicolon-separated list, for example
                                // "AA-BB;CC-DD" gives the entries "AA-BB" and "CC-DD"; a trailing
                                // semicolon adds an empty entry.
                                var line = Encryption.RSADecryptString(line1);
                                MACList = line.Split(';');
                            }
                            sr.Close();
                        }
                        if (MACList.Length <= 0)
                        {
                            NeuLogger.Info("授权文件MACList为空 , MACList.Length=" + MACList.Length);
                            return false;
                        }

                        var flag = false;
                        // A linear scan that stops at the first hit; the comparison is exact
                        // ordinal string equality, so "AA-BB" does not match "aa-bb" and a list
                        // entry must use the same format the MAC lookup returns.
                        for (int i = 0; i < MACList.Length; i++)
                        {
                            string macAddress = MACList[i];
                            if (client_macAddress == macAddress)
                            {
                                flag = true;
                                break;
                            }
                        }
                        if (!flag)
                        {
                            // A miss is logged at Debug level together with the client MAC, so the
                            // address to add to the license can be read from the log.
                            NeuLogger.Debug("未找到本地MAC地址的合法授权,MAC地址=" + client_macAddress);
                            return flag;
                        }
                    }
                }
                else
                {
                    return true;
                }
                return true;
            }
            catch (Exception se)
            {
                // Any failure, whether from file reading, RSA decryption or the MAC lookup, is
                // logged and turns into a denied license.
                NeuLogger.Error(LogTypeConstant.LogTypeService + "$db$checkLicenseFile$Exception：", se);
                return false;
            }
        }

        /// <summary>
        /// 查询服务器时间
        /// </summary>
        /// <returns></returns>
        public ResultBase QueryServerTime()
        {
            // Result "0" is the success code this class checks elsewhere, for example in
            // GenerateSN; ReturnValue holds the server's local time formatted by the current
            // culture's default DateTime pattern.
            ResultBase resultBase = new ResultBase();
            resultBase.Result = "0";
            resultBase.ReturnValue = DateTime.Now.ToString();
            return resultBase;
        }

        /// <summary>
        /// 根据code查询key
        /// </summary>
        /// <param name="terminalMAC"></param>
        /// <returns></returns>
        public GetKeyByCodeOutput GetKeyByCode(string terminalMAC,string terminalType,string address)
        {
          
            // The object created here is replaced by the provider's result, so callers receive
            // exactly what GetKeyByCode returns; the same construct-then-overwrite pattern recurs
            // throughout this class.
            GetKeyByCodeOutput getKeyByCodeOutput = new GetKeyByCodeOutput();
         
            getKeyByCodeOutput = dal.GetKeyByCode(terminalMAC, terminalType, address);

            return getKeyByCodeOutput;
        }
        public  ResultBase AutoAddTerminal(string terminalMAC, string terminalTypeCode,string _terminalTypeId,string address)
        {
            // Forwards the MAC, type code, type id and address unchanged; the returned ResultBase
            // is the provider's own.
            ResultBase resultBase = new ResultBase();

            resultBase = dal.AutoAddTerminal(terminalMAC, terminalTypeCode, _terminalTypeId, address);
            return resultBase;
        }
        /// <summary>
        /// 生成交易流水号
        /// </summary>
        /// <param name="terminalMAC"></param>
        /// <returns></returns>
        public ResultBase GenerateSN()
        {
            // The first attempt happens here; the loop below adds at most two retries.
            ResultBase resultBase = new ResultBase();
            resultBase = dal.GenerateSN();

            // Up to three attempts in total, each retry preceded by a 100 ms sleep that blocks the
            // calling thread. Example: failure, failure, success returns the third result after
            // about 200 ms; three failures return the last failure. Any Result other than "0"
            // counts as a failure.
            for (int i = 0; i < 2;i++ )
            {
                if ( "0" != resultBase.Result )
                {
                    System.Threading.Thread.Sleep(100);
                    NeuLogger.Info(LogTypeConstant.LogTypeService + "===GenerateSN===i=" + i);
                    resultBase = dal.GenerateSN();
                }
                else
                {
                    break;
                }
            }
           
            return resultBase;
        }

        /// <summary>
        /// 生成每天的交易流水号
        /// </summary>
        /// <param name="terminalMAC"></param>
        /// <returns></returns>
        public ResultBase GenerateSN_EveryDay()
        {
            // Same retry scheme as GenerateSN, at most three provider calls and two 100 ms pauses,
            // but against GenerateSN_EveryDay.
            ResultBase resultBase = new ResultBase();
            resultBase = dal.GenerateSN_EveryDay();

            for (int i = 0; i < 2; i++)
            {
                if ("0" != resultBase.Result)
                {
                    System.Threading.Thread.Sleep(100);
                    // The log text names GenerateSN even though this loop retries the every-day
                    // variant, so both methods produce identical retry entries in the log.
                    NeuLogger.Info(LogTypeConstant.LogTypeService + "===GenerateSN===i=" + i);
                    resultBase = dal.GenerateSN_EveryDay();
                }
                else
                {
                    break;
                }
            }

            return resultBase;
        }
        /// <summary>
        /// 获取广告信息
        /// </summary>
        /// <returns></returns>
        public BaseList<AdvertisementInfo> GetAdertisementInfo()
        {
            // Returns the provider's advertisement list as is.
            BaseList<AdvertisementInfo> baseList = new BaseList<AdvertisementInfo>();
            baseList = dal.GetAdertisementInfoDB();
            return baseList;
        }

        /// <summary>
        /// 修改终端的状态
        /// </summary>
        /// <param name="terminalCode"></param>
        /// <param name="terminalStatus"></param>
        /// <returns></returns>
        [Obsolete("terminal 表已经没有 devicestatus")]
        public ResultBase UpdateTerminalDeviceStatus(string terminalCode, string terminalStatus)
        {
            // Forwards the terminal code and status; the Obsolete attribute makes callers get a
            // compiler warning.
            ResultBase resultBase = new ResultBase();
            resultBase = dal.UpdateTerminalDeviceStatus(terminalCode,terminalStatus);
            return resultBase;
        }

        /// <summary>
        /// 根据终端号码，查询终端信息
        /// </summary>
        /// <param name="terminalMAC"></param>
        /// <returns></returns>
        public TerminalInfo GetNumberByCode(string terminalMAC)
        {
            // Looks the terminal up by the MAC string through GetTerminalInfoByCode and returns
            // the full TerminalInfo.
            TerminalInfo terminalInfo = new TerminalInfo();
            terminalInfo = dal.GetTerminalInfoByCode(terminalMAC);
            return terminalInfo;
        }

        /// <summary>
        /// 获取通讯引擎地址
        /// </summary>
        /// <param name="terminalCode"></param>
        /// <returns></returns>
        public SocketInfo GetSocketInfo(string terminalCode)
        {
            // The terminal code is not consulted: every terminal receives the same configured
            // address and port, and Result is set to "0" whether or not the settings are present.
            SocketInfo socketInfo = new SocketInfo();
            socketInfo.Ip = ConfigurationManager.AppSettings["SocketIp"];
            socketInfo.Port = ConfigurationManager.AppSettings["SocketPort"];
            socketInfo.Result = "0";
            return socketInfo;
        }

        #region 权限判断相关

        /// <summary>
        /// 根据终端号查询所属医院ID
        /// </summary>
        /// <param name="terminalCode"></param>
        /// <returns></returns>
        public string GetInstitutionIdFromTerminalCode(string terminalCode)
        {
            // Returns the provider's institution id string directly.
            return dal.GetInstitutionIdFromTerminalCode(terminalCode);
        }

        /// <summary>
        /// 操作员是否有权限操作该终端
        /// </summary>
        /// <param name="operater"></param>
        /// <param name="terminal"></param>
        /// <returns></returns>
        public bool HasRight(string operater, string terminal)
        {
            // True only when the provider grants the operator access to the given terminal.
            bool flag = false;
            flag = dal.HasRight(operater, terminal);
            return flag;
        }

        /// <summary>
        /// 检票员是否有权限操作该终端
        /// </summary>
        /// <param name="operater"></param>
        /// <param name="terminalCode"></param>
        /// <returns></returns>
        public bool CherkerHasRight(string operater, string terminalCode)
        {
            // Same check as HasRight, but through the provider's checker-specific method.
            bool flag = false;
            flag = dal.CherkerHasRight(operater, terminalCode);
            return flag;
        }

        /// <summary>
        /// 验证密码
        /// </summary>
        public ResultBase ValidateOperatorPassword(string number, string password)
        {
            // Passes the operator number and password to the provider and returns its verdict in a
            // ResultBase.
            ResultBase resultBase = new ResultBase();
            resultBase = dal.ValidateOperatorPassword(number, password);
            return resultBase;
        }

        /// <summary>
        /// 验证密码
        /// </summary>
        public ResultBase ValidateCherkerPassword(string number, string password)
        {
            // Checker counterpart of ValidateOperatorPassword, using the provider's checker table
            // method.
            ResultBase resultBase = new ResultBase();
            resultBase = dal.ValidateCherkerPassword(number, password);
            return resultBase;
        }

        /// <summary>
        /// 获取锁管理员密码
        /// </summary>
        /// <returns></returns>
        public DoCheckPasswordOut GetLockerPassword(string number)
        {
            // Returns the provider's DoCheckPasswordOut for the given number.
            DoCheckPasswordOut doCheckPasswordOut = new DoCheckPasswordOut();
            doCheckPasswordOut = dal.GetLockerPassword(number);
            return doCheckPasswordOut;
        }

        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="number"></param>
        /// <param name="oldPassword"></param>
        /// <param name="newPassword"></param>
        /// <returns></returns>
        public ResultBase ChangeOperatorPassword(string number, string oldPassword, string newPassword)
        {
            // The old password is passed along with the new one, so the provider receives both in
            // one call.
            ResultBase resultBase = new ResultBase();
            resultBase = dal.ChangeOperatorPassword(number, oldPassword, newPassword);
            return resultBase;
        }

        /// <summary>
        /// 修改指纹
        /// </summary>
        /// <param name="number"></param>
        /// <param name="fingerBase64"></param>
        /// <returns></returns>
        public ResultBase ChangeOperatorFinger(string number, string fingerBase64)
        {
            // Stores the Base64 fingerprint text for the operator number through the provider.
            ResultBase resultBase = new ResultBase();
            resultBase = dal.ChangeOperatorFinger(number, fingerBase64);
            return resultBase;
        }

        /// <summary>
        /// 权限判断补检
        /// </summary>
        public ResultBase VarifyOperatorPrintAuthority(string operNum, string id)
        {
            // Returns the provider's ResultBase for the operator number and id pair.
            ResultBase resultBase = new ResultBase();
            resultBase = dal.VarifyOperatorPrintAuthority(operNum, id);
            return resultBase;
        }
        #endregion

        #region 补检
        /// <summary>
        /// 重打小票
        /// </summary>
        /// <param name="idcard"></param>
        /// <param name="dtBegin"></param>
        /// <param name="dtEnd"></param>
        /// <returns></returns>
        public BaseList<ReprintSlip> GetReprintList(string idcard, string dtBegin, string dtEnd)
        {
            // The begin and end strings are passed to the provider unparsed, so their format is
            // whatever the provider accepts.
            BaseList<ReprintSlip> baseList = new BaseList<ReprintSlip>();
            baseList = dal.GetReprintList(idcard, dtBegin, dtEnd);
            return baseList;
        }

        /// <summary>
        /// 记录补打交易
        /// </summary>
        /// <param name="patientID"></param>
        /// <param name="IDCard"></param>
        /// <param name="XMLList"></param>
        /// <returns></returns>
        public ResultBase AddPrintResult(string patientID, string IDCard, string XMLList, string type)
        {
            // Records a reprint transaction; the XML list and type string are stored as given.
            return dal.AddPrintResult(patientID, IDCard, XMLList, type);
        }

        /// <summary>
        /// 已打补单交易重打
        /// </summary>
        /// <param name="patientID"></param>
        /// <param name="IDCard"></param>
        /// <returns></returns>
        public BaseList<PrintResultItem> GetPrintResultList(string patientID, string IDCard)
        {
            // Returns the stored reprint records for the patient id and identity card pair.
            return dal.GetPrintResultList(patientID, IDCard);
        }

        #endregion

        #region 图片

        /// <summary>
        /// Returns the provider's key/value map unchanged; values in data-URI form can be reduced
        /// with GetBase64String.
        /// </summary>
        public Dictionary<string, string> GetCheckersPhotos()
        {
            return dal.GetCheckersPhotos();
        }

        public Dictionary<string, string> GetAdminsPhotos()
        {
            // Same as GetCheckersPhotos, for the administrator map.
            return dal.GetAdminsPhotos();
        }

        /// <summary>
        /// 现格式：data:image/png;base64,xxxxxxxxxxxxxx
        /// 返回的方法是base64，不是该格式
        /// 在此处直接替换成base64，不再处理
        /// </summary>
        /// <param name="photo"></param>
        /// <returns></returns>
        public string GetBase64String(string photo)
        {
            // Cuts everything up to and including the first comma when the text contains
            // "data:image". Example: "data:image/png;base64,iVBOR" becomes "iVBOR". Null, empty or
            // marker-free text is returned untouched; if the marker is present but no comma,
            // IndexOf gives -1 and Substring(0) returns the whole string.
            if (!string.IsNullOrEmpty(photo) && photo.Contains("data:image"))
            {
                var comma = photo.IndexOf(",", StringComparison.Ordinal);
                photo = photo.Substring(comma + 1);
            }
            return photo;
        }

        #endregion

        #region 医院信息相关

        /// <summary>
        /// 医院信息查询
        /// </summary>
        /// <returns></returns>
        public HospitalInfo GetHospital()
        {
            // Returns the provider's HospitalInfo as is.
            HospitalInfo hospitalInfo = new HospitalInfo();
            hospitalInfo = dal.GetHospitalDB();
            return hospitalInfo;
        }

        /// <summary>
        /// 科室简介
        /// </summary>
        /// <returns></returns>
        public BaseList<DoctorInfo> GetDoctorsList(string deptCode)
        {
            // Lists the doctors of the given department code.
            BaseList<DoctorInfo> baseList = new BaseList<DoctorInfo>();
            baseList = dal.GetDoctorsList(deptCode);
            return baseList;
        }

        /// <summary>
        /// 医生简介
        /// </summary>
        /// <returns></returns>
        public DoctorInfo GetDoctorInfo(string doctorNo)
        {
            // Returns a single DoctorInfo for the doctor number.
            DoctorInfo doctorInfo = new DoctorInfo();
            doctorInfo = dal.GetDoctorInfo(doctorNo);
            return doctorInfo;
        }

        public BaseList<DepartmentInfo> GetDepartmentsList()
        {
            // Returns the provider's department list.
            BaseList<DepartmentInfo> baseList = new BaseList<DepartmentInfo>();
            baseList = dal.GetDepartmentsList();
            return baseList;
        }

        public DepartmentInfo GetDepartmentInfo(string departmentNo)
        {
            // Returns one DepartmentInfo for the department number.
            DepartmentInfo departmentInfo = new DepartmentInfo();
            departmentInfo = dal.GetDepartmentInfo(departmentNo);
            return departmentInfo;
        }

        /// <summary>
        /// 药品
        /// </summary>
        /// <returns></returns>
        public BaseList<DrugInfo> GetDrugList(string type, string initials, CommonPageInfo pageInfo)
        {
            // Two provider calls: this one fetches the page rows between pageInfo.StartNumber and
            // EndNumber, the next one counts all matching rows; pageInfo must not be null.
            BaseList<DrugInfo> drugInfos = new BaseList<DrugInfo>();
            drugInfos = dal.GetDrugList(type, initials, pageInfo.StartNumber, pageInfo.EndNumber);

            // The count call's ReturnValue and Result overwrite those of the page query, so the
            // caller reads the total count from ReturnValue and success reflects the count query.
            ResultBase resultBase = dal.GetDrugNum(type, initials);
            drugInfos.ReturnValue = resultBase.ReturnValue;
            drugInfos.Result = resultBase.Result;
            return drugInfos;
        }

        #endregion

        #region 医生站

        /// <summary>
        ///     获取护士站信息
        /// </summary>
        public RoomInfo GetRoomInfoByTerminalCode(string terminalCode)
        {
            // Maps the terminal code to its room record through the provider.
            return dal.GetRoomInfoByTerminalCode(terminalCode);
        }

        /// <summary>
        ///     获取床位信息
        /// </summary>
        public List<BedInfo> GetBedInfoByRoomCode(string roomCode)
        {
            // Returns the beds of the given room code.
            return dal.GetBedInfoByRoomCode(roomCode);
        }

        /// <summary>
        ///     获取护士信息根据床位
        /// </summary>
        public List<NurseInfo> GetNurseInfoByBed(string bedId)
        {
            // Returns the nurses linked to the given bed id.
            return dal.GetNurseInfoByBed(bedId);
        }

        #endregion

        #region 终端升级

        /// <summary>
        /// 升级成功以后 改变数据库版本号
        /// </summary>
        /// <param name="terminalno"></param>
        /// <param name="version"></param>
        /// <returns></returns>
        public int UpdateTerminalVersion(string terminalno, string version)
        {
            // Returns the provider's integer result for the version update.
            int ret = 0;
            ret = dal.UpdateTerminalVersion(terminalno, version);
            return ret;
        }

        #endregion

        #region 发卡存信息

        /// <summary>
        /// 自助发卡，记录发卡信息
        /// </summary>
        public void RecordCard(DoCreatCardInfoIn input, string patientNO, string strTime, string status, string fee)
        {
            // Null or empty patient number, card type and bank terminal number are replaced with
            // "" and each case is logged as a warning with the terminal code, so the provider
            // never receives null for these three values.
            if (string.IsNullOrEmpty(patientNO))
            {
                patientNO = "";
                NeuLogger.Info(LogTypeConstant.LogTypeService + "$" + input.TerminalCode + "$" + " RecordCard Warn：patientNO=空");
            }
            if (string.IsNullOrEmpty(input.CardTypeID))
            {
                // The caller's input object is modified in place, so after this call its
                // CardTypeID and BankTerminalNo are "" instead of null.
                input.CardTypeID = "";
                NeuLogger.Info(LogTypeConstant.LogTypeService + "$" + input.TerminalCode + "$" + " RecordCard Warn：input.cardTypeID=空");
            }
            if (string.IsNullOrEmpty(input.BankTerminalNo))
            {
                input.BankTerminalNo = "";
                NeuLogger.Info(LogTypeConstant.LogTypeService + "$" + input.TerminalCode + "$" + " RecordCard Warn：input.bankTerminalNo=空");
            }
            // Arguments are positional and must follow the provider's parameter order;
            // input.CardNO appears in two positions of the list.
            dal.RecordCard(input.Serial, input.TerminalCode, input.BankTerminalNo, input.PatientName, patientNO, input.CardTypeID, input.PatientIDCardNO, input.CardNO, input.PatientTelephone, strTime, status, fee, input.OperatorNo, input.CardNO, input.PatientNation, input.PatientJob, input.PatientSex, input.PatientAddress);
        }

        /// <summary>
        /// 自助发卡，更新发卡信息(发卡状态)
        /// </summary>
        [Obsolete("未使用")]
        public void UpDateCardNoInfoStatus(string bankTerminalNo, string bankNO, string status)
        {
            // Forwards the three values; the Obsolete attribute gives callers a compiler warning.
            dal.UpDateCardNoInfoStatus(bankTerminalNo, bankNO, status);
        }

        /// <summary>
        /// 记录人员信息
        /// </summary>
        /// <returns></returns>
        public int RecordPersonDirecInfo(string terminalid, string id, string name, string status, string telNo, string picBase64, string mCardNo, string secrityNo)
        {
            // Stores the person record fields as given and returns the provider's integer result.
            return dal.RecordPersonDirecInfo(terminalid, id, name, status, telNo, picBase64, mCardNo, secrityNo);
        }
        
        /// <summary>
        /// 在线绑卡记录人员信息
        /// </summary>
        /// <returns></returns>
        public int OnlineBindCardInfo(string terminalid, string id, string name, string telNo, string picBase64, string mCardNo ,string OpenId,string cardTypeID, string extData)
        {
            // Reuses the provider's RecordPersonDirecInfo with status fixed to "0" and an empty
            // security number, adding the open id, card type and extra data.
            return dal.RecordPersonDirecInfo(terminalid, id, name, "0", telNo, picBase64, mCardNo, string.Empty, OpenId, cardTypeID, extData);
        }
        
        /// <summary>
        /// 在线绑卡更新人员信息
        /// </summary>
        /// <returns></returns>
        public int UpdatePersonDirecInfo(string terminalid, string id, string name, string telNo, string picBase64, string mCardNo, string OpenId, string cardTypeID, string extData = "")
        {
            // Same fixed status "0" and empty security number as OnlineBindCardInfo; extData
            // defaults to an empty string when omitted.
            return dal.UpdatePersonDirecInfo(terminalid, id, name, "0", telNo, picBase64, mCardNo, string.Empty, OpenId, cardTypeID, extData);
        }

        /// <summary>
        /// 在线解绑卡记录人员信息
        /// </summary>
        /// <returns></returns>
        public int OnlineUnBindCardInfo(string id, string mCardNo, string OpenId)
        {
            // Removes the binding identified by id, card number and open id together.
            return dal.RemovePersonDirecInfo(id, mCardNo, OpenId);
        }

        /// <summary>
        /// 在线查询绑卡信息
        /// </summary>
        /// <param name="openId"></param>
        /// <param name="idcard"></param>
        /// <returns></returns>
        public List<OnlineBindCardInfoOutput> OnlineQueryCardInfo(string openId, string idcard)
        {
            // Returns the bindings found for the open id and identity card number.
            return dal.QueryCardInfoFromOpenid(openId, idcard);
        }

        /// <summary>
        /// 在线设置就诊人信息为默认
        /// </summary>
        /// <param name="openId"></param>
        /// <param name="idcard"></param>
        /// <returns></returns>
        public int OnlineSetCardInfoToDefalut(string id,string cardno, string openId)
        {
            // Marks the card identified by id, card number and open id as the default through the
            // provider.
            return dal.SetCardInfoToDefalut(id, cardno, openId);
        }

        /// <summary>
        /// 在线查询陪护人员信息
        /// </summary>
        /// <param name="InPatientID"></param>
        /// <returns></returns>
        public List<QueryAccompanyCardOutput> OnlineQueryAccompanyCard(string InPatientID)
        {
            // Returns the accompanying-person records for the inpatient id.
            return dal.QueryRecordAccompanyCardInfo(InPatientID);
        }

        /// <summary>
        /// 在线绑定陪护人员信息
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public int OnlineBindAccompanyCard(BindAccompanyCardInput input)
        {
            // Copies the input fields positionally into the provider call, with state "0" and an
            // empty string as the last two arguments.
            return dal.RecordAccompanyCardInfo(input.PatientName, input.InPatientID, input.Ward, input.BedNo, input.AccompanyingPersonName, input.AccompanyingPersonTel, input.AccompanyingPersonIDCardNO, input.RelationshipWithPatient, input.AccompanyingPersonAddress, input.AccompanyingPersonDetailAddress, input.HatFreePhoto, input.IDCardImage, input.NucleicAcidReportImage, "0", "");
        }
        public int OnlineChangeStateOfAccompanyCardInfo(string PatientName, string InPatientID, string Ward, string BedNo, string State)
        {
            // Changes the state of the record identified by patient name, inpatient id, ward and
            // bed.
            return dal.ChangeStateOfAccompanyCardInfo(PatientName, InPatientID, Ward, BedNo, State);
        }
        /// <summary>
        /// 在线绑定陪护人员信息
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public int OnlineUpdateAccompanyCard(BindAccompanyCardInput input)
        {
            // Same field order as the bind call, without the state argument and with an empty
            // string last.
            return dal.UpdateAccompanyCardInfo(input.PatientName, input.InPatientID, input.Ward, input.BedNo, input.AccompanyingPersonName, input.AccompanyingPersonTel, input.AccompanyingPersonIDCardNO, input.RelationshipWithPatient, input.AccompanyingPersonAddress, input.AccompanyingPersonDetailAddress, input.HatFreePhoto, input.IDCardImage, input.NucleicAcidReportImage, "");
        }

        #endregion

        #region 终端身份验证

        public bool ParseKey(string key, ref string terminal)
        {
            bool flag = false;
            // The terminal string is passed by reference, so the provider can write the terminal
            // it decodes from the key back to the caller.
            flag = dal.ParseKey(key, ref terminal);
            return flag;
        }

        /// <summary>
        /// 根据身份证，查询图片的base64编码
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public GetPersonfileInfoOut GetPersonPicBase64ByIdCardNo(string id)
        {
            // Returns the stored person file for the identity card number.
            return dal.GetPersonPicBase64ByIdCardNo(id);
        }

        /// <summary>
        /// 通过电话号码，查询身份证
        /// </summary>
        /// <param name="telNo"></param>
        /// <returns></returns>
        public List<GetPersonfileInfoOut> GetpersonIdByTel(string telNo)
        {
            // One telephone number can map to several records, hence the list result.
            return dal.GetPersonIdByTel(telNo);
        }

        /// <summary>
        /// 通过身份证，查询openid
        /// </summary>
        /// <param name="openid"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public List<string> GetPersonOpenidByIdCardNo(string id)
        {
            // Returns every open id the provider links to the identity card number.
            return dal.GetPersonOpenidByIdCardNo(id);
        }
        #endregion

        #region 账户管理

        public void LogUpdateBillData(string input, string output, string ip, string id)
        {
            // Stores the request, response, caller IP and id as one log row.
            dal.LogUpdateBillData(input, output, ip, id);
        }
        public void UpdateLogHisBillDataSuccess(string id)
        {
            // Marks the log row with the given id as successful.
            dal.UpdateLogHisBillDataSuccess(id);
        }
        public List<BillsInfo> QueryBillsUnSucess()
        {
            // Returns the bill records the provider reports as not yet successful.
            return dal.QueryBillsUnSucess();
        }
        public int UploadBills(DataTable input, string startTime = "", string endTime = "")
        {
            // Both dates must be exact yyyyMMdd text; the empty-string defaults make ParseExact
            // throw FormatException before anything is removed.
            var formartDt = new string[] { "yyyyMMdd" };
            startTime = DateTime.ParseExact(startTime, formartDt, new CultureInfo("zh-CN", true), DateTimeStyles.AllowInnerWhite).ToString("yyyy-MM-dd HH:mm:ss");
            // The start becomes midnight of its day and the end the last second of its day, since
            // "23:59:59" in the format string is written out literally. The range is removed first
            // and the DataTable inserted afterwards, so the day span is replaced rather than
            // appended to.
            endTime = DateTime.ParseExact(endTime, formartDt, new CultureInfo("zh-CN", true), DateTimeStyles.AllowInnerWhite).ToString("yyyy-MM-dd 23:59:59");
            //删除表数据
            dal.RemoveBillOfHis(startTime, endTime);
            //插入表数据
            return dal.UploadBills(input);
        }

        #endregion

        #region 终端日志

        #region 交易日志

        /// <summary>
        /// 记录挂号交易过程
        /// </summary>
        /// <param name="serial"></param>
        /// <param name="terminal"></param>
        /// <param name="UserID"></param>
        /// <param name="patient"></param>
        /// <param name="idcard"></param>
        /// <param name="card"></param>
        /// <param name="patientID"></param>
        /// <param name="amount"></param>
        /// <param name="med_fund"></param>
        /// <param name="med_account"></param>
        /// <param name="hos_accout"></param>
        /// <param name="status"></param>
        /// <param name="day"></param>
        /// <param name="regtype"></param>
        public void StartRegister(string serial, string terminal, string UserID, string patient, string idcard, string card, string cardType, string patientID, string amount, string med_fund, string med_account, string hos_accout, string status, string day, string regtype, string citycardno)
        {
            // The start time is the local clock formatted by the current culture; regtype "2"
            // selects the operation name "预约挂号" and any other value selects "挂号".
            string dtBegin = DateTime.Now.ToString();
            string strOpNo = "";
            if (regtype == "2")
            {
                strOpNo = "预约挂号";
            }
            else
            {
                strOpNo = "挂号";
            }
            // Positional arguments: the empty strings fill provider slots this operation does not
            // supply, and serial is the key EndRegister later uses to close the record.
            dal.StartOperation(strOpNo, serial, terminal, UserID, patient, idcard, card, cardType, patientID, amount, med_fund, med_account, hos_accout, "", "", status, "", "", dtBegin, day, citycardno);
        }

        /// <summary>
        /// 结束挂号交易
        /// </summary>
        /// <param name="serial"></param>
        /// <param name="receipt"></param>
        /// <param name="registerno"></param>
        public void EndRegister(string serial, string receipt, string RegisterNo)
        {
            // Closes the record opened by StartRegister, matched by serial, with the receipt and
            // register number.
            dal.EndOperation(serial, receipt, RegisterNo);
        }

        /// <summary>
        /// 记录缴费号交易过程
        /// </summary>
        /// <param name="serial"></param>
        /// <param name="terminal"></param>
        /// <param name="UserID"></param>
        /// <param name="patient"></param>
        /// <param name="idcard"></param>
        /// <param name="card"></param>
        /// <param name="cardType"></param>
        /// <param name="patientID"></param>
        /// <param name="amount"></param>
        /// <param name="med_fund"></param>
        /// <param name="med_account"></param>
        /// <param name="hos_accout"></param>
        /// <param name="status"></param>
        /// <param name="day"></param>
        /// <param name="regtype"></param>
        public void StartPayPreReg(string serial, string terminal, string UserID, string patient, string idcard, string card, string cardType, string patientID, string amount, string med_fund, string med_account, string hos_accout, string status, string day, string regtype, string citycardno)
        {
            // Fixed operation name "取号"; regtype is accepted but does not change the name here.
            string dtBegin = DateTime.Now.ToString();
            string strOpNo = "取号";
            dal.StartOperation(strOpNo, serial, terminal, UserID, patient, idcard, card, cardType, patientID, amount, med_fund, med_account, hos_accout, "", "", status, "", "", dtBegin, day, citycardno);
        }

        /// <summary>
        /// 结束缴费号交易
        /// </summary>
        /// <param name="serial"></param>
        /// <param name="receipt"></param>
        /// <param name="registerno"></param>
        public void EndPayPreReg(string serial, string receipt, string RegisterNo)
        {
            // Closes a StartPayPreReg record by serial with the receipt and register number.
            dal.EndOperation(serial, receipt, RegisterNo);
        }

        /// <summary>
        /// 记录取消号交易过程
        /// </summary>
        /// <param name="serial"></param>
        /// <param name="terminal"></param>
        /// <param name="UserID"></param>
        /// <param name="patient"></param>
        /// <param name="idcard"></param>
        /// <param name="card"></param>
        /// <param name="cardType"></param>
        /// <param name="patientID"></param>
        /// <param name="amount"></param>
        /// <param name="med_fund"></param>
        /// <param name="med_account"></param>
        /// <param name="hos_accout"></param>
        /// <param name="status"></param>
        /// <param name="day"></param>
        /// <param name="regtype"></param>
        public void StartCanCelReg(string serial, string terminal, string UserID, string patient, string idcard, string card, string cardType, string patientID, string amount, string med_fund, string med_account, string hos_accout, string status, string day, string regtype, string citycardno)
        {
            string dtBegin = DateTime.Now.ToString();
            string strOpNo = "取消号";
            // Fixed operation name "取消号", otherwise the same argument layout as StartRegister.
            dal.StartOperation(strOpNo, serial, terminal, UserID, patient, idcard, card, cardType, patientID, amount, med_fund, med_account, hos_accout, "", "", status, "", "", dtBegin, day, citycardno);
        }

        /// <summary>
        /// 结束取消号交易
        /// </summary>
        /// <param name="serial"></param>
        /// <param name="receipt"></param>
        /// <param name="registerno"></param>
        public void EndCancelReg(string serial, string receipt, string RegisterNo)
        {
            // Closes a StartCanCelReg record by serial.
            dal.EndOperation(serial, receipt, RegisterNo);
        }

        /// <summary>
        /// 记录缴费交易过程
        /// </summary>
        /// <param name="serial"></param>
        /// <param name="terminal"></param>
        /// <param name="UserID"></param>
        /// <param name="patient"></param>
        /// <param name="idcard"></param>
        /// <param name="card"></param>
        /// <param name="patientID"></param>
        /// <param name="amount"></param>
        /// <param name="med_fund"></param>
        /// <param name="med_account"></param>
        /// <param name="hos_accout"></param>
        /// <param name="status"></param>
        /// <param name="day"></param>
        public void StartPay(string serial, string terminal, string UserID,
         string patient, string idcard, string card, string cardType, string patientID, string amount,
         string med_fund, string med_account, string hos_accout, string status, string day, string citycardno)
        {
            string dtBegin = DateTime.Now.ToString();
            // Fixed operation name "缴费"; this overload takes no regtype and passes an empty string
            // in the day slot.
            dal.StartOperation("缴费", serial, terminal, UserID, patient, idcard, card, cardType, patientID, amount, med_fund, med_account, hos_accout, "", "", status, "", "", dtBegin, "", citycardno);
        }

        /// <summary>
        /// 结束缴费交易
        /// </summary>
        /// <param name="serial"></param>
        /// <param name="receipt"></param>
        public void EndPay(string serial, string receipt)
        {
            // Uses the two-argument EndOperation overload, so no register number is stored for
            // payments.
            dal.EndOperation(serial, receipt);
        }

        /// <summary>
        /// 记录住院账户交易过程
        /// </summary>
        public void StartInHospitalDeposit(string serial, string terminal,
         string inHospitalFlow, string inHospitalNo, string idcard, string patientName, string postransno,
         string Amount, string payMode, string payBank, string cashCount)
        {
            // Arguments are forwarded in the same order they arrive.
            dal.StartInHospitalDeposit(serial, terminal, inHospitalFlow, inHospitalNo, idcard, patientName, postransno, Amount, payMode, payBank, cashCount);
        }

        /// <summary>
        /// 结束缴费交易
        /// </summary>
        public void EndInHospitalDeposit(string serial, string tranFlow, string inBalance)
        {
            // Pairs with StartInHospitalDeposit through the serial.
            dal.EndInHospitalDeposit(serial, tranFlow, inBalance);
        }

        /// <summary>
        /// 记录预交金交易过程
        /// </summary>
        public void StartDeposit(string serial, string operation, string terminalCode, string patient, string card, DoPrepayIn payment, string idcard, string cardType, string patientid, string status, string datetime)
        {
            // Forwards the DoPrepayIn payment object itself, not individual fields.
            dal.StartDeposit(serial, operation, terminalCode, patient, card, payment, idcard, cardType, patientid, status, datetime);
        }

        /// <summary>
        /// 结束预交金交易
        /// </summary>
        /// <param name="serial"></param>
        /// <param name="status"></param>
        /// <param name="TranFlow"></param>
        /// <param name="PatientID"></param>
        /// <param name="payMode"></param>
        /// <param name="Amount"></param>
        public void EndDeposit(string serial, string status, string TranFlow, string PatientID, string payMode, string Amount)
        {
            // Closes the deposit record by serial with the final status, flow, patient id, pay
            // mode and amount.
            dal.EndDeposit(serial, status, TranFlow, PatientID, payMode, Amount);
        }

        /// <summary>
        /// 记录体检套餐交易过程
        /// </summary>
        /// <param name="serial"></param>
        /// <param name="terminal"></param>
        /// <param name="UserID"></param>
        /// <param name="patient"></param>
        /// <param name="idcard"></param>
        /// <param name="amount"></param>
        /// <param name="status"></param>
        /// <param name="day"></param>
        public void StartPayHealthCheckup(string serial, string terminal, string UserID,
         string patient, string idcard, string amount, string status, string day)
        {
            string dtBegin = DateTime.Now.ToString();
            // Card, card type, patient id and all fund fields are sent as empty strings; only the
            // patient, identity card and amount identify this purchase.
            dal.StartOperation("体检套餐购买", serial, terminal, UserID, patient, idcard, "", "", "", amount, "", "", "", "", "", status, "", "", dtBegin, "", "");
        }

        /// <summary>
        /// 结束体检套餐交易
        /// </summary>
        /// <param name="serial"></param>
        /// <param name="receipt"></param>
        public void EndPayHealthCheckup(string serial, string receipt)
        {
            // Closes the check-up purchase record by serial with the receipt.
            dal.EndOperation(serial, receipt);
        }

        #endregion

        #region 经办人清机日志
        /// <summary>
        /// 验证是否经办人in向终端机发送清机报文前，判断操作员是否在终端机的经办人组内。 
        /// 增加返回该经办人姓名。
        /// </summary>
        /// <param name="operater"></param>
        /// <param name="operaterName">out引号是string</param>
        /// <returns></returns>
        public bool VerifyOperator(string operater, ref string operatorName)
        {
            bool flag = false;
            // operatorName is passed by reference so the provider can return the operator's name
            // alongside the boolean.
            flag = dal.VerifyOperator(operater, ref operatorName);
            return flag;
        }

        /// <summary>
        /// 验证是否终端机in向终端机发送清机报文前，检查终端机是否处于禁止发码状态，此时禁止清机。
        /// </summary>
        /// <param name="terminal"></param>
        /// <returns></returns>
        public bool VerifyTerminal(string terminal)
        {
            bool flag = false;
            // Returns the provider's boolean for the terminal.
            flag = dal.VerifyTerminal(terminal);
            return flag;
        }

        /// <summary>
        /// 获取清机次数
        /// </summary>
        /// <param name="terminal"></param>
        /// <returns></returns>
        public int GetClearCount(string terminal)
        {
            int iRet = 0;
            // Returns the provider's count for the terminal.
            iRet = dal.GetClearCount(terminal);
            return iRet;
        }

        /// <summary>
        /// 记录人工清机，并返回清机数据封装的结果
        /// </summary>
        public DoClearNoteBoxOut ClearNoteBox(string operater, string terminalCode, string operaterName, string datetime)
        {

            DoClearNoteBoxOut doClearNoteBoxOut = new DoClearNoteBoxOut();
            // Returns the provider's DoClearNoteBoxOut built from the operator, terminal, name and
            // time.
            doClearNoteBoxOut = dal.ClearNoteBox(operater, terminalCode, operaterName, datetime);
            return doClearNoteBoxOut;
        }

        /// <summary>
        /// 查询终端清机时间
        /// </summary>
        /// <param name="terminal"></param>
        /// <returns></returns>
        public ResultBase GetLatestClearTime(string terminal)
        {
            ResultBase resultBase = new ResultBase();
            // Returns the latest clear time in the provider's ResultBase.
            resultBase = dal.GetLatestClearTime(terminal);
            return resultBase;
        }

        #endregion

        #region 统计条数
        /// <summary>
        /// 查询领卡记录信息
        /// </summary>
        /// <param name="tid"></param>
        /// <param name="datetime"></param>
        /// <returns></returns>
        public GetCreateCardRecordInfoOut GetRecordsCards(string tid, string datetime)
        {
            GetCreateCardRecordInfoOut getCreateCardRecordInfoOut = new GetCreateCardRecordInfoOut();
            // Returns the card-issuing records for the terminal and date string.
            getCreateCardRecordInfoOut = dal.GetRecordsCards(tid, datetime);
            return getCreateCardRecordInfoOut;
        }

        /// <summary>
        /// 查询窗口挂号缴费记录信息
        /// </summary>
        /// <param name="tid"></param>
        /// <param name="datetime"></param>
        /// <returns></returns>
        public GetPayRecordInfoOut GetRecordsRegists(string tid, string datetime)
        {
            GetPayRecordInfoOut getPayRecordInfoOut = new GetPayRecordInfoOut();
            // Returns the registration and payment records for the terminal and date string.
            getPayRecordInfoOut = dal.GetRecordsRegists(tid, datetime);
            return getPayRecordInfoOut;
        }

        /// <summary>
        /// 查询窗口预交金充值记录信息
        /// </summary>
        /// <param name="tid"></param>
        /// <param name="datetime"></param>
        /// <returns></returns>
        public GetPrepayRecordInfoOut GetDepositNote(string tid, string datetime)
        {
            GetPrepayRecordInfoOut getPrepayRecordInfoOut = new GetPrepayRecordInfoOut();
            // Built in three steps: this query creates the result, and the next two calls each
            // receive the object so far and return it with more data added, so their order
            // matters.
            getPrepayRecordInfoOut = dal.GetDepositNote(tid, datetime);

            getPrepayRecordInfoOut = dal.GetCardDepositNote(getPrepayRecordInfoOut, tid, datetime);

            getPrepayRecordInfoOut = dal.GetHosDepositNote(getPrepayRecordInfoOut, tid, datetime);

            return getPrepayRecordInfoOut;
        }

        /// <summary>
        /// 查询网银渠道入账记录信息
        /// </summary>
        /// <param name="tid"></param>
        /// <param name="datetime"></param>
        /// <returns></returns>
        public GetBankPayRecordInfoOut GetDepositBank(string tid, string datetime)
        {
            GetBankPayRecordInfoOut getBankPayRecordInfoOut = new GetBankPayRecordInfoOut();
            // Two steps like GetDepositNote: the second call receives the first call's result and
            // returns it extended.
            getBankPayRecordInfoOut = dal.GetDepositBank(tid, datetime);

            getBankPayRecordInfoOut = dal.GetHosDepositBank(getBankPayRecordInfoOut, tid, datetime);

            return getBankPayRecordInfoOut;
        }

        /// <summary>
        /// 查询窗口清机记录信息
        /// </summary>
        /// <returns></returns>
        public GetPrepayClearRecordInfoOut GetClearRecord(string terminalCode)
        {

            // Returns the provider's clear record for the terminal code.
            return dal.GetClearRecord(terminalCode);
        }

        #endregion

        #endregion

        #region 健康卡功能
        /// <summary>
        /// 健康卡在某个终端上的操作记录
        /// </summary>
        public int HealthCardOperation(string terminalCode, string operatorID, string cardno, string operationType)
        {
            // Returns the provider's integer result for the operation record.
            int iret = dal.HealthCardOperation(terminalCode, operatorID, cardno, operationType);
            return iret;
        }

        /// <summary>
        /// 多卡发放流程记录
        /// </summary>
        public BaseList<HealthCardProcessInfoOut> HealthCardGetProcessRecord(string terminalCode, string beginTime, string endTime)
        {
            BaseList<HealthCardProcessInfoOut> healthCardProcessInfoOut = new BaseList<HealthCardProcessInfoOut>();
            // Returns process records for the terminal within the begin and end strings, passed
            // unparsed.
            healthCardProcessInfoOut = dal.HealthCardGetProcessRecord(terminalCode, beginTime, endTime);
            return healthCardProcessInfoOut;
        }

        /// <summary>
        /// 多卡发放制卡记录
        /// </summary>
        public BaseList<HealthCardOperationInfoOut> HealthCardGetOperationRecord(string terminalCode, string beginTime, string endTime, string operationType)
        {

            BaseList<HealthCardOperationInfoOut> healthCardOperationInfoOut = new BaseList<HealthCardOperationInfoOut>();
            // Same as HealthCardGetProcessRecord, with an additional operation-type filter.
            healthCardOperationInfoOut = dal.HealthCardGetOperationRecord(terminalCode, beginTime, endTime, operationType);
            return healthCardOperationInfoOut;
        }

        /// <summary>
        /// 多卡发放清机
        /// </summary>
        public HealthCardClearInfoOut HealthCardGetClearInfo(string terminalCode, string operatorid)
        {

            HealthCardClearInfoOut healthCardClearInfoOut = new HealthCardClearInfoOut();
            // Returns the clear information for the terminal and operator.
            healthCardClearInfoOut = dal.HealthCardGetClearInfo(terminalCode, operatorid);
            return healthCardClearInfoOut;
        }

        /// <summary>
        /// 获得发送失败的交易明细
        /// </summary>
        public BaseList<HealthCardInfoOut> GetFailCardInfoList(string terminalBankNo, string beginTime, string endTime, CommonPageInfo pageInfo)
        {
            BaseList<HealthCardInfoOut> getFailCardInfoList = new BaseList<HealthCardInfoOut>();
            // Passes pageInfo through, so paging is applied by the provider.
            getFailCardInfoList = dal.GetFailCardInfoList(terminalBankNo, beginTime, endTime, pageInfo);
            return getFailCardInfoList;
        }

        public BaseList<QueryNoUpLoadPersonIDOut> QueryNoUpLoadPersonID(string terminalID)
        {
            // Starts as null and takes whatever the provider returns.
            BaseList<QueryNoUpLoadPersonIDOut> queryNoUpLoadPersonIDOut = null;
            queryNoUpLoadPersonIDOut = dal.QueryNoUpLoadPersonID(terminalID);
            return queryNoUpLoadPersonIDOut;
        }

        public void UpDatePersonInfoStatus(string terminalID, List<string> IdNoList)
        {
            // Updates the status of every id in IdNoList for the terminal in one provider call.
            dal.UpDatePersonInfoStatus(terminalID, IdNoList);
        }

        /// <summary>
        /// 检票机权限
        /// </summary>
        public ResultBase AddHealthCardsAuthority(string tid, string id, string name, string message)
        {
            // Stores the terminal, id, name and message as given.
            return dal.AddHealthCardsAuthority(tid, id, name, message);
        }

        /// <summary>
        /// 检票机权限
        /// </summary>
        public ResultBase GetHealthCardsAuthorityStatus(string tid, string id, string name, string message)
        {
            // Returns the provider's status for the same four values used by
            // AddHealthCardsAuthority.
            return dal.GetHealthCardsAuthorityStatus(tid, id, name, message);
        }

        /// <summary>
        /// 健康卡上传图片
        /// </summary>
        public ResultBase GetHealthCardsInfoUploadStatus(string id, string flow, string filename)
        {
            ResultBase resultBase = new ResultBase();
            // Each name part is checked before any path is built, so a directory separator or ".."
            // in any of them reports "not found" without touching the file system.
            if (!IsPlainName(id) || !IsPlainName(flow) || !IsPlainName(filename))
            {
                resultBase.Result = "-1";
                resultBase.Message = "文件不存在";
                return resultBase;
            }
            //1、构造全路径
            filename = healthPath + id + "_" + flow + "//" + filename;

            //2、获取文件
            FileUploadHelper helper = new FileUploadHelper();

            // The path is healthPath + id + "_" + flow + "//" + filename; for id "A1", flow "F2"
            // and filename "p.jpg" it ends in "A1_F2//p.jpg". Only an empty-string result from the
            // helper counts as missing.
            if ("" == helper.readFileToString(filename))
            {
                resultBase.Result = "-1";
                resultBase.Message = "文件不存在";
            }
            else
            {
                resultBase.Result = "0";
                resultBase.Message = "文件存在";
            }
            return resultBase;
        }

        /// <summary>
        /// 删除文件夹
        /// </summary>
        public ResultBase DeleteHealthCardsInfoUploadFolder(string id, string flow)
        {
            ResultBase resultBase = new ResultBase();
            // Same validation as the upload-status check, applied to the two parts that form the
            // folder name.
            if (!IsPlainName(id) || !IsPlainName(flow))
            {
                resultBase.Result = "-1";
                resultBase.Message = "文件夹不存在!";
                return resultBase;
            }
            //5、删除文件夹中的所有文件
            string folder = healthPath + id + "_" + flow;
            FileUploadHelper helper = new FileUploadHelper();
            // The folder is healthPath + id + "_" + flow, the same folder the status check reads
            // from; an empty-string result from the helper is reported as a missing folder.
            if ("" == helper.deleteFolder(folder))
            {
                resultBase.Result = "-1";
                resultBase.Message = "文件夹不存在!";
            }
            else
            {
                resultBase.Result = "0";
                resultBase.Message = "删除成功";
            }
            return resultBase;
        }

        /// <summary>
        /// 路径片段只能是单个文件名，不能包含目录分隔符或上级目录
        /// </summary>
        private static bool IsPlainName(string name)
        {
            // Null or empty counts as acceptable, so an empty part still produces a path, for
            // example an empty flow gives the folder healthPath + "A1_".
            if (string.IsNullOrEmpty(name))
            {
                return true;
            }
            // Rejects any character Path.GetInvalidFileNameChars reports, which includes the
            // directory separators, and the exact names "." and "..". Example: "..\x" and ".."
            // fail, "a.b" passes.
            return name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && name != "." && name != "..";
        }

        #endregion

        #region 打印补单

        /// <summary>
        /// 打印日志
        /// </summary>
        /// <param name="idNo"></param>
        /// <param name="reportID"></param>
        /// <param name="type"></param>
        /// <param name="UserID"></param>
        /// <param name="pages"></param>
        /// <returns></returns>
        public int LogPrintInfo(string idNo, string reportID, string type, string UserID, string pages)
        {
            // Returns the provider's integer result for the print log row.
            int iret = dal.LogPrintInfo(idNo, reportID, type, UserID, pages);
            return iret;
        }

        #endregion

        #region 药品信息

        /// <summary>
        /// 清机
        /// </summary>
        /// <param name="?"></param>
        public bool DeleteInfo_DrugTable_HZ(string itemClass)
        {
            bool flag = false;
            // Returns the provider's boolean for deleting rows of the item class.
            flag = dal.DeleteInfo_DrugTable_HZ(itemClass);
            return flag;
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="?"></param>
        /// <returns></returns>
        public bool InsertDataToInfo_DrugTable_HZ(string ItemClass, BaseArrayList baseArrayList)
        {
            bool flag = false;
            // Inserts the BaseArrayList rows under the item class and returns the provider's
            // boolean.
            flag = dal.InsertDataToInfo_DrugTable_HZ(ItemClass, baseArrayList);
            return flag;
        }

        /// <summary>
        /// 删除药品消息
        /// </summary>
        /// <param name="itemClass"></param>
        /// <returns></returns>
        public bool DeleteInfo_DrugTable(string itemClass)
        {
            bool flag = false;
            // Non-HZ counterpart of DeleteInfo_DrugTable_HZ.
            flag = dal.DeleteInfo_DrugTable(itemClass);
            return flag;
        }

        /// <summary>
        /// 插入药品信息
        /// </summary>
        /// <param name="ItemClass"></param>
        /// <param name="baseList"></param>
        /// <returns></returns>
        public bool InsertDataToInfo_DrugTable(string ItemClass, BaseList<DrugInfo> baseArrayList)
        {
            bool flag = false;
            // Takes a typed BaseList of DrugInfo rather than the untyped list used by the HZ
            // variant.
            flag = dal.InsertDataToInfo_DrugTable(ItemClass, baseArrayList);
            return flag;
        }


        #endregion

        #region 挂号

        #region 医院配置
        /// <summary>
        /// 挂号结果获取
        /// </summary>
        /// <param name="histime"></param>
        /// <returns></returns>
        public BaseArrayList GetPactCode(string histime)
        {
            // Copies only isDisease, RegLevelCode, RegTypeCode and RegTypeName from each provider
            // item into fresh objects, so other fields of the provider's items do not reach the
            // caller.
            BaseArrayList baseList = new BaseArrayList();
            ConfigInfo configInfo = new ConfigInfo();
            configInfo = dal.GetConfig();
            BaseArrayList baseList_Temp = new BaseArrayList();
            baseList_Temp = dal.GetPactCode();

            PactCodeInfo pactCodeInfo;
            DateTime dtClinic = DateTime.Now.Date;
            // Today's date text plus the configured ClinicTime is parsed back with the current
            // culture, giving today's cutoff moment; ClinicTime must be a time string that culture
            // accepts.
            dtClinic = Convert.ToDateTime(dtClinic.ToShortDateString() + " " + configInfo.ClinicTime);
            foreach (PactCodeInfo item in baseList_Temp.list)
            {
                pactCodeInfo = new PactCodeInfo();
                // After the cutoff, items whose level equals XNHPZRegLevel are dropped. Example:
                // with ClinicTime "11:30", a histime of 12:00 today removes those items and 11:00
                // keeps them. histime must be parseable by Convert.ToDateTime.
                if (item.RegLevelCode == configInfo.XNHPZRegLevel && DateTime.Compare(Convert.ToDateTime(histime), dtClinic) > 0)
                {
                    continue;
                }

                pactCodeInfo.isDisease = item.isDisease;

                pactCodeInfo.RegLevelCode = item.RegLevelCode;

                pactCodeInfo.RegTypeCode = item.RegTypeCode;

                pactCodeInfo.RegTypeName = item.RegTypeName;

                baseList.list.Add(pactCodeInfo);

            }

            // Result, ReturnValue and Message come from the provider's list, so filtering does not
            // change the status the caller sees.
            baseList.Result = baseList_Temp.Result;

            baseList.ReturnValue = baseList_Temp.ReturnValue;

            baseList.Message = baseList_Temp.Message;

            return baseList;
        }

        /// <summary>
        /// 获取疾病类型
        /// </summary>
        /// <param name="isNeedDept">是否需要科室，若需要则影响测试环境的静态变量</param>
        /// <returns></returns>
        public BaseArrayList GetDiseaseType(bool isNeedDept)
        {
            BaseArrayList baseList = new BaseArrayList();
            // Forwards the flag; its effect is decided by the provider.
            baseList = dal.GetDiseaseType(isNeedDept);
            return baseList;
        }

        #endregion

        #region 科室、医生层级

        /// <summary>
        /// 科室查询
        /// </summary>
        /// <param name="histime"></param>
        /// <returns></returns>
        public BaseArrayList GetDepartment()
        {
            BaseArrayList baseList = new BaseArrayList();
            // Returns the provider's department list.
            baseList = dal.GetDepartment();
            return baseList;
        }

        /// <summary>
        /// 根据疾病查科室
        /// </summary>
        /// <param name="departmentInfo"></param>
        /// <returns></returns>
        public BaseArrayList GetDeptByDisease(QueryToRegDepartmentIn input)
        {
            // Forwards the whole input object to the provider.
            BaseArrayList baseList = new BaseArrayList();
            baseList = dal.GetDeptByDisease(input);
            return baseList;
        }

        

        /// <summary>
        /// 挂号等级查询
        /// </summary>
        /// <param name="histime"></param>
        /// <returns></returns>
        public ArrayList GetRegLevelByDept(ResultBase resultHisTime, QueryToRegDoctorIn input)
        {
            // The first matching rule decides the list: a pact code equal to XNHPactCode gives one
            // entry; a HIS time after today's cutoff gives code "7"; department DeptID gives code
            // "16"; otherwise each matching department adds "21", followed by "5" or "1" by age.
            // Example: age 70, configured Age 60, one department match, before the cutoff → ["21",
            // "5"].
            ConfigInfo configInfo = new ConfigInfo();
            configInfo = dal.GetConfig();
            ArrayList arrayList = new ArrayList();
            if (input.PactCode == configInfo.XNHPactCode)
            {
                // A plain substring search on RegTypeID chooses code "18" when it contains "新农合急诊"
                // and "17" otherwise; exactly one entry is returned either way.
                if (input.RegTypeID.IndexOf("新农合急诊") != -1)
                {
                    QueryToRegDoctorOut queryToRegDoctorOut = new QueryToRegDoctorOut();

                    queryToRegDoctorOut.DoctorCode = "18";

                    queryToRegDoctorOut.DoctorName = "急诊号";

                    queryToRegDoctorOut.FeeType = "";

                    queryToRegDoctorOut.SeeDate = "";

                    queryToRegDoctorOut.RegLimits = "";

                    queryToRegDoctorOut.RegNumber = "";

                    queryToRegDoctorOut.DoctorLevel = "";

                    arrayList.Add(queryToRegDoctorOut);
                }
                else
                {
                    QueryToRegDoctorOut queryToRegDoctorOut = new QueryToRegDoctorOut();

                    queryToRegDoctorOut.DoctorCode = "17";

                    queryToRegDoctorOut.DoctorName = "普诊号";

                    queryToRegDoctorOut.FeeType = "";

                    queryToRegDoctorOut.SeeDate = "";

                    queryToRegDoctorOut.RegLimits = "";

                    queryToRegDoctorOut.RegNumber = "";

                    queryToRegDoctorOut.DoctorLevel = "";

                    arrayList.Add(queryToRegDoctorOut);
                }
                return arrayList;
            }

            DateTime dtClinic = DateTime.Now.Date;
            dtClinic = Convert.ToDateTime(dtClinic.ToShortDateString() + " " + configInfo.ClinicTime);
            // The HIS time comes from resultHisTime.ReturnValue parsed with DateTime.Parse; a time
            // after the cutoff returns only code "7". Example: cutoff 17:00 and HIS time 17:30
            // yields ["7"].
            if (DateTime.Compare(DateTime.Parse(resultHisTime.ReturnValue.ToString()), dtClinic) > 0)
            {
                QueryToRegDoctorOut queryToRegDoctorOut = new QueryToRegDoctorOut();

                queryToRegDoctorOut.DoctorCode = "7";

                queryToRegDoctorOut.DoctorName = "急诊号";

                queryToRegDoctorOut.FeeType = "";

                queryToRegDoctorOut.SeeDate = "";

                queryToRegDoctorOut.RegLimits = "";

                queryToRegDoctorOut.RegNumber = "";

                queryToRegDoctorOut.DoctorLevel = "";

                arrayList.Add(queryToRegDoctorOut);

                return arrayList;
            }
            if (input.DepartmentCode == configInfo.DeptID)
            {
                QueryToRegDoctorOut queryToRegDoctorOut = new QueryToRegDoctorOut();

                queryToRegDoctorOut.DoctorCode = "16";

                queryToRegDoctorOut.DoctorName = "简易号";

                queryToRegDoctorOut.FeeType = "";

                queryToRegDoctorOut.SeeDate = "";

                queryToRegDoctorOut.RegLimits = "";

                queryToRegDoctorOut.RegNumber = "";

                queryToRegDoctorOut.DoctorLevel = "";

                arrayList.Add(queryToRegDoctorOut);

                return arrayList;
            }
            BaseArrayList departmentInfoList = new BaseArrayList();
            departmentInfoList = dal.GetDepartment();
            // The loop does not stop at the first match, so a department code listed twice adds
            // "21" twice.
            foreach (DepartmentInfo departmentInfo in departmentInfoList.list)
            {
                if (departmentInfo.DepartmentCode.Equals(input.DepartmentCode))
                {
                    QueryToRegDoctorOut queryToRegDoctorOut = new QueryToRegDoctorOut();

                    queryToRegDoctorOut.DoctorCode = "21";

                    queryToRegDoctorOut.DoctorName = "专家号";

                    queryToRegDoctorOut.FeeType = "";

                    queryToRegDoctorOut.SeeDate = "";

                    queryToRegDoctorOut.RegLimits = "";

                    queryToRegDoctorOut.RegNumber = "";

                    queryToRegDoctorOut.DoctorLevel = "";

                    arrayList.Add(queryToRegDoctorOut);
                }
            }
            // By this point the pact-code and DeptID branches above have already returned, so only
            // the age comparison decides; input.Age and configInfo.Age must both parse as integers
            // or int.Parse throws.
            if (int.Parse(input.Age) >= int.Parse(configInfo.Age) && input.PactCode != configInfo.XNHPactCode
                && input.DepartmentCode != configInfo.DeptID)
            {
                QueryToRegDoctorOut queryToRegDoctorOut = new QueryToRegDoctorOut();

                queryToRegDoctorOut.DoctorCode = "5";

                queryToRegDoctorOut.DoctorName = "老年号";

                queryToRegDoctorOut.FeeType = "";

                queryToRegDoctorOut.SeeDate = "";

                queryToRegDoctorOut.RegLimits = "";

                queryToRegDoctorOut.RegNumber = "";

                queryToRegDoctorOut.DoctorLevel = "";

                arrayList.Add(queryToRegDoctorOut);
            }
            else
            {
                QueryToRegDoctorOut queryToRegDoctorOut = new QueryToRegDoctorOut();

                queryToRegDoctorOut.DoctorCode = "1";

                queryToRegDoctorOut.DoctorName = "普通号";

                queryToRegDoctorOut.FeeType = "";

                queryToRegDoctorOut.SeeDate = "";

                queryToRegDoctorOut.RegLimits = "";

                queryToRegDoctorOut.RegNumber = "";

                queryToRegDoctorOut.DoctorLevel = "";

                arrayList.Add(queryToRegDoctorOut);
            }

            return arrayList;
        }


        /// <summary>
        /// 科室去掉急诊和简易
        /// </summary>
        /// <param name="outList"></param>
        /// <returns></returns>
        public ArrayList RemoveDept(ArrayList departmentList)
        {
            // Drops the department whose code equals configInfo.DeptID and rebuilds the rest with
            // only code and name kept, Amount "0" and three fields set to ""; every element of the
            // ArrayList must be a DepartmentInfo or the foreach cast throws.
            ConfigInfo configInfo = new ConfigInfo();
            configInfo = dal.GetConfig();
            ArrayList retList = new ArrayList();

            foreach (DepartmentInfo infoItem in departmentList)
            {
                DepartmentInfo departmentInfo = new DepartmentInfo();

                if (infoItem.DepartmentCode == configInfo.DeptID)
                {
                    continue;
                }

                departmentInfo.DepartmentCode = infoItem.DepartmentCode;

                departmentInfo.DepartmentName = infoItem.DepartmentName;

                departmentInfo.Amount = "0";

                departmentInfo.IsEndPoint = "";

                departmentInfo.IsSupportChooseDoctor = "";

                departmentInfo.DepartmentAddress = "";

                retList.Add(departmentInfo);
            }
            return retList;
        }

        /// <summary>
        /// 配置获取
        /// </summary>
        /// <returns></returns>
        public ConfigInfo GetConfig()
        {
            // Returns the provider's configuration; the registration methods above fetch it
            // themselves on every call.
            ConfigInfo configInfo = new ConfigInfo();
            configInfo = dal.GetConfig();
            return configInfo;
        }

        #endregion

        #region 大满意

        public BaseList<GetSatisfactionListOut> GetSatisfactionList(string saName)
        {
            // Returns the satisfaction list for the given name.
            BaseList<GetSatisfactionListOut> baseList = new BaseList<GetSatisfactionListOut>();
            baseList = dal.GetSatisfactionList(saName);

            return baseList;
        }

        public UploadAnswerListOut SubmitAnswerList(UploadAnswerListIn input)
        {
            // Forwards the answers and returns the provider's output object.
            UploadAnswerListOut output = new UploadAnswerListOut();
            output = dal.SubmitAnswerList(input);

            return output;
        }
        #endregion

        #region 医院扩展


        /// <summary>
        /// 挂号权限验证
        /// </summary>
        /// <returns></returns>
        public BaseArrayList WYGetPactCode()
        {
            BaseArrayList baseArrayList = new BaseArrayList();
            // Returns the provider's list from WYGetPactCode as is.
            baseArrayList = dal.WYGetPactCode();

            return baseArrayList;
        }

        /// <summary>
        /// 先查询医院科室属性
        /// </summary>
        /// <returns></returns>
        public BaseArrayList WYGetLevelOneDepartmentType()
        {
            BaseArrayList baseArrayList = new BaseArrayList();
            // Returns the provider's level-one department types.
            baseArrayList = dal.WYGetLevelOneDepartmentType();

            return baseArrayList;
        }

        /// <summary>
        /// 挂号等级查询
        /// </summary>
        /// <returns></returns>
        public ArrayList WYGetRegLevelByDept(QueryToRegDoctorIn input)
        {
            // Reads its settings from WYGetConfig, not GetConfig. Unlike GetRegLevelByDept there
            // is no clinic-time check and no per-department "21" entry: ERDeptCode gives "7";
            // DeptID gives "9" then "2"; otherwise age and pact code pick "5" or "1".
            ConfigInfo configInfo = new ConfigInfo();
            configInfo = dal.WYGetConfig();

            ArrayList arrayList = new ArrayList();
            if (!string.IsNullOrEmpty(input.RegLevelCode))
            {
                // Compared only when RegLevelCode is non-empty, so an empty level code never
                // selects the "7" entry.
                if (input.RegLevelCode == configInfo.ERDeptCode)
                {
                    QueryToRegDoctorOut queryToRegDoctorOut = new QueryToRegDoctorOut();

                    queryToRegDoctorOut.DoctorCode = "7";

                    queryToRegDoctorOut.DoctorName = "急诊号";

                    queryToRegDoctorOut.FeeType = "";

                    queryToRegDoctorOut.SeeDate = "";

                    queryToRegDoctorOut.RegLimits = "";

                    queryToRegDoctorOut.RegNumber = "";

                    queryToRegDoctorOut.DoctorLevel = "";

                    arrayList.Add(queryToRegDoctorOut);

                    return arrayList;
                }
            }

            if (input.DepartmentCode == configInfo.DeptID)
            {
                //知名专家：9
                //普通专家：2
                QueryToRegDoctorOut queryToRegDoctorOut = new QueryToRegDoctorOut();

                queryToRegDoctorOut.DoctorCode = "9";

                queryToRegDoctorOut.DoctorName = "知名专家";

                queryToRegDoctorOut.FeeType = "";

                queryToRegDoctorOut.SeeDate = "";

                queryToRegDoctorOut.RegLimits = "";

                queryToRegDoctorOut.RegNumber = "";

                queryToRegDoctorOut.DoctorLevel = "";

                arrayList.Add(queryToRegDoctorOut);

                queryToRegDoctorOut = new QueryToRegDoctorOut();

                queryToRegDoctorOut.DoctorCode = "2";

                queryToRegDoctorOut.DoctorName = "普通专家";

                queryToRegDoctorOut.FeeType = "";

                queryToRegDoctorOut.SeeDate = "";

                queryToRegDoctorOut.RegLimits = "";

                queryToRegDoctorOut.RegNumber = "";

                queryToRegDoctorOut.DoctorLevel = "";

                arrayList.Add(queryToRegDoctorOut);

                return arrayList;
            }
            // Unlike the branch in GetRegLevelByDept, the pact-code condition is live here because
            // no earlier branch returns on it. Example: age 70, configured Age 60, PactCode equal
            // to XNHPactCode → ["1"].
            if (int.Parse(input.Age) >= int.Parse(configInfo.Age) && input.PactCode != configInfo.XNHPactCode)
            {
                QueryToRegDoctorOut queryToRegDoctorOut = new QueryToRegDoctorOut();

                queryToRegDoctorOut.DoctorCode = "5";

                queryToRegDoctorOut.DoctorName = "老年号";

                queryToRegDoctorOut.FeeType = "";

                queryToRegDoctorOut.SeeDate = "";

                queryToRegDoctorOut.RegLimits = "";

                queryToRegDoctorOut.RegNumber = "";

                queryToRegDoctorOut.DoctorLevel = "";

                arrayList.Add(queryToRegDoctorOut);
            }
            else
            {
                QueryToRegDoctorOut queryToRegDoctorOut = new QueryToRegDoctorOut();

                queryToRegDoctorOut.DoctorCode = "1";

                queryToRegDoctorOut.DoctorName = "普通号";

                queryToRegDoctorOut.FeeType = "";

                queryToRegDoctorOut.SeeDate = "";

                queryToRegDoctorOut.RegLimits = "";

                queryToRegDoctorOut.RegNumber = "";

                queryToRegDoctorOut.DoctorLevel = "";

                arrayList.Add(queryToRegDoctorOut);
            }
            return arrayList;
        }

        /// <summary>
        /// 门诊科室查询
        /// </summary>
        /// <returns></returns>
        public BaseArrayList WYGetJZDepartment()
        {
            // Returns the provider's outpatient department list.
            BaseArrayList baseArrayList = new BaseArrayList();
            baseArrayList = dal.WYGetJZDepartment();

            return baseArrayList;
        }
        #endregion

        #endregion

        #region 扫描付款

        #region 支付宝当面付

        /// <summary>
        /// 写入扫码付款请求数据到DB
        /// 生成预订单
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public int InsertAliPayF2FDBInfo(AlipayF2FOrderPayInput input, AlipayTradePayResponse tradePayResponse)
        {
            // Overload for the barcode pay flow; stores the request together with the trade pay
            // response.
            return dal.InsertAliPayF2FDBInfo(input, tradePayResponse);
        }

        /// <summary>
        /// 写入预下单请求数据到DB
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public int InsertAliPayF2FDBInfo(AlipayF2FOrderPreCreatInput input, string precreat_json)
        {
            // Overload for the pre-create flow; stores the request with the raw pre-create JSON.
            return dal.InsertAliPayF2FDBInfo(input, precreat_json);
        }

        /// <summary>
        /// 更新支付宝撤销orderCancel 请求数据到DB
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public int UpdateAliPayF2FCanCelInfo(AlipayF2FOrderCancelInput input, string cancel_json)
        {
            // Only input.out_trade_no reaches the provider.
            return dal.UpdateAliPayF2FCancelInfo(input.out_trade_no);
        }

        /// <summary>
        /// 更新支付宝轮询数据到DB
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public int UpdateAliPayF2FQueryInfo(AlipayF2FOrderQueryInput input, string query_json, AliPayF2FOrderState state)
        {
            // Stores the query JSON and the resolved order state against the query input.
            return dal.UpdateAliPayF2FQueryInfo(input, query_json, state);
        }

        /// <summary>
        /// 更新支付宝请款请求数据到DB
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public int UpdateAliPayF2FRefundInfo(AliPayF2FOrderRefundInput input, string refund_json, string gmt_refund_pay, string refundfee, string sendbackfee)
        {
            // The refund is first saved as a negative amount, for example refundfee "12.50"
            // becomes -12.50, then the order row is updated. Convert.ToDecimal uses the current
            // culture; if it throws, neither write happens.
            dal.SaveRefundTrade(input.out_trade_no, input.out_request_no, Convert.ToDecimal(refundfee) * -1, input.trade_no);
            return dal.UpdateAliPayF2FRefundInfo(input, refund_json, gmt_refund_pay, refundfee, sendbackfee);
        }

        /// <summary>
        /// 支付宝退款撤冲同步查询反馈
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public int UpdateAliPayF2FRefundInfo(AlipayF2FRefundQueryOutput output, string refund_json, string gmt_refund_pay, string refundfee, string sendbackfee)
        {
            // Overload fed by the refund query output rather than the refund request; unlike the
            // request overload it saves no refund trade row.
            return dal.UpdateAliPayF2FRefundInfo(output, refund_json, gmt_refund_pay, refundfee, sendbackfee);
        }

        /// <summary>
        /// 错误日志记录到H_org_AlipayMedData
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public int UpdateAliPayF2FErrorInfo(string out_trade_no, string error_code, string error_msg)
        {
            // Stores the error code and message against the merchant order number.
            return dal.UpdateAliPayF2FErrorInfo(out_trade_no, error_code, error_msg);
        }


        /// <summary>
        /// 获取支付宝账单
        /// </summary>
        /// <param name="personid"></param>
        /// <param name="days"></param>
        /// <returns></returns>
        public List<AliPayF2FOrderInfo> GetAliPayF2FOrderList(string personid, int days)
        {
            // Returns the orders for the person id within the given number of days, as selected by
            // the provider.
            return dal.GetAliPayF2FOrderList(personid, days);
        }

        /// <summary>
        /// 下载账单保存路径
        /// </summary>
        /// <returns></returns>
        public string GetAlipayBillSavePath()
        {
            // The folder sits below the application base directory and is created on first use, so
            // callers can write into it immediately.
            string savePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Bills\Alipay");
            if (!Directory.Exists(savePath))
            {
                Directory.CreateDirectory(savePath);
            }
            return savePath;
        }

        /// <summary>
        /// 保存token的文件夹
        /// </summary>
        /// <returns></returns>
        public string GetAlipayTokenSavePath()
        {
            // Unlike the bill folder, this path is returned without creating the directory.
            string savePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Token\Alipay");
            return savePath;
        }

        /// <summary>
        /// 删除解压后的账单文件
        /// </summary>
        /// <param name="pathName"></param>
        /// <param name="zipFileName"></param>
        public void RemoveAlipayBillFile(string pathName, string zipFileName)
        {
            string[] fileList = Directory.GetFiles(pathName, "*.csv");
            //文件名
            string fullName = Path.GetFileNameWithoutExtension(zipFileName);
            // GetFileNameWithoutExtension is applied twice, stripping two extensions: "x.csv.zip"
            // becomes "x.csv" and then "x".
            fullName = Path.GetFileNameWithoutExtension(fullName);
            DirectoryInfo TheFolder = new DirectoryInfo(pathName);
            List<string> tempList = new List<string>();
            //遍历文件夹
            foreach (FileInfo NextFile in TheFolder.GetFiles("*.csv"))
            {
                // Matches on the full path, so the key may also hit a directory part; every .csv
                // file whose full path contains the key is collected and then deleted.
                if (NextFile.FullName.Contains(fullName))
                {
                    tempList.Add(NextFile.FullName);
                }
            }
            foreach (string item in tempList)
            {
                File.Delete(item);
            }
        }

        /// <summary>
        /// 获取账单路径
        /// </summary>
        /// <param name="pathName"></param>
        /// <param name="zipFileName"></param>
        /// <returns></returns>
        public string GetAlipayBillFile(string pathName, string zipFileName)
        {
            // Returns the first .csv file whose full path contains the key and not "汇总", or an
            // empty string if none qualifies.
            var billFile = string.Empty;
            string[] fileList = Directory.GetFiles(pathName, "*.csv");
            //文件名
            string fullName = Path.GetFileNameWithoutExtension(zipFileName);
            fullName = Path.GetFileNameWithoutExtension(fullName);
            DirectoryInfo TheFolder = new DirectoryInfo(pathName);
            foreach (FileInfo NextFile in TheFolder.GetFiles("*.csv"))
            {
                // When several files qualify, the one returned depends on the order GetFiles
                // produces.
                if (NextFile.FullName.Contains(fullName) && !NextFile.FullName.Contains("汇总"))
                {
                    billFile = NextFile.FullName;
                    break;
                }
            }
            return billFile;
        }

        /// <summary>
        /// 转换账单路径为Xml
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="billDate"></param>
        /// <param name="billCount"></param>
        /// <returns></returns>
        public string ConvertAlipayBillToXml(string filePath, string billDate, out int billCount)
        {
            // Reads the file as GBK, skips lines starting with "#", treats the first remaining
            // line as a header and splits each later line on commas into the bill's indexed
            // fields. Example: three "#" lines, a header and four data rows give reCount 5,
            // billCount 4 and four bills.
            billCount = 0;
            using (FileStream aFile = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            using (StreamReader sr = new StreamReader(aFile, System.Text.Encoding.GetEncoding("GBK")))
            {
                string strLine = "";
                string[] aryLine = null;
                int tableCount = 0;
                bool isFirst = false;
                int filedCount = 6;//支付宝账单文件列数
                int reCount = 0;//记录数

                List<AliPayF2FBill> bills = new List<AliPayF2FBill>();

                while ((strLine = sr.ReadLine()) != null)
                {
                    if (strLine.StartsWith("#"))
                    {
                        continue;
                    }

                    // isFirst stays false, so this branch fires only while reCount is 0, i.e. for
                    // the first non-comment line.
                    if (isFirst || reCount == 0)
                    {
                        reCount++;
                        continue;
                    }
                    reCount++;
                    aryLine = strLine.Split(',');
                    tableCount = aryLine.Length;
                    //更新表
                    AliPayF2FBill bill = new AliPayF2FBill();
                    for (int i = 0; i < tableCount; i++)
                    {
                        // Field i of the split line goes to index i of the bill's indexer;
                        // trimming removes surrounding spaces from each value.
                        bill[i] = aryLine[i].Trim();
                    }
                    bill.BillDate = billDate;
                    bills.Add(bill);
                }
                // reCount includes the header, so subtracting one gives the number of data rows; a
                // file with no non-comment lines gives 0.
                billCount = reCount == 0 ? 0 : reCount - 1;
                // The whole list is serialised at once, and that XML string is what the string
                // overload of SaveAliPayBill expects.
                return MedicalManage.Common.Serialize.SerializeHelper.ConvertObjectToXml(bills);
            }
        }

        /// <summary>
        /// 转换账单路径为Xml
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="billDate"></param>
        /// <param name="billCount"></param>
        /// <returns></returns>
        public List<AliPayF2FBill> ConvertAlipayBillToEntity(string filePath, string billDate, string sellerName, out int billCount)
        {
            // Same parsing as ConvertAlipayBillToXml, and every bill also receives the seller
            // name, so the result can be saved per seller.
            billCount = 0;
            using (FileStream aFile = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            using (StreamReader sr = new StreamReader(aFile, System.Text.Encoding.GetEncoding("GBK")))
            {
                string strLine = "";
                string[] aryLine = null;
                int tableCount = 0;
                bool isFirst = false;
                int filedCount = 6;//支付宝账单文件列数
                int reCount = 0;//记录数

                List<AliPayF2FBill> bills = new List<AliPayF2FBill>();

                while ((strLine = sr.ReadLine()) != null)
                {
                    if (strLine.StartsWith("#"))
                    {
                        continue;
                    }

                    if (isFirst || reCount == 0)
                    {
                        reCount++;
                        continue;
                    }
                    reCount++;
                    aryLine = strLine.Split(',');
                    tableCount = aryLine.Length;
                    //更新表
                    AliPayF2FBill bill = new AliPayF2FBill();
                    for (int i = 0; i < tableCount; i++)
                    {
                        bill[i] = aryLine[i].Trim();
                    }
                    bill.BillDate = billDate;
                    bill.SellerName = sellerName;
                    bills.Add(bill);
                }
                // Same count rule as the XML variant: data rows only, header excluded.
                billCount = reCount == 0 ? 0 : reCount - 1;
                return bills;
            }
        }

        /// <summary>
        /// 保存支付宝账单
        /// </summary>
        /// <param name="xmlDate"></param>
        /// <param name="billDate"></param>
        /// <param name="delCount"></param>
        /// <returns></returns>
        public int SaveAliPayBill(string xmlDate, string billDate, out int delCount)
        {
            // delCount receives the number of rows the provider removed for the bill date before
            // the new XML is saved, so reloading a day replaces it.
            delCount = dal.RemoveBillOfAlipay(billDate);
            return dal.SaveBillOfAlipay(xmlDate);
        }

        /// <summary>
        /// 保存支付宝账单
        /// </summary>
        /// <param name="xmlDate"></param>
        /// <param name="billDate"></param>
        /// <param name="delCount"></param>
        /// <returns></returns>
        public int SaveAliPayBill(List<AliPayF2FBill> bills, string billDate, string sellerName, out int delCount)
        {
            // Removes only the given seller's rows for the date; the save call passes an empty
            // string as its second argument.
            delCount = dal.RemoveBillOfAlipay(billDate, sellerName);
            return dal.SaveBillOfAlipay(bills, "");
        }

        /// <summary>
        /// 用交易号码获取支付宝订单信息
        /// </summary>
        /// <param name="outTrade"></param>
        /// <param name="tradeNo"></param>
        /// <param name="totalFee"></param>
        /// <param name="totalRefund"></param>
        /// <returns></returns>
        public int GetAlipayOrderInfoFromTradeNo(string outTrade, out string tradeNo, out string totalFee, out string totalRefund, out string buyerPayAmount)
        {
            // The four out values are filled by the provider; the return value is its integer
            // result.
            return dal.GetAlipayOrderInfoFromTradeNo(outTrade, out tradeNo, out totalFee, out totalRefund, out buyerPayAmount);
        }
        #endregion

        #region 微信扫码付款支付

        /// <summary>
        /// 写入被扫支付信息到数据库表H_org_MedWechatOrder
        /// </summary>
        /// <param name="input"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public int InsertWeChatPayInformation(WeChatBarCodePayInput input, MicroPayResult microPayResult)
        {
            // Overload for barcode (micro) pay results.
            return dal.InsertWeChatPayDBInfo(input, microPayResult);
        }

        /// <summary>
        /// 写入扫码付款请求数据到DB
        /// 统一下单
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public int InsertWeChatPayInformation(WeChatOrderPreCreatInput input, UnifiedOrderEntity unifiedorderResult, UnifiedOrderResult result)
        {
            // Overload for unified orders; stores both the request entity and the result.
            return dal.InsertWeChatPayDBInfo(input, unifiedorderResult, result);
        }

        /// <summary>
        /// 获取数据库中看交易状态是否已成功
        /// </summary>
        /// <param name="GetPayState"></param>
        /// <returns></returns>
        public WeChatOrderQueryWithDBOutput GetWeChatPayState(string tradeNO)
        {
            WeChatOrderQueryWithDBOutput weChatOrderState = new WeChatOrderQueryWithDBOutput();
            // Returns the state stored in the database for the trade number, without querying the
            // payment service.
            weChatOrderState = dal.GetWeChatDBPayState(tradeNO);
            return weChatOrderState;
        }

        /// <summary>
        /// 更新数据库表H_org_MedWechatOrder
        /// </summary>
        /// <param name="orderState"></param>
        public void UpdateWeChatPayInformation(WeChatOrderState orderState)
        {
            // Writes the given order state object to the order table through the provider.
            dal.UpdateWeChatPayOrder(orderState);
        }

        /// <summary>
        /// 插入和修改微信退款表
        /// </summary>
        /// <param name="outTradeNo"></param>
        public void WeChatRefundInformation(RefundResult result, string refundReason, string terminal)
        {
            // refund_fee is scaled by 0.01 and negated before saving, so "150" is stored as -1.50;
            // the Alipay paths only negate. The refund trade row is written before the refund
            // table update.
            dal.SaveRefundTrade(result.out_trade_no, result.out_refund_no, Convert.ToDecimal(result.refund_fee) * -0.01m, result.refund_id);
            dal.UpdateWeChatRefundDBInfo(result, refundReason, terminal);
        }

        /// <summary>
        /// 更新数据库H_org_MedWeChatOrder终止交易状态
        /// </summary>
        /// <param name="OutTradeNO"></param>
        [Obsolete]
        public void UpdateWeChatCancelDBInfo(string OutTradeNO)
        {
            // Forwards the order number; the Obsolete attribute gives callers a compiler warning.
            dal.UpdateWeChatCancelDBInfo(OutTradeNO);
        }

        /// <summary>
        /// 以病人身份证号和账单日期查询微信订单，list:outTradeNO和TransactionID
        /// </summary>
        /// <param name="personid"></param>
        /// <param name="days"></param>
        /// <returns></returns>
        public List<WeChatOrderInfo> GetWeChatPayList(string personid, int days)
        {
            List<WeChatOrderInfo> orderList = new List<WeChatOrderInfo>();
            // Returns the orders for the person id within the given number of days.
            orderList = dal.GetWeChatPayList(personid, days);
            return orderList;
        }

        /// <summary>
        /// 查询需要进行定时退款的所有订单
        /// </summary>
        /// <param name="days"></param>
        /// <returns></returns>
        public List<WeChatOrderInfo> GetWeChatRefundApplicationSuccessList()
        {
            List<WeChatOrderInfo> orderList = new List<WeChatOrderInfo>();
            // Returns the provider's list of orders awaiting scheduled refund; nothing is filtered
            // here.
            orderList = dal.GetWeChatRefundApplicationList();
            return orderList;
        }
        /// <summary>
        /// 微信支付记录通过out_trade_no更新
        /// </summary>
        /// <param name="out_trade_no"></param>
        /// <param name="trade_state"></param>
        /// <returns></returns>
        public int UpdateWeChatCancelOrder(string out_trade_no)
        {
            // Returns the provider's integer result for cancelling by merchant order number.
            return dal.UpdateWeChatCancelOrder(out_trade_no);
        }

        /// <summary>
        /// protected string GetBillSavePath
        /// </summary>
        /// <param name="?"></param>
        /// <returns></returns>
        public string GetWeChatBillSavePath()
        {

            // Created on first use below the application base directory, like the Alipay bill
            // folder.
            string savePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Bills\Wechat");
            if (!Directory.Exists(savePath))
            {
                Directory.CreateDirectory(savePath);
            }
            return savePath;
        }

        /// <summary>
        /// 转换账单路径为Xml
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="billDate"></param>
        /// <param name="billCount"></param>
        /// <returns></returns>
        public string ConvertWeChatBillToXml(string filePath, string billDate, out int billCount)
        {
            // Only lines starting with a backtick are data rows, and rows with fewer than 23
            // comma-separated fields are skipped, so headers and summary lines drop out. Every
            // field is trimmed and stripped of backticks: "`1,`2" gives "1" and "2".
            string point = "`";
            billCount = 0;
            using (FileStream aFile = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            using (StreamReader sr = new StreamReader(aFile, System.Text.Encoding.GetEncoding("GBK")))
            {
                string strLine = "";
                string[] aryLine = null;
                int tableCount = 0;
                bool isFirst = false;
                int filedCount = 6;//账单文件列数
                int reCount = 0;//记录数

                List<WeChatBill> bills = new List<WeChatBill>();

                while ((strLine = sr.ReadLine()) != null)
                {
                    if (!strLine.StartsWith(point))
                    {
                        continue;
                    }

                    aryLine = strLine.Split(',');
                    if (aryLine.Length < 23)
                    {
                        continue;
                    }
                    reCount++;
                    tableCount = aryLine.Length;
                    //更新表
                    var bill = new WeChatBill();
                    for (int i = 0; i < tableCount; i++)
                    {
                        // Replace removes every backtick in the field, not only a leading one.
                        bill[i] = aryLine[i].Trim().Replace(point, string.Empty);
                    }
                    bill.BillDate = billDate;
                    bills.Add(bill);
                }
                // billCount is the number of rows added. For example, 5 qualifying lines give 5 bills
                // and billCount 5.
                billCount = reCount;
                // The XML form is what the string overload of SaveWeChatBill stores.
                return MedicalManage.Common.Serialize.SerializeHelper.ConvertObjectToXml(bills);
            }
        }

        /// <summary>
        /// 转换账单路径为Xml
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="billDate"></param>
        /// <param name="billCount"></param>
        /// <returns></returns>
        public List<WeChatBill> ConvertWeChatBillToEntity(string filePath, string billDate, string sellerName, out int billCount)
        {
            // Same filtering and field cleanup as ConvertWeChatBillToXml, and each bill also
            // carries the seller name.
            string point = "`";
            billCount = 0;
            using (FileStream aFile = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            using (StreamReader sr = new StreamReader(aFile, System.Text.Encoding.GetEncoding("GBK")))
            {
                string strLine = "";
                string[] aryLine = null;
                int tableCount = 0;
                bool isFirst = false;
                int filedCount = 6;//账单文件列数
                int reCount = 0;//记录数

                List<WeChatBill> bills = new List<WeChatBill>();

                while ((strLine = sr.ReadLine()) != null)
                {
                    if (!strLine.StartsWith(point))
                    {
                        continue;
                    }

                    aryLine = strLine.Split(',');
                    if (aryLine.Length < 23)
                    {
                        continue;
                    }
                    reCount++;
                    tableCount = aryLine.Length;
                    //更新表
                    var bill = new WeChatBill();
                    for (int i = 0; i < tableCount; i++)
                    {
                        bill[i] = aryLine[i].Trim().Replace(point, string.Empty);
                    }
                    bill.BillDate = billDate;
                    bill.SellerName = sellerName;
                    bills.Add(bill);
                }
                // As in the Xml variant, billCount is the number of entities returned.
                billCount = reCount;
                return bills;
            }
        }


        /// <summary>
        /// 保存微信账单
        /// </summary>
        /// <param name="xmlDate"></param>
        /// <param name="billDate"></param>
        /// <param name="delCount"></param>
        /// <returns></returns>
        public int SaveWeChatBill(string xmlDate, string billDate, out int delCount)
        {
            // Removes the date's rows first and reports that count through delCount, then saves
            // the XML.
            delCount = dal.RemoveBillOfWeChat(billDate);
            return dal.SaveBillOfWeChat(xmlDate);
        }

        /// <summary>
        /// 保存微信账单
        /// </summary>
        /// <param name="xmlDate"></param>
        /// <param name="billDate"></param>
        /// <param name="delCount"></param>
        /// <returns></returns>
        public int SaveWeChatBill(List<WeChatBill> bills, string billDate, string sellerName, out int delCount)
        {
            // Removal is limited to the seller for that date; the entity list is then saved as is.
            delCount = dal.RemoveBillOfWeChat(billDate, sellerName);
            return dal.SaveBillOfWeChat(bills);
        }

        /// <summary>
        /// 用交易号码获取微信订单信息
        /// </summary>
        /// <param name="outTrade"></param>
        /// <param name="tradeNo"></param>
        /// <param name="totalFee"></param>
        /// <param name="totalRefund"></param>
        /// <returns></returns>
        public int GetWeChatOrderInfoFromOutTradeNo(string outTrade, out string tradeNo, out string totalFee, out string totalRefund, out string buyerPayAmount)
        {
            // The four out values are filled by the provider; the return value is its integer
            // result.
            return dal.GetWeChatOrderInfoFromOutTradeNo(outTrade, out tradeNo, out totalFee, out totalRefund, out buyerPayAmount);
        }
        public void SendBackQrTransData(Func<Dictionary<string, string>, string> postFunc)
        {
            // Sends pending rows in batches of 100 with the hospital code from settings, recursing
            // while the provider returns a positive number. Example: returns of 100, 100, 50 and 0
            // give four nested calls; the stack grows by one frame per batch.
            int rowCount = 100;   //每次回传的行数
            string hospitalSource = string.Empty;
            hospitalSource = System.Configuration.ConfigurationManager.AppSettings["hospital"];

            // postFunc is passed through untouched; the provider decides when to call it.
            int transRow = dal.SendBackTransData(hospitalSource, rowCount, postFunc);
            NeuLogger.Info(LogTypeConstant.LogTypeService + "$SendBackQrTransData回传交易账单  transRow : " + transRow);
            if (transRow > 0)
            {
                SendBackQrTransData(postFunc); //递归直到待回数据变为0
            }
            else
            {
                NeuLogger.Info(LogTypeConstant.LogTypeService + "$SendBackQrTransData回传交易账单 end ");
            }
        }

        public void SendBackActionData(Func<string, string> postFunc)
        {
            // Forwards the post function to the provider in a single call.
            dal.SendActionData(postFunc);
        }

        #endregion

        #region 飞凡
        /// <summary>/// H_org_FeifanOrder 飞凡扫扫-写入预订单
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public int InsertFeifanOrderInfo(FeifanOrderPreCreatInput input, string precreat_json, string trade_no)
        {
            // Stores the pre-create request, its JSON and the trade number.
            return dal.InsertFeifanOrderInfo(input, precreat_json, trade_no);
        }
        /// <summary>
        ///  H_org_FeifanOrder退款请款错误码
        /// </summary>
        /// <param name="out_trade_no"></param>
        /// <param name="error_code"></param>
        /// <param name="error_msg"></param>
        /// <returns></returns>
        public int UpdateFeifanErrorInfo(string out_trade_no, string error_code, string error_msg)
        {
            // Stores the error code and message against the merchant order number.
            return dal.UpdateFeifanErrorInfo(out_trade_no, error_code, error_msg);
        }
        /// <summary>
        ///  H_org_FeifanOrder退款撤销
        /// </summary>
        /// <param name="input"></param>
        /// <param name="cancel_json"></param>
        /// <returns></returns>
        public int UpdateFeifanCanCelInfo(FeifanOrderCancelInput input, string cancel_json)
        {
            // Forwards the whole cancel input and its JSON.
            return dal.UpdateFeifanCanCelInfo(input, cancel_json);
        }
        /// <summary>
        /// H_org_FeifanOrder交易查询
        /// </summary>
        /// <param name="input"></param>
        /// <param name="query_json"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public int UpdateFeifanQueryInfo(string query_json, FeifanTradeQueryResponse state)
        {
            // Stores the query JSON together with the full query response.
            return dal.UpdateFeifanQueryInfo(query_json, state);
        }
        /// <summary>
        ///  H_org_FeifanOrder退款请求
        /// </summary>
        /// <param name="input"></param>
        /// <param name="refund_json"></param>
        /// <param name="gmt_refund_pay"></param>
        /// <param name="refundfee"></param>
        /// <param name="sendbackfee"></param>
        /// <param name="out_request_no"></param>
        /// <returns></returns>
        public int UpdateFeifanRefundInfo(FeifanOrderRefundInput input, string refund_json, string gmt_refund_pay, string refundfee, string sendbackfee, string out_request_no)
        {
            // Unlike the Alipay refund path, no negative refund trade row is saved here.
            return dal.UpdateFeifanRefundInfo(input, refund_json, gmt_refund_pay, refundfee, sendbackfee, out_request_no);
        }
        /// <summary>
        ///  保存账单的服务器路径
        /// </summary>
        /// <param name="pathName"></param>
        /// <param name="zipFileName"></param>
        /// <returns></returns>
        public string GetFeifanBillSavePath()
        {
            // Returned without creating the directory, unlike the Alipay, WeChat and UnionPay bill
            // folders.
            string savePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Bills\Feifan");
            return savePath;
        }

        /// <summary>
        /// 用交易号码获取飞凡订单信息
        /// </summary>
        /// <param name="outTrade"></param>
        /// <param name="tradeNo"></param>
        /// <param name="totalFee"></param>
        /// <param name="totalRefund"></param>
        /// <returns></returns>
        public int GetFeifanOrderInfoFromOutTradeNo(string outTrade, out string tradeNo, out string totalFee, out string totalRefund)
        {
            // Fills tradeNo, totalFee and totalRefund from the provider; this variant has no buyer
            // pay amount.
            return dal.GetFeifanOrderInfoFromOutTradeNo(outTrade, out tradeNo, out totalFee, out totalRefund);
        }

        /// <summary>
        /// 保存账单
        /// </summary>
        /// <param name="xmlDate"></param>
        /// <param name="billDate"></param>
        /// <param name="delCount"></param>
        /// <returns></returns>
        public int SaveBills(List<Bill> bills, string billDate, out int delCount)
        {
            // Removes the date's rows, reports that count in delCount, then saves the list.
            delCount = dal.RemoveBills(billDate);
            return dal.SaveBills(bills);
        }

        /// <summary>
        /// 读取本地账单文件，按配置的正则解析账单记录并返回
        /// </summary>
        /// <param name="billDate"></param>
        /// <returns></returns>
        public List<Bill> GetBankBill(string billDate)
        {
            // The five settings are parallel lists split on ASCII or full-width commas with empty
            // entries dropped; a regex setting therefore cannot contain a comma. If the counts
            // differ the method logs and returns null.
            char[] point = { ',', '，' };
            string[] platformIds = ConfigurationManager.AppSettings["BillPlatformId"].Split(point, StringSplitOptions.RemoveEmptyEntries);
            string[] platformNames = ConfigurationManager.AppSettings["BillPlatformName"].Split(point, StringSplitOptions.RemoveEmptyEntries);
            string[] billPaths = ConfigurationManager.AppSettings["BillPath"].Split(point, StringSplitOptions.RemoveEmptyEntries);
            string[] billFileNames = ConfigurationManager.AppSettings["BillFileName"].Split(point, StringSplitOptions.RemoveEmptyEntries);
            string[] billRecordRegexes = ConfigurationManager.AppSettings["BillRecordRegex"].Split(point, StringSplitOptions.RemoveEmptyEntries);

            if ((platformIds.Length != platformNames.Length) || (platformIds.Length != billPaths.Length)
                || (platformIds.Length != billFileNames.Length) || (platformIds.Length != billRecordRegexes.Length))
            {
                NeuLogger.Error("配置信息错误，配置信息个数不匹配。");
                return null;
            }

            List<Bill> list = new List<Bill>();
            DateTime dt = DateTime.Parse(billDate);

            for (var i = 0; i < platformIds.Length; i++)
            {
                int platformId = int.Parse(platformIds[i]);
                string platformName = platformNames[i];
                string billPath = billPaths[i];
                string billFileName = billFileNames[i];
                var dateTokenRegex = new Regex(@"{{(?<sj>\S+)}}");
                // A "{{fmt}}" token in the file name is replaced by the bill date formatted with
                // fmt; "pay_{{yyyyMMdd}}.txt" becomes "pay_" plus the date as yyyyMMdd plus
                // ".txt".
                var dateTokenMatch = dateTokenRegex.Match(billFileName);
                if (dateTokenMatch.Success)
                {
                    var key = dateTokenMatch.Groups["sj"].Value;
                    billFileName = billFileName.Replace("{{" + key + "}}", dt.ToString(key));
                }

                string file = Path.Combine(billPath, billFileName);
                if (File.Exists(file))
                {
                    // Encoding.Default means the system's default code page on .NET Framework, so
                    // the file must be written in that encoding.
                    using (StreamReader sr = new StreamReader(file, System.Text.Encoding.Default))//读文件
                    {
                        //读取账单文件
                        //反射，得到Bill所有的属性
                        var piArr = typeof(Bill).GetProperties();
                        //拿到账单记录的正则表达式
                        var regex = new Regex(billRecordRegexes[i]);
                        // Each line is trimmed, matched against the platform's regex, and every
                        // match on a line becomes its own Bill, with the trimmed line kept as
                        // Source.
                        while (!sr.EndOfStream)//逐行读取
                        {
                            var line = sr.ReadLine().Trim();
                            //只匹配对应的账单记录
                            foreach (Match match in regex.Matches(line))
                            {
                                if (match.Success)
                                {
                                    var bill = new Bill();
                                    bill.Id = Guid.NewGuid();
                                    bill.PlatformId = platformId;
                                    bill.PlatformName = platformName;
                                    bill.Source = line;
                                    // Each Bill property takes the regex group of the same name;
                                    // empty or absent groups are skipped, strings are copied, and
                                    // other types go through their static Parse(string). A group
                                    // named like Id or PlatformId would overwrite the values set
                                    // just above.
                                    foreach (var pi in piArr)
                                    {
                                        var value = match.Groups[pi.Name].Value;
                                        if (string.IsNullOrWhiteSpace(value))
                                        {
                                            continue;
                                        }
                                        if (pi.PropertyType == typeof(string))
                                        {
                                            pi.SetValue(bill, value, null);
                                            continue;
                                        }
                                        // Found by reflection; a property type without a public
                                        // static Parse(string) leaves mi null and the Invoke call
                                        // throws.
                                        var mi = pi.PropertyType.GetMethod("Parse", new Type[] { typeof(String) });
                                        pi.SetValue(bill, mi.Invoke(null, new object[] { value }), null);
                                    }

                                    // When no group supplied TradeTime, it is built from groups
                                    // yyyy, MM, dd, HH, mm and ss, taking year, month and day from
                                    // the bill date when absent; missing time parts add nothing.
                                    // Example: only HH "14" and mm "05" give the bill date at
                                    // 14:05:00.
                                    if (bill.TradeTime == DateTime.MinValue)
                                    {
                                        string yyyy, MM, dd, HH, mm, ss;
                                        yyyy = match.Groups["yyyy"].Value;
                                        MM = match.Groups["MM"].Value;
                                        dd = match.Groups["dd"].Value;
                                        HH = match.Groups["HH"].Value;
                                        mm = match.Groups["mm"].Value;
                                        ss = match.Groups["ss"].Value;

                                        var tt = new DateTime(string.IsNullOrWhiteSpace(yyyy) ? dt.Year : int.Parse(yyyy), string.IsNullOrWhiteSpace(MM) ? dt.Month : int.Parse(MM), string.IsNullOrWhiteSpace(dd) ? dt.Day : int.Parse(dd));
                                        if (!string.IsNullOrWhiteSpace(HH))
                                        {
                                            tt = tt.AddHours(int.Parse(HH));
                                        }
                                        if (!string.IsNullOrWhiteSpace(mm))
                                        {
                                            tt = tt.AddMinutes(int.Parse(mm));
                                        }
                                        if (!string.IsNullOrWhiteSpace(ss))
                                        {
                                            tt = tt.AddSeconds(int.Parse(ss));
                                        }
                                        bill.TradeTime = tt;
                                    }
                                    list.Add(bill);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // One missing platform file ends the whole run with null, discarding bills
                    // already read for earlier platforms.
                    NeuLogger.Error("平台[" + platformId + "]日期[" + billDate + "]的账单不存在");
                    return null;
                }

            }

            return list;
        }

        /// <summary>
        /// 退款记录，用于定时退款，和估算客户实际退款金额
        /// </summary>
        /// <param name="outTradeNo"></param>
        /// <param name="tradeNo"></param>
        /// <param name="totalFee"></param>
        /// <param name="refundFee">这个refundFee是同时退掉的总金额，包括营销金额</param>
        /// <param name="type">退款类型，alipay,wechat,feifan,qrpay等</param>
        /// <returns></returns>
        public int AddRefundRequest(string outTradeNo, string tradeNo, string totalFee, string refundFee, string type, string returnResult)
        {
            // Forwards the amounts as strings together with the type and raw return text.
            return dal.AddRefundRequest(outTradeNo, tradeNo, totalFee, refundFee, type, returnResult);
        }
        #endregion

        #region 扫码收费账单
        /// <summary>
        /// 扫码只付款保存数据到数据库中(H_org_MedAlipayOrder,H_org_MedWechatOrder,H_org_ChinaUnipayOrder)
        /// </summary>
        /// <param name="input"></param>
        /// <param name="output">放回参数</param>
        /// <returns></returns>
        public int InsertQrBarPayDBInfo(QRBarPayInput input, QRBarPayOutput output)
        {
            // Dispatches on PayType; a type with no branch leaves the result at -1 and writes
            // nothing.
            int iResult = -1;

            if (input.PayType == EnumQRPay.Alipay)
            {
                iResult = dal.InserAlipayBarCodePayDBInfo(input, output);
            }
            else if (input.PayType == EnumQRPay.Wechat)
            {
                iResult = dal.InserWeChatBarCodePayDBInfo(input, output);
            }
            else if (input.PayType == EnumQRPay.ChinaUnipay)
            {
                iResult = dal.InsertChinaUnipayBarCodePayDBInfo(input, output);
            }
            return iResult;
        }


        /// <summary>
        /// 查询表获取支付类型
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public string QueryGetTradeNoPayType(string outTradeNo)
        {
            // Returns the provider's pay-type string for the merchant order number.
            string sResult = "";

            sResult = dal.GetTradeNoPayType(outTradeNo);

            return sResult;
        }

        /// <summary>
        /// 扫描文件的时候，需要先将生成预订单数据保存到表H_org_QR_PayBill(H_org_MedAlipayOrder,H_org_MedWechatOrder,H_org_ChinaUnipayOrder)
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public int InsertQRPayPreCreatDBInfo(QRPayPreCreatInput input)
        {
            // Same dispatch as InsertQrBarPayDBInfo, writing the pre-create record into the table
            // of the chosen pay type; other types return -1.
            int iResult = -1;

            if (input.PayType == EnumQRPay.Alipay)
            {
                iResult = dal.InsertAliPayF2FDBInfo(input);
            }
            else if (input.PayType == EnumQRPay.Wechat)
            {
                iResult = dal.InsertWeChatPayDBInfo(input);
            }
            else if (input.PayType == EnumQRPay.ChinaUnipay)
            {
                iResult = dal.InsertChinaUnipayDBInfo(input);
            }
            return iResult;
        }

        /// <summary>
        /// 更新撤销
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public int UpdateQRPayCancelInfo(QRPayCancelInput input)
        {
            // Each type has its own cancel method keyed by OutTradeNo; other types return -1.
            int iResult = -1;

            if (input.PayType == EnumQRPay.Alipay)
            {
                iResult = dal.UpdateAliPayF2FCancelInfo(input.OutTradeNo);
            }
            else if (input.PayType == EnumQRPay.Wechat)
            {
                iResult = dal.UpdateWeChatCancelOrder(input.OutTradeNo);
            }
            else if (input.PayType == EnumQRPay.ChinaUnipay)
            {
                iResult = dal.UpdateChinaUnipayCancelOrder(input.OutTradeNo);
            }
            return iResult;
        }

        /// <summary>
        /// 更新支付宝，微信支付 中国银联已支付状态
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public int UpdateQRPayPaySuccessInfo(QRPayQueryInput input, QRPayQueryOutput output)
        {
            // A pay type with no branch leaves the initial 1 as the result.
            int iResult = 1;

            if (input.PayType == EnumQRPay.Alipay)
            {
                iResult = dal.UpdateAliPayF2FPaySuccess(output);
            }
            else if (input.PayType == EnumQRPay.Wechat)
            {
                iResult = dal.UpdateWeChatPaySuccess(output);
            }
            else if (input.PayType == EnumQRPay.ChinaUnipay)
            {
                iResult = dal.UpdateChinaUnipaySuccess(output);
            }
            return iResult;
        }
        #endregion

        #region 退款相关

        /// <summary>
        /// 扫码退款 更新退款表
        /// </summary>
        /// <param name="input"></param>
        /// <param name="outPut"></param>
        public int UpdateQRPayRefundInfo(QRPayRefundInput input, QRPayRefundOutput outPut)
        {
            // The order-table update for the pay type runs first; the refund trade row is written
            // afterwards for every pay type, including ones with no branch above.
            int iResult = -1;

            if (input.PayType == EnumQRPay.Alipay)
            {
                iResult = dal.UpdateAliPayF2FRefundInfo(input, outPut);
            }
            else if (input.PayType == EnumQRPay.Wechat)
            {
                iResult = dal.UpdateWeChatRefundDBInfo(input, outPut);
            }
            else if (input.PayType == EnumQRPay.ChinaUnipay)
            {
                iResult = dal.UpdateChinaUnipayRefundDBInfo(input, outPut);
            }
            try
            {
                //更新退款表数据
                dal.SaveRefundTrade(input.OutTradeNo, input.OutRequestNo, Convert.ToDecimal(input.RefundAmount) * -1, input.TradeNo);
            }
            catch (Exception ex)
            {
                // 交易账单入库失败，日志处理
                NeuLogger.Error("UpdateQRPayRefundInfo SaveRefundTrade error ", ex);
                // The bare throw rethrows with the original stack, so the caller sees the failure
                // even though the order update above has already run.
                throw;
            }
            
            return iResult;
        }

        /// <summary>
        /// 扫码退款查发送钱请求更新 更新退款表
        /// </summary>
        /// <param name="input"></param>
        /// <param name="outPut"></param>
        public int UpdateQRPayRefundInfo(QRPayRefundQueryInput input, QRPayRefundQueryOutput outPut)
        {
            // Query-result counterpart of the refund update; it writes no refund trade row.
            int iResult = -1;

            if (input.PayType == EnumQRPay.Alipay)
            {
                iResult = dal.UpdateAliPayF2FRefundInfo(input, outPut);
            }
            else if (input.PayType == EnumQRPay.Wechat)
            {
                iResult = dal.UpdateWeChatRefundDBInfo(input, outPut);
            }
            else if (input.PayType == EnumQRPay.ChinaUnipay)
            {
                iResult = dal.UpdateChinaUnipayRefundDBInfo(input, outPut);
            }
            return iResult;
        }

        /// <summary>
        /// 用交易号码获取 各个支付方式的订单信息
        /// </summary>
        /// <param name="outTrade"></param>
        /// <param name="tradeNo"></param>
        /// <param name="totalFee"></param>
        /// <param name="totalRefund"></param>
        /// <returns></returns>
        public QRPayOrderQueryOutput QRPayOrderQuery(string outTradeNo, EnumQRPay payType)
        {
            // HJB and any unmatched type return null, so callers must check for null before
            // reading the result.
            if (payType == EnumQRPay.Alipay)
            {
                return dal.GetAlipayOrderInfoFromTradeNo(outTradeNo);
            }
            else if (payType == EnumQRPay.Wechat)
            {
                return dal.GetWeChatOrderInfoFromOutTradeNo(outTradeNo);
            }
            else if (payType == EnumQRPay.HJB)
            {
                return null;
            }
            else if (payType == EnumQRPay.ChinaUnipay)
            {
                return dal.GetChinaUnipayOrderInfoFromOutTradeNo(outTradeNo);
            }
            return null;
        }
        /// <summary>
        /// 处理重复退款
        /// </summary>
        /// <param name="outTradeNo"></param>
        /// <param name="payType"></param>
        /// <returns></returns>
        public List<QRPayOrderQueryOutput> GetRefundOrderInfoFromTradeNo(string outTradeNo, EnumQRPay payType)
        {
            // Returns every refund record for the order; HJB and unmatched types return null.
            if (payType == EnumQRPay.Alipay)
            {
                return dal.GetAlipayRefundOrderInfoFromTradeNo(outTradeNo);
            }
            else if (payType == EnumQRPay.Wechat)
            {
                return dal.GetWeChatRefundOrderInfoFromOutTradeNo(outTradeNo);
            }
            else if (payType == EnumQRPay.HJB)
            {
                return null;
            }
            else if (payType == EnumQRPay.ChinaUnipay)
            {
                return dal.GetChinaUnipayRefundOrderInfoFromOutTradeNo(outTradeNo);
            }
            return null;
        }

        #endregion

        #region 中国银联

        /// <summary>
        /// 从银行账单获取数据
        /// </summary>
        /// <param name="billDate"></param>
        /// <returns></returns>
        public List<BankBill> GetBankBillNew(string billDate)
        {
            // pathbase is both the FTP download target and the folder the file is read from.
            var pathbase = System.Configuration.ConfigurationManager.AppSettings["BillPath"];
            List<BankBill> list = new List<BankBill>();
            //下载账单文件，并保存到本地

            billDate = System.Configuration.ConfigurationManager.AppSettings["BillFileName"].Replace("{{yyyyMMdd}}", billDate);
            string ftpPath = System.Configuration.ConfigurationManager.AppSettings["ftpPath"];
            string ftpUsername = System.Configuration.ConfigurationManager.AppSettings["ftpUsername"];
            string ftpUserpwd = System.Configuration.ConfigurationManager.AppSettings["ftpUserpwd"];
            var download = new FtpDownloadHelper(ftpPath, ftpUsername, ftpUserpwd);
            string failEntity = "";
            var flag = download.Download(pathbase, billDate, ref failEntity);
            // A failed download is only logged; the local file is still read if present, so a file
            // already on disk is used.
            if (!flag)
            {
                NeuLogger.Error(string.Concat(" ftp下载账单[", failEntity, "]"));
            }
            //读取本地文件
            string file = Path.Combine(pathbase, billDate);
            if (File.Exists(file))
            {
                using (StreamReader sr = new StreamReader(file, System.Text.Encoding.Default))//读文件
                {
                    while (!sr.EndOfStream)//逐行读取
                    {
                        // Fixed-width layout with one separator character between fields: merchant
                        // 0-14, terminal 16-23, serial 25-30, card 32-61, time 63-72, then three
                        // 17-character amounts at 74, 92 and 110, and the settlement date at
                        // 128-135. A line shorter than 136 characters throws.
                        var line = sr.ReadLine().Trim();
                        var bill = new BankBill() { Id = Guid.NewGuid() };
                        bill.merchantNO = line.Substring(0, 15).Trim();
                        bill.bankTerminalNO = line.Substring(16, 8).Trim();
                        bill.posSerial = line.Substring(25, 6).Trim();
                        bill.bankCardNO = line.Substring(32, 30).Trim();
                        var formartDt = new string[] { "MMddHHmmss" };
                        // The time field is MMddHHmmss and carries no year; it is reformatted to
                        // "yyyy-MM-dd HH:mm:ss" text.
                        bill.bankTranseTime = DateTime.ParseExact(line.Substring(63, 10).Trim(), formartDt, new CultureInfo("zh-CN", true), DateTimeStyles.AllowInnerWhite).ToString("yyyy-MM-dd HH:mm:ss");
                        bill.transeAmount = line.Substring(74, 17).Trim();
                        bill.chargeAmount = line.Substring(92, 17).Trim();
                        bill.settlementAmount = line.Substring(110, 17).Trim();
                        bill.settlementDate = line.Substring(128, 8).Trim();
                        list.Add(bill);
                    }
                }
            }
            else
            {
                NeuLogger.Error(string.Concat(" 日期[", billDate, "]的账单不存在"));
                // A missing file returns null rather than an empty list.
                return null;
            }
            return list;
        }

        /// <summary>
        /// 保存银联账单
        /// </summary>
        /// <param name="bills"></param>
        /// <param name="billDate"></param>
        /// <param name="delCount"></param>
        /// <returns></returns>
        public int SaveBankBills(List<BankBill> bills, string billDate, out int delCount)
        {
            // Removes the date's rows, reports that count in delCount, then saves the list.
            delCount = dal.RemoveBankBills(billDate);
            return dal.SaveBankBills(bills);
        }

        /// <summary>
        /// protected string GetBillSavePath
        /// </summary>
        /// <param name="?"></param>
        /// <returns></returns>
        public string GetChinaUnipayBillSavePath()
        {
            // Created on first use below the application base directory.
            string savePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Bills\ChinaUnipay");
            if (!Directory.Exists(savePath))
            {
                Directory.CreateDirectory(savePath);
            }
            return savePath;
        }

        /// <summary>
        /// 删除银联临时账单文件
        /// </summary>
        /// <param name="pathName"></param>
        /// <param name="zipFileName"></param>
        public void RemoveChinaUnipayBillFile(string pathName, string zipFileName)
        {
            //文件名
            string keyName = Path.GetFileNameWithoutExtension(zipFileName);
            // The key is the text before the first underscore after stripping two extensions:
            // "K1_abc.txt.zip" gives "K1_abc" and then "K1". A name without an underscore makes
            // IndexOf return -1 and Substring throws.
            keyName = Path.GetFileNameWithoutExtension(keyName);
            string keyTime = keyName.Substring(0, keyName.IndexOf("_"));
            DirectoryInfo TheFolder = new DirectoryInfo(pathName);
            List<string> tempList = new List<string>();
            //遍历文件夹
            foreach (FileInfo NextFile in TheFolder.GetFiles("*.*"))
            {
                // The zip itself is kept; every other file whose full path contains the key is
                // collected and then deleted.
                if (NextFile.FullName.Contains(keyTime) && NextFile.Extension.ToLower() != ".zip")
                {
                    tempList.Add(NextFile.FullName);
                }
            }
            //删除银联账单文件
            foreach (string item in tempList)
            {
                File.Delete(item);
            }
        }

        public string GetChinaUnipayBillFile(string pathName, string zipFileName)
        {
            var billFile = string.Empty;

            //文件名
            string keyName = Path.GetFileNameWithoutExtension(zipFileName);
            keyName = Path.GetFileNameWithoutExtension(keyName);
            // Same key derivation as RemoveChinaUnipayBillFile, with the same exception when the
            // name has no underscore.
            string keyTime = keyName.Substring(0, keyName.IndexOf("_"));
            DirectoryInfo TheFolder = new DirectoryInfo(pathName);

            //遍历文件夹
            foreach (FileInfo NextFile in TheFolder.GetFiles("*.*"))
            {
                // Returns the first file whose name contains the key and starts with "INN"
                // (case-sensitive), or an empty string.
                if (NextFile.Name.Contains(keyTime) && NextFile.Name.StartsWith("INN"))
                {
                    billFile = NextFile.FullName;
                    break;
                }
            }
            return billFile;
        }

        /// <summary>
        /// 转换账单路径为Entity
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="billDate"></param>
        /// <param name="billCount"></param>
        /// <returns></returns>
        public List<ChinaUnipayBill> ConvertChinaUnipayBillToEntity(string filePath, string billDate, string sellerName, out int billCount)
        {
            // Every line, header or summary included, becomes a bill with 42 fixed-width fields
            // whose lengths come from GetFieldLength(1..42), each followed by one separator
            // character. Example: lengths 11 and 11 put field 1 at 0-10 and field 2 at 12-22.
            string point = "`";
            billCount = 0;
            using (FileStream aFile = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            using (StreamReader sr = new StreamReader(aFile, System.Text.Encoding.GetEncoding("GBK")))
            {
                string strLine = "";
                int tableCount = 0;
                bool isFirst = false;
                int filedCount = 6;//账单文件列数
                int reCount = 0;//记录数

                List<ChinaUnipayBill> bills = new List<ChinaUnipayBill>();

                while ((strLine = sr.ReadLine()) != null)
                {
                    //银联账单，最后一行为*币种总额统计结束   验证方式和微信支付宝有所不同
                    reCount++;
                    tableCount = 42;
                    //更新表
                    ChinaUnipayBill bill = new ChinaUnipayBill();
                    int pos = 0;
                    // A field whose Substring fails is skipped and its 1-based number printed to
                    // the console; the bill is still added with the fields read so far.
                    for (int i = 0; i < tableCount; i++)
                    {
                        try
                        {
                            //格式化依赖 QF上探分隔符
                            int len = ChinaUnipayBill.GetFieldLength(i + 1);
                            string colum = strLine.Substring(pos, len);
                            // Only leading whitespace is removed; trailing padding inside the
                            // field stays in the value.
                            bill[i + 1] = colum.TrimStart();//没格式化代码，因为数据原因太长，需要格式长按模型
                            pos = pos + len + 1;//+1为分隔符长度。例如'^A'
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(i + 1);
                        }
                    }
                    bill.BillDate = billDate;
                    bill.SellerName = sellerName;
                    bills.Add(bill);
                }
                // The count is one less than the lines read although every line was turned into a
                // bill: ten lines give ten bills and billCount 9.
                billCount = reCount == 0 ? 0 : reCount - 1;
                return bills;
            }
        }

        /// <summary>
        /// 保存银联账单
        /// </summary>
        /// <param name="xmlDate"></param>
        /// <param name="billDate"></param>
        /// <param name="delCount"></param>
        /// <returns></returns>
        public int SaveChinaUnipayBill(List<ChinaUnipayBill> bills, string billDate, string sellerName, out int delCount)
        {
            // Removal is limited to the seller for that date before the list is saved.
            delCount = dal.RemoveBillOfChinaUnipay(billDate, sellerName);
            return dal.SaveBillChinaUnipay(bills);
        }
        #endregion

        #endregion

        #region 特用
        public int SaveQrPayTransLog(string sn, string out_trade_no, string trade_no, string payMode, string hospital)
        {
            // Stores the serial, both order numbers, pay mode and hospital in one log row.
            return _dal.SaveQrPayTransLog(sn, out_trade_no, trade_no, payMode, hospital);
        }

        #endregion

        #region 院内导览
        /// <summary>
        /// 院内导览-身体部位简介
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public BaseList<NameValue> GetGuideBody(string partName, string sex)
        {
            // Two lookups: the part name is resolved to a part number, then that number and the
            // sex select the detail entries.
            string parNo = dal.GetGuidePartNo(partName);

            return dal.GetGuideBodyDetail(parNo, sex);
        }

        public BaseList<NameValue> GetGuideBodyDetail(string fatherPartNo ,string sex)
        {
            // Skips the name lookup when the caller already has the parent part number.
            return dal.GetGuideBodyDetail(fatherPartNo, sex);
        }

        /// <summary>
        /// 院内导览-身体部位对应的科室简介
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public BaseList<NameValue> GetGuideBodyDepartmentInfo(string partNo)
        {
            // Returns the departments linked to the part number.
            return dal.GetGuideBodyPartNo(partNo);
        }

        public BaseList<NameValue> GetGuideBody_Neusoft(string partName , string sex)
        {
            // Same two-step lookup as GetGuideBody, through the provider's suffixed methods.
            string parNo = dal.GetGuidePartNo_Neusoft(partName);

            return dal.GetGuideBodyDetail_Neusoft(parNo,sex);
        }

        /// <summary>
        /// 从另一数据库获取身体部位明细
        /// </summary>
        /// <param name="fatherPartNo"></param>
        /// <param name="sex"></param>
        /// <returns></returns>
        public BaseList<NameValue> GetGuideBodyDetail_Neusoft(string fatherPartNo, string sex)
        {
            // Suffixed counterpart of GetGuideBodyDetail.
            return dal.GetGuideBodyDetail_Neusoft(fatherPartNo, sex);
        }

        /// <summary>
        /// 从另一数据库获取身体部位对应的科室
        /// </summary>
        /// <param name="partNo"></param>
        /// <returns></returns>
        public BaseList<NameValue> GetGuideBodyDepartmentInfo_Neusoft(string partNo)
        {
            // Suffixed counterpart of GetGuideBodyDepartmentInfo.
            return dal.GetGuideBodyPartNo_Neusoft(partNo);
        }
        #endregion

        #region 健康调研

        /// <summary>
        /// 写自助机耗材日志（加纸、换墨）
        /// </summary>
        public ResultBase LogPrintConsumableInfo(string terminalCode, string status, string paper, string ink)
        {
            // Stores the terminal, status, paper and ink values and returns the provider's
            // ResultBase.
            ResultBase resultBase = dal.LogPrintConsumableInfo(terminalCode, status, paper, ink);
            return resultBase;
        }

        /// <summary>
        /// 拉取健康调研
        /// </summary>
        public ResultBase QueryQuestionnaire(string name)
        {
            // Returns the questionnaire for the given name in a ResultBase.
            return dal.QueryQuestionnaire(name);
        }

        public ResultBase UploadSurvey(string surveyJson)
        {
            // Forwards the survey JSON text unparsed.
            return dal.UploadSurvey(surveyJson);
        }

        #endregion 健康调研

        #region 交易码表接口
        /// <summary>
        /// 根据编号或者名称查询
        /// </summary>
        public BaseList<Code> GetCodes(string typeName)
        {
            // Returns the code entries for the type name.
            BaseList<Code> baseList = new BaseList<Code>();
            baseList = dal.GetCodes(typeName);
            return baseList;
        }

        /// <summary>
        /// 保存操作记录
        /// </summary>
        public string BeginSaveAction(SaveActionIn ip)
        {
            // The returned string is the id EndSaveAction later takes to close the same record.
            return dal.BeginSaveAction(ip);
        }

        /// <summary>
        /// 更新操作记录
        /// </summary>
        public void EndSaveAction(string id)
        {
            // Closes the record opened by BeginSaveAction with this id.
            dal.EndSaveAction(id);
        }

        /// <summary>
        /// 巡检
        /// </summary>
        public void SaveInspectionRecord(string inspectionId, string inspector, string inspectionDate, string terminalId,
            string institutionResult)
        {
            // Stores the inspection fields as given.
            dal.SaveInspectionRecord(inspectionId, inspector, inspectionDate, terminalId, institutionResult);
        }

        /// <summary>
        /// 异常开关设备
        /// </summary>
        public void SaveExceptionDevice(string terminalId, string deviceName, string reason, string startTime, string endTime, string status, string times, string inspectionID)
        {
            // Links the device record to an inspection through inspectionID.
            dal.SaveExceptionDevice(terminalId, deviceName, reason, startTime, endTime, status, times, inspectionID);
        }

        /// <summary>
        /// 省电开关机记录
        /// </summary>
        public void SaveTerminalPower(string terminalCode, string startTime, string endTime, string status, string workdate)
        {
            // Stores the power-on and power-off times with the work date.
            dal.SaveTerminalPower(terminalCode, startTime, endTime, status, workdate);
        }

        /// <summary>
        /// 人脸识别次数记录
        /// </summary>
        [Obsolete]
        public ResultBase SaveFaceDetect(string type, string operation)
        {
            // Same as the three-argument overload with an empty scores string.
            return dal.SaveFaceDetect(type, operation, string.Empty);
        }

        /// <summary>
        /// 人脸识别次数记录 带相似度分数
        /// </summary>
        [Obsolete]
        public ResultBase SaveFaceDetect(string type, string operation, string scores)
        {
            // Forwards type, operation and scores; both overloads carry the Obsolete attribute.
            return dal.SaveFaceDetect(type, operation, scores);
        }

        /// <summary>
        /// 记录领卡机废弃卡的数量
        /// </summary>
        public void UpdateCardCount(string terminalNo, int count)
        {
            // Forwards the count for the terminal.
            dal.UpdateCardCount(terminalNo, count);
        }

        /// <summary>
        /// 清机工具清机应答
        /// </summary>
        public string UploadClear(UploadClearIn ip)
        {
            // Returns the provider's response string for the upload.
            return dal.UploadClear(ip);
        }
        #endregion

        #region 在线服务
        /// <summary>
        /// 保存门诊缴费数据
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public SaveBizInfoOutput SaveOnlineBizInfo(SaveBizInfoInput input)
        {
            // Returns the provider's output for the saved record.
            return _dal.SaveOnlineBizInfo(input);
        }
        /// <summary>
        /// 查询门诊缴费数据
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public QueryOnlineBizInfoOutput QueryOnlineBizInfo(QueryOnlineBizInfoInput input)
        {
            // Returns the provider's query output as is.
            return _dal.QueryOnlineBizInfo(input);
        }
        /// <summary>
        /// 更新门诊缴费数据
        /// </summary>
        /// <param name="input"></param>
        public void UpdateBizInfo(SaveBizInfoInput input)
        {
            // Forwards the same input type used by SaveOnlineBizInfo.
            _dal.UpdateBizInfo(input);
        }

        /// <summary>
        /// 保存城市服务数据
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public ResultBase SaveOnlineBizInfoCityCare(SaveBizInfoCityCareInput input)
        {
            // Returns the provider's ResultBase.
            return _dal.SaveOnlineBizInfoCityCare(input);
        }

        /// <summary>
        /// 查询城市服务数据
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public QueryOnlineBizInfoCityCareOutput QueryOnlineBizInfoCityCare(QueryOnlineBizInfoCityCareInput input)
        {
            // Returns the provider's query output as is.
            return _dal.QueryOnlineBizInfoCityCare(input);
        }

        /// <summary>
        /// 更新城市服务数据
        /// </summary>
        /// <param name="input"></param>
        public void UpdateBizInfoCityCare(SaveBizInfoCityCareInput input)
        {
            // Forwards the same input type used by SaveOnlineBizInfoCityCare.
            _dal.UpdateBizInfoCityCare(input);
        }

        /// <summary>
        /// 创建虚拟卡
        /// </summary>
        /// <param name="input"></param>
        public CreateVirtualCardOutput CreateVirtualCard(CreateVirtualCardInput input)
        {
            // The security number passed to the provider is always String.Empty here.
            CreateVirtualCardOutput result = null;
            string securityNo = String.Empty;
            result = _dal.SaveVirtualCard(input, securityNo);
            return result;
        }

        /// <summary>
        /// 查询虚拟卡
        /// </summary>
        /// <param name="input"></param>
        public QueryVirtualCardInfoOutput QueryVirtualCard(QueryVirtualCardInfoInput input)
        {
            // Returns the provider's query output as is.
            return _dal.QueryVirtualCard(input);
        }
        #endregion

        #region 在线服务临时表Method
        public ResultBase SaveBizInfoTemp(SaveBizInfoTempInput input)
        {
            // Returns the provider's ResultBase for the temporary record.
            return _dal.SaveBizInfoTemp(input);
        }
        /// <summary>
        /// 查询门诊缴费数据临时表
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public QueryBizInfoTempOutput QueryBizInfoTemp(QueryBizInfoTempInput input)
        {
            // Returns the provider's query output as is.
            return _dal.QueryBizInfoTemp(input);
        }
        /// <summary>
        /// 更新门诊缴费数据
        /// </summary>
        /// <param name="input"></param>
        public void UpdateBizInfoTemp(SaveBizInfoTempInput input)
        {
            // Forwards the same input type used by SaveBizInfoTemp.
            _dal.UpdateBizInfoTemp(input);
        }
        public ResultBase DealBizInfoTemp(SaveBizInfoTempInput input)
        {
            // Returns the provider's ResultBase for processing the temporary record.
            return _dal.DealBizInfoTemp(input);
        }

        public void Test()
        {
            // Forwards to the provider's Test method with no arguments.
            _dal.Test();
        }
        #endregion

        #region 城市服务日志
        /// <summary>
        /// 城市服务增加日志
        /// </summary>
        /// <param name="input"></param>
        public ResultBase SaveMobileCityCareLog(TableMobileCityCareLog input)
        {
            // Returns the provider's ResultBase for the inserted log row.
            return _dal.SaveMobileCityCareLog(input);
        }
        /// <summary>
        /// 城市服务更新日志
        /// </summary>
        /// <param name="input"></param>
        public ResultBase UpdateMobileCityCareLog(TableMobileCityCareLog input)
        {
            // Returns the provider's ResultBase for the updated log row.
            return _dal.UpdateMobileCityCareLog(input);
        }
        /// <summary>
        /// 城市服务查询日志
        /// </summary>
        /// <param name="input"></param>
        public BaseList<TableMobileCityCareLog> QueryMobileCityCareLog(TableMobileCityCareLog input)
        {
            // The same log type serves as both record and filter; the provider decides which
            // fields filter.
            return _dal.QueryMobileCityCareLog(input);
        }
        #endregion
    }
}
