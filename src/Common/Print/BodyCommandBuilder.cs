/*
 * Holds the private state of BodyCommandBuilder, a partial subclass of CommandBuilder. No field is
 * initialized here, so reference fields start null, numeric fields start at 0 and the bool starts
 * false. Only the class's own members can read or set these fields.
 */
using System.Collections.Generic;

using System.Printing;
using System.Printing.Interop;

using TELRIVIA.MLV5.Common.Design.Data;
using TELRIVIA.MLV5.Common.File.Data;
using TELRIVIA.MLV5.Common.Printer;
using TELRIVIA.MLV5.Common.Input.Data;

namespace TELRIVIA.MLV5.Common.Print
{
    /// <summary>
    /// Body部フォーマット生成クラス
    /// </summary>
    public partial class BodyCommandBuilder : CommandBuilder
    {
        #region member variables of BodyCommandBuilder

        private List<SequencePrinterInfo> m_oSequencePrinterInfos;

        private MLFile m_oLayoutFile;
        private MLFile m_oGlobalFile;

        private bool m_bIsA1Enabled;

        private SheetSettings m_oSheetSettings;
        private PrintDetailSettings m_oPrintDetailSettings;
        private PrintOperationSettings m_oPrintOperationSettings;

        private int m_nOffsetV;
        private int m_nOffsetH;

        /// <summary>
        /// The three lists share the nested ArrayOfBodyCommandFormat type but are separate fields.
        /// </summary>
        private BodyCommandBuilder.ArrayOfBodyCommandFormat m_oReplaceFormatList;
        private BodyCommandBuilder.ArrayOfBodyCommandFormat m_oReplaceAnyFormatList;
        private BodyCommandBuilder.ArrayOfBodyCommandFormat m_oBodyCommandFormatList;

        private string[] m_oSubKeyGuardbarSymbol;
        private string[] m_oSubKeyRatioSymbol;
        private string[] m_oSubKeyDataSymbol;
        private string[] m_oSubKeyAutoSymbol;

        private MLEdit m_oMLEdit;
        /// <summary>
        /// Stays null until some member assigns it.
        /// </summary>
        private GeneratedCommand m_oPregeneratedCommand;

        private TraceLogHandler m_oTraceLogHandler;
        private WinFontLogHandler m_oWinFontLogHandler;
        /// <summary>
        /// Plain int count with no bound checked here.
        /// </summary>
        private int m_nWinFontLogDrawingNumOfTimes;

        #endregion
    }
}
