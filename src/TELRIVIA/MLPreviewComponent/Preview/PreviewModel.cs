/*
 * Holds the display state of a preview (front and back design view models, mount and print-area
 * brushes, alignment, zoom and rotation) and raises PropertyChanged so that bound views refresh.
 * Each setter stores its field and then calls NotifyPropertyChanged. Some setters skip the event
 * when the value is unchanged, while others raise it on every assignment. PrintAreaBorder and
 * Scale are derived values, so the setters of their sources announce those names as well.
 */
using System;
using System.ComponentModel;
using TELRIVIA.MLV5.Common.Design.UI.View;
using System.Windows.Media;
using System.Windows;

namespace TELRIVIA.MLPreviewComponent.Preview
{
    internal class PreviewModel : INotifyPropertyChanged
    {
        private DesignViewModelBase m_oFrontViewModel;
        private DesignViewModelBase m_oBackViewModel;
        private Brush m_oMountColor;
        private Brush m_oMountBorderColor;
        private Brush m_oPrintAreaBorder;
        private bool m_bIsPrintAreaBorder;
        private HorizontalAlignment m_eHorizontalAlignment;
        private VerticalAlignment m_eVerticalAlignment;
        private bool m_bIsAutoZoom;
        /// <summary>
        /// Starts at 100 so that Scale starts at 1.0, meaning the preview is unscaled until a zoom
        /// is set.
        /// </summary>
        private double m_nZoomRatio = 100;
        /// <summary>
        /// Backing field for Rotate; the setter stores any int without a range check.
        /// </summary>
        private int m_nRoate = 0;

        #region Property

        public DesignViewModelBase FrontViewModel
        {
            get
            {
                return m_oFrontViewModel;
            }
            set
            {
                m_oFrontViewModel = value;
                // Raised on every assignment, even when the same view model is set again, unlike
                // the guarded setters below.
                NotifyPropertyChanged("FrontViewModel");
            }
        }
        public DesignViewModelBase BackViewModel
        {
            get
            {
                return m_oBackViewModel;
            }
            set
            {
                m_oBackViewModel = value;
                NotifyPropertyChanged("BackViewModel");
            }
        }
        public Brush MountColor
        {
            get
            {
                return m_oMountColor;
            }
            set
            {
                m_oMountColor = value;
                NotifyPropertyChanged("MountColor");
            }
        }
        public Brush MountBorderColor
        {
            get
            {
                return m_oMountBorderColor;
            }
            set
            {
                m_oMountBorderColor = value;
                NotifyPropertyChanged("MountBorderColor");
            }
        }

        public bool IsPrintAreaBorder
        {
            get
            {
                return m_bIsPrintAreaBorder;
            }
            set
            {
                if (m_bIsPrintAreaBorder != value)
                {
                    m_bIsPrintAreaBorder = value;
                    NotifyPropertyChanged("IsPrintAreaBorder");
                    // The PrintAreaBorder getter returns null while this flag is false, so
                    // flipping the flag changes its value; without this second event a bound
                    // border would keep showing the old brush.
                    NotifyPropertyChanged("PrintAreaBorder");
                }
            }
        }
        
        public Brush PrintAreaBorder
        {
            get
            {
                // The stored brush is kept while hidden, so turning the flag back on restores it
                // without setting the brush again.
                if (IsPrintAreaBorder)
                {
                    return m_oPrintAreaBorder;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                // Compares by reference. The event also fires while IsPrintAreaBorder is false, in
                // which case readers still get null.
                if (m_oPrintAreaBorder != value)
                {
                    m_oPrintAreaBorder = value;
                    NotifyPropertyChanged("PrintAreaBorder");
                }
            }
        }
        public HorizontalAlignment HorizontalAlignment
        {
            get
            {
                return m_eHorizontalAlignment;
            }
            set
            {
                m_eHorizontalAlignment = value;
                NotifyPropertyChanged("HorizontalAlignment");
            }
        }
        public VerticalAlignment VerticalAlignment
        {
            get
            {
                return m_eVerticalAlignment;
            }
            set
            {
                m_eVerticalAlignment = value;
                NotifyPropertyChanged("VerticalAlignment");
            }
        }
        public bool IsAutoZoom
        {
            get
            {
                return m_bIsAutoZoom;
            }
            set
            {
                if (m_bIsAutoZoom != value)
                {
                    m_bIsAutoZoom = value;
                    NotifyPropertyChanged("IsAutoZoom");
                }
            }
        }

        /// <summary>
        /// Zoom \ube44\uc728. \ubc31\ubd84\uc728 \uac12
        /// </summary>
        public double ZoomRatio
        {
            get
            {
                return m_nZoomRatio;
            }
            set
            {
                // Exact double comparison, so only a value that differs by any amount triggers the
                // events.
                if (m_nZoomRatio != value)
                {
                    m_nZoomRatio = value;
                    NotifyPropertyChanged("ZoomRatio");
                    // Scale has no field or setter of its own, so its change can only be announced
                    // from here.
                    NotifyPropertyChanged("Scale");
                }
            }
        }

        /// <summary>
        /// Zoom \ube44\uc728. \uc18c\uc22b\uc810 \uc2e4\uc218\ud615 1/100
        /// </summary>
        public double Scale
        {
            get
            {
                // For example, a ZoomRatio of 150 gives 1.5 and a ZoomRatio of 50 gives 0.5.
                return ZoomRatio / 100d;
            }
        }

        /// <summary>
        /// \ud68c\uc804\uac01. \uc815\uc218\uac12 \ub2e8\uc704 \uac01\ub3c4\ub85c
        /// </summary>
        public int Rotate
        {
            get
            {
                return m_nRoate;
            }
            set
            {
                // No equality check, so setting the same angle still raises Rotate.
                m_nRoate = value;
                NotifyPropertyChanged("Rotate");
            }
        }
        #endregion

        #region INotifyPropertyChanged \uba64\ubc84
        public event PropertyChangedEventHandler PropertyChanged;
        protected void NotifyPropertyChanged(String sPropertyName)
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                // The sender is this model, and the argument carries the property name passed by
                // the setter.
                handler(this, new PropertyChangedEventArgs(sPropertyName));
            }
        }
        #endregion

    }
}
