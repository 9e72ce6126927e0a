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
			if (!m_oPrinter.PrinterInfo.SupportSymbols.Any((SupportSymbols oElement) => oElement.Type == oTwoDimensionCode.TwoDimensionCodeType))
			{
				throw new BodyCommandBuilderException("E_NotSupportCommand");
			}
			EnumMicroPDFMode? enumMicroPDFMode = null;
			EnumInputMode? enumInputMode = null;
			bool sQRCodeVersion = false;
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
				sQRCodeVersion = true;
				break;
			case EnumSymbolTypes.Gs1_QrCode:
				enumInputMode = (oTwoDimensionCode.TwoDimensionCodeSettings as GS1QRSettings).InputMode;
				break;
			}
			// The version-support subkey is never used for Security QR, even on printers that
			// support versions.
			bool sQRCodeVersion2 = m_oPrinter.PrinterInfo.SymbolCommand.QRCodeVersionSupport && !sQRCodeVersion;
			string sumbolSubKey = GetSumbolSubKey(oTwoDimensionCode.TwoDimensionCodeType.ToString(), null, null, enumMicroPDFMode, enumInputMode, sQRCodeVersion2);
			// Data is sent in the system default encoding unless the symbol is a QR type. Non-GS1
			// QR in a non-binary mode uses the printer encoding; GS1 QR or binary mode uses the
			// encoding chosen in the settings, and any unlisted choice keeps the default.
			Encoding dataEncoding = Encoding.Default;
			if (oTwoDimensionCode.TwoDimensionCodeSettings is BaseQRSettings)
			{
				BaseQRSettings obj = oTwoDimensionCode.TwoDimensionCodeSettings as BaseQRSettings;
				if (!(obj is GS1QRSettings) && obj.InputMode != EnumInputMode.Binary)
				{
					dataEncoding = m_oPrinter.BasicInfo.PrinterEncoding;
				}
				else
				{
					switch (obj.DataEncoding)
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
			bool flag = false;
			bool flag2 = false;
			bool flag3 = false;
			if (oTwoDimensionCode.TwoDimensionCodeType == EnumSymbolTypes.SecurityQr)
			{
				SecurityQRSettings obj2 = oTwoDimensionCode.TwoDimensionCodeSettings as SecurityQRSettings;
				// The ciphered-data check can rewrite sDesignObjectData. Automatic mode sets
				// SQRCipherAuto and every other mode sets SQRCipherManual, so at most one of the
				// two is ever true.
				if (HasSecurityQRCipheredData(obj2, ref sDesignObjectData))
				{
					flag2 = (obj2.InputMode == EnumInputMode.Auto);
					flag = !flag2;
				}
			}
			if (oTwoDimensionCode.TwoDimensionCodeType == EnumSymbolTypes.MaxiCode)
			{
				MAXICodeSettings obj3 = oTwoDimensionCode.TwoDimensionCodeSettings as MAXICodeSettings;
				// Only the delivery modes fill in service class, country and post code below. In
				// other modes those placeholders are left untouched.
				flag3 = ((obj3.Mode == EnumMAXICodeMode.Delivery_Numeric || obj3.Mode == EnumMAXICodeMode.Delivery_AlphaNumeric) ? true : false);
			}
			ReplaceAnyCommandParam oReplaceAnyCommandParam = new ReplaceAnyCommandParam
			{
				SQRCipherManual = flag,
				SQRCipherAuto = flag2,
				MaxiMode2or3 = flag3
			};
			m_oPregeneratedCommand = new GeneratedCommand();
			// The command template is selected with the flags above, so they must be set before
			// this call.
			string text = GetCommand(oTwoDimensionCode.TwoDimensionCodeType.ToString(), sumbolSubKey, oReplaceAnyCommandParam);
			ReplaceLocateCommand(oTwoDimensionCode.Rotation, oTwoDimensionCode.X, oTwoDimensionCode.Y, ref text);
			int num = 0;
			string text2 = string.Empty;
			switch (oTwoDimensionCode.TwoDimensionCodeType)
			{
			case EnumSymbolTypes.Pdf417:
			{
				PDF417Settings pDF417Settings = oTwoDimensionCode.TwoDimensionCodeSettings as PDF417Settings;
				ReplaceBodyParam("[ModuleWidth]", ref text, new object[] { pDF417Settings.MinModuleWidth }, null);
				ReplaceBodyParam("[ModuleHeight]", ref text, new object[] { pDF417Settings.MinModulePitch }, null);
				ReplaceBodyParam("[SecurityLevel]", ref text, new object[] { pDF417Settings.SecurityLevel }, null);
				ReplaceBodyParam("[DataCodeword]", ref text, new object[] { pDF417Settings.IsAutoDataCodeWord, pDF417Settings.DataCodeWord }, null);
				ReplaceBodyParam("[SymbolLines]", ref text, new object[] { pDF417Settings.IsAutoSymbolLineCount, pDF417Settings.SymbolLineCount }, null);
				ReplaceBodyParam("[Truncate]", ref text, new object[] { pDF417Settings.IsTruncationPrint }, null);
				break;
			}
			case EnumSymbolTypes.MicroPdf:
			{
				MicroPDFSettings microPDFSettings = oTwoDimensionCode.TwoDimensionCodeSettings as MicroPDFSettings;
				ReplaceBodyParam("[ModuleWidth]", ref text, new object[] { microPDFSettings.MinModuleWidth }, null);
				ReplaceBodyParam("[ModuleHeight]", ref text, new object[] { microPDFSettings.MinModulePitch }, null);
				ReplaceBodyParam("[MicroPdfDataCodeword]", ref text, new object[] { microPDFSettings.DataCodeWord }, null);
				// Micro PDF always passes false as the auto flag, so the line count is always
				// fixed.
				ReplaceBodyParam("[SymbolLines]", ref text, new object[] { false, microPDFSettings.SymbolLineCount }, null);
				break;
			}
			case EnumSymbolTypes.DataMatrix:
			{
				DataMatrixECC200Settings dataMatrixECC200Settings = oTwoDimensionCode.TwoDimensionCodeSettings as DataMatrixECC200Settings;
				ReplaceBodyParam("[CellSizeX]", ref text, new object[] { dataMatrixECC200Settings.CellSizeH }, null);
				ReplaceBodyParam("[CellSizeY]", ref text, new object[] { dataMatrixECC200Settings.CellSizeV }, null);
				ReplaceBodyParam("[CellNumber]", ref text, new object[] { dataMatrixECC200Settings.CellParLine }, null);
				ReplaceBodyParam("[CellLines]", ref text, new object[] { dataMatrixECC200Settings.LineCount }, null);
				num = dataMatrixECC200Settings.AutoNullCount;
				break;
			}
			case EnumSymbolTypes.Gs1_DataMatrix:
			{
				GS1DataMatrixSettings gS1DataMatrixSettings = oTwoDimensionCode.TwoDimensionCodeSettings as GS1DataMatrixSettings;
				ReplaceBodyParam("[CellSizeX]", ref text, new object[] { gS1DataMatrixSettings.CellSizeH }, null);
				ReplaceBodyParam("[CellSizeY]", ref text, new object[] { gS1DataMatrixSettings.CellSizeV }, null);
				ReplaceBodyParam("[CellNumber]", ref text, new object[] { gS1DataMatrixSettings.CellParLine }, null);
				ReplaceBodyParam("[CellLines]", ref text, new object[] { gS1DataMatrixSettings.LineCount }, null);
				num = gS1DataMatrixSettings.AutoNullCount;
				break;
			}
			case EnumSymbolTypes.QrCode_Model1:
			{
				QRModelOneSettings qRModelOneSettings = oTwoDimensionCode.TwoDimensionCodeSettings as QRModelOneSettings;
				ReplaceBodyParam("[ErrorCollectionLevel]", ref text, new object[] { qRModelOneSettings.ErrorCorrectionLevel }, null);
				ReplaceBodyParam("[CellSize]", ref text, new object[] { qRModelOneSettings.CellSize }, null);
				ReplaceBodyParam("[DataMode]", ref text, new object[] { qRModelOneSettings.InputMode }, null);
				ReplaceBodyParam("[Version]", ref text, new object[] { (int)qRModelOneSettings.Version }, null);
				break;
			}
			case EnumSymbolTypes.QrCode_Model2:
			{
				QRModelTwoSettings qRModelTwoSettings = oTwoDimensionCode.TwoDimensionCodeSettings as QRModelTwoSettings;
				ReplaceBodyParam("[ErrorCollectionLevel]", ref text, new object[] { qRModelTwoSettings.ErrorCorrectionLevel }, null);
				ReplaceBodyParam("[CellSize]", ref text, new object[] { qRModelTwoSettings.CellSize }, null);
				ReplaceBodyParam("[DataMode]", ref text, new object[] { qRModelTwoSettings.InputMode }, null);
				ReplaceBodyParam("[Version]", ref text, new object[] { (int)qRModelTwoSettings.Version }, null);
				break;
			}
			case EnumSymbolTypes.SecurityQr:
			{
				SecurityQRSettings securityQRSettings = oTwoDimensionCode.TwoDimensionCodeSettings as SecurityQRSettings;
				// The separator is only used below when a cipher flag is set. Otherwise it stays
				// empty.
				text2 = securityQRSettings.SeparatorSymbol;
				ReplaceBodyParam("[ErrorCollectionLevel]", ref text, new object[] { securityQRSettings.ErrorCorrectionLevel }, null);
				ReplaceBodyParam("[CellSize]", ref text, new object[] { securityQRSettings.CellSize }, null);
				ReplaceBodyParam("[CipherKey]", ref text, new object[] { securityQRSettings.EncryptionKey }, null);
				ReplaceBodyParam("[CipherDataMode]", ref text, new object[] { securityQRSettings.InputMode }, null);
				ReplaceBodyParam("[DataMode]", ref text, new object[] { securityQRSettings.InputMode }, null);
				break;
			}
			case EnumSymbolTypes.MicroQr:
			{
				MicroQRSettings microQRSettings = oTwoDimensionCode.TwoDimensionCodeSettings as MicroQRSettings;
				ReplaceBodyParam("[MicroQRErrorCollectionLevel]", ref text, new object[] { microQRSettings.ErrorCorrectionLevel }, null);
				ReplaceBodyParam("[CellSize]", ref text, new object[] { microQRSettings.CellSize }, null);
				ReplaceBodyParam("[DataMode]", ref text, new object[] { microQRSettings.InputMode }, null);
				ReplaceBodyParam("[Version]", ref text, new object[] { (int)microQRSettings.Version }, null);
				break;
			}
			case EnumSymbolTypes.MaxiCode:
			{
				MAXICodeSettings mAXICodeSettings = oTwoDimensionCode.TwoDimensionCodeSettings as MAXICodeSettings;
				ReplaceBodyParam("[Mode]", ref text, new object[] { mAXICodeSettings.Mode }, null);
				if (flag3)
				{
					ReplaceBodyParam("[ServiceClass]", ref text, new object[] { mAXICodeSettings.ServiceClass }, null);
					ReplaceBodyParam("[CountryCode]", ref text, new object[] { mAXICodeSettings.CountryCode }, null);
					ReplaceBodyParam("[PostCode]", ref text, new object[] { mAXICodeSettings.Mode, mAXICodeSettings.PostCode }, null);
				}
				break;
			}
			case EnumSymbolTypes.Gs1_QrCode:
			{
				GS1QRSettings gS1QRSettings = oTwoDimensionCode.TwoDimensionCodeSettings as GS1QRSettings;
				ReplaceBodyParam("[ErrorCollectionLevel]", ref text, new object[] { gS1QRSettings.ErrorCorrectionLevel }, null);
				ReplaceBodyParam("[CellSize]", ref text, new object[] { gS1QRSettings.CellSize }, null);
				ReplaceBodyParam("[Version]", ref text, new object[] { (int)gS1QRSettings.Version }, null);
				break;
			}
			}
			string text3 = string.Empty;
			string text4 = string.Empty;
			if (flag2 || flag)
			{
				// Splits ciphered data at the first separator: the text before it is the cipher
				// part, the text after it is the plain data. A leading separator gives an empty
				// cipher part, and a trailing one gives empty data.
				if (!string.IsNullOrEmpty(sDesignObjectData) && sDesignObjectData.Contains(text2))
				{
					int num2 = sDesignObjectData.IndexOf(text2);
					if (num2 > 0)
					{
						text3 = sDesignObjectData.Substring(0, num2);
					}
					// IndexOf cannot be negative here because Contains was checked first.
					if (num2 < 0)
					{
						text4 = sDesignObjectData;
					}
					else if (num2 + 1 < sDesignObjectData.Length)
					{
						text4 = sDesignObjectData.Substring(num2 + 1);
					}
				}
				else
				{
					text4 = sDesignObjectData;
				}
				// The encoding-specific counters override the default count. The comparisons work
				// because Encoding.GetEncoding returns instances that compare equal for the same
				// code page.
				int dataLength = GetDataLength(text3);
				if (dataEncoding == Encoding.UTF8)
				{
					dataLength = GetDataLengthUTF8(text3);
				}
				else if (dataEncoding == Encoding.GetEncoding("shift_jis"))
				{
					dataLength = GetDataLengthShiftJIS(text3);
				}
				else if (dataEncoding == Encoding.GetEncoding("IBM00858"))
				{
					dataLength = GetDataLengthIBM00858(text3);
				}
				// An empty cipher part always reports length 0, whatever the encoding-specific
				// counter returns.
				ReplaceBodyParam("[CipherLength]", ref text, new object[] { string.IsNullOrEmpty(text3) ? 0 : dataLength }, null);
				ReplaceBodyParam("[DataLength]", ref text, new object[] { text4 }, dataEncoding);
				ReplaceBodyParam("[DataLengthDataMatrix]", ref text, new object[] { text4, num }, null);
				ReplaceBodyParam("[DataLengthGS1DataMatrix]", ref text, new object[] { text4, num }, null);
			}
			else
			{
				ReplaceBodyParam("[DataLength]", ref text, new object[] { sDesignObjectData }, dataEncoding);
				ReplaceBodyParam("[DataLengthDataMatrix]", ref text, new object[] { sDesignObjectData, num }, null);
				ReplaceBodyParam("[DataLengthGS1DataMatrix]", ref text, new object[] { sDesignObjectData, num }, null);
			}
			// The template is encoded first, so the byte offset of a placeholder matches its char
			// index only if the text before it is single-byte in this encoding. [Data] and
			// [Cipher] are then swapped in as raw bytes, so data in other encodings is never sent
			// through the template encoding.
			byte[] array = base.m_oAscIIEncoding.Encoding.GetBytes(text);
			int num3 = text.IndexOf("[Data]");
			if (num3 >= 0)
			{
				byte[] byteData;
				if (flag2 || flag)
				{
					if (dataEncoding == Encoding.UTF8)
					{
						byteData = GetByteDataUTF8(text4);
					}
					else if (dataEncoding == Encoding.GetEncoding("shift_jis"))
					{
						byteData = GetByteDataShiftJIS(text4);
					}
					else if (dataEncoding == Encoding.GetEncoding("IBM00858"))
					{
						byteData = GetByteDataIBM00858(text4);
					}
					else
					{
						byteData = GetByteData(text4);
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
					long num4 = byteData.LongLength;
					if (oTwoDimensionCode.TwoDimensionCodeType == EnumSymbolTypes.Gs1_DataMatrix)
					{
						// GS1 DataMatrix counts two extra bytes against the padding target, so it
						// gets two fewer zero bytes than plain DataMatrix for the same
						// AutoNullCount.
						num4 += 2;
					}
					// Pads the data with zero bytes up to the AutoNullCount target; e.g. target 10
					// with 6 data bytes appends 4 zeros. num stays 0 for every symbol except the
					// DataMatrix types, so no padding happens for them.
					if (num > num4)
					{
						byte[] array2 = new byte[num - num4];
						for (long num5 = 0L; num5 < array2.LongLength; num5++)
						{
							array2[num5] = 0;
						}
						byteData = byteData.Concat(array2).ToArray();
					}
					array = ReplaceByteData(array, num3, "[Data]".Length, byteData);
				}
			}
			if (flag2 || flag)
			{
				// [Cipher] is looked up in the original template text, and its offset still refers
				// to positions before [Data] was replaced. The replacement here relies on
				// ReplaceByteData handling that shift.
				num3 = text.IndexOf("[Cipher]");
				if (num3 >= 0)
				{
					byte[] byteData2;
					if (dataEncoding == Encoding.UTF8)
					{
						byteData2 = GetByteDataUTF8(text3);
					}
					else if (dataEncoding == Encoding.GetEncoding("shift_jis"))
					{
						byteData2 = GetByteDataShiftJIS(text3);
					}
					else if (dataEncoding == Encoding.GetEncoding("IBM00858"))
					{
						byteData2 = GetByteDataIBM00858(text3);
					}
					else
					{
						byteData2 = GetByteData(text3);
					}
					if (byteData2 != null)
					{
						array = ReplaceByteData(array, num3, "[Cipher]".Length, byteData2);
					}
				}
			}
			RegistCommand(oTwoDimensionCode, array);
		}

		private void BuildCompositeSymbolObjectCommand(CompositeSymbol oCompositeSymbol, string sDesignObjectData)
		{
			if (!m_oPrinter.PrinterInfo.SupportSymbols.Any((SupportSymbols oElement) => oElement.Type == oCompositeSymbol.CompositeType))
			{
				throw new BodyCommandBuilderException("E_NotSupportCommand");
			}
			string sumbolSubKey = GetSumbolSubKey(oCompositeSymbol.CompositeType.ToString(), null, null, null, null, null);
			SequencePrinterInfo sequencePrinterInfo = null;
			// A counter is used only for variable data that resolves to sequence printer info.
			// Without a counter, the counter placeholders are never replaced.
			if (oCompositeSymbol.DataType == EnumDataType.Variable)
			{
				sequencePrinterInfo = GetSequencePrinterInfo(oCompositeSymbol.VariableReference1, oCompositeSymbol.VariableNumber1);
			}
			bool sCounter = false;
			if (sequencePrinterInfo != null)
			{
				sCounter = true;
			}
			ReplaceAnyCommandParam oReplaceAnyCommandParam = new ReplaceAnyCommandParam
			{
				Counter = sCounter
			};
			m_oPregeneratedCommand = new GeneratedCommand();
			string text = GetCommand(oCompositeSymbol.CompositeType.ToString(), sumbolSubKey, oReplaceAnyCommandParam);
			ReplaceLocateCommand(oCompositeSymbol.Rotation, oCompositeSymbol.X, oCompositeSymbol.Y, ref text);
			if (sCounter)
			{
				ReplaceCounterCommand(sequencePrinterInfo, ref text);
			}
			ReplaceBodyParam("[BarExpand]", ref text, new object[] { oCompositeSymbol.Magnification }, null);
			ReplaceBodyParam("[BarHeight]", ref text, new object[] { oCompositeSymbol.CompositeHeight }, null);
			ReplaceBodyParam("[Segment]", ref text, new object[] { oCompositeSymbol.Segment }, null);
			byte[] array = base.m_oAscIIEncoding.Encoding.GetBytes(text);
			int num = text.IndexOf("[Data]");
			if (num >= 0)
			{
				byte[] byteData = GetByteData(sDesignObjectData);
				if (byteData != null)
				{
					bool flag = Library.IsGs1DataBarNotExpanded(oCompositeSymbol.CompositeType);
					// For a non-expanded GS1 DataBar with variable data starting with "\a01",
					// three bytes are dropped. Both length guards must hold, since the copies
					// below read through index 15; data of 16 bytes or fewer is passed through
					// unchanged.
					if (flag && sDesignObjectData.StartsWith("\a01") && oCompositeSymbol.DataType == EnumDataType.Variable && byteData.Length - 3 > 0 && byteData.Length - 16 > 0)
					{
						byte[] array2 = new byte[byteData.Length - 3];
						Array.Copy(byteData, 2, array2, 0, 13);
						// Keeps bytes 2..14 (13 bytes) and drops bytes 0-1 and 15; e.g. 20 input
						// bytes become 17, bytes 2-14 then 16-19.
						Array.Copy(byteData, 16, array2, 13, byteData.Length - 16);
						byteData = array2;
					}
					array = ReplaceByteData(array, num, "[Data]".Length, byteData);
				}
			}
			RegistCommand(oCompositeSymbol, array);
		}

		private void BuildGraphicObjectCommand(Graphic oGraphic, string sDesignObjectData)
		{
			if (!m_oPrinter.PrinterInfo.GraphicCommand.Exist)
			{
				throw new BodyCommandBuilderException("E_NotSupportCommand");
			}
			if (oGraphic.GraphicType == EnumGraphicType.Input)
			{
				// Input graphics are reset every time, so data from a previous label cannot leak
				// into this one. With empty data there is no print graphic, which is an error only
				// when IsGraphicConvert is set; otherwise the object is silently skipped.
				oGraphic.InitPrintGraphicData();
				if (!string.IsNullOrEmpty(sDesignObjectData))
				{
					CommandBuilder.SetPrintInputGraphicData(oGraphic, sDesignObjectData, m_oLayoutFile, m_oGlobalFile);
				}
				if (!oGraphic.HasPrintGraphic && m_oPrintOperationSettings.ErrorSettings.IsGraphicConvert)
				{
					throw new BodyCommandBuilderException("E_InputGraphic");
				}
			}
			if (oGraphic.HasPrintGraphic)
			{
				m_oPregeneratedCommand = new GeneratedCommand();
				string text = "Graphic";
				ReplaceAnyCommandParam oReplaceAnyCommandParam = new ReplaceAnyCommandParam();
				// Red print selects the two-color variant of the graphic command.
				oReplaceAnyCommandParam.TwoColor = (oGraphic.PrintColor == EnumPrintColor.Red);
				string text2 = GetCommand(text, null, oReplaceAnyCommandParam);
				// Parallel fineness-ratio graphics are placed at an offset from the object
				// position given by the graphic data base position.
				if (oGraphic.PrintMethod == EnumPrintMethod.Printer && oGraphic.IsFinenessRatio)
				{
					int oX = oGraphic.X + oGraphic.GetGraphicDataBasePosX(true);
					int oY = oGraphic.Y + oGraphic.GetGraphicDataBasePosY(true);
					ReplaceLocateCommand(oGraphic.Rotation, oX, oY, ref text2);
				}
				else
				{
					ReplaceLocateCommand(oGraphic.Rotation, oGraphic.X, oGraphic.Y, ref text2);
				}
				int oSizeWidth = 0;
				int oSizeHeight = 0;
				byte[] array = null;
				array = oGraphic.GetGraphicData(false, out oSizeWidth, out oSizeHeight);
				// The bitmap must be 1 bit per pixel, with both sides multiples of 8; e.g. 64x16
				// needs exactly 128 bytes. Width and height are passed on in units of 8 pixels.
				if (oSizeWidth <= 0 || oSizeHeight <= 0 || oSizeWidth % 8 != 0 || oSizeHeight % 8 != 0 || array == null || array.Length != oSizeWidth * oSizeHeight / 8)
				{
					throw new BodyCommandBuilderException("E_ConvertGraphic");
				}
				byte[] value = ConvertGraphicCommand(oSizeWidth / 8, oSizeHeight / 8, array, ref text2);
				RegistCommand(oGraphic, value);
				// Reverse printing is a separate command, registered after the graphic, that
				// covers the object's design size rather than the bitmap size.
				if (oGraphic.PrintColor == EnumPrintColor.Reverse)
				{
					m_oPregeneratedCommand = new GeneratedCommand();
					text2 = GetCommand("Reverse", null, new ReplaceAnyCommandParam());
					ReplaceLocateCommand(oGraphic.Rotation, oGraphic.X, oGraphic.Y, ref text2);
					ReplaceBodyParam("[ReverseWidth]", ref text2, new object[] { oGraphic.SizeWidth }, null);
					ReplaceBodyParam("[ReverseHeight]", ref text2, new object[] { oGraphic.SizeHeight }, null);
					byte[] value2 = base.m_oAscIIEncoding.Encoding.GetBytes(text2);
					RegistCommand(oGraphic, value2);
				}
			}
		}
	}
}
