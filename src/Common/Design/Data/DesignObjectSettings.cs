/*
 * Keeps a label design's drawable objects and its groups as two collections that raise change
 * notifications and are written by XmlSerializer. Both collections start out empty, not null.
 * Clone builds a new instance and replaces each collection with a clone of the source's
 * collection, or with null when the source's collection is null.
 */
using System;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Design.Data
{
    /// <summary>
    /// Graphicオブジェクト設定情報
    /// </summary>
    [Serializable]
    public class DesignObjectSettings : MLDataBase
    {
        /// <summary>
        /// Objectedデザイン情報
        /// </summary>
        [XmlArrayItem(Namespace = "TELRIVIA.MLV5.Common.Design.Data", Type = typeof(Line))]
        [XmlArrayItem(Namespace = "TELRIVIA.MLV5.Common.Design.Data", Type = typeof(Command))]
        [XmlArrayItem(Namespace = "TELRIVIA.MLV5.Common.Design.Data", Type = typeof(Table))]
        [XmlArrayItem(Namespace = "TELRIVIA.MLV5.Common.Design.Data", Type = typeof(Text))]
        [XmlArrayItem(Namespace = "TELRIVIA.MLV5.Common.Design.Data", Type = typeof(AutoShape))]
        [XmlArrayItem(Namespace = "TELRIVIA.MLV5.Common.Design.Data", Type = typeof(TwoDimensionCode))]
        [XmlArrayItem(Namespace = "TELRIVIA.MLV5.Common.Design.Data", Type = typeof(CompositeSymbol))]
        [XmlArrayItem(Namespace = "TELRIVIA.MLV5.Common.Design.Data", Type = typeof(Graphic))]
        [XmlArrayItem(Namespace = "TELRIVIA.MLV5.Common.Design.Data", Type = typeof(Rectangle))]
        [XmlArrayItem(Namespace = "TELRIVIA.MLV5.Common.Design.Data", Type = typeof(Triangle))]
        [XmlArrayItem(Namespace = "TELRIVIA.MLV5.Common.Design.Data", Type = typeof(Circle))]
        [XmlArrayItem(Namespace = "TELRIVIA.MLV5.Common.Design.Data", Type = typeof(Rfid))]
        [XmlArrayItem(Namespace = "TELRIVIA.MLV5.Common.Design.Data", Type = typeof(Barcode))] 
        [XmlArrayItem(Namespace = "TELRIVIA.MLV5.Common.Design.Data", Type = typeof(Reverse))]
        [XmlArrayItem(Namespace = "TELRIVIA.MLV5.Common.Design.Data", Type = typeof(RedArea))]
        public ArrayOfDesignObject DesignObjects
        {
            get { return m_oDesignObjects; }

            set
            {
                // When the same collection is assigned again, the change is ignored and no
                // PropertyChanged is raised. Changes to the items inside the collection also raise
                // nothing here.
                if (value != m_oDesignObjects)
                {
                    m_oDesignObjects = value;
                    this.NotifyPropertyChanged("DesignObjects");
                }
            }
        }
        /// <summary>
        /// Each DesignGroupItem is written as a "Group" element, not under its type name.
        /// </summary>
        [XmlArrayItem(Namespace = "TELRIVIA.MLV5.Common.Design.Data", Type = typeof(DesignGroupItem), ElementName = "Group")]
        public ArrayOfDesignGroup DesignGroups
        {
            get { return m_oDesignGroups; }

            set
            {
                if (value != m_oDesignGroups)
                {
                    m_oDesignGroups = value;
                    this.NotifyPropertyChanged("DesignGroups");
                }
            }
        }

        public override object Clone()
        {
            // A new instance already holds fresh empty collections from the field initializers, so
            // each branch below must assign the collection explicitly.
            DesignObjectSettings oData = new DesignObjectSettings();
            if (this.DesignObjects != null)
            {
                oData.DesignObjects = this.DesignObjects.Clone() as ArrayOfDesignObject;
            }
            else
            {
                // Setting null on purpose makes a source with null DesignObjects give a clone with
                // null DesignObjects, not an empty collection.
                oData.DesignObjects = null;
            }

            if (this.DesignGroups != null)
            {
                oData.DesignGroups = this.DesignGroups.Clone() as ArrayOfDesignGroup;
            }
            else
            {
                oData.DesignGroups = null;
            }
            return oData;
        }

        /// <summary>
        /// These initializers make both collections non-null empty lists on new instances and
        /// before deserialization fills them.
        /// </summary>
        private ArrayOfDesignObject m_oDesignObjects = new ArrayOfDesignObject();
        private ArrayOfDesignGroup m_oDesignGroups = new ArrayOfDesignGroup();
    }
}
