/*
 * Imports one kind of user settings from an unpacked work folder, choosing the kind by the setting
 * id the export side wrote. Stamp and e-seal data are read from the folder, reduced to clones of
 * the entries not already present in the user's own data, and merged. Favorite annotations are
 * handed to CDtFavoriteImportExecutor. The resulting status decides both the message shown to the
 * user and whether the returned CDtImportResult is marked NG/Failed. An exception is caught,
 * logged, reported as a save error and returned as a failure rather than rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Configuration.Import;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Library.UI;


namespace Selnevel.elroVo.Editor.Annotation.SettingsImportExport
{
    public class CDtComponentImportImpl : IDtComponentImport
    {
        #region 定数
        /// <summary>
        /// アノテーションエディタ用のリソース定義ファイル
        /// </summary>
        private const string ANNOTATION_GLOSSARY_FILE_NAME = "gl_elrovo_annotation_editor.xaml";
        #endregion

        /// <summary>
        /// ユーザー提供データインポートメソッド
        /// </summary>
        /// <param name="i_settingID">設定データの種類を表す文字列</param>
        /// <param name="i_workFolderPath">作業フォルダのパス</param>
        /// <param name="i_ownerWindow">ダイアログを表示する際の親ウインドウ</param>
        /// <returns>処理結果</returns>
        [CLSCompliant(false)]
        public CDtImportResult ImportUserData(string i_settingID, string i_workFolderPath, Window i_ownerWindow)
        {
            CDtImportResult importResult = null;

            try
            {
                importResult = new CDtImportResult();

                CDtDefines.LOGGER.LogFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName("ImportUserData"),
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_settingID, i_workFolderPath, i_ownerWindow);

                // 処理結果区分
                DtSettingImportResultType resultType = DtSettingImportResultType.Success;

                // リソースファイルのマージ
                CDtGlossaryHelper.AddGlossaryResource(
                    System.Windows.Application.Current.Resources.MergedDictionaries,
                    ANNOTATION_GLOSSARY_FILE_NAME);


                // Dispatches on the id the package was exported under (CDtDefines.SETTING_ID_*);
                // an unknown id falls to default.
                switch (i_settingID)
                {
                    case CDtDefines.SETTING_ID_STAMP:

                        // ユーザー定義スタンプ
                        List<CDtStampData> importStampData = new List<CDtStampData>();

                        // データ読込
                        resultType = CDtStampControl.GetImportSettingData(i_workFolderPath, importStampData);

                        // Only a successful read that yields at least one stamp goes further; a
                        // failed read keeps its status for the message switch, and an empty read
                        // stays Success with nothing merged.
                        if (DtSettingImportResultType.Success.Equals(resultType) && null != importStampData && 0 < importStampData.Count)
                        {
                            // インポート可能なデータのみに絞る
                            IList<CDtStampData> importableIstampDataList = createImportableStampDataList(importStampData);

                            // If every read stamp already exists, the filtered list is empty, no
                            // merge is attempted and the status stays Success. Example: 3 stamps
                            // read with 1 already present gives 2 clones to merge; if
                            // MergeImportData returns false the status becomes SaveError, which
                            // shows MG_SIE_0015 and marks the result NG.
                            if (0 < importableIstampDataList.Count && !CDtStampControl.MergeImportData(importableIstampDataList))
                            {
                                resultType = DtSettingImportResultType.SaveError;
                            }
                        }

                        break;
                    case CDtDefines.SETTING_ID_ESEAL:

                        // ユーザー提供印影
                        List<CDtESealData> importESealData = new List<CDtESealData>();

                        // データ読込
                        resultType = CDtESealControl.GetImportSettingData(i_workFolderPath, importESealData);

                        // Same rules as the stamp branch, applied to e-seal data.
                        if (DtSettingImportResultType.Success.Equals(resultType) && null != importESealData && 0 < importESealData.Count)
                        {
                            // インポート可能なデータを絞る
                            IList<CDtESealData> importableESealList = createImportableESealList(importESealData);

                            if (0 < importableESealList.Count && !CDtESealControl.MergeImportData(importableESealList))
                            {
                                resultType = DtSettingImportResultType.SaveError;
                            }
                        }

                        break;
                    case CDtDefines.SETTING_ID_FAVORITE:
                        // The favorite executor returns the final status directly, with no
                        // filtering step at this level.
                        resultType = CDtFavoriteImportExecutor.Execute(i_workFolderPath);
                        break;
                    default:
                        // An unrecognised setting id counts as a save failure, so the user sees
                        // the save error and the result is NG.
                        resultType = DtSettingImportResultType.SaveError;
                        break;
                }


                // Only VersionError and SaveError show a message. Success and NoImportPossibleData stay silent.
                switch (resultType)
                {
                    case DtSettingImportResultType.VersionError:

                        // ソフトウェアバージョン不整合エラー
                        CDtShowMessageBox.ShowMessageBox(i_ownerWindow, "MG_SIE_0014", "EASI20001");
                        break;
                    case DtSettingImportResultType.SaveError:

                        // 保存失敗エラー
                        CDtShowMessageBox.ShowMessageBox(i_ownerWindow, "MG_SIE_0015", "EASI20002");
                        break;
                }


                // Success and NoImportPossibleData leave importResult as constructed. Any other result marks it
                // Failure, including one that showed no message above.
                switch (resultType)
                {
                    case DtSettingImportResultType.Success:
                    case DtSettingImportResultType.NoImportPossibleData:
                        // 処理続行
                        break;
                    default:

                        importResult.Result = DtImportResultKinds.NG;
                        importResult.Error = DtImportErrorType.Failed;
                        break;
                }
            }
            catch (Exception exception)
            {
                // An exception from any step above, including the read, the merge or a message
                // box, ends here: it is logged, the save error is shown and the result is marked
                // failed instead of propagating.
                CDtDefines.LOGGER.LogErrorException(exception);
                // 保存失敗エラー
                CDtShowMessageBox.ShowMessageBox(i_ownerWindow, "MG_SIE_0015", "EASI20002");

                importResult.Result = DtImportResultKinds.NG;
                importResult.Error = DtImportErrorType.Failed;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName("ImportUserData"),
                    "Return = {0}", importResult);
            }

            return importResult;
        }

        /// <summary>
        /// ユーザー定義スタンプ情報のインポート対象データのみに絞る
        /// </summary>
        /// <param name="i_importStampDataList">インポート対象としてマージ設定ファイル内にあるスタンプ情報リスト</param>
        /// <returns>インポート対象のスタンプ情報リスト</returns>
        private static IList<CDtStampData> createImportableStampDataList(IList<CDtStampData> i_importStampDataList)
        {

            // インポート対象はユーザー定義スタンプで、同じデータが存在していない場合
            IList<CDtStampData> importableIstampDataList = new List<CDtStampData>();

            // ユーザー定義スタンプを取得
            IList<CDtStampData> userStampList = CDtStampControl.GetUserStampData();

            // The existing user stamps are fetched once before the loop and not updated inside it,
            // so two identical stamps within the import list both pass the check.
            foreach (CDtStampData importStampData in i_importStampDataList)
            {
                // 存在チェック
                if (!CDtSIEUtility.ContainsSameStamp(importStampData, userStampList))
                {
                    // A clone is added, so the merged objects are separate from the ones held in
                    // the read list.
                    importableIstampDataList.Add(importStampData.Clone() as CDtStampData);
                }
            }

            return importableIstampDataList;
        }

        /// <summary>
        /// ユーザー提供印影情報のインポート対象データのみに絞る
        /// </summary>
        /// <param name="i_importESealDataList">インポート対象情報としてマージ設定ファイル内にある印影情報リスト</param>
        /// <returns>インポート対象の印影情報リスト</returns>
        private static IList<CDtESealData> createImportableESealList(IList<CDtESealData> i_importESealDataList)
        {

            // インポート対象はユーザー提供の印影で、同じデータが存在していない場合
            IList<CDtESealData> importableESealList = new List<CDtESealData>();

            // ユーザー提供スタンプを取得
            IList<CDtESealData> userStampList = CDtESealControl.GetUserESealData();

            // Same filtering as for stamps: each entry is checked against the user e-seals fetched
            // once, duplicates inside the import list are kept, and clones are returned.
            foreach (CDtESealData importESealData in i_importESealDataList)
            {
                // 存在チェック
                if (!CDtSIEUtility.ContainsSameESeal(importESealData, userStampList))
                {
                    importableESealList.Add(importESealData.Clone() as CDtESealData);
                }
            }

            return importableESealList;
        }
    }
}
