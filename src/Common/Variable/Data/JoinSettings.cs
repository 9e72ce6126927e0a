/*
 * Holds the options for joining a list of edit items: character removal, alignment, duplicate
 * checking, trailing-space removal, symbol-wizard use and barcode type. Every setter raises
 * NotifyPropertyChanged with the property's own name, and only when the incoming value differs
 * from the stored one, so reassigning the current value raises nothing. Clone builds a separate
 * instance, cloning each sub-settings object and the item list, and carries any null over as null.
 */
namespace TELRIVIA.MLV5.Common.Variable.Data
{
    using TELRIVIA.MLV5;
    using TELRIVIA.MLV5.Common.Printer;
    using System;
    using System.Xml.Serialization;

    [Serializable]
    public class JoinSettings : MLDataBase
    {
        /// <summary>
        /// Defaults: trailing spaces are kept, the symbol wizard is off, and the barcode type is
        /// JanEan13.
        /// </summary>
        bool m_bIsRemoveEndSpace = false;
        /// <summary>
        /// The sub-settings objects start out as new instances, so they are non-null unless a
        /// caller assigns null.
        /// </summary>
        RemoveCharacterSettings m_oRemoveCharacterSettings = new RemoveCharacterSettings();
        AlignmentJoinSettings m_oAlignmentJoinSettings = new AlignmentJoinSettings();
        CrossCheckSettings m_oCrossCheckSettings = new CrossCheckSettings();

        /// <summary>
        /// The XmlIgnore on Items only affects XmlSerializer. This field itself carries no
        /// NonSerialized mark.
        /// </summary>
        ArrayOfEditJoinItem m_oItems = new ArrayOfEditJoinItem();

        bool m_bIsSymbolWizard = false;
        EnumSymbolTypes m_eBarcodeType = EnumSymbolTypes.JanEan13;

        /// <summary>
        /// 제거 파라미터
        /// </summary>
        public RemoveCharacterSettings RemoveCharacterSettings
        {
            get { return m_oRemoveCharacterSettings; }
            set
            {
                // Same pattern as every setter in this class: store the value and notify only on a
                // change. The name passed must match the property name exactly for bindings to
                // update.
                if (value != m_oRemoveCharacterSettings)
                {
                    m_oRemoveCharacterSettings = value;
                    NotifyPropertyChanged("RemoveCharacterSettings");
                }
            }
        }

        /// <summary>
        /// 정렬 파라미터
        /// </summary>
        public AlignmentJoinSettings AlignmentJoinSettings
        {
            get { return m_oAlignmentJoinSettings; }
            set
            {
                if (value != m_oAlignmentJoinSettings)
                {
                    m_oAlignmentJoinSettings = value;
                    NotifyPropertyChanged("AlignmentJoinSettings");
                }
            }
        }

        /// <summary>
        /// 중복 검사 파라미터
        /// </summary>
        public CrossCheckSettings CrossCheckSettings
        {
            get { return m_oCrossCheckSettings; }
            set
            {
                if (value != m_oCrossCheckSettings)
                {
                    m_oCrossCheckSettings = value;
                    NotifyPropertyChanged("CrossCheckSettings");
                }
            }
        }

        /// <summary>
        /// 뒤 스페이스 삭제 옵션 사용 여부
        /// </summary>
        public bool IsRemoveEndSpace
        {
            get { return m_bIsRemoveEndSpace; }
            set
            {
                if (value != m_bIsRemoveEndSpace)
                {
                    m_bIsRemoveEndSpace = value;
                    NotifyPropertyChanged("IsRemoveEndSpace");
                }
            }
        }

        /// <summary>
        /// 결합할 파라미터들 리스트
        /// ISerializable 로 인한 파라미터 일련화 문제로 인하여 XmlIgnore로 했음.
        /// </summary>
        [XmlIgnore]
        public ArrayOfEditJoinItem Items
        {
            get { return m_oItems; }
            set
            {
                // Replacing the whole list raises "Items". Adding to or removing from the existing
                // list goes through the list itself and does not pass through this setter.
                if (value != m_oItems)
                {
                    m_oItems = value;
                    NotifyPropertyChanged("Items");
                }
            }
        }

        /// <summary>
        /// 심볼마법사를 사용할 것인지
        /// </summary>
        public bool IsSymbolWizard
        {
            get { return m_bIsSymbolWizard; }
            set
            {
                if (value != m_bIsSymbolWizard)
                {
                    m_bIsSymbolWizard = value;
                    NotifyPropertyChanged("IsSymbolWizard");
                }
            }
        }

        /// <summary>
        /// 바코드 형식
        /// </summary>
        public EnumSymbolTypes BarcodeType
        {
            get { return m_eBarcodeType; }
            set
            {
                if(value != m_eBarcodeType)
                {
                    m_eBarcodeType = value;
                    NotifyPropertyChanged("BarcodeType");
                }
            }
        }

        /// <summary>
        /// The scalar values are copied through the setters, so the new object raises notifications
        /// for each value that differs from its defaults. The new instance starts with default
        /// sub-settings objects. The else branches below overwrite them with null, so that a null
        /// in the source stays null in the copy rather than becoming a default object.
        /// </summary>
        public override object Clone()
        {
            JoinSettings oJoinSettings = new JoinSettings();
            oJoinSettings.IsSymbolWizard = this.IsSymbolWizard;
            oJoinSettings.BarcodeType = this.BarcodeType;
            oJoinSettings.IsRemoveEndSpace = this.IsRemoveEndSpace;

            //Remove
            if (this.RemoveCharacterSettings != null)
            {
                oJoinSettings.RemoveCharacterSettings = this.RemoveCharacterSettings.Clone() as RemoveCharacterSettings;
            }
            else
            {
                oJoinSettings.RemoveCharacterSettings = null;
            }

            //Alignment
            if (this.AlignmentJoinSettings != null)
            {
                oJoinSettings.AlignmentJoinSettings = this.AlignmentJoinSettings.Clone() as AlignmentJoinSettings;
            }
            else
            {
                oJoinSettings.AlignmentJoinSettings = null;
            }

            //CrossCheck
            if (this.CrossCheckSettings != null)
            {
                oJoinSettings.CrossCheckSettings = this.CrossCheckSettings.Clone() as CrossCheckSettings;
            }
            else
            {
                oJoinSettings.CrossCheckSettings = null;
            }

            if (this.Items != null)
            {
                // The item list is cloned through ArrayOfEditJoinItem.Clone, so the copy does not
                // share the list instance with the source.
                oJoinSettings.Items = this.Items.Clone() as ArrayOfEditJoinItem;
            }
            else
            {
                oJoinSettings.Items = null;
            }

            return oJoinSettings;
        }
    }
}
