using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
namespace Selnevel.elroVo.DMS.SMB
{
	/// <summary>
	/// Argument validator of the network (SMB) library.
	/// </summary>
	internal static class CDtArgumentValidator
	{
		#region -----------------Constants

		/// <summary>Folder name of the cabinet's recycle bin.</summary>
		private const string RECYCLEBIN_NAME = "$Recycler.DT";

		#endregion

		#region -----------------Public Methods

		/// <summary>
		/// Validate the item.
		/// </summary>
		/// <param name="i_argument">i_argument.</param>
		/// <exception cref="CDtArgumentException">Invalid item.</exception>
		public static void ValidateArgument(CDtItem i_argument)
		{
			// The location is required as well, because the checks that follow read it.
			if (i_argument == null || i_argument.Location == null) {
				throw CDtArgumentException.NewInstance("Argument i_item is null.");
			}
		}

		/// <summary>
		/// Validate the property list.
		/// </summary>
		/// <param name="i_argument">i_argument.</param>
		/// <exception cref="CDtArgumentException">The list is null.</exception>
		public static void ValidateArgument(IList<CDtItemProperty> i_argument)
		{
			if (i_argument == null) {
				throw CDtArgumentException.NewInstance("Argument i_requestProperties is null.");
			}
		}

		/// <summary>
		/// Check that the specified item exists as a file or a folder.
		/// </summary>
		/// <param name="i_item">i_item.</param>
		/// <exception cref="CDtArgumentException">Invalid i_item.</exception>
		/// <exception cref="CDtItemNotFoundException">Specified item was not found.</exception>
		public static void ValidateExistsAnyone(CDtItem i_item)
		{
			ValidateArgument(i_item);

			var i_fullpath = CDtCommonItemOperation.LocationToPathFullName(i_item.Location);
			if (!File.Exists(i_fullpath) && !Directory.Exists(i_fullpath)) {
				throw CDtItemNotFoundException.NewInstance("Couldn't find i_item."
					+ " i_item.Location=" + i_item.Location
					+ ", i_item.FileType=" + i_item.FileType);
			}
		}

		/// <summary>
		/// Validate the item location: no illegal path character, no library file (.iwx/.iwn/.iwu).
		/// </summary>
		/// <param name="i_item">i_item.</param>
		/// <exception cref="CDtArgumentException">Invalid i_item.</exception>
		/// <exception cref="CDtDMSArgumentException">Illegal location (code 1: character, 2: library file).</exception>
		public static void ValidateItemLocation(CDtItem i_item)
		{
			ValidateArgument(i_item);
			validateIllegalCharHasSpecified(i_item.Location);
			validateIwzFileHasSpesified(i_item);
		}

		/// <summary>
		/// Validate the item location against the cabinet: besides the checks of
		/// <see cref="ValidateItemLocation(CDtItem)"/>, the item must lie in the cabinet and not in its recycle bin.
		/// </summary>
		/// <param name="i_cabinetPath">Cabinet root location.</param>
		/// <param name="i_item">i_item.</param>
		/// <exception cref="CDtArgumentException">Invalid i_item.</exception>
		/// <exception cref="CDtDMSArgumentException">Illegal location (code 1: character, 4: out of cabinet, 3: recycle bin, 2: library file).</exception>
		public static void ValidateItemLocation(string i_cabinetPath, CDtItem i_item)
		{
			// The order decides which error code is reported when a location breaks several rules.
			ValidateArgument(i_item);
			validateIllegalCharHasSpecified(i_item.Location);
			validateOutOfCabinetHasSpecified(i_cabinetPath, i_item);
			validateRecycleBinHasSpecified(i_cabinetPath, i_item);
			validateIwzFileHasSpesified(i_item);
		}

