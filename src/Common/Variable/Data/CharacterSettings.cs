/*
 * Holds one character input setting whose meaning depends on CharacterType. Ascii uses
 * CharacterAscii, Code128 uses CharacterCode128, and Symbol uses CharacterSymbol plus the raw
 * InputValues bytes when that symbol's IsInput is true. Each setter raises PropertyChanged only
 * when the new value differs by !=. Definition drops the data the chosen type does not use, and
 * GetLength counts the list that type uses. Clone copies all four holders whatever the type.
 */
using System;
using System.Windows;
using TELRIVIA.MLV5.Common.App.Data;
using TELRIVIA.MLV5.Common;

namespace TELRIVIA.MLV5.Common.Variable.Data
{
	/// <summary>
	/// 文字の共通データ。
	/// </summary>
	[Serializable]
	public class CharacterSettings : MLDataBase
	{
        /// <summary>
        /// 入力文字リスト(アスキーコード)。
        /// </summary>
        TELRIVIA.MLV5.Common.App.Data.CharacterAscii m_oCharacterAscii;

        /// <summary>
        /// 入力文字リスト(Code128)。
        /// </summary>
        TELRIVIA.MLV5.Common.App.Data.CharacterCode128 m_oCharacterCode128;

        /// <summary>
		/// 入力文字リスト(記号)。
		/// </summary>
        TELRIVIA.MLV5.Common.App.Data.CharacterSymbol m_oCharacterSymbol;
	
		/// <summary>
		/// 入力文字のタイプ。
		/// </summary>
		private EnumCharacterType m_eCharacterType;

        /// <summary>
        /// 文字の入力値。
        /// </summary>
        private byte[] m_oInputValues = null;

		/// <summary>
		/// 入力文字のタイプを取得または設定します。
		/// </summary>
		public EnumCharacterType CharacterType
		{
			get
			{
				return this.m_eCharacterType;
			}
			set
			{
				// Only a different value is stored and announced, so assigning the current type
				// raises nothing.
				if (value != this.m_eCharacterType)
				{
					this.m_eCharacterType = value;
					this.NotifyPropertyChanged("CharacterType");
				}
			}
		}

        /// <summary>
        /// 入力文字リスト(アスキーコード)。
        /// </summary>
        public TELRIVIA.MLV5.Common.App.Data.CharacterAscii CharacterAscii
		{
			get
			{
				return this.m_oCharacterAscii;
			}
			set
			{
                if (value != this.m_oCharacterAscii)
				{
                    this.m_oCharacterAscii = value;
					this.NotifyPropertyChanged("CharacterAscii");
				}
			}
		}

        /// <summary>
        /// 入力文字リスト(Code128)。
        /// </summary>
        public TELRIVIA.MLV5.Common.App.Data.CharacterCode128 CharacterCode128
        {
            get
            {
                return this.m_oCharacterCode128;
            }
            set
            {
                if (value != this.m_oCharacterCode128)
                {
                    this.m_oCharacterCode128 = value;
                    this.NotifyPropertyChanged("CharacterCode128");
                }
            }
        }

        /// <summary>
        /// 入力文字リスト(記号)。
        /// </summary>
        public TELRIVIA.MLV5.Common.App.Data.CharacterSymbol CharacterSymbol
        {
            get
            {
                return this.m_oCharacterSymbol;
            }
            set
            {
                if (value != this.m_oCharacterSymbol)
                {
                    this.m_oCharacterSymbol = value;
                    this.NotifyPropertyChanged("CharacterSymbol");
                }
            }
        }

        /// <summary>
        /// 文字の入力値。
        /// </summary>
        public byte[] InputValues
        {
            get
            {
                return this.m_oInputValues;
            }
            set
            {
                // Arrays compare by reference, so a new array with the same bytes still counts as
                // a change and raises InputValues.
                if (value != this.m_oInputValues)
                {
                    this.m_oInputValues = value;
                    this.NotifyPropertyChanged("InputValues");
                }
            }
        }
        
