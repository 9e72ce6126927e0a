/*
 * Holds header and tail output settings: whether each is output, its file name and its output
 * timing. Each setter stores a value and raises a change notification only when the value differs.
 * Clone copies the six values into a new instance through the same setters.
 */
using System;


namespace TELRIVIA.MLV5.Common.Input.Data
{
    /// <summary>
    /// ヘッダ・テール設定情報クラス
    /// </summary>
    [Serializable()]
    public class HeaderTailSettings : MLDataBase
    {
        #region 変数
        /// <summary>ヘッダ設定有無</summary>
        private bool m_bHasHeaderOutput = false;
        /// <summary>ヘッダファイル名</summary>
        private string m_sHeaderFileName = string.Empty;
        /// <summary>ヘッダ出力タイミング</summary>
        private EnumHeaderOutputTiming m_eHeaderOutputTiming = default(EnumHeaderOutputTiming);
        /// <summary>テール設定有無</summary>
        private bool m_bHasTailOutput = false;
        /// <summary>テールファイル名</summary>
        private string m_sTailFileName = string.Empty;
        /// <summary>テール出力タイミング</summary>
        private EnumTailOutputTiming m_eTailOutputTiming = default(EnumTailOutputTiming);
        #endregion

        #region 公開プロパティ

        /// <summary>
        /// ヘッダ設定有無を取得または設定する
        /// </summary>
        public bool HasHeaderOutput
        {
            set
            {
                // Skipping equal values keeps bindings from re-evaluating on assignments that
                // change nothing.
                if (value != this.m_bHasHeaderOutput)
                {
                    this.m_bHasHeaderOutput = value;
                    this.NotifyPropertyChanged("HasHeaderOutput");
                }
            }
            get
            {
                return this.m_bHasHeaderOutput;
            }
        }

        /// <summary>
        /// ヘッダファイル名を取得または設定する
        /// </summary>
        public string HeaderFileName
        {
            set
            {
                // String != compares content, so assigning an equal string raises no notification.
                if (value != this.m_sHeaderFileName)
                {
                    this.m_sHeaderFileName = value;
                    this.NotifyPropertyChanged("HeaderFileName");
                    // The BindHeaderFileName name is notified as well, so anything bound through
                    // that name reads the value again when the file name changes.
                    this.NotifyPropertyChanged("BindHeaderFileName");
                }
            }
            get
            {
                return this.m_sHeaderFileName;
            }
        }

        /// <summary>
        /// ヘッダ出力タイミングを取得または設定する
        /// </summary>
        public EnumHeaderOutputTiming HeaderOutputTiming
        {
            set
            {
                // Timings start at default(EnumHeaderOutputTiming) and
                // default(EnumTailOutputTiming), the value 0 of each enum.
                if (value != this.m_eHeaderOutputTiming)
                {
                    this.m_eHeaderOutputTiming = value;
                    this.NotifyPropertyChanged("HeaderOutputTiming");
                }
            }
            get
            {
                return this.m_eHeaderOutputTiming;
            }
        }

        /// <summary>
        /// テール設定有無を取得または設定する
        /// </summary>
        public bool HasTailOutput
        {
            set
            {
                if (value != this.m_bHasTailOutput)
                {
                    this.m_bHasTailOutput = value;
                    this.NotifyPropertyChanged("HasTailOutput");
                }
            }
            get
            {
                return this.m_bHasTailOutput;
            }
        }

        /// <summary>
        /// テールファイル名を取得または設定する
        /// </summary>
        public string TailFileName
        {
            set
            {
                if (value != this.m_sTailFileName)
                {
                    this.m_sTailFileName = value;
                    this.NotifyPropertyChanged("TailFileName");
                    // As for the header, the BindTailFileName name is notified along with
                    // TailFileName.
                    this.NotifyPropertyChanged("BindTailFileName");
                }
            }
            get
            {
                return this.m_sTailFileName;
            }
        }

        /// <summary>
        /// テール出力タイミングを取得または設定する
        /// </summary>
        public EnumTailOutputTiming TailOutputTiming
        {
            set
            {
                if (value != this.m_eTailOutputTiming)
                {
                    this.m_eTailOutputTiming = value;
                    this.NotifyPropertyChanged("TailOutputTiming");
                }
            }
            get
            {
                return this.m_eTailOutputTiming;
            }
        }
        #endregion

        #region 公開メソッド
        /// <summary>
        /// 新しく作成したインスタンスにインスタンスのプロパティを代入する。
        /// </summary>
        /// <returns>プロパティの値を持ったインスタンス</returns>
        public override object Clone()
        {
            // The new instance starts at the field defaults, so a setter below raises a
            // notification only when the source value differs, and nothing is subscribed to the
            // new object yet.
            HeaderTailSettings clone = new HeaderTailSettings();

            // A copy of the field values is complete: every field is a bool, a string or an enum,
            // so the clone shares no mutable state with the source.
            clone.HasHeaderOutput = this.HasHeaderOutput;
            clone.HasTailOutput = this.HasTailOutput;
            clone.HeaderFileName = this.HeaderFileName;
            clone.HeaderOutputTiming = this.HeaderOutputTiming;
            clone.TailFileName = this.TailFileName;
            clone.TailOutputTiming = this.TailOutputTiming;

            return clone;
        }
        #endregion
    }
}