		/// <summary>
		/// Checks the specified list to see if the DateTime's Kind is set to UTC.
		/// </summary>
		/// <param name="i_itemProperties">i_itemProperties.</param>
		/// <exception cref="CDtArgumentException">DateTime.Kind is illegal.</exception>
		public static void ValidateDateTimeArgument(IList<CDtItemProperty> i_itemProperties)
		{
			ValidateArgument(i_itemProperties);

			var i_illegalDateKindItems =
				i_itemProperties.Where(
					x => x.Format == typeof(DateTime) && x.Value is DateTime
						&& ((DateTime)x.Value).Kind != DateTimeKind.Utc);

			if (i_illegalDateKindItems.Any()) {
				StringBuilder sb = new StringBuilder("DateTime.Kind was illegal. ItemProperty=");
				foreach (CDtItemProperty i_props in i_illegalDateKindItems) {
					sb.Append(i_props.Item);
					sb.Append(":DateTime.Kind=");
					sb.Append(((DateTime)i_props.Value).Kind);
					sb.Append(",");
				}
				throw CDtArgumentException.NewInstance(sb.ToString().TrimEnd(','));
			}
		}

		/// <summary>
		/// Validate the properties for UpdateItemProperties: all editable, none twice.
		/// </summary>
		/// <param name="i_argument">itemProperty list.</param>
		/// <exception cref="CDtArgumentException">Uneditable itemProperty.</exception>
		/// <exception cref="CDtDMSArgumentException">Itemproperty is duplicated.</exception>
		public static void ValidateUpdatePropertiesArgument(IList<CDtItemProperty> i_argument)
		{
			// Callers check the list for null first.
			var uneditablePropety = i_argument.Where(x => x.IsSystemEditable == false);
			if (uneditablePropety.Any()) {
				StringBuilder sb = new StringBuilder(
					"Uneditable itemproperty is specified. ItemProperty=");
				foreach (CDtItemProperty i_props in uneditablePropety) {
					sb.Append(i_props.Item);
					sb.Append(",");
				}
				throw CDtArgumentException.NewInstance(sb.ToString().TrimEnd(','));
			}

			var i_duplicated = i_argument.GroupBy(x => x.Item).FirstOrDefault(g => g.Count() > 1);
			if (i_duplicated != null) {
				throw CDtDMSArgumentException.NewInstance
					("Item has already been added. Key in dictionary: '" + i_duplicated.Key
					+ "'  Key being added: '" + i_duplicated.Key + "'");
			}
		}

		#endregion

		#region -----------------Private Methods

		private static void validateIllegalCharHasSpecified(string i_UrlOrFullpath)
		{
			// A desktop URL is turned into a file path before the character check; the error
			// reports the string as given.
			string filePath = (CDtItemLocal.IsDesktopUrl(i_UrlOrFullpath))
				? CDtFileSystemUtility.GetAbsoluteFilePath(i_UrlOrFullpath)
				: i_UrlOrFullpath;
			if (filePath.IndexOfAny(Path.GetInvalidPathChars()) >= 0) {
				throw CDtDMSArgumentException.NewInstance("Invalid path has specified.", i_UrlOrFullpath, 1);
			}
		}

		private static void validateIwzFileHasSpesified(CDtItem i_fileItem)
		{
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
			// Locations use "/": for "file://srv/cab" both "file://srv/cab/$Recycler.DT" and
			// everything under it are rejected.
			string recyclerName = i_cabinetLocation.TrimEnd('/') + "/" + RECYCLEBIN_NAME;
			if (i_folderItem.Location.StartsWith(recyclerName + "/", StringComparison.OrdinalIgnoreCase)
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
			if (!i_item.Location.StartsWith(cabinetPrefix, StringComparison.OrdinalIgnoreCase)
				&& !i_item.Location.Equals(i_cabinetPath, StringComparison.OrdinalIgnoreCase)) {
				throw CDtDMSArgumentException.NewInstance(
					"Item.Location is out of cabinet scope. CabinetRootLocation=" + i_cabinetPath, i_item.Location, 4);
			}
		}

		#endregion
	}
}
