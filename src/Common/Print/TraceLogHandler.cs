/*
 * Collects trace data for one drawn design object and writes it as an XML file plus a PNG into a
 * per-job, per-page folder. The data covers the layout path, sheet side, sub-sheet position, print
 * order, object identity, text drawing trace records and a rendered bitmap. The folder name
 * combines the job start time and GUID set in the constructor with a page counter, so
 * UpdatePageNumber must run before Output. SetSheetSide and SetDesingObject must also run first,
 * because the file name depends on their values. Output serializes the handler itself with
 * XmlSerializer, which needs the public parameterless constructor and writes the public read/write
 * properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using TELRIVIA.MLV5.Common.Design;
using TELRIVIA.MLV5.Common.Design.Data;
using TELRIVIA.MLV5.Controls;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;
using System.Windows;

namespace TELRIVIA.MLV5.Common.Print
{
    [XmlRoot("TraceLog")]
    public class TraceLogHandler
    {
        private string m_sBaseFolderPath;

        private DateTime m_oJobStartDateTime;
        private Guid m_oGuid;
        private int m_nPageNumber;
        private string m_sSubFolderName;

        private string m_sLayoutPath;
        private EnumTraceSheetSide m_eSheetSide;
        private int m_nSubSheetX;
        private int m_nSubSheetY;
        private int m_nPrintOrder;

        private DesignObject m_oDesignObject;

        private string m_sObjectName;
        private EnumObjectType m_eObjectType;

        /// <summary>
        /// Nullable so SetTextDrawingTraceData can tell whether an offset has been set.
        /// </summary>
        private IntPoint? m_oTextDrawingTraceOffset;

        private List<TextDrawingTraceData> m_oTextDrawingTraceLogs;

        private BitmapSource m_oTextDrawingBitmap;

        public TraceLogHandler()
        {

        }

        public TraceLogHandler(string FolderPath)
        {
            // The start time and GUID are fixed once per handler, so all pages share one job
            // folder prefix. The counter starts at 0 so the first UpdatePageNumber yields page 1.
            m_sBaseFolderPath = FolderPath;
            m_oJobStartDateTime = DateTime.Now;
            m_oGuid = Guid.NewGuid();
            m_nPageNumber = 0;
        }

        public string LayoutPath
        {
            get { return m_sLayoutPath; }
            set { m_sLayoutPath = value; }
        }
        public EnumTraceSheetSide SheetSide
        {
            get { return m_eSheetSide; }
            set { m_eSheetSide = value; }
        }
        public int SubSheetX
        {
            get { return m_nSubSheetX; }
            set { m_nSubSheetX = value; }
        }
        public int SubSheetY
        {
            get { return m_nSubSheetY; }
            set { m_nSubSheetY = value; }
        }
        public int PrintOrder
        {
            get { return m_nPrintOrder; }
            set { m_nPrintOrder = value; }
        }

        public string ObjectName
        {
            get { return m_sObjectName; }
            set { m_sObjectName = value; }
        }

        public EnumObjectType ObjectType
        {
            get { return m_eObjectType; }
            set { m_eObjectType = value; }
        }

        public List<TextDrawingTraceData> TextDrawingTraceLogs
        {
            get { return m_oTextDrawingTraceLogs; }
            set { m_oTextDrawingTraceLogs = value; }
        }

        /// <summary>
        /// ページ番号を更新してサブフォルダ名を更新
        /// </summary>
        public void UpdatePageNumber()
        {
            m_nPageNumber++;
            // Yields a relative path of the form yyyyMMddHHmmss_guid\page, for example ..._guid\3
            // for the third call. The backslash makes each page a folder nested under the job
            // folder.
            this.m_sSubFolderName = string.Format("{0:yyyyMMddHHmmss}_{1}\\{2}", m_oJobStartDateTime, m_oGuid, m_nPageNumber);
        }

        /// <summary>
        /// シートの表裏をセットする
        /// </summary>
        /// <param name="SheetSide"></param>
        public void SetSheetSide(EnumTraceSheetSide SheetSide)
        {
            m_eSheetSide = SheetSide;
        }

        /// <summary>
        /// シートをセットする
        /// </summary>
        /// <param name="SubSheetX">Subスケールの X インデックス</param>
        /// <param name="SubSheetY">Subスケールの Y インデックス</param>
        public void SetSheet(int SubSheetX, int SubSheetY)
        {
            // Stored 1-based, so indices 0,0 appear as 1_1 in the file name.
            m_nSubSheetX = SubSheetX + 1;
            m_nSubSheetY = SubSheetY + 1;
        }

        /// <summary>
        /// レイアウトパスのセット
        /// </summary>
        /// <param name="LayoutPath"></param>
        public void SetLayoutPath(string LayoutPath)
        {
            m_sLayoutPath = LayoutPath;
        }

        /// <summary>
        /// テキストのトレースデータをクリアする
        /// </summary>
        public void ClearTraceObject()
        {
            // Resets only per-object state between objects; the sheet, layout and page values are
            // kept.
            m_nPrintOrder = 0;
            m_oDesignObject = null;
            m_sObjectName = null;
            m_eObjectType = (EnumObjectType)(-1);
            m_oTextDrawingTraceOffset = null;
            m_oTextDrawingTraceLogs = null;
        }

        /// <summary>
        /// オブジェクトをセットする
        /// </summary>
        /// <param name="PrintOrder"></param>
        /// <param name="DesignObject"></param>
        public void SetDesingObject(int PrintOrder, DesignObject DesignObject)
        {
            m_nPrintOrder = PrintOrder;
            m_oDesignObject = DesignObject;
            // DesignObject must not be null; its Name and ObjectType are copied so they serialize
            // through the public properties.
            m_sObjectName = m_oDesignObject.Name;
            m_eObjectType = m_oDesignObject.ObjectType;
        }

        /// <summary>
        /// テキストのトレースデータのオフセットを更新する
        /// </summary>
        /// <param name="OffsetX"></param>
        /// <param name="OffsetY"></param>
        public void SetTextDrawingTraceDataOffset(int OffsetX, int OffsetY)
        {
            // Must be called before SetTextDrawingTraceData for the offset to be applied.
            m_oTextDrawingTraceOffset = new IntPoint(OffsetX, OffsetY);
        }

        /// <summary>
        /// テキストのトレースデータをセットする
        /// </summary>
        /// <param name="oTraceLogs"></param>
        public void SetTextDrawingTraceData(List<TextDrawingTraceData> oTraceLogs)
        {
            // Stores the caller's list by reference, and the loop below shifts the items' Offset
            // values in place, so the caller's items change too.
            m_oTextDrawingTraceLogs = oTraceLogs;

            if (m_oTextDrawingTraceLogs == null)
            {
                return;
            }

            if (m_oTextDrawingTraceOffset == null)
            {
                return;
            }

            IntPoint oOffset = m_oTextDrawingTraceOffset.Value;

            foreach (TextDrawingTraceData oTraceLog in m_oTextDrawingTraceLogs)
            {
                // Point is a struct, so Offset changes a copy and the result has to be assigned
                // back.
                Point oPoint = oTraceLog.Offset;

                // An offset of (10,20) moves a point at (5,5) to (15,25).
                oPoint.Offset(oOffset.X, oOffset.Y);

                oTraceLog.Offset = oPoint;
            }
        }

        /// <summary>
        /// テキストの描画データをセットする
        /// </summary>
        /// <param name="Bitmap"></param>
        public void SetTextDrawingBitmap(BitmapSource Bitmap)
        {
            m_oTextDrawingBitmap = Bitmap;
        }

        /// <summary>
        /// トレースログを出力する
        /// </summary>
        public void Output()
        {
            // Creates the folder before building the file names. An unsupported sheet side throws
            // in GetTraceFileName before the XML file is written.
            string sFolderPath = GetTraceLogDirectoryPath();

            string sXMLFilePath = Path.Combine(sFolderPath, GetTraceFileName("xml"));

            OutputTextDrawingTraceLogs(sXMLFilePath);

            string sPngFilePath = Path.Combine(sFolderPath, GetTraceFileName("png"));

            OutputTextDrawingBitmap(sPngFilePath);
        }

        /// <summary>
        /// テキストのトレースログを出力する
        /// </summary>
        /// <param name="FilePath"></param>
        private void OutputTextDrawingTraceLogs(string FilePath)
        {
            // FileMode.CreateNew throws if the file exists, so a second Output with the same side,
            // sub-sheet, print order and object type in the same page folder fails.
            using (FileStream oStream = new FileStream(FilePath, FileMode.CreateNew, FileAccess.ReadWrite, FileShare.Read))
            {
                XmlSerializer oSerializer = new XmlSerializer(this.GetType());

                oSerializer.Serialize(oStream, this);
            }
        }

        /// <summary>
        /// テキストの描画データを出力する
        /// </summary>
        /// <param name="FilePath"></param>
        private void OutputTextDrawingBitmap(string FilePath)
        {
            PngBitmapEncoder oEncoder = new PngBitmapEncoder();
            // Needs the bitmap set by SetTextDrawingBitmap.
            BitmapFrame oBitmapFrame = BitmapFrame.Create(m_oTextDrawingBitmap);

            oEncoder.Frames.Add(oBitmapFrame);

            using (FileStream oStream = new FileStream(FilePath, FileMode.CreateNew, FileAccess.ReadWrite, FileShare.Read))
            {
                oEncoder.Save(oStream);
            }
        }

        /// <summary>
        /// ベースフォルダとサブフォルダを合わせたトレースログファイルを出力するフォルダのフルパスを取得する
        /// </summary>
        /// <returns></returns>
        private string GetTraceLogDirectoryPath()
        {
            // Joins the base folder with the relative subfolder; Create also creates the missing
            // job folder, so both levels appear together.
            string sFolderPath = Path.Combine(m_sBaseFolderPath, m_sSubFolderName);
            DirectoryInfo oDirectoryInfo = new DirectoryInfo(sFolderPath);

            if (!oDirectoryInfo.Exists)
            {
                oDirectoryInfo.Create();
            }

            return oDirectoryInfo.FullName;
        }

        /// <summary>
        /// トレースログのファイル名を取得する
        /// </summary>
        /// <param name="Extention"></param>
        /// <returns></returns>
        private string GetTraceFileName(string Extention)
        {
            string sFileName;
            string sSheetSide;

            switch (m_eSheetSide)
            {
                case EnumTraceSheetSide.FrontSide:
                    sSheetSide = "F";
                    break;
                case EnumTraceSheetSide.BackSide:
                    sSheetSide = "B";
                    break;
                case EnumTraceSheetSide.FormOverLay:
                    sSheetSide = "O";
                    break;
                default:
                    // Any value other than the three known sides throws.
                    throw new InvalidEnumArgumentException("SheetSide", (int)m_eSheetSide, m_eSheetSide.GetType());
            }

            // Front side, sub-sheet 1,2, print order 3 and object type Text give F_1_2_3_Text.
            // Reads m_oDesignObject, so it throws after ClearTraceObject unless SetDesingObject
            // has run again.
            sFileName = string.Format("{0}_{1}_{2}_{3}_{4}", sSheetSide, m_nSubSheetX, m_nSubSheetY, m_nPrintOrder, m_oDesignObject.ObjectType);

            // The name contains no dot, so ChangeExtension simply appends the extension.
            sFileName = Path.ChangeExtension(sFileName, Extention);

            return sFileName;
        }
    }
}
