/*
 * Keeps the settings common to the QR model variants, error correction level and cell size, on top
 * of the input mode and data encoding that it inherits. Both property setters raise a change
 * notification only when the new value differs from the stored one. Clone builds an instance of
 * the runtime type and copies every field directly, so subclasses can call it and then add their
 * own fields.
 */
using System;



namespace TELRIVIA.MLV5.Common.Design.Data.Base
{
    /// <summary>
    /// Marked serializable so that settings objects can be serialized together with the design data
    /// that holds them.
    /// </summary>
    [Serializable]
    public class BaseQRModelSettings : BaseQRSettings
    {
        /// <summary>
        /// エラー訂正レベル
        /// </summary>
        private EnumErrorCorrectionLevel m_eErrorCorrectionLevel;

        /// <summary>
        /// セルサイズ
        /// </summary>
        private int m_nCellSize;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BaseQRModelSettings()
        {
            // The parameterless constructor starts at the lowest error correction level and a cell
            // size of 1, which is the constant Min.
            m_eErrorCorrectionLevel = Const.ErrorCorrectionLevel.Default;
            m_nCellSize = Const.CellSize.Default;
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="nDensity"></param>
        public BaseQRModelSettings(Int32 nDensity)
        {
            m_eErrorCorrectionLevel = Const.ErrorCorrectionLevel.Default;
            // Density picks the cell size: 8 or 12 gives a cell size of 2, and 24 gives 4.
            if (nDensity == 8 || nDensity == 12)
            {
                m_nCellSize = 2;
            }
            else if (nDensity == 24)
            {
                m_nCellSize = 4;
            }
        }

        #region プロパティ

        /// <summary>
        /// エラー訂正レベル
        /// </summary>
        public EnumErrorCorrectionLevel ErrorCorrectionLevel
        {
            get { return m_eErrorCorrectionLevel; }
            set
            {
                // Assigning the value already stored raises no PropertyChanged, so listeners are
                // not redrawn for nothing.
                if (value != m_eErrorCorrectionLevel)
                {
                    m_eErrorCorrectionLevel = value;
                    NotifyPropertyChanged("ErrorCorrectionLevel");
                }
            }
        }

        /// <summary>
        /// セルサイズ
        /// </summary>
        public Int32 CellSize
        {
            get { return m_nCellSize; }
            set
            {
                if (value != m_nCellSize)
                {
                    m_nCellSize = value;
                    NotifyPropertyChanged("CellSize");
                }
            }
        }

        #endregion

        /// <summary>
        /// 属性の複製
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Activator.CreateInstance(GetType()) needs a parameterless constructor on the runtime
            // type, and it gives a subclass instance, so a subclass Clone can cast the result to
            // its own type.
            BaseQRModelSettings oSettings = Activator.CreateInstance(GetType()) as BaseQRModelSettings;
            // Fields are written directly rather than through the setters, so the new copy raises
            // no PropertyChanged while it is filled.
            oSettings.m_eErrorCorrectionLevel = this.ErrorCorrectionLevel;
            oSettings.m_nCellSize = this.CellSize;
            // Input mode and data encoding are inherited fields, and they are copied here so that
            // every subclass clone carries them.
            oSettings.m_eInputMode = this.InputMode;
            oSettings.m_eDataEncoding = this.DataEncoding;
            return oSettings;
        }

        #region 定数

        public class Const
        {
            /// <summary>
            /// Min and Max are public for range checks elsewhere, while Default stays internal and
            /// is only used by the constructor.
            /// </summary>
            public struct CellSize
            {
                public const Int32 Min = 1;
                public const Int32 Max = 99;
                internal const Int32 Default = 1;
            }
            internal struct ErrorCorrectionLevel
            {
                internal const EnumErrorCorrectionLevel Default = EnumErrorCorrectionLevel.L_7;
            }
        }
        #endregion
    }
}
