/*
 * Static guard methods that check arguments and item locations before local document operations,
 * returning normally on success and throwing a CDt exception otherwise. ValidateItemLocation runs
 * a fixed chain. The null check comes first because each later step reads Location. Then come
 * illegal characters, cabinet scope, the recycle bin and unsupported extensions. Path prefixes are
 * compared case-insensitively with "/" as the separator. The private checks pass codes 1 to 4 so
 * callers can tell which rule failed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
namespace Selnevel.elroVo.DMS.Local
{
	/// <summary>
	/// Class for argument validator.
	/// </summary>
	internal static class CDtArgumentValidator
	{
		/// <summary>
		/// Validate contains list.
		/// </summary>
		/// <param name="i_argument">i_argument.</param>
		/// <exception cref="CDtArgumentException">Invalid item.</exception>
		public static void ValidateArgument(CDtItem i_argument)
		{
			// An item without a Location is rejected like a null item, so later checks may
			// dereference Location freely.
			if (i_argument == null || i_argument.Location == null) {
				throw CDtArgumentException.NewInstance("Argument i_item is null.");
			}
		}

		/// <summary>
		/// Check Argument.
		/// </summary>
		/// <param name="i_argument">i_argument.</param>
		public static void ValidateArgument(IList<CDtItemProperty> i_argument)
		{
			if (i_argument == null) {
				throw CDtArgumentException.NewInstance("Argument i_requestProperties is null.");
			}
		}

		/// <summary>
		/// Validate that the file is not a nested cabinet.
		/// </summary>
		/// <param name="i_cabinetAbsolutePath">i_cabinetAbsolutePath.</param>
		/// <param name="i_fileinfo">i_fileinfo.</param>
		/// <exception cref="CDtArgumentException">Invalid cabinetAbsolutePath or fileInfo.</exception>
		/// <exception cref="CDtDMSException">Cabinet aren't admitted to nest form.</exception>
		public static void ValidateNotSupportedFileIwzc(string i_cabinetAbsolutePath, CDtFileInfo i_fileinfo)
		{
			if (string.IsNullOrEmpty(i_cabinetAbsolutePath)) {
				throw CDtArgumentException.NewInstance("Argument(i_cabinetAbsolutePath) was null.");
			}
			if (i_fileinfo == null) {
				throw CDtArgumentException.NewInstance("Argument(i_fileinfo) was null.");
			}
			// Throws only for a file named dt.iwu, in any letter case, whose directory differs
			// from the cabinet root, so the root's own dt.iwu passes.
			string i_parentfullpath = i_fileinfo.DirectoryName;
			if (
				(!i_cabinetAbsolutePath.Equals(
					i_parentfullpath, StringComparison.OrdinalIgnoreCase))
				&& (((CDtFileSystemInfo)i_fileinfo).Name.Equals(
					"dt.iwu", StringComparison.OrdinalIgnoreCase))
			) {
				throw CDtDMSException.NewInstance("Cabinet was found."
					+ "The nest of Cabinet is not admitted."
					+ "(" + ((CDtFileSystemInfo)i_fileinfo).FullName + ")");
			}
		}

		/// <summary>
		/// Check specified item exists anyone.
		/// </summary>
		/// <param name="i_item">i_item.</param>
		/// <exception cref="CDtArgumentException">Invalid i_item.</exception>
		/// <exception cref="CDtItemNotFoundException">Specified item was not found.</exception>
		public static void ValidateExistsAnyone(CDtItem i_item)
		{
			ValidateArgument(i_item);

			// The item passes if its location maps to either an existing file or an existing
			// directory.
			var i_fullpath = CDtCommonItemOperation.LocationToPathFullName(i_item.Location);
			if (!File.Exists(i_fullpath) && !Directory.Exists(i_fullpath)) {
				throw CDtItemNotFoundException.NewInstance("Couldn't find i_item."
					+ " i_item.Location=" + i_item.Location
					+ ", i_item.FileType=" + i_item.FileType);
			}
		}

		/// <summary>
		/// Validate cabinet locateion and item location.
		/// </summary>
		/// <param name="i_cabinetPath">i_cabinetPath.</param>
		/// <param name="i_item">i_item.</param>
		public static void ValidateItemLocation(string i_cabinetPath, CDtItem i_item)
		{
			ValidateArgument(i_item);
			validateIllegalCharHasSpecified(i_item.Location);
			validateOutOfCabinetHasSpecified(i_cabinetPath, i_item);
			validateRecycleBinHasSpecified(i_cabinetPath, i_item);
			validateIwzFileHasSpesified(i_item);
		}

		private static void validateIllegalCharHasSpecified(string i_UrlOrFullpath)
		{
			// Desktop URLs are turned into absolute paths before the character check, but the
			// exception still reports the string the caller passed.
			string filePath = (CDtItemLocal.IsDesktopUrl(i_UrlOrFullpath))
				? CDtFileSystemUtility.GetAbsoluteFilePath(i_UrlOrFullpath)
				: i_UrlOrFullpath;
			char[] i_illegalChars = Path.GetInvalidPathChars();
			if (filePath.IndexOfAny(i_illegalChars) >= 0) {
				throw CDtDMSArgumentException.NewInstance("Invalid path has specified.", i_UrlOrFullpath, 1);
			}
		}

		private static void validateIwzFileHasSpesified(CDtItem i_fileItem)
		{
			// Folders skip the extension check, so a folder whose name ends in .iwx, .iwn or .iwu
			// is accepted.
			if (DtItemType.FOLDER.Equals(i_fileItem.FileType)) {
				return;
			}
			if (i_fileItem.Location.EndsWith(".iwx", StringComparison.OrdinalIgnoreCase) ||
				i_fileItem.Location.EndsWith(".iwn", StringComparison.OrdinalIgnoreCase) ||
				i_fileItem.Location.EndsWith(".iwu", StringComparison.OrdinalIgnoreCase)) {
				throw CDtDMSArgumentException.NewInstance("Not supported file(IWZ/IWZF/IWZC) has specified.", i_fileItem.Location, 2);
			}
		}

		private static void validateRecycleBinHasSpecified(string i_cabinetLocation, CDtItem i_folderItem)
		{
			StringBuilder sb = new StringBuilder(i_cabinetLocation);
			// For cabinet "C:/cab", recyclerName becomes "C:/cab/$Recycler.DT" and the prefix
			// "C:/cab/$Recycler.DT/". The recycler itself and anything inside it throw.
			// "C:/cab/$Recycler.DTx" passes.
			if (!i_cabinetLocation.EndsWith("/", StringComparison.OrdinalIgnoreCase)) {
				sb.Append("/");
			}
			sb.Append("$Recycler.DT");
			string recyclerName = sb.ToString();
			sb.Append("/");
			if (i_folderItem.Location.StartsWith(
					sb.ToString(), StringComparison.OrdinalIgnoreCase)
				|| i_folderItem.Location.Equals(recyclerName, StringComparison.OrdinalIgnoreCase)) {
				throw CDtDMSArgumentException.NewInstance("Not supported directory(RecycleBin) has specified.", i_folderItem.Location, 3);
			}
		}

		private static void validateOutOfCabinetHasSpecified(string i_cabinetPath, CDtItem i_item)
		{
			// The prefix ends in "/" so a sibling folder sharing the cabinet's name start does not match.
			string cabinetPrefix = i_cabinetPath.EndsWith("/", StringComparison.OrdinalIgnoreCase)
				? i_cabinetPath
				: i_cabinetPath + "/";
			// The cabinet root itself is in scope through the Equals branch, so "C:/cab" is
			// accepted for cabinet "C:/cab".
			if (!i_item.Location.StartsWith(cabinetPrefix, StringComparison.OrdinalIgnoreCase)
				&& !i_item.Location.Equals(i_cabinetPath, StringComparison.OrdinalIgnoreCase)) {
				throw CDtDMSArgumentException.NewInstance(
					"Item.Location is out of cabinet scope. CabinetRootLocation=" + i_cabinetPath, i_item.Location, 4);
			}
		}

		/// <summary>
		/// Checks the specified list to see if the DateTime's Kind is set to UTC.
		/// </summary>
		/// <param name="i_itemProperties">i_itemProperties.</param>
		/// <exception cref="CDtArgumentException">DateTime.Kind is illegal.</exception>
		public static void ValidateDateTimeArgument(IList<CDtItemProperty> i_itemProperties)
		{
			ValidateArgument(i_itemProperties);

			// The query is deferred and is evaluated once by Count and again by the foreach. Null
			// values and values that are not boxed DateTime are skipped even when Format is
			// DateTime.
			var i_illegalDateKindItems =
				i_itemProperties.Where(
					x => x.Format == typeof(DateTime) && x.Value != null && x.Value is DateTime && !
						(((DateTime)x.Value).Kind == DateTimeKind.Utc));

			// Every offending property is listed before throwing, for example
			// "ItemProperty=A:DateTime.Kind=Local,B:DateTime.Kind=Unspecified", with the trailing
			// comma trimmed.
			if (i_illegalDateKindItems.Count() > 0) {
				string i_message = "DateTime.Kind was illegal. ItemProperty=";
				foreach (CDtItemProperty i_props in i_illegalDateKindItems) {
					i_message += i_props.Item;
					i_message += ":DateTime.Kind=";
					i_message += ((DateTime)i_props.Value).Kind;
					i_message += ",";
				}
				i_message = i_message.TrimEnd(',');
				throw CDtArgumentException.NewInstance(i_message);
			}
		}

		/// <summary>
		/// Validate itemProperty clue for updateProperty method.
		/// </summary>
		/// <param name="i_argument">itemProperty clue.</param>
		/// <exception cref="CDtArgumentException">Invalid itemProperty.</exception>
		/// <exception cref="CDtDMSArgumentException">Itemproperty is duplicated.</exception>
		public static void ValidateUpdatePropertiesArgument(IList<CDtItemProperty> i_argument)
		{
			// Editability is checked before duplicates, so a list with both problems reports the
			// uneditable properties.
			var uneditablePropety =
				i_argument.Where(x => x.IsSystemEditable == false);

			if (uneditablePropety.Count() > 0) {
				StringBuilder sb = new StringBuilder(
					"Uneditable itemproperty is specified. ItemProperty=");
				foreach (CDtItemProperty i_props in uneditablePropety) {
					sb.Append(i_props.Item);
					sb.Append(",");
				}
				throw CDtArgumentException.NewInstance(sb.ToString().TrimEnd(','));
			}

			// SingleOrDefault throws InvalidOperationException when more than one entry has the
			// same Item. Its result is discarded and the exception is turned into the duplicate
			// error. Each entry rescans the whole list, so the cost grows with the square of the
			// count.
			foreach (CDtItemProperty i_props in i_argument) {
				try {
					i_argument.SingleOrDefault(x => x.Item == i_props.Item);
				} catch (InvalidOperationException) {
					throw CDtDMSArgumentException.NewInstance
						("Item has already been added. Key in dictionary: '" + i_props.Item
						+ "'  Key being added: '" + i_props.Item + "'");
				}
			}
		}
	}
}
