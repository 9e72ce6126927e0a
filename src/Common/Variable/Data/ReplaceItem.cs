/*
 * Describes one replacement: the text before, the text after and an EnumReplaceDirection. Each
 * value is held in a field whose setter raises a change notification through NotifyPropertyChanged
 * only when it gets a different value. Clone makes a new instance carrying the same three values.
 */
using System;
using TELRIVIA.MLV5.Common.Variable;

namespace TELRIVIA.MLV5.Common.Variable.Data
{
    /// <summary>
    /// 置き換え情報
    /// </summary>
    [Serializable]
    public class ReplaceItem : MLDataBase
    {
        #region 内部変数
        private String m_sBeforeChar = String.Empty;
        private String m_sAfterChar = String.Empty;
        private EnumReplaceDirection m_eDirection = new EnumReplaceDirection();
        #endregion

        #region 公開プロパティ

        /// <summary>置き換え前</summary>
        public String BeforeChar
        {
            get
            {
                return this.m_sBeforeChar;
            }
            set
            {
                // String inequality compares contents, not references, so assigning an equal
                // string built elsewhere raises no notification. A null value differs from the
                // initial empty string, so it is stored and announced.
                if (value != this.m_sBeforeChar)
                {
                    this.m_sBeforeChar = value;
                    this.NotifyPropertyChanged("BeforeChar");
                }
            }
        }

        /// <summary>置き換え後</summary>
        public String AfterChar
        {
            get
            {
                return this.m_sAfterChar;
            }
            set
            {
                if (value != this.m_sAfterChar)
                {
                    this.m_sAfterChar = value;
                    this.NotifyPropertyChanged("AfterChar");
                }
            }
        }


        /// <summary>方向</summary>
        public EnumReplaceDirection Direction
        {
            set
            {
                if (value != this.m_eDirection)
                {
                    this.m_eDirection = value;
                    this.NotifyPropertyChanged("Direction");
                }
            }
            get
            {
                return this.m_eDirection;
            }
        }

        #endregion

        /// <summary>データのコピーを返す</summary>
        public override object Clone()
        {
            // Strings are immutable, so the clone can share the source's string references without
            // a later change to one reaching the other.
            ReplaceItem p_oDataClone = new ReplaceItem()
            {
                AfterChar = this.AfterChar,
                BeforeChar = this.BeforeChar,
                Direction = this.Direction
            };
            return p_oDataClone;
        }
        
    }
}
