/*
 * Offers static custom tab operations that forward to the CDtTabDataManager instance and to the
 * default print and binder settings. Adding, editing, deleting, replicating and importing change
 * the manager's data and then call changeCustomTabDataOperationFinish, which saves it; when that
 * save fails, changeCustomTabDataOperationCancel rereads the working file to drop the unsaved
 * change and the save error is rethrown. Editing is a delete followed by an add, and editing or
 * importing also reread the file when their own step fails. Reading, name checks and export change
 * nothing and save nothing.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.Binder;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Extra.Protected;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Utility
{
    /// <summary>
    /// カスタムタブユーティリティクラスです.
    /// </summary>
	internal static class CDtCustomTabUtility
    {
        #region グローバル関数

        /// <summary>
        /// カスタムタブ一覧の最大登録件数を取得します.
        /// </summary>
        /// <returns>カスタムタブ一覧の最大登録件数</returns>
        public static int GetCustomDataGreatestRegistrationCount()
        {
            // Forwards to the manager's static method; no manager instance is needed.
            return CDtTabDataManager.GetCustomDataGreatestRegistrationCount();
        }

        /// <summary>
        /// タブ名称の最大登録文字数を取得します.
        /// </summary>
        /// <returns>タブ名称の最大登録文字数</returns>
        public static int GetCustomDataNameGreatestLength()
        {
            return CDtTabDataManager.GetCustomDataNameGreatestLength();
        }

        /// <summary>
        /// タブ用紙サイズ情報の初期値を取得します.
        /// </summary>
        /// <returns>タブ用紙サイズ情報の初期値</returns>
        public static DtTabPaperFormat GetDefaultTabFormat()
        {
            CDtPrintSettings printSettings = CDtExtraCommonData.GetDefaultPrintSettings();
            // The cast assumes the default settings hold a DtTabPaperFormat under TabPaperFormat;
            // any other value throws InvalidCastException.
            return (DtTabPaperFormat)printSettings.GetValue(DtAttribute.TabPaperFormat);
        }

        #region カスタムタブの雛形情報

        /// <summary>
        /// カスタムタブの雛形情報を作成し返却します.
        /// </summary>
        /// <returns>カスタムタブの雛形情報</returns>
        public static CDtTabCustomData CreateEmptyTabCustomData()
        {
            return CDtTabDataManager.CreateEmptyTabCustomData();
        }

        /// <summary>
        /// カスタムタブのデフォルト情報を作成し返却します.
        /// </summary>
        /// <returns>カスタムタブのデフォルト情報</returns>
        public static CDtTabCustomData GetDefaultCustomTabData()
        {
            // The paper format and the tab print settings both come from this one default settings
            // object, while the paper size comes from the default binder settings; the new data
            // gets an empty name and Guid.Empty as its ID.
            CDtPrintSettings defaultSetting = CDtExtraCommonData.GetDefaultPrintSettings();
			// The as cast gives null when the stored value is not CDtTabPrintSettings, and that
			// null is passed on into the new tab data.
			CDtTabPrintSettings tabPrintSettings = defaultSetting.GetValue(DtAttribute.TabPrint) as CDtTabPrintSettings;

            // 用紙サイズ
            DtTabPaperFormat tabPaperFormat = (DtTabPaperFormat)defaultSetting.GetValue(DtAttribute.TabPaperFormat);

            // タブ形状の取得
            CDtTabShape tabShape = CDtTabDataManager.GetPresetTabShape((int)CDtExtraCommonData.GetDefaultBinderSettings().PaperSize, tabPaperFormat);


            // カスタムタブデータ作成
            return new CDtTabCustomData(String.Empty, Guid.Empty, tabShape, tabPrintSettings);
        }

        /// <summary>
        /// 用紙サイズ・枚数から、タブ形状情報を取得します.
        /// </summary>
        /// <param name="i_paperId">用紙サイズ</param>
        /// <param name="i_tabCount">プリセットタブの枚数</param>
        /// <returns>タブ形状情報</returns>
        public static CDtTabShape GetPresetTabShape(int i_paperId, int i_tabCount)
        {
            // プリセットタブの枚数からタブ用紙サイズ情報を取得する
            DtTabPaperFormat tabFormat = CDtTabDataManager.ConvertPresetTabPaperFormat(i_tabCount);

            // カスタムタブの雛形情報を取得
            return CDtTabDataManager.GetPresetTabShape(i_paperId, tabFormat);
        }

		/// <summary>
		/// タブ用紙サイズ情報(プリセットタブ)を、それに対応するプリセットタブの枚数に変換します.
		/// </summary>
		/// <param name="i_tabPaperFormat">タブ用紙サイズ情報(プリセットタブ)</param>
		/// <returns>プリセットタブの枚数</returns>
		public static int ConvertPresetTabCount(DtTabPaperFormat i_tabPaperFormat)
		{
			return CDtTabDataManager.ConvertPresetTabCount(i_tabPaperFormat);
		}

		/// <summary>
		/// プリセットタブの枚数を、それに対応するタブ用紙サイズ情報(プリセットタブ)に変換します.
		/// </summary>
		/// <param name="i_tabCount">プリセットタブの枚数</param>
		/// <returns>プリセットタブ用紙サイズ情報(プリセットタブ)</returns>
		/// <remarks>枚数の妥当性チェックは行いませんので、呼出し元で妥当性は確認してからコールしてください。</remarks>
		public static DtTabPaperFormat ConvertPresetTabPaperFormat(int i_tabCount)
		{
			return CDtTabDataManager.ConvertPresetTabPaperFormat(i_tabCount);
		}
		#endregion

		#region カスタムタブに対する操作

		/// <summary>
		/// カスタムタブ一覧を取得します.
		/// </summary>
		/// <returns>カスタムタブ一覧</returns>
        public static IList<CDtTabCustomData> GetCustomTabDataList()
        {

                // Gets the list from the manager instance on each call.
                return CDtTabDataManager.GetInstace().GetCustomTabDataList();

        }

		/// <summary>
		/// 指定のカスタムタブ情報を取得します。
		/// </summary>
		/// <param name="i_targetDataId">取得するデータを特定するカスタムタブID</param>
		/// <returns>カスタムタブ情報</returns>
        public static CDtTabCustomData GetCustomTabData(Guid i_targetDataId)
        {
            // Stays null when no entry has the given ID, and null is what the caller then
            // receives.
            CDtTabCustomData returnData = null;

            IList<CDtTabCustomData> customTabDataList = GetCustomTabDataList();
            foreach (CDtTabCustomData data in customTabDataList)
            {
                // The first entry with an equal DataId wins, and a clone of it is returned rather
                // than the stored entry.
                if (data.DataId.Equals(i_targetDataId))
                {
                    returnData = data.Clone();
                    break;
                }
            }

            return returnData;
        }

		/// <summary>
		/// カスタムタブデータ名称の一意性を検証します.
		/// </summary>
		/// <param name="i_tabDataName">カスタムタブ名称</param>
		/// <returns>true:一意, false:一意性なし</returns>
        public static bool IsUniqueCustomTabDataName(String i_tabDataName)
        {
            return isUniqueCustomTabDataName(i_tabDataName);
        }

		/// <summary>
		/// 一意なカスタムタブ名称を新たに作成します
		/// </summary>
		/// <param name="i_baseTabDataName">作成のもととなるカスタムタブ名</param>
		/// <returns>一意な新たに作成したカスタムタブ名</returns>
        public static String CreateUniqueDataName(String i_baseTabDataName)
        {
            return createUniqueDataName(i_baseTabDataName);
        }

		/// <summary>
		/// カスタムタブ情報追加
		/// </summary>
		/// <param name="i_addTabData">追加するカスタムタブ情報</param>
		/// <returns>追加したカスタムタブ情報のデータID</returns>
		/// <exception cref="ArgumentNullException">i_addTabDataが空の場合</exception>
		/// <exception cref="CDtInvalidCustomTabFileException">カスタムタブファイルが不正な場合</exception>
		/// <exception cref="IOException">CSVファイルの読み込みすてに失敗した場合</exception>
        public static Guid AddCustomTabData(CDtTabCustomData i_addTabData)
        {
            // Checked before the manager is touched, so a null argument leaves the data and the
            // file unchanged.
            if (i_addTabData == null)
            {
                throw new ArgumentNullException("i_addTabData");
            }

            Guid addedTabDataId = Guid.Empty;
            CDtTabDataManager manager = CDtTabDataManager.GetInstace();

            // 上書き、または新規保存、名前を付けて保存後に、最後に保存したファイルへ上書き保存というユーザ操作に対して
            // DataIDを変更するのは適切でないため、追加したデータをそのままにする
            addedTabDataId = manager.AddCustomTabData(i_addTabData);

            // Saves the addition; if the add itself throws, this line is not reached and no reread
            // takes place here.
            changeCustomTabDataOperationFinish();

            return addedTabDataId;
        }

		/// <summary>
		/// カスタムタブ情報編集
		/// </summary>
		/// <param name="i_targetTabDataId">変更前のデータのカスタムタブID</param>
		/// <param name="i_newTabData">変更後のカスタムタブ情報</param>
		/// <returns>変更後のタブ情報のデータID</returns>
        public static Guid EditCustomTabData(Guid i_targetTabDataId, CDtTabCustomData i_newTabData)
        {
            if (i_newTabData == null)
            {
                throw new ArgumentNullException("i_newTabData");
            }

            Guid addedTabDataId = Guid.Empty;
            CDtTabDataManager manager = CDtTabDataManager.GetInstace();

			// 編集元のカスタムタブ情報の削除
			List<Guid> deleteTabList = new List<Guid>();
			deleteTabList.Add(i_targetTabDataId);
			// The old entry is removed first and not yet saved, so a later failure can still undo
			// the removal by rereading the file.
			manager.DeleteCustomTabData(deleteTabList);

			// If the add fails, the reread discards the deletion as well, and then the add's
			// exception is rethrown.
			try
			{
				addedTabDataId = manager.AddCustomTabData(i_newTabData);
			}
			catch (Exception)
			{
				changeCustomTabDataOperationCancel();
				throw;
			}

			// Saves the deletion and the addition together in one step.
			changeCustomTabDataOperationFinish();

			return addedTabDataId;
		}

		/// <summary>
		/// カスタムタブ情報削除
		/// </summary>
		/// <param name="i_targetTabDataIds">削除するカスタムタブID</param>
		public static void DeleteCustomTabData(IList<Guid> i_targetTabDataIds)
        {
            // A null list and an empty list are rejected with different exceptions, both before
            // anything is deleted.
            if (i_targetTabDataIds == null)
            {
                throw new ArgumentNullException("i_targetTabDataIds");
            }
            else if (i_targetTabDataIds.Count == 0)
            {
                throw new ArgumentException("削除するカスタムタブの指定がありません.", "i_targetTabDataIds");
            }

            CDtTabDataManager.GetInstace().DeleteCustomTabData(i_targetTabDataIds);

			// Unlike EditCustomTabData, a failure inside DeleteCustomTabData is not followed by a
			// reread here.
			changeCustomTabDataOperationFinish();
		}

		/// <summary>
		/// カスタムタブ情報複製
		/// </summary>
	    /// <param name="i_originalCustomTabDataId">複製元のカスタムタブデータID</param>
		/// <returns>複製したタブ情報のデータID</returns>
		public static Guid CreateReplicaCustomTabData(Guid i_originalCustomTabDataId)
        {
            // Overwritten by the add's result whenever a match is found; the not-found path throws
            // instead of returning it.
            Guid createdDataId = Guid.Empty;
            CDtTabDataManager manager = CDtTabDataManager.GetInstace();

            // コピー元のデータを探す
            Boolean hasDataFound = false;
            // Searches the manager's current list for the entry to copy; only the first match is
            // replicated.
            IList<CDtTabCustomData> dataList = manager.GetCustomTabDataList();
            foreach (CDtTabCustomData originalData in dataList)
            {
                if (originalData.DataId.Equals(i_originalCustomTabDataId))
                {
                    // カスタムタブ情報のコピー
                    CDtTabCustomData replicaData = originalData.Clone();
                    // The copy is renamed, before being added, with a name the manager builds from
                    // the original's name.
                    String dataName = createUniqueDataName(replicaData.DataName);
                    replicaData.DataName = dataName;

                    // コピーしたカスタムタブ情報を追加
                    createdDataId = manager.AddCustomTabData(replicaData);
					// Saves inside the loop, and the break right after means iteration never
					// resumes over a list the add may have changed.
					changeCustomTabDataOperationFinish();

                    hasDataFound = true;
                    break;
                }
            }

			// Reached without a match only after the whole list was searched, so nothing was added
			// or saved.
			if (!hasDataFound)
			{
				throw new ArgumentException("存在しないデータの複製が要求されました.", "i_originalCustomTabDataId");
			}

            return createdDataId;
        }

        /// <summary>
        /// カスタムタブファイルのインポート処理
        /// </summary>
        /// <param name="i_importFilePath">インポート対象カスタムタブファイルのファイルパス</param>
        /// <returns>インポート処理結果</returns>
		/// <exception cref="CDtInvalidCustomTabFileException">カスタムタブファイルが不正な場合</exception>
		/// <exception cref="IOException">CSVファイルの読み込みすてに失敗した場合</exception>
		public static CDtTabCustomDataImportResult ImportCustomTabDataFile(String i_importFilePath)
        {
            CDtTabCustomDataImportResult importResult = null;

            CDtTabDataManager manager = CDtTabDataManager.GetInstace();
            // A failed import rereads the working file to drop whatever the import had changed,
            // then rethrows.
            try
            {
                importResult = manager.ImportCustomTabDataFile(i_importFilePath);
            }
            catch (Exception)
            {
                changeCustomTabDataOperationCancel();
                throw;
            }

            // Saved only when the import returned normally.
            changeCustomTabDataOperationFinish();

            return importResult;
        }

        /// <summary>
        /// カスタムタブデータの出力処理です.
        /// </summary>
        /// <param name="i_exportFilePath">カスタムタブファイルの出力先ファイルパス</param>
        /// <param name="i_exportTabDataIdList">出力対象のカスタムタブIDのリスト</param>
		public static void ExportCustomTabDataFile(String i_exportFilePath, IList<Guid> i_exportTabDataIdList)
        {
            // Export changes no stored tab data, so no save or reread follows it.
            CDtTabDataManager.GetInstace().ExportCustomTabDataFile(i_exportFilePath, i_exportTabDataIdList);
        }
		#endregion // カスタムタブに対する操作
		#endregion
		#region プライベート メソッド

        /// <summary>
        /// カスタムタブデータ名称の一意性を検証します.
        /// </summary>
        /// <param name="i_tabDataName">カスタムタブ名称</param>
        /// <returns>true:一意, false:一意性なし</returns>
        private static bool isUniqueCustomTabDataName(String i_tabDataName)
        {
            // Asks the manager instance each time; no name list is cached here.
            CDtTabDataManager manager = CDtTabDataManager.GetInstace();
            return manager.IsUniqueDataName(i_tabDataName);
        }

        /// <summary>
        /// 一意なカスタムタブ名称を新たに作成します
        /// </summary>
        /// <param name="i_baseTabDataName">作成のもととなるカスタムタブ名</param>
        /// <returns>一意な新たに作成したカスタムタブ名</returns>
        private static String createUniqueDataName(String i_baseTabDataName)
        {
            CDtTabDataManager manager = CDtTabDataManager.GetInstace();
            return manager.CreateUniqueDataName(i_baseTabDataName);
        }

        /// <summary>
		/// カスタムタブデータの変更操作を確定操作処理
		/// </summary>
		private static void changeCustomTabDataOperationFinish()
		{
			CDtTabDataManager manager = CDtTabDataManager.GetInstace();

			// Save step; any exception from it starts the recovery below.
			try
			{
				// カスタム用紙情報の変更結果を保存
				manager.SaveCustomTabData();
			}
			catch (Exception)
			{
				// Rereads the working file so the in-memory data matches it again after the failed
				// save.
				try
				{
					// カスタム用紙情報の保存に失敗し変更を破棄し、変更前の情報を再読み込み
					changeCustomTabDataOperationCancel();
				}
				catch (Exception resoreFailException)
				{
					// Only the reload failure is kept as the inner exception; the save error that
					// started the recovery is not attached.
					throw new CDtInvalidCustomTabFileException("カスタムタブデータの変更確定(ファイル保存)に失敗し、復旧にも失敗しました.",
																resoreFailException, CDtDefines.MODULE_ID, (int)CDtDefines.DtErrorCode.RestoreImpossibleError);
				}
				// The reload worked, so the save error itself reaches the caller. Only a failed
				// reload is reported as CDtInvalidCustomTabFileException with RestoreImpossibleError.
				throw;
			}
		}

		/// <summary>
		/// カスタムタブデータの変更操作を破棄する操作処理
		/// </summary>
		private static void changeCustomTabDataOperationCancel()
		{
			// Any exception from the reread reaches the caller unchanged;
			// changeCustomTabDataOperationFinish wraps it in CDtInvalidCustomTabFileException,
			// while EditCustomTabData and ImportCustomTabDataFile let it replace their own error.
			CDtTabDataManager manager = CDtTabDataManager.GetInstace();

			// カスタムタブ情報の変更結果を保存しない
			// 再度作業ファイルから読み込んで変更を破棄する
			manager.ReadCustomTabDataFile();
		}

		#endregion

	}
}
