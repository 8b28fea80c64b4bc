/*
 * Common result envelope for terminal queries, with two list variants that add a collection to it.
 */
using System.Collections;
using System.Collections.Generic;

namespace MedicalManage.Interface.Query.Terminal.Base
{
    /// <summary>
    /// 返回结果基类：Result "0" 成功，其他失败并带 Message
    /// </summary>
    public class ResultBase
    {
        public string Result { get; set; }
        public string ReturnValue { get; set; }
        public string Message { get; set; }
    }

    public class BaseList<T> : ResultBase
    {
        /// <summary>
        /// Initialised to an empty list, so a new result never has a null list even when nothing is
        /// added.
        /// </summary>
        public List<T> list { get; set; } = new List<T>();
    }

    public class BaseArrayList : ResultBase
    {
        /// <summary>
        /// Untyped counterpart of BaseList&lt;T&gt;, likewise starting with an empty list.
        /// </summary>
        public ArrayList list { get; set; } = new ArrayList();
    }

    public class NameValue
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
