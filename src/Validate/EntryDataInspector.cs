/*
 * Checks the arguments of a WCF operation before it runs. BeforeCall passes each argument to
 * ReflectionHelper.GetAttributeAndValue and scans the attribute records it returns. The first
 * record tagged as required, string length, range or regular expression ends the call with a
 * FaultException that carries an error code, the property name and the attribute's error text.
 * AfterCall does nothing. Address reads the caller's IP from the current OperationContext, and
 * PubValidator hands out fresh GUIDs.
 */
using MedicalManage.Common.Log4Net;
using MedicalManage.Common.Reflection;
using MedicalManage.Constant;
using MedicalManage.Interface.BLL.Service;
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using System.Text;

namespace MedicalManage.Interface.BLL.Validate
{
    /// <summary>
    /// 参数校验类
    /// </summary>
    public class EntryDataInspector : IParameterInspector
    {
        #region 属性
        /// <summary>
        /// 基础类
        /// </summary>
        private readonly BusinessService _baseService;

        /// <summary>
        /// 基础类
        /// </summary>
        private BusinessService baseService
        {
            get { return _baseService; }
        }
        #endregion

        #region 属性
        /// <summary>
        /// 客户端Ip
        /// </summary>
        public string Address
        {
            // Gives the text "null" when there is no current OperationContext, which happens
            // outside a WCF call. It also gives "null" when the message has no remote-endpoint
            // property.
            get
            {
                try
                {
                    OperationContext context = OperationContext.Current;
                    if (null == context)
                    {
                        return "null";
                    }
                    MessageProperties properties = context.IncomingMessageProperties;
                    RemoteEndpointMessageProperty endpointMessageProperty = properties[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;

                    return (null == endpointMessageProperty) ? "null" : endpointMessageProperty.Address;
                }
                catch (Exception ex)
                {
                    // Any failure is logged and turned into an empty string, so reading Address
                    // never throws.
                    NeuLogger.Error(LogTypeConstant.LogTypeService + "$Address" + "$Address" + "$Get Exception： ", ex);
                    return "";
                }
            }


        }
        #endregion

        #region 初始化
        public EntryDataInspector()
        {
            // Each inspector instance creates and keeps its own BusinessService.
            _baseService = new BusinessService();
        }
        #endregion

        /// <summary>
        /// WCF calls this before the operation with the operation's input arguments. The loops stop
        /// at the first matching record, so a fault reports only one problem even when several
        /// properties fail.
        /// </summary>
        public object BeforeCall(string operationName, object[] classess)
        {
            List<Dictionary<string, List<ObjectInfo>>> reflectionList = new List<Dictionary<string, List<ObjectInfo>>>();

            foreach (var item in classess)
            {
                // Each argument gives one dictionary that maps a key to its list of ObjectInfo
                // records. The argument order is kept, so earlier arguments are checked first.
                reflectionList.Add(ReflectionHelper.GetAttributeAndValue(item));
            }

            StringBuilder sb = new StringBuilder();
            foreach (var item in reflectionList)
            {
                foreach (var itemName in item.Keys)
                {
                    var list = item[itemName];

                    foreach (ObjectInfo obj in list)
                    {
                        // The checks run in a fixed order for each record: required, string
                        // length, range, regular expression. At most one of them fires, because
                        // each one throws.
                        if (obj.propertyAttrName.Equals(ReflectionHelper.REQUIRED))
                        {
                            // The message has the form "code:property-error". For example, a
                            // required property Name with error text "empty" gives
                            // INPUT_REQUIRED_ERROR + ":Name-empty".
                            sb.Append(ExceptionCodeConstant.INPUT_REQUIRED_ERROR)
                                .Append(":")
                                .Append(obj.propertyName)
                                .Append("-")
                                .Append(obj.propertyAttrError);
                            // A FaultException thrown here stops the operation, and WCF sends the
                            // fault back to the client.
                            throw new FaultException(sb.ToString());
                        }

                        if (obj.propertyAttrName.Equals(ReflectionHelper.STRINGLENGTH))
                        {
                            sb.Append(ExceptionCodeConstant.INPUT_REGULAREXPRESSION_ERROR)
                                .Append(":")
                                .Append(obj.propertyName)
                                .Append("-")
                                .Append(obj.propertyAttrError);
                            throw new FaultException(sb.ToString());
                        }

                        if (obj.propertyAttrName.Equals(ReflectionHelper.RANGE))
                        {
                            sb.Append(ExceptionCodeConstant.INPUT_RANGE_ERROR)
                                .Append(":")
                                .Append(obj.propertyName)
                                .Append("-")
                                .Append(obj.propertyAttrError);
                            throw new FaultException(sb.ToString());
                        }

                        if (obj.propertyAttrName.Equals(ReflectionHelper.REGULAREXPRESSION))
                        {
                            sb.Append(ExceptionCodeConstant.INPUT_REGULAREXPRESSION_ERROR)
                                .Append(":")
                                .Append(obj.propertyName)
                                .Append("-")
                                .Append(obj.propertyAttrError);
                            throw new FaultException(sb.ToString());
                        }
                    }
                }
            }

            sb.Clear();
            sb = null;

            // The null return becomes the correlationState that WCF later passes to AfterCall.
            return null;
        }

        /// <summary>
        /// No checks run after the operation. Outputs and the return value pass through unchanged.
        /// </summary>
        public void AfterCall(string operationName, object[] outputs, object returnValue, object correlationState)
        {
        }

        /// <summary>
        /// 为接入系统分配唯一标识
        /// </summary>
        /// <returns></returns>
        public object PubValidator()
        {
            // Each call returns a new random Guid, boxed as object. No identifier is stored, so
            // repeated calls never return the same value.
            return Guid.NewGuid();
        }
    }
}
