using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using TELRIVIA.MLV5;

namespace TELRIVIA.MLPreviewComponent
{
    /// <summary>
    /// .NETFramework API
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("A06B0868-E9E9-4EC7-B3D2-ADFE5F3BE33C")]
    [ComSourceInterfaces(typeof(IMLPreviewWIN))]
    [ComVisible(true)]
    [ProgId("MLPreviewComponent.MLPreviewComponentWIN")]
    public class MLPreviewComponentWIN : UserControl, IObjectSafety, IMLPreviewWIN
    {
        // 以降、IObjectSafety インターフェースの実装
        const int INTERFACESAFE_FOR_UNTRUSTED_CALLER = 0x00000001;
        const int INTERFACESAFE_FOR_UNTRUSTED_DATA = 0x00000002;
        const int S_OK = 0;
        const uint E_FAIL = 0x80004005;
        private int m_nEnabledSafetyOptions;

        System.Windows.Forms.Integration.ElementHost m_oElementHost;
        MLPreviewComponentWPF m_oWPFControl;
        private object m_oLock;
        private float m_nDpiX;
        private System.ComponentModel.IContainer components;
        public MLPreviewComponentWIN()
        {
            InitializeComponent();

            m_oElementHost = new System.Windows.Forms.Integration.ElementHost();
            m_oElementHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Controls.Add(m_oElementHost);

            m_oWPFControl = new MLPreviewComponentWPF();
            m_oElementHost.Child = m_oWPFControl;

            m_oLock = new object();
        }

        public string Setting
        {
            get { return m_oWPFControl.Setting; }
            set { m_oWPFControl.Setting = value; }
        }

        public string LayoutFile
        {
            get { return m_oWPFControl.LayoutFile; }
            set { m_oWPFControl.LayoutFile = value; }
        }

        public string PrnData
        {
            get { return m_oWPFControl.PrnData; }
            set { m_oWPFControl.PrnData = value; }
        }

        public PrnDataTypes PrnDataType
        {
            get { return m_oWPFControl.PrnDataType; }
            set { m_oWPFControl.PrnDataType = value; }
        }

        public bool HeaderTailSetting
        {
            get { return m_oWPFControl.HeaderTailSetting; }
            set { m_oWPFControl.HeaderTailSetting = value; }
        }

        public string PrinterCaption
        {
            get { return m_oWPFControl.PrinterCaption; }
            set { m_oWPFControl.PrinterCaption = value; }
        }


        public System.Drawing.Color MountColor
        {
            get
            {
                System.Windows.Media.Color wpfcolor = m_oWPFControl.MountColor;
                return System.Drawing.Color.FromArgb(wpfcolor.A, wpfcolor.R, wpfcolor.G, wpfcolor.B);
            }
            set
            {
                System.Drawing.Color wincolor = value;
                m_oWPFControl.MountColor = System.Windows.Media.Color.FromArgb(wincolor.A, wincolor.R, wincolor.G, wincolor.B);
            }
        }

        public System.Drawing.Color MountBorderColor
        {
            get
            {
                System.Windows.Media.Color wpfcolor = m_oWPFControl.MountBorderColor;
                return System.Drawing.Color.FromArgb(wpfcolor.A, wpfcolor.R, wpfcolor.G, wpfcolor.B);
            }
            set
            {
                System.Drawing.Color wincolor = value;
                m_oWPFControl.MountBorderColor = System.Windows.Media.Color.FromArgb(wincolor.A, wincolor.R, wincolor.G, wincolor.B);
            }
        }

        public bool PrintAreaBorder
        {
            get { return m_oWPFControl.PrintAreaBorder; }
            set { m_oWPFControl.PrintAreaBorder = value; }
        }

        public int DisplayHeight
        {
            get 
            {
                lock (m_oLock)
                {
                    int height = 0;
                    if (m_nDpiX > 0)
                    {
                        height = (int)Math.Round(m_oWPFControl.DisplayHeight * (m_nDpiX / LibImage.DpiX));
                    }
                    return height;
                }
            }
        }

        public int DisplayWidth
        {
            get
            {
                lock (m_oLock)
                {
                    int width = 0;
                    if (m_nDpiX > 0)
                    {
                        width = (int)Math.Round(m_oWPFControl.DisplayWidth * ((double)m_nDpiX / (double)LibImage.DpiX));
                    }
                    return width;
                }
            }
        }

        public int Page
        {
            get
            {
                return m_oWPFControl.Page;
            }
            set
            {
                m_oWPFControl.Page = value;
            }
        }

        public int PageCount
        {
            get
            {
                return m_oWPFControl.PageCount;
            }
        }

        public AlignmentSettings Alignment
        {
            get{ return m_oWPFControl.Alignment;}
            set{ m_oWPFControl.Alignment = value;}
        }

        public double Zoom
        {
            get { return m_oWPFControl.Zoom; }
            set { m_oWPFControl.Zoom = value; }
        }

        public bool Stretch
        {
            get { return m_oWPFControl.Stretch; }
            set { m_oWPFControl.Stretch = value; }
        }

        public RotationSettings Rotation
        {
            get { return m_oWPFControl.Rotation; }
            set { m_oWPFControl.Rotation = value; }
        }

        public string LayoutNameCaption
        {
            get { return m_oWPFControl.LayoutNameCaption; }
            set { m_oWPFControl.LayoutNameCaption = value; }
        }

        public int TotalQtyCaption
        {
            get { return m_oWPFControl.TotalQtyCaption; }
            set { m_oWPFControl.TotalQtyCaption = value; }
        }

        public string TaxRate
        {
            get { return m_oWPFControl.TaxRate; }
            set { m_oWPFControl.TaxRate = value; }
        }

        public string Version
        {
            get
            {
                return m_oWPFControl.Version;
            }
        }

        public int Output()
        {
            return m_oWPFControl.Output();
        }

        public int OutputHeader()
        {
            return m_oWPFControl.OutputHeader();
        }

        public int OutputTail()
        {
            return m_oWPFControl.OutputTail();
        }

        public string ToDataURL(int Format)
        {
            return m_oWPFControl.ToDataURL(Format);
        }

        public void Clear()
        {
            m_oWPFControl.Clear();
        }

        public override void Refresh()
        {
            base.Refresh();

            m_oWPFControl.Refresh();
        }

        public int SetPrnDataField(string Name, string Data)
        {
            return m_oWPFControl.SetPrnDataField(Name, Data);
        }

        public bool IsColorPrinter()
        {
            return m_oWPFControl.IsColorPrinter();
        }

        protected override void OnPaint(PaintEventArgs e) 
        {
            base.OnPaint(e);        
            
            //拡張メソッドを使わずオーバーライドで処理する

            m_nDpiX = e.Graphics.DpiX;
        }

        public uint GetInterfaceSafetyOptions(ref Guid riid, ref int pdwSupportedOptions, ref int pdwEnabledOptions)
        {
            pdwSupportedOptions = INTERFACESAFE_FOR_UNTRUSTED_CALLER | INTERFACESAFE_FOR_UNTRUSTED_DATA;
            pdwEnabledOptions = m_nEnabledSafetyOptions;
            return S_OK;
        }

        public uint SetInterfaceSafetyOptions(ref Guid riid, int dwOptionSetMask, int dwEnabledOptions)
        {
            // Only the supported options can be set; the ones the host enables are kept and reported back.
            if ((dwOptionSetMask & ~(INTERFACESAFE_FOR_UNTRUSTED_CALLER | INTERFACESAFE_FOR_UNTRUSTED_DATA)) != 0)
            {
                return E_FAIL;
            }
            m_nEnabledSafetyOptions = (m_nEnabledSafetyOptions & ~dwOptionSetMask) | (dwEnabledOptions & dwOptionSetMask);
            return S_OK;
        }

        protected override void Dispose(bool disposing) 
        {        
            if(disposing && components != null) 
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        //デザイナがエラーを起こすので追加
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            // 
            // MLPreviewComponentWIN
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }


    }

    // A second copy of IObjectSafety: IObjectSafety.cs holds the one with the interface's standard IID,
    // so this copy stays out of the build.
#if false
    [ComVisible(true), ComImport(), GuidAttribute("7DD95801-9882-11CF-9FA9-00AA006C42C4"), 
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface IObjectSafety
    {
        [PreserveSig()]
        uint GetInterfaceSafetyOptions(ref Guid riid, ref int pdwSupportedOptions, ref int pdwEnabledOptions);

        [PreserveSig()]
        uint SetInterfaceSafetyOptions(ref Guid riid, int dwOptionSetMask, int dwEnabledOptions);
    }
#endif



}
