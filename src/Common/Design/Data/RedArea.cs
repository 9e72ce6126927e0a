/*
 * Design object for a cut-line area whose size comes from one Height value plus a width held by
 * the base class. Every size setter is routed through FitToAreaShapeSize, which stores the width
 * in the base and the height in Height. Height's setter then copies the value into
 * base.AreaShapeHeight, so the two heights stay in step. The object has no data string and reports
 * it can be laid over others only in Print mode.
 */
using System;
using TELRIVIA.MLV5.Common.App.Data;
using TELRIVIA.MLV5.Common.Printer;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Design.Data
{
	/// <summary>切取り線情報クラス</summary>
	[Serializable]
	public class RedArea : DesignObject
	{
		#region フィールド

		private int m_nHeight;
		private EnumHeadBlock m_eHeadBlock;

		#endregion

		#region コンストラクタ

		/// <summary>コンストラクタ</summary>
		public RedArea()
			: base(EnumObjectType.RedArea)
		{
		}
		#endregion

		#region プロパティ

		/// <summary>配置移動可能か？(印刷領域しか使用できない)</summary>
		[XmlIgnore]
		public override bool CanEditPos
		{
			get { return true; }
		}
		/// <summary>オブジェクトデータ部</summary>
		[XmlIgnore]
		public override string DataString
		{
			get { return String.Empty; }
		}
		#region 切取り線独自データ

		/// <summary>高さ</summary>
		public int Height
		{
			get { return m_nHeight; }
			set
			{
				if (value != m_nHeight)
				{
					m_nHeight = value;
					NotifyPropertyChanged("Height");
					// Pushes the new height into the base shape rectangle; this runs only on a
					// real change, so setting the same height leaves the base value as it is.
					UpdateAreaShapeRect();
				}
			}
		}
		/// <summary>印字方向</summary>
		public EnumHeadBlock HeadBlock
		{
			get { return m_eHeadBlock; }
			set
			{
				if (value != m_eHeadBlock)
				{
					m_eHeadBlock = value;
					NotifyPropertyChanged("HeadBlock");
				}
			}
		}
		#endregion

		/// <summary>コンパクト入力設定が可能か？</summary>
		[XmlIgnore]
		public override bool CanCompactSetting
		{
			get { return false; }
		}
		/// <summary>基本入力設定が可能か？</summary>
		[XmlIgnore]
		public override bool CanBasicSetting
		{
			get { return false; }
		}
		/// <summary>AreaShape幅</summary>
		[XmlIgnore]
		public override int AreaShapeWidth
		{
			get { return base.AreaShapeWidth; }
			set
			{
				// サイズの更新はFitToAreaShapeSizeのみで行える様にしておく
				FitToAreaShapeSize(value, AreaShapeHeight);
			}
		}
		/// <summary>AreaShape高さ</summary>
		[XmlIgnore]
		public override int AreaShapeHeight
		{
			get { return base.AreaShapeHeight; }
			set
			{
				// サイズの更新はFitToAreaShapeSizeのみで行える様にしておく
				FitToAreaShapeSize(AreaShapeWidth, value);
			}
		}
		/// <summary>AreaShapeサイズ</summary>
		[XmlIgnore]
		public override IntSize AreaShapeSize
		{
			get { return base.AreaShapeSize; }
			set
			{
				// サイズの更新はFitToAreaShapeSizeのみで行える様にしておく
				FitToAreaShapeSize(value.Width, value.Height);
			}
		}
		/// <summary>AreaShape矩形</summary>
		[XmlIgnore]
		public override IntRect AreaShapeRect
		{
			get { return base.AreaShapeRect; }
			// Location is set before the size so that one assignment updates both position and
			// size; the size still goes through FitToAreaShapeSize.
			set
			{
				// 座標とサイズの更新を必ず一緒に行う様にしておく
				Location = value.Location;
				// サイズの更新はFitToAreaShapeSizeのみで行える様にしておく
				FitToAreaShapeSize(value.Width, value.Height);
			}
		}
		/// <summary>配置可能か</summary>
		[XmlIgnore]
		public override bool CanFormOverLay
		{
			// Returns true only when PrintMode is Print; any other print mode refuses overlaying.
			get
			{
				// 切取り線以外に重ねて配置できない
				if (PrintMode != EnumPrintMode.Print)
				{
					return false;
				}
				return true;
			}
		}
		#endregion

		#region メソッド

		/// <summary>クローンを作成する</summary>
		/// <returns>クローンオブジェクト</returns>
		public override object Clone()
		{
			// The cast throws if base.Clone returns another type; Height and HeadBlock are copied
			// through setters, and the Height setter also writes the clone's base height when it
			// changes.
			RedArea oInfo = (RedArea)base.Clone();
			oInfo.Height = Height;
			oInfo.HeadBlock = HeadBlock;
			return oInfo;
		}
		/// <summary>ドット濃度変更</summary>
		/// <param name="nOldDpm">変更前ドット濃度</param>
		/// <param name="nNewDpm">変更後ドット濃度</param>
		/// <param name="oNewPrinterInfo">変更後のプリンタ情報</param>
		/// <param name="oDeviceType">デバイスタイプ</param>
		public override void ExchangeDpm(double nOldDpm, double nNewDpm, PrinterInfo oNewPrinterInfo, EnumDeviceType oDeviceType)
		{
			base.ExchangeDpm(nOldDpm, nNewDpm, oNewPrinterInfo, oDeviceType);

			// Runs after the base conversion and goes through the Height setter, so the rescaled
			// value also reaches base.AreaShapeHeight.
			Height = Library.ExchangeDpm(Height, nOldDpm, nNewDpm);
		}
		/// <summary>Heightを更新後の矩形に反映させる</summary>
		private void UpdateAreaShapeRect()
		{
			base.AreaShapeHeight = Height;
		}
		/// <summary>指定の矩形サイズを算出式に従い補正し矩形を更新する</summary>
		/// <param name="nNewWidth">変更後の幅</param>
		/// <param name="nNewHeight">変更後の高さ</param>
		private void FitToAreaShapeSize(int nNewWidth, int nNewHeight)
		{
			// Width goes straight to the base, while height goes through Height so its
			// notification and base update happen; with an unchanged height only the width moves.
			base.AreaShapeWidth = nNewWidth;
			Height = nNewHeight;
		}
		#endregion

		#region クラス

		/// <summary>定数</summary>
		public class Const
		{
			/// <summary>高さ</summary>
			public struct Height
			{
				/// <summary>初期値</summary>
				internal const int Default = 1;
				/// <summary>最低値</summary>
				public const int Min = 1;
			}
			/// <summary>印刷方向</summary>
			internal struct HeadBlock
			{
				/// <summary>初期値</summary>
				internal const EnumHeadBlock Default = EnumHeadBlock.BothSides;
			}
		}
		#endregion
	}
}
