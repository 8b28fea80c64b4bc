/*
 * Evaluates the DataAnnotations validation attributes on an object's public properties and
 * collects each failure as an ObjectInfo, keyed by the object's type name. The constants match the
 * shortened attribute names stored in propertyAttrName, so callers can compare against them.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace MedicalManage.Common.Reflection
{
    /// <summary>
    /// 一项未通过的校验：属性名、校验名、错误信息
    /// </summary>
    public class ObjectInfo
    {
        public string propertyName { get; set; }
        public string propertyAttrName { get; set; }
        public string propertyAttrError { get; set; }
    }

    public static class ReflectionHelper
    {
        public const string REQUIRED = "Required";
        public const string STRINGLENGTH = "StringLength";
        public const string RANGE = "Range";
        public const string REGULAREXPRESSION = "RegularExpression";

        /// <summary>
        /// 按参数类型名列出其属性上未通过的 DataAnnotations 校验；null 或字符串等参数没有属性校验
        /// </summary>
        public static Dictionary<string, List<ObjectInfo>> GetAttributeAndValue(object obj)
        {
            var result = new Dictionary<string, List<ObjectInfo>>();
            // Null, strings and primitives yield an empty dictionary, not an entry with an empty
            // list.
            if (obj == null || obj is string || obj.GetType().IsPrimitive)
            {
                return result;
            }
            var failed = new List<ObjectInfo>();
            foreach (PropertyInfo pi in obj.GetType().GetProperties())
            {
                // Indexers are skipped because GetValue with null index arguments would throw for
                // them.
                if (pi.GetIndexParameters().Length > 0)
                {
                    continue;
                }
                // Each attribute is checked separately, so one property can contribute several
                // entries.
                foreach (ValidationAttribute attr in pi.GetCustomAttributes(typeof(ValidationAttribute), true))
                {
                    if (!attr.IsValid(pi.GetValue(obj, null)))
                    {
                        string name = attr.GetType().Name;
                        failed.Add(new ObjectInfo
                        {
                            propertyName = pi.Name,
                            propertyAttrName = name.EndsWith("Attribute") ? name.Substring(0, name.Length - 9) : name,
                            propertyAttrError = attr.FormatErrorMessage(pi.Name)
                        });
                    }
                }
            }
            // An object with no failures still gets an entry, holding an empty list. The key is
            // the simple type name without a namespace.
            result[obj.GetType().Name] = failed;
            return result;
        }
    }
}
