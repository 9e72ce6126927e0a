/*
 * Carries the remaining printing and output options as boolean flags plus one nested
 * FocusBehaviorAfterPrint object. Every setter compares the incoming value with its field and
 * calls NotifyPropertyChanged with the property name only on a change, so reassigning an equal
 * value is silent. Seven flags start as true, the other six start as false, and the nested object
 * starts as a new FocusBehaviorAfterPrint. Clone copies each flag and clones the nested object, so
 * the copy does not share it with the source.
 */
using System;

namespace TELRIVIA.MLV5.Common.Input.Data
{
    /// <summary>
    /// その他情報
    /// </summary>
    [Serializable()]
    public class OtherSettings : MLDataBase
    {
        /// <summary>
        /// 印刷ダイアログ
        /// </summary>
        private bool m_bIsPrintDialog = true;

        /// <summary>
        /// ファイルダイアログ
        /// </summary>
        private bool m_bIsFileDialog = true;

        /// <summary>
        /// 入力値の保存
        /// </summary>
        private bool m_bIsSaveMessage = true;

        /// <summary>
        /// 印刷履歴
        /// </summary>
        private bool m_bIsPrintHistory = true;

        /// <summary>
        /// 印刷履歴コール数
        /// </summary>
        private bool m_bIsPrintRecordCallKey = true;

        /// <summary>
        /// 連番の桁溢れ履歴
        /// </summary>
        private bool m_bIsSequenceHistory = true;

        /// <summary>
        /// フォーム上書
        /// </summary>
        private bool m_bIsFormOverlay = false;

        /// <summary>
        /// 印刷中コマンド生成
        /// </summary>
        private bool m_bIsPregeneratedCommands = false;

        /// <summary>
        /// 印字時にカット
        /// </summary>
        private bool m_bIsEjectionCut = false;

        /// <summary>
        /// グローバル連番の共有
        /// </summary>
        private bool m_bIsGlobalSequenceShare = false;

        /// <summary>
        /// ラスト帳票フィードカット
        /// </summary>
        private bool m_bIsLastLayoutEjectionCut = false;

        /// <summary>
        /// 帳票切り替え判定
        /// </summary>
        private bool m_bIsAutoLayoutJudge = false;

        /// <summary>
        /// 印刷後のフォーカス移動設定
        /// </summary>
        private FocusBehaviorAfterPrint m_oFocusBehaviorAfterPrint = new FocusBehaviorAfterPrint();

        /// <summary>
        /// 不正なビットマップデータ検出
        /// </summary>
        private bool m_bIsDetectBadBitmap = true;

        /// <summary>
        /// 印刷ダイアログを取得または設定する値
        /// </summary>
        public bool IsPrintDialog
        {
            get
            {
                // The field starts as true, so a fresh instance reports the print dialog as on
                // until it is set to false.
                return m_bIsPrintDialog;
            }
            set
            {
                if (value != m_bIsPrintDialog)
                {
                    m_bIsPrintDialog = value;
                    NotifyPropertyChanged("IsPrintDialog");
                }
            }
        }

        /// <summary>
        /// ファイルダイアログを取得または設定する値
        /// </summary>
        public bool IsFileDialog
        {
            get
            {
                // Starts as true, like IsPrintDialog.
                return m_bIsFileDialog;
            }
            set
            {
                if (value != m_bIsFileDialog)
                {
                    m_bIsFileDialog = value;
                    NotifyPropertyChanged("IsFileDialog");
                }
            }
        }

        /// <summary>
        /// 入力値の保存を取得または設定する値
        /// </summary>
        public bool IsSaveMessage
        {
            get
            {
                // Starts as true; setting false and then true again raises two notifications, one
                // for each change.
                return m_bIsSaveMessage;
            }
            set
            {
                if (value != m_bIsSaveMessage)
                {
                    m_bIsSaveMessage = value;
                    NotifyPropertyChanged("IsSaveMessage");
                }
            }
        }

        /// <summary>
        /// 印刷履歴を取得または設定する値
        /// </summary>
        public bool IsPrintHistory
        {
            get
            {
                // Starts as true.
                return m_bIsPrintHistory;
            }
            set
            {
                if (value != m_bIsPrintHistory)
                {
                    m_bIsPrintHistory = value;
                    NotifyPropertyChanged("IsPrintHistory");
                }
            }
        }

        /// <summary>
        /// 印刷履歴コール数を取得または設定する値
        /// </summary>
        public bool IsPrintRecordCallKey
        {
            get
            {
                // Starts as true.
                return m_bIsPrintRecordCallKey;
            }
            set
            {
                if (value != m_bIsPrintRecordCallKey)
                {
                    m_bIsPrintRecordCallKey = value;
                    NotifyPropertyChanged("IsPrintRecordCallKey");
                }
            }
        }

        /// <summary>
        /// 連番の桁溢れ履歴を取得または設定する値
        /// </summary>
        public bool IsSequenceHistory
        {
            get
            {
                // Starts as true; it is the last of the six consecutive flags that start on.
                return m_bIsSequenceHistory;
            }
            set
            {
                if (value != m_bIsSequenceHistory)
                {
                    m_bIsSequenceHistory = value;
                    NotifyPropertyChanged("IsSequenceHistory");
                }
            }
        }

