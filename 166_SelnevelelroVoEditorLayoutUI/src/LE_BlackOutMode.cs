/*
 * Implements the blackout editing mode: it describes its work pane, ribbon tab and thumbnail
 * navigation tab to the base editing-mode framework and lazily builds the views and view models
 * behind them. The framework calls GetBlackOutWorkpane and getBlackOutRibbonTab through handler
 * delegates and drives the mode through ModeChangedInitialize, FixEditing, CanSave,
 * ModeChangedFinalize and CloseFinished. The work pane must exist before its view model is built,
 * because that view model takes the pane's canvas, context menu and frame element. The status,
 * work-pane and ribbon-tab view models are cached in fields that Dispose, NullifyInstances and
 * CloseFinished release. Most members log non-LE_Exception failures, wrap them with CLASS_ID and a
 * Method_ID, and rethrow.
 */
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Windows;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Layout.UI.View;
using Selnevel.elroVo.Editor.Layout.UI.ViewModel;
using System.Windows.Controls.Primitives;
using Selnevel.elroVo.Editor.Integrate.Editor.View;
using Selnevel.elroVo.Library.UI;
using System.Windows.Media.Animation;
using System.ComponentModel;
using System.Windows.Controls.Ribbon;

namespace Selnevel.elroVo.Editor.Layout.UI
{
    /// <summary>
    /// Editing mode registered under the mode name "BlackOut". It owns the lazily created blackout
    /// views and view models and is IDisposable so their disposal can be triggered by its owner.
    /// </summary>
    internal class LE_BlackOutMode : CDtEditingMode, IDisposable
    {
        /// <summary>
        /// Method identifiers for error reporting: each member is cast to int and passed with
        /// CLASS_ID to LE_Exception, so its numeric value comes from its position. Inserting or
        /// reordering members changes the codes already reported for every later method.
        /// </summary>
        enum Method_ID
        {
            blackOutCommandEntry,
            CanClose,
            CanSwitchRibbonTab,
            CloseFinished,
            Dispose,
            get_BlackOutRibbonTabViewModel,
            get_BlackOutWorkPaneViewModel,
            getBlackOutRibbonTab,
            GetBlackOutWorkpane,
            LE_BlackOutMode,
            ModeChangedFinalize,
            modeChangedFinalizeBOM,
            ModeChangedInitialize,
            modeChangedInitializeBOM,
            NullifyInstances,
            SwitchRibbonTab,
            CheckCanChangeModalMode,
            Find,
            CanFind,
            CanSave,
            DisableFunction,
            FixEditing,  
        }

        /// <summary>
        /// クラスID
        /// </summary>
        private const int CLASS_ID = 1;


        #region フィールド

        /// <summary>
        /// ブラックアウトモードリボンタブ
        /// </summary>
        System.Windows.Controls.Ribbon.RibbonTab m_blackOutRibbonTab;

        /// <summary>
        /// 破棄フラグ
        /// </summary>
        private bool m_dispose = false;

        #endregion



        #region プロパティ

        /// <summary>
        /// Set once by the constructor and never replaced here; EditorParameter, the settings calls
        /// and every error path reach it, so nearly every member assumes it is non-null.
        /// </summary>
        private LE_CommonViewModel commonViewModel = null;
        /// <summary>
        /// LayoutEditorUI 共通ビューモデル
        /// </summary>
        public LE_CommonViewModel CommonViewModel
        {
            get
            {
                return commonViewModel;
            }
        }

        /// <summary>
        /// ブラックアウトモードワークペイン
        /// </summary>
        LE_BlackOutWorkPane m_blackOutWorkPane = null;
        /// <summary>
        /// Null until the framework first calls GetBlackOutWorkpane; BlackOutWorkPaneViewModel
        /// reads this pane's members and so depends on that call happening first.
        /// </summary>
        internal LE_BlackOutWorkPane BlackOutWorkPane
        {
            get
            {
                return m_blackOutWorkPane;
            }
        }

