using TELRIVIA.MLV5.Common.Printer;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;

namespace TELRIVIA.MLV5
{
    /// <summary>
    /// WPF 컨트올의 Value에 Enum형태로 값들을 바인딩하는 경우에 사용되는 Attribute입니다.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class DisplayStringAttribute : System.Attribute
    {

        #region Variables And Properties

        private readonly string m_sValue;

        /// <summary>
        /// 사용자에게 표시되는 값 -
        /// .NET 영역에 다국어가 선행 적용되어 있지 않고, Attribute 로 값을 설정하자마자 고정된 문자열이 할당되는 문제 해결
        /// </summary>
        public string Value
        {
            get { return m_sValue; }
        }

        /// <summary>
        /// 다국어 처리를 위한 ResourceKey(App.xaml 내부에 정의되어야 함)
        /// </summary>
        public string ResourceKey
        {
            get;
            set;
        }

        #endregion

        public DisplayStringAttribute()
        {
        }

        public DisplayStringAttribute(string sValue)
        {
            m_sValue = sValue;
        }

        /// <summary>
        /// Returns display strings in enum field declaration order; fields without the attribute
        /// contribute empty strings.
        /// </summary>
        public static List<string> CreateStringsForEnum(FrameworkElement oResource, Type oType)
        {
            List<string> lstValues = new List<string>();
            if (oType.IsEnum)
            {
                FieldInfo[] nStaticDefinedFields = oType.GetFields(BindingFlags.Static | BindingFlags.Public);
                foreach (FieldInfo oDefinedField in nStaticDefinedFields)
                {
                    lstValues.Add(GetEnumDisplayString(oResource, oType, oDefinedField.GetValue(null)));
                }
                lstValues.TrimExcess();
            }

            return lstValues;
        }

        public static string CreateStringsForEnum(FrameworkElement oResource, Type oType, object oEnum)
        {
            string sValue = string.Empty;
            if (oType.IsEnum)
            {
                sValue = GetEnumDisplayString(oResource, oType, oEnum);
            }

            return sValue;
        }

        /// <summary>
        /// Reverse lookup by display string; returns the first matching field, or null when none
        /// match. Duplicate strings resolve to the earliest field.
        /// </summary>
        public static object GetEnumValue(FrameworkElement oResource, Type oType, string sDisplayString)
        {
            FieldInfo[] nStaticDefinedFields = oType.GetFields(BindingFlags.Static | BindingFlags.Public);
            foreach (FieldInfo oDefinedField in nStaticDefinedFields)
            {
                string sTemp = GetEnumDisplayString(oResource, oType, oDefinedField.GetValue(null));
                if (sDisplayString == sTemp)
                {
                    return oDefinedField.GetValue(null);
                }
            }
            return null;
        }

        /// <summary>
        /// .NET 영역에 다국어가 선행 적용되어 있지 않고, Attribute 로 값을 설정하자마자 고정된 문자열이 할당되는 문제 해결 추가
        /// DisplayStringAttributes.ResourceKey 가 지정되어 있으면 DisplayStringAttribute.Value 를 대신하여 다국어 문자열 반환. 아니면 DisplayStringAttribute.Value 반환(하위호환성)
        /// </summary>
        /// <param name="oValue"></param>
        /// <returns></returns>
        public static string GetEnumDisplayString(FrameworkElement oResource, Type oType, object oValue)
        {
            try
            {
                if (oType.IsEnum)
                {
                    FieldInfo[] nStaticDefinedFields = oType.GetFields(BindingFlags.Static | BindingFlags.Public);
                    foreach (FieldInfo oDefinedField in nStaticDefinedFields)
                    {
                        if (oValue.Equals(oDefinedField.GetValue(null)))
                        {
                            DisplayStringAttribute[] attributes = (DisplayStringAttribute[])oDefinedField.GetCustomAttributes(typeof(DisplayStringAttribute), false);

                            if (attributes == null || attributes.Length == 0)
                                break;

                            // 다국어 지원을 적용한다.
                            if (string.IsNullOrEmpty(attributes[0].ResourceKey))
                                return attributes[0].Value;

                            // FindResource searches the element's resource tree and the
                            // application resources; a non-string resource gives null.
                            return oResource.FindResource(attributes[0].ResourceKey) as string;
                        }
                    }
                }
            }
            catch
            {
            }

            return string.Empty;
        }
    }
}
