/*
 * Helper types for BodyCommandBuilder: string constants grouped under Const, a holder for command
 * replacement flags, a keyed list of command formats with lookup by key, and the builder's own
 * exception type. None of these types raise change notifications. Their property setters only
 * store a value when it differs from the current one, and the format constructor fills its fields
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Xps.Serialization;
using System.ComponentModel;

namespace TELRIVIA.MLV5.Common.Print
{
	public partial class BodyCommandBuilder : CommandBuilder
	{
		private partial class Const
		{
			/// <summary>
			/// Each value is its member's name in square brackets, for example Rotate is
			/// "[Rotate]"; renaming a member leaves its string unchanged.
			/// </summary>
			public struct BodyParam
			{
				public const string Rotate = "[Rotate]";
				public const string Vertical = "[Vertical]";
				public const string Horizontal = "[Horizontal]";
				public const string Pitch = "[Pitch]";
				public const string ExpandX = "[ExpandX]";
				public const string ExpandY = "[ExpandY]";
				public const string Newline = "[Newline]";
				public const string SameSheet = "[SameSheet]";
				public const string CountValue = "[CountValue]";
				public const string CounterLength = "[CounterLength]";
				public const string InvalidLength = "[InvalidLength]";
				public const string DecimalHex = "[DecimalHex]";
				public const string Smoothing = "[Smoothing]";
				public const string Width = "[Width]";
				public const string Height = "[Height]";
				public const string Decoration = "[Decoration]";
				public const string BarExpand = "[BarExpand]";
				public const string BarHeight = "[BarHeight]";
				public const string NarrowSpace = "[NarrowSpace]";
				public const string WideSpace = "[WideSpace]";
				public const string NarrowBar = "[NarrowBar]";
				public const string WideBar = "[WideBar]";
				public const string Description = "[Description]";
				public const string Explanation = "[Explanation]";
				public const string Code93DataLength = "[Code93DataLength]";
				public const string StartCode = "[StartCode]";
				public const string DescriptionPos = "[DescriptionPos]";
				public const string Segment = "[Segment]";
				public const string ModuleWidth = "[ModuleWidth]";
				public const string ModuleHeight = "[ModuleHeight]";
				public const string SecurityLevel = "[SecurityLevel]";
				public const string DataCodeword = "[DataCodeword]";
				public const string MicroPdfDataCodeword = "[MicroPdfDataCodeword]";
				public const string SymbolLines = "[SymbolLines]";
				public const string Truncate = "[Truncate]";
				public const string CellSizeX = "[CellSizeX]";
				public const string CellSizeY = "[CellSizeY]";
				public const string CellNumber = "[CellNumber]";
				public const string CellLines = "[CellLines]";
				public const string ErrorCollectionLevel = "[ErrorCollectionLevel]";
				public const string MicroQRErrorCollectionLevel = "[MicroQRErrorCollectionLevel]";
				public const string CellSize = "[CellSize]";
				public const string DataMode = "[DataMode]";
				public const string CipherKey = "[CipherKey]";
				public const string CipherDataMode = "[CipherDataMode]";
				public const string CipherLength = "[CipherLength]";
				public const string Cipher = "[Cipher]";
				public const string Mode = "[Mode]";
				public const string ServiceClass = "[ServiceClass]";
				public const string CountryCode = "[CountryCode]";
				public const string PostCode = "[PostCode]";
				public const string DataLength = "[DataLength]";
				public const string DataLengthDataMatrix = "[DataLengthDataMatrix]";
				public const string DataLengthGS1DataMatrix = "[DataLengthGS1DataMatrix]";
				public const string LineWidth = "[LineWidth]";
				public const string LineLength = "[LineLength]";
				public const string LineWidthX = "[LineWidthX]";
				public const string LineWidthY = "[LineWidthY]";
				public const string LineLengthY = "[LineLengthY]";
				public const string LineLengthX = "[LineLengthX]";
				public const string ReverseWidth = "[ReverseWidth]";
				public const string ReverseHeight = "[ReverseHeight]";
				public const string GraphicWidth = "[GraphicWidth]";
				public const string GraphicHeight = "[GraphicHeight]";
				public const string Bitmap = "[Bitmap]";
				public const string Radius = "[Radius]";
				public const string ArcLineWidth = "[ArcLineWidth]";
				public const string ArcType = "[ArcType]";
				public const string ArcGrayscale = "[ArcGrayscale]";
				public const string SideLength = "[SideLength]";
				public const string TriangleLineWidth = "[TriangleLineWidth]";
				public const string BaseLength = "[BaseLength]";
				public const string TriangleGrayscale = "[TriangleGrayscale]";
				public const string HeadBlock = "[HeadBlock]";
				public const string VerticalStart = "[VerticalStart]";
				public const string VerticalEnd = "[VerticalEnd]";
				public const string InletType = "[InletType]";
				public const string ErrorDisregard = "[ErrorDisregard]";
				public const string RfidDataLength = "[RfidDataLength]";
				public const string Data = "[Data]";
				public const string Version = "[Version]";
			}

			/// <summary>
			/// Each value equals its member's name. Inside Const this struct hides
			/// System.Exception, so code within Const that needs the system type must qualify it.
			/// </summary>
			public struct Exception
			{
				public const string E_NotSupportCommand = "E_NotSupportCommand";
				public const string E_GetCommand = "E_GetCommand";
				public const string E_GetFont = "E_GetFont";
				public const string E_NotSupportSymbol = "E_NotSupportSymbol";
				public const string E_GetVariable = "E_GetVariable";
				public const string E_InputGraphic = "E_InputGraphic";
				public const string E_ConvertGraphic = "E_ConvertGraphic";
				public const string E_OutsidePaper = "E_OutsidePaper";
				public const string E_ReplaceBodyParm = "E_ReplaceBodyParm";
				public const string E_WindowsFontCmp = "E_WindowsFontCmp";
				public const string E_BadBitmapDetected = "E_BadBitmapDetected";
			}

			/// <summary>
			/// A single sub-key name whose value equals the member name.
			/// </summary>
			public struct GraphicCommandSubKey
			{
				public const string IsGraphicCommandConvert = "IsGraphicCommandConvert";
			}
		}

		/// <summary>
		/// Per-command option flags, all false when created; the class only stores them and has no
		/// logic of its own.
		/// </summary>
		private class ReplaceAnyCommandParam
		{
			private bool m_bNewline;

			private bool m_bCounter;

			private bool m_bProp;

			private bool m_bTwoColor;

			private bool m_bDescription;

			private bool m_bSQRCipherManual;

			private bool m_bSQRCipherAuto;

			private bool m_bMaxiMode2or3;

			public bool Newline
			{
				get
				{
					return this.m_bNewline;
				}
				set
				{
					// Assigns only when the value differs; with no notification attached, the
					// outcome is the same as a plain assignment.
					bool flag = value != this.m_bNewline;
					if (flag)
					{
						this.m_bNewline = value;
					}
				}
			}

			public bool Counter
			{
				get
				{
					return this.m_bCounter;
				}
				set
				{
					bool flag = value != this.m_bCounter;
					if (flag)
					{
						this.m_bCounter = value;
					}
				}
			}

			public bool Prop
			{
				get
				{
					return this.m_bProp;
				}
				set
				{
					bool flag = value != this.m_bProp;
					if (flag)
					{
						this.m_bProp = value;
					}
				}
			}

			public bool TwoColor
			{
				get
				{
					return this.m_bTwoColor;
				}
				set
				{
					bool flag = value != this.m_bTwoColor;
					if (flag)
					{
						this.m_bTwoColor = value;
					}
				}
			}

			public bool Description
			{
				get
				{
					return this.m_bDescription;
				}
				set
				{
					bool flag = value != this.m_bDescription;
					if (flag)
					{
						this.m_bDescription = value;
					}
				}
			}

			public bool SQRCipherManual
			{
				get
				{
					return this.m_bSQRCipherManual;
				}
				set
				{
					bool flag = value != this.m_bSQRCipherManual;
					if (flag)
					{
						this.m_bSQRCipherManual = value;
					}
				}
			}

			public bool SQRCipherAuto
			{
				get
				{
					return this.m_bSQRCipherAuto;
				}
				set
				{
					bool flag = value != this.m_bSQRCipherAuto;
					if (flag)
					{
						this.m_bSQRCipherAuto = value;
					}
				}
			}

			public bool MaxiMode2or3
			{
				get
				{
					return this.m_bMaxiMode2or3;
				}
				set
				{
					bool flag = value != this.m_bMaxiMode2or3;
					if (flag)
					{
						this.m_bMaxiMode2or3 = value;
					}
				}
			}
		}

		/// <summary>
		/// Pairs a key and a sub-key with a command string; the constructor fills the fields
		/// directly, bypassing the property setters.
		/// </summary>
		private class BodyCommandFormat
		{
			private string m_sKey;

			private string m_sSubKey;

			private string m_sCommand;

			public string Key
			{
				get
				{
					return this.m_sKey;
				}
				set
				{
					// String != compares content, so assigning an equal string held in a different
					// instance leaves the stored one in place.
					bool flag = value != this.m_sKey;
					if (flag)
					{
						this.m_sKey = value;
					}
				}
			}

			public string SubKey
			{
				get
				{
					return this.m_sSubKey;
				}
				set
				{
					bool flag = value != this.m_sSubKey;
					if (flag)
					{
						this.m_sSubKey = value;
					}
				}
			}

			public string Command
			{
				get
				{
					return this.m_sCommand;
				}
				set
				{
					bool flag = value != this.m_sCommand;
					if (flag)
					{
						this.m_sCommand = value;
					}
				}
			}

			public BodyCommandFormat(string sKey, string sSubKey, string sCommand)
			{
				this.m_sKey = sKey;
				this.m_sSubKey = sSubKey;
				this.m_sCommand = sCommand;
			}
		}

		/// <summary>
		/// List of formats searched by key; entries keep insertion order, and duplicate keys are
		/// allowed.
		/// </summary>
		private class ArrayOfBodyCommandFormat : List<BodyCommandBuilder.BodyCommandFormat>
		{
			public string GetCommand(string sKey)
			{
				// Returns the Command of the first entry whose Key equals sKey by ordinal string
				// comparison, ignoring SubKey, or null when nothing matches or the list is empty.
				// Example: entries ("A","x","c1") then ("A","y","c2") make GetCommand("A") return
				// "c1". A null sKey matches entries whose Key is null.
				return (from oItem in this
				where oItem.Key == sKey
				select oItem.Command).FirstOrDefault<string>();
			}
		}

		/// <summary>
		/// Derives from ApplicationException and offers the four usual exception constructors: no
		/// arguments, a message, serialization data, and a message with an inner exception.
		/// </summary>
		private class BodyCommandBuilderException : ApplicationException
		{
			public BodyCommandBuilderException()
			{
			}

			public BodyCommandBuilderException(string sMessage) : base(sMessage)
			{
			}

			/// <summary>
			/// Protected serialization constructor used when the exception is deserialized; it
			/// passes the stored data on to the base class.
			/// </summary>
			protected BodyCommandBuilderException(System.Runtime.Serialization.SerializationInfo oInfo, System.Runtime.Serialization.StreamingContext oContext) : base(oInfo, oContext)
			{
			}

			/// <summary>
			/// Keeps the caught exception as InnerException, so its stack trace is preserved
			/// alongside the new message.
			/// </summary>
			public BodyCommandBuilderException(string sMessage, Exception oInnerException) : base(sMessage, oInnerException)
			{
			}
		}
	}
}
