/*
 * A serializable field-mapping item with property-change notifications. Of the properties declared
 * here, only ObjectID and FieldNumber lack XmlIgnore, so the rest are not written by
 * XmlSerializer. IsExtract is gated by CanExtract both when it is read and when it is written.
 */
using System;
using System.Xml.Serialization;
namespace TELRIVIA.MLV5.Common.Input.Data
{
    [Serializable]
    public class VariableFieldItem : MLDataBase
    {
        string m_sObjectID = string.Empty;
        /// <summary>
        /// IsRow defaults to true. Because it is XmlIgnore, it stays true after XML
        /// deserialization.
        /// </summary>
        bool m_bIsRow = true;
        string m_sInputItemName = string.Empty;        
        int m_nFieldNumber;
        bool m_bCanExtract;
        bool m_bIsExtract;
        #region Private Member
        int m_nInputOrder;
        #endregion Private Member
        #region Public Attributes
        [XmlIgnore]
        public int InputOrder
        {
            // InputOrder is the only property here whose setter raises no notification.
            get { return this.m_nInputOrder; }
            set
            {
                if (value != this.m_nInputOrder)
                {
                    this.m_nInputOrder = value;
                }
            }
        }
        public string ObjectID
        {
            get { return this.m_sObjectID; }
            set
            {
                if (value != this.m_sObjectID)
                {
                    this.m_sObjectID = value;
                    NotifyPropertyChanged("ObjectID");
                }
            }
        }
        [XmlIgnore]
        public bool IsRow
        {
            get { return this.m_bIsRow; }
            set
            {
                if (value != this.m_bIsRow)
                {
                    this.m_bIsRow = value;
                    NotifyPropertyChanged("IsRow");
                }
            }
        }
        [XmlIgnore]
        public string InputItemName
        {
            get { return this.m_sInputItemName; }
            set
            {
                if (value != this.m_sInputItemName)
                {
                    this.m_sInputItemName = value;
                    NotifyPropertyChanged("InputItemName");
                }
            }
        }       
        public int FieldNumber
        {
            get { return this.m_nFieldNumber; }
            set
            {
                if (value != this.m_nFieldNumber)
                {
                    this.m_nFieldNumber = value;
                    NotifyPropertyChanged("FieldNumber");
                }
            }
        }
        [XmlIgnore]
        public bool CanExtract
        {
            get { return this.m_bCanExtract; }
            set
            {
                if (value != this.m_bCanExtract)
                {
                    this.m_bCanExtract = value;
                    NotifyPropertyChanged("CanExtract");
                }
            }
        }
        [XmlIgnore]
        public bool IsExtract
        {
            // Reads false whenever CanExtract is false. The stored flag is kept, so turning
            // CanExtract back on restores the earlier IsExtract value.
            get { return this.CanExtract && this.m_bIsExtract; }
            set
            {
                if (value != this.m_bIsExtract)
                {
                    // When extraction is not allowed, the stored flag is forced to false without a
                    // notification.
                    if (this.CanExtract == true)
                    {
                        this.m_bIsExtract = value;
                        NotifyPropertyChanged("IsExtract");
                    }
                    else
                    {
                        this.m_bIsExtract = false;
                    }
                }
            }
        }
        #endregion Public Attributes
        public override object Clone()
        {
            // CanExtract is assigned before IsExtract, so the clone accepts the flag. Because the
            // gated getter is read, the clone's flag is false whenever the source's CanExtract is
            // false.
            VariableFieldItem oClone = new VariableFieldItem()
            {
                InputOrder = this.InputOrder,
                ObjectID = this.ObjectID,
                IsRow = this.IsRow,
                InputItemName = this.InputItemName,                
                FieldNumber = this.FieldNumber,
                CanExtract = this.CanExtract,
                IsExtract = this.IsExtract,
            };
            return oClone;
        }
    }
}
