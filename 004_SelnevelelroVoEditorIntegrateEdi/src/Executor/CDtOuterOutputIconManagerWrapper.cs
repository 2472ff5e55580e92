/*
 * Sits between the editor's view model layer and an outer output icon manager. The manager is
 * created lazily, using the window and caption captured at construction. The icon list is loaded
 * at most once, under a lock, and the result is cached. Create, edit, colour-edit, remove,
 * pre-execute and execute requests are forwarded to the manager, and each returned result data is
 * turned into an icon object, a flag or a result code, with a message box shown on error. A
 * collection-change handler wires each added icon to a command, a description, a window key
 * binding stored by Id, and a property-change listener, and undoes this on remove or reset. The
 * list must be loaded through ReadyCanCreateOuterOutputIcon or SetOuterOutputIconList before
 * CanCreateOuterOutputIcon can return true.
 */
using Selnevel.elroVo.CommonUI.ToolBarDialog;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using Selnevel.elroVo.Browser.BrowserLib;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Editor.Integrate.Common;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor
{
    /// <summary>
    /// iW外部出力ボタンマネージャーのラッパークラスです。
    /// </summary>
    public class CDtOuterOutputIconManagerWrapper : CDtViewModelBase, IDisposable
    {
        /// <summary>
        /// ディスポーズ済みかを取得します。
        /// </summary>
        private bool m_disposed;
        /// <summary>
        /// KeyBindingを保持しておく辞書
        /// </summary>
        private IDictionary<string, KeyBinding> m_outerOutputIconKeyBindingDictionary;
        /// <summary>
        /// 外部出力アイコンリストの取得が終わったかどうか
        /// </summary>
        private bool m_isGetIconListCompleted;
        /// <summary>
        /// 外部出力アイコンリスト取得結果データ
        /// </summary>
        private CDtResultData m_GetIconListResultData;
        /// <summary>
        /// オーナーウインドウ
        /// </summary>
        private Window m_Owner;
        /// <summary>
        /// キャプション
        /// </summary>
        private string m_Caption;

        /// <summary>
        /// プロパティ名：ショートカットキーテキスト
        /// </summary>
        private const string PROPERTYNAME_SHORTCUT_KEY_TEXT = "ShortcutKeyText";
        /// <summary>
        /// プロパティ名：設定テキスト
        /// </summary>
        private const string PROPERTYNAME_SETTING_TEXT = "SettingText";
        /// <summary>
        /// プロパティ名：フォルダーパス
        /// </summary>
        private const string PROPERTYNAME_FOLDER_PATH = "FolderPath";

        /// <summary>
        /// iW外部出力ボタンマネージャーを取得します。
        /// </summary>
        private IDtOuterOutputIconManager OuterOutputIconManager
        {
            // The manager is built on first access with the owner and caption read in the
            // constructor. Every forwarding method goes through this getter, so whichever runs
            // first creates it, and the owner can only be changed afterwards through
            // ReplaceOwnerWindow.
            get
            {
                // Null both before first use and after Dispose clears the backing field, so
                // reading this property after Dispose builds a new manager.
                if (_OuterOutputIconManager == null)
                {
                    _OuterOutputIconManager = new CDtOuterOutputIconManager(m_Owner, m_Caption);
                }
                return _OuterOutputIconManager;
            }
        }
        /// <summary>
        /// iW外部出力ボタンマネージャーが変換するボタンデータの変換リストを取得します。
        /// </summary>
        public CDtObservableCollectionEx<CDtOuterOutputIconData> OuterOutputIconDataCollection
        {
            // Created empty on first read. Dispose nulls the backing field, so a later read
            // returns a new empty collection rather than the old items.
            get
            {
                if (_OuterOutputIconDataCollection == null)
                {
                    _OuterOutputIconDataCollection = new CDtObservableCollectionEx<CDtOuterOutputIconData>();
                }
                return _OuterOutputIconDataCollection;
            }
        }
        /// <summary>
        /// iW外部出力ボタンマネージャーを保持する変数です。
        /// </summary>
        private IDtOuterOutputIconManager _OuterOutputIconManager;
        /// <summary>
        /// iW外部出力ボタンマネージャーが変換するボタンデータの変換リストを保持する変数です。
        /// </summary>
        private CDtObservableCollectionEx<CDtOuterOutputIconData> _OuterOutputIconDataCollection;

        /// <summary>Lock object for getIconList method</summary>
        private object m_GetIconListLockObject = new object();

        /// <summary>
        /// フレンドリコンストラクタ（通常生成はできない）
        /// </summary>
        internal CDtOuterOutputIconManagerWrapper()
        {
            // The owner is whatever window belongs to the constructing thread at that moment, so
            // the wrapper must be created on the UI thread that owns the editor window.
            m_Owner = CDtUIUtility.GetCurrentThreadWindow();
            // FindResource throws in WPF when the key is missing; the "as" cast leaves the caption
            // null if the resource exists but is not a string.
            m_Caption = Application.Current.FindResource(CDtCommonDefines.EditorNameGlossaryID) as string;
            // Maps icon Id to the KeyBinding added to the window, so the binding can later be
            // found and removed from the window's InputBindings.
            m_outerOutputIconKeyBindingDictionary = new Dictionary<string, KeyBinding>();
            // 外部出力アイコンリストの更新を行いたい時など任意のタイミングでTrueに戻しセットできるようにしておいてください
            IsReplacedOwnerWindow = false;
        }

        /// <summary>
        /// 外部出力アイコンリストを取得しセットします。
        /// </summary>
        /// <returns>
        /// 外部出力アイコンがすでに保存されていてコレクションに追加できる場合はtrue、そうでない場合はfalse
        /// </returns>
        internal bool SetOuterOutputIconList()
        {
            // 外部出力アイコンリストの取得結果
            bool existsOuterOutputIcon = false;

            // Returns true only when a non-empty list was loaded and appended; it also returns
            // true when an exception is caught, but false for a null or empty list.
            try
            {
                // ログ出力 ------------------
                CDtDefines.Logger.LogFunctionStart(
                       this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                        null,
                        null);
                // ---------------------------

                // 外部出力アイコンリストを取得
                IList<CDtOuterOutputIconData> outerOutputIconList = this.getOuterOutputIconList();

                // A null list covers three cases: no user data, a result that was not Success, or
                // DetailData that is not an icon list. An empty list is treated the same as null,
                // so nothing is appended and false is returned.
                if (outerOutputIconList != null && outerOutputIconList.Count > 0)
                {
                    // ビュー表示用共用 設定データ・コレクションへ
                    // プロパティ変更通知を行う。
                    this.OuterOutputIconDataCollection.AddRange(outerOutputIconList);

                    // Reached only after AddRange has completed, so the logged and returned true
                    // always means the collection actually grew.
                    existsOuterOutputIcon = true;
                }

                return existsOuterOutputIcon;
            }
            catch (Exception e)
            {
                // An exception makes the method return true while existsOuterOutputIcon is still
                // false, so the finally block logs false even though the caller receives true.
                CDtDefines.LogErrorException(e);
                // 取得できなくても想定なので、復帰可能とする
                return true;
            }
            finally
            {
                // ログ出力 ------------------
                CDtDefines.Logger.LogFunctionEnd(
                      this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                       "existsOuterOutputIcon={0}",
                       existsOuterOutputIcon);
                // ---------------------------
            }
        }

        /// <summary>
        /// 外部出力アイコンリストを取得します。
        /// (リスト表示のため遅延ロード可能性はあるが、戻り値としてはResultDataではなくIListを返します)
        /// </summary>
        /// <returns>正常に終わったらIList、失敗したらnull</returns>
        private IList<CDtOuterOutputIconData> getOuterOutputIconList()
        {
            // 外部出力アイコンリスト
            IList<CDtOuterOutputIconData> iconList = null;

            // Does not call getIconList when user data is absent, so in that case the completed
            // flag stays false and CanCreateOuterOutputIcon keeps returning false.
            try
            {
                // ログ出力 ------------------
                CDtDefines.Logger.LogFunctionStart(
                       this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
                // ---------------------------

                if (CDtOuterOutputIconManager.IsExistsUserData())
                {
                    // Returns the cached result after the first call, so calling this again never
                    // reloads the list from the manager.
                    CDtResultData resultData = this.getIconList();
                    // Only a Success result is used. The "as" cast yields null when DetailData
                    // holds some other type, and the caller treats that as "no icons".
                    if (resultData != null && resultData.Result == DtResultType.Success)
                    {
                        iconList = resultData.DetailData as IList<CDtOuterOutputIconData>;
                    }
                }
                // The finally block logs the count or a null marker, so a null return is visible
                // in the log either way.
                return iconList;
            }
            finally
            {
                // ログ出力 -------------------       
                CDtDefines.Logger.LogFunctionEnd(
                      this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                      "iconList.Count: {0}",
                      iconList != null ? iconList.Count.ToString(CultureInfo.InvariantCulture) : "(iconList is null.)");
                // ---------------------------
            }
        }
        /// <summary>外部出力アイコンリストを取得します。</summary>
        /// <returns>CDtResultData</returns>
        private CDtResultData getIconList()
        {
            // The method is shared by getOuterOutputIconList and ReadyCanCreateOuterOutputIcon;
            // the lock makes a concurrent second caller wait for the first load instead of
            // starting its own.
            try
            {
                // ログ出力 ------------------
                CDtDefines.Logger.LogLocalFunctionStart(
                       this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                       null,
                       null);
                // ---------------------------

                lock (m_GetIconListLockObject)
                {
                    // Only the first caller inside the lock loads the list. Later calls skip
                    // straight to returning the cached field, even if the first load left it null.
                    if (!m_isGetIconListCompleted)
                    {
                        // 外部出力アイコン登録数取得
                        if (CDtOuterOutputIconManager.GetOuterIconCount() > 0)
                        {
                            // This is the first point that can instantiate the manager via the
                            // lazy property. It happens only when the registered icon count is
                            // above zero.
                            m_GetIconListResultData = OuterOutputIconManager.GetIconList();
                        }
                        else  // 外部出力アイコンが存在しない場合
                        {
                            // 共通ダイログで使用するデータをセットするだけ行ってやります
                            CDtBrowserLibUtility.PrepareCommonDialog();
                        }

                        // The flag is set even when the count was zero or the result was a
                        // failure, so a failed or empty load is not retried. Nothing in this class
                        // sets it back to false.
                        m_isGetIconListCompleted = true;
                    }
                }

                // Read outside the lock. After the first completed load, the field is no longer
                // written anywhere in this class.
                return m_GetIconListResultData;
            }
            finally
            {
                // ログ出力 ------------------
                CDtDefines.Logger.LogLocalFunctionEnd(
                      this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                      "CDtResultData: {0}",
                      m_GetIconListResultData);
                // ---------------------------
            }
        }


        /// <summary> 外部出力アイコンの作成準備として外部出力アイコンリストを取得するメソッド </summary>
        internal void ReadyCanCreateOuterOutputIcon()
        {
            // Performance markers bracket the whole preload so its duration can be measured on its
            // own.
            CDtDefines.Logger.LogPerformanceStart("ReadyCanCreateOuterOutputIcon");

            // Unlike getOuterOutputIconList, this calls getIconList without checking user data
            // first, so the completed flag is set here even when no user data exists.
            getIconList();

            // The returned result is discarded; the call is made only to fill the cache and set
            // the completed flag before later calls.
            CDtDefines.Logger.LogPerformanceEnd("ReadyCanCreateOuterOutputIcon");
        }


        /// <summary>
        /// 外部出力アイコン（フォルダー移動 / 印刷設定 / PDF設定）を作成します。
        /// </summary>
        /// <param name="outputIconType">外部出力アイコンタイプ</param>
        /// <returns>作成したボタン、失敗なら Null</returns>
        internal CDtOuterOutputIconData CreateOuterOutputIcon(DtOutputIconType outputIconType)
        {
            // メッセージ等の引数として使用
            CDtOuterOutputIconData newButtonData = null;
            // Stays None when the manager returns null result data, so the finally block logs None
            // for that case.
            DtResultType resultCode = DtResultType.None;

            try
            {
                // ログ出力 ------------------
                CDtDefines.Logger.LogFunctionStart(
                      this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
                // ---------------------------

                // 新しいアイコンのデータを作成する
                CDtResultData resultData = OuterOutputIconManager.AddIcon(getFunctionName(outputIconType));

                // A null result from AddIcon leaves both the return value and the result code at
                // their defaults, and no message is shown.
                if (resultData != null)
                {
                    resultCode = (DtResultType)resultData.Result;

                    // Results other than Success and Error return null silently. A Success whose
                    // DetailData is not icon data also returns null.
                    if (resultCode == DtResultType.Success)
                    {
                        newButtonData = resultData.DetailData as CDtOuterOutputIconData;
                    }
                    else if (resultCode == DtResultType.Error)
                    {
                        // 例外・エラー表示
                        CDtMessageBox.ShowMessageBox(resultData);
                    }
                }

                // The new icon is only returned, not added to OuterOutputIconDataCollection here,
                // so the caller decides whether and when to add it.
                return newButtonData;
            }
            finally
            {
                // ログ出力 ------------------
                CDtDefines.Logger.LogFunctionEnd(
                      this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                      "newButtonData: {0}, result: {1}",
                      newButtonData != null ? newButtonData.ToString() : "(newButtonData is null.)",
                      resultCode);
                // ---------------------------
            }
        }
        /// <summary>
        ///外部出力アイコン（フォルダー移動 / 印刷設定 / PDF設定）の作成可能かどうかを返します
        /// </summary>
        /// <returns>
        /// 外部出力フイコンのアイコンリストの取得が終わっており、
        /// ユーザーデータが存在していれば作成可能でtrueを 
        /// そうでない場合はfalseを返す
        /// </returns>
        public bool CanCreateOuterOutputIcon()
        {
            // Example: if the list was loaded (completed flag true) but the user-data check now
            // fails, the method returns false. If user data exists but no load has run yet, it
            // also returns false.
            bool exists = false;
            // Re-checked on every call rather than cached, so a user-data folder that disappears
            // after loading makes this return false again.
            bool IsExistUserDataFolder = CDtOuterOutputIconManager.IsExistsUserData();

            // Both conditions are required. The completed flag is the one that depends on call
            // order, since only getIconList sets it.
            if (this.m_isGetIconListCompleted && IsExistUserDataFolder)
            {
                exists = true;
            }

            return exists;
        }
        /// <summary>
        /// 外部出力アイコン（フォルダー移動 / 印刷設定 / PDF設定）を編集します。
        /// </summary>
        /// <param name="i_buttonData">外部出力アイコンの設定データ</param>
        /// <returns>編集したボタン、失敗なら Null</returns>
        internal CDtOuterOutputIconData EditOuterOutputIcon(CDtOuterOutputIconData i_buttonData)
        {
            // メッセージ等の引数として使用
            CDtOuterOutputIconData newButtonData = null;
            // Follows the same result handling as CreateOuterOutputIcon: None is logged when the
            // manager returns null.
            DtResultType resultCode = DtResultType.None;

            try
            {
                // ログ出力 ------------------
                CDtDefines.Logger.LogFunctionStart(
                      this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                      "i_buttonData: {0}",
                      i_buttonData != null ? i_buttonData.ToString() : "(i_buttonData is null.)");
                // ---------------------------

                // 新しいアイコンのデータを編集する
                CDtResultData resultData = OuterOutputIconManager.EditIcon(i_buttonData);

                // A null result from EditIcon returns null with no message.
                if (resultData != null)
                {
                    resultCode = (DtResultType)resultData.Result;

                    // The returned object comes from DetailData and is whatever the manager
                    // produced; the i_buttonData passed in is not returned as such.
                    if (resultCode == DtResultType.Success)
                    {
                        newButtonData = resultData.DetailData as CDtOuterOutputIconData;
                    }
                    else if (resultCode == DtResultType.Error)
                    {
                        // 例外・エラー表示
                        CDtMessageBox.ShowMessageBox(resultData);
                    }
                }

                return newButtonData;
            }
            finally
            {
                // ログ出力 ------------------
                CDtDefines.Logger.LogFunctionEnd(
                      this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                      "newButtonData: {0}, result: {1}",
                      newButtonData != null ? newButtonData.ToString() : "(newButtonData is null.)",
                      resultCode);
                // ---------------------------
            }
        }

        /// <summary>
        /// 外部出力アイコン（フォルダー移動/印刷設定）の色を編集します。
        /// </summary>
        /// <param name="i_buttonData">外部出力アイコンの設定データ</param>
        /// <returns>編集したボタン、失敗なら Null</returns>
        internal CDtOuterOutputIconData EditOuterOutputIconColor(CDtOuterOutputIconData i_buttonData)
        {
            // メッセージ等の引数として使用
            CDtOuterOutputIconData newButtonData = null;
            // Same pattern as EditOuterOutputIcon, but the request goes through EditIconColor on
            // the manager.
            DtResultType resultCode = DtResultType.None;

            try
            {
                // ログ出力 ------------------
                CDtDefines.Logger.LogFunctionStart(
                      this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                      "i_buttonData: {0}",
                      i_buttonData != null ? i_buttonData.ToString() : "(i_buttonData is null.)");
                // ---------------------------

                // 新しいアイコンの色を編集する
                CDtResultData resultData = OuterOutputIconManager.EditIconColor(i_buttonData);

                // A null result returns null and logs None.
                if (resultData != null)
                {
                    resultCode = (DtResultType)resultData.Result;

                    // Success with DetailData of another type still yields null here.
                    if (resultCode == DtResultType.Success)
                    {
                        newButtonData = resultData.DetailData as CDtOuterOutputIconData;
                    }
                    else if (resultCode == DtResultType.Error)
                    {
                        // 例外・エラー表示
                        CDtMessageBox.ShowMessageBox(resultData);
                    }
                }

                return newButtonData;
            }
            finally
            {
                // ログ出力 ------------------
                CDtDefines.Logger.LogFunctionEnd(
                      this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                      "newButtonData: {0}, result: {1}",
                      newButtonData != null ? newButtonData.ToString() : "(newButtonData is null.)",
                      resultCode);
                // ---------------------------
            }
        }

        /// <summary>
        /// 外部出力アイコン（フォルダー移動 / 印刷設定 / PDF設定）を削除します。
        /// </summary>
        /// <param name="i_buttonData">外部出力アイコンの設定データ</param>
        /// <returns>削除完了ならTrue、失敗したらFalse</returns>
        internal bool RemoveOuterOutputIcon(CDtOuterOutputIconData i_buttonData)
        {
            // メッセージ等の引数として使用
            bool isRemoveSuccess = false;
            // Defaults to failure, so a null result or any non-Success code reports false to the
            // caller.
            DtResultType resultCode = DtResultType.None;

            try
            {
                // ログ出力 ------------------
                CDtDefines.Logger.LogFunctionStart(
                      this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                      "i_buttonData: {0}",
                      i_buttonData != null ? i_buttonData.ToString() : "(i_buttonData is null.)");
                // ---------------------------

                // 外部出力アイコンを削除する
                CDtResultData resultData = OuterOutputIconManager.RemoveIcon(i_buttonData);

                if (resultData != null)
                {
                    resultCode = (DtResultType)resultData.Result;

                    // Only Success counts as removed. Removing the item from the observable
                    // collection is left to the caller.
                    if (resultCode == DtResultType.Success)
                    {
                        isRemoveSuccess = true;
                    }

                    // Checked separately from Success; since the two codes are distinct, at most
                    // one of the branches runs.
                    if (resultCode == DtResultType.Error)
                    {
                        // 例外・エラー表示
                        CDtMessageBox.ShowMessageBox(resultData);
                    }
                }

                return isRemoveSuccess;
            }
            finally
            {
                // ログ出力 ------------------
                CDtDefines.Logger.LogFunctionEnd(
                      this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                      "isRemoveSuccess: {0}, result: {1}",
                      isRemoveSuccess,
                      resultCode);
                // ---------------------------
            }
        }
        /// <summary>
        /// 外部出力アイコン（フォルダー・実行ファイル移動 / 印刷 / PDF作成）実行
        /// </summary>
        /// <param name="i_outerFileData">外部出力を行う外部ファイルデータ</param>
        /// <param name="i_actionType">実行タイプ</param>
        /// <param name="i_buttonData">外部出力アイコンボタン情報</param>
        /// <param name="releaseDocumentModelDelegate">_documentModelを解放するメソッドへのデリゲート</param>
        /// <param name="getOwnerWindow">オーナーウィンドウの取得関数への参照</param>
        /// <returns>返答要素</returns>
        internal DtResultType ActionFolderExecute(CDtOuterFileData i_outerFileData,
                                                DtActionType i_actionType,
                                                CDtOuterOutputIconData i_buttonData,
                                                ReleaseDocumentModelDelegate releaseDocumentModelDelegate,
                                                Func<Window> getOwnerWindow)
        {
            
            // Remains None if Execute throws, and that None is what the finally block logs.
            DtResultType resultCode = DtResultType.None;

            try
            {
                // ログ出力 ------------------
                CDtDefines.Logger.LogFunctionStart(
                      this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                      "i_buttonData: {0}",
                      i_buttonData != null ? i_buttonData.ToString() : "(i_buttonData is null.)");
                // ---------------------------

                // 外部出力アイコンを、クリックに応じて実行させる
                CDtResultData executeResultData = OuterOutputIconManager.Execute(i_outerFileData, i_actionType, i_buttonData, releaseDocumentModelDelegate);

                // Error display goes through postExecute, which prefers the window supplied by
                // getOwnerWindow over the default.
                resultCode = postExecute(executeResultData, getOwnerWindow);

                return resultCode;
            }
            finally
            {
                // ログ出力 ------------------
                CDtDefines.Logger.LogFunctionEnd(
                      this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                      "result: {0}",
                      resultCode);
                // ---------------------------
            }
        }
        /// <summary>
        /// 外部出力アイコン （プロパティ編集 / iW起動）を実行
        /// </summary>
        /// <param name="i_libraryFileData">外部出力を行う外部ファイルデータ</param>
        /// <param name="i_buttonData">外部出力アイコンボタン情報</param>
        /// <param name="i_actionType">実行タイプ</param>
        /// <param name="releaseDocumentModelDelegate">_documentModelを解放するデリゲートへの参照</param>
        /// <param name="getOwnerWindow">オーナーウィンドウの取得関数への参照</param>
        internal void EditPropertyExecute(CDtLibraryFileData i_libraryFileData,
                                          CDtOuterOutputIconData i_buttonData,
                                          DtActionType i_actionType,
                                          ReleaseDocumentModelDelegate releaseDocumentModelDelegate,
                                          Func<Window> getOwnerWindow)
        {
            // The method returns nothing, so the result is kept only so the finally block can log
            // it.
            DtResultType result = DtResultType.None;
            try
            {
                // ログ出力 ------------------
                CDtDefines.Logger.LogFunctionStart(
                      this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                      "i_buttonData: {0}",
                      i_buttonData != null ? i_buttonData.ToString() : "(i_buttonData is null.)");
                // ---------------------------

                // 外部出力アイコンを、クリックに応じて実行させる
                CDtResultData executeResultData = OuterOutputIconManager.Execute(i_libraryFileData, i_buttonData, i_actionType, releaseDocumentModelDelegate);
                // Any error message box is shown by postExecute; callers get no result code back
                // from this method.
                result = postExecute(executeResultData, getOwnerWindow);
            }
            finally
            {
                // ログ出力 ------------------
                CDtDefines.Logger.LogFunctionEnd(
                      this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                      "result: {0}",
                      result);
                // ---------------------------
            }
        }
        /// <summary>外部出力処理（フォルダー移動 / 印刷設定 / PDF設定）の後操作</summary>
        /// <param name="executeResultData">外部出力処理の実行結果</param>
        /// <param name="getOwnerWindow">オーナーウィンドウの取得関数への参照</param>
        private static DtResultType postExecute(CDtResultData executeResultData, Func<Window> getOwnerWindow)
        {
            // Returned as None when the execute result is null, so a missing result is not treated
            // as an error.
            DtResultType resultCode = DtResultType.None;

            if (executeResultData != null)
            {
                // Example: if Result is Error, a message box is shown and Error is returned; if
                // Result is Success, no UI appears and Success is returned.
                resultCode = (DtResultType)executeResultData.Result;

                if (resultCode == DtResultType.Error)
                {
                    Window ownerWindow = null;
                    // getOwnerWindow is optional. A null delegate, or a delegate that returns
                    // null, falls back to the message box overload without an owner.
                    if (getOwnerWindow != null)
                    {
                        ownerWindow = getOwnerWindow();
                    }
                    if (ownerWindow == null)
                    {
                        // Used when no owner is available.
                        CDtMessageBox.ShowMessageBox(executeResultData);
                    }
                    else
                    {
                        // Parents the message box to the supplied window so it shows over that
                        // window rather than the default.
                        CDtMessageBox.ShowMessageBox(ownerWindow, executeResultData);
                    }
                }
            }

            return resultCode;
        }


        /// <summary> オーナーウィンドウを差し替えたかどうかを取得します。 </summary>
        internal bool IsReplacedOwnerWindow { get; private set; }

        /// <summary> 外部出力アイコンのオーナーウィンドウを差し替えます。 </summary>
        /// <param name="owner">オーナーウィンドウ</param>
        internal void ReplaceOwnerWindow(Window owner)
        {
            // If the manager does not exist yet, this line creates it with the constructor's owner
            // first and then replaces that owner.
            this.OuterOutputIconManager.ReplaceOwnerWindow(owner);
            // Set after the replacement call, so an exception inside ReplaceOwnerWindow leaves the
            // flag unchanged.
            IsReplacedOwnerWindow = true;   // 任意のタイミングで外部出力アイコンリストを再度展開する場合はここをFalseにする
        }
        /// <summary>
        /// 外部出力（フォルダー移動 / 印刷設定 / PDF設定）処理の事前操作を行う
        /// </summary>
        /// <param name="i_buttonData">外部出力アイコン情報</param>
        /// <param name="i_outerFileData">出力ファイルデータ</param>
        /// <returns>結果データ</returns>
        internal CDtResultData PreExecute(CDtOuterOutputIconData i_buttonData, CDtOuterFileData i_outerFileData)
        {
            // The result is logged in the finally block, and it remains null there if PreExecute
            // throws.
            CDtResultData resultData = null;

            try
            {
                // ログ出力 ------------------
                CDtDefines.Logger.LogFunctionStart(
                      this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                      "i_buttonData: {0}",
                      i_buttonData != null ? i_buttonData.ToString() : "(i_buttonData is null.)");
                // ---------------------------

                resultData = OuterOutputIconManager.PreExecute(i_buttonData, i_outerFileData);

                // The result is passed back unchanged, with no checks and no message box, unlike
                // the create, edit and execute methods.
                return resultData;
            }
            finally
            {
                // ログ出力 ------------------
                CDtDefines.Logger.LogFunctionEnd(
                      this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                      " result: {0}",
                      resultData);
                // ---------------------------
            }
        }
        /// <summary>
        /// iW外部出力ボタン（プロパティ編集/iW起動）の実行に必要な、外部ファイルデータか判定する。
        /// </summary>
        /// <param name="i_libraryFileData">Object</param>
        /// <returns>判定値（ true：そのまま実行可能 / false：編集操作が必要 ）</returns>
        internal static bool IsExecutableLibraryFileData(CDtLibraryFileData i_libraryFileData)
        {
            bool isExecutable = false;
            // Example: with Locations holding one non-empty path and RootLocation non-empty, the
            // method returns true. A null object, a null or empty Locations, an empty first entry,
            // or an empty RootLocation each give false. Only the first location is examined.
            if (i_libraryFileData != null &&
                i_libraryFileData.Locations != null && 
                i_libraryFileData.Locations.Count > 0 && 
                !string.IsNullOrEmpty(i_libraryFileData.Locations[0]) &&
                !string.IsNullOrEmpty(i_libraryFileData.RootLocation))
            {
                isExecutable = true;
            }
            return isExecutable;
        }

        /// <summary>
        /// CollectionChangedのイベントハンドラです。
        /// </summary>
        /// <param name="sender">イベント送信者</param>
        /// <param name="e">イベント引数</param>
        /// <param name="i_ribbonViewModel">リボンのViewModel(nullの場合リボンパレットの一部は更新されません)</param>
        internal void OuterOutputIconDataCollectionChangedCore(
            object sender,
            NotifyCollectionChangedEventArgs e,
            CDtRibbonViewModel i_ribbonViewModel)
        {
            // Only Add, Remove and Reset are handled; any other action, such as Replace or Move,
            // leaves bindings and handlers untouched.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // Items that are not icon data are skipped here, but the Cast in the ribbon step
                // below throws InvalidCastException for them.
                foreach (object newItem in e.NewItems)
                {
                    CDtOuterOutputIconData model = newItem as CDtOuterOutputIconData;
                    if (model != null)
                    {
                        // The gesture collection holds at most the single shortcut key.
                        InputGestureCollection gestrues = new InputGestureCollection();
                        if (model.ShortcutKey != null)
                        {
                            gestrues.Add(model.ShortcutKey);
                        }
                        // Every added icon shares the same command; the icon itself reaches the
                        // command handler as the CommandParameter of its key binding.
                        model.Command = CDtEditorCommands.OuterOutputIconCmd;
                        
                        // 編集の制限用監視対象を追加
                        model.ContextResourceList.Add("_EDIT_MOVES_FOLDER");
                        // Both context resource names are appended on each Add, so an item that is
                        // added again gets them appended a second time.
                        model.ContextResourceList.Add("_EDIT_MOVES_FOLDER_BUTTON_COLOR");

                        // Computed once here; later it is recomputed only when SettingText
                        // changes, through buttonDataPropertyChanged.
                        model.Description = getDescription(model);

                        if (model.ShortcutKey != null)
                        {
                            // Binding the shared command with the icon as parameter lets one
                            // command serve every icon's shortcut.
                            KeyBinding keyBindings = new KeyBinding(CDtEditorCommands.OuterOutputIconCmd, model.ShortcutKey);
                            keyBindings.CommandParameter = model;
                            Window window = CDtUIUtility.GetCurrentThreadWindow();
                            // The binding goes on whichever window belongs to the current thread
                            // at this moment, which may differ from the owner captured in the
                            // constructor.
                            window.InputBindings.Add(keyBindings);

                            // 後で取り出せるように保持しておく
                            m_outerOutputIconKeyBindingDictionary.Add(model.Id, keyBindings);
                        }

                        // This subscription is what keeps the key binding and the description in
                        // sync with later edits. It is removed again in the Remove and Reset
                        // branches.
                        model.PropertyChanged += buttonDataPropertyChanged;
                    }
                }

                // 起動後にアイコンを追加した場合
                if (i_ribbonViewModel != null)
                {
                    // リボンコントロールViewModelにリボンコントロールを追加する。
                    IList<CDtOuterOutputIconData> addList = e.NewItems.Cast<CDtOuterOutputIconData>().ToList();
                    // Only done when a ribbon view model is supplied; without one, the key
                    // bindings and handlers above are still set up but the ribbon is not updated.
                    addOuterOutputIconButtonData(addList, i_ribbonViewModel);
                }
            }
            // 削除物を出力アイコンから削除
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                IList<string> removeIds = new List<string>();

                foreach (object removeItem in e.OldItems)
                {
                    CDtOuterOutputIconData vm = removeItem as CDtOuterOutputIconData;
                    if (vm != null)
                    {
                        // リボンビューモデルのデータを削除する
                        if (i_ribbonViewModel != null)
                        {
                            // Removes the ribbon control first; removeOuterOutputIconButtonData
                            // below then clears the available-control entry and the application
                            // menu item.
                            i_ribbonViewModel.DeleteRibbonControl(vm.Id);
                        }

                        // Unsubscribing stops a removed icon from changing key bindings if its
                        // properties are edited afterwards.
                        vm.PropertyChanged -= buttonDataPropertyChanged;

                        // 起動後にアイコンを削除した場合
                        if (i_ribbonViewModel != null)
                        {
                            // リボンコントロールViewModelにリボンコントロールを削除する。
                            removeIds.Add(vm.Id);
                            // This runs only under the same non-null ribbon check, so the
                            // ArgumentNullException in the helper cannot fire from here.
                            removeOuterOutputIconButtonData(vm, i_ribbonViewModel);
                        }

                        // 扱われていたKeyBindingを削除する
                        if (m_outerOutputIconKeyBindingDictionary.ContainsKey(vm.Id))
                        {
                            // The binding is removed from the current thread's window, which is
                            // assumed to be the same window it was added to.
                            KeyBinding keyBindings = m_outerOutputIconKeyBindingDictionary[vm.Id];
                            Window window = CDtUIUtility.GetCurrentThreadWindow();
                            window.InputBindings.Remove(keyBindings);
                            // Removing the entry keeps the dictionary matching the window, so the
                            // same Id can be added again without a duplicate-key exception.
                            m_outerOutputIconKeyBindingDictionary.Remove(vm.Id);
                        }
                    }
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // On Reset, only the items still held by the sender collection get their handlers
                // and key bindings removed.
                CDtObservableCollectionEx<CDtOuterOutputIconData> stalker = sender as CDtObservableCollectionEx<CDtOuterOutputIconData>;
                if (stalker != null)
                {
                    // Key bindings are removed from the window here, while the dictionary entries
                    // are cleared all at once after the loop.
                    foreach (CDtOuterOutputIconData data in stalker)
                    {
                        data.PropertyChanged -= buttonDataPropertyChanged;

                        if (m_outerOutputIconKeyBindingDictionary.ContainsKey(data.Id))
                        {
                            KeyBinding keyBindings = m_outerOutputIconKeyBindingDictionary[data.Id];
                            Window window = CDtUIUtility.GetCurrentThreadWindow();
                            window.InputBindings.Remove(keyBindings);
                        }
                    }
                }

                // Cleared even when the sender is not the expected collection type, so every
                // tracked binding is forgotten at that point.
                m_outerOutputIconKeyBindingDictionary.Clear();
            }
        }

        /// <summary>
        /// Changedのイベントハンドラです。
        /// </summary>
        /// <param name="sender">イベント送信者</param>
        /// <param name="e">イベント引数</param>
        private void buttonDataPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Events from senders of other types are ignored.
            CDtOuterOutputIconData data = sender as CDtOuterOutputIconData;
            if (data == null)
            {
                return;
            }

            // Because the existing binding is removed and a new one created, a shortcut change
            // never leaves two bindings for one icon.
            if (e.PropertyName == PROPERTYNAME_SHORTCUT_KEY_TEXT)
            {
                Window window = CDtUIUtility.GetCurrentThreadWindow();
                KeyBinding keyBindings;
                // 扱われていたKeyBindingを削除する
                if (m_outerOutputIconKeyBindingDictionary.ContainsKey(data.Id))
                {
                    keyBindings = m_outerOutputIconKeyBindingDictionary[data.Id];
                    window.InputBindings.Remove(keyBindings);
                    m_outerOutputIconKeyBindingDictionary.Remove(data.Id);
                }

                // Clearing the shortcut ends here, with the old binding already removed and no new
                // one added.
                if (data.ShortcutKey == null)
                {
                    return;
                }
                // Built the same way as in the Add branch: shared command, with the icon as
                // parameter.
                keyBindings = new KeyBinding(CDtEditorCommands.OuterOutputIconCmd, data.ShortcutKey);
                keyBindings.CommandParameter = data;
                window.InputBindings.Add(keyBindings);
                // Safe from duplicate keys because any earlier entry for this Id was removed
                // above.
                m_outerOutputIconKeyBindingDictionary.Add(data.Id, keyBindings);
            }
            else if (e.PropertyName == PROPERTYNAME_SETTING_TEXT)
            {
                // Only SettingText triggers a description refresh; for example, a FolderPath
                // change does not update the description.
                data.Description = getDescription(data);
            }
        }

        /// <summary> 共通動的ボタンデータを編集するメソッド </summary>
        /// <param name="io_availableRibbonControlDataDictionary"></param>
        internal void SetDynamicButtonData(Dictionary<string, CDtRibbonControlData> io_availableRibbonControlDataDictionary)
        {
            // Reads the backing field, so it does nothing until the collection has been created,
            // instead of creating an empty one.
            try
            {
                // ログ出力 -------------     
                CDtDefines.Logger.LogFunctionStart(
                      this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
                // ----------------------
                if (this._OuterOutputIconDataCollection != null)
                {
                    // A replacement dictionary is created here when the argument is null.
                    if(io_availableRibbonControlDataDictionary == null)
                    {
                        io_availableRibbonControlDataDictionary = new Dictionary<string, CDtRibbonControlData>();
                    }
                    
                    // Each icon's entry replaces any existing entry with the same Id in the
                    // dictionary.
                    foreach (CDtOuterOutputIconData buttonData in this._OuterOutputIconDataCollection)
                    {
                        addOuterOutputIconButtonControlData(buttonData, io_availableRibbonControlDataDictionary);
                    }
                }
            }
            finally
            {
                // ログ出力 -------------      
                CDtDefines.Logger.LogFunctionEnd(
                      this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name
                      );
                // ----------------------
            }
        }

        /// <summary> 共通動的ボタンデータで追加編集させないものをIDを使って編集するメソッド </summary>
        /// <param name="io_NotAddableIDList"></param>
        internal void SetNotAddableDynamicButtonDataID(IList<string> io_NotAddableIDList)
        {
            // Uses the property, so calling this before any icons exist creates an empty
            // collection and adds nothing.
            foreach (CDtOuterOutputIconData buttonData in this.OuterOutputIconDataCollection)
            {
                // Example: if the list already holds Id "A" and the icons are "A" and "B", only
                // "B" is appended. A null list throws when Contains is called.
                if (!io_NotAddableIDList.Contains(buttonData.Id))
                {
                    io_NotAddableIDList.Add(buttonData.Id);
                }
            }
        }

        /// <summary> ユーザー外部ボタンのボタン情報を追加するメソッド </summary>
        /// <param name="i_controlDataList"> ボタン情報リスト </param>
        /// <param name="i_ribbonViewModel"> 親ViewModel </param>
        private static void addOuterOutputIconButtonData(IList<CDtOuterOutputIconData> i_controlDataList, CDtRibbonViewModel i_ribbonViewModel)
        {
            // 引数null、ボタン情報０はreturn
            if (i_controlDataList == null || i_controlDataList.Count <= 0)
            {
                // A null or empty list is checked before the view model, so it returns without
                // throwing even when the view model is null.
                return;
            }

            //リボンViewModelがnullはお知らせしてreturn
            if (i_ribbonViewModel == null)
            {
                // A null view model with a non-empty list throws instead of silently skipping the
                // ribbon update.
                throw new ArgumentNullException("i_ribbonViewModel");
            }


            // For each icon, the available-control entry is added first, then a menu item is added
            // if the application menu view model exists.
            foreach (CDtOuterOutputIconData buttonData in i_controlDataList)
            {
                // リボンコントロールリストにデータを追加
                addOuterOutputIconButtonControlData(buttonData, i_ribbonViewModel.AvailableRibbonControlDataDictionary);

                // アプリケーションメニューにボタン情報を追加
                // ボタンを実態化してメニューに配置する
                CDtRibbonApplicationMenuViewModel appMenu = i_ribbonViewModel.GetRibbonApplicationMenuViewModel();
                // A missing application menu is skipped rather than treated as an error; the
                // available-control entry is still added.
                if (appMenu != null)
                {
                    appMenu.AddOuterOutputIconApplicationMenuItemData(buttonData);
                }
            }
        }

        /// <summary> ユーザー外部ボタンのボタン情報を削除するメソッド </summary>
        /// <param name="i_buttonData"> ボタン情報</param>
        /// <param name="i_ribbonViewModel"> 親ViewModel </param>
        private static void removeOuterOutputIconButtonData(CDtOuterOutputIconData i_buttonData, CDtRibbonViewModel i_ribbonViewModel)
        {
            //リボンViewModelがnullはお知らせしてreturn
            if (i_ribbonViewModel == null)
            {
                // Unlike the add helper, this throws before the icon is checked, so a null view
                // model always throws.
                throw new ArgumentNullException("i_ribbonViewModel");
            }

            // A null icon removes nothing.
            if (i_buttonData != null)
            {
                // Only the available-control entry is removed here; the caller has already deleted
                // the ribbon control itself.
                removeAvailableRibbonControlData(i_buttonData, i_ribbonViewModel.AvailableRibbonControlDataDictionary);

                // アプリケーションメニューからボタン情報を削除
                CDtRibbonApplicationMenuViewModel appMenu = i_ribbonViewModel.GetRibbonApplicationMenuViewModel();
                // The menu item is removed only if the application menu view model exists.
                if (appMenu != null)
                {
                    appMenu.RemoveOuterOutputIconApplicationMenuItemData(i_buttonData);
                }
            }
        }

        /// <summary>
        /// リボンコントロールリストにデータを追加
        /// </summary>
        /// <param name="i_buttonData"></param>
        /// <param name="io_availableRibbonControlDataDictionary"></param>
        private static void addOuterOutputIconButtonControlData(CDtOuterOutputIconData i_buttonData, Dictionary<string, CDtRibbonControlData> io_availableRibbonControlDataDictionary)
        {
            // Either argument being null makes this a silent no-op.
            if (i_buttonData == null || io_availableRibbonControlDataDictionary == null)
            {
                return;
            }

            // The old entry is removed first so that the Add below cannot throw on a duplicate Id.
            if (io_availableRibbonControlDataDictionary.ContainsKey(i_buttonData.Id))
            {
                io_availableRibbonControlDataDictionary.Remove(i_buttonData.Id);
            }

            // SingleOrDefault throws InvalidOperationException if more than one registered control
            // has this Id. An existing control data object is reused in preference to a new one.
            CDtRibbonControlData control = CDtToolRibbonTabViewModel.RibbonControlDataList
                                                             .SingleOrDefault(x => x.ID.Equals(i_buttonData.Id));

            // With no registered control, a new one is built from the icon, allowing both
            // customize and quick-access-toolbar use.
            if (control == null)
            {
                control = new CDtRibbonControlData(i_buttonData, DtControlType.Control, DtCustomizeType.CustomizeAndQAT);
            }

            // The key is the control's ID. When the control was found by matching the icon's Id,
            // the key equals that Id.
            io_availableRibbonControlDataDictionary.Add(control.ID, control);

        }
        /// <summary>
        /// リボンコントロールリストからボタンデータを削除
        /// </summary>
        /// <param name="i_buttonData"></param>
        /// <param name="io_availableRibbonControlDataDictionary"></param>
        private static void removeAvailableRibbonControlData(CDtOuterOutputIconData i_buttonData, Dictionary<string, CDtRibbonControlData> io_availableRibbonControlDataDictionary)
        {
            // Null arguments are ignored, matching the add helper.
            if (i_buttonData == null || io_availableRibbonControlDataDictionary == null)
            {
                return;
            }

            // Removing an Id that is not present is a no-op.
            if (io_availableRibbonControlDataDictionary.ContainsKey(i_buttonData.Id))
            {
                io_availableRibbonControlDataDictionary.Remove(i_buttonData.Id);
            }
        }

        /// <summary>
        /// 外部出力アイコンタイプを取得します
        /// </summary>
        /// <param name="buttonData">外部出力アイコンボタン</param>
        /// <returns>外部出力アイコンタイプ</returns>
        internal static DtOutputIconType GetOutputIconType(CDtOuterOutputIconData buttonData)
        {
            // Returned for a null icon or an unrecognised function name.
            DtOutputIconType outputIconType = DtOutputIconType.None;
            if (buttonData != null)
            {
                // The match is exact and case-sensitive against the two literal names that
                // getFunctionName produces.
                switch (buttonData.FunctionName)
                {
                    case "ActionFolder": outputIconType = DtOutputIconType.ActionFolder; break;
                    case "EditProperty": outputIconType = DtOutputIconType.EditProperty; break;
                    // Unknown names are logged as errors but not thrown, so callers get None.
                    default: CDtDefines.Logger.LogError("No OutputIconType"); break;
                }
            }
            return outputIconType;
        }

        /// <summary> functionNameを外部出力ボタンタイプから取得します </summary>
        /// <param name="type">ボタンタイプ</param>
        /// <returns>functionNameを</returns>
        private static string getFunctionName(DtOutputIconType type)
        {
            // Stays empty for None or any other unlisted type, and that empty value is passed on
            // to AddIcon as is.
            string functionName = "";
            // This is the reverse of the mapping in GetOutputIconType; the two must be changed
            // together.
            switch (type)
            {
                case DtOutputIconType.ActionFolder:
                    functionName = "ActionFolder";
                    break;
                case DtOutputIconType.EditProperty:
                    functionName = "EditProperty";
                    break;
                // The error is logged and the method continues; it does not throw.
                default: CDtDefines.Logger.LogError("No functionName"); break;
            }
            return functionName;
        }

        /// <summary>
        /// ツールチップを実態化します
        /// </summary>
        /// <param name="buttonData">説明の根源</param>
        /// <returns>実態化した説明</returns>
        private static string getDescription(CDtOuterOutputIconData buttonData)
        {
            // Stays empty for an unknown type, and is returned empty if anything throws.
            string description = "";
            try
            {
                //外部出力アイコン種別setting
                DtOutputIconType outputIconType = GetOutputIconType(buttonData);
                // A null icon maps to None and ends up in the default branch, so no dereference
                // happens there.
                switch (outputIconType)
                {
                    case DtOutputIconType.ActionFolder:
                        // TryFindResource returns null for a missing key instead of throwing.
                        description = Application.Current.TryFindResource("GL_ITE_2000_7039") as string;

                        CDtOuterActionFolderIconData actionData = buttonData as CDtOuterActionFolderIconData;
                        // When the action type is File, a different format resource replaces the
                        // first one.
                        if (actionData != null && actionData.ActionType == DtActionType.File)
                        {
                            description = Application.Current.TryFindResource("GL_ITE_2000_7088") as string;
                        }
                        // SettingText is substituted into the format items of the chosen resource
                        // text. If the resource was missing, string.Format receives a null format
                        // and throws, and the catch block returns an empty description.
                        description = string.Format(CultureInfo.CurrentCulture, description, buttonData.SettingText);
                        break;
                    case DtOutputIconType.EditProperty:
                        // Edit-property icons use SettingText directly as the description, with no
                        // resource text.
                        description = buttonData.SettingText;
                        break;
                    // Unknown types log an error and return an empty description rather than
                    // throwing.
                    default: CDtDefines.Logger.LogError("Unknown outeroutputIconType."); break;
                }
                return description;
            }
            catch (Exception e)
            {
                // Any exception is logged and an empty description is returned, so a bad resource
                // never stops an icon from being added.
                CDtDefines.LogErrorException(e);
                return "";
            }
        }
        #region " --- IDisposable メンバー --- "
        /// <summary>
        /// 使用済みのリソースを破棄します。
        /// </summary>
        public void Dispose()
        {
            // Runs the managed cleanup once. GC.SuppressFinalize means the runtime will not call a
            // finalizer for this object.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// 使用済みのリソースを破棄します。
        /// </summary>
        /// <param name="i_disposing">マネージドリソースの破棄なら true、アンマネージドリソースの破棄なら false</param>
        protected virtual void Dispose(bool i_disposing)
        {
            // Called with false, this method does nothing at all.
            if (i_disposing)
            {
                // A second Dispose call returns here, so the manager is disposed at most once.
                if (this.m_disposed)
                {
                    return;
                }

                // Only the reference is dropped; the items, their PropertyChanged subscriptions
                // and their window key bindings are not touched here.
                if (this._OuterOutputIconDataCollection != null)
                {
                    this._OuterOutputIconDataCollection = null;
                }

                // The manager is disposed only if it was ever created, since the backing field is
                // checked instead of the lazy property.
                if (this._OuterOutputIconManager != null)
                {
                    this._OuterOutputIconManager.Dispose();
                    this._OuterOutputIconManager = null;
                }

                // Only the dictionary is cleared; bindings already added to a window are not
                // removed from that window. After this point the dictionary is null, so the
                // collection and property handlers must not run again.
                this.m_outerOutputIconKeyBindingDictionary.Clear();
                this.m_outerOutputIconKeyBindingDictionary = null;

                // Set last, so an exception earlier in the cleanup leaves the flag false and a
                // later call will try again.
                this.m_disposed = true;
            }
        }
        #endregion

        /// <summary>
        /// Adds the item count to the base text for log messages, reading the backing field so that
        /// logging never creates the collection.
        /// </summary>
        public override string ToString()
        {
            // Reports a count of 0 both before the collection is first created and after Dispose.
            return string.Format(
                       CultureInfo.CurrentCulture,
                       "{0}, OuterOutputIconButtonDataCollection.Count:{1}",
                        base.ToString(),
                        this._OuterOutputIconDataCollection != null ? this._OuterOutputIconDataCollection.Count : 0);
        }
    }
}
