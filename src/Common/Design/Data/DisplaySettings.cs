/*
 * Holds per-document display state: zoom percentage, the fit-to-screen flag, sheet rotation and
 * item display settings. Each setter raises a change notification when its value changes. Every
 * zoom change made through the ZoomRatio setter, ZoomUp or ZoomDown goes to SetZoomRatio, which
 * clamps to 50–500 and turns AdjustScreen off. ZoomScale and SheetAngle are derived, not
 * serialized, and CanZoomUp/CanZoomDown gate the step methods. Clone writes fields directly and
 * clones the item settings when present.
 */
using System;
using System.Xml.Serialization;
using TELRIVIA.MLV5.Common.App.Data;

namespace TELRIVIA.MLV5.Common.Design.Data
{
    /// <summary>
    /// 表示設定情報
    /// </summary>
    /// <remarks>
    /// </remarks>
    [Serializable]
    public class DisplaySettings : MLDataBase
    {
        #region メンバ変数

        /// <summary>
        /// Starts at 100%. Only Clone and SetZoomRatio write this field, and SetZoomRatio clamps
        /// the value to 50–500 first.
        /// </summary>
        private int m_nZoomRatio = Const.Zoom.Default;
        private bool m_bAdjustScreen = true;
        private EnumRotation m_eSheetRotation;
        private DisplayItemSettings m_oItemSettings = new DisplayItemSettings();

        #endregion

        #region パブリックプロパティ

        /// <summary>
        /// 拡大率
        /// 50～500%
        /// </summary>
        public int ZoomRatio
        {
            get
            {
                return m_nZoomRatio;
            }
            set
            {
                // The check uses the raw value, before clamping. With the ratio at 500, setting
                // 600 still passes, is clamped back to 500, clears AdjustScreen and raises
                // ZoomRatio again.
                if (value != m_nZoomRatio)
                {
                    SetZoomRatio(value, true);
                }
            }
        }

        /// <summary>
        /// 入力用拡大縮小値
        /// </summary>
        [XmlIgnore]
        public double ZoomScale
        {
            get
            {
                // Converts percent to a factor: 150 gives 1.5 and 50 gives 0.5.
                return m_nZoomRatio / 100.0;
            }
        }