        /// <summary>
		/// 変数のコピーを取得します。
		/// </summary>
		/// <returns>変数のコピー。</returns>
		public override object Clone()
		{
			// Builds the copy through the public setters. The new object has no subscribers yet,
			// so the notifications they raise reach nobody.
			CharacterSettings newData = new CharacterSettings();
			newData.CharacterType = this.CharacterType;

            if (this.CharacterAscii != null)
			{
                // Each nested holder is copied with its own Clone, and as yields null if that
                // Clone returns another type.
                newData.CharacterAscii = this.CharacterAscii.Clone() as CharacterAscii;
            }
            else
            {
                newData.CharacterAscii = null;
            }



            if (this.CharacterCode128 != null)
			{
                newData.CharacterCode128 = this.CharacterCode128.Clone() as CharacterCode128;
            }
            else
            {
                newData.CharacterCode128 = null;
            }



            if (this.CharacterSymbol != null)
			{
                newData.CharacterSymbol = this.CharacterSymbol.Clone() as CharacterSymbol;
            }
            else
            {
                newData.CharacterSymbol = null;
            }

            if (this.InputValues != null)
            {
                // Array Clone gives a new byte array with the same contents, so the copy and the
                // original do not share one buffer.
                newData.InputValues = this.InputValues.Clone() as byte[];
            }
            else
            {
                newData.InputValues = null;
            }
            return newData;
		}

		/// <summary>
		/// 入力文字のタイプを確定した場合に、その他のデータをクリアします。
		/// </summary>
		public void Definition()
		{
			// Clears every holder the chosen type does not use; for example, with Code128 only
			// CharacterCode128 survives. A type not listed here clears nothing.
			switch ( this.CharacterType )
			{
				case EnumCharacterType.Ascii:
                    this.CharacterCode128 = null;
                    this.CharacterSymbol = null;
                    this.InputValues = null;
					break;
                case EnumCharacterType.Code128:
                    this.CharacterAscii = null;
                    this.CharacterSymbol = null;
                    this.InputValues = null;
					break;
                case EnumCharacterType.Symbol:
                    this.CharacterAscii = null;
                    this.CharacterCode128 = null;
                    // When CharacterSymbol is not set, the input bytes are not used and are cleared.
                    if ((this.CharacterSymbol == null) || !this.CharacterSymbol.IsInput)
                    {
                        this.InputValues = null;
                    }
					break;
                default:
					break;
			}
		}
		/// <summary>
		/// 文字数を取得します。
		/// </summary>
		/// <returns>文字数。</returns>
		public int GetLength()
		{
			// Returns the length of the list that matches the type, or 0 when that list or its
			// holder is null or the type is not listed. For Symbol, IsInput picks the source: true
			// counts InputValues, so 5 entered bytes give 5 whatever CharacterSymbol.Values holds;
			// false counts CharacterSymbol.Values.
			switch ( this.CharacterType )
			{
				case EnumCharacterType.Ascii:
                    if ((this.CharacterAscii != null) && (this.CharacterAscii.Values != null))
					{
                        return this.CharacterAscii.Values.Length;
					}
					break;
                case EnumCharacterType.Code128:
                    if ((this.CharacterCode128 != null) && (this.CharacterCode128.Values != null))
                    {
                        return this.CharacterCode128.Values.Length;
                    }
                    break;
                case EnumCharacterType.Symbol:
                    if (this.CharacterSymbol != null)
                    {
                        if (this.CharacterSymbol.IsInput)
                        {
                            if (this.InputValues != null)
                            {
                                return this.InputValues.Length;
                            }
                        }
                        else
                        {
                            if (this.CharacterSymbol.Values != null)
                            {
                                return this.CharacterSymbol.Values.Length;
                            }
                        }
                    }
					break;
                default:
					break;
			}
			// Reached by every case that found nothing to count.
			return 0;
		}
	}
}
