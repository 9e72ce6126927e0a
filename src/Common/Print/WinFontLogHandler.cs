/*
 * Records one drawn object's Windows-font trace and writes it to disk as one XML file plus one PNG
 * per captured bitmap. The constructor fixes a base folder, a job start time and a fresh GUID.
 * UpdatePageNumber builds the per-page subfolder, the Set methods fill in sheet side, sub-sheet
 * block, creation order, design object, offset, trace list and bitmaps, and Output writes them.
 * Output needs UpdatePageNumber and SetDesingObject to have run first, because the folder name and
 * the file names are built from the state they set. ClearTraceObject resets the per-object state
 * between objects and keeps the page and sheet state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;
using TELRIVIA.MLV5.Common.Design;
using TELRIVIA.MLV5.Common.Design.Data;
using TELRIVIA.MLV5.Controls;
using System.Windows;

namespace TELRIVIA.MLV5.Common.Print
{
    /// <summary>
    /// 窓フォント文字トレース情報ログクラス
    /// </summary>
    [XmlRoot("WindowsFontTraceLog")]
    public class WinFontLogHandler
    {
        #region 定数
        /// <summary>
        /// Leading token of every trace file name, placed before the sheet letter.
        /// </summary>
        const string ADD_WINDOWS_FONT_FILE_NAME = "WF";
        #endregion

        #region プロパティ
        /// <summary>
        /// Root folder for all trace output; only the one-argument constructor sets it.
        /// </summary>
        private string m_sBaseFolderPath = null;
        /// <summary>
        /// The job start time and the GUID are taken once per instance and together name the job
        /// folder, so two jobs started in the same second still get separate folders.
        /// </summary>
        private DateTime m_oJobStartDateTime = default(DateTime);
        private Guid m_oGuid = default(Guid);
        /// <summary>
        /// Counts pages. It starts at 0 and UpdatePageNumber raises it before use, so the first
        /// page folder is 1.
        /// </summary>
        private int m_nPageNumber = default(int);
        /// <summary>
        /// Relative path "&lt;start&gt;_&lt;guid&gt;\&lt;page&gt;" under the base folder; it stays
        /// null until UpdatePageNumber runs.
        /// </summary>
        private string m_sSubFolderName = default(string);

        private string m_sLayoutPath = default(string);
        private EnumTraceSheetSide m_eSheetSide = default(EnumTraceSheetSide);
        private int m_nSubSheetX = default(int);
        private int m_nSubSheetY = default(int);
        private int m_nCreateOrder = default(int);
        /// <summary>
        /// Object whose ObjectType goes into the file names; SetDesingObject sets it and
        /// ClearTraceObject clears it.
        /// </summary>
        private DesignObject m_oDesignObject;
        private string m_sObjectName;
        private EnumObjectType m_eObjectType;
        /// <summary>
        /// Shift added to each trace entry's Offset in SetTextDrawingTraceData; null means no
        /// shift.
        /// </summary>
        private IntPoint? m_oTextDrawingTraceOffset;
        private List<TextDrawingTraceData> m_oTextDrawingTraceLogs;
        private List<BitmapSource> m_oBitmapTrace;
        #endregion


        /// <summary>
        /// 窓フォント描画トレース表示コンストラクタ
        /// </summary>
        public WinFontLogHandler()
        {
        }

        /// <summary>
        /// 窓フォント描画トレース情報ログクラスのコンストラクタ
        /// </summary>
        /// <param name="FolderPath">ベースフォルダパス</param>
        public WinFontLogHandler(string FolderPath)
        {
            this.m_sBaseFolderPath = FolderPath;
            this.m_oJobStartDateTime = System.DateTime.Now;
            // Each instance gets its own GUID, so every job writes under a distinct folder.
            this.m_oGuid = System.Guid.NewGuid();
            this.m_nPageNumber = 0;
            this.m_nCreateOrder = 0;
        }

        #region パブリック プロパティ
        /// <summary>
        /// レイアウトファイルパス
        /// </summary>
        public string LayoutPath
        {
            get { return m_sLayoutPath; }
            set { this.m_sLayoutPath = value; }
        }

        /// <summary>
        /// シート面
        /// </summary>
        public EnumTraceSheetSide SheetSide
        {
            get { return this.m_eSheetSide; }
            set { this.m_eSheetSide = value; }
        }

        /// <summary>
        /// X方向ブロック数
        /// </summary>
        public int SubSheetX
        {
            // The setter stores the value as given, unlike SetSheet, which adds 1.
            get { return this.m_nSubSheetX; }
            set { this.m_nSubSheetX = value; }
        }

        /// <summary>
        /// Y方向ブロック数
        /// </summary>
        public int SubSheetY
        {
            get { return this.m_nSubSheetY; }
            set { this.m_nSubSheetY = value; }
        }

        /// <summary>
        /// 生成順番
        /// </summary>
        public int CreateOrder
        {
            get { return this.m_nCreateOrder; }
            set { this.m_nCreateOrder = value; }
        }

        /// <summary>
        /// オブジェクト名称
        /// </summary>
        public string ObjectName
        {
            get { return this.m_sObjectName; }
            set { this.m_sObjectName = value; }
        }

        /// <summary>
        /// オブジェクト種別
        /// </summary>
        public EnumObjectType ObjectType
        {
            get { return this.m_eObjectType; }
            set { this.m_eObjectType = value; }
        }

        /// <summary>
        /// トレースデータ
        /// </summary>
        public List<TextDrawingTraceData> TextDrawingTraceLogs
        {
            get { return m_oTextDrawingTraceLogs; }
            set { m_oTextDrawingTraceLogs = value; }
        }

        /// <summary>
        /// BitmapSourceのトレースデータ
        /// </summary>
        [XmlIgnore]
        public List<BitmapSource> BitmapTrace
        {
            // Excluded from the XML by XmlIgnore, because Output writes the bitmaps separately as
            // PNG files.
            get { return m_oBitmapTrace; }
            set { m_oBitmapTrace = value; }
        }

        #endregion

        #region パブリック メソッド
        /// <summary>
        /// ページ番号を更新します
        /// </summary>
        public void UpdatePageNumber()
        {
            // Pre-increment, so the first call gives page 1 and each later call moves to a new
            // folder; files from earlier pages stay where they were written.
            ++m_nPageNumber;

            // Example: GUID g and page 3 give "<job start as yyyyMMddHHmmss>_g\3". The backslash
            // makes the page number a nested folder under the job folder.
            m_sSubFolderName = String.Format("{0:yyyyMMddHHmmss}_{1}\\{2}",
                m_oJobStartDateTime,
                m_oGuid,
                m_nPageNumber);
        }

        /// <summary>
        /// シート面を指定します
        /// </summary>
        /// <param name="SheetSide"></param>
        public void SetSheetSide(EnumTraceSheetSide SheetSide)
        {
            m_eSheetSide = SheetSide;
        }

        /// <summary>
        /// X,Yブロックを指定します
        /// </summary>
        /// <param name="SubSheetX"></param>
        /// <param name="SubSheetY"></param>
        public void SetSheet(int SubSheetX, int SubSheetY)
        {
            // Block indices come in 0-based and are stored 1-based, so SetSheet(0, 2) puts "1_3"
            // into the file names.
            this.m_nSubSheetX = SubSheetX + 1;
            this.m_nSubSheetY = SubSheetY + 1;
        }

        /// <summary>
        /// レイアウトファイルパスを指定します
        /// </summary>
        /// <param name="LayoutPath"></param>
        public void SetLayoutPath(string LayoutPath)
        {
            m_sLayoutPath = LayoutPath;
        }

        /// <summary>
        /// 描画対象外オブジェクト情報を指定します
        /// </summary>
        public void ClearTraceObject()
        {
            m_oDesignObject = null;
            m_sObjectName = null;
            // -1 is written as the object type while no object is set. GetTraceFileName reads the
            // type from m_oDesignObject, not from this field.
            m_eObjectType = (EnumObjectType)(-1);
            // The offset is cleared too, so an offset set for one object is not applied to the
            // next object's trace data.
            m_oTextDrawingTraceOffset = null;
            m_oTextDrawingTraceLogs = null;
            m_oBitmapTrace = null;
        }

        /// <summary>
        /// 生成順番を初期化します
        /// </summary>
        public void ClearCreateOrder()
        {
            // Only the creation order is reset; the page, sheet side and blocks are kept.
            m_nCreateOrder = 0;
        }

        /// <summary>
        /// 描画オブジェクト情報を指定します
        /// </summary>
        /// <param name="CreateOrder"></param>
        /// <param name="DesignObject"></param>
        public void SetDesingObject(int CreateOrder, DesignObject DesignObject)
        {
            m_nCreateOrder = CreateOrder;
            m_oDesignObject = DesignObject;
            // The object's name and type are copied into the fields behind the serialized
            // ObjectName and ObjectType properties, so DesignObject must be non-null.
            m_sObjectName = m_oDesignObject.Name;
            m_eObjectType = m_oDesignObject.ObjectType;
        }

        /// <summary>
        /// 描画オブジェクト情報を指定します
        /// </summary>
        /// <param name="DesignObject"></param>
        public void SetDesingObject(DesignObject DesignObject)
        {
            // Works like the overload above but leaves the current creation order unchanged.
            m_oDesignObject = DesignObject;
            m_sObjectName = m_oDesignObject.Name;
            m_eObjectType = m_oDesignObject.ObjectType;
        }

        /// <summary>
        /// 高速化オフセットリストを指定します
        /// </summary>
        /// <param name="OffsetX"></param>
        /// <param name="OffsetY"></param>
        public void SetTextDrawingTraceDataOffset(int OffsetX, int OffsetY)
        {
            // Must be called before SetTextDrawingTraceData, because the offset is applied only at
            // the moment the trace list is set.
            m_oTextDrawingTraceOffset = new IntPoint(OffsetX, OffsetY);
        }

        /// <summary>
        /// トレースログを指定します
        /// </summary>
        /// <param name="oTraceLogs"></param>
        public void SetTextDrawingTraceData(List<TextDrawingTraceData> oTraceLogs)
        {
            // The list is stored by reference, so the shift below also changes the caller's
            // entries.
            this.m_oTextDrawingTraceLogs = oTraceLogs;

            if (this.m_oTextDrawingTraceLogs == null)
            {
                return;
            }

            // Without an offset the entries are kept unchanged.
            if (m_oTextDrawingTraceOffset == null)
            {
                return;
            }

            IntPoint Offset = (IntPoint)m_oTextDrawingTraceOffset;

            foreach (TextDrawingTraceData Log in m_oTextDrawingTraceLogs)
            {
                // Point is a struct, so it is copied out, shifted and written back. Calling Offset
                // on the property directly would shift only a temporary copy.
                Point P = Log.Offset;
                // Example: offset (10, 20) moves an entry at (5, 5) to (15, 25).
                P.Offset(Offset.X, Offset.Y);
                Log.Offset = P;
            }
        }

        /// <summary>
        /// BitmapSourceのトレースログを指定します
        /// </summary>
        /// <param name="BitmapTrace"></param>
        public void SetTextDrawingTraceBitmap(List<BitmapSource> BitmapTrace)
        {
            m_oBitmapTrace = BitmapTrace;
        }

        /// <summary>
        /// トレースログをファイル出力します
        /// </summary>
        public void Output()
        {
            // Creates the page folder if needed. UpdatePageNumber must have run, because the path
            // is built from the subfolder name it sets.
            string Path = GetTraceLogDirectoryPath();

            // XMLログをファイル出力
            string sTraceLogPath = System.IO.Path.Combine(Path, GetTraceFileName("xml"));
            // The XML file is written even when there are no bitmaps.
            this.OutputTextDrawingTraceLogs(sTraceLogPath);

            // PNGバイナリログをファイル出力
            if (null == m_oBitmapTrace)
            {
                return;
            }

            // The index becomes the file name suffix, so the bitmaps are written as ..._0.png,
            // ..._1.png in list order.
            int iNum = 0;
            foreach (BitmapSource bitmapTrace in m_oBitmapTrace)
            {
                string TraceLogPath = System.IO.Path.Combine(Path, GetTraceFileName("png", iNum));
                OutputTextDrawingBitmap(TraceLogPath, iNum);
                iNum += 1;
            }
        }
        #endregion

        #region プライベート メソッド
        /// <summary>
        /// トレースログをファイルに書き込みます
        /// </summary>
        /// <param name="FilePath"></param>
        private void OutputTextDrawingTraceLogs(string FilePath)
        {
            // ファイルを新規作成して書き込みする
            using (FileStream fs = new FileStream(FilePath,
                FileMode.CreateNew, FileAccess.ReadWrite, FileShare.Read))
            {
                // Serializes this instance's public read/write properties. FileMode.CreateNew
                // throws IOException if the file already exists, so two objects written to one
                // page folder must differ in sheet, block, order or type.
                XmlSerializer serializer = new XmlSerializer(this.GetType());

                //シリアル化
                serializer.Serialize(fs, this);
            }

        }

        /// <summary>
        /// トレースデータをファイルに書き込みます
        /// </summary>
        /// <param name="FilePath"></param>
        /// <param name="n"></param>
        private void OutputTextDrawingBitmap(string FilePath, int n)
        {
            PngBitmapEncoder encoder = new PngBitmapEncoder();

            // The bitmap is looked up by index n and wrapped as the encoder's single PNG frame.
            BitmapFrame frame = BitmapFrame.Create(m_oBitmapTrace[n]);
            encoder.Frames.Add(frame);

            // ファイルを新規作成して書き込みする
            using (FileStream fs = new FileStream(FilePath,
                FileMode.CreateNew, FileAccess.ReadWrite, FileShare.Read))
            {
                encoder.Save(fs);
            }
        }

        /// <summary>
        /// ログ出力ディレクトリ名を取得します
        /// </summary>
        /// <returns></returns>
        private string GetTraceLogDirectoryPath()
        {
            // Combines the base folder and the subfolder; DirectoryInfo.Create also creates
            // missing parent folders such as the job folder.
            string Path = System.IO.Path.Combine(this.m_sBaseFolderPath, m_sSubFolderName);
            DirectoryInfo Dir = new DirectoryInfo(Path);

            if (!Dir.Exists)
            {
                Dir.Create();
            }

            // Returns the absolute path.
            return Dir.FullName;
        }

        /// <summary>
        /// トレースファイル名を取得する
        /// </summary>
        /// <param name="Extention">拡張子</param>
        /// <returns>ファイル名</returns>
        private string GetTraceFileName(string Extention)
        {
            string sSheet;
            // The sheet side maps to one letter: front F, back B, form overlay O. Any other value
            // throws InvalidEnumArgumentException, so the sheet side must be set before Output.
            switch (this.m_eSheetSide)
            {
                case EnumTraceSheetSide.FrontSide:
                    sSheet = "F";
                    break;
                case EnumTraceSheetSide.BackSide:
                    sSheet = "B";
                    break;
                case EnumTraceSheetSide.FormOverLay:
                    sSheet = "O";
                    break;
                default:
                    throw new InvalidEnumArgumentException
                        ("SheetSide", (int)m_eSheetSide, m_eSheetSide.GetType());
            }

            // Example: front side, blocks 1 and 2 and order 5 give "WF_F_1_2_5_<ObjectType>".
            // m_oDesignObject must be set, because its type is read here.
            string FileName = String.Format("{0}_{1}_{2}_{3}_{4}_{5}",
                ADD_WINDOWS_FONT_FILE_NAME,
                sSheet,
                this.m_nSubSheetX,
                this.m_nSubSheetY,
                this.m_nCreateOrder,
                this.m_oDesignObject.ObjectType);
            // Enum names and integers contain no dot, so ChangeExtension simply appends the
            // extension, e.g. ".xml".
            FileName = System.IO.Path.ChangeExtension(FileName, Extention);

            return FileName;
        }

        /// <summary>
        /// Uses the same naming as above with the bitmap index appended, e.g.
        /// "WF_F_1_2_5_&lt;ObjectType&gt;_0.png" for the first bitmap.
        /// </summary>
        private string GetTraceFileName(string Extention, int nNum)
        {
            string sSheet;
            switch (this.m_eSheetSide)
            {
                case EnumTraceSheetSide.FrontSide:
                    sSheet = "F";
                    break;
                case EnumTraceSheetSide.BackSide:
                    sSheet = "B";
                    break;
                case EnumTraceSheetSide.FormOverLay:
                    sSheet = "O";
                    break;
                default:
                    throw new InvalidEnumArgumentException
                        ("SheetSide", (int)m_eSheetSide, m_eSheetSide.GetType());
            }

            string FileName = String.Format("{0}_{1}_{2}_{3}_{4}_{5}_{6}",
                ADD_WINDOWS_FONT_FILE_NAME,
                sSheet,
                this.m_nSubSheetX,
                this.m_nSubSheetY,
                this.m_nCreateOrder,
                this.m_oDesignObject.ObjectType,
                nNum);
            FileName = System.IO.Path.ChangeExtension(FileName, Extention);

            return FileName;
        }
        #endregion
    }
}
