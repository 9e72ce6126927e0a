/*
 * Stores preview display options, each raising a change notification only when the value differs.
 * These are a zoom percentage (default 100), whether margins adjust automatically (default true)
 * and the sheet rotation (the enum's zero value by default). Clone copies the three values into a
 * new instance.
 */
namespace TELRIVIA.MLV5.Common.Input.Data
{
	/// <summary>
	/// プレビュー設定情報クラス
	/// </summary>
	[System.Serializable]
	public class PreviewSettings : MLDataBase
	{
		#region フィールド
		/// <summary>
		/// ズーム倍率
		/// </summary>
		private int m_nZoomRatio = 100;

		/// <summary>
		/// 自動調整か
		/// </summary>
		private bool m_bAdjustScreen = true;

		/// <summary>
		/// プレビュー回転
		/// </summary>
		private EnumRotation m_eSheetRotation;
		#endregion // フィールド

		#region プロパティ
		/// <summary>
		/// エディタの表示倍率を取得または設定する
		/// </summary>
		public int ZoomRatio
		{
			get
			{
				return m_nZoomRatio;
			}
			set
			{
				// No bounds are enforced, so a zero or negative zoom is stored as given.
				if (value != m_nZoomRatio)
				{
					m_nZoomRatio = value;
					NotifyPropertyChanged("ZoomRatio");
				}
			}
		}

		/// <summary>
		/// エディタ余白自動調整を取得または設定する
		/// </summary>
		public bool AdjustScreen
		{
			get
			{
				return m_bAdjustScreen;
			}
			set
			{
				if (value != m_bAdjustScreen)
				{
					m_bAdjustScreen = value;
					NotifyPropertyChanged("AdjustScreen");
				}
			}
		}

		/// <summary>
		/// プレビュー回転を取得または設定する
		/// </summary>
		/// <remarks>
		/// 使い方
		/// 1)メニューから設定を保存した場合
		/// 2)オートプレビュー設定の保存
		/// </remarks>
		public EnumRotation SheetRotation
		{
			get
			{
				return m_eSheetRotation;
			}
			set
			{
				if (value != m_eSheetRotation)
				{
					m_eSheetRotation = value;
					NotifyPropertyChanged("SheetRotation");
				}
			}
		}
		#endregion // プロパティ

		#region メソッド
		/// <summary>
		/// IClonable.Clone()インターフェースの実装
		/// </summary>
		/// <returns>IClonableを実装した本クラスのオブジェクト</returns>
		public override object Clone()
		{
			// フィールドのクローンを作成する
			PreviewSettings settings = new PreviewSettings
			{
				ZoomRatio = ZoomRatio,
				AdjustScreen = AdjustScreen,
				SheetRotation = SheetRotation
			};
			// All three fields are value types, so this shallow copy is fully independent of the
			// source.
			return settings;
		}
		#endregion // メソッド
	}
}
