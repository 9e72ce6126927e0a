/*
 * Turns three kinds of design objects (two-dimensional codes, composite symbols and graphics) into
 * printer command bytes for the body of a print job. Each builder follows the same path. It
 * rejects objects the printer's info does not list as supported, resets the shared
 * m_oPregeneratedCommand, and fetches a text template with GetCommand. It then fills the location
 * and the bracketed placeholders with ReplaceLocateCommand and ReplaceBodyParam, and converts the
 * template to bytes. Finally it splices the encoded payload in at the [Data] tag with
 * ReplaceByteData and hands the result to RegistCommand. The payload is spliced in as bytes rather
 * than as text because its encoding can differ from the template's.
 */
using System;
using System.Linq;
using System.Text;
using TELRIVIA.MLV5.Common.Design;
using TELRIVIA.MLV5.Common.Design.Data;
using TELRIVIA.MLV5.Common.Design.Data.Base;
using TELRIVIA.MLV5.Common.File.Data;
using TELRIVIA.MLV5.Common.Input.Data;
using TELRIVIA.MLV5.Common.Printer;

namespace TELRIVIA.MLV5.Common.Print
{
	using Graphic = TELRIVIA.MLV5.Common.Design.Data.Graphic;
	public partial class BodyCommandBuilder : CommandBuilder
	{
		private void BuildTwoDimensionCodeObjectCommand(TwoDimensionCode oTwoDimensionCode, string sDesignObjectData)
		{
			// The symbol type must appear in the printer's SupportSymbols list; otherwise nothing
			// is built and E_NotSupportCommand is thrown.
			if (!m_oPrinter.PrinterInfo.SupportSymbols.Any((SupportSymbols oElement) => oElement.Type == oTwoDimensionCode.TwoDimensionCodeType))
			{
				throw new BodyCommandBuilderException("E_NotSupportCommand");
			}
			// These stay null for symbol types the switch does not name, and GetSumbolSubKey
			// receives them as null.
			EnumMicroPDFMode? enumMicroPDFMode = null;
			EnumInputMode? enumInputMode = null;
			bool bSecurityQR = false;
			switch (oTwoDimensionCode.TwoDimensionCodeType)
			{
			case EnumSymbolTypes.MicroPdf:
				enumMicroPDFMode = (oTwoDimensionCode.TwoDimensionCodeSettings as MicroPDFSettings).Mode;
				break;
			case EnumSymbolTypes.MicroQr:
				enumInputMode = (oTwoDimensionCode.TwoDimensionCodeSettings as MicroQRSettings).InputMode;
				break;
			case EnumSymbolTypes.QrCode_Model1:
				enumInputMode = (oTwoDimensionCode.TwoDimensionCodeSettings as QRModelOneSettings).InputMode;
				break;
			case EnumSymbolTypes.QrCode_Model2:
				enumInputMode = (oTwoDimensionCode.TwoDimensionCodeSettings as QRModelTwoSettings).InputMode;
				break;
			case EnumSymbolTypes.SecurityQr:
				enumInputMode = (oTwoDimensionCode.TwoDimensionCodeSettings as SecurityQRSettings).InputMode;
				bSecurityQR = true;
				break;
			case EnumSymbolTypes.Gs1_QrCode:
				enumInputMode = (oTwoDimensionCode.TwoDimensionCodeSettings as GS1QRSettings).InputMode;
				break;
			}
			// The version variant of the template is requested only when the printer supports it
			// and the symbol is not a Security QR.
			bool bQRCodeVersion = m_oPrinter.PrinterInfo.SymbolCommand.QRCodeVersionSupport && !bSecurityQR;
			string sumbolSubKey = GetSumbolSubKey(oTwoDimensionCode.TwoDimensionCodeType.ToString(), null, null, enumMicroPDFMode, enumInputMode, bQRCodeVersion);
			// Encoding.Default is kept for every non-QR symbol, and for QR settings whose
			// DataEncoding matches none of the three cases below.
			Encoding dataEncoding = Encoding.Default;
			if (oTwoDimensionCode.TwoDimensionCodeSettings is BaseQRSettings)
			{
				BaseQRSettings oQRSettings = oTwoDimensionCode.TwoDimensionCodeSettings as BaseQRSettings;
				// A non-GS1 QR in any mode other than Binary uses the printer's own encoding. GS1
				// QR, or any QR in Binary mode, uses the encoding chosen in its settings.
				if (!(oQRSettings is GS1QRSettings) && oQRSettings.InputMode != EnumInputMode.Binary)
				{
					dataEncoding = m_oPrinter.BasicInfo.PrinterEncoding;
				}
				else
				{
					switch (oQRSettings.DataEncoding)
					{
					case EnumDataEncoding.IBM00858:
						dataEncoding = Encoding.GetEncoding("IBM00858");
						break;
					case EnumDataEncoding.ShiftJIS:
						dataEncoding = Encoding.GetEncoding("shift_jis");
						break;
					case EnumDataEncoding.UTF8:
						dataEncoding = Encoding.UTF8;
						break;
					}
				}
			}
			bool bSQRCipherManual = false;
			bool bSQRCipherAuto = false;
			bool bMaxiMode2or3 = false;
			if (oTwoDimensionCode.TwoDimensionCodeType == EnumSymbolTypes.SecurityQr)
			{
				SecurityQRSettings oSecurityQRSettings = oTwoDimensionCode.TwoDimensionCodeSettings as SecurityQRSettings;
				// The data is passed by ref, so the sDesignObjectData used from here on is
				// whatever this call leaves in it.
				if (HasSecurityQRCipheredData(oSecurityQRSettings, ref sDesignObjectData))
				{
					// Auto and manual are mutually exclusive. Both stay false when the call finds
					// no ciphered data, and the symbol is then handled like a plain QR below.
					bSQRCipherAuto = (oSecurityQRSettings.InputMode == EnumInputMode.Auto);
					bSQRCipherManual = !bSQRCipherAuto;
				}
			}
			if (oTwoDimensionCode.TwoDimensionCodeType == EnumSymbolTypes.MaxiCode)
			{
				MAXICodeSettings oMAXICodeSettings = oTwoDimensionCode.TwoDimensionCodeSettings as MAXICodeSettings;
				// Only the two delivery modes set this flag, which later decides whether the
				// service class, country code and post code placeholders are filled.
				bMaxiMode2or3 = (oMAXICodeSettings.Mode == EnumMAXICodeMode.Delivery_Numeric || oMAXICodeSettings.Mode == EnumMAXICodeMode.Delivery_AlphaNumeric);
			}
			ReplaceAnyCommandParam oReplaceAnyCommandParam = new ReplaceAnyCommandParam
			{
				SQRCipherManual = bSQRCipherManual,
				SQRCipherAuto = bSQRCipherAuto,
				MaxiMode2or3 = bMaxiMode2or3
			};
			// A fresh GeneratedCommand is created before the template is fetched, so nothing from
			// the previous object's build is carried into this one.
			m_oPregeneratedCommand = new GeneratedCommand();
			// The template is chosen by type name, sub-key and the flags in
			// oReplaceAnyCommandParam. Type-specific placeholders are filled after this call.
			string sCommand = GetCommand(oTwoDimensionCode.TwoDimensionCodeType.ToString(), sumbolSubKey, oReplaceAnyCommandParam);
			ReplaceLocateCommand(oTwoDimensionCode.Rotation, oTwoDimensionCode.X, oTwoDimensionCode.Y, ref sCommand);
			int nAutoNullCount = 0;
			string sSeparatorSymbol = string.Empty;
			// Each case fills only the placeholders its template uses. Types not listed here get
			// only location and data replacement.
			switch (oTwoDimensionCode.TwoDimensionCodeType)
			{
			case EnumSymbolTypes.Pdf417:
			{
				PDF417Settings oPDF417Settings = oTwoDimensionCode.TwoDimensionCodeSettings as PDF417Settings;
				ReplaceBodyParam("[ModuleWidth]", ref sCommand, new object[] { oPDF417Settings.MinModuleWidth }, null);
				ReplaceBodyParam("[ModuleHeight]", ref sCommand, new object[] { oPDF417Settings.MinModulePitch }, null);
				ReplaceBodyParam("[SecurityLevel]", ref sCommand, new object[] { oPDF417Settings.SecurityLevel }, null);
				// Auto flag and explicit value travel together, so ReplaceBodyParam can choose
				// between them.
				ReplaceBodyParam("[DataCodeword]", ref sCommand, new object[] { oPDF417Settings.IsAutoDataCodeWord, oPDF417Settings.DataCodeWord }, null);
				ReplaceBodyParam("[SymbolLines]", ref sCommand, new object[] { oPDF417Settings.IsAutoSymbolLineCount, oPDF417Settings.SymbolLineCount }, null);
				ReplaceBodyParam("[Truncate]", ref sCommand, new object[] { oPDF417Settings.IsTruncationPrint }, null);
				break;
			}
			case EnumSymbolTypes.MicroPdf:
			{
				MicroPDFSettings oMicroPDFSettings = oTwoDimensionCode.TwoDimensionCodeSettings as MicroPDFSettings;
				ReplaceBodyParam("[ModuleWidth]", ref sCommand, new object[] { oMicroPDFSettings.MinModuleWidth }, null);
				ReplaceBodyParam("[ModuleHeight]", ref sCommand, new object[] { oMicroPDFSettings.MinModulePitch }, null);
				ReplaceBodyParam("[MicroPdfDataCodeword]", ref sCommand, new object[] { oMicroPDFSettings.DataCodeWord }, null);
				// MicroPDF reuses the PDF417 [SymbolLines] format, with the auto flag fixed to
				// false so the line count is always explicit.
				ReplaceBodyParam("[SymbolLines]", ref sCommand, new object[] { false, oMicroPDFSettings.SymbolLineCount }, null);
				break;
			}
			case EnumSymbolTypes.DataMatrix:
			{
				DataMatrixECC200Settings oDataMatrixECC200Settings = oTwoDimensionCode.TwoDimensionCodeSettings as DataMatrixECC200Settings;
				ReplaceBodyParam("[CellSizeX]", ref sCommand, new object[] { oDataMatrixECC200Settings.CellSizeH }, null);
				ReplaceBodyParam("[CellSizeY]", ref sCommand, new object[] { oDataMatrixECC200Settings.CellSizeV }, null);
				ReplaceBodyParam("[CellNumber]", ref sCommand, new object[] { oDataMatrixECC200Settings.CellParLine }, null);
				ReplaceBodyParam("[CellLines]", ref sCommand, new object[] { oDataMatrixECC200Settings.LineCount }, null);
				// Only the two DataMatrix types set a padding target. It is used when the [Data]
				// bytes are built further down.
				nAutoNullCount = oDataMatrixECC200Settings.AutoNullCount;
				break;
			}
			case EnumSymbolTypes.Gs1_DataMatrix:
			{
				GS1DataMatrixSettings oGS1DataMatrixSettings = oTwoDimensionCode.TwoDimensionCodeSettings as GS1DataMatrixSettings;
				ReplaceBodyParam("[CellSizeX]", ref sCommand, new object[] { oGS1DataMatrixSettings.CellSizeH }, null);
				ReplaceBodyParam("[CellSizeY]", ref sCommand, new object[] { oGS1DataMatrixSettings.CellSizeV }, null);
				ReplaceBodyParam("[CellNumber]", ref sCommand, new object[] { oGS1DataMatrixSettings.CellParLine }, null);
				ReplaceBodyParam("[CellLines]", ref sCommand, new object[] { oGS1DataMatrixSettings.LineCount }, null);
				nAutoNullCount = oGS1DataMatrixSettings.AutoNullCount;
				break;
			}
			case EnumSymbolTypes.QrCode_Model1:
			{
				QRModelOneSettings oQRModelOneSettings = oTwoDimensionCode.TwoDimensionCodeSettings as QRModelOneSettings;
				ReplaceBodyParam("[ErrorCollectionLevel]", ref sCommand, new object[] { oQRModelOneSettings.ErrorCorrectionLevel }, null);
				ReplaceBodyParam("[CellSize]", ref sCommand, new object[] { oQRModelOneSettings.CellSize }, null);
				ReplaceBodyParam("[DataMode]", ref sCommand, new object[] { oQRModelOneSettings.InputMode }, null);
				ReplaceBodyParam("[Version]", ref sCommand, new object[] { (int)oQRModelOneSettings.Version }, null);
				break;
			}
			case EnumSymbolTypes.QrCode_Model2:
			{
				QRModelTwoSettings oQRModelTwoSettings = oTwoDimensionCode.TwoDimensionCodeSettings as QRModelTwoSettings;
				ReplaceBodyParam("[ErrorCollectionLevel]", ref sCommand, new object[] { oQRModelTwoSettings.ErrorCorrectionLevel }, null);
				ReplaceBodyParam("[CellSize]", ref sCommand, new object[] { oQRModelTwoSettings.CellSize }, null);
				ReplaceBodyParam("[DataMode]", ref sCommand, new object[] { oQRModelTwoSettings.InputMode }, null);
				ReplaceBodyParam("[Version]", ref sCommand, new object[] { (int)oQRModelTwoSettings.Version }, null);
				break;
			}
			case EnumSymbolTypes.SecurityQr:
			{
				SecurityQRSettings oSecurityQRSettings = oTwoDimensionCode.TwoDimensionCodeSettings as SecurityQRSettings;
				// Kept for splitting the data into cipher part and data part once the placeholders
				// are filled.
				sSeparatorSymbol = oSecurityQRSettings.SeparatorSymbol;
				ReplaceBodyParam("[ErrorCollectionLevel]", ref sCommand, new object[] { oSecurityQRSettings.ErrorCorrectionLevel }, null);
				ReplaceBodyParam("[CellSize]", ref sCommand, new object[] { oSecurityQRSettings.CellSize }, null);
				ReplaceBodyParam("[CipherKey]", ref sCommand, new object[] { oSecurityQRSettings.EncryptionKey }, null);
				ReplaceBodyParam("[CipherDataMode]", ref sCommand, new object[] { oSecurityQRSettings.InputMode }, null);
				ReplaceBodyParam("[DataMode]", ref sCommand, new object[] { oSecurityQRSettings.InputMode }, null);
				break;
			}
			case EnumSymbolTypes.MicroQr:
			{
				MicroQRSettings oMicroQRSettings = oTwoDimensionCode.TwoDimensionCodeSettings as MicroQRSettings;
				ReplaceBodyParam("[MicroQRErrorCollectionLevel]", ref sCommand, new object[] { oMicroQRSettings.ErrorCorrectionLevel }, null);
				ReplaceBodyParam("[CellSize]", ref sCommand, new object[] { oMicroQRSettings.CellSize }, null);
				ReplaceBodyParam("[DataMode]", ref sCommand, new object[] { oMicroQRSettings.InputMode }, null);
				ReplaceBodyParam("[Version]", ref sCommand, new object[] { (int)oMicroQRSettings.Version }, null);
				break;
			}
			case EnumSymbolTypes.MaxiCode:
			{
				MAXICodeSettings oMAXICodeSettings = oTwoDimensionCode.TwoDimensionCodeSettings as MAXICodeSettings;
				ReplaceBodyParam("[Mode]", ref sCommand, new object[] { oMAXICodeSettings.Mode }, null);
				if (bMaxiMode2or3)
				{
					ReplaceBodyParam("[ServiceClass]", ref sCommand, new object[] { oMAXICodeSettings.ServiceClass }, null);
					ReplaceBodyParam("[CountryCode]", ref sCommand, new object[] { oMAXICodeSettings.CountryCode }, null);
					// The post code is passed with the mode, since the two delivery modes share
					// this placeholder.
					ReplaceBodyParam("[PostCode]", ref sCommand, new object[] { oMAXICodeSettings.Mode, oMAXICodeSettings.PostCode }, null);
				}
				break;
			}
			case EnumSymbolTypes.Gs1_QrCode:
			{
				GS1QRSettings oGS1QRSettings = oTwoDimensionCode.TwoDimensionCodeSettings as GS1QRSettings;
				ReplaceBodyParam("[ErrorCollectionLevel]", ref sCommand, new object[] { oGS1QRSettings.ErrorCorrectionLevel }, null);
				ReplaceBodyParam("[CellSize]", ref sCommand, new object[] { oGS1QRSettings.CellSize }, null);
				ReplaceBodyParam("[Version]", ref sCommand, new object[] { (int)oGS1QRSettings.Version }, null);
				break;
			}
			}
			string sCipherPart = string.Empty;
			string sDataPart = string.Empty;
			// For ciphered Security QR, the data holds a cipher part and a data part divided by
			// the separator. The length and data tags below describe only the data part.
			if (bSQRCipherAuto || bSQRCipherManual)
			{
				if (!string.IsNullOrEmpty(sDesignObjectData) && sDesignObjectData.Contains(sSeparatorSymbol))
				{
					// Example with separator "|": "KEY|DATA" gives cipher "KEY" and data "DATA".
					// "|DATA" gives an empty cipher part, and "KEY|" gives an empty data part. The
					// data part starts one character after the separator's index.
					int nSeparatorIndex = sDesignObjectData.IndexOf(sSeparatorSymbol);
					if (nSeparatorIndex > 0)
					{
						sCipherPart = sDesignObjectData.Substring(0, nSeparatorIndex);
					}
					if (nSeparatorIndex < 0)
					{
						sDataPart = sDesignObjectData;
					}
					else if (nSeparatorIndex + 1 < sDesignObjectData.Length)
					{
						sDataPart = sDesignObjectData.Substring(nSeparatorIndex + 1);
					}
				}
				else
				{
					// With no separator found, the whole string is treated as data and the cipher
					// part stays empty.
					sDataPart = sDesignObjectData;
				}
				// The cipher length is counted with the routine that matches dataEncoding. The
				// generic count is kept when the encoding is none of the three.
				int dataLength = GetDataLength(sCipherPart);
				if (dataEncoding == Encoding.UTF8)
				{
					dataLength = GetDataLengthUTF8(sCipherPart);
				}
				else if (dataEncoding == Encoding.GetEncoding("shift_jis"))
				{
					dataLength = GetDataLengthShiftJIS(sCipherPart);
				}
				else if (dataEncoding == Encoding.GetEncoding("IBM00858"))
				{
					dataLength = GetDataLengthIBM00858(sCipherPart);
				}
				// An empty cipher part is always reported as length 0, whatever the counting
				// routine returns.
				ReplaceBodyParam("[CipherLength]", ref sCommand, new object[] { string.IsNullOrEmpty(sCipherPart) ? 0 : dataLength }, null);
				// Only [DataLength] receives dataEncoding. The two DataMatrix length tags receive
				// the padding target instead.
				ReplaceBodyParam("[DataLength]", ref sCommand, new object[] { sDataPart }, dataEncoding);
				ReplaceBodyParam("[DataLengthDataMatrix]", ref sCommand, new object[] { sDataPart, nAutoNullCount }, null);
				ReplaceBodyParam("[DataLengthGS1DataMatrix]", ref sCommand, new object[] { sDataPart, nAutoNullCount }, null);
			}
			else
			{
				ReplaceBodyParam("[DataLength]", ref sCommand, new object[] { sDesignObjectData }, dataEncoding);
				ReplaceBodyParam("[DataLengthDataMatrix]", ref sCommand, new object[] { sDesignObjectData, nAutoNullCount }, null);
				ReplaceBodyParam("[DataLengthGS1DataMatrix]", ref sCommand, new object[] { sDesignObjectData, nAutoNullCount }, null);
			}
			// The filled template is converted to bytes here. From this point the payload is
			// inserted at byte level, at the index where the tag sits in the string.
			byte[] bytCommand = base.m_oAscIIEncoding.Encoding.GetBytes(sCommand);
			// The string index of the tag is used as a byte offset into bytCommand. This lines up
			// as long as each character before the tag encodes to one byte.
			int nTagIndex = sCommand.IndexOf("[Data]");
			if (nTagIndex >= 0)
			{
				byte[] byteData;
				// The byte conversion follows the same encoding choice as the length count. In the
				// cipher case only the data part is converted; the cipher part goes to [Cipher]
				// below.
				if (bSQRCipherAuto || bSQRCipherManual)
				{
					if (dataEncoding == Encoding.UTF8)
					{
						byteData = GetByteDataUTF8(sDataPart);
					}
					else if (dataEncoding == Encoding.GetEncoding("shift_jis"))
					{
						byteData = GetByteDataShiftJIS(sDataPart);
					}
					else if (dataEncoding == Encoding.GetEncoding("IBM00858"))
					{
						byteData = GetByteDataIBM00858(sDataPart);
					}
					else
					{
						byteData = GetByteData(sDataPart);
					}
				}
				else if (dataEncoding == Encoding.UTF8)
				{
					byteData = GetByteDataUTF8(sDesignObjectData);
				}
				else if (dataEncoding == Encoding.GetEncoding("shift_jis"))
				{
					byteData = GetByteDataShiftJIS(sDesignObjectData);
				}
				else if (dataEncoding == Encoding.GetEncoding("IBM00858"))
				{
					byteData = GetByteDataIBM00858(sDesignObjectData);
				}
				else
				{
					byteData = GetByteData(sDesignObjectData);
				}
				if (byteData != null)
				{
					long nDataLength = byteData.LongLength;
					// GS1 DataMatrix counts two extra bytes against the padding target. For
					// example, target 10 with 6 data bytes counts as 8, so only 2 zero bytes are
					// appended.
					if (oTwoDimensionCode.TwoDimensionCodeType == EnumSymbolTypes.Gs1_DataMatrix)
					{
						nDataLength += 2;
					}
					// Pads the data with zero bytes up to the AutoNullCount target; e.g. target 10
					// with 6 data bytes appends 4 zeros. nAutoNullCount stays 0 for every symbol
					// except the DataMatrix types, so no padding happens for them.
					if (nAutoNullCount > nDataLength)
					{
						byte[] bytPadding = new byte[nAutoNullCount - nDataLength];
						for (long i = 0L; i < bytPadding.LongLength; i++)
						{
							bytPadding[i] = 0;
						}
						byteData = byteData.Concat(bytPadding).ToArray();
					}
					// The six bytes of the [Data] tag are replaced by the payload, so the command
					// grows or shrinks by the payload length minus six.
					bytCommand = ReplaceByteData(bytCommand, nTagIndex, "[Data]".Length, byteData);
				}
			}
			// The cipher bytes are spliced in only for ciphered Security QR, using the same
			// encoding choice as the data part.
			if (bSQRCipherAuto || bSQRCipherManual)
			{
				nTagIndex = sCommand.IndexOf("[Cipher]");
				if (nTagIndex >= 0)
				{
					byte[] byteCipherData;
					if (dataEncoding == Encoding.UTF8)
					{
						byteCipherData = GetByteDataUTF8(sCipherPart);
					}
					else if (dataEncoding == Encoding.GetEncoding("shift_jis"))
					{
						byteCipherData = GetByteDataShiftJIS(sCipherPart);
					}
					else if (dataEncoding == Encoding.GetEncoding("IBM00858"))
					{
						byteCipherData = GetByteDataIBM00858(sCipherPart);
					}
					else
					{
						byteCipherData = GetByteData(sCipherPart);
					}
					if (byteCipherData != null)
					{
						bytCommand = ReplaceByteData(bytCommand, nTagIndex, "[Cipher]".Length, byteCipherData);
					}
				}
			}
			// The finished bytes are recorded against the design object.
			RegistCommand(oTwoDimensionCode, bytCommand);
		}

