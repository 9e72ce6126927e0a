/*
 * Works out the XML element name and namespace that XmlSerializer uses for a root class, a field
 * or a property. It reads the XmlRoot, XmlElement or XmlArrayItem attribute and falls back to the
 * class or member name. The field and property constructors take the parent resolver and inherit
 * its namespace when their own is unset, so resolvers are built from the root downward.
 * GetXPathElementName turns the resolved pair into an XPath step, using the prefixes registered in
 * an XmlNamespaceManager.
 */
using System;

using System.Xml;
using System.Xml.Serialization;
using System.Reflection;
using System.ComponentModel;

namespace TELRIVIA.MLV5.Common.File
{
    /// <summary>
    /// XMLの名前解決クラス
    /// </summary>
    /// <remarks>
    /// XmlSerializer を作成時の属性情報から要素名(XmlElementName)と名前空間(Namespace)などを取得。
    /// </remarks>
    public class XmlNameResolver
    {
        private string mNamespace;
        private string mElementName;

        /// <summary>
        /// XmlSerializer を作成時の属性情報から要素名(XmlElementName)と名前空間(Namespace)などを取得する
        /// コンストラクタ。
        /// </summary>
        /// <param name="rootClass">XmlSerializerを作成したクラス（ルート要素となるオブジェクトのクラス）</param>
        public XmlNameResolver(Type rootClass)
        {
            // Both fields start empty so that, when no attribute matches, the fallbacks at the end
            // apply.
            mNamespace = string.Empty;
            mElementName = string.Empty;
            AttributeCollection attrs = TypeDescriptor.GetAttributes(rootClass);
            // Only the first XmlRootAttribute found is used, and the loop stops there.
            foreach (Attribute attr in attrs)
            {
                XmlRootAttribute xrAttr = attr as XmlRootAttribute;
                if (xrAttr != null)
                {
                    // An unset Namespace on the attribute leaves this null, and the root has no
                    // parent to inherit from, so Namespace may stay null or empty;
                    // GetXPathElementName treats that as having no prefix.
                    mNamespace = xrAttr.Namespace;
                    mElementName = xrAttr.ElementName;
                    break;
                }
            }
            if (string.IsNullOrEmpty(mElementName))
            {
                // This is reached when there is no XmlRoot attribute or it has no element name.
                mElementName = rootClass.Name;
            }
        }

        /// <summary>
        /// XmlSerializer を作成時の属性情報から要素名(XmlElementName)と名前空間(Namespace)などを取得する
        /// コンストラクタ。
        /// </summary>
        /// <param name="fieldInfo">取得を行うフィールドの情報</param>
        /// <param name="parent">親となるノードの XmlNameResolver</param>
        public XmlNameResolver(FieldInfo fieldInfo, XmlNameResolver parent)
        {
            mNamespace = string.Empty;
            mElementName = string.Empty;
            object[] attrs = fieldInfo.GetCustomAttributes(typeof(XmlElementAttribute), true /* 検索オプションは意味なしなので true でよい */);
            foreach (object attr in attrs)
            {
                XmlElementAttribute xeAttr = attr as XmlElementAttribute;
                if (xeAttr != null)
                {
                    mNamespace = xeAttr.Namespace;
                    mElementName = xeAttr.ElementName;
                    break;
                }
            }
            // Whenever the attribute gives no namespace, parent must be non-null, or
            // parent.Namespace throws a NullReferenceException.
            if (string.IsNullOrEmpty(mNamespace))
            {
                // 親の名前空間を使用
                mNamespace = parent.Namespace;
            }
            if (string.IsNullOrEmpty(mElementName))
            {
                // メンバー(フィールド)名を使用
                mElementName = fieldInfo.Name;
            }
        }

        /// <summary>
        /// XmlSerializer を作成時の属性情報から要素名(XmlElementName)と名前空間(Namespace)などを取得する
        /// コンストラクタ。
        /// </summary>
        /// <param name="propertyInfo">取得を行うプロパティの情報</param>
        /// <param name="parent">親となるノードの XmlNameResolver</param>
        public XmlNameResolver(PropertyInfo propertyInfo, XmlNameResolver parent, bool bArrayItem = false)
        {
            mNamespace = string.Empty;
            mElementName = string.Empty;

            // 配列の場合はXmlArrayItemを探す。
            if (!bArrayItem)
            {
                // With bArrayItem false the property is treated as a plain element and its
                // XmlElement attribute is read.
                object[] attrs = propertyInfo.GetCustomAttributes(typeof(XmlElementAttribute), true /* 検索オプションは意味なしなので true でよい */);
                foreach (object attr in attrs)
                {
                    XmlElementAttribute xeAttr = attr as XmlElementAttribute;
                    if (xeAttr != null)
                    {
                        mNamespace = xeAttr.Namespace;
                        mElementName = xeAttr.ElementName;
                        break;
                    }
                }
            }
            else
            {
                // For array items the XmlArrayItem name is used, so the result names each child
                // element of the array rather than the wrapping element.
                object[] attrs = propertyInfo.GetCustomAttributes(typeof(XmlArrayItemAttribute), true /* 検索オプションは意味なしなので true でよい */);
                foreach (object attr in attrs)
                {
                    XmlArrayItemAttribute xeAttr = attr as XmlArrayItemAttribute;
                    if (xeAttr != null)
                    {
                        mNamespace = xeAttr.Namespace;
                        mElementName = xeAttr.ElementName;
                        break;
                    }
                }
            }
            if (string.IsNullOrEmpty(mNamespace))
            {
                // 親の名前空間を使用
                mNamespace = parent.Namespace;
            }
            if (string.IsNullOrEmpty(mElementName))
            {
                // メンバー(プロパティ)名を使用
                mElementName = propertyInfo.Name;
            }
        }

        /// <summary>
        /// 名前空間
        /// </summary>
        public string Namespace
        {
            get { return mNamespace; }
        }

        /// <summary>
        /// 要素名
        /// </summary>
        public string ElementName
        {
            get { return mElementName; }
        }

        /// <summary>
        /// XML Pathのための、名前空間プレフィックスを含む要素名を取得する。
        /// </summary>
        /// <param name="namespaceManager">名前空間管理のためのオブジェクト</param>
        /// <returns>名前空間プレフィックスを含む要素名</returns>
        public string GetXPathElementName(XmlNamespaceManager namespaceManager)
        {
            string prefix;
            if (string.IsNullOrEmpty(mNamespace))
            {
                prefix = null;
            }
            else
            {
                // LookupPrefix gives null for a namespace the manager doesn't know and an empty
                // string for a default namespace; both produce an unprefixed name below.
                prefix = namespaceManager.LookupPrefix(mNamespace);
            }
            string element;
            if (string.IsNullOrEmpty(prefix))
            {
                element = mElementName;
            }
            else
            {
                // Example: a namespace registered under prefix "m" with element name "Item" gives
                // "m:Item".
                element = prefix + ":" + mElementName;
            }
            return element;
        }
    }
}
