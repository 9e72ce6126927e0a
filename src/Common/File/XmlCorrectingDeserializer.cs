/*
 * Deserializes XML into a fixed root type, removing elements whose values fail conversion and
 * retrying until the serializer succeeds. Deserialize buffers the input and reads it with a fresh
 * data-holding reader on each pass. On a conversion failure, FindInvalidElement builds an XPath
 * from the reader's last parent names and element name, then picks the node whose text equals the
 * last value read.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.File
{
	/// <summary>
	/// 値の読めない要素を補正しながらデシリアライズするクラスです。
	/// </summary>
	/// <remarks>
	/// XmlSerializer が要素の値を変換できなかった場合(未知の列挙値、数値でない文字列など)、
	/// XmlTextDataHoldReader が覚えている最後の要素(親要素名・要素名・値)を文書から取り除き、
	/// その項目を既定値のままにして読み直します。補正できない誤り(XMLの構文誤り、別のルート要素など)はそのまま例外になります。
	/// xml:space="preserve" の文書(MLFile)では、要素の後の空白が値を上書きしないため、誤りの要素を特定できます。
	/// </remarks>
	public class XmlCorrectingDeserializer
	{
		/// <summary>名前空間プレフィックス(XPath用)</summary>
		private const string Prefix = "ml";

		/// <summary>デシリアライズする型</summary>
		private readonly Type m_oType;

		/// <summary>シリアライザ</summary>
		private readonly XmlSerializer m_oSerializer;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="oType">デシリアライズする型(ルート要素のクラス)</param>
		public XmlCorrectingDeserializer(Type oType)
		{
			m_oType = oType;
			m_oSerializer = new XmlSerializer(oType);
		}

		/// <summary>
		/// ストリームの現在位置からデシリアライズします。
		/// </summary>
		/// <param name="oStream">入力ストリーム</param>
		/// <returns>デシリアライズしたオブジェクト</returns>
		public object Deserialize(Stream oStream)
		{
			// The source stream is read once to its end; the copy lets every retry start from
			// position 0.
			MemoryStream oData = new MemoryStream();
			oStream.CopyTo(oData);
			XmlDocument oDocument = null;

			// 1回の補正で要素を1つ取り除くので、要素がなくなる前に必ず終わる
			while (true)
			{
				oData.Position = 0;
				XmlTextDataHoldReader oReader = new XmlTextDataHoldReader(oData);
				try
				{
					return m_oSerializer.Deserialize(oReader);
				}
				catch (InvalidOperationException e)
				{
					// Only conversion failures are corrected; any other cause is rethrown
					// unchanged.
					if (!(e.InnerException is FormatException || e.InnerException is OverflowException || e.InnerException is InvalidOperationException))
					{
						throw;
					}
					// Loaded on the first failure only, with whitespace preserved, then edited in
					// place across later retries.
					if (oDocument == null)
					{
						oDocument = new XmlDocument();
						oDocument.PreserveWhitespace = true;
						oData.Position = 0;
						oDocument.Load(oData);
					}
					XmlNode oInvalid = FindInvalidElement(oDocument, oReader);
					if (oInvalid == null)
					{
						throw;
					}
					// Removing the element leaves its property at the type's default on the next
					// pass.
					oInvalid.ParentNode.RemoveChild(oInvalid);
					oData = new MemoryStream();
					oDocument.Save(oData);
				}
			}
		}

		/// <summary>
		/// リーダーが最後に読んだ要素(親要素名・要素名・値が一致する最初の要素)を文書から探します。
		/// </summary>
		private XmlNode FindInvalidElement(XmlDocument oDocument, XmlTextDataHoldReader oReader)
		{
			// Without a name, a parent chain and a value, the element cannot be located, so the
			// original exception is rethrown.
			if (string.IsNullOrEmpty(oReader.LastElementName) || oReader.LastParentElementNames.Count == 0 || oReader.LastElementValue == null)
			{
				return null;
			}

			XmlNamespaceManager oNamespaceManager = new XmlNamespaceManager(oDocument.NameTable);
			XmlNameResolver oRoot = new XmlNameResolver(m_oType);
			string sPrefix = string.Empty;
			if (!string.IsNullOrEmpty(oRoot.Namespace))
			{
				oNamespaceManager.AddNamespace(Prefix, oRoot.Namespace);
				sPrefix = Prefix + ":";
			}
			// The chain must start at the root element of m_oType; a different root yields no
			// match.
			if (LocalName(oReader.LastParentElementNames[0]) != oRoot.ElementName)
			{
				return null;
			}

			// 子要素は親(ルート)の名前空間に属する(XmlSerializerの既定)
			string sPath = "/" + oRoot.GetXPathElementName(oNamespaceManager)
				+ string.Concat(oReader.LastParentElementNames.Skip(1).Concat(new[] { oReader.LastElementName }).Select(s => "/" + sPrefix + LocalName(s)));

			// When several nodes share the same path and text, the first one in document order is
			// removed.
			return oDocument.SelectNodes(sPath, oNamespaceManager).Cast<XmlNode>()
				.FirstOrDefault(oNode => oNode.InnerText == oReader.LastElementValue);
		}

		/// <summary>プレフィックスを除いた要素名</summary>
		private static string LocalName(string sName)
		{
			// "ml:Item" gives "Item"; with no colon IndexOf returns -1, so Substring(0) keeps the
			// whole name.
			return sName.Substring(sName.IndexOf(':') + 1);
		}
	}
}
