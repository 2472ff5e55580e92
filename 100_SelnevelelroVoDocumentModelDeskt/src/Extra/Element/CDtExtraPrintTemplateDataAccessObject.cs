/*
 * Gives the print-template feature one place to reach the print-template library: each method
 * forwards to a static member of CDtPrintTemplateManager, CDtPrintSettingsUtility or
 * CDtPrintTemplateConfiguration and adds nothing of its own. The object holds no state, so all
 * instances behave the same and the order of calls is set only by the static managers. Every
 * method except GetIgnoreCompareTemplateSettings logs its start and end in try/finally, with the
 * result variable preset so the end entry always has a value, even when the forwarded call throws
 * and the exception propagates. The calls cover template settings checks, favorite-board history,
 * order and list reads, the gadget limit, template lookup by file name, user icon sets,
 * favorite-order updates, template creation and registration.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;

using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Common.PrintSettings;
using Selnevel.elroVo.Binder.PrintTemplate;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Utility;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Extra.Element
{
    /// <summary>
    /// EyeLead Binder 印刷テンプレート機能で使用するデータベースオブジェクト.
    /// </summary>
    /// <remarks>
    /// すべてのデータベースの読み書きをこのクラスが行う.
    /// </remarks>
    public class CDtExtraPrintTemplateDataAccessObject
    {
        #region 定数

        /// <summary>
        /// ログ用クラス名
        /// </summary>
        private const String LOG_CLASS_NAME = "CDtExtraPrintTemplateDataAccessObject";

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <remarks>
        /// なし
        /// </remarks>
        public CDtExtraPrintTemplateDataAccessObject()
        {
        }

        /// <summary>
        /// 印刷テンプレートの印刷設定を適応できるかを確認します.
        /// </summary>
        /// <param name="i_templatePrintSettings">印刷テンプレートの印刷設定</param>
        /// <param name="i_conflictResult">確認対象の属性競合情報</param>
        /// <param name="i_isPresetTemplate">プリセット印刷テンプレートであることを示すフラグ(プリセット印刷テンプレート:true 追加印刷テンプレート:false)</param>
        /// <returns>true:適応可能 false:適応不可能</returns>
        /// <remarks>
        /// 本関数呼び出しによるデータベース更新はありません.
        /// </remarks>
        public Boolean CanApplyTemplateSettings(IDtPrintSettings i_templatePrintSettings, CDtConflictResultSet.CDtPrintSettingsConflictResult i_conflictResult, Boolean i_isPresetTemplate)
        {
            // Preset to false, so if the utility call throws the end log records False before the
            // exception leaves the method.
            Boolean result = false;
            try
            {
                // The two object arguments are logged only as literal type names; only the preset
                // flag is logged by its value.
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", "CDtPrintSettings", "CDtConflictResultSet.CDtPrintSettingsConflictResult", i_isPresetTemplate);

                // The whole decision is made by the utility; this method adds only the logging.
                result = CDtPrintSettingsUtility.CanApplyTemplateSettings(i_templatePrintSettings, i_conflictResult, i_isPresetTemplate);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 印刷テンプレートの印刷設定比較処理対象外アトリビュートを取得します.
        /// </summary>
        /// <param name="i_templatePrintSettings">印刷テンプレートの印刷設定</param>
        /// <param name="i_isPresetTemplate">プリセット印刷テンプレートであることを示すフラグ(プリセット印刷テンプレート:true 追加印刷テンプレート:false)</param>
        /// <returns>印刷テンプレートの印刷設定比較処理対象外アトリビュート</returns>
        /// <remarks>
        /// 本関数呼び出しによるデータベース更新はありません.
        /// </remarks>
        public ReadOnlyCollection<DtAttribute> GetIgnoreCompareTemplateSettings(IDtPrintSettings i_templatePrintSettings, Boolean i_isPresetTemplate)
        {
            // The only method here with no start or end logging; it is a bare pass-through.
            return CDtPrintSettingsUtility.GetIgnoreCompareTemplateSettings(i_templatePrintSettings, i_isPresetTemplate);
        }

        /// <summary>
        /// メインウィンドウお気に入りボード切り替え情報履歴リストを取得する
        /// </summary>
        /// <returns>お気に入り切替情報履歴リスト</returns>
        /// <remarks>
        /// 本関数呼び出しによるデータベース更新はありません.
        /// </remarks>
        public String GetFavoriteListHistory()
        {
            // Preset to an empty string, so a thrown manager call is logged with an empty return
            // value.
            String result = string.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name);

                result = CDtPrintTemplateManager.GetFavoriteListHistory();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// メインウィンドウのお気に入りリスト順を取得する。
        /// </summary>
        /// <returns>お気に入りリスト順</returns>
        /// <remarks>
        /// 本関数呼び出しによるデータベース更新はありません.
        /// </remarks>
        public IList<String> GetFavoriteListOrder()
        {
            // Preset to null, so a failed call logs a null return.
            IList<String> result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name);

                // The list reference is returned as the manager gives it; the end log formats the
                // reference with {0}, not its items.
                result = CDtPrintTemplateManager.GetFavoriteListOrder();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// お気に入り印刷テンプレートリストを取得する
        /// </summary>
        /// <param name="i_getItemMode">取得モード</param>
        /// <remarks>
        /// 本関数呼び出しによるデータベース更新はありません.
        /// </remarks>
        public ReadOnlyCollection<CDtPrintTemplate> GetFavoriteList(DtGetTemplateItemMode i_getItemMode)
        {
            ReadOnlyCollection<CDtPrintTemplate> result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name);

                // The retrieval mode is passed through but is not written to the start log.
                result = CDtPrintTemplateManager.GetFavoriteList(i_getItemMode);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// お気に入り印刷テンプレート左プロパティボードの登録ガジェット最大数を取得する
        /// </summary>
        /// <remarks>
        /// 本関数呼び出しによるデータベース更新はありません.
        /// </remarks>
        /// <returns>左プロパティボードの登録ガジェット最大数</returns>
        public Int32 GetMaxGadgetItemCount()
        {
            Int32 result = 0;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name);

                // Read from a configuration property, with no manager call, so the value does not
                // depend on any template list.
                result = CDtPrintTemplateConfiguration.MaxGadgetItem;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// 印刷テンプレート一覧情報からテンプレートファイル名を基に印刷テンプレート情報を取得する
        /// </summary>
        /// <param name="i_fileName">テンプレートファイル名</param>
        /// <param name="i_getItemMode">取得モード</param>
        /// <returns>見つかった印刷テンプレート情報</returns>
        public CDtPrintTemplate GetItemFromFileName(string i_fileName, DtGetTemplateItemMode i_getItemMode)
        {
            CDtPrintTemplate result = null;

            try
            {
                // Both the file name and the mode are logged by value.
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_fileName, i_getItemMode);

                result = CDtPrintTemplateManager.GetItemFromFileName(i_fileName, i_getItemMode);
            }
            finally
            {
                // The end log writes the literal type name, not the found template, so it does not
                // show whether null came back.
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", "CDtPrintTemplate");
            }
            return result;
        }

        /// <summary>
        /// ユーザーが作成したアイコンセットを取得する.
        /// </summary>
        public ReadOnlyCollection<CDtPrintTemplateIconSet> GetUserIconSets()
        {
            ReadOnlyCollection<CDtPrintTemplateIconSet> result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name);

                // A property read on the manager, not a method call; the returned collection is
                // read-only to the caller.
                result = CDtPrintTemplateManager.UserIconSets;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// メインウィンドウ お気に入りボードのお気に入りリスト順番を変更する
        /// </summary>
        /// <param name="i_orderList">変更するリスト順番</param>
        /// <remarks>
        /// 本関数呼び出しによるデータベース更新が行われます.
        /// </remarks>
        public void UpdateFavoriteListOrder(IList<string> i_orderList)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_orderList);

                // Returns nothing, so a failure can reach the caller only as an exception, after
                // the end log has run.
                CDtPrintTemplateManager.UpdateFavoriteListOrder(i_orderList);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 印刷テンプレート情報を新規作成する
        /// </summary>
        /// <param name="i_templateName">テンプレートの名前</param>
        /// <param name="i_iconSet">テンプレートボタン用アイコン情報</param>
        /// <param name="i_isAutoPaperOrient">用紙の自動方向性揃えの設定</param>
        /// <param name="i_printSettings">設定値のコレクション(一般設定項目:0 集約頁定義情報:2 中綴じ折り方情報:3)</param>
        /// <param name="i_settingString">印刷ダイアログ表示ボタンに表示する文字列情報リスト</param>
        /// <returns>作成した印刷テンプレート情報</returns>
        /// <remarks>
        /// 本関数呼び出しによるデータベース更新はありません.
        /// </remarks>
        public CDtPrintTemplate Create(string i_templateName, CDtPrintTemplateIconSet i_iconSet, Boolean i_isAutoPaperOrient, SortedList<Int32,Object> i_printSettings, IList<CDtSettingString> i_settingString)
        {
            CDtPrintTemplate result = null;

            try
            {
                // All five arguments go to the format string; the collections appear as whatever
                // their ToString gives, not as their items.
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_templateName, i_iconSet, i_isAutoPaperOrient, i_printSettings, i_settingString);

                // The template is built by the manager from the given name, icon set, orientation
                // flag, settings and strings; this method only passes them through.
                result = CDtPrintTemplateManager.Create(i_templateName, i_iconSet, i_isAutoPaperOrient, i_printSettings, i_settingString);
            }
            finally
            {
                // As in GetItemFromFileName, only the type name is logged, not the created
                // template.
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", "CDtPrintTemplate");
            }

            return result;
        }

        /// <summary>
        /// 印刷テンプレートを登録する. 
        /// </summary>
        /// <param name="i_printTemplate">登録するテンプレート</param>
        /// <remarks>
        /// 本関数内でデータベースに情報追記される.
        /// </remarks>
        public String Regist(CDtPrintTemplate i_printTemplate)
        {
            String result = string.Empty;

            try
            {
                // The template argument is logged as a literal type name, not by its contents.
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", "CDtPrintTemplate");

                // The string the manager returns is passed back unchanged and logged by value.
                result = CDtPrintTemplateManager.Regist(i_printTemplate);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            return result;
        }
    }
}
