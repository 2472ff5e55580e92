/*
 * Opens two modal dialogs, the check-in comment dialog and the category property input dialog, and
 * returns their outcome as an untyped list. Each method packs its inputs into an object array that
 * the dialog reads by position. It builds a CDtDialogData owned either by a window handle or by
 * the owner info object, creates the dialog through CDtDialogHelper.CreateDialogBaseInstance and
 * shows it modally. Callers must read the returned list by index: check-in gives result then
 * comment, and the category dialog gives result then its view model, which the caller then owns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.Utility;

using System.Management;

namespace Selnevel.elroVo.Browser.Dialog
{
	/// <summary>
	/// プロジェクトとダイアログを紐付けるためのクラスです。
	/// </summary>
	public static class CDtBrowserDialogUtility
	{
		#region [public メソッド]

		/// <summary>
		/// チックイン入力ダイアログ表示処理
		/// </summary>
		/// <param name="i_ownerWindowInfo">オーナーウィンドウハンドル</param>
		/// <param name="i_location">場所</param>
		/// <param name="i_isFiles">複数格納の場合はtrue、単一格納の場合はfalse</param>
		/// <param name="i_checkinCommentType">v2.1追加</param>
		/// <param name="i_isVisbleFileName">v2.1追加</param>
		/// <param name="i_restrictData">v2.2追加</param>
		/// <returns>チェックインダイアログ結果</returns>
		[CLSCompliant(false)]
		public static IList<object> ShowFileCheckInDialog(CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo, string i_location, bool i_isFiles, DtCheckinCommentType i_checkinCommentType, bool i_isVisbleFileName, CDtRestrictData i_restrictData)
		{
			try
			{
				// The finally block logs the end on every path, including when creating or showing
				// the dialog throws.
				CDtDefines.Logger.LogLocalFunctionStart(String.Format(@"{0}.{1}", "CDtBrowserDialogUtility", Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name)));
				//ダイアログ表示用データ設定
				object[] l_objData = new object[5]{
					Path.GetFileName(i_location),
					i_isFiles,
					i_checkinCommentType,		//v2.1追加
					i_isVisbleFileName,			//v2.1追加
					i_restrictData				//v2.2追加
				};
				// The handle stays 0 when no owner info is given or its handle is 0. In that case
				// CDtDialogData is built from the info object itself, which may be null.
				long l_ownerWindowHandle = 0;
				if (null != i_ownerWindowInfo) {
					l_ownerWindowHandle = i_ownerWindowInfo.OwnerWindowHandle;
				}
				CDtDialogData l_dialogData = null;
				if (0 != l_ownerWindowHandle) {
					l_dialogData = new CDtDialogData(l_ownerWindowHandle, null, null, l_objData);
				}
				else {
					l_dialogData = new CDtDialogData(i_ownerWindowInfo, null, null, l_objData);
				}
				// The dialog reads l_objData by position, so its order (file name, multiple flag,
				// comment type, file name visibility, restriction data) must match what the
				// check-in dialog expects. Only the last path segment is passed; for example
				// "C:\a\b.txt" gives "b.txt".
				CDtCabinetFileCheckInDialog l_checkin = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCabinetFileCheckInDialog), l_dialogData) as CDtCabinetFileCheckInDialog;
				//ダイアログ表示
				DtBrowserDialogResult l_result = l_checkin.ShowDialog();

				//チェックインコメントを取得する
				string l_comment = string.Empty;
				// The comment is read only on OK. Every other result returns an empty string.
				if (DtBrowserDialogResult.OK.Equals(l_result)) {
					l_comment = l_checkin.Comment;
					//一括同名処理適用
					//同名ファイルチェックイン一括チェック判定
					if (l_checkin.CheckFileAll.IsChecked == true) {
						l_result = DtBrowserDialogResult.AllApply;
					}
				}
				// Callers read index 0 as the DtBrowserDialogResult and index 1 as the comment
				// string.
				List<object> l_returnList = new List<object>();
				l_returnList.Add(l_result);
				l_returnList.Add(l_comment);
				return l_returnList;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(String.Format(@"{0}.{1}", "CDtBrowserDialogUtility", Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name)));
			}
		}

		/// <summary>
		/// カテゴリ付加情報入力ダイアログ表示処理
		/// </summary>
		/// <param name="i_ownerWindowInfo">オーナーウィンドウハンドル</param>
		/// <param name="i_category">カテゴリレコード</param>
		/// <param name="i_initItemProperties">初期表示アイテムプロパティリスト</param>
		/// <param name="i_categoryPropertyInputDialogMode">カテゴリプロパティ入力ダイアログ画面種別</param>
		/// <returns>ダイアログ処理結果</returns>
		[CLSCompliant(false)]
		public static IList<object> ShowCategoryPropertyInputDialog(CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo, CDtCategory i_category, IList<CDtItemProperty> i_initItemProperties, DtCategoryPropertyInputDialogMode i_categoryPropertyInputDialogMode)
		{
			CDtCategoryPropertyInputDialogViewModel l_dialogModel = null;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(String.Format(@"{0}.{1}", "CDtBrowserDialogUtility", Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name)));
				//引数チェック
				if (null == i_category) {
					// A non-null category skips validation entirely.
					i_category = CDtBrowserUtility.ValidateArgument<CDtCategory>(i_category, "i_category");
				}
				//カテゴリプロパティ入力ダイアログViewModel生成
				l_dialogModel = new CDtCategoryPropertyInputDialogViewModel(i_category, i_initItemProperties, i_categoryPropertyInputDialogMode);
				//ダイアログ表示用データ設定
				object[] l_objData = new object[1] { l_dialogModel };
				// Same owner selection as the check-in dialog: a non-zero handle wins, otherwise
				// the info object, possibly null, is used.
				long l_ownerWindowHandle = 0;
				if (null != i_ownerWindowInfo) {
					l_ownerWindowHandle = i_ownerWindowInfo.OwnerWindowHandle;
				}
				CDtDialogData l_dialogData = null;
				if (0 != l_ownerWindowHandle) {
					l_dialogData = new CDtDialogData(l_ownerWindowHandle, null, null, l_objData);
				}
				else {
					l_dialogData = new CDtDialogData(i_ownerWindowInfo, null, null, l_objData);
				}
				CDtCategoryPropertyInputDialog l_naviModelPropertyInputDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCategoryPropertyInputDialog), l_dialogData) as CDtCategoryPropertyInputDialog;
				//ダイアログ表示
				DtBrowserDialogResult l_dialogResult = l_naviModelPropertyInputDialog.ShowDialog();
				// The view model in this list is handed to the caller and is not disposed here.
				CDtCategoryPropertyInputDialogViewModel l_returnModel = l_dialogModel;
				l_dialogModel = null;
				// The view model is returned whatever the dialog result, Cancel included.
				// Disposing it becomes the caller's job.
				return new List<object>() { l_dialogResult, l_returnModel };
			}
			finally
			{
                // This disposes the model only when it was created but not handed to the caller,
                // such as when the dialog throws.
                if ( null != l_dialogModel ) {
					l_dialogModel.Dispose();
				}
				CDtDefines.Logger.LogLocalFunctionEnd(String.Format(@"{0}.{1}", "CDtBrowserDialogUtility", Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name)));
			}
		}

		#endregion

	}
}
