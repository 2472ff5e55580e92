/*
 * Turns a fax job item, whose settings arrive as a list of named extended properties, into a
 * preset fax send request. ConvertFaxSendInfoPreset fills the send settings, then the address
 * book, then the cover sheet, and the address step relies on the prefix stored by the first step.
 * Page information is built per page against the paper sizes that the named printer reports.
 * Per-recipient and per-page values are read by index from list-valued properties, while single
 * settings come from scalar properties, and absent items give empty, zero or false defaults.
 * Failures are logged and thrown as CDtOutputBarException, with any other exception wrapped under
 * a fixed code for each entry point.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing.Printing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.CommonUI.FaxSendDialog;
using Selnevel.elroVo.JobManager.Send;

namespace Selnevel.elroVo.Browser.Output.Fax
{
	static class CDtDefines
	{
		private static CIwLogger s_logger = null;

		/// <summary>
		/// One logger is fetched from the log manager on first access and the same instance is
		/// returned afterwards.
		/// </summary>
		public static CIwLogger Logger
		{
			get 
			{
				if (s_logger == null)
				{
					s_logger = CIwLogManager.GetLogger("MOF");
				}
				return s_logger; 
			}
		}

	}

	/// <summary>
	/// Fax送信情報を生成するConvertクラス
	/// </summary>
	public static class CDtOutputFaxConverter
	{
		#region FaxSendInfo

		/// <summary>
		/// FaxFileInfo.Convert
		/// </summary>
		[CLSCompliant(false)]
		public static CDtFaxSendInfoPreset ConvertFaxSendInfoPreset(CDtFaxItem i_faxItem, string i_faxName)
		{
			// A null item fails with code 991 before the start log is written, so no start/end log
			// pair appears for it.
			if (i_faxItem == null)
			{
				throw createOutputBarException("i_faxItem is null", "991");
			}

			CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "DocumentName={0}", i_faxItem.DocumentName);

			CDtFaxSendInfoPreset sendInfo = new CDtFaxSendInfoPreset();
			// Send settings must run before the address book, because setAddressBook strips
			// PresetPrefixNumber, which setSendSettings sets only when the prefix is enabled.
			try
			{
				// SendSettings
				setSendSettings(i_faxItem, i_faxName, sendInfo);

				// AddressBook
				setAddressBook(i_faxItem, sendInfo);

				// CoverSheetInfo
				setCoverSheetInfo(i_faxItem, sendInfo);

				return sendInfo;
			}
			catch (CDtOutputBarException e)
			{
				CDtDefines.Logger.LogErrorException(e);
				throw;
			}
			catch (Exception e)
			{
				CDtDefines.Logger.LogErrorException(e);
				// Output-bar exceptions pass through unchanged; any other exception keeps only its
				// message and is rethrown under code 992.
				throw createOutputBarException(e.Message, "992");
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
			}
		}

		/// <summary>
		/// 宛先を生成する
		/// </summary>
		/// <param name="i_faxItem">Fax送信データ</param>
		/// <param name="o_sendInfo">Fax送信指示</param>
		private static void setAddressBook(CDtFaxItem i_faxItem, CDtFaxSendInfoPreset o_sendInfo)
		{
			CDtFaxAddressBook addressBook = new CDtFaxAddressBook(FaxAddressBookType.Resend);
			// Each recipient index from 0 to RecipientCount - 1 gets one address whose fields come
			// from the entry at that index in each recipient list property.
			foreach (int index in Enumerable.Range(0, i_faxItem.RecipientCount))
			{
				CDtFaxAddressPreset address = new CDtFaxAddressPreset();
				setFaxAddress(i_faxItem.ExtendProperties, index, address);

				addressBook.AddFaxAddressRecord(address);
				if (!string.IsNullOrEmpty(o_sendInfo.PresetPrefixNumber))
				{
					// Removes as many leading characters as the prefix is long: with prefix "0",
					// the number "0312345678" becomes "312345678"; a number shorter than the
					// prefix makes Remove throw, which surfaces as 992.
					address.FaxNumber = address.FaxNumber.Remove(0, o_sendInfo.PresetPrefixNumber.Length);
				}
				if (!string.IsNullOrEmpty(address.ISDNSubAddress))
				{
					// Cuts from the last '/' the slash plus the sub-address: "312345678/12" with
					// sub-address "12" loses 3 characters from index 9, leaving "312345678".
					address.FaxNumber = address.FaxNumber.Remove(address.FaxNumber.LastIndexOf('/'), address.ISDNSubAddress.Length + 1);
				}

				if (address.IsPreset)
				{
					// Only recipients whose status marks them as preset are also put into
					// PresetAddressList, as a clone of the address.
					o_sendInfo.PresetAddressList.Add(address.Clone() as CDtFaxAddress);
				}
			}

			o_sendInfo.AddAddressBookEx(addressBook);
			o_sendInfo.PresetAddressBookIndex = 3;
		}

		/// <summary>
		/// 送信先の住所を設定する
		/// </summary>
		/// <param name="i_propertyList">プロパティ一覧</param>
		/// <param name="i_index">Index</param>
		/// <param name="o_address">生成先の送信先Instance</param>
		private static void setFaxAddress(IList<CDtItemProperty> i_propertyList, int i_index, CDtFaxAddressPreset o_address)
		{
			// Every property is scanned and matched by exact item name; unmatched items are
			// ignored, and a recipient with no entry in a list gets the empty, zero or false
			// default.
			foreach (CDtItemProperty property in i_propertyList)
			{
				if (property.Item == "Selnevel.elroVo.FaxRecipientNameList")
				{
					o_address.FaxSendToName = getValueFromStringList(property.Value, i_index);
				}
				else if (property.Item == "Selnevel.elroVo.FaxRecipientNumberList")
				{
					o_address.FaxNumber = getValueFromStringList(property.Value, i_index);
					// When the number list property is present, an empty or absent entry for this
					// recipient stops the conversion with code 997 and message MG_FHL_0043.
					if (string.IsNullOrEmpty(o_address.FaxNumber))
					{
						var errorCode = CDtOutputBarException.GetErrorCode("997");
						var errorMessage = CDtOutputBarException.GetErrorMessage("MG_FHL_0043", errorCode);
						throw new CDtOutputBarException(errorMessage , errorCode);
					}
				}
				else if (property.Item == "Selnevel.elroVo.FaxRecipientCompanyList")
				{
					o_address.CompanyName = getValueFromStringList(property.Value, i_index);
				}
				else if (property.Item == "Selnevel.elroVo.FaxRecipientDepartmentList")
				{
					o_address.DepartmentName = getValueFromStringList(property.Value, i_index);
				}
				else if (property.Item == "Selnevel.elroVo.FaxRecipientProtocolList")
				{
					int value = getValueFromIntegerList(property.Value, i_index);
					// Convert.ToInt16 throws OverflowException for values outside the short range,
					// which surfaces as 992.
					o_address.CommunicationMode = Convert.ToInt16(value, CultureInfo.InvariantCulture);
				}
				else if (property.Item == "Selnevel.elroVo.FaxRecipientNumberTypeList")
				{
					int value = getValueFromIntegerList(property.Value, i_index);
					o_address.DialNumberType = Convert.ToInt16(value, CultureInfo.InvariantCulture);
				}
				else if (property.Item == "Selnevel.elroVo.FaxRecipientISDNSubAddressList")
				{
					o_address.ISDNSubAddress = getValueFromStringList(property.Value, i_index);
				}
				else if (property.Item == "Selnevel.elroVo.FaxStatusList")
				{
					int value = getValueFromIntegerList(property.Value, i_index);
					// Only a status value of exactly 20 marks the recipient as preset; any other
					// value, or a missing entry read as 0, leaves it false.
					o_address.IsPreset = value == 20;
				}
                else if (property.Item == "Selnevel.elroVo.FaxRecipientFCodeEnabledList")
                {
                    o_address.OriginalFCodeEnabled = getValueFromBooleanList(property.Value, i_index);
                }
			}
		}

		/// <summary>
		/// 基本設定を生成する
		/// </summary>
		/// <param name="i_faxItem">Fax送信データ</param>
		/// <param name="i_faxName">Fax名称</param>
		/// <param name="o_sendInfo">Fax送信指示(OUT）</param>
		private static void setSendSettings(CDtFaxItem i_faxItem, string i_faxName, CDtFaxSendInfoPreset o_sendInfo)
		{
			// The prefix is read only when its enabled flag is true; otherwise this method leaves
			// PresetPrefixNumber unset.
			if (getBooleanValueFromProperty(i_faxItem.ExtendProperties, "Selnevel.elroVo.FaxSendSettingsPrefixEnabled"))
			{
				o_sendInfo.PresetPrefixNumber = getStringValueFromProperty(i_faxItem.ExtendProperties, "Selnevel.elroVo.FaxSendSettingsPrefix");
			}

			short lineSelection = getShortValueFromProperty(i_faxItem.ExtendProperties, "Selnevel.elroVo.FaxSendSettingsLineSelection");
			// The line selection is paired with the item's printer name.
			o_sendInfo.PresetLineSelection = new KeyValuePair<string, short>(i_faxItem.PrinterName, lineSelection);
			o_sendInfo.ClientAppId = new Guid("a63a3e3e-6bb8-4966-98d4-0d0b5ed75c7d");
			// The job id is the 36 characters after the last underscore of the file name, the
			// length of a hyphenated GUID string; fewer characters there make Substring throw, and
			// a malformed GUID makes the Guid constructor throw FormatException, both surfacing as
			// 992.
			string jobId = i_faxItem.FileLeafName.Substring(i_faxItem.FileLeafName.LastIndexOf('_') + 1, 36);
			o_sendInfo.ClientJobId = new Guid(jobId);

			// The fax name is passed as the device name, so its printer's paper sizes are the ones
			// matched for each page.
			IList<CDtPageInfo> targetPageList = CDtOutputFaxConverter.ConvertPageInfoList(i_faxItem, i_faxName);
			o_sendInfo.SetPageInfoList(targetPageList);
		}

		/// <summary>
		/// 表紙に関する設定を生成する
		/// </summary>
		/// <param name="i_faxItem">Fax送信データ</param>
		/// <param name="o_sendInfo">Fax送信指示(OUT）</param>
		private static void setCoverSheetInfo(CDtFaxItem i_faxItem, CDtFaxSendInfoPreset o_sendInfo)
		{
			CDtFaxCoverPageInfoPreset coverPageInfo = new CDtFaxCoverPageInfoPreset();

			short coverSheetType = getShortValueFromProperty(i_faxItem.ExtendProperties, "Selnevel.elroVo.FaxCoverSheetType");
			// Cover sheet type 1 maps to mode 2 and type 2 to mode 1; any other value, including a
			// missing property read as 0, leaves the mode as the new object sets it.
			if (coverSheetType == 1)
			{
				coverPageInfo.CoverPageMode = 2;
			}
			else if (coverSheetType == 2)
			{
				coverPageInfo.CoverPageMode = 1;
			}

			coverPageInfo.TemplateName = getStringValueFromProperty(i_faxItem.ExtendProperties, "Selnevel.elroVo.FaxCoverSheetName");

			// Each enabled flag sets or clears one bit of the description mask, eight bits from 1
			// to 128 covering sender and recipient name, number, company and department.
			setCoverSheetMask(i_faxItem, "Selnevel.elroVo.FaxCoverSheetSenderNameEnabled", 1u, coverPageInfo);
			setCoverSheetMask(i_faxItem, "Selnevel.elroVo.FaxCoverSheetSenderNumberEnabled", 2u, coverPageInfo);
			setCoverSheetMask(i_faxItem, "Selnevel.elroVo.FaxCoverSheetSenderCompanyEnabled", 4u, coverPageInfo);
			setCoverSheetMask(i_faxItem, "Selnevel.elroVo.FaxCoverSheetSenderDepartmentEnabled", 8u, coverPageInfo);
			setCoverSheetMask(i_faxItem, "Selnevel.elroVo.FaxCoverSheetRecipientNameEnabled", 16u, coverPageInfo);
			setCoverSheetMask(i_faxItem, "Selnevel.elroVo.FaxCoverSheetRecipientNumberEnabled", 32u, coverPageInfo);
			setCoverSheetMask(i_faxItem, "Selnevel.elroVo.FaxCoverSheetRecipientCompanyEnabled", 64u, coverPageInfo);
			setCoverSheetMask(i_faxItem, "Selnevel.elroVo.FaxCoverSheetRecipientDepartmentEnabled", 128u, coverPageInfo);

			coverPageInfo.FromName = getStringValueFromProperty(i_faxItem.ExtendProperties, "Selnevel.elroVo.FaxCoverSheetSenderName");
			coverPageInfo.FromNumberEx = getStringValueFromProperty(i_faxItem.ExtendProperties, "Selnevel.elroVo.FaxCoverSheetSenderNumber");
			coverPageInfo.FromCompany = getStringValueFromProperty(i_faxItem.ExtendProperties, "Selnevel.elroVo.FaxCoverSheetSenderCompany");
			coverPageInfo.FromDepartment = getStringValueFromProperty(i_faxItem.ExtendProperties, "Selnevel.elroVo.FaxCoverSheetSenderDepartment");
			coverPageInfo.Comment = getStringValueFromProperty(i_faxItem.ExtendProperties, "Selnevel.elroVo.FaxCoverSheetComment");
			coverPageInfo.AttentionLabelEnabled = getBooleanValueFromProperty(i_faxItem.ExtendProperties, "Selnevel.elroVo.FaxCoverSheetAttentionLabelEnabled");
			coverPageInfo.AttentionLabel = getStringValueFromProperty(i_faxItem.ExtendProperties, "Selnevel.elroVo.FaxCoverSheetAttentionLabel");
			coverPageInfo.LogoEnabled = getBooleanValueFromProperty(i_faxItem.ExtendProperties, "Selnevel.elroVo.FaxCoverSheetLogoEnabled");
			coverPageInfo.SignEnabled = getBooleanValueFromProperty(i_faxItem.ExtendProperties, "Selnevel.elroVo.FaxCoverSheetSignEnabled");
			coverPageInfo.TotalPagesEnabled = getBooleanValueFromProperty(i_faxItem.ExtendProperties, "Selnevel.elroVo.FaxCoverSheetTotalPagesEnabled");
			// A total-pages value that cannot be converted to int throws, surfacing as 992.
			coverPageInfo.TotalPages = getIntegerValueFromProperty(i_faxItem.ExtendProperties, "Selnevel.elroVo.FaxCoverSheetTotalPages");
			coverPageInfo.TitleEnabled = getBooleanValueFromProperty(i_faxItem.ExtendProperties, "Selnevel.elroVo.FaxCoverSheetTitleEnabled");
			coverPageInfo.Title = getStringValueFromProperty(i_faxItem.ExtendProperties, "Selnevel.elroVo.FaxCoverSheetTitle");
			o_sendInfo.PresetCoverPageInfo = coverPageInfo;
		}

		private static void setCoverSheetMask(CDtFaxItem i_faxItem, string i_itemId, uint i_id, CDtFaxCoverPageInfo o_coverInfo)
		{
			if (getBooleanValueFromProperty(i_faxItem.ExtendProperties, i_itemId))
			{
				// OR sets the bit and AND with its complement clears it; from mask 0, with sender
				// name on and sender number off, the mask is 1 after both calls.
				o_coverInfo.FaxDescriptionMask = o_coverInfo.FaxDescriptionMask | i_id;
			}
			else
			{
				o_coverInfo.FaxDescriptionMask = o_coverInfo.FaxDescriptionMask & (~i_id);
			}
		}

		#endregion

		#region ConvertPageInfo

		[CLSCompliant(false)]
		public static IList<CDtPageInfo> ConvertPageInfoList(CDtFaxItem i_faxItem, string i_deviceName)
		{
			// A null item throws with code 993 before the start log is written.
			if (i_faxItem == null)
			{
				throw createOutputBarException("i_faxItem is null", "993");
			}

			CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "DocumentName={0} Device={1}", i_faxItem.DocumentName, i_deviceName);

			IList<CDtPageInfo> targetPageList = new Collection<CDtPageInfo>();
			try
			{
				// The settings object is pointed at the named device; IsValid is logged but not
				// checked.
				PrinterSettings settings = new PrinterSettings();
				settings.PrinterName = i_deviceName;
				CDtDefines.Logger.LogComment(1U, "PrinterSettings.PrinterName={0}", settings.PrinterName);
				CDtDefines.Logger.LogComment(1U, "PrinterSettings.IsValid={0}", settings.IsValid);
				// Pages run from CoverSheetIndex for DataCount entries and the data index drops
				// the cover offset: with CoverSheetIndex 2 and DataCount 3, pages 2, 3, 4 read
				// list entries 1, 2, 3, while with CoverSheetIndex 0 both indexes match.
				foreach (int i_index in Enumerable.Range(i_faxItem.CoverSheetIndex, i_faxItem.DataCount))
				{
					CDtPageInfo page = new CDtPageInfo();

					int dataIndex = (i_faxItem.CoverSheetIndex == 0) ? i_index : (i_index - i_faxItem.CoverSheetIndex + 1);
					setPageInfo(i_faxItem.ExtendProperties, i_index, dataIndex, settings, page);

					targetPageList.Add(page);
				}
				return targetPageList;
			}
			catch (CDtOutputBarException e)
			{
				CDtDefines.Logger.LogErrorException(e);
				throw;
			}
			catch (Exception e)
			{
				CDtDefines.Logger.LogErrorException(e);
				throw createOutputBarException(e.Message, "994");
			}
			finally
			{
				// The count is logged in every case, so after a failure it shows how many pages
				// were built before the exception.
				CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "PageInfoCount={0}", targetPageList.Count);
			}
		}

		/// <summary>
		/// ページ情報を変換する
		/// </summary>
		/// <param name="i_settings">プリンタ設定</param>
		/// <param name="i_propertyList">プロパティ一覧</param>
		/// <param name="i_pageIndex">CoverPageを含めたPageIndex</param>
		/// <param name="i_dataIndex">CoverPageを含めないIndex</param>
		/// <param name="o_pageInfo">生成先のPageInfo</param>
		private static void setPageInfo(IList<CDtItemProperty> i_propertyList, int i_pageIndex, int i_dataIndex, PrinterSettings i_settings, CDtPageInfo o_pageInfo)
		{
			// The page index keeps the cover offset, while every per-page list below is read at
			// the data index.
			o_pageInfo.Index = i_pageIndex;
			// The image-size property must exist exactly once: if it is absent, reading Value on
			// null throws, and a duplicate makes SingleOrDefault throw; both surface as 994.
			DtPaperSize paperSize = (DtPaperSize) getValueFromIntegerList(i_propertyList.SingleOrDefault(x => x.Item == "Selnevel.elroVo.FaxImageSizeList").Value, i_dataIndex);
			if (paperSize == DtPaperSize.None)
			{
				throw createOutputBarException("DtPaperSize is None.", "995");
			}
			o_pageInfo.Size = getPaperSize(i_settings, paperSize);
			o_pageInfo.Resolution = new PrinterResolution();
			// Resolution is marked Custom, with X and Y taken from the per-page lists below; if a
			// list is absent, that axis is not assigned here.
			o_pageInfo.Resolution.Kind = PrinterResolutionKind.Custom;
			foreach(CDtItemProperty property in i_propertyList)
			{
				if (property.Item == "Selnevel.elroVo.FaxImageResolutionXList")
				{
					o_pageInfo.Resolution.X = getValueFromIntegerList(property.Value, i_dataIndex);
				}
				else if (property.Item == "Selnevel.elroVo.FaxImageResolutionYList")
				{
					o_pageInfo.Resolution.Y = getValueFromIntegerList(property.Value, i_dataIndex);
				}
				else if (property.Item == "Selnevel.elroVo.FaxImageOrientationList")
				{
					int orientation = getValueFromIntegerList(property.Value, i_dataIndex);
					// Only orientation value 2 means landscape; any other value, including a
					// missing entry read as 0, gives portrait.
					o_pageInfo.Landscape = (orientation == 2);
				}
			}
		}

		/// <summary>
		/// This returns the first entry in the printer's PaperSizes whose Kind matches;
		/// S11X17 matches Standard11x17. A size outside this list, or one the printer
		/// does not report, throws 996 with MG_FHL_0040.
		/// </summary>
		private static PaperSize getPaperSize(PrinterSettings i_settings, DtPaperSize i_paperSize)
		{
			foreach(PaperSize paperSize in i_settings.PaperSizes)
			{
				if
				((
					(paperSize.Kind == PaperKind.A3 && i_paperSize == DtPaperSize.A3)
						|| (paperSize.Kind == PaperKind.A4 && i_paperSize == DtPaperSize.A4)
						|| (paperSize.Kind == PaperKind.A5 && i_paperSize == DtPaperSize.A5)
						|| (paperSize.Kind == PaperKind.B4 && i_paperSize == DtPaperSize.B4)
						|| (paperSize.Kind == PaperKind.B5 && i_paperSize == DtPaperSize.B5)
						|| (paperSize.Kind == PaperKind.Ledger && i_paperSize == DtPaperSize.Ledger)
						|| (paperSize.Kind == PaperKind.Legal && i_paperSize == DtPaperSize.Legal)
						|| (paperSize.Kind == PaperKind.Letter && i_paperSize == DtPaperSize.Letter)
						|| (paperSize.Kind == PaperKind.Standard11x17 && i_paperSize == DtPaperSize.S11X17)
						|| (paperSize.Kind == PaperKind.Tabloid && i_paperSize == DtPaperSize.Tabloid)
				))
				{
					CDtDefines.Logger.LogComment(1U, "ConvertPaperSize={0}->{1}", i_paperSize, paperSize);
					return paperSize;
				}
			}

			CDtDefines.Logger.LogError("ConvertPaperSize {0} not supported.", i_paperSize);
			var errorCode = CDtOutputBarException.GetErrorCode("996");
			var errorMessage = CDtOutputBarException.GetErrorMessage("MG_FHL_0040", errorCode);
			throw new CDtOutputBarException(errorMessage, errorCode);
		}
		#endregion

		#region プロパティをVlaueに変換するPrivateメソッド

		/// <summary>
		/// 文字列PropertyをSingle値に変換する
		/// </summary>
		/// <param name="i_souceValue">文字列PropertyValue</param>
		/// <param name="i_index">該当Index</param>
		private static string getValueFromStringList(object i_souceValue, int i_index)
		{
			var result = string.Empty;

			// Returns the empty string when the value is not an IList<string> or has no entry at
			// the index, for example index 2 of a two-item list.
			IList<string> sourceList = i_souceValue as IList<string>;
			if ((sourceList != null) && (sourceList.Count > i_index))
			{
				result = sourceList[i_index];
			}

			return result;
		}

		/// <summary>
		/// 数値PropertyをSingle値に変換する
		/// </summary>
		/// <param name="i_souceValue">数値PropertyValue</param>
		/// <param name="i_index">該当Index</param>
		private static int getValueFromIntegerList(object i_souceValue, int i_index)
		{
			int result = 0;

			// Values are stored as long; Convert.ToInt32 throws OverflowException for entries
			// outside the int range, and any other shape or a missing index yields 0.
			IList<long> sourceList = i_souceValue as IList<long>;
			if ((sourceList != null) && (sourceList.Count > i_index))
			{
				result = Convert.ToInt32(sourceList[i_index]);
			}

			return result;
		}

		/// <summary>
		/// 真偽値PropertyをSingle値に変換する
		/// </summary>
		/// <param name="i_souceValue">文字列PropertyValue</param>
		/// <param name="i_index">該当Index</param>
		private static bool getValueFromBooleanList(object i_souceValue, int i_index)
		{
			bool result = false;

			// A value that is not an IList<bool>, or one too short for the index, yields false.
			IList<bool> sourceList = i_souceValue as IList<bool>;
            if ((sourceList != null) && (sourceList.Count > i_index))
            {
                result = sourceList[i_index];
            }

			return result;
		}

		/// <summary>
		/// 文字列項目を取得
		/// </summary>
		private static string getStringValueFromProperty(IList<CDtItemProperty> i_propertyList, string i_itemId)
		{
			// SingleOrDefault throws if the item id occurs more than once; a non-string value
			// yields null through the as-cast rather than the empty string.
			CDtItemProperty property = i_propertyList.SingleOrDefault(x => x.Item == i_itemId);
			if (property != null && property.Value != null)
			{
				return property.Value as string;
			}

			return string.Empty;
		}

		/// <summary>
		/// 数値項目を取得
		/// </summary>
		private static int getIntegerValueFromProperty(IList<CDtItemProperty> i_propertyList, string i_itemId)
		{
			CDtItemProperty property = i_propertyList.SingleOrDefault(x => x.Item == i_itemId);
			if (property != null && property.Value != null)
			{
				// Converts with the invariant culture, so a numeric string such as "12" gives 12,
				// while a non-numeric one throws FormatException.
				return Convert.ToInt32(property.Value, CultureInfo.InvariantCulture);
			}

			return 0;
		}

		/// <summary>
		/// 数値項目を取得(Short型)
		/// </summary>
		private static short getShortValueFromProperty(IList<CDtItemProperty> i_propertyList, string i_itemId)
		{
			CDtItemProperty property = i_propertyList.SingleOrDefault(x => x.Item == i_itemId);
			if (property != null && property.Value != null)
			{
				// Works like the integer reader but narrows to short, so values beyond
				// -32768..32767 throw OverflowException.
				return Convert.ToInt16(property.Value, CultureInfo.InvariantCulture);
			}

			return 0;
		}

		/// <summary>
		/// 真偽値項目を取得
		/// </summary>
		private static bool getBooleanValueFromProperty(IList<CDtItemProperty> i_propertyList, string i_itemId)
		{
			CDtItemProperty property = i_propertyList.SingleOrDefault(x => x.Item == i_itemId);
			// Missing or null values read as false; a value of any type other than bool makes the
			// cast throw InvalidCastException.
			return (property != null && property.Value != null && (bool)property.Value);
		}

		#endregion プロパティをValueに変換するPrivateメソッド

		private static CDtOutputBarException createOutputBarException(string i_message, string i_rowerId)
		{
			// Unlike the GetErrorCode/GetErrorMessage path used for 996 and 997, this keeps the
			// given message text and pairs it with a module id from this class's namespace and a
			// return code from the given id.
			var moduleID = CDtOutputBarException.GetModuleId(MethodBase.GetCurrentMethod().DeclaringType.Namespace);
			var returnCode = CDtOutputBarException.GetReturnCode(i_rowerId);
			return new CDtOutputBarException(i_message, moduleID, returnCode);
		}
	}
}