		private void BuildCompositeSymbolObjectCommand(CompositeSymbol oCompositeSymbol, string sDesignObjectData)
		{
			// Composite symbols are checked against the same supported-symbols list, using their
			// composite type.
			if (!m_oPrinter.PrinterInfo.SupportSymbols.Any((SupportSymbols oElement) => oElement.Type == oCompositeSymbol.CompositeType))
			{
				throw new BodyCommandBuilderException("E_NotSupportCommand");
			}
			// The sub-key depends only on the composite type; every other selector is passed as
			// null.
			string sumbolSubKey = GetSumbolSubKey(oCompositeSymbol.CompositeType.ToString(), null, null, null, null, null);
			SequencePrinterInfo sequencePrinterInfo = null;
			// Only variable data is looked up for sequence info. When the lookup finds nothing,
			// the symbol is built without a counter.
			if (oCompositeSymbol.DataType == EnumDataType.Variable)
			{
				sequencePrinterInfo = GetSequencePrinterInfo(oCompositeSymbol.VariableReference1, oCompositeSymbol.VariableNumber1);
			}
			bool bCounter = false;
			if (sequencePrinterInfo != null)
			{
				bCounter = true;
			}
			// The Counter flag selects a template with counter parts, which ReplaceCounterCommand
			// then fills.
			ReplaceAnyCommandParam oReplaceAnyCommandParam = new ReplaceAnyCommandParam
			{
				Counter = bCounter
			};
			m_oPregeneratedCommand = new GeneratedCommand();
			string sCommand = GetCommand(oCompositeSymbol.CompositeType.ToString(), sumbolSubKey, oReplaceAnyCommandParam);
			ReplaceLocateCommand(oCompositeSymbol.Rotation, oCompositeSymbol.X, oCompositeSymbol.Y, ref sCommand);
			if (bCounter)
			{
				ReplaceCounterCommand(sequencePrinterInfo, ref sCommand);
			}
			ReplaceBodyParam("[BarExpand]", ref sCommand, new object[] { oCompositeSymbol.Magnification }, null);
			ReplaceBodyParam("[BarHeight]", ref sCommand, new object[] { oCompositeSymbol.CompositeHeight }, null);
			ReplaceBodyParam("[Segment]", ref sCommand, new object[] { oCompositeSymbol.Segment }, null);
			byte[] bytCommand = base.m_oAscIIEncoding.Encoding.GetBytes(sCommand);
			int nDataIndex = sCommand.IndexOf("[Data]");
			if (nDataIndex >= 0)
			{
				// Composite data always uses the generic byte conversion; there is no encoding
				// choice here.
				byte[] byteData = GetByteData(sDesignObjectData);
				if (byteData != null)
				{
					bool bGs1DataBarNotExpanded = Library.IsGs1DataBarNotExpanded(oCompositeSymbol.CompositeType);
					// For GS1 DataBar types other than Expanded, variable data starting with
					// "\a01" and longer than 16 bytes is trimmed by three bytes. Bytes 0 and 1 and
					// byte 15 are dropped. For example, 20 bytes become 17: bytes 2 to 14,
					// followed by bytes 16 to 19.
					if (bGs1DataBarNotExpanded && sDesignObjectData.StartsWith("\a01") && oCompositeSymbol.DataType == EnumDataType.Variable && byteData.Length - 3 > 0 && byteData.Length - 16 > 0)
					{
						byte[] bytTrimmedData = new byte[byteData.Length - 3];
						Array.Copy(byteData, 2, bytTrimmedData, 0, 13);
						Array.Copy(byteData, 16, bytTrimmedData, 13, byteData.Length - 16);
						byteData = bytTrimmedData;
					}
					bytCommand = ReplaceByteData(bytCommand, nDataIndex, "[Data]".Length, byteData);
				}
			}
			RegistCommand(oCompositeSymbol, bytCommand);
		}

