/*
 * Represents one element of a text-processing join. ValueType selects its kind: a fixed value, a
 * named variable or a single character, each held in its own VariableItem slot, and there is also
 * an OrgVariable slot. Setters raise change notifications only on an actual change, comparing the
 * enum by value and the items by reference. Data and Length read only the slot that matches
 * ValueType and fall back to null or 0 when that slot or its settings are missing. Both are
 * computed, so they are excluded from XML serialization. Clone deep-copies every slot through
 * VariableItem.Clone.
 */
using System;
using System.Text;

namespace TELRIVIA.MLV5.Common.Variable.Data
{
    /// <summary>テキスト加工結合アイテム(データクラス)</summary>
    /// <remarks></remarks>
	[Serializable]
    public class EditJoinItem : MLDataBase
	{
        /// <summary>値種類</summary>
        /// <remarks></remarks>
        private EnumJoinValueType m_eValueType = new EnumJoinValueType();

        /// <summary>変数項目(固定)</summary>
        /// <remarks></remarks>
        private VariableItem m_oFix = new VariableItem(EnumVariableType.Fix);

        /// <summary>変数項目</summary>
        /// <remarks></remarks>
        private VariableItem m_oVariable = null;

        /// <summary>変数項目(文字)</summary>
        /// <remarks></remarks>
        private VariableItem m_oCharacter = null;

        /// <summary>変数項目(置換元)</summary>
        /// <remarks></remarks>
        private VariableItem m_oOrgVariable = null;

        /// <summary>値種類取得/設定処理</summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
		public EnumJoinValueType ValueType
		{
			set
			{
				if (value != m_eValueType)
				{
					m_eValueType = value;
					// Listeners bound to ValueTypeText are also told to refresh whenever the kind
					// changes.
					this.NotifyPropertyChanged("ValueType");
					this.NotifyPropertyChanged("ValueTypeText");
				}
			}
			get
			{
				return m_eValueType;
			}
		}

        /// <summary>変数項目(固定)取得/設定処理</summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
		public VariableItem Fix
		{
			set
			{
				// Comparison is by reference: assigning a different instance with equal contents
				// still raises Fix, and assigning the same instance raises nothing.
				if (object.ReferenceEquals(value, m_oFix) == false) {
					m_oFix = value;
					this.NotifyPropertyChanged("Fix");
				}
			}
			get
			{
				return m_oFix;
			}
		}

        /// <summary>変数項目取得/設定処理</summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
		public VariableItem Variable
		{
			set
			{
                if (object.ReferenceEquals(value, m_oVariable) == false) {
					m_oVariable = value;
					this.NotifyPropertyChanged("Variable");
				}
			}
			get
			{
				return m_oVariable;
			}
		}

        /// <summary>変数項目(文字)取得/設定処理</summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
		public VariableItem Character
		{
			set
			{
                if (object.ReferenceEquals(value, m_oCharacter) == false) {
					m_oCharacter = value;
					this.NotifyPropertyChanged("Character");
				}
			}
			get
			{
				return m_oCharacter;
			}
		}

        /// <summary>変数項目(置換元)取得/設定処理</summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
		public VariableItem OrgVariable
		{
			set
			{
                if (object.ReferenceEquals(value, m_oOrgVariable) == false) {
					m_oOrgVariable = value;
					this.NotifyPropertyChanged("OrgVariable");
				}
			}
			get
			{
				return m_oOrgVariable;
			}
		}

        /// <summary>データを取得する</summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
		[System.Xml.Serialization.XmlIgnore()]
		public string Data
		{
			get
			{
				string sData = null;

				// A ValueType not listed below leaves sData null.
				switch (ValueType) {
					case EnumJoinValueType.Fixed:
						if (Fix != null && Fix.FixSettings != null) {
							sData = Fix.FixSettings.FixedData.ToString();
						}
						break;
					case EnumJoinValueType.Variable:
						if (Variable != null) {
							sData = Variable.Name;
						}
						break;
					case EnumJoinValueType.Character:
						if (Character != null && Character.CharacterSettings != null) {
							// Each character type reads its own settings object. Ascii and Symbol
							// return their Char text and Code128 returns its Number as decimal
							// text. A missing sub-object, or any other character type, leaves the
							// result null.
							switch (Character.CharacterSettings.CharacterType) {
								case EnumCharacterType.Ascii:
									if (Character.CharacterSettings.CharacterAscii != null) {
										sData = Character.CharacterSettings.CharacterAscii.Char;
									}
									break;
								case EnumCharacterType.Code128:
									if (Character.CharacterSettings.CharacterCode128 != null) {
										sData = Character.CharacterSettings.CharacterCode128.Number.ToString();
									}
									break;
								case EnumCharacterType.Symbol:
									if (Character.CharacterSettings.CharacterSymbol != null) {
										sData = Character.CharacterSettings.CharacterSymbol.Char;
									}
									break;
							}
						}
						break;
				}

				return sData;
			}
		}

        /// <summary>文字数を取得する</summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
		[System.Xml.Serialization.XmlIgnore()]
		public int Length
		{
			get
			{
				int nLen = 0;

				// Dispatch is the same as in Data, but the length comes from the VariableItem
				// itself and not from its settings, so a Fixed item whose FixSettings is null
				// still reports Fix.Length.
				switch (ValueType) {
					case EnumJoinValueType.Fixed:
						if (Fix != null) {
							nLen = Fix.Length;
						}
						break;
					case EnumJoinValueType.Variable:
						if (Variable != null) {
							nLen = Variable.Length;
						}
						break;
					case EnumJoinValueType.Character:
						if (Character != null) {
							nLen = Character.Length;
						}
						break;
				}

				return nLen;
			}
		}

        /// <summary>オブジェクトを複製する</summary>
        /// <returns>複製したオブジェクト</returns>
        /// <remarks></remarks>
		public override object Clone()
		{
			// The new instance already has its own Fix item from the field initializer. Every slot
			// is overwritten below, with null where this instance holds null, so the copy mirrors
			// this instance's nulls exactly.
			EditJoinItem obj = new EditJoinItem();
			obj.ValueType = ValueType;

			if (Fix != null) {
				obj.Fix = Fix.Clone() as VariableItem;
			} else {
				obj.Fix = null;
			}

			if (Variable != null) {
				obj.Variable = Variable.Clone() as VariableItem;
			} else {
				obj.Variable = null;
			}

			if (Character != null) {
				obj.Character = Character.Clone() as VariableItem;
			} else {
				obj.Character = null;
			}

			if (OrgVariable != null) {
				obj.OrgVariable = OrgVariable.Clone() as VariableItem;
			} else {
				obj.OrgVariable = null;
			}

			return obj;
		}
	}
}
