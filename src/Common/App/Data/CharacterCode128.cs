/*
 * Holds one row of a Code 128 character table: its number, what it stands for in code sets A, B
 * and C, a data text, and the character code as hexadecimal text. Every string starts empty, both
 * through the constructor and, because formatter deserialization skips constructors, through
 * OnDeserializing before the stored fields are restored. Setters ignore equal values and otherwise
 * raise a change notification.
 */
using System;
using System.Xml.Serialization;
using System.IO;

namespace TELRIVIA.MLV5.Common.App.Data
{
	[Serializable]
	public class CharacterCode128: MLDataBase
	{
        private string m_sNumber;
        private string m_sCodeA;
        private string m_sCodeB;
        private string m_sCodeC;
        private string m_sData;
		private string m_sHexCode;
		
		//数値
		public string Number
		{
			get { return this.m_sNumber; }
			set
			{
				if (value == this.m_sNumber) return;
				this.m_sNumber = value;
				this.NotifyPropertyChanged("Number");
			}
		}
		//CodeA
		public string CodeA
		{
			get { return this.m_sCodeA; }
			set
			{
				if (value == this.m_sCodeA) return;
				this.m_sCodeA = value;
				this.NotifyPropertyChanged("CodeA");
			}
		}
		//CodeB
        public string CodeB
        {
            get { return this.m_sCodeB; }
            set
            {
                if (value == this.m_sCodeB) return;
                this.m_sCodeB = value;
                this.NotifyPropertyChanged("CodeB");
            }
        }
		//CodeC
        public string CodeC
        {
            get { return this.m_sCodeC; }
            set
            {
                if (value == this.m_sCodeC) return;
                this.m_sCodeC = value;
                this.NotifyPropertyChanged("CodeC");
            }
        }
		//データ
        public string Data
        {
            get { return this.m_sData; }
            set
            {
                if (value == this.m_sData) return;
                this.m_sData = value;
                this.NotifyPropertyChanged("Data");
            }
        }
		//16進文字コード
		public string HexCode
		{
			get { return this.m_sHexCode; }
			set
			{
				if (value == this.m_sHexCode) return;
				this.m_sHexCode = value;
				this.NotifyPropertyChanged("HexCode");
			}
		}
		//16進文字コード
		public byte [] Values
		{
			// Computed from HexCode by LibString.ToBytesFromHexString on every read and never
			// stored, so it follows the current HexCode text.
			get { return TELRIVIA.MLV5.LibString.ToBytesFromHexString(this.m_sHexCode); }
		}


		[System.Runtime.Serialization.OnDeserializing]
		protected void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
		{
			Initialize();
		}

		protected void Initialize()
		{
			this.m_sNumber			= string.Empty;
			this.m_sCodeA			= string.Empty;
			this.m_sCodeB			= string.Empty;
			this.m_sCodeC			= string.Empty;
			this.m_sData			= string.Empty;
			this.m_sHexCode			= string.Empty;
		}

		public CharacterCode128()
		{
			Initialize();
		}

		/// <summary>
		/// Copies every property through the setters into a new instance; strings are immutable, so
		/// sharing them is enough.
		/// </summary>
		public override object Clone()
		{
			CharacterCode128 cloneData = new CharacterCode128()
			{
				Number = this.Number,
				CodeA = this.CodeA,
				CodeB = this.CodeB,
				CodeC = this.CodeC,
                Data = this.Data,
                HexCode = this.HexCode
			};
			//
			return cloneData;
		}

		/// <summary>
		/// Writes each property as a quoted label and a quoted value separated by a tab, one line
		/// per property.
		/// </summary>
		public void OutputParam(System.IO.StreamWriter stream)
		{
			stream.WriteLine("\"数値\"\t\"{0}\"", this.Number);
			stream.WriteLine("\"CODE A\"\t\"{0}\"", this.CodeA);
			stream.WriteLine("\"CODE B\"\t\"{0}\"", this.CodeB);
			stream.WriteLine("\"CODE C\"\t\"{0}\"", this.CodeC);
			stream.WriteLine("\"データ\"\t\"{0}\"", this.Data);
			stream.WriteLine("\"16進文字コード\"\t\"{0}\"", this.HexCode);
		}
	}
}