        /// <summary>
        /// 表示倍率画面合わせ
        /// True時に操作部分へのスクロールはしない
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
                    NotifyPropertyChanged(PropertyName.AdjustScreen);
                }
            }
        }

        /// <summary>
        /// シート回転
        /// </summary>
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
                    NotifyPropertyChanged(PropertyName.SheetRotation);
                }
            }
        }

        /// <summary>
        /// シート回転角度
        /// </summary>
        [XmlIgnore]
        public double SheetAngle
        {
            // Derived from SheetRotation through Library.GetRotationAngle. It is not serialized,
            // and no change notification of its own is raised.
            get
            {
                // ラベルの回転角度を入れる
                return Library.GetRotationAngle(m_eSheetRotation);
            }
        }

        /// <summary>
        /// アイテム表示設定
        /// </summary>
        public DisplayItemSettings ItemSettings
        {
            get { return m_oItemSettings; }
            set
            {
                if (value != m_oItemSettings)
                {
                    m_oItemSettings = value;
                    NotifyPropertyChanged(PropertyName.ItemSettings);
                }
            }
        }

        /// <summary>
        /// 拡大機能(Up)が有効かどうか
        /// </summary>
        [XmlIgnore]
        public bool CanZoomUp
        {
            // Checked against the current ratio, so at 500 ZoomUp does nothing and returns false;
            // CanZoomDown mirrors this at 50.
            get { return this.ZoomRatio < Const.Zoom.Max; }
        }

        /// <summary>
        /// 拡大機能(Down)が有効かどうか
        /// </summary>
        [XmlIgnore]
        public bool CanZoomDown
        {
            get { return this.ZoomRatio > Const.Zoom.Min; }
        }

        #endregion


        #region パブリックメソッド

        /// <summary>
        /// オブジェクトのクローンを作る(DeepCopy)
        /// </summary>
        /// <returns>複製オブジェクト</returns>
        /// <remarks>
        /// </remarks>
        public override object Clone()
        {
            DisplaySettings oDS = new DisplaySettings();

            // Fields are assigned directly, so copying skips clamping and raises no ZoomRatio,
            // AdjustScreen or SheetRotation notifications.
            oDS.m_nZoomRatio = this.ZoomRatio;
            oDS.m_bAdjustScreen = this.AdjustScreen;
            oDS.m_eSheetRotation = this.SheetRotation;
            if (null != this.ItemSettings)
            {
                // The item settings get their own clone; a null source leaves the copy's
                // ItemSettings null.
                oDS.ItemSettings = this.ItemSettings.Clone() as DisplayItemSettings;
            }
            else
            {
                oDS.ItemSettings = null;
            }

            return oDS;
        }

        /// <summary>
        /// 拡大処理
        /// </summary>
        /// <returns>実行の有無</returns>
        public bool ZoomUp()
        {
            if (this.CanZoomUp == false)
            {
                return false;
            }

            // Steps up by 10 and caps at 500: from 495 the sum is 505, which is capped to 500.
            // Going through the ZoomRatio setter, this also turns AdjustScreen off.
            this.ZoomRatio = Math.Min(this.ZoomRatio + Const.Zoom.UpDownChange, Const.Zoom.Max);
            return true;
        }

        /// <summary>
        /// 縮小処理
        /// </summary>
        /// <returns>実行の有無</returns>
        public bool ZoomDown()
        {
            if (this.CanZoomDown == false)
            {
                return false;
            }

            // Steps down by 10 and floors at 50: from 55 the result 45 becomes 50.
            this.ZoomRatio = Math.Max(this.ZoomRatio - Const.Zoom.UpDownChange, Const.Zoom.Min);
            return true;
        }

        /// <summary>
        /// 拡大率設定
        /// </summary>
        /// <param name="nValue">拡大率の値</param>
        /// <param name="bClearAdjustScreen">「表示倍率画面合わせ」ボタンをOFFにしてよいかどうか</param>
        public void SetZoomRatio(int nValue, bool bClearAdjustScreen)
        {
            //適正範囲に限定
            if (Const.Zoom.Min > nValue)
            {
                // Out-of-range input is clamped, never rejected: 30 becomes 50 and 600 becomes
                // 500.
                nValue = Const.Zoom.Min;
            }
            else
                if (Const.Zoom.Max < nValue)
                {
                    nValue = Const.Zoom.Max;
                }

            // ZoomRatioのChangeによって「表示倍率画面合わせ」ボタンのOFFできるかを設定
            if (bClearAdjustScreen)
            {
                // Passing false leaves AdjustScreen unchanged. With true, the AdjustScreen setter
                // raises its notification only if the flag was on.
                this.AdjustScreen = false;
            }

            //拡大率を設定
            m_nZoomRatio = nValue;
            // Raised even when the clamped value equals the previous ratio.
            NotifyPropertyChanged(PropertyName.ZoomRatio);
        }

        #endregion


        #region プロパティ名

        /// <summary>
        /// プロパティ名
        /// </summary>
        public class PropertyName
        {
            /// <summary>
            /// Each string equals its property's name; renaming a property needs the matching
            /// constant changed too.
            /// </summary>
            public const string ZoomRatio = "ZoomRatio";
            public const string AdjustScreen = "AdjustScreen";
            public const string SheetRotation = "SheetRotation";
            public const string ItemSettings = "ItemSettings";
        }
        #endregion


        #region 定数

        /// <summary>
        /// 定数定義
        /// </summary>
        private class Const
        {
            /// <summary>拡大率</summary>
            public class Zoom
            {
                /// <summary>
                /// Min and Max bound every value SetZoomRatio stores; Default is the starting
                /// ratio.
                /// </summary>
                public const int Min = 50;
                public const int Default = 100;
                public const int Max = 500;
                /// <summary>拡大率アップダウン変化量</summary>
                public const int UpDownChange = 10;
            }
        }
        #endregion
    }
}
