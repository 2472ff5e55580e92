/*
 * Builds an XML "Send" function description from one send button's settings and registers it as a
 * custom menu button, running as a background work item. The constructor subscribes the DoWork
 * handler. The handler resolves the remote share path first, then calls static helpers in a fixed
 * order; they all write into one shared XmlTextWriter, so that order is the order of the child
 * elements. Most helpers write their group only when the button schema lists the matching key, and
 * they turn numeric settings into tokens by indexing the static lookup arrays. The UTF-8 bytes are
 * handed to CreateButton, and every outcome, including exceptions and cancellation, is reported as
 * a CDtResultData in e.Result.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Web.Services.Protocols;
using System.Xml;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Backend.CustomMenu;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Dialog
{
	/// <summary>
	/// Worker whose base class supplies DoWork, e.Argument and CancellationPending. The caller
	/// passes a CDtSBSettingRegisterInformation as the argument and reads a CDtResultData back from
	/// the result.
	/// </summary>
	public class CDtSBSettingRegisterSendButtonBusinessWorker : CDtSBSettingDialogBusinessWorkerBase
	{
		/// <summary>
		/// Two-value tables are indexed 0 for true and 1 for false. The portal helper picks the
		/// index from PushedMovement.
		/// </summary>
		private static readonly string[] IT_PortalFastStartSetting = new string[] { "TRUE", "FALSE" };
		private static readonly string[] IT_PortalPopupSetting = new string[] { "TRUE", "FALSE" };
		/// <summary>
		/// Indexed directly by ColorSetting, so the position of each token must match the numeric
		/// setting. For example, ColorSetting 2 gives "FULL_COLOR".
		/// </summary>
		private static readonly string[] IT_COLOR_MODE = new string[] { "ACS_GRAY_SCALE", "ACS_BLACK_AND_WHITE", "FULL_COLOR", "GRAY_SCALE", "BLACK_AND_WHITE" };
		private static readonly string[] IT_RESOLUTION = new string[] { "DPI_100X100", "DPI_150X150", "DPI_200X200", "DPI_300X300", "DPI_600X600" };
		/// <summary>
		/// Used only for file formats without a branch of their own in setFileFormat, indexed by
		/// FileFormat (2 gives "TIFF_JPEG"). The exception is format 7, which reads index 6
		/// ("JPEG").
		/// </summary>
		private static readonly string[] IT_FILE_FORMAT = new string[] { "TIFF_PDF", "MTIFF_MXPS", "TIFF_JPEG", "MPDF_PDF", "MXPS_MXPS", "MOOXML", "JPEG", "MTIFF" };
		/// <summary>
		/// Every variant table below is laid out in pairs: the even index is the single-file form
		/// and the next odd index is the form split every page.
		/// </summary>
		private static readonly string[] IT_FILE_FORMAT_TIFFXPS = new string[] { "MTIFF_MXPS", "STIFF_SXPS" };
		private static readonly string[] IT_FILE_FORMAT_TIFF = new string[] { "MTIFF", "STIFF" };
		/// <summary>
		/// PDF variants. The base index is 0 for plain, 2 with high compression, 4 with OCR, 6 with
		/// OCR and compression, 8 with outline and compression, and 10 with all three. The
		/// split-every-page flag adds 1 to the base.
		/// </summary>
		private static readonly string[] IT_FILE_FORMAT_PDF = new string[] { "MPDF_PDF", "SPDF_PDF", "MPAF", "SPAF", "MPDF_OCR", "SPDF_OCR", "MPAF_OCR", "SPAF_OCR", "MPAF_SCL", "SPAF_SCL", "MPAF_OCR_SCL", "SPAF_OCR_SCL" };
		/// <summary>
		/// XPS variants use the same layout as the PDF table without the outline rows: 0 plain, 2
		/// compression, 4 OCR, 6 OCR with compression, plus 1 when split.
		/// </summary>
		private static readonly string[] IT_FILE_FORMAT_XPS = new string[] { "MXPS_MXPS", "SXPS_SXPS", "MXPS_PAF", "SXPS_PAF", "MXPS_OCR", "SXPS_OCR", "MXPS_PAF_OCR", "SXPS_PAF_OCR" };
		private static readonly string[] IT_FILE_FORMAT_OOXML = new string[] { "MOOXML", "SOOXML", "MOOXML_OCR", "SOOXML_OCR", "MOOXML_WORD", "SOOXML_WORD" };
		/// <summary>
		/// Indexed by OcrLanguage. Index 0 is never written, because setOcrLanguage requires a
		/// value above 0; for example, 11 gives "ENGLISH".
		/// </summary>
		private static readonly string[] IT_OCR_LANGUAGE = new string[] { "NONE", "ALBANIAN", "LATIN4", "CATALAN", "LATIN2", "CHINESE", "TAIWANESE", "CROATIAN", "CZECH", "DANISH", "DUTCH", "ENGLISH", "ESTONIAN", "FINNISH", "FRENCH", "GERMAN", "GREEK", "HUNGARIAN", "ICELANDIC", "ITALIAN", "JAPANESE", "KOREAN", "LATVIAN", "LITHUANIAN", "NORWEGIAN", "POLISH", "PORTUGUESE", "RUSSIAN", "SLOVAK", "SPANISH", "SWEDISH", "TURKISH", "LATIN1" };
		private static readonly string[] IT_READER_EXTENSION = new string[] { "TRUE", "FALSE" };
		private static readonly string[] IT_TWO_SIDED_ORIGINAL = new string[] { "TRUE", "FALSE" };
		/// <summary>
		/// Index 0 is used for PrintStyle 1 and index 1 for PrintStyle 2.
		/// </summary>
		private static readonly string[] IT_TWO_SIDED_ORIGINAL_TYPE = new string[] { "ORIGINAL_BOOK_TYPE", "ORIGINAL_CALENDAR_TYPE" };
		/// <summary>
		/// Indexed by the Density setting, so Density 3 writes "6".
		/// </summary>
		private static readonly string[] IT_DENSITY_VALUE = new string[] { "0", "2", "4", "6", "8", "10", "12", "14", "16" };
		/// <summary>
		/// Indexed by ManuscriptKind cast to int, so the enum values must follow this order.
		/// </summary>
		private static readonly string[] IT_ORIGINAL_TYPE = new string[] { "TEXT_PHOTO", "PHOTO_ORIGINAL", "TEXT" };
		public CDtSBSettingRegisterSendButtonBusinessWorker()
		{
			// The finally block logs the function end even if subscribing the handler throws.
			try
			{
				CDtDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
				// The handler is the only work this worker runs; it starts when the worker is run.
				this.DoWork += new DoWorkEventHandler(this.doWorkRegisterSendButtonEventHandler);
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
			}
		}
		/// <summary>
		/// Runs on the worker thread. If e.Argument is not a CDtSBSettingRegisterInformation, the
		/// `as` cast gives null, and the first member access falls into the general catch, which
		/// reports "015".
		/// </summary>
		private void doWorkRegisterSendButtonEventHandler(object sender, DoWorkEventArgs e)
		{
			string strMethodName = MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name;
			CDtResultData dtResult = null;
			CDtSBSettingRegisterInformation registerInformation = (e.Argument as CDtSBSettingRegisterInformation);
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(strMethodName);
				dtResult = new CDtResultData();
				// Starts as Error, so only a successful CreateButton turns the result into
				// Success.
				dtResult.Result = DtResultType.Error;
				CDtCustomMenuButton customMenuButton = registerInformation.CustomMenuButton;
				AddButtonInfo addButtonInformation = registerInformation.AddButtonInformation;
				CDtSBSettingSendButtonData sendButtonData = registerInformation.SendButtonData;
				CDtSBSettingButtonSpecInformation buttonSpecInfo = registerInformation.ButtonSpecInfo;
				// Filled in by getRemoteFileMember and written later as IT_PATH. It is resolved
				// before any XML is built, so a mapping failure stops the work before a button is
				// created.
				string itPathSub = "";
				// Returns false only when a mapped network drive cannot be turned into its UNC
				// name.
				if (!CDtSBSettingRegisterSendButtonBusinessWorker.getRemoteFileMember(sendButtonData, ref itPathSub))
				{
					dtResult.ErrorType = DtResultErrorType.Error;
					dtResult.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0019", new object[]
					{
						CDtBrowserErrorCodeManager.Instance.GetProperty("001")
					});
				}
				else
				{
					using (StringWriter stringWriter = new StringWriter(CultureInfo.CurrentCulture))
					{
						// The writer is not disposed separately; the whole document is in
						// stringWriter once the root element is closed.
						XmlTextWriter writer = new XmlTextWriter(stringWriter);
						writer.Formatting = Formatting.Indented;
						// The declaration is written by hand so that it names UTF-8, the encoding
						// used when the text is turned into bytes, rather than the UTF-16 of the
						// StringWriter.
						writer.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"UTF-8\"");
						writer.WriteStartElement("Function");
						writer.WriteAttributeString("Type", "Send");
						writer.WriteAttributeString("xmlns", "http://www.vendor.example/ns/active/JavaUiComLib");
						// The order of these calls fixes the order of the groups under the root
						// Function element.
						CDtSBSettingRegisterSendButtonBusinessWorker.setOriginalType(writer, sendButtonData, buttonSpecInfo);
						CDtSBSettingRegisterSendButtonBusinessWorker.setScanDensity(writer, sendButtonData, buttonSpecInfo);
						CDtSBSettingRegisterSendButtonBusinessWorker.setTwoSidedOriginal(writer, sendButtonData, buttonSpecInfo);
						CDtSBSettingRegisterSendButtonBusinessWorker.setResolution(writer, sendButtonData, buttonSpecInfo);
						CDtSBSettingRegisterSendButtonBusinessWorker.setFileFormat(writer, sendButtonData, buttonSpecInfo);
						// The OCR language group is considered only when the device enables OOXML
						// Word output. setOcrLanguage further limits it to format 5.
						if (buttonSpecInfo.DeviceSettingData.EnableOoxmlWord)
						{
							CDtSBSettingRegisterSendButtonBusinessWorker.setOcrLanguage(writer, sendButtonData);
						}
						CDtSBSettingRegisterSendButtonBusinessWorker.setColorMode(writer, sendButtonData, buttonSpecInfo);
						CDtSBSettingRegisterSendButtonBusinessWorker.setRemoteFileList(writer, sendButtonData, buttonSpecInfo, itPathSub);
						CDtSBSettingRegisterSendButtonBusinessWorker.setPdfOption(writer, sendButtonData, buttonSpecInfo);
						CDtSBSettingRegisterSendButtonBusinessWorker.setUSMPortalStorageData(writer, sendButtonData, buttonSpecInfo);
						writer.WriteEndElement();
						// Encoding.UTF8.GetBytes emits no byte-order mark, so the bytes start with
						// the declaration.
						byte[] data = Encoding.UTF8.GetBytes(stringWriter.ToString());
						addButtonInformation.data = data;
					}
					CDtDefines.Logger.LogComment(15u, "CDtCustomMenuButton:CreateButton at {0}", new object[]
					{
						strMethodName
					});
					// A false return without an exception is reported with the generic send
					// message and code "002".
					if (customMenuButton.CreateButton(addButtonInformation))
					{
						dtResult.Result = DtResultType.Success;
					}
					else
					{
						dtResult.ErrorType = DtResultErrorType.Error;
						dtResult.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0008", new object[]
						{
							CDtBrowserErrorCodeManager.Instance.GetProperty("002")
						});
					}
				}
			}
			catch (WebException wEx)
			{
				// WebException derives from InvalidOperationException, so it must be caught before
				// the InvalidOperationException handler below.
				CDtDefines.Logger.LogErrorException(wEx);
				dtResult.ErrorType = DtResultErrorType.Error;
				// Only a failed connection gets its own message; every other web status shares the
				// generic send message with code "004".
				if (wEx.Status == WebExceptionStatus.ConnectFailure)
				{
					dtResult.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0003", new object[]
					{
						CDtBrowserErrorCodeManager.Instance.GetProperty("003")
					});
				}
				else
				{
					dtResult.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0008", new object[]
					{
						CDtBrowserErrorCodeManager.Instance.GetProperty("004")
					});
				}
			}
			catch (CIwException cIwEx)
			{
				CDtDefines.Logger.LogErrorException(cIwEx);
				// Each known return code maps to its own message and error-code pair. Codes 1999
				// and any unlisted code fall back to the generic send message with different error
				// codes.
				if (cIwEx._ReturnCode == 1001)
				{
					dtResult.ErrorType = DtResultErrorType.Error;
					dtResult.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0024", new object[]
					{
						CDtBrowserErrorCodeManager.Instance.GetProperty("005")
					});
				}
				else if (cIwEx._ReturnCode == 1002)
				{
					dtResult.ErrorType = DtResultErrorType.Error;
					dtResult.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0025", new object[]
					{
						CDtBrowserErrorCodeManager.Instance.GetProperty("006")
					});
				}
				else if (cIwEx._ReturnCode == 1003)
				{
					dtResult.ErrorType = DtResultErrorType.Error;
					dtResult.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0026", new object[]
					{
						CDtBrowserErrorCodeManager.Instance.GetProperty("007")
					});
				}
				else if (cIwEx._ReturnCode == 1004)
				{
					dtResult.ErrorType = DtResultErrorType.Error;
					dtResult.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0027", new object[]
					{
						CDtBrowserErrorCodeManager.Instance.GetProperty("008")
					});
				}
				else if (cIwEx._ReturnCode == 1005)
				{
					// This code also sets LogonStatus to false on the argument object, which the
					// caller still holds after the worker finishes.
					registerInformation.LogonStatus = false;
					dtResult.ErrorType = DtResultErrorType.Error;
					dtResult.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0033", new object[]
					{
						CDtBrowserErrorCodeManager.Instance.GetProperty("009")
					});
				}
				else if (cIwEx._ReturnCode == 1006)
				{
					dtResult.ErrorType = DtResultErrorType.Error;
					dtResult.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0023", new object[]
					{
						CDtBrowserErrorCodeManager.Instance.GetProperty("010")
					});
				}
				else if (cIwEx._ReturnCode == 1007)
				{
					dtResult.ErrorType = DtResultErrorType.Error;
					dtResult.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0028", new object[]
					{
						CDtBrowserErrorCodeManager.Instance.GetProperty("011")
					});
				}
				else if (cIwEx._ReturnCode == 1999)
				{
					dtResult.ErrorType = DtResultErrorType.Error;
					dtResult.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0008", new object[]
					{
						CDtBrowserErrorCodeManager.Instance.GetProperty("012")
					});
				}
				else
				{
					dtResult.ErrorType = DtResultErrorType.Error;
					dtResult.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0008", new object[]
					{
						CDtBrowserErrorCodeManager.Instance.GetProperty("013")
					});
				}
			}
			catch (InvalidOperationException intExcept)
			{
				CDtDefines.Logger.LogErrorException(intExcept);
				dtResult.ErrorType = DtResultErrorType.Error;
				dtResult.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0008", new object[]
				{
					CDtBrowserErrorCodeManager.Instance.GetProperty("014")
				});
			}
			catch (SoapException soapEx)
			{
				CDtDefines.Logger.LogErrorException(soapEx);
				// Each link of the SubCode chain is checked for null before the name is compared.
				// A fault without an "InvalidContext" subcode goes to the else branch.
				if (soapEx.SubCode != null && soapEx.SubCode.Code != null && "InvalidContext".Equals(soapEx.SubCode.Code.Name))
				{
					// As with return code 1005, an invalid context marks the logon as lost on the
					// shared argument.
					registerInformation.LogonStatus = false;
					dtResult.ErrorType = DtResultErrorType.Error;
					dtResult.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0033", new object[]
					{
						CDtBrowserErrorCodeManager.Instance.GetProperty("016")
					});
				}
				else
				{
					dtResult.ErrorType = DtResultErrorType.Error;
					dtResult.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0019", new object[]
					{
						CDtBrowserErrorCodeManager.Instance.GetProperty("017")
					});
				}
			}
			catch (Exception exc)
			{
				CDtDefines.Logger.LogErrorException(exc);
				dtResult.ErrorType = DtResultErrorType.Error;
				dtResult.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0019", new object[]
				{
					CDtBrowserErrorCodeManager.Instance.GetProperty("015")
				});
			}
			finally
			{
				// A pending cancellation overrides any outcome, including a button that
				// CreateButton has already created. The error message is replaced with empty
				// message data.
				if (base.CancellationPending)
				{
					dtResult.Result = DtResultType.Cancel;
					dtResult.ErrorMessageData = new CDtMessageData();
				}
				// The result is always assigned in finally, so the caller receives a CDtResultData
				// on every path.
				e.Result = dtResult;
				CDtDefines.Logger.LogLocalFunctionEnd(strMethodName, "Result={0}", new object[]
				{
					dtResult.Result
				});
			}
		}
		/// <summary>
		/// Writes E_ORIGINAL_TYPE/IT_ORIGINAL_TYPE only when the schema lists IT_ORIGINAL_TYPE.
		/// </summary>
		private static void setOriginalType(XmlTextWriter writer, CDtSBSettingSendButtonData sendButtonData, CDtSBSettingButtonSpecInformation buttonSpec)
		{
			if (buttonSpec.ButtonSchemaData.SchemaTable.ContainsKey("IT_ORIGINAL_TYPE"))
			{
				writer.WriteStartElement("E_ORIGINAL_TYPE");
				writer.WriteStartElement("IT_ORIGINAL_TYPE");
				// The optional Ext attribute must be written right after WriteStartElement and
				// before any text, because the writer cannot add attributes once content has
				// begun. The same rule applies in every helper.
				CDtSBSettingRegisterSendButtonBusinessWorker.setStringSchemaData(writer, buttonSpec, "IT_ORIGINAL_TYPE");
				writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_ORIGINAL_TYPE[(int)sendButtonData.ManuscriptKind]);
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
		}
		/// <summary>
		/// Writes the density token from IT_DENSITY_VALUE, guarded by the schema key.
		/// </summary>
		private static void setScanDensity(XmlTextWriter writer, CDtSBSettingSendButtonData sendButtonData, CDtSBSettingButtonSpecInformation buttonSpec)
		{
			if (buttonSpec.ButtonSchemaData.SchemaTable.ContainsKey("IT_DENSITY_VALUE"))
			{
				writer.WriteStartElement("E_SCAN_DENSITY");
				writer.WriteStartElement("IT_DENSITY_VALUE");
				CDtSBSettingRegisterSendButtonBusinessWorker.setStringSchemaData(writer, buttonSpec, "IT_DENSITY_VALUE");
				writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_DENSITY_VALUE[sendButtonData.Density]);
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
		}
		/// <summary>
		/// PrintStyle 0 means one-sided and writes "FALSE" with no type element. Any other value
		/// writes "TRUE" followed by an IT_TWO_SIDED_ORIGINAL_TYPE element inside the same
		/// E_TWO_SIDED_ORIGINAL wrapper.
		/// </summary>
		private static void setTwoSidedOriginal(XmlTextWriter writer, CDtSBSettingSendButtonData sendButtonData, CDtSBSettingButtonSpecInformation buttonSpec)
		{
			if (buttonSpec.ButtonSchemaData.SchemaTable.ContainsKey("IT_TWO_SIDED_ORIGINAL"))
			{
				writer.WriteStartElement("E_TWO_SIDED_ORIGINAL");
				writer.WriteStartElement("IT_TWO_SIDED_ORIGINAL");
				CDtSBSettingRegisterSendButtonBusinessWorker.setStringSchemaData(writer, buttonSpec, "IT_TWO_SIDED_ORIGINAL");
				if (sendButtonData.PrintStyle == 0)
				{
					writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_TWO_SIDED_ORIGINAL[1]);
				}
				else
				{
					writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_TWO_SIDED_ORIGINAL[0]);
				}
				writer.WriteEndElement();
				// The type element is nested before the outer wrapper closes at the end of this
				// branch.
				if (sendButtonData.PrintStyle != 0)
				{
					writer.WriteStartElement("IT_TWO_SIDED_ORIGINAL_TYPE");
					CDtSBSettingRegisterSendButtonBusinessWorker.setStringSchemaData(writer, buttonSpec, "IT_TWO_SIDED_ORIGINAL_TYPE");
					// PrintStyle 1 selects ORIGINAL_BOOK_TYPE and PrintStyle 2 selects
					// ORIGINAL_CALENDAR_TYPE.
					if (sendButtonData.PrintStyle == 1)
					{
						writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_TWO_SIDED_ORIGINAL_TYPE[0]);
					}
					else if (sendButtonData.PrintStyle == 2)
					{
						writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_TWO_SIDED_ORIGINAL_TYPE[1]);
					}
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
		}
		/// <summary>
		/// Also requires a non-empty ResolutionsCollection. The token is IT_RESOLUTION indexed by
		/// Resolution, so 3 gives "DPI_300X300".
		/// </summary>
		private static void setResolution(XmlTextWriter writer, CDtSBSettingSendButtonData sendButtonData, CDtSBSettingButtonSpecInformation buttonSpec)
		{
			if (buttonSpec.ButtonSchemaData.SchemaTable.ContainsKey("IT_RESOLUTION") && buttonSpec.ButtonSchemaData.ResolutionsCollection.Count != 0)
			{
				writer.WriteStartElement("E_RESOLUTION");
				writer.WriteStartElement("IT_RESOLUTION");
				CDtSBSettingRegisterSendButtonBusinessWorker.setStringSchemaData(writer, buttonSpec, "IT_RESOLUTION");
				writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_RESOLUTION[sendButtonData.Resolution]);
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
		}
		/// <summary>
		/// Requires the schema key and at least one known file format. It then chooses the token by
		/// FileFormat, adding page-split, OCR, outline and compression flags for the formats that
		/// have variants.
		/// </summary>
		private static void setFileFormat(XmlTextWriter writer, CDtSBSettingSendButtonData sendButtonData, CDtSBSettingButtonSpecInformation buttonSpec)
		{
			if (buttonSpec.ButtonSchemaData.SchemaTable.ContainsKey("IT_FILE_FORMAT") && buttonSpec.ButtonSchemaData.FileFormatsCollection.Count != 0)
			{
				writer.WriteStartElement("E_FILE_FORMAT");
				writer.WriteStartElement("IT_FILE_FORMAT");
				CDtSBSettingRegisterSendButtonBusinessWorker.setStringSchemaData(writer, buttonSpec, "IT_FILE_FORMAT");
				// Format 1 picks from the TIFF/XPS pair: "STIFF_SXPS" when split every page,
				// otherwise "MTIFF_MXPS".
				if (sendButtonData.FileFormat == 1)
				{
					if (sendButtonData.DevideEveryPage)
					{
						writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_FILE_FORMAT_TIFFXPS[1]);
					}
					else
					{
						writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_FILE_FORMAT_TIFFXPS[0]);
					}
				}
				else if (sendButtonData.FileFormat == 3)
				{
					// Formats 3 and 4 depend on four flags, so they are delegated to the helpers
					// below, which write only the text.
					CDtSBSettingRegisterSendButtonBusinessWorker.setFileFormatDivisionFileFormat3(writer, sendButtonData);
				}
				else if (sendButtonData.FileFormat == 4)
				{
					CDtSBSettingRegisterSendButtonBusinessWorker.setFileFormatDivisionFileFormat4(writer, sendButtonData);
				}
				else if (sendButtonData.FileFormat == 5)
				{
					// Format 5 uses the Word entries of the OOXML table (indexes 4 and 5). It is
					// also the only format for which setOcrLanguage writes a language.
					if (sendButtonData.DevideEveryPage)
					{
						writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_FILE_FORMAT_OOXML[5]);
					}
					else
					{
						writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_FILE_FORMAT_OOXML[4]);
					}
				}
				else if (sendButtonData.FileFormat == 6)
				{
					// With OCR, format 6 uses indexes 2 and 3; without OCR it uses 0 and 1. In
					// each pair the odd index is the page-split form.
					if (sendButtonData.Ocr)
					{
						if (sendButtonData.DevideEveryPage)
						{
							writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_FILE_FORMAT_OOXML[3]);
						}
						else
						{
							writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_FILE_FORMAT_OOXML[2]);
						}
					}
					else
					{
						if (sendButtonData.DevideEveryPage)
						{
							writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_FILE_FORMAT_OOXML[1]);
						}
						else
						{
							writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_FILE_FORMAT_OOXML[0]);
						}
					}
				}
				else if (sendButtonData.FileFormat == 7)
				{
					// Format 7 is offset by one into the general table: 7 - 1 = 6 gives "JPEG".
					writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_FILE_FORMAT[sendButtonData.FileFormat - 1]);
				}
				else if (sendButtonData.FileFormat == 8)
				{
					// Format 8 picks "STIFF" when split every page, otherwise "MTIFF".
					if (sendButtonData.DevideEveryPage)
					{
						writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_FILE_FORMAT_TIFF[1]);
					}
					else
					{
						writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_FILE_FORMAT_TIFF[0]);
					}
				}
				else
				{
					// Covers the remaining formats, such as 0 ("TIFF_PDF") and 2 ("TIFF_JPEG"), by
					// direct index.
					writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_FILE_FORMAT[sendButtonData.FileFormat]);
				}
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
		}
		/// <summary>
		/// Maps the PDF flag combination to an IT_FILE_FORMAT_PDF index. For example, OCR on,
		/// compression off and split every page gives base 4 + 1 = 5, "SPDF_OCR". This text goes
		/// inside the IT_FILE_FORMAT element that the caller has opened.
		/// </summary>
		private static void setFileFormatDivisionFileFormat3(XmlTextWriter writer, CDtSBSettingSendButtonData sendButtonData)
		{
			// Outline branches select only the outline-and-compression entries, indexes 8 through
			// 11.
			if (sendButtonData.Outline)
			{
				if (sendButtonData.Ocr)
				{
					if (sendButtonData.HighCompression)
					{
						if (sendButtonData.DevideEveryPage)
						{
							writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_FILE_FORMAT_PDF[11]);
						}
						else
						{
							writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_FILE_FORMAT_PDF[10]);
						}
					}
				}
				else if (sendButtonData.HighCompression)
				{
					if (sendButtonData.DevideEveryPage)
					{
						writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_FILE_FORMAT_PDF[9]);
					}
					else
					{
						writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_FILE_FORMAT_PDF[8]);
					}
				}
			}
			else if (sendButtonData.Ocr)
			{
				if (sendButtonData.HighCompression)
				{
					if (sendButtonData.DevideEveryPage)
					{
						writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_FILE_FORMAT_PDF[7]);
					}
					else
					{
						writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_FILE_FORMAT_PDF[6]);
					}
				}
				else if (sendButtonData.DevideEveryPage)
				{
					writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_FILE_FORMAT_PDF[5]);
				}
				else
				{
					writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_FILE_FORMAT_PDF[4]);
				}
			}
			else if (sendButtonData.HighCompression)
			{
				if (sendButtonData.DevideEveryPage)
				{
					writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_FILE_FORMAT_PDF[3]);
				}
				else
				{
					writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_FILE_FORMAT_PDF[2]);
				}
			}
			else if (sendButtonData.DevideEveryPage)
			{
				writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_FILE_FORMAT_PDF[1]);
			}
			else
			{
				writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_FILE_FORMAT_PDF[0]);
			}
		}
		/// <summary>
		/// Maps XPS flags to IT_FILE_FORMAT_XPS when outline is off. For example, OCR and
		/// compression on without splitting gives index 6, "MXPS_PAF_OCR".
		/// </summary>
		private static void setFileFormatDivisionFileFormat4(XmlTextWriter writer, CDtSBSettingSendButtonData sendButtonData)
		{
			if (!sendButtonData.Outline)
			{
				if (sendButtonData.Ocr)
				{
					if (sendButtonData.HighCompression)
					{
						if (sendButtonData.DevideEveryPage)
						{
							writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_FILE_FORMAT_XPS[7]);
						}
						else
						{
							writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_FILE_FORMAT_XPS[6]);
						}
					}
					else if (sendButtonData.DevideEveryPage)
					{
						writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_FILE_FORMAT_XPS[5]);
					}
					else
					{
						writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_FILE_FORMAT_XPS[4]);
					}
				}
				else if (sendButtonData.HighCompression)
				{
					if (sendButtonData.DevideEveryPage)
					{
						writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_FILE_FORMAT_XPS[3]);
					}
					else
					{
						writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_FILE_FORMAT_XPS[2]);
					}
				}
				else if (sendButtonData.DevideEveryPage)
				{
					writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_FILE_FORMAT_XPS[1]);
				}
				else
				{
					writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_FILE_FORMAT_XPS[0]);
				}
			}
		}
		/// <summary>
		/// Writes the language only when one is chosen (OcrLanguage above 0) and the format is 5.
		/// No schema key check or Ext attribute is applied to this group.
		/// </summary>
		private static void setOcrLanguage(XmlTextWriter writer, CDtSBSettingSendButtonData sendButtonData)
		{
			if (sendButtonData.OcrLanguage > 0 && sendButtonData.FileFormat == 5)
			{
				writer.WriteStartElement("E_OCR_LANGUAGE");
				writer.WriteStartElement("IT_OCR_LANGUAGE");
				writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_OCR_LANGUAGE[sendButtonData.OcrLanguage]);
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
		}
		/// <summary>
		/// Requires the schema key and a non-empty ColorsCollection. ColorSetting indexes
		/// IT_COLOR_MODE directly.
		/// </summary>
		private static void setColorMode(XmlTextWriter writer, CDtSBSettingSendButtonData sendButtonData, CDtSBSettingButtonSpecInformation buttonSpec)
		{
			if (buttonSpec.ButtonSchemaData.SchemaTable.ContainsKey("IT_COLOR_MODE") && buttonSpec.ButtonSchemaData.ColorsCollection.Count != 0)
			{
				writer.WriteStartElement("E_COLOR_MODE");
				writer.WriteStartElement("IT_COLOR_MODE");
				CDtSBSettingRegisterSendButtonBusinessWorker.setStringSchemaData(writer, buttonSpec, "IT_COLOR_MODE");
				writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_COLOR_MODE[sendButtonData.ColorSetting]);
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
		}
		/// <summary>
		/// Adds Ext="ENT" to the element that is currently open when the schema entry for the key
		/// has type "EXT_STRING"; otherwise it writes nothing. Callers must invoke it immediately
		/// after opening the element.
		/// </summary>
		private static void setStringSchemaData(XmlTextWriter writer, CDtSBSettingButtonSpecInformation buttonSpec, string i_keyName)
		{
			CDtSBSettingButtonSchemaDetailData buttonSchemaDetailData = null;
			buttonSchemaDetailData = (buttonSpec.ButtonSchemaData.SchemaTable[i_keyName] as CDtSBSettingButtonSchemaDetailData);
			if (buttonSchemaDetailData != null && "EXT_STRING".Equals(buttonSchemaDetailData.TypeString))
			{
				writer.WriteAttributeString("Ext", "ENT");
			}
		}
		/// <summary>
		/// Joins the start path, the platform separator, the device folder prefix constant and the
		/// button UUID into one folder path.
		/// </summary>
		private static string itPathSet(string i_startPath, string i_uuid)
		{
			return i_startPath + Path.DirectorySeparatorChar + CDtBrowserDataFileConstants.DEVICE_FOLDER_NAME_HEADER + i_uuid;
		}
		/// <summary>
		/// Resolves the share-relative path for IT_PATH into io_itPath. Local folders and
		/// non-network drives use ShareSettingName, while UNC paths and mapped network drives have
		/// their "\\server\" prefix removed. It returns true in every case except a failed drive
		/// lookup.
		/// </summary>
		private static bool getRemoteFileMember(CDtSBSettingSendButtonData sendButtonData, ref string io_itPath)
		{
			if (sendButtonData.SendFolderType.Equals(CDtSBSettingSendDataConstants.SEND_FOLDER_TYPE_LOCAL))
			{
				io_itPath = CDtSBSettingRegisterSendButtonBusinessWorker.itPathSet(sendButtonData.ShareSettingName, sendButtonData.InputButtonUuid);
			}
			else
			{
				// Two separators, the UNC prefix "\\" on Windows.
				string pattern = Path.DirectorySeparatorChar.ToString() + Path.DirectorySeparatorChar;
				if (sendButtonData.ServerFolderPath.StartsWith(pattern, StringComparison.OrdinalIgnoreCase))
				{
					// Splitting "\\srv\share\scan" gives "", "", "srv", "share", "scan". The first
					// non-empty part is taken as the server name, and removing "\\srv\" leaves
					// "share\scan".
					string[] paths = sendButtonData.ServerFolderPath.Split(new char[]
					{
						Path.DirectorySeparatorChar
					});
					// Stays empty if the path holds no non-empty segment.
					string sharePath = "";
					string[] array = paths;
					for (int i = 0; i < array.Length; i++)
					{
						string serverName = array[i];
						if (!string.IsNullOrEmpty(serverName))
						{
							sharePath = sendButtonData.ServerFolderPath.Replace(pattern + serverName + Path.DirectorySeparatorChar, "");
							break;
						}
					}
					io_itPath = CDtSBSettingRegisterSendButtonBusinessWorker.itPathSet(sharePath, sendButtonData.InputButtonUuid);
				}
				else
				{
					// The first two characters, such as "Z:", are taken as the drive name for both
					// DriveInfo and the native lookup.
					string path = sendButtonData.ServerFolderPath.Substring(0, 2);
					DriveInfo driveInfo = new DriveInfo(path);
					if (driveInfo.DriveType == DriveType.Network)
					{
						// The buffer capacity and the length passed by reference must agree. The
						// native call reads the length as the buffer size in characters.
						int length = 512;
						StringBuilder builder = new StringBuilder(length);
						int errorCode = CDtSBSettingRegisterSendButtonBusinessWorker.NativeMethods.WNetGetConnection(path, builder, ref length);
						// Any non-zero return from WNetGetConnection is a failure. It is logged,
						// and the handler then reports MG_FLV_0019 without building XML.
						if (errorCode != 0)
						{
							CDtDefines.Logger.LogError("WNetGetConnection NG! errNo = {0}", new object[]
							{
								errorCode
							});
							return false;
						}
						// For example, if Z: is mapped to "\\srv\share", then "Z:\scan" becomes
						// "\\srv\share\scan", which the loop below turns into "share\scan".
						string uncPath = builder.ToString() + sendButtonData.ServerFolderPath.Replace(path, "");
						string[] paths2 = uncPath.Split(new char[]
						{
							Path.DirectorySeparatorChar
						});
						string sharePath = "";
						string[] array2 = paths2;
						for (int i = 0; i < array2.Length; i++)
						{
							string serverName = array2[i];
							if (!string.IsNullOrEmpty(serverName))
							{
								sharePath = uncPath.Replace(pattern + serverName + Path.DirectorySeparatorChar, "");
								break;
							}
						}
						io_itPath = CDtSBSettingRegisterSendButtonBusinessWorker.itPathSet(sharePath, sendButtonData.InputButtonUuid);
					}
					else
					{
						io_itPath = CDtSBSettingRegisterSendButtonBusinessWorker.itPathSet(sendButtonData.ShareSettingName, sendButtonData.InputButtonUuid);
					}
				}
			}
			return true;
		}
		/// <summary>
		/// Always writes the remote address group, with host, path, user, password and protocol
		/// nested three levels deep. If the schema lacks a key, the field still gets Ext="ENT",
		/// except for the protocol.
		/// </summary>
		private static void setRemoteFileList(XmlTextWriter writer, CDtSBSettingSendButtonData sendButtonData, CDtSBSettingButtonSpecInformation buttonSpec, string i_itPath)
		{
			writer.WriteStartElement("E_REMOTE_FILE_LIST");
			writer.WriteStartElement("IT_REMOTE_FILE_LIST");
			writer.WriteStartElement("V_REMOTE_FILE_ADDRESS");
			writer.WriteStartElement("IT_HOST_NAME");
			if (buttonSpec.ButtonSchemaData.SchemaTable.ContainsKey("IT_HOST_NAME"))
			{
				CDtSBSettingRegisterSendButtonBusinessWorker.setStringSchemaData(writer, buttonSpec, "IT_HOST_NAME");
			}
			else
			{
				writer.WriteAttributeString("Ext", "ENT");
			}
			// The host is the IP text or the FQDN text according to SendFormatType. For any other
			// type the element is written empty.
			if (sendButtonData.SendFormatType.Equals(CDtSBSettingSendDataConstants.SEND_FORMAT_TYPE_IP))
			{
				writer.WriteString(sendButtonData.IpAddressText);
			}
			else if (sendButtonData.SendFormatType.Equals(CDtSBSettingSendDataConstants.SEND_FORMAT_TYPE_FQDN))
			{
				writer.WriteString(sendButtonData.FqdnText);
			}
			writer.WriteEndElement();
			writer.WriteStartElement("IT_PATH");
			if (buttonSpec.ButtonSchemaData.SchemaTable.ContainsKey("IT_PATH"))
			{
				CDtSBSettingRegisterSendButtonBusinessWorker.setStringSchemaData(writer, buttonSpec, "IT_PATH");
			}
			else
			{
				writer.WriteAttributeString("Ext", "ENT");
			}
			// The share-relative path computed earlier by getRemoteFileMember.
			writer.WriteString(i_itPath);
			writer.WriteEndElement();
			writer.WriteStartElement("IT_USER_NAME");
			if (buttonSpec.ButtonSchemaData.SchemaTable.ContainsKey("IT_USER_NAME"))
			{
				CDtSBSettingRegisterSendButtonBusinessWorker.setStringSchemaData(writer, buttonSpec, "IT_USER_NAME");
			}
			else
			{
				writer.WriteAttributeString("Ext", "ENT");
			}
			writer.WriteString(sendButtonData.SendFolderUID);
			writer.WriteEndElement();
			writer.WriteStartElement("IT_PASSWORD_ARRAY");
			if (buttonSpec.ButtonSchemaData.SchemaTable.ContainsKey("IT_PASSWORD_ARRAY"))
			{
				CDtSBSettingRegisterSendButtonBusinessWorker.setStringSchemaData(writer, buttonSpec, "IT_PASSWORD_ARRAY");
			}
			else
			{
				writer.WriteAttributeString("Ext", "ENT");
			}
			writer.WriteString(sendButtonData.SendFolderPass);
			writer.WriteEndElement();
			writer.WriteStartElement("IT_PROTOCOL");
			if (buttonSpec.ButtonSchemaData.SchemaTable.ContainsKey("IT_PROTOCOL"))
			{
				CDtSBSettingRegisterSendButtonBusinessWorker.setStringSchemaData(writer, buttonSpec, "IT_PROTOCOL");
			}
			// The protocol is always SMB, whatever the settings.
			writer.WriteString("PROTOCOL_SMB");
			writer.WriteEndElement();
			// These three closes end V_REMOTE_FILE_ADDRESS, IT_REMOTE_FILE_LIST and
			// E_REMOTE_FILE_LIST, matching the three opens at the start.
			writer.WriteEndElement();
			writer.WriteEndElement();
			writer.WriteEndElement();
		}
		/// <summary>
		/// Written for every button, whatever the file format and even when the schema lacks the
		/// key. ReaderExtensions true gives "TRUE".
		/// </summary>
		private static void setPdfOption(XmlTextWriter writer, CDtSBSettingSendButtonData sendButtonData, CDtSBSettingButtonSpecInformation buttonSpec)
		{
			writer.WriteStartElement("E_PDF_OPTION");
			writer.WriteStartElement("IT_READER_EXTENSION");
			CDtSBSettingRegisterSendButtonBusinessWorker.setStringSchemaData(writer, buttonSpec, "IT_READER_EXTENSION");
			if (sendButtonData.ReaderExtensions)
			{
				writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_READER_EXTENSION[0]);
			}
			else
			{
				writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_READER_EXTENSION[1]);
			}
			writer.WriteEndElement();
			writer.WriteEndElement();
		}
		/// <summary>
		/// Requires both portal keys in the schema. PushedMovement 0 turns on fast start only, 1
		/// turns on the popup only, 2 turns on both, and any other value writes "FALSE" for both.
		/// </summary>
		private static void setUSMPortalStorageData(XmlTextWriter writer, CDtSBSettingSendButtonData sendButtonData, CDtSBSettingButtonSpecInformation buttonSpec)
		{
			if (buttonSpec.ButtonSchemaData.SchemaTable.ContainsKey("IT_PortalFastStartSetting") && buttonSpec.ButtonSchemaData.SchemaTable.ContainsKey("IT_PortalPopupSetting"))
			{
				writer.WriteStartElement("E_USMPortalStorageData");
				writer.WriteStartElement("IT_PortalFastStartSetting");
				CDtSBSettingRegisterSendButtonBusinessWorker.setStringSchemaData(writer, buttonSpec, "IT_PortalFastStartSetting");
				if (sendButtonData.PushedMovement == 0 || sendButtonData.PushedMovement == 2)
				{
					writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_PortalFastStartSetting[0]);
				}
				else
				{
					writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_PortalFastStartSetting[1]);
				}
				writer.WriteEndElement();
				writer.WriteStartElement("IT_PortalPopupSetting");
				CDtSBSettingRegisterSendButtonBusinessWorker.setStringSchemaData(writer, buttonSpec, "IT_PortalPopupSetting");
				if (sendButtonData.PushedMovement == 1 || sendButtonData.PushedMovement == 2)
				{
					writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_PortalPopupSetting[0]);
				}
				else
				{
					writer.WriteString(CDtSBSettingRegisterSendButtonBusinessWorker.IT_PortalPopupSetting[1]);
				}
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
		}
		/// <summary>
		/// Declares the Windows network API call used to turn a mapped drive letter into its UNC
		/// name. The attribute skips the per-call unmanaged code permission stack walk.
		/// </summary>
		[SuppressUnmanagedCodeSecurity]
		internal static class NativeMethods
		{
			/// <summary>
			/// The Unicode marshalling matches the LPWStr parameter. The call returns 0 on success
			/// and fills remoteName up to the given length.
			/// </summary>
			[DllImport("mpr.dll", EntryPoint = "WNetGetConnection", CharSet = CharSet.Unicode, SetLastError = true)]
			internal static extern int WNetGetConnection([MarshalAs(UnmanagedType.LPWStr)] string localName, StringBuilder remoteName, ref int length);
		}
	}
}
