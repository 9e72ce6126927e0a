/*
 * Groups three character tables, ASCII, Code128 and symbol, into one settings object that raises
 * change notifications when a table reference is replaced. All three start as null from
 * Initialize, which both the constructor and the OnDeserializing hook call. Clone copies each
 * non-null table through that table's own Clone, and OutputParam hands the stream to each table in
 * turn: ASCII, then Code128, then symbol.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using TELRIVIA.MLV5.Common.App.Data;

namespace TELRIVIA.MLV5.Common.Design.Data
{
	/// <summary>文字情報クラス</summary>
	[Serializable]
	public class CharacterInfo : MLDataBase
	{
		#region フィールド

		private ArrayOfCharacterAscii		m_oCharacterAscii;			// Ascii情報配列
		private ArrayOfCharacterCode128		m_oCharacterCode128;		// Code128情報配列
		private ArrayOfCharacterSymbol		m_oCharacterSymbol;			// Symbol情報配列
		#endregion

		#region プロパティ

		/// <summary>Ascii情報配列</summary>
		public ArrayOfCharacterAscii CharacterAscii
		{
			get		{ return m_oCharacterAscii; }
			set		{
				// Only assigning a different table object can raise a notification; changes made
				// inside the current table are not seen by this setter.
				if (value != m_oCharacterAscii)
				{
					m_oCharacterAscii = value;
					NotifyPropertyChanged("CharacterAscii");
				}
			}
		}
		/// <summary>Code128情報配列</summary>
		public ArrayOfCharacterCode128 CharacterCode128
		{
			get		{ return m_oCharacterCode128; }
			set		{
				if (value != m_oCharacterCode128)
				{
					m_oCharacterCode128 = value;
					NotifyPropertyChanged("CharacterCode128");
				}
			}
		}
		/// <summary>Symbol情報配列</summary>
		public ArrayOfCharacterSymbol CharacterSymbol
		{
			get		{ return m_oCharacterSymbol; }
			set		{
				if (value != m_oCharacterSymbol)
				{
					m_oCharacterSymbol = value;
					NotifyPropertyChanged("CharacterSymbol");
				}
			}
		}
        #endregion

		#region コンストラクタ

		/// <summary>コンストラクタ</summary>
		public CharacterInfo()
		{
			Initialize();
		}
        #endregion

		#region メソッド

		/// <summary>デシリアライズ前に呼ばれる処理（Serializableを使用しない場合のデフォルト値設定処理）</summary>
		/// <param name="context">シリアライズデータの状態を格納する構造体</param>
		[System.Runtime.Serialization.OnDeserializing()]
		protected void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
		{
			// Resets all tables to null before the stream is read, so a stream lacking one leaves
			// it null, as in a new object.
			Initialize();
		}
		/// <summary>プロパティを初期化する</summary>
		protected void Initialize()
		{
			m_oCharacterAscii = null;
			m_oCharacterCode128 = null;
			m_oCharacterSymbol = null;
		}
		/// <summary>クローンを作る</summary>
		/// <returns>クローンオブジェクト</returns>
		public override object Clone()
		{
			CharacterInfo oClone = new CharacterInfo();

			// Each table is cloned through its own Clone; the as cast yields null if that Clone
			// returns another type, and a null source stays null.
			if (this.CharacterAscii != null)
			{
				oClone.CharacterAscii = this.CharacterAscii.Clone() as ArrayOfCharacterAscii;
			}
			else
			{
				oClone.CharacterAscii = null;
			}
			if (this.CharacterCode128 != null)
			{
				oClone.CharacterCode128 = this.CharacterCode128.Clone() as ArrayOfCharacterCode128;
			}
			else
			{
				oClone.CharacterCode128 = null;
			}
			if (this.CharacterSymbol != null)
			{
				oClone.CharacterSymbol = this.CharacterSymbol.Clone() as ArrayOfCharacterSymbol;
			}
			else
			{
				oClone.CharacterSymbol = null;
			}

		    return oClone;
		}
        /// <summary>文字情報の設定を指定のファイルに出力する（ラベル編集のみで使用）</summary>
		/// <param name="stream">出力ファイルストリーム</param>
		public void OutputParam(StreamWriter stream)
		{
		    //---【ASCII設定】---//
			CharacterAscii.OutputParam(stream);

			//---【Code128設定】---//
			CharacterCode128.OutputParam(stream);

			//---【Symbol設定】---//
			CharacterSymbol.OutputParam(stream);
		}
		#endregion

	}
}
