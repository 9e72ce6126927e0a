/*
 * Sets up a body command builder's state. After the base constructor has taken the layout name and
 * printer, it copies the sheet, print-detail and operation settings, creates an MLEdit for the
 * printer's encoding, and fills three template tables. Body templates are keyed by an item type
 * and an optional sub-key. They mix literal caret commands with &name& tokens that match keys of
 * the replace table, #name# tokens that match keys of the conditional table (whose second field
 * names a condition), and [Field] placeholders. Four arrays then list types whose body entries are
 * split by sub-key, and an empty GeneratedCommand is created last.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TELRIVIA.MLV5.Common;
using TELRIVIA.MLV5.Common.Printer;
using TELRIVIA.MLV5.Common.Print;
using TELRIVIA.MLV5.Common.File.Data;
using TELRIVIA.MLV5.Common.Design.Data;
using TELRIVIA.MLV5.Common.Input.Data;
using TELRIVIA.MLV5.Common.Design;

namespace TELRIVIA.MLV5.Common.Print
{
    /// <summary>
    /// ボディのコマンド生成
    /// </summary>
    public partial class BodyCommandBuilder : CommandBuilder
    {
        /// <summary>
        /// 生成済みコマンドを格納
        /// </summary>
        private List<byte[]> m_oBodyCommand = new List<byte[]>();

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="sLayoutName">レイアウト名</param>
        /// <param name="oLayoutFile">レイアウトファイル</param>
        public BodyCommandBuilder(string sLayoutName, MLFile oLayoutFile, Printer.Printer oPrinter, PrintOperationSettings oPrintOperationSettings, List<SequencePrinterInfo> oSequencePrinterInfos)
            : base(sLayoutName, oPrinter)
        {
            // Holds the caller's list by reference rather than a copy, so entries the caller adds
            // or removes afterwards are seen through this field; a null argument is stored as null
            // with no check here.
            m_oSequencePrinterInfos = oSequencePrinterInfos;

            // Set to true unconditionally, so every BodyCommandBuilder starts with this flag on no
            // matter which layout, printer or settings it is given; any other value has to be set
            // after construction.
            m_bIsA1Enabled = true;

            //---内部変数を初期化
            m_oSheetSettings = oLayoutFile.DesignSettings.SheetSettings;
            // Both this and the sheet settings read oLayoutFile.DesignSettings, so a null layout
            // file or null DesignSettings ends construction with a NullReferenceException before
            // MLEdit or any of the template tables below are created.
            m_oPrintDetailSettings = oLayoutFile.DesignSettings.PrintDetailSettings;
            // Operation settings come from the argument, not from the layout file, so one layout
            // can be printed with different operation settings by passing a different object; the
            // value is stored without a null check.
            m_oPrintOperationSettings = oPrintOperationSettings;
            // The base constructor and field initializers run before this body, so
            // m_oPrinterEncoding must already be non-null when this line runs; otherwise a
            // NullReferenceException stops construction before any template table exists. MLEdit
            // receives the encoding's WebName string rather than the Encoding object itself.
            m_oMLEdit = new MLEdit(m_oPrinterEncoding.Encoding.WebName);


            //---置換用格式---//
            m_oReplaceFormatList = new ArrayOfBodyCommandFormat() { 
                new BodyCommandFormat("&Locate&", "", "^%[Rotate]^V[Vertical]^H[Horizontal]"),
                new BodyCommandFormat("&PitchEtx&", "", "^P[Pitch]^L[ExpandX][ExpandY]"),
                new BodyCommandFormat("&Outline&", "", "[Width],[Height],[Decoration]"),
                new BodyCommandFormat("&Barcode&", "", "[BarExpand][BarHeight]"),
                new BodyCommandFormat("&BarRatio&", "", "[NarrowSpace][WideSpace][NarrowBar][WideBar]"),
            };
            //---置換用格式---//

            //---Replace条件付き置換用格式---//
            m_oReplaceAnyFormatList = new ArrayOfBodyCommandFormat() { 
                new BodyCommandFormat("#Newline#", "Newline", "^E[Newline]"),
                new BodyCommandFormat("#Counter#", "Counter", "^F[SameSheet][CountValue],[CounterLength],[InvalidLength],[DecimalHex]"),
                new BodyCommandFormat("#PropStart#", "Prop", "^PS"),
                new BodyCommandFormat("#PropEnd#", "Prop", "^PR"),
                new BodyCommandFormat("#TwoColorStart#", "TwoColor", "^2C1"),
                new BodyCommandFormat("#TwoColorEnd#", "TwoColor", "^2C0"),
                new BodyCommandFormat("#Description#", "Description", "^[Description][Explanation]"),
                new BodyCommandFormat("#SQRCipherManual#", "SQRCipherManual", "^DR[CipherDataMode],[Cipher]"),
                new BodyCommandFormat("#SQRCipherAuto#", "SQRCipherAuto", "^DJ[CipherLength],[Cipher]"),
                new BodyCommandFormat("#MaxiMode2or3#", "MaxiMode2or3", ",[ServiceClass],[CountryCode],[PostCode]"),
            };
            //---Replace条件付き置換用格式---//

            //---先頭コマンドとボディコマンド生成用定義---//
            m_oBodyCommandFormatList = new ArrayOfBodyCommandFormat() { 
                //---TextString---//
                new BodyCommandFormat("SATOC_U", "", "&Locate&&PitchEtx&#Counter##Newline##TwoColorStart#^U[Data]#TwoColorEnd#"),
                new BodyCommandFormat("SATOC_S", "", "&Locate&&PitchEtx&#Counter##Newline##TwoColorStart#^S[Data]#TwoColorEnd#"),
                new BodyCommandFormat("SATOC_M", "", "&Locate&&PitchEtx&#Counter##Newline##TwoColorStart#^M[Data]#TwoColorEnd#"),
                new BodyCommandFormat("U", "", "&Locate&&PitchEtx&#Counter##Newline##TwoColorStart#^U[Data]#TwoColorEnd#"),
                new BodyCommandFormat("S", "", "&Locate&&PitchEtx&#Counter##Newline##TwoColorStart#^S[Data]#TwoColorEnd#"),
                new BodyCommandFormat("M", "", "&Locate&&PitchEtx&#Counter##Newline##TwoColorStart#^M[Data]#TwoColorEnd#"),
                new BodyCommandFormat("WB", "", "&Locate&&PitchEtx&#Counter##Newline##TwoColorStart#^WB[Smoothing][Data]#TwoColorEnd#"),
                new BodyCommandFormat("WL", "", "&Locate&&PitchEtx&#Counter##Newline##TwoColorStart#^WL[Smoothing][Data]#TwoColorEnd#"),
                new BodyCommandFormat("X1", "", "&Locate&&PitchEtx&#Counter##Newline##TwoColorStart##PropStart#^X1,[Data]#PropEnd##TwoColorEnd#"),
                new BodyCommandFormat("X2", "", "&Locate&&PitchEtx&#Counter##Newline##TwoColorStart##PropStart#^X2,[Data]#PropEnd##TwoColorEnd#"),
                new BodyCommandFormat("X3", "", "&Locate&&PitchEtx&#Counter##Newline##TwoColorStart##PropStart#^X3,[Data]#PropEnd##TwoColorEnd#"),
                new BodyCommandFormat("X7", "", "&Locate&&PitchEtx&#Counter##Newline#^X7,[Data]"),
                new BodyCommandFormat("X20", "", "&Locate&&PitchEtx&#Counter##Newline##TwoColorStart##PropStart#^X20,[Data]#PropEnd##TwoColorEnd#"),
                new BodyCommandFormat("X21", "", "&Locate&&PitchEtx&#Counter##Newline##TwoColorStart##PropStart#^X21,[Data]#PropEnd##TwoColorEnd#"),
                new BodyCommandFormat("X22", "", "&Locate&&PitchEtx&#Counter##Newline##TwoColorStart##PropStart#^X22,[Data]#PropEnd##TwoColorEnd#"),
                new BodyCommandFormat("X23", "", "&Locate&&PitchEtx&#Counter##Newline##TwoColorStart##PropStart#^X23,[Smoothing][Data]#PropEnd##TwoColorEnd#"),
                new BodyCommandFormat("X24", "", "&Locate&&PitchEtx&#Counter##Newline##TwoColorStart##PropStart#^X24,[Smoothing][Data]#PropEnd##TwoColorEnd#"),
                new BodyCommandFormat("XU", "", "&Locate&&PitchEtx&#Counter##Newline##TwoColorStart##PropStart#^XU[Data]#PropEnd##TwoColorEnd#"),
                new BodyCommandFormat("XS", "", "&Locate&&PitchEtx&#Counter##Newline##TwoColorStart##PropStart#^XS[Data]#PropEnd##TwoColorEnd#"),
                new BodyCommandFormat("XM", "", "&Locate&&PitchEtx&#Counter##Newline##TwoColorStart##PropStart#^XM[Data]#PropEnd##TwoColorEnd#"),
                new BodyCommandFormat("XB", "", "&Locate&&PitchEtx&#Counter##Newline##TwoColorStart##PropStart#^XB[Smoothing][Data]#PropEnd##TwoColorEnd#"),
                new BodyCommandFormat("XL", "", "&Locate&&PitchEtx&#Counter##Newline##TwoColorStart##PropStart#^XL[Smoothing][Data]#PropEnd##TwoColorEnd#"),
                new BodyCommandFormat("X70", "", "&Locate&&PitchEtx&#Counter##Newline##TwoColorStart##PropStart#^X70,[Data]#PropEnd##TwoColorEnd#"),
                new BodyCommandFormat("X71", "", "&Locate&&PitchEtx&#Counter##Newline##TwoColorStart##PropStart#^X71,[Data]#PropEnd##TwoColorEnd#"),
                new BodyCommandFormat("X72", "", "&Locate&&PitchEtx&#Counter##Newline##TwoColorStart##PropStart#^X72,[Data]#PropEnd##TwoColorEnd#"),
                new BodyCommandFormat("X73", "", "&Locate&&PitchEtx&#Counter##Newline##TwoColorStart##PropStart#^X73,[Data]#PropEnd##TwoColorEnd#"),
                new BodyCommandFormat("X74", "", "&Locate&&PitchEtx&#Counter##Newline##TwoColorStart##PropStart#^X74,[Data]#PropEnd##TwoColorEnd#"),
                new BodyCommandFormat("X75", "", "&Locate&&PitchEtx&#Counter##Newline##TwoColorStart##PropStart#^X75,[Data]#PropEnd##TwoColorEnd#"),
                new BodyCommandFormat("X76", "", "&Locate&&PitchEtx&#Counter##Newline##TwoColorStart##PropStart#^X76,[Data]#PropEnd##TwoColorEnd#"),
                new BodyCommandFormat("X77", "", "&Locate&&PitchEtx&#Counter##Newline##TwoColorStart##PropStart#^X77,[Data]#PropEnd##TwoColorEnd#"),
                new BodyCommandFormat("POP", "", "&Locate&&PitchEtx&#Counter##Newline##TwoColorStart##PropStart#^PP,0[Data]#PropEnd##TwoColorEnd#"),
                new BodyCommandFormat("OCR_A", "", "&Locate&&PitchEtx&#Counter##Newline##TwoColorStart#^OA[Data]#TwoColorEnd#"),
                new BodyCommandFormat("OCR_A_None_Description", "", "&Locate&&PitchEtx&#Counter##Newline##TwoColorStart#^OA[Data]#TwoColorEnd#"),
                new BodyCommandFormat("OCR_B", "", "&Locate&&PitchEtx&#Counter##Newline##TwoColorStart#^OB[Data]#TwoColorEnd#"),
                new BodyCommandFormat("OCR_B_None_Description", "", "&Locate&&PitchEtx&#Counter##Newline##TwoColorStart#^OB[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji16", "", "&Locate&&PitchEtx&#Newline##TwoColorStart#^K8B[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji16", "Smoothing", "&Locate&&PitchEtx&#Newline##TwoColorStart#^K8C[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji16", "Bold", "&Locate&&PitchEtx&#Newline##TwoColorStart#^K8D[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji16", "Smoothing & Bold", "&Locate&&PitchEtx&#Newline##TwoColorStart#^K8E[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji16", "Vertical", "&Locate&&PitchEtx&#Newline##TwoColorStart#^k8B[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji16", "Vertical & Smoothing", "&Locate&&PitchEtx&#Newline##TwoColorStart#^k8C[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji16", "Vertical & Bold", "&Locate&&PitchEtx&#Newline##TwoColorStart#^k8D[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji16", "Vertical & Smoothing & Bold", "&Locate&&PitchEtx&#Newline##TwoColorStart#^k8E[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji22", "", "&Locate&&PitchEtx&#Newline##TwoColorStart#^KAB[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji22", "Smoothing", "&Locate&&PitchEtx&#Newline##TwoColorStart#^KAC[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji22", "Bold", "&Locate&&PitchEtx&#Newline##TwoColorStart#^KAD[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji22", "Smoothing & Bold", "&Locate&&PitchEtx&#Newline##TwoColorStart#^KAE[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji22", "Vertical", "&Locate&&PitchEtx&#Newline##TwoColorStart#^kAB[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji22", "Vertical & Smoothing", "&Locate&&PitchEtx&#Newline##TwoColorStart#^kAC[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji22", "Vertical & Bold", "&Locate&&PitchEtx&#Newline##TwoColorStart#^kAD[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji22", "Vertical & Smoothing & Bold", "&Locate&&PitchEtx&#Newline##TwoColorStart#^kAE[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji22MB", "", "&Locate&&PitchEtx&#Newline##TwoColorStart#^K3B[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji22MB", "Smoothing", "&Locate&&PitchEtx&#Newline##TwoColorStart#^K3C[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji22MB", "Bold", "&Locate&&PitchEtx&#Newline##TwoColorStart#^K3D[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji22MB", "Smoothing & Bold", "&Locate&&PitchEtx&#Newline##TwoColorStart#^K3E[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji22MB", "Vertical", "&Locate&&PitchEtx&#Newline##TwoColorStart#^k3B[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji22MB", "Vertical & Smoothing", "&Locate&&PitchEtx&#Newline##TwoColorStart#^k3C[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji22MB", "Vertical & Bold", "&Locate&&PitchEtx&#Newline##TwoColorStart#^k3D[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji22MB", "Vertical & Smoothing & Bold", "&Locate&&PitchEtx&#Newline##TwoColorStart#^k3E[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji24", "", "&Locate&&PitchEtx&#Newline##TwoColorStart#^K9B[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji24", "Smoothing", "&Locate&&PitchEtx&#Newline##TwoColorStart#^K9C[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji24", "Bold", "&Locate&&PitchEtx&#Newline##TwoColorStart#^K9D[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji24", "Smoothing & Bold", "&Locate&&PitchEtx&#Newline##TwoColorStart#^K9E[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji24", "Vertical", "&Locate&&PitchEtx&#Newline##TwoColorStart#^k9B[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji24", "Vertical & Smoothing", "&Locate&&PitchEtx&#Newline##TwoColorStart#^k9C[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji24", "Vertical & Bold", "&Locate&&PitchEtx&#Newline##TwoColorStart#^k9D[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji24", "Vertical & Smoothing & Bold", "&Locate&&PitchEtx&#Newline##TwoColorStart#^k9E[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji32", "", "&Locate&&PitchEtx&#Newline##TwoColorStart#^KBB[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji32", "Smoothing", "&Locate&&PitchEtx&#Newline##TwoColorStart#^KBC[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji32", "Bold", "&Locate&&PitchEtx&#Newline##TwoColorStart#^KBD[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji32", "Smoothing & Bold", "&Locate&&PitchEtx&#Newline##TwoColorStart#^KBE[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji32", "Vertical", "&Locate&&PitchEtx&#Newline##TwoColorStart#^kBB[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji32", "Vertical & Smoothing", "&Locate&&PitchEtx&#Newline##TwoColorStart#^kBC[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji32", "Vertical & Bold", "&Locate&&PitchEtx&#Newline##TwoColorStart#^kBD[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji32", "Vertical & Smoothing & Bold", "&Locate&&PitchEtx&#Newline##TwoColorStart#^kBE[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji40", "", "&Locate&&PitchEtx&#Newline##TwoColorStart#^KDB[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji40", "Smoothing", "&Locate&&PitchEtx&#Newline##TwoColorStart#^KDC[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji40", "Bold", "&Locate&&PitchEtx&#Newline##TwoColorStart#^KDD[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji40", "Smoothing & Bold", "&Locate&&PitchEtx&#Newline##TwoColorStart#^KDE[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji40", "Vertical", "&Locate&&PitchEtx&#Newline##TwoColorStart#^kDB[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji40", "Vertical & Smoothing", "&Locate&&PitchEtx&#Newline##TwoColorStart#^kDC[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji40", "Vertical & Bold", "&Locate&&PitchEtx&#Newline##TwoColorStart#^kDD[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Kanji40", "Vertical & Smoothing & Bold", "&Locate&&PitchEtx&#Newline##TwoColorStart#^kDE[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Outline", "", "&Locate&^P[Pitch]#Counter##Newline##TwoColorStart#^$B,&Outline&^$=[Data]#TwoColorEnd#"),
                new BodyCommandFormat("Outline", "Proportional", "&Locate&^P[Pitch]#Counter##Newline##TwoColorStart#^$A,&Outline&^$=[Data]#TwoColorEnd#"),
                new BodyCommandFormat("OutlineKanji", "", "&Locate&^P[Pitch]#Newline##TwoColorStart#^$L,&Outline&^$=[Data]#TwoColorEnd#"),
                new BodyCommandFormat("OutlineKanji", "Vertical", "&Locate&^P[Pitch]#Newline##TwoColorStart#^$l,&Outline&^$=[Data]#TwoColorEnd#"),
                //---Barcode---//
                new BodyCommandFormat("JanEan13", "", "&Locate&#Counter#^B3&Barcode&[Data]"),
                new BodyCommandFormat("JanEan13", "Guardbar", "&Locate&#Counter#^D3&Barcode&[Data]#Description#"),
                new BodyCommandFormat("JanEan8", "", "&Locate&#Counter#^B4&Barcode&[Data]"),
                new BodyCommandFormat("JanEan8", "Guardbar", "&Locate&#Counter#^D4&Barcode&[Data]#Description#"),
                new BodyCommandFormat("Codabar", "1:2", "&Locate&#Counter#^D0&Barcode&[Data]"),
                new BodyCommandFormat("Codabar", "1:3", "&Locate&#Counter#^B0&Barcode&[Data]"),
                new BodyCommandFormat("Codabar", "2:5", "&Locate&#Counter#^BD0&Barcode&[Data]"),
                new BodyCommandFormat("Codabar", "Free", "&Locate&#Counter#^BT0&BarRatio&^BW&Barcode&[Data]"),
                new BodyCommandFormat("Code39", "1:2", "&Locate&#Counter#^D1&Barcode&[Data]"),
                new BodyCommandFormat("Code39", "1:3", "&Locate&#Counter#^B1&Barcode&[Data]"),
                new BodyCommandFormat("Code39", "2:5", "&Locate&#Counter#^BD1&Barcode&[Data]"),
                new BodyCommandFormat("Code39", "Free", "&Locate&#Counter#^BT1&BarRatio&^BW&Barcode&[Data]"),
                new BodyCommandFormat("Itf", "1:2", "&Locate&#Counter#^D2&Barcode&[Data]"),
                new BodyCommandFormat("Itf", "1:3", "&Locate&#Counter#^B2&Barcode&[Data]"),
                new BodyCommandFormat("Itf", "2:5", "&Locate&#Counter#^BD2&Barcode&[Data]"),
                new BodyCommandFormat("Itf", "Free", "&Locate&#Counter#^BT2&BarRatio&^BW&Barcode&[Data]"),
                new BodyCommandFormat("Industrial2of5", "1:2", "&Locate&#Counter#^D5&Barcode&[Data]"),
                new BodyCommandFormat("Industrial2of5", "1:3", "&Locate&#Counter#^B5&Barcode&[Data]"),
                new BodyCommandFormat("Industrial2of5", "2:5", "&Locate&#Counter#^BD5&Barcode&[Data]"),
                new BodyCommandFormat("Industrial2of5", "Free", "&Locate&#Counter#^BT5&BarRatio&^BW&Barcode&[Data]"),
                new BodyCommandFormat("Matrix2of5", "1:2", "&Locate&#Counter#^D6&Barcode&[Data]"),
                new BodyCommandFormat("Matrix2of5", "1:3", "&Locate&#Counter#^B6&Barcode&[Data]"),
                new BodyCommandFormat("Matrix2of5", "2:5", "&Locate&#Counter#^BD6&Barcode&[Data]"),
                new BodyCommandFormat("Matrix2of5", "Free", "&Locate&#Counter#^BT6&BarRatio&^BW&Barcode&[Data]"),
                new BodyCommandFormat("ShortCodabar", "", "&Locate&#Counter#^D7&Barcode&[Data]"),
                new BodyCommandFormat("SatocCodabar", "", "&Locate&#Counter#^B7&Barcode&[Data]"),
                new BodyCommandFormat("Code93", "", "&Locate&#Counter#^BC&Barcode&[Code93DataLength][Data]"),
                new BodyCommandFormat("Code128", "", "&Locate&#Counter#^BG&Barcode&[StartCode][Data]"),
                new BodyCommandFormat("UpcE", "", "&Locate&#Counter#^BE&Barcode&[Data]"),
                new BodyCommandFormat("StdCartonId_Gs1_128", "", "&Locate&#Counter#^BI&Barcode&[DescriptionPos][Data]"),
                new BodyCommandFormat("UpcA_Printer", "", "&Locate&#Counter#^BH&Barcode&[Data]"),
                new BodyCommandFormat("UpcA_Printer", "Guardbar", "&Locate&#Counter#^DH&Barcode&[Data]#Description#"),
                new BodyCommandFormat("UpcA", "", "&Locate&#Counter#^BH&Barcode&0[Data]"),
                new BodyCommandFormat("UpcA", "Guardbar", "&Locate&#Counter#^DH&Barcode&0[Data]#Description#"),
                new BodyCommandFormat("Gs1_128", "", "&Locate&#Counter#^BG&Barcode&[Data]"),
                //---GSDatabar---//
                new BodyCommandFormat("Gs1DataBar_Omnidirectional", "", "&Locate&#Counter#^EU01[BarExpand][Data]"),
                new BodyCommandFormat("Gs1DataBar_Truncated", "", "&Locate&#Counter#^EU02[BarExpand][Data]"),
                new BodyCommandFormat("Gs1DataBar_Stacked", "", "&Locate&#Counter#^EU03[BarExpand][Data]"),
                new BodyCommandFormat("Gs1DataBar_StackedOmnidirectional", "", "&Locate&#Counter#^EU04[BarExpand][Data]"),
                new BodyCommandFormat("Gs1DataBar_Limited", "", "&Locate&#Counter#^EU05[BarExpand][Data]"),
                new BodyCommandFormat("Gs1DataBar_Expanded", "", "&Locate&#Counter#^EU06[BarExpand]22[Data]"),
                new BodyCommandFormat("Gs1DataBar_ExpandedStacked", "", "&Locate&#Counter#^EU06[BarExpand][Segment][Data]"),
                new BodyCommandFormat("Gs1DataBar_OmnidirectionalComposite", "", "&Locate&#Counter#^EU01[BarExpand][Data]"),
                new BodyCommandFormat("Gs1DataBar_TruncatedComposite", "", "&Locate&#Counter#^EU02[BarExpand][Data]"),
                new BodyCommandFormat("Gs1DataBar_StackedComposite", "", "&Locate&#Counter#^EU03[BarExpand][Data]"),
                new BodyCommandFormat("Gs1DataBar_StackedOmnidirectionalComposite", "", "&Locate&#Counter#^EU04[BarExpand][Data]"),
                new BodyCommandFormat("Gs1DataBar_LimitedComposite", "", "&Locate&#Counter#^EU05[BarExpand][Data]"),
                new BodyCommandFormat("Gs1DataBar_ExpandedComposite", "", "&Locate&#Counter#^EU06[BarExpand]22[Data]"),
                new BodyCommandFormat("Gs1DataBar_ExpandedStackedComposite", "", "&Locate&#Counter#^EU06[BarExpand][Segment][Data]"),
                //---GS1Composite---//
                new BodyCommandFormat("UpcA_Composite", "", "&Locate&#Counter#^EU07[BarExpand][Data]"),
                new BodyCommandFormat("UpcE_Composite", "", "&Locate&#Counter#^EU08[BarExpand][Data]"),
                new BodyCommandFormat("Ean13_Composite", "", "&Locate&#Counter#^EU09[BarExpand][Data]"),
                new BodyCommandFormat("Ean8_Composite", "", "&Locate&#Counter#^EU10[BarExpand][Data]"),
                new BodyCommandFormat("Gs1_128_CompositeCCAB", "", "&Locate&#Counter#^EU11&Barcode&[Data]"),
                new BodyCommandFormat("Gs1_128_CompositeCCC", "", "&Locate&#Counter#^EU12&Barcode&[Data]"),
                //---Symbol---//
                new BodyCommandFormat("Pdf417", "", "&Locate&^2D10,[ModuleWidth],[ModuleHeight],[SecurityLevel],[DataCodeword],[SymbolLines],[Truncate]^DN[DataLength],[Data]"),
                new BodyCommandFormat("MicroPdf", "standard", "&Locate&^2D12,[ModuleWidth],[ModuleHeight],[MicroPdfDataCodeword],[SymbolLines],0^DS[Data]"),
                new BodyCommandFormat("MicroPdf", "binary", "&Locate&^2D12,[ModuleWidth],[ModuleHeight],[MicroPdfDataCodeword],[SymbolLines],1^DN[DataLength],[Data]"),
                new BodyCommandFormat("DataMatrix", "", "&Locate&^2D50,[CellSizeX],[CellSizeY],[CellNumber],[CellLines]^DN[DataLengthDataMatrix],[Data]"),
                new BodyCommandFormat("Gs1_DataMatrix", "", "&Locate&^2D51,[CellSizeX],[CellSizeY],[CellNumber],[CellLines]^DN[DataLengthGS1DataMatrix],^1[Data]"),
                new BodyCommandFormat("QrCode_Model1", "Manual", "&Locate&^2D31,[ErrorCollectionLevel],[CellSize],0,0^DS[DataMode],[Data]"),
                new BodyCommandFormat("QrCode_Model1", "Auto", "&Locate&^2D31,[ErrorCollectionLevel],[CellSize],1,0^DN[DataLength],[Data]"),
                new BodyCommandFormat("QrCode_Model1", "Binary", "&Locate&^2D31,[ErrorCollectionLevel],[CellSize],0,0^DN[DataLength],[Data]"),
                new BodyCommandFormat("QrCode_Model1", "Manual & Version", "&Locate&^2D31,[ErrorCollectionLevel],[CellSize],0,0^QV[Version]^DS[DataMode],[Data]"),
                new BodyCommandFormat("QrCode_Model1", "Auto & Version", "&Locate&^2D31,[ErrorCollectionLevel],[CellSize],1,0^QV[Version]^DN[DataLength],[Data]"),
                new BodyCommandFormat("QrCode_Model1", "Binary & Version", "&Locate&^2D31,[ErrorCollectionLevel],[CellSize],0,0^QV[Version]^DN[DataLength],[Data]"),
                new BodyCommandFormat("QrCode_Model2", "Manual", "&Locate&^2D30,[ErrorCollectionLevel],[CellSize],0,0^DS[DataMode],[Data]"),
                new BodyCommandFormat("QrCode_Model2", "Auto", "&Locate&^2D30,[ErrorCollectionLevel],[CellSize],1,0^DN[DataLength],[Data]"),
                new BodyCommandFormat("QrCode_Model2", "Binary", "&Locate&^2D30,[ErrorCollectionLevel],[CellSize],0,0^DN[DataLength],[Data]"),
                new BodyCommandFormat("QrCode_Model2", "Manual & Version", "&Locate&^2D30,[ErrorCollectionLevel],[CellSize],0,0^QV[Version]^DS[DataMode],[Data]"),
                new BodyCommandFormat("QrCode_Model2", "Auto & Version", "&Locate&^2D30,[ErrorCollectionLevel],[CellSize],1,0^QV[Version]^DN[DataLength],[Data]"),
                new BodyCommandFormat("QrCode_Model2", "Binary & Version", "&Locate&^2D30,[ErrorCollectionLevel],[CellSize],0,0^QV[Version]^DN[DataLength],[Data]"),
                new BodyCommandFormat("Gs1_QrCode", "Auto", "&Locate&^2D34,[ErrorCollectionLevel],[CellSize]^DN[DataLength],[Data]"),
                new BodyCommandFormat("Gs1_QrCode", "Auto & Version", "&Locate&^2D34,[ErrorCollectionLevel],[CellSize]^QV[Version]^DN[DataLength],[Data]"),
                new BodyCommandFormat("SecurityQr", "Manual", "&Locate&^2D33,[ErrorCollectionLevel],[CellSize],0,0^DK[CipherKey]#SQRCipherManual#^DS[DataMode],[Data]"),
                new BodyCommandFormat("SecurityQr", "Auto", "&Locate&^2D33,[ErrorCollectionLevel],[CellSize],1,0^DK[CipherKey]#SQRCipherAuto#^DN[DataLength],[Data]"),
                new BodyCommandFormat("SecurityQr", "Binary", "&Locate&^2D33,[ErrorCollectionLevel],[CellSize],0,0^DK[CipherKey]#SQRCipherManual#^DN[DataLength],[Data]"),
                new BodyCommandFormat("MicroQr", "Manual", "&Locate&^2D32,[MicroQRErrorCollectionLevel],[CellSize],0^DS[DataMode],[Data]"),
                new BodyCommandFormat("MicroQr", "Auto", "&Locate&^2D32,[MicroQRErrorCollectionLevel],[CellSize],1^DN[DataLength],[Data]"),
                new BodyCommandFormat("MicroQr", "Binary", "&Locate&^2D32,[MicroQRErrorCollectionLevel],[CellSize],0^DN[DataLength],[Data]"),
                new BodyCommandFormat("MicroQr", "Manual & Version", "&Locate&^2D32,[MicroQRErrorCollectionLevel],[CellSize],0^QV[Version]^DS[DataMode],[Data]"),
                new BodyCommandFormat("MicroQr", "Auto & Version", "&Locate&^2D32,[MicroQRErrorCollectionLevel],[CellSize],1^QV[Version]^DN[DataLength],[Data]"),
                new BodyCommandFormat("MicroQr", "Binary & Version", "&Locate&^2D32,[MicroQRErrorCollectionLevel],[CellSize],0^QV[Version]^DN[DataLength],[Data]"),
                new BodyCommandFormat("MaxiCode", "", "&Locate&^2D20,[Mode]#MaxiMode2or3#^DN[DataLength],[Data]"),
                //---Graphic---//
                new BodyCommandFormat("Graphic", "", "&Locate&#TwoColorStart#^GB[GraphicWidth][GraphicHeight][Bitmap]#TwoColorEnd#"),
                new BodyCommandFormat("Graphic", "IsGraphicCommandConvert", "&Locate&#TwoColorStart#^GD[GraphicWidth][GraphicHeight][Bitmap]#TwoColorEnd#"),
                new BodyCommandFormat("VerticalLine", "", "&Locate&#TwoColorStart#^FW[LineWidth]V[LineLength]#TwoColorEnd#"),
                new BodyCommandFormat("HorizontalLine", "", "&Locate&#TwoColorStart#^FW[LineWidth]H[LineLength]#TwoColorEnd#"),
                new BodyCommandFormat("Rectangle", "", "&Locate&#TwoColorStart#^FW[LineWidthY][LineWidthX]V[LineLengthY]H[LineLengthX]#TwoColorEnd#"),
                new BodyCommandFormat("Triangle", "", "&Locate&#TwoColorStart#^FT,[SideLength],[TriangleLineWidth],[BaseLength],[TriangleGrayscale]#TwoColorEnd#"),
                new BodyCommandFormat("Arc", "", "&Locate&#TwoColorStart#^FC,[Radius],[ArcLineWidth],[ArcType],[ArcGrayscale]#TwoColorEnd#"),
                new BodyCommandFormat("Reverse", "", "&Locate&^([ReverseWidth],[ReverseHeight]"),
                new BodyCommandFormat("RedArea", "", "^2S[HeadBlock]V[VerticalStart]Y[VerticalEnd]"),
                new BodyCommandFormat("RFID", "", "^RK[InletType],[ErrorDisregard],D[RfidDataLength],[Data]"),
            };
            //---先頭コマンドとボディコマンド生成用定義---//

            //---サブキーを持つシンボル---//
            m_oSubKeyGuardbarSymbol = new string[] { "JanEan13", "JanEan8", "UpcA_Printer", "UpcA" };
            // Together with the guardbar list, these arrays name types whose body entries are told
            // apart by sub-key. Each ratio type has four entries with sub-keys "1:2", "1:3", "2:5"
            // and "Free". For Code39 these start with ^D1, ^B1, ^BD1 and ^BT1, and only "Free"
            // adds &BarRatio& and ^BW. Each guardbar type has one entry with an empty sub-key and
            // one with "Guardbar", and only the "Guardbar" entry ends with #Description#.
            m_oSubKeyRatioSymbol = new string[] { "Codabar", "Code39", "Itf", "Industrial2of5", "Matrix2of5" };
            // MicroPdf has no entry with an empty sub-key, only "standard" and "binary". The
            // standard template ends its ^2D12 parameters with 0 and sends ^DS[Data], while the
            // binary one ends with 1 and sends ^DN[DataLength],[Data]. Other types also have
            // sub-keyed entries yet appear in none of these arrays: each KanjiNN type has eight,
            // where a Vertical sub-key turns K into k and the last letter B, C, D or E marks none,
            // Smoothing, Bold or both.
            m_oSubKeyDataSymbol = new string[] { "MicroPdf" };
            // These types use Manual, Auto and Binary sub-keys, each with an "& Version" variant
            // that inserts ^QV[Version] before the data command; Gs1_QrCode has only Auto and Auto
            // & Version. In the QrCode_Model2 templates, Auto puts 1 after [CellSize] and uses
            // ^DN[DataLength],[Data], Manual puts 0 and uses ^DS[DataMode],[Data], and Binary puts
            // 0 but still uses ^DN. SecurityQr also adds ^DK[CipherKey], followed by
            // #SQRCipherAuto# for Auto and #SQRCipherManual# for Manual and Binary.
            m_oSubKeyAutoSymbol = new string[] { "QrCode_Model1", "QrCode_Model2", "SecurityQr", "MicroQr", "Gs1_QrCode" };
            //---サブキーを持つシンボル---//

            m_oPregeneratedCommand = new GeneratedCommand();
        }
    }
}
