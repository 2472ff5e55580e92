/*
 * Static helpers that run the binder editing mode's life cycle on a CDtBinderEditingModeData
 * instance. ModeChangedInitialize prepares the binder file, initializes the status view model and
 * picks the navigation tab. It then marks the initialize status, registers the print template list
 * between the start and end calls of the registration bracket, and signals that launch display has
 * finished. ModeChangedFinalize does the reverse: it stops pending work, copies zoom and panel
 * layout into the settings, discards view model data, resumes a suspended capability check and
 * resets the initialize status. CanImport combines several flags into the enabled state of the
 * insert file command. The Get…View methods create each WPF view once, keep it in the mode data
 * and bind it to its view model.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Selnevel.elroVo.Editor.Binder.Editor.View;
using Selnevel.elroVo.Editor.Binder.Editor.View.WorkPane;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel;
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;

namespace Selnevel.elroVo.Editor.Binder.Editor
{
    /// <summary>
    /// 編集モードのデータを操作するロジック担当クラスです。
    /// </summary>
    /// <remarks>※クラス名の代わりに「本クラス」を用いること。</remarks>
    internal static class CDtBinderEditingModeProcessor
    {
        #region 編集モードインスタンスのメソッド

        /// <summary>
        /// モード変更時初期化処理を行います。
        /// </summary>
        /// <param name='i_binderEditingModeData'>[I ] バインダーのモードデータ</param>
        /// <param name='i_navigationInfo'>[I ] ナビゲーション情報</param>
        public static void ModeChangedInitialize(CDtBinderEditingModeData i_binderEditingModeData, CDtNavigationInfo i_navigationInfo)
        {
            // バインダファイルを準備する
            bool changeSideEvent = i_binderEditingModeData.BinderStatusViewModel.GetFacadeAccessAgent().PrepareBinderFile();

            // Runs after PrepareBinderFile, whose result is kept to decide below whether the
            // ModeChanged flag is raised.
            i_binderEditingModeData.BinderStatusViewModel.Initialize();

            // Null means no tab has been recorded for this mode yet, so the default tab comes from
            // the settings. Otherwise the navigation info's own last selection is used.
            if (i_binderEditingModeData.LastSelectedNavigationTabInfo == null)
            {
                // Index 0 is taken as the document tree tab and index 1 as the original document
                // list tab, so NavigationTabList must hold at least two entries. For example, with
                // IsSelectedOriginalDocumentList true, entry 1 is stored.
                if (!i_binderEditingModeData.BinderStatusViewModel.SettingsManager.IsSelectedOriginalDocumentList)
                {
                    // 文書ツリービューが選択される場合
                    i_binderEditingModeData.LastSelectedNavigationTabInfo = i_navigationInfo.NavigationTabList[0];
                }
                else
                {
                    // 原本リストビューが選択される場合
                    i_binderEditingModeData.LastSelectedNavigationTabInfo = i_navigationInfo.NavigationTabList[1];
                }
            }
            else
            {
                // When a tab is already recorded, the value from the navigation info replaces it.
                // The stored value itself is not reused.
                i_binderEditingModeData.LastSelectedNavigationTabInfo = i_navigationInfo.LastSelectedNavigationTabInfo;
            }

            // OR-ing keeps the flags that are already set and adds the marker that this method has
            // been called.
            i_binderEditingModeData.BinderStatusViewModel.InitializeStatus |= DtBinderPluginInitializeStatus.CalledModeChangedInitialize;

            if (changeSideEvent == true)
            {
                // Raised only when PrepareBinderFile returned true. After this, the scope setting
                // is reset, the template list is registered between StartRegistrationProc and
                // EndRegistrationProc, and the launch-finished action runs last so the ribbon is
                // drawn only once everything above is ready.
                i_binderEditingModeData.BinderStatusViewModel.InitializeStatus |= DtBinderPluginInitializeStatus.ModeChanged;
            }

            //スコープ設定の初期化

            i_binderEditingModeData.BinderStatusViewModel.SaveManager.SetHasInfoOfOnlyIwbScope();

            //登録処理の開始
            i_binderEditingModeData.BinderStatusViewModel.ProcManager.StartRegistrationProc();
            //テンプレートリストを登録
            i_binderEditingModeData.BinderViewModelComponent.PrintTemplate.RegisterManageProc();
            //登録処理の終了
            i_binderEditingModeData.BinderStatusViewModel.ProcManager.EndRegistrationProc();

            // バインダの起動完了を通知し、Ribbon部の描画を開始させる
            i_binderEditingModeData.BinderStatusViewModel.CallAfterLaunchDisplayFinishedAction();

        }

        /// <summary>
        /// モード変更時終了処理を行います。
        /// </summary>
        /// <param name='i_binderEditingModeData'>[I ] バインダーのモードデータ</param>
        /// <param name='i_navigationInfo'>[I ] ナビゲーション情報</param>
        /// <param name='i_propertyPaneInfo'>[I ] プロパティーペイン情報</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public static void ModeChangedFinalize(CDtBinderEditingModeData i_binderEditingModeData, CDtNavigationInfo i_navigationInfo, CDtPropertyPaneInfo i_propertyPaneInfo)
        {
            //文書ツリーのドキュメント名を修正して置く
            if (i_binderEditingModeData.DocumentTreeViewModel != null)
            {
                // The DocumentTreeViewModel getter creates the view model on first access. The
                // chapter name is fixed before the move manager is reset and before the tree data
                // is discarded further down.
                i_binderEditingModeData.DocumentTreeViewModel.FixEditChapterName();
                // Clears document tree move state so that nothing is carried into the next time
                // the mode is entered.
                i_binderEditingModeData.BinderStatusViewModel.DocumentTreeMoveManageProc.Reset();
            }

            //ビューモデルの非同期変換処理を中止する
            if (i_binderEditingModeData.BinderViewModelComponent != null)
            {
                // Asynchronous conversion is aborted before Suspend and before the component's
                // data is discarded below.
                i_binderEditingModeData.BinderViewModelComponent.AbortProcessing();
            }

            // Zoom and ZoomMode are read from the status view model right after this call and
            // stored in the mode data. ModeChangedInitialize does not read them back.
            i_binderEditingModeData.BinderStatusViewModel.Suspend();

            // Copies the live zoom into the mode data, replacing the constructor defaults.
            i_binderEditingModeData.Zoom = i_binderEditingModeData.BinderStatusViewModel.Zoom;
            i_binderEditingModeData.ZoomMode = i_binderEditingModeData.BinderStatusViewModel.ZoomMode;

            // Converts the boolean visibility flags to WPF Visibility. Hidden panels are stored as
            // Collapsed, not Hidden.
            i_binderEditingModeData.BinderStatusViewModel.SettingsManager.PageListPanelVisiblity = i_navigationInfo.IsNavigationVisible ? Visibility.Visible : Visibility.Collapsed;
            i_binderEditingModeData.BinderStatusViewModel.SettingsManager.PageListPanelWidth = i_navigationInfo.NavigationPaneWidth.Value;
            i_binderEditingModeData.BinderStatusViewModel.SettingsManager.PrintSettingsPanelVisiblity = i_propertyPaneInfo.IsPropertyPaneVisible ? Visibility.Visible : Visibility.Collapsed;

            // 文書ツリービューの廃棄処理
            if (i_binderEditingModeData.DocumentTreeViewModel != null)
            {
                // Data is discarded for the document tree, the work pane, the component and the
                // status bar, in that order. The view model objects themselves stay cached in the
                // mode data.
                i_binderEditingModeData.DocumentTreeViewModel.DisposeOfData();
            }

            // 作業ペインビューの廃棄処理
            if (i_binderEditingModeData.WorkPaneViewModel != null)
            {
                i_binderEditingModeData.WorkPaneViewModel.DisposeOfData();
            }

            //各データクラスの廃棄処理
            if (i_binderEditingModeData.BinderViewModelComponent != null)
            {
                // Runs after the tree and work pane have released their data, since both were
                // built with this component.
                i_binderEditingModeData.BinderViewModelComponent.DisposeOfData();
            }
            if (i_binderEditingModeData.StatusbarViewModel != null)
            {
                i_binderEditingModeData.StatusbarViewModel.DisposeOfData();
            }

            // The check is resumed with the unique ID saved when it was suspended, and the flag is
            // then cleared, so each suspension is resumed at most once.
            if (i_binderEditingModeData.BinderStatusViewModel.IsSuspendCapabilityCacheCheck)
            {
                // UInt32 matches the type of the stored ID passed to ResumeCapabilityCacheCheck.
                UInt32 uniqueID = i_binderEditingModeData.BinderStatusViewModel.DeviceCapabilityCacheCheckUniqueID;
                i_binderEditingModeData.BinderStatusViewModel.GetFacadeAccessAgent().ResumeCapabilityCacheCheck(uniqueID);
                i_binderEditingModeData.BinderStatusViewModel.IsSuspendCapabilityCacheCheck = false;
            }

            //初期化ステータスを初期値に戻す
            i_binderEditingModeData.BinderStatusViewModel.InitializeStatus = (DtBinderPluginInitializeStatus.ModeChanged | DtBinderPluginInitializeStatus.OpenedOrCreated | DtBinderPluginInitializeStatus.InitializeConflictCompleted);
            // 再描画リクエストを初期化しておく
            i_binderEditingModeData.BinderStatusViewModel.DataInitializationRequestedNavigationViews = DtViews.None;

            //フォーマットリボンの描画が済んでいなかった場合はここで描画しなくてはならないため
            if (!i_binderEditingModeData.BinderStatusViewModel.CommonStatusViewModel.LaunchDisplayFinished)
            {
                // If the launch-finished handler has not run yet, it is invoked synchronously here
                // through the dispatcher from CDtUIUtility, so the ribbon is drawn before the mode
                // is left.
                CDtUIUtility.GetDispatcher().Invoke(i_binderEditingModeData.BinderStatusViewModel.CommonStatusViewModel.OnLaunchDisplayFinishedHandler);
            }
        }

        /// <summary>
        /// ファイルの挿入ボタンの有効状態を判定します。
        /// </summary>
        /// <param name='i_binderEditingModeData'>[I ] バインダーのモードデータ</param>
        /// <returns>処理結果</returns>
        /// <retval>true:有効状態</retval>
        /// <retval>false:無効状態</retval>
        public static bool CanImport(CDtBinderEditingModeData i_binderEditingModeData)
        {
            //返却値を準備し、false(無効)で初期化する。
            bool result = false;

            //共通ステータスビューモデルの初期化判定
            if (i_binderEditingModeData.CommonStatusViewModel != null)
            {
                //初期化済みの場合
                result = true;

                //共通ステータスビューモデルのドキュメント編集可否フラグのガード用変数の判定
                if (result)
                {
                    // Each check below runs only while the result is still true. Once one fails,
                    // the later calls, including ImportProcessor.CanImport, are skipped.
                    result = i_binderEditingModeData.CommonStatusViewModel.CanEditProperty.CanEditDocument;
                }

                //コンテンツインポートプロセッサのインポート可否判定処理を実行する
                if (result)
                {
                    // Reached only when document editing is allowed.
                    result = i_binderEditingModeData.CommonStatusViewModel.ImportProcessor.CanImport();
                }

                //バインダーステータスビューモデルの初期化判定
                if (result)
                {
                    // A missing binder status view model disables import even when every
                    // common-status check has passed.
                    if (i_binderEditingModeData.BinderStatusViewModel != null)
                    {
                        //初期化ステータスがインポート可能かを確認
                        result = i_binderEditingModeData.BinderStatusViewModel.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.CanImport);
                    }
                    else
                    {
                        //BinderStatusViewModelが初期化化済みでない場合にはinsert出来ない
                        result = false;
                    }
                }
            }
            //返却値を返却する
            return result;
        }

        /// <summary>
        /// ワークペインビューを取得を行います。
        /// </summary>
        /// <returns>ワークペインビュー</returns>
        /// <param name='i_binderEditingModeData'>[I ] バインダーのモードデータ</param>
        public static FrameworkElement GetWorkPaneView(CDtBinderEditingModeData i_binderEditingModeData)
        {
            //ワークペインビューの初期化済チェック
            if (i_binderEditingModeData.WorkPaneView == null)
            {
                // The timing log is written only on first creation. Later calls return the cached
                // view straight away.
                CDtDefines.Logger.LogPerformanceStart("BE_CDtWorkPaneView.ctor");
                // The view model goes to the constructor rather than to DataContext, and reading
                // WorkPaneViewModel may build it here first.
                i_binderEditingModeData.WorkPaneView = new CDtWorkPaneView(i_binderEditingModeData.WorkPaneViewModel);
                CDtDefines.Logger.LogPerformanceEnd("BE_CDtWorkPaneView.ctor");
            }

            //返却値を返却する
            return i_binderEditingModeData.WorkPaneView;
        }

        /// <summary>
        /// プロパティーペインビューを取得を行います。
        /// </summary>
        /// <param name='i_binderEditingModeData'>[I ] バインダーのモードデータ</param>
        /// <returns>プロパティーペインビュー</returns>
        public static FrameworkElement GetPropertyPaneView(CDtBinderEditingModeData i_binderEditingModeData)
        {
            //プロパティーペインビューの初期化済チェック
            if (i_binderEditingModeData.PropertyPaneView == null)
            {
                // The view is created once. The lines below still reassign DataContext on every
                // call.
                i_binderEditingModeData.PropertyPaneView = new CDtPropertyPaneView();
            }

            //プロパティーペインビューモデルの初期化済チェック
            if (i_binderEditingModeData.PropertyPaneView != null)
            {
                // Reassigned on every call, so a PropertyPaneViewModel replaced through its setter
                // is picked up the next time the view is fetched.
                i_binderEditingModeData.PropertyPaneView.DataContext = i_binderEditingModeData.PropertyPaneViewModel;
            }

            //返却値を返却する
            return i_binderEditingModeData.PropertyPaneView;
        }

        /// <summary>
        /// プロパティーペインタイトルビューを取得を行います。
        /// </summary>
        /// <param name='i_binderEditingModeData'>[I ] バインダーのモードデータ</param>
        /// <returns>プロパティーペインタイトルビュー</returns>
        public static FrameworkElement GetPropertyPaneTitleView(CDtBinderEditingModeData i_binderEditingModeData)
        {
            //プロパティーペインタイトルビューの初期化済チェック
            if (i_binderEditingModeData.PropertyPaneTitleView == null)
            {
                // DataContext is set only when the title view is first created, unlike
                // GetPropertyPaneView, which rebinds on every call. A replaced
                // PropertyPaneViewModel is therefore not seen by an existing title view.
                i_binderEditingModeData.PropertyPaneTitleView = new CDtPropertyPaneTitleView()
                                                                    {
                                                                        DataContext = i_binderEditingModeData.PropertyPaneViewModel
                                                                    };
            }

            //返却値を返却する
            return i_binderEditingModeData.PropertyPaneTitleView;
        }

        /// <summary>
        /// ステータスバー ペインを取得を行います。
        /// </summary>
        /// <param name='i_binderEditingModeData'>[I ] バインダーのモードデータ</param>
        /// <returns>ステータスバー ペイン</returns>
        public static FrameworkElement GetStatusbarPaneView(CDtBinderEditingModeData i_binderEditingModeData)
        {
            //ステータスバー
            if (i_binderEditingModeData.StatusBarView == null)
            {
                // Created once and kept in the mode data, so every call returns the same WPF
                // element.
                i_binderEditingModeData.StatusBarView = new CDtStatusbarView();
            }

            //ステータスバービューの初期化済チェック
            if (i_binderEditingModeData.StatusBarView != null)
            {
                // Reading StatusbarViewModel builds it from the status view model if needed before
                // it is bound.
                i_binderEditingModeData.StatusBarView.DataContext = i_binderEditingModeData.StatusbarViewModel;
            }

            //返却値を返却する
            return i_binderEditingModeData.StatusBarView;
        }

        /// <summary>
        /// 文書ツリーを取得を行います。
        /// </summary>
        /// <param name='i_binderEditingModeData'>[I ] バインダーのモードデータ</param>
        /// <returns>文書ツリー</returns>
        public static FrameworkElement GetDocumentTreeView(CDtBinderEditingModeData i_binderEditingModeData)
        {
            //ビューの初期化済チェック
            if (i_binderEditingModeData.DocumentTreeView == null)
            {
                // Created once. DataContext is refreshed below on every call.
                i_binderEditingModeData.DocumentTreeView = new CDtDocumentTreeView();
            }

            //ビューモデルの初期化済チェック
            if (i_binderEditingModeData.DocumentTreeView != null)
            {
                // Rebinding each time lets a DocumentTreeViewModel assigned through its setter
                // take effect.
                i_binderEditingModeData.DocumentTreeView.DataContext = i_binderEditingModeData.DocumentTreeViewModel;
            }

            //返却値を返却する
            return i_binderEditingModeData.DocumentTreeView;
        }

        /// <summary>
        /// 原本ドキュメントリストを取得を行います。
        /// </summary>
        /// <param name='i_binderEditingModeData'>[I ] バインダーのモードデータ</param>
        /// <returns>原本ドキュメントリスト</returns>
        public static FrameworkElement GetOriginalDocumentListView(CDtBinderEditingModeData i_binderEditingModeData)
        {
            // Follows the same pattern as the other panes: create the view once, then rebind it on
            // each call.
            if (i_binderEditingModeData.OriginalDocumentListView == null)
            {
                i_binderEditingModeData.OriginalDocumentListView = new CDtOriginalDocumentListView();
            }

            if (i_binderEditingModeData.OriginalDocumentListView != null)
            {
                // The getter builds the view model from BinderViewModelComponent on first access.
                i_binderEditingModeData.OriginalDocumentListView.DataContext =
                    i_binderEditingModeData.OriginalDocumentListViewModel;
            }

            // Always returns the same cached element after the first call.
            return i_binderEditingModeData.OriginalDocumentListView;
        }
        #endregion
    }
}