		private void BuildGraphicObjectCommand(Graphic oGraphic, string sDesignObjectData)
		{
			// Graphics need a graphic command in the printer info; symbol support plays no part
			// here.
			if (!m_oPrinter.PrinterInfo.GraphicCommand.Exist)
			{
				throw new BodyCommandBuilderException("E_NotSupportCommand");
			}
			if (oGraphic.GraphicType == EnumGraphicType.Input)
			{
				// Input graphics are reset before each build, so a graphic from a previous record
				// is not reused when the new data is empty.
				oGraphic.InitPrintGraphicData();
				if (!string.IsNullOrEmpty(sDesignObjectData))
				{
					CommandBuilder.SetPrintInputGraphicData(oGraphic, sDesignObjectData, m_oLayoutFile, m_oGlobalFile);
				}
				// If no graphic could be loaded and the error settings ask for it, the build
				// fails. Otherwise the object is skipped and no command is registered.
				if (!oGraphic.HasPrintGraphic && m_oPrintOperationSettings.ErrorSettings.IsGraphicConvert)
				{
					throw new BodyCommandBuilderException("E_InputGraphic");
				}
			}
			if (oGraphic.HasPrintGraphic)
			{
				m_oPregeneratedCommand = new GeneratedCommand();
				ReplaceAnyCommandParam oReplaceAnyCommandParam = new ReplaceAnyCommandParam();
				// The two-color template is requested only for red print.
				oReplaceAnyCommandParam.TwoColor = (oGraphic.PrintColor == EnumPrintColor.Red);
				string sCommand = GetCommand("Graphic", null, oReplaceAnyCommandParam);
				// With printer-side printing at a fineness ratio, the location is shifted by the
				// graphic data's base position. All other cases use the object's X and Y
				// unchanged.
				if (oGraphic.PrintMethod == EnumPrintMethod.Printer && oGraphic.IsFinenessRatio)
				{
					int oX = oGraphic.X + oGraphic.GetGraphicDataBasePosX(true);
					int oY = oGraphic.Y + oGraphic.GetGraphicDataBasePosY(true);
					ReplaceLocateCommand(oGraphic.Rotation, oX, oY, ref sCommand);
				}
				else
				{
					ReplaceLocateCommand(oGraphic.Rotation, oGraphic.X, oGraphic.Y, ref sCommand);
				}
				int oSizeWidth = 0;
				int oSizeHeight = 0;
				byte[] bytGraphicData = oGraphic.GetGraphicData(false, out oSizeWidth, out oSizeHeight);
				// The bitmap must be one bit per pixel, with both sides positive multiples of 8.
				// For example, 64 by 16 pixels needs exactly 64*16/8 = 128 bytes. Any mismatch
				// throws E_ConvertGraphic.
				if (oSizeWidth <= 0 || oSizeHeight <= 0 || oSizeWidth % 8 != 0 || oSizeHeight % 8 != 0 || bytGraphicData == null || bytGraphicData.Length != oSizeWidth * oSizeHeight / 8)
				{
					throw new BodyCommandBuilderException("E_ConvertGraphic");
				}
				// Sizes are passed in 8-pixel units, so the 64 by 16 example becomes 8 and 2.
				RegistCommand(oGraphic, ConvertGraphicCommand(oSizeWidth / 8, oSizeHeight / 8, bytGraphicData, ref sCommand));
				// Reverse print registers a second, separate command after the graphic. It has its
				// own fresh GeneratedCommand, the object's unshifted X and Y, and the object's
				// SizeWidth and SizeHeight.
				if (oGraphic.PrintColor == EnumPrintColor.Reverse)
				{
					m_oPregeneratedCommand = new GeneratedCommand();
					sCommand = GetCommand("Reverse", null, new ReplaceAnyCommandParam());
					ReplaceLocateCommand(oGraphic.Rotation, oGraphic.X, oGraphic.Y, ref sCommand);
					ReplaceBodyParam("[ReverseWidth]", ref sCommand, new object[] { oGraphic.SizeWidth }, null);
					ReplaceBodyParam("[ReverseHeight]", ref sCommand, new object[] { oGraphic.SizeHeight }, null);
					byte[] bytReverseCommand = base.m_oAscIIEncoding.Encoding.GetBytes(sCommand);
					RegistCommand(oGraphic, bytReverseCommand);
				}
			}
		}
	}
}
