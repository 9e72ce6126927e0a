/*
 * Holds rounding settings: a length, a reverse flag, an exponent position and a rounding type,
 * each with a setter that notifies only on a real change, plus a Clone.
 */
using TELRIVIA.MLV5.Common.InputSetting;

namespace TELRIVIA.MLV5.Common.Input.Data
{
	/// <summary>
	/// 丸め設定
	/// </summary>
	[System.Serializable()]
	public class PriceRoundSettings : MLDataBase
	{
		#region メンバ変数
		/// <summary>
		/// 整数部
		/// 自然数（1以上）
		/// </summary>
		private int m_nLength = 1;
		/// <summary>
		/// 指数部の逆配置
		/// </summary>
		private bool m_bIsReverse;
		/// <summary>
		/// 指数部の配置
		/// </summary>
		private EnumInputExponentPos m_eInputExponentPos;
		/// <summary>
		/// 丸め設定
		/// </summary>
		private EnumInputRoundType m_eInputRoundType;
		#endregion

		#region プロパティ
		/// <summary>
		/// 整数部
        /// 自然数（1以上）
		/// </summary>
		public int Length
		{
			get { return m_nLength; }
			set
			{
				// The documented lower bound of 1 is not checked here; any int is stored.
				if (value != m_nLength)
				{
					m_nLength = value;
					this.NotifyPropertyChanged("Length");
				}
			}
		}
		/// <summary>
		/// 指数部の逆配置
		/// </summary>
		public bool IsReverse
		{
			get { return m_bIsReverse; }
			set
			{
				if (value != m_bIsReverse)
				{
					m_bIsReverse = value;
					this.NotifyPropertyChanged("IsReverse");
				}
			}
		}
		/// <summary>
		/// 指数部の配置
		/// </summary>
		public EnumInputExponentPos InputExponentPos
		{
			get { return m_eInputExponentPos; }
			set
			{
				if (value != m_eInputExponentPos)
				{
					m_eInputExponentPos = value;
					this.NotifyPropertyChanged("InputExponentPos");
				}
			}
		}
		/// <summary>
		/// 丸め設定
		/// </summary>
		public EnumInputRoundType InputRoundType
		{
			get { return m_eInputRoundType; }
			set
			{
				if (value != m_eInputRoundType)
				{
					m_eInputRoundType = value;
					this.NotifyPropertyChanged("InputRoundType");
				}
			}
		}
		#endregion

		#region メソッド
		public override object Clone()
		{
            // A new instance starts with Length 1 and the enum defaults, and the copy goes through
            // the setters, so it notifies only for values that differ from those defaults.
            PriceRoundSettings obj = new PriceRoundSettings();
            obj.Length = this.Length;
            obj.IsReverse = this.IsReverse;
            obj.InputExponentPos = this.InputExponentPos;
            obj.InputRoundType = this.InputRoundType;
			return obj;
		}
		#endregion
	}
}
