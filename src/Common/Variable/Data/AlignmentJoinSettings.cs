/*
 * Holds three change-notifying settings for joining with position alignment: an enabled flag, a
 * space-packing flag and an alignment choice. Each setter stores the value and calls
 * NotifyPropertyChanged with the property's name only when the new value differs from the stored
 * one, so assigning the same value raises nothing. Clone builds a new instance and fills it
 * through the public setters.
 */
using System;

namespace TELRIVIA.MLV5.Common.Variable.Data
{
    /// <summary>位置揃え結合設定(データクラス)</summary>
    /// <remarks></remarks>
	[Serializable]
    public class AlignmentJoinSettings : MLDataBase
	{
        /// <summary>有効</summary>
        /// <remarks></remarks>
        private bool m_bIsEnabled = false;

        /// <summary>スペースを詰める</summary>
        /// <remarks></remarks>
        private bool m_bIsSpacePack = false;

        /// <summary>位置揃え方法</summary>
        /// <remarks></remarks>
        private EnumJoinAlignment m_eAlignment = new EnumJoinAlignment();

        /// <summary>有効取得/設定処理</summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
		public bool IsEnabled
		{
			set
			{
				if (value != m_bIsEnabled) {
					m_bIsEnabled = value;
					this.NotifyPropertyChanged("IsEnabled");
				}
			}
			get
			{
				return m_bIsEnabled;
			}
		}

        /// <summary>スペースを詰める取得/設定処理</summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
		public bool IsSpacePack
		{
			set
			{
				if (value != m_bIsSpacePack) {
					m_bIsSpacePack = value;
					this.NotifyPropertyChanged("IsSpacePack");
				}
			}
			get
			{
				return m_bIsSpacePack;
			}
		}

        /// <summary>位置揃え方法取得/設定処理</summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
		public EnumJoinAlignment Alignment
		{
			set
			{
				if (value != m_eAlignment) {
					m_eAlignment = value;
					this.NotifyPropertyChanged("Alignment");
				}
			}
			get
			{
				return m_eAlignment;
			}
		}

        /// <summary>オブジェクトを複製する</summary>
        /// <returns>複製したオブジェクト</returns>
        /// <remarks></remarks>
		public override object Clone()
		{
			AlignmentJoinSettings obj = new AlignmentJoinSettings();

			// A new instance starts with both flags false, so copying a false flag raises no
			// notification; only values that differ make the copy's setters fire.
			obj.IsEnabled = IsEnabled;
			obj.IsSpacePack = IsSpacePack;
			obj.Alignment = Alignment;

			return obj;
		}
	}
}
