using System;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
namespace Selnevel.elroVo.DMS.Local
{
	/// <summary>
	/// DtDMS's common method.
	/// </summary>
	public static class CDtDMSCommonMethod
	{
		/// <summary>
		/// Win32 error codes, compared against the low 16 bits of an HRESULT.
		/// </summary>
		private const long ERROR_DISK_FULL = 0x70;
		private const long ERROR_HANDLE_DISK_FULL = 0x27;

		/// <summary>
		/// Get the type from the designated type name.
		/// <para>This method is implemented with "type.GetType" method.</para>
		/// </summary>
		/// <param name="typeName">Type name to convert</param>
		/// <returns>Type.</returns>
		/// <exception cref="CDtArgumentException">typeName is null</exception>
		public static Type GetTypeFromTypeName(string typeName)
		{
			// An empty name is rejected the same as null.
			if (string.IsNullOrEmpty(typeName)) {
				throw CDtArgumentException.NewInstance("Argument(typeName) is null.");
			}
			Type _r = getTypeFromTypeNameCore(typeName);
			// Exceptional response: In .NetFrameWork, the Color type is replaced by the Color distinction .
			// From Where (.NetFrameWork 2.0,3.0) Color (type) becomes system-specific Color/KnownColor.
			if ((_r == null) && (typeName.IndexOf(".Color", 0, typeName.Length, StringComparison.CurrentCulture) != -1)) {
				// Touching Color makes sure System.Drawing is loaded, so the retry's assembly scan
				// can find the type.
				bool _isEmpty = Color.Red.IsEmpty; //System-specific Color/KnownColor coexisting with the Color (type).
				_r = getTypeFromTypeNameCore(typeName);
				if (_r == null) {
					// Any name containing ".Color" that still fails to resolve falls back to
					// System.Drawing.Color.
					_r = typeof(Color);
				}
			}
			return _r;
		}

		/// <summary>
		/// Core process for GetTypeFromTypeName method.
		/// </summary>
		/// <param name="typeName">Type name to convert</param>
		/// <returns>Type.</returns>
		private static Type getTypeFromTypeNameCore(string typeName)
		{
			// Without an assembly qualifier, Type.GetType looks only in the calling assembly and
			// mscorlib.
			Type _r = Type.GetType(typeName);
			// If you can't get it, retry by different method.
			if (_r == null) {
				// Only assemblies already loaded are searched, and the first match wins. The
				// result is null if none has the type.
				foreach (var _assembly in AppDomain.CurrentDomain.GetAssemblies()) {
					_r = _assembly.GetType(typeName);
					if (_r != null) {
						break;
					}
				}
			}
			return _r;
		}

		/// <summary>
		/// Validate search.
		/// </summary>
		/// <param name="i_searchCondition">i_searchCondition.</param>
		/// <param name="i_folder">i_folder.</param>
		/// <param name="i_maxCount">i_maxCount.</param>
		/// <param name="i_inlineFlg">i_inlineFlg.</param>
		/// <param name="i_allowMix">i_allowMix.</param>
		public static void ValidateSearchApiArguments(
			CDtSearchCondition i_searchCondition,
			CDtItem i_folder,
			int i_maxCount,
			bool i_inlineFlg,
			bool i_allowMix)
		{
			checkSearchCollection(i_searchCondition, i_inlineFlg, i_allowMix);
			checkData(i_maxCount, i_folder);
		}

		/// <summary>
		/// Verifies whether the cause of the exception is disk full.
		/// </summary>
		/// <param name="ex">Exception instance.</param>
		/// <returns> true If the exception is due to a disk full, otherwise false.</returns>
		[EnvironmentPermission(SecurityAction.Demand)]
		public static bool IsDiskFullCause(System.Exception ex)
		{
			int hrCode = Marshal.GetHRForException(ex);
			// For example, 0x80070070 masked to 0xFFFF gives 0x70, which is disk full.
			if (((hrCode & 0xffff) == ERROR_DISK_FULL) || ((hrCode & 0xffff) == ERROR_HANDLE_DISK_FULL)) {
				return true;
			}
			return false;
		}

		private static void checkData(int i_maxCount, CDtItem i_folder)
		{
			// Zero is accepted.
			if (i_maxCount < 0) {
				throw CDtArgumentException.NewInstance("Parameter 'MaxCount' is under zero.");
			}
			// A null folder is allowed; only a non-folder item is rejected.
			if (i_folder != null && i_folder.FileType != DtItemType.FOLDER) {
				throw CDtArgumentException.NewInstance("Parameter 'Folder' is not folder item.");
			}
		}

		private static void checkSearchCollection(
			CDtSearchCondition i_searchCondition, bool inlineFlg, bool allowMix)
		{
			// A null condition means there is nothing to check.
			if (i_searchCondition == null) {
				return;
			}
			// One symbol is shared by ref through all nested lists. Unless mixing is allowed,
			// every operator in the whole tree must equal the first one found.
			string symbol = null;
			checkSearchCollection(
				i_searchCondition.SearchValueList, inlineFlg, allowMix, ref symbol);
		}

		private static void checkSearchCollection(
			CDtSearchValueList searchValue,
			bool inlineFlg,
			bool allowMixSymbol,
			ref string symbol)
		{
			for (int _i = 0; _i < searchValue.Count; _i++) {
				if (searchValue[_i] is CDtSearchData) {
					CDtSearchData tmpSearchData = searchValue[_i] as CDtSearchData;
					// An inline search must use only the in-line text property, and a non-inline
					// search must not use it at all.
					if (tmpSearchData.ItemProperty.Item.Equals("Selnevel.elroVo.FileInLineText")) {
						if (!inlineFlg) {
							throw CDtArgumentException.NewInstance(
								"The attribute search can't be done."
								+ "SearchCondition is invalid.");
						}
					} else if (inlineFlg) {
						throw CDtArgumentException.NewInstance(
							"The text search can't be done."
							+ "SearchCondition is invalid.");
					}
					if (tmpSearchData.ItemProperty.Format == typeof(DateTime)) {
						if (((DateTime)tmpSearchData.ItemProperty.Value).Kind != DateTimeKind.Utc) {
							throw CDtArgumentException.NewInstance("DateTime.Kind is illegal. DateTime.Kind must be DateTimeKind.Utc. :DateTime.Kind="
								+ ((DateTime)tmpSearchData.ItemProperty.Value).Kind);
						}
					}
				} else if (searchValue[_i] is CDtSearchValueList) {
					checkSearchCollection(
						searchValue[_i] as CDtSearchValueList, inlineFlg, allowMixSymbol, ref symbol);
				} else if (searchValue[_i] is String) {
					// The first operator string met, at any depth, becomes the required symbol.
					if (symbol == null) {
						symbol = searchValue[_i] as string;
					} else if (!allowMixSymbol && !symbol.Equals(searchValue[_i] as String)) {
						throw CDtArgumentException.NewInstance(
							"Any operation symbol is mixed."
							+ "SearchCondition is invalid.");
					}
					if ((_i == (searchValue.Count - 1)) && (string.Equals((string)searchValue[_i], "OR", StringComparison.OrdinalIgnoreCase)
						|| string.Equals((string)searchValue[_i], "AND", StringComparison.OrdinalIgnoreCase))) {
						throw CDtArgumentException.NewInstance(
							"SearchCondition can't end with AND/OR operator.");
					}
				} else {
					// Only search data, nested lists and operator strings may appear in a list.
					throw CDtArgumentException.NewInstance(
						"An unsupported type("
						+ searchValue[_i].GetType() + ") is in the array.");
				}
			}
		}
	}
}