        /// <summary>
        /// フォーム上書を取得または設定する値
        /// </summary>
        public bool IsFormOverlay
        {
            get
            {
                // Starts as false, like the five flags that follow it, down to IsAutoLayoutJudge.
                return m_bIsFormOverlay;
            }
            set
            {
                if (value != m_bIsFormOverlay)
                {
                    m_bIsFormOverlay = value;
                    NotifyPropertyChanged("IsFormOverlay");
                }
            }
        }

        /// <summary>
        /// 印刷中コマンド生成を取得または設定する値
        /// </summary>
        public bool IsPregeneratedCommands
        {
            get
            {
                // Starts as false, so the first assignment of true notifies and an assignment of
                // false does not.
                return m_bIsPregeneratedCommands;
            }
            set
            {
                if (value != m_bIsPregeneratedCommands)
                {
                    m_bIsPregeneratedCommands = value;
                    NotifyPropertyChanged("IsPregeneratedCommands");
                }
            }
        }

        /// <summary>
        /// 印字時カットを取得または設定する値
        /// </summary>
        public bool IsEjectionCut
        {
            get
            {
                // Starts as false.
                return m_bIsEjectionCut;
            }
            set
            {
                if (value != m_bIsEjectionCut)
                {
                    m_bIsEjectionCut = value;
                    NotifyPropertyChanged("IsEjectionCut");
                }
            }
        }

        /// <summary>
        /// グローバル連番の共有を取得または設定する値
        /// </summary>
        public bool IsGlobalSequenceShare
        {
            get
            {
                // Starts as false.
                return m_bIsGlobalSequenceShare;
            }
            set
            {
                if (value != m_bIsGlobalSequenceShare)
                {
                    m_bIsGlobalSequenceShare = value;
                    NotifyPropertyChanged("IsGlobalSequenceShare");
                }
            }
        }

        /// <summary>
        /// ラスト帳票フィードカットを取得または設定する値
        /// </summary>
        public bool IsLastLayoutEjectionCut
        {
            get
            {
                // Starts as false.
                return m_bIsLastLayoutEjectionCut;
            }
            set
            {
                if (value != m_bIsLastLayoutEjectionCut)
                {
                    m_bIsLastLayoutEjectionCut = value;
                    NotifyPropertyChanged("IsLastLayoutEjectionCut");
                }
            }
        }

        /// <summary>
        /// 帳票切り替え判定
        /// </summary>
        public bool IsAutoLayoutJudge
        {
            get
            {
                // Starts as false.
                return m_bIsAutoLayoutJudge;
            }
            set
            {
                if (value != m_bIsAutoLayoutJudge)
                {
                    m_bIsAutoLayoutJudge = value;
                    NotifyPropertyChanged("IsAutoLayoutJudge");
                }
            }
        }

        /// <summary>
        /// 印刷後のフォーカス移動設定の設定を取得または設定する値
        /// </summary>
        public FocusBehaviorAfterPrint FocusBehaviorAfterPrint
        {
            get
            {
                // Returns the held instance itself, so a caller that edits it changes this
                // object's nested settings directly.
                return m_oFocusBehaviorAfterPrint;
            }
            set
            {
                // Only replacing the held object notifies here. Changing TargetPosition or
                // TargetInputObjectID on the held object notifies through that object, not through
                // this property.
                if (value != m_oFocusBehaviorAfterPrint)
                {
                    m_oFocusBehaviorAfterPrint = value;
                    NotifyPropertyChanged("FocusBehaviorAfterPrint");
                }
            }
        }

        /// <summary>
        /// 不正なビットマップデータ検出
        /// </summary>
        public bool IsDetectBadBitmap
        {
            get
            {
                // Starts as true, unlike the six flags just before it.
                return m_bIsDetectBadBitmap;
            }
            set
            {
                if (value != m_bIsDetectBadBitmap)
                {
                    m_bIsDetectBadBitmap = value;
                    NotifyPropertyChanged("IsDetectBadBitmap");
                }
            }
        }

        /// <summary>
        /// オブジェクトの複製を作成します。
        /// </summary>
        /// <returns>複製したオブジェクト</returns>
        public override object Clone()
        {
            // The flags are copied through the setters of a fresh instance, so a notification
            // fires only where a copied flag differs from its field initializer; for example,
            // IsFormOverlay true notifies, while IsPrintDialog true does not. The nested object is
            // cloned, and the clone replaces the instance made by the field initializer.
            OtherSettings oItem = new OtherSettings()
            {
                IsAutoLayoutJudge = this.IsAutoLayoutJudge,
                IsEjectionCut = this.IsEjectionCut,
                IsFileDialog = this.IsFileDialog,
                IsFormOverlay = this.IsFormOverlay,
                IsPregeneratedCommands = this.IsPregeneratedCommands,
                IsGlobalSequenceShare = this.IsGlobalSequenceShare,
                IsLastLayoutEjectionCut = this.IsLastLayoutEjectionCut,
                IsPrintDialog = this.IsPrintDialog,
                IsPrintHistory = this.IsPrintHistory,
                IsPrintRecordCallKey = this.IsPrintRecordCallKey,
                IsSaveMessage = this.IsSaveMessage,
                IsSequenceHistory = this.IsSequenceHistory,
                FocusBehaviorAfterPrint = this.FocusBehaviorAfterPrint.Clone() as FocusBehaviorAfterPrint,
				IsDetectBadBitmap = this.IsDetectBadBitmap
            };
            return oItem;
        }
    }
}
