/*
 * Holds the display options of an input screen: grid on/off and spacing, header area color,
 * background image settings, input order, zoom, and canvas, header and row sizes. HeaderAreaColor
 * is a WPF Color view over an MLColor field; that field is what XML writes, under the element name
 * HeaderAreaColor. Most setters raise a change notification only when the value differs, but
 * HeaderH, RowH and HeaderAreaColorSerialize store silently. Clone copies the plain values and
 * clones both nested objects.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Xml;
using System.Xml.Serialization;
using TELRIVIA.MLV5.Common.Variable;

namespace TELRIVIA.MLV5.Common.Input.Data
{
    [Serializable]
    public class DisplaySettings : MLDataBase
    {
        #region ---------- POD定義 ----------
        /// <summary>
        /// Defaults: the grid is shown with a spacing of 10.
        /// </summary>
        private bool m_bIsGrid = true;
        public bool IsGrid
        {
            get { return this.m_bIsGrid; }
            set
            {
                if (value != this.m_bIsGrid)
                {
                    this.m_bIsGrid = value;
                    NotifyPropertyChanged("IsGrid");
                }
            }
        }

        private int m_nGridSpace = 10;
        public int GridSpace
        {
            get { return this.m_nGridSpace; }
            set
            {
                if (value != this.m_nGridSpace)
                {
                    this.m_nGridSpace = value;
                    NotifyPropertyChanged("GridSpace");
                }
            }
        }

        /// <summary>
        /// Not serialized itself. It reads and writes through m_oHeaderAreaColorSerialize, which
        /// starts as LightGray.
        /// </summary>
        [XmlIgnore]
        public System.Windows.Media.Color HeaderAreaColor
        {
            get
            {
                return m_oHeaderAreaColorSerialize.GetColor();
            }
            set
            {
                // The setter compares against the current color and replaces the MLColor with a
                // new instance rather than changing the existing one.
                System.Windows.Media.Color nColor = m_oHeaderAreaColorSerialize.GetColor();
                if (value != nColor)
                {
                    this.m_oHeaderAreaColorSerialize =  new MLColor(value);
                    NotifyPropertyChanged("HeaderAreaColor");
                }
            }
        }

        private bool m_bIsImage = false;
        public bool IsImage
        {
            get
            {
                return this.m_bIsImage;
            }
            set
            {
                if (value != this.m_bIsImage)
                {
                    this.m_bIsImage = value;
                    NotifyPropertyChanged("IsImage");
                }
            }
        }

        /// <summary>
        /// Each instance starts with its own DisplayImageSettings. The setter compares by
        /// reference.
        /// </summary>
        private DisplayImageSettings m_oDisplayImageSettings = new DisplayImageSettings();
        public DisplayImageSettings DisplayImageSettings
        {
            get
            {
                return this.m_oDisplayImageSettings;
            }
            set
            {
                if (value != this.m_oDisplayImageSettings)
                {
                    this.m_oDisplayImageSettings = value;
                    NotifyPropertyChanged("DisplayImageSettings");
                }
            }
        }

        private bool m_bIsInputOrder = true;
        public bool IsInputOrder
        {
            get { return this.m_bIsInputOrder; }
            set
            {
                if (value != this.m_bIsInputOrder)
                {
                    this.m_bIsInputOrder = value;
                    NotifyPropertyChanged("IsInputOrder");
                }
            }
        }

        /// <summary>
        /// Zoom starts at 100.
        /// </summary>
        private int m_nZoom = 100;
        public int Zoom
        {
            get { return this.m_nZoom; }
            set
            {
                if (value != this.m_nZoom)
                {
                    this.m_nZoom = value;
                    NotifyPropertyChanged("Zoom");
                }
            }
        }

        /// <summary>
        /// CanvasH and CanvasW start at 0.
        /// </summary>
        private double m_nCanvasH;
        public double CanvasH
        {
            get { return this.m_nCanvasH; }
            set
            {
                if (value != this.m_nCanvasH)
                {
                    this.m_nCanvasH = value;
                    NotifyPropertyChanged("CanvasH");
                }
            }
        }

        private double m_nCanvasW;
        public double CanvasW
        {
            get { return this.m_nCanvasW; }
            set
            {
                if (value != this.m_nCanvasW)
                {
                    this.m_nCanvasW = value;
                    NotifyPropertyChanged("CanvasW");
                }
            }
        }

        /// <summary>
        /// HeaderH and RowH start at 1 and raise no change notification, so bound views are not
        /// told when they change.
        /// </summary>
        private double m_nHeaderH = 1d;
        public double HeaderH
        {
            get { return this.m_nHeaderH; }
            set
            {
                if (value != this.m_nHeaderH)
                {
                    this.m_nHeaderH = value;
                }
            }
        }
        private double m_nRowH = 1d;
        public double RowH
        {
            get { return this.m_nRowH; }
            set
            {
                if (value != this.m_nRowH)
                {
                    this.m_nRowH = value;
                }
            }
        }

        /// <summary>
        /// Only this property is serialized for the header color. Because its setter raises no
        /// notification, assigning it (for example during XML loading) does not signal a change to
        /// HeaderAreaColor.
        /// </summary>
        private MLColor m_oHeaderAreaColorSerialize = new MLColor(System.Windows.Media.Colors.LightGray);
        [XmlElement(ElementName = "HeaderAreaColor")]
        public MLColor HeaderAreaColorSerialize
        {
            get
            {
                return m_oHeaderAreaColorSerialize;
            }
            set
            {
                if (value != this.m_oHeaderAreaColorSerialize)
                {
                    this.m_oHeaderAreaColorSerialize = value;
                }
            }
        }

        #endregion
        #region ---------- Local Func ----------
        //----------------------------------------
        // ■実装: IMLData
        public override object Clone()
        {
            // In the copy, the HeaderAreaColor assignment first creates a fresh MLColor; it is
            // then overwritten below by a clone of the source's MLColor. DisplayImageSettings is
            // left out of the initializer and replaced after it.
            DisplaySettings oRet = new DisplaySettings
            {
                IsGrid = this.IsGrid,
                GridSpace = this.GridSpace,
                HeaderAreaColor = this.HeaderAreaColor,
                IsImage= this.IsImage,
                IsInputOrder = this.IsInputOrder,
                Zoom = this.Zoom,
                CanvasH = this.CanvasH,
                CanvasW = this.CanvasW,
                HeaderH = this.HeaderH,
                RowH = this.RowH
            };

            if (this.HeaderAreaColorSerialize != null)
            {
                oRet.HeaderAreaColorSerialize = this.HeaderAreaColorSerialize.Clone() as MLColor;
            }
            else
            {
                oRet.HeaderAreaColorSerialize = null;
            }

            if (this.DisplayImageSettings != null)
            {
                // The copy gets its own image settings, so later edits do not reach the source.
                oRet.DisplayImageSettings = this.DisplayImageSettings.Clone() as DisplayImageSettings;
            }
            else
            {
                oRet.DisplayImageSettings = null;
            }
            return oRet;
        }
        #endregion
    }
}
