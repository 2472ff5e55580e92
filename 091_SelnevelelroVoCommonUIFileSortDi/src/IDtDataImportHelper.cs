/*
 * Contract for the import front end. It takes dropped data, path lists, item lists or nothing, and
 * sorts them through an optional dialog using a caller-supplied checker. The result comes back as
 * a CDtSortResult. It also reads and writes the import list as XML and prepares files from a
 * location.
 */
using System.Collections.Generic;
using System.Windows;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.CommonUI.FileSortDialog
{
	public interface IDtDataImportHelper
	{
		/******************** Property ********************/
		string SelectedLibraryDirectoryForFolder { get; set; }
		string SelectedLibraryDirectoryForFile { get; set; }
		string SelectedDirectoryForFolder { get; set; }
		string SelectedDirectoryForFile { get; set; }
		bool IsModalWindow { get; set; }
		bool IsForceDownload { get; set; }
		string Caption { get; set; }
		/// <summary>
		/// エディターでプロセスサービスを利用中か
		/// </summary>
		bool IsEditorProcessUsesing { get; set; }

		/******************** Method ********************/
		CDtSortResult SortImportData(IDataObject i_data, Window i_owner, IDtDataImportChecker i_checker, bool i_isShowSortDialog);
		/// <summary>
		/// The overloads vary only the input form: an IDataObject, paths, or CDtItems with a
		/// library string and optionally an auto-execution flag. The last overload takes no input
		/// at all.
		/// </summary>
		CDtSortResult SortImportData(IList<string> i_fileFolderPathList, Window i_owner, IDtDataImportChecker i_checker, bool i_isShowSortDialog);
		CDtSortResult SortImportData(IList<CDtItem> i_fileFolderItemList, Window i_owner, IDtDataImportChecker i_checker, bool i_isShowSortDialog, string i_library);
		CDtSortResult SortImportData(IList<CDtItem> i_fileFolderItemList, Window i_owner, IDtDataImportChecker i_checker, bool i_isShowSortDialog, string i_library, bool i_isAutoExecution);
		CDtSortResult SortImportData(Window i_owner, IDtDataImportChecker i_checker, bool i_isShowSortDialog);
		bool DataObjectAnalysis(System.Windows.IDataObject i_data, Window i_owner);

		string WriteImportDataXml(CDtImportDataList i_importDataList);
		CDtImportDataList ReadImportDataXml(string i_importDataXml);
		void Clear();
		/// <summary>
		/// Singular and list forms: one location can yield one path or several.
		/// </summary>
		string PrepareImportFile(string i_location);
		IList<string> PrepareImportFiles(string i_location);
		/// <summary>
		/// リソースファイルで指定された拡張子以外が指定された場合にのみ表示する。
		/// </summary>
		/// <returns>true:拡張子以外のファイルあり/false:対応ファイルのみ</returns>
		bool CheckShowFileSortDialog(IList<string> i_pathList);
		IList<CDtFileFolderPathInfo> GetFileFolderPathInfo();
	}
}