        /// <summary>
        /// Created on first read and kept until Dispose. CloseFinished reads the backing field
        /// rather than this property, so it does not create an instance just to clean it up.
        /// </summary>
        private LE_BlackOutStatusViewModel blackOutStatusViewModel = null;
        public LE_BlackOutStatusViewModel BlackOutStatusViewModel
        {
            get
            {
                if (null == this.blackOutStatusViewModel)
                {
                    this.blackOutStatusViewModel = new LE_BlackOutStatusViewModel(this);
                }
                return this.blackOutStatusViewModel;
            }
        }

        /// <summary>
        /// Shortcut to the common view model's editor parameter; the command registration and page
        /// handling reach CommonStatusViewModel through it.
        /// </summary>
        public CDtEditorParameter EditorParameter
        {
            get
            {
                return this.CommonViewModel.EditorParameter;
            }
        }

        /// <summary>
        /// Lazily creates the work-pane view model from the pane's canvas, context menu and frame
        /// element. If m_blackOutWorkPane is still null, the member access fails and the failure is
        /// rethrown as an LE_Exception tagged get_BlackOutWorkPaneViewModel.
        /// </summary>
        private LE_BlackOutWorkPaneViewModel _blackOutWorkPaneViewModel = null;
        public LE_BlackOutWorkPaneViewModel BlackOutWorkPaneViewModel
        {
            get
            {
                try
                {
                    if (null == _blackOutWorkPaneViewModel)
                    {
                        // Runs only on the first successful read; later reads return the cached
                        // instance until Dispose or NullifyInstances clears the field.
                        _blackOutWorkPaneViewModel = new LE_BlackOutWorkPaneViewModel(this, this.m_blackOutWorkPane.BlackOutModeCanvas, this.m_blackOutWorkPane.BlackOutModeContextMenu, this.m_blackOutWorkPane.BlackoutFrameWorkElement);
                    }
                    return _blackOutWorkPaneViewModel;
                }
                catch (LE_Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    // Non-LE_Exception failures are wrapped with CLASS_ID, the getter's Method_ID
                    // and the current IsOleOpen flag; LE_Exceptions above pass through unchanged
                    // after logging.
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_BlackOutWorkPaneViewModel, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
                finally
                {
                    LE_Defines.LogFunctionEnd(DeclaringTypeString + MethodBase.GetCurrentMethod().Name, this._blackOutRibbonTabViewModel);
                }
            }
        }

        /// <summary>
        /// Lazily created ribbon-tab view model, shared by getBlackOutRibbonTab (as the tab's
        /// DataContext) and released by Dispose and NullifyInstances.
        /// </summary>
        private LE_BlackOutRibbonTabViewModel _blackOutRibbonTabViewModel = null;
        internal LE_BlackOutRibbonTabViewModel BlackOutRibbonTabViewModel
        {
            get
            {
                try
                {
                    LE_Defines.LogFunctionStart(DeclaringTypeString + MethodBase.GetCurrentMethod().Name, null);
                    if (null == this._blackOutRibbonTabViewModel)
                    {
                        this._blackOutRibbonTabViewModel = new LE_BlackOutRibbonTabViewModel(this);
                        // The ID matches the ribbon tab ID given to CDtRibbonTabInfo in the
                        // constructor, so the view model and the registered tab carry the same
                        // identifier.
                        this._blackOutRibbonTabViewModel.RibbonTabID = "BlackoutRibbonTab";
                    }
                    return this._blackOutRibbonTabViewModel;
                }
                catch (LE_Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_BlackOutRibbonTabViewModel, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
                finally
                {
                    LE_Defines.LogFunctionEnd(DeclaringTypeString + MethodBase.GetCurrentMethod().Name, this._blackOutRibbonTabViewModel);
                }
            }
        }
        #endregion
        /// <summary>
        /// Evaluated in a field initializer, where GetCurrentMethod is the constructor, so its
        /// declaring type gives the prefix "LE_BlackOutMode." that the log calls prepend to method
        /// names.
        /// </summary>
        private readonly string DeclaringTypeString = MethodBase.GetCurrentMethod().DeclaringType.Name + ".";




        /// <summary>
        /// Registers the mode with the base class and fills WorkPaneInfo, RibbonInfo and
        /// NavigationInfo with descriptors whose handlers build the actual UI later on demand.
        /// Nothing visual is created here.
        /// </summary>
        internal LE_BlackOutMode(LE_CommonViewModel commonViewModel)
            : base("OLEEditor", "BlackOut", true)
        {
            try
            {
                this.commonViewModel = commonViewModel;
                // Binds the mode-change handlers to this instance's private routines;
                // ModeChangedInitialize and ModeChangedFinalize invoke them only through these
                // fields, and nothing else here assigns them.
                _modeChangedInitialize = new Action(this.modeChangedInitializeBOM);
                _modeChangedFinalize = new Action(this.modeChangedFinalizeBOM);

                // 編集ワークペイン情報の設定
                base.WorkPaneInfo = new CDtWorkPaneInfo("BlackOut", new GetWorkPaneHandler(GetBlackOutWorkpane), DtWorkPaneStyle.Manuscript);

                // リボンタブ情報の設定
                CDtRibbonTabInfo ribbonTabInfo = new CDtRibbonTabInfo("BlackOut", new GetRibbonTabHandler(getBlackOutRibbonTab), "BlackoutRibbonTab", System.Windows.Application.Current.TryFindResource("GL_ITE_0002_0016") as string, true);

                // Single-tab list; the same ribbonTabInfo is also passed to CDtRibbonInfo as the
                // tab to select, so the list and the default stay in step.
                List<CDtRibbonTabInfo> ribbonTabInfoList = new List<CDtRibbonTabInfo>() 
                {
                    ribbonTabInfo, 
                };

                // The ribbon descriptor reuses the mode name "BlackOut", as do the work-pane and
                // navigation descriptors.
                base.RibbonInfo = new CDtRibbonInfo("BlackOut", ribbonTabInfoList, ribbonTabInfo);

                // ナビゲーションタブ情報の設定
                CDtNavigationTabInfo thumbInfo = new CDtNavigationTabInfo("BlackOut",
                                                                        DtNavigationStyle.Thumbnail,
                                                                        null,
                                                                        null,
                                                                        "ThumbnailNavigationTabItem",
                                                                        System.Windows.Application.Current.TryFindResource("GL_ITE_0002_0016") as string,
                                                                        null);

                // ナビゲーションタブ情報リスト
                List<CDtNavigationTabInfo> navigationTabInfoList = new List<CDtNavigationTabInfo>()
                {
                    thumbInfo,
                };

                // Computes the navigation pane state each time the framework asks for it: stored
                // blackout settings when present, otherwise defaults. Both branches use the single
                // thumbnail tab at index 0.
                GetNavigationInfoDataHandler GetNavigationInfoDataHandler = () =>
                {
                    CDtNavigationInfoData ret = null;

                    // ナビゲーションパネル情報読み込み
                    object loaded = commonViewModel.LoadBlackoutSettings();
                    // The loaded object is treated as LE_BlackOutSettings, and its navigation
                    // visibility and length become the pane state; for example a stored length of
                    // 300 gives new GridLength(300).
                    if (loaded != null)
                    {
                        var dr = loaded as LE_BlackOutSettings;
                        ret = new CDtNavigationInfoData(
                            dr.navigationSetting.IsNavigationPaneVisible,
                            new GridLength(dr.navigationSetting.NavigationPaneLength),
                            navigationTabInfoList[0]);
                    }
                    else
                    {
                        // Default with no stored settings: the navigation pane is visible with a
                        // width of 230.
                        ret = new CDtNavigationInfoData(true, new GridLength(230), navigationTabInfoList[0]);
                    }
                    return ret;
                };

                // The thumbnail tab is both the only tab in the list and the one passed as the
                // selected tab.
                base.NavigationInfo = new CDtNavigationInfo("BlackOut", GetNavigationInfoDataHandler, navigationTabInfoList, thumbInfo);
            }
            catch (LE_Exception e)
            {
                LE_Defines.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                // HandleException runs on the wrapped exception, but the bare throw rethrows the
                // original exception, not this LE_Exception.
                LE_Exception le = new LE_Exception(CLASS_ID, (int)Method_ID.LE_BlackOutMode, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                le.HandleException();
                throw;
            }
            finally
            {
            }
        }
        /// <summary>
        /// Standard dispose pattern: releases the cached view models, then suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Guarded by m_dispose, so repeated calls dispose the view models at most once; the
        /// disposing flag limits the release to calls coming from Dispose().
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!m_dispose)
            {
                if (disposing)
                {
                    // Each view model is disposed and its field cleared, so a later property read
                    // would create a fresh instance instead of returning a disposed one.
                    if (null != this.blackOutStatusViewModel)
                    {
                        this.blackOutStatusViewModel.Dispose();
                        this.blackOutStatusViewModel = null;
                    }
                    if (null != this._blackOutWorkPaneViewModel)
                    {
                        this._blackOutWorkPaneViewModel.Dispose();
                        this._blackOutWorkPaneViewModel = null;
                    }
                    if (null != this._blackOutRibbonTabViewModel)
                    {
                        this._blackOutRibbonTabViewModel.Dispose();
                        this._blackOutRibbonTabViewModel = null;
                    }
                }
                // Set even when disposing is false, marking this instance as disposed for any
                // later call.
                m_dispose = true;
            }
        }

        /// <summary>
        /// ブラックアウトモードワークペインの取得
        /// </summary>
        /// <returns>ブラックアウトモードワークペイン</returns>
        internal FrameworkElement GetBlackOutWorkpane()
        {
            try
            {
                // The pane is created and stored first, and only then is its DataContext set,
                // because the BlackOutWorkPaneViewModel getter reads m_blackOutWorkPane's canvas,
                // context menu and frame element.
                if (null == m_blackOutWorkPane)
                {
                    m_blackOutWorkPane = new LE_BlackOutWorkPane(this);
                    this.m_blackOutWorkPane.DataContext = this.BlackOutWorkPaneViewModel;
                }

                return m_blackOutWorkPane;
            }
            catch (LE_Exception e)
            {
                LE_Defines.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                LE_Exception le = new LE_Exception(CLASS_ID, (int)Method_ID.GetBlackOutWorkpane, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                le.HandleException();
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Ribbon-tab handler given to CDtRibbonTabInfo; creates the tab once and returns the
        /// cached tab afterwards.
        /// </summary>
        private RibbonTab getBlackOutRibbonTab()
        {
            try
            {
                if (m_blackOutRibbonTab == null)
                {
                    // glossaryファイルのロード
                    this.CommonViewModel.SetGlossaryFile();

                    // The glossary file is loaded just before the tab is built, and only on this
                    // first construction.
                    m_blackOutRibbonTab = new LE_BlackOutModeRibbonTab();

                    this.m_blackOutRibbonTab.DataContext = this.BlackOutRibbonTabViewModel;
                    // Hands the tab's resource dictionary to the view model after binding it, so
                    // the view model can reach resources defined on the tab.
                    this.BlackOutRibbonTabViewModel.RibbonTabResource = this.m_blackOutRibbonTab.Resources;
                }

                return m_blackOutRibbonTab;
            }
            catch (LE_Exception e)
            {
                LE_Defines.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                LE_Exception le = new LE_Exception(CLASS_ID, (int)Method_ID.getBlackOutRibbonTab, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                le.HandleException();
                throw;
            }
            finally
            {
            }
        }
        /// <summary>
        /// ブラックアウトモードの初期処理
        /// </summary>
        private void modeChangedInitializeBOM()
        {
            try
            {
                // Hooks the status view model's own property-change handling before the page is
                // brought into view and the OLE flag is set.
                this.BlackOutStatusViewModel.SetPropertyChangedEventHandler();

                //Bring the current page into view.
                this.EditorParameter.CommonStatusViewModel.OnBringIntoViewCurrentPage();

                // Marks the OLE editing state as open; this flag is also passed to every
                // LE_Exception built afterwards, and modeChangedFinalizeBOM sets it back to false.
                this.CommonViewModel.WorkPaneManager.IsOleOpen = true;
                // NOTE : BlackoutStatusViewModelには、BlackoutWorkPaneViewModelの
                //        プロパティ変更イベントハンドラは入っていないので、
                //        このタイミングでつける。
                if (null != this._blackOutWorkPaneViewModel)
                {
                    // Subscribes only when the work-pane view model already exists (checked on the
                    // field), so initialization does not force its creation. The finalizer removes
                    // this handler with an equal delegate for the same target and method.
                    BlackOutStatusViewModel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(BlackOutWorkPaneViewModel.blackOutStatusViewModelPropertyChanged);
                }

                // Gives the common status view model the common view model as the main window's
                // command executor for the duration of the mode.
                this.commonViewModel.CommonStatusViewModel.SetMainWindowCommandExecutor(this.commonViewModel);
            }
            catch (LE_Exception e)
            {
                LE_Defines.LogErrorException(e);
                e.HandleException();
                throw;
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                LE_Exception lee = new LE_Exception(CLASS_ID, (int)Method_ID.modeChangedInitializeBOM, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                lee.HandleException();
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// ブラックアウトモードの終了処理
        /// </summary>
        private void modeChangedFinalizeBOM()
        {
            try
            {
                // Saves the blackout user settings before the OLE flag is cleared and the handler
                // is detached, then clears the instances held by both view models.
                LE_Defines.LogLocalFunctionStart(this.DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);
                // ブラックアウトモード用ユーザー設定の保存
                this.CommonViewModel.SaveSettings(LE_CommonViewModel.m_blackoutUserSettingsPath);

                this.CommonViewModel.WorkPaneManager.IsOleOpen = false;
                // Removing a newly built delegate works because delegates with the same method and
                // target compare equal. This line reads the properties, so either view model is
                // created if its field is null.
                BlackOutStatusViewModel.PropertyChanged -= new PropertyChangedEventHandler(BlackOutWorkPaneViewModel.blackOutStatusViewModelPropertyChanged);

                // The work-pane view model is cleared before the status view model; both objects
                // stay cached here, only their internal instances are reset.
                BlackOutWorkPaneViewModel.ClearInstances();
                BlackOutStatusViewModel.ClearInstances();
            }
            catch (LE_Exception e)
            {
                LE_Defines.LogErrorException(e);
                e.HandleException();
                throw;
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                LE_Exception le = new LE_Exception(CLASS_ID, (int)Method_ID.modeChangedFinalizeBOM, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                le.HandleException();
                throw;
            }
            finally
            {
                LE_Defines.LogFunctionEnd(this.DeclaringTypeString + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// ブラックアウトモードへのコマンド登録
        /// </summary>
        internal void blackOutCommandEntry()
        {
            try
            {
                // Routes the editor's shared command slots to this mode: mouse, keyboard,
                // context-menu and enter/leave events go to the work-pane view model, while delete
                // and select-all go to the status view model. Reading BlackOutWorkPaneViewModel
                // requires the work pane to exist already.
                this.EditorParameter.CommonStatusViewModel.SetCommand(DtCommandList.PreviewMouseLeftButtonDown, this.BlackOutWorkPaneViewModel.PreviewMouseLeftButtonDownCommand);
                this.EditorParameter.CommonStatusViewModel.SetCommand(DtCommandList.PreviewMouseLeftButtonUp, this.BlackOutWorkPaneViewModel.PreviewMouseLeftButtonUpCommand);
                this.EditorParameter.CommonStatusViewModel.SetCommand(DtCommandList.PreviewMouseRightButtonUp, this.BlackOutWorkPaneViewModel.PreviewMouseRightButtonUpCommand);
                this.EditorParameter.CommonStatusViewModel.SetCommand(DtCommandList.PreviewMouseMove, this.BlackOutWorkPaneViewModel.PreviewMouseMoveCommand);
                this.EditorParameter.CommonStatusViewModel.SetCommand(DtCommandList.PreviewKeyDown, this.BlackOutWorkPaneViewModel.PreviewKeyDownCommand);
                this.EditorParameter.CommonStatusViewModel.SetCommand(DtCommandList.PreviewKeyUp, this.BlackOutWorkPaneViewModel.PreviewKeyUpCommand);
                this.EditorParameter.CommonStatusViewModel.SetCommand(DtCommandList.DeleteEditMenu, this.BlackOutStatusViewModel.DeleteCommand);
                this.EditorParameter.CommonStatusViewModel.SetCommand(DtCommandList.ContextMenuOpening, this.BlackOutWorkPaneViewModel.ContextMenuOpeningCommand);
                this.EditorParameter.CommonStatusViewModel.SetCommand(DtCommandList.MouseLeave, this.BlackOutWorkPaneViewModel.MouseLeaveCommand);
                this.EditorParameter.CommonStatusViewModel.SetCommand(DtCommandList.MouseEnter, this.BlackOutWorkPaneViewModel.MouseEnterCommand);
                this.EditorParameter.CommonStatusViewModel.SetCommand(DtCommandList.SelectAllEditMenu, this.BlackOutStatusViewModel.SelectAllCommand);
            }
            catch (LE_Exception e)
            {
                LE_Defines.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                throw new LE_Exception(
                    CLASS_ID,
                    (int)Method_ID.blackOutCommandEntry,
                    e,
                    CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            }
        }



        /// <summary>
        /// Decides how the blackout marks are resolved when editing is ended or a save is
        /// requested. The result stays None unless a branch changes it; an LE_Exception yields
        /// Cancel, and any other exception is wrapped and rethrown.
        /// </summary>
        public override DtFixEditingResult FixEditing()
        {
            // Nullable so the finally block can log null when a failure happens before the first
            // assignment.
            DtFixEditingResult? result = null;

            try
            {
                LE_Defines.LogFunctionStart(this.DeclaringTypeString + MethodBase.GetCurrentMethod().Name, null);

                // 初期値
                result = DtFixEditingResult.None;

                /// 編集終了時
                /// 全ページのブラックアウトマークを削除して、
                /// ブラックアウトモードを終了
                if (CommonViewModel.CommonStatusViewModel.IsEnding)
                {
                    /// true = ブラックアウトマークを消去
                    /// false = 開いている画面のブラックアウトをする
                    if (this.BlackOutStatusViewModel.HasBOMAllPage)
                    {
                        // 黒塗りの確認ダイアログを表示
                        if (LE_MessageBox.ShowMessage("GL_DON_0100_0147") == DtMessageResult.Yes)
                        {
                            // Ending with marks and a Yes answer gives Edited and tells the status
                            // view model the close came from the integration side; a No answer
                            // leaves the result None.
                            this.BlackOutStatusViewModel.IsModeClosedByIntegrate = true;
                            result = DtFixEditingResult.Edited;
                        }
                        else
                        {
                            this.BlackOutStatusViewModel.IsModeClosedByIntegrate = false;
                        }
                    }
                    // ブラックアウトモードを閉じる
                    this.BlackOutStatusViewModel.CloseBlackOutMode();
                }
                /// 保存時
                /// いちいち確認ダイアログを出すのはさすがにうざいので、ブラックアウトマークが一枚以上あれば出す。
                else if (CommonViewModel.CommonStatusViewModel.IsSaving
                    && this.BlackOutStatusViewModel.HasBOMAllPage)
                {
                    // 黒塗り実行の確認ダイアログ
                    if (LE_MessageBox.ShowMessage("GL_DON_0100_0146") == DtMessageResult.Yes)
                    {
                        // Progress is initialized before the redactions are applied, and the save
                        // continues as Edited.
                        this.BlackOutStatusViewModel.InitializeProgress();
                        this.BlackOutStatusViewModel.InvokeApplyRedactions();
                        result = DtFixEditingResult.Edited;
                    }
                    else
                    {
                        // Declining the dialog cancels the save.
                        result = DtFixEditingResult.Cancel;
                    }
                }
            }
            catch (LE_Exception e)
            {
                LE_Defines.LogErrorException(e);
                // An LE_Exception is swallowed here and reported as Cancel, whereas other
                // exception types propagate.
                result = DtFixEditingResult.Cancel;
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                LE_Exception le = new LE_Exception(CLASS_ID, (int)Method_ID.FixEditing, e, this.CommonViewModel.WorkPaneManager.IsOleOpen);
                le.HandleException();
                throw;
            }
            finally
            {
                LE_Defines.LogFunctionEnd(this.DeclaringTypeString + MethodBase.GetCurrentMethod().Name, result);
            }

            // Always has a value at this point, because every path that reaches the return has
            // assigned result.
            return result.Value;
        }



        /// <summary>
        /// Saving is allowed only when the work-pane view model can be obtained and no drag is in
        /// progress. Any exception, including one from creating the view model, is logged and
        /// produces false.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public override bool CanSave()
        {
            bool canSave = false;

            try
            {
                // Reading the property creates the view model if needed, so when the work pane is
                // missing this branch throws and the catch returns false.
                if (null != BlackOutWorkPaneViewModel)
                {
                    /// ドラッグ中は保存させない
                    if (BlackOutWorkPaneViewModel.IsDragging == false)
                    {
                        canSave = true;
                    }
                }
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
            }
            finally
            {
            }

            return canSave;
        }




        /// <summary>
        /// インスタンスの無効化
        /// </summary>
        public void NullifyInstances()
        {
            // Drops the references to the work-pane and ribbon-tab view models without disposing
            // them, then lets the common view model release its own instances. The status view
            // model is not cleared here.
            try
            {
                LE_Defines.LogFunctionStart(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);


                if (null != this._blackOutWorkPaneViewModel)
                {
                    this._blackOutWorkPaneViewModel = null;
                }
                if (null != this._blackOutRibbonTabViewModel)
                {
                    this._blackOutRibbonTabViewModel = null;
                }

                // Runs after the local fields are cleared; a failure here is wrapped with the
                // NullifyInstances Method_ID unless it is already an LE_Exception.
                CommonViewModel.NullifyInstances();
            }
            catch (LE_Exception e)
            {
                LE_Defines.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                throw new LE_Exception(
                    CLASS_ID,
                    (int)Method_ID.NullifyInstances,
                    e,
                    CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
                LE_Defines.LogFunctionEnd(DeclaringTypeString + MethodBase.GetCurrentMethod().Name, this._blackOutRibbonTabViewModel);
            }
        }







        #region 編集モードの初期化・終了処理

        /// <summary>
        /// 編集モードの初期化を実行
        /// </summary>
        public override void ModeChangedInitialize()
        {
            try
            {
                LE_Defines.LogFunctionStart(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);
                // Page index correction happens before the mode's initialization handler, which
                // brings the current page into view.
                EditorParameter.CommonStatusViewModel.DocumentViewModel.CorrectCurrentPageIndex();
                // The handler is modeChangedInitializeBOM as set in the constructor; the null
                // check covers the case where the field is empty.
                if (ModeChangedInitializeHandler != null)
                {
                    ModeChangedInitializeHandler();
                }
            }
            catch (LE_Exception e)
            {
                LE_Defines.LogErrorException(e);
                e.HandleException();
                throw;
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                LE_Exception le = new LE_Exception(CLASS_ID, (int)Method_ID.ModeChangedInitialize, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                le.HandleException();
                throw;
            }
            finally
            {
                LE_Defines.LogFunctionEnd(DeclaringTypeString + MethodBase.GetCurrentMethod().Name, ModeChangedInitializeHandler);
            }
        }

        /// <summary>
        /// 編集モードの終了を実行
        /// </summary>
        public override void ModeChangedFinalize()
        {
            try
            {
                LE_Defines.LogFunctionStart(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);
                // Invokes modeChangedFinalizeBOM when set; errors are logged, handled and rethrown
                // like in initialization.
                if (ModeChangedFinalizeHandler != null) { ModeChangedFinalizeHandler(); }
            }
            catch (LE_Exception e)
            {
                LE_Defines.LogErrorException(e);
                e.HandleException();
                throw;
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                LE_Exception le = new LE_Exception(CLASS_ID, (int)Method_ID.ModeChangedFinalize, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                le.HandleException();
                throw;
            }
            finally
            {
                LE_Defines.LogFunctionEnd(DeclaringTypeString + MethodBase.GetCurrentMethod().Name, ModeChangedFinalizeHandler);
            }
        }




        /// <summary>
        /// 編集モードに切り替えできるかどうかを返します
        /// </summary>
        /// <returns>
        /// 編集モード切替可/不可
        /// </returns>
        public override bool CheckCanChangeModalMode()
        {
            // Nullable so the finally block logs null when LaunchBlackoutMode throws before
            // returning.
            bool? result = null;

            try
            {
                LE_Defines.LogFunctionStart(DeclaringTypeString + MethodBase.GetCurrentMethod().Name, null);
                // Whether the switch into the mode is allowed is decided entirely by the status
                // view model's launch routine, and its answer is returned unchanged.
                result = this.BlackOutStatusViewModel.LaunchBlackoutMode();
                return result.Value;
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                LE_Exception le = new LE_Exception(CLASS_ID, (int)Method_ID.CheckCanChangeModalMode, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                le.HandleException();
                throw;
            }
            finally
            {
                LE_Defines.LogFunctionEnd(DeclaringTypeString + MethodBase.GetCurrentMethod().Name, result);
            }
        }

        /// <summary>
        /// 編集モードが終了した後に呼ばれます
        /// <para>編集モードが終了し、OLE編集画面に戻る時</para>
        /// </summary>
        public override void CloseFinished()
        {
            try
            {
                LE_Defines.LogLocalFunctionStart(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);

                // アクティブブラックアウトマーク処理
                if (this.blackOutStatusViewModel != null && this.blackOutStatusViewModel.BlackOutMarks != null)
                {
                    // Runs only when a status view model exists and holds a marks collection: all
                    // marks are deselected first, then every page's marks are deleted.
                    this.blackOutStatusViewModel.DeselectAllBOM();
                    this.blackOutStatusViewModel.DeleteBOMOnAllPage();
                }

                // ユーザー設定の保存
                if (this.EditorParameter.CommonStatusViewModel.IsCurrentEditMode("BlackOut"))
                    this.CommonViewModel.SaveSettings(LE_CommonViewModel.m_blackoutUserSettingsPath);
                // Instances are released last, after marks and settings have been handled.
                NullifyInstances();

            }
            catch (LE_Exception e)
            {
                LE_Defines.LogErrorException(e);
                e.HandleException();
                throw;
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                LE_Exception le = new LE_Exception(CLASS_ID, (int)Method_ID.CloseFinished, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                le.HandleException();
                throw;
            }
            finally
            {
                LE_Defines.LogLocalFunctionEnd(DeclaringTypeString + MethodBase.GetCurrentMethod().Name, null);
            }
        }
        #endregion


        #region 編集モードでの固定処理

        public override DtFunction DisableFunction
        {
            get
            {
                try
                {
                    // Combines four flags, so copy, cut, paste and delete are all reported as
                    // disabled for this mode.
                    return DtFunction.Copy
                                        | DtFunction.Cut
                                        | DtFunction.Paste
                                        | DtFunction.Delete;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    // This path passes true for the OLE flag instead of reading WorkPaneManager.
                    LE_Exception le = new LE_Exception(CLASS_ID, (int)Method_ID.DisableFunction, e, true);
                    le.HandleException();
                    throw;
                }
                finally
                {
                }
            }
        }
        #endregion

        #region 初期化用デリゲート

        /// <summary>
        /// Read-only exposure of the initialization delegate; only the constructor assigns the
        /// backing field.
        /// </summary>
        internal Action ModeChangedInitializeHandler
        {
            get { return _modeChangedInitialize; }
        }

        private Action _modeChangedInitialize;
        internal Action ModeChangedFinalizeHandler
        {
            get { return _modeChangedFinalize; }
        }
        /// <summary>
        /// Holds modeChangedFinalizeBOM once the constructor has run; read by ModeChangedFinalize
        /// and by its closing log call.
        /// </summary>
        private Action _modeChangedFinalize;

        #endregion
    }
}
