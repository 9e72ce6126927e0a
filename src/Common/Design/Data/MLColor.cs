/*
 * Stores a colour as four separate alpha, red, green and blue bytes so it can be serialized and
 * raise change notifications. It can be built from a WPF Color and turned back into one with
 * GetColor. Each setter raises PropertyChanged only when the value really changes.
 */
using System;

using System.Windows.Media;

namespace TELRIVIA.MLV5.Common.Design.Data
{
    #region MLColor

    /// <summary>
    /// [まとめ]
    /// ・色情報保持クラス
    /// ・外部設定ファイルで設定できない場合はInitialize()で初期設定する
    /// </remarks>
    [Serializable]
    public class MLColor : MLDataBase
    {
        #region フィールド

        /// <summary>
        /// With no initializers, every channel starts at 0, so a parameterless instance is
        /// A=0,R=0,G=0,B=0, which is fully transparent black.
        /// </summary>
        private byte m_nA;
        private byte m_nR;
        private byte m_nG;
        private byte m_nB;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// 空のデータを作成します。
        /// </summary>
        public MLColor()
        { }

        /// <summary>
        /// Color構造体からMLColorのインスタンスを作成します。
        /// </summary>
        /// <param name="oColor">データの内容</param>
        public MLColor(Color oColor)
        {
            // Writes the fields directly, so building from a Color raises no PropertyChanged
            // notifications.
            this.m_nA = oColor.A;
            this.m_nR = oColor.R;
            this.m_nG = oColor.G;
            this.m_nB = oColor.B;
        }

        #endregion

        #region プロパティ

        /// <summary>α値</summary>
        public byte A
        {
            get
            {
                return this.m_nA;
            }
            set
            {
                // The equality check skips both the store and the notification when the same value
                // is assigned again.
                if (value != this.m_nA)
                {
                    this.m_nA = value;
                    this.NotifyPropertyChanged("A");
                }
            }
        }

        /// <summary>R値</summary>
        public byte R
        {
            get
            {
                return this.m_nR;
            }
            set
            {
                if (value != this.m_nR)
                {
                    this.m_nR = value;
                    this.NotifyPropertyChanged("R");
                }
            }
        }

        /// <summary>G値</summary>
        public byte G
        {
            get
            {
                return this.m_nG;
            }
            set
            {
                if (value != this.m_nG)
                {
                    this.m_nG = value;
                    this.NotifyPropertyChanged("G");
                }
            }
        }

        /// <summary>B値</summary>
        public byte B
        {
            get
            {
                return this.m_nB;
            }
            set
            {
                if (value != this.m_nB)
                {
                    this.m_nB = value;
                    this.NotifyPropertyChanged("B");
                }
            }
        }

        #endregion

        #region Clone

        /// <summary>
        /// オブジェクトのコピー
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // The copy starts at all zeros and is filled through the setters, so the new instance
            // raises a notification for each channel that is not 0.
            MLColor oData = new MLColor();
            oData.A = this.A;
            oData.R = this.R;
            oData.G = this.G;
            oData.B = this.B;
            return oData;
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 色情報を取得します。
        /// </summary>
        public Color GetColor()
        {
            // FromArgb takes alpha first; for example A=255,R=255,G=0,B=0 gives opaque red.
            return Color.FromArgb(this.A, this.R, this.G, this.B);
        }

        #endregion
        
    }
    #endregion
}
