/*
 * Implements the HF settings editing mode on top of CDtEditingMode. The constructor hands the base
 * class descriptors for a work pane and a ribbon tab whose delegates build their views and view
 * models only when they are first requested; those views and view models are then cached in fields
 * shared by every member. ModeChangedInitialize corrects the current page index and runs the
 * stored init handler, which wires up the status listeners and sets IsOleOpen to true.
 * ModeChangedFinalize runs the finalize handler, which reverses that and clears instances, and
 * Dispose releases the cached objects. Errors are logged, wrapped in LE_Exception tagged with
 * CLASS_ID and a Method_ID value, and handled; they are rethrown except in getHfRibbonTab and on
 * the LE_Exception path of CheckCanChangeModalMode.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls.Ribbon;
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Layout.UI.View;
using Selnevel.elroVo.Editor.Layout.UI.ViewModel;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Layout.UI
{
    internal class LE_HfSettings : CDtEditingMode, IDisposable
    {
        /// <summary>
        /// Passed as the first argument to every LE_Exception created in this class, so together
        /// with a Method_ID value it locates where a wrapped error came from.
        /// </summary>
        private const int CLASS_ID = 4;
        /// <summary>
        /// Built once per instance by reflection as the class name plus a dot, then prefixed to
        /// method names in the log start and end entries.
        /// </summary>
        private readonly string DeclaringTypeString = MethodBase.GetCurrentMethod().DeclaringType.Name + ".";
        /// <summary>
        /// Each value is cast to int and passed as the second LE_Exception argument to name the
        /// member that failed, so changing a number changes what error reports show.
        /// </summary>
        private enum Method_ID
        {
            CanSwitchRibbonTab = 0,
            Dispose = 1,
            get_HFOperationString = 2,
            get_HfRibbonTabViewModel = 3,
            get_HfWorkPaneViewModel = 4,
            get_ModeChangedFinalizeHandler = 5,
            get_ModeChangedInitializeHandler = 6,
            getHfRibbonTab = 7,
            GetHFWorkpane = 8,
            hfCommandEntry = 9,
            LE_HFSettings = 10,
            ModeChangedFinalize = 11,
            modeChangedFinalizeHF = 12,
            ModeChangedInitialize = 13,
            modeChangedInitializeHF = 14,
            SwitchRibbonTab = 15,
            CheckCanChangeModalMode = 16,
            DisableFunction = 17,
        }

        /// <summary>
        /// Returns the common view model given to the constructor; the error paths read
        /// WorkPaneManager.IsOleOpen through it.
        /// </summary>
        public Selnevel.elroVo.Editor.Layout.UI.ViewModel.LE_CommonViewModel CommonViewModel
        {
            get
            {
                return commonViewModel;
            }
        }

        /// <summary>
        /// Created on first access with this instance as its owner and cached; init, finalize and
        /// CheckCanChangeModalMode all reach it through this getter, and after Dispose nulls the
        /// field the next access creates a fresh one.
        /// </summary>
        public Selnevel.elroVo.Editor.Layout.UI.ViewModel.LE_HfStatusViewModel HfStatusViewModel
        {
            get
            {
                if ( hfStatusViewModel == null )
                {
                    hfStatusViewModel = new Selnevel.elroVo.Editor.Layout.UI.ViewModel.LE_HfStatusViewModel( this );
                }
                return hfStatusViewModel;
            }
        }

        /// <summary>
        /// Stays null until getHfRibbonTab first builds the tab, after which it holds three
        /// resource strings in a fixed order; an entry is null if its resource is missing or is not
        /// a string.
        /// </summary>
        internal string[] HFOperationString
        {
            get
            {
                return hfOperationString;
            }
        }

        #region Construct

        /// <summary>
        /// The constructor builds descriptors only: the "HFSettings" ID is shared by the work pane,
        /// ribbon tab and ribbon info, and no view is created here, only delegates that are called
        /// later to produce the views.
        /// </summary>
        internal LE_HfSettings( Selnevel.elroVo.Editor.Layout.UI.ViewModel.LE_CommonViewModel commonViewModel )
            : base( "OLEEditor" , "HFSettings" , true )
        {
            try
            {
                this.commonViewModel = commonViewModel;

                // The private handlers are stored in fields and exposed through read-only
                // properties, so ModeChangedInitialize and ModeChangedFinalize reach them
                // indirectly; both fields are non-null once construction succeeds.
                _modeChangedInitialize = modeChangedInitializeHF;
                _modeChangedFinalize = modeChangedFinalizeHF;
                // Workpane
                this.WorkPaneInfo = new CDtWorkPaneInfo(
                    "HFSettings"                                            // rebinding情報ID
                    ,new GetWorkPaneHandler( GetHFWorkpane )               // ※作業ウィンドウのFrameworkElementビューを得るデリゲート
                    ,DtWorkPaneStyle.Manuscript                                // 作業ウィンドウのスタイル
                    );
                // RivbonTabInfo
                CDtRibbonTabInfo ribbonTab;
                // The tab ID "HFSettingsRibbonTab" matches the RibbonTabID that
                // HfRibbonTabViewModel assigns; the label comes from TryFindResource with as
                // string, so it is null when that resource is absent.
                ribbonTab = new CDtRibbonTabInfo(
                        "HFSettings"                                 // ※ビジネスロジック側と確定したツールタブの一意識名とビジネス側で指定したツールタブに一致させます。
                        ,new GetRibbonTabHandler( getHfRibbonTab )   // ※ツールタブのRibbonTabを得るデリゲート
                        ,"HFSettingsRibbonTab"                       // 内容は将来検討はあるが、現在はこの公開定数をそのままセットする
                        ,Application.Current.TryFindResource( "GL_ITE_0002_0018" ) as string
                        ,true
                        );
                // The same tab object is both the only entry in the list and the tab shown
                // initially.
                List<CDtRibbonTabInfo> tabInfos = new List<CDtRibbonTabInfo>() { ribbonTab };

                // RibbonInfo
                this.RibbonInfo = new CDtRibbonInfo(
                    "HFSettings"          // 表示するリボンツールの名前（どのマクロ執筆中に表示されるリボンツールか）
                    ,tabInfos              // ツールタブ情報の配列
                    ,ribbonTab            // 初期状態で表示するツールタブ情報
                );
            }
            catch ( LE_Exception lex )
            {
                LE_Defines.LogErrorException( lex );
                lex.HandleException();
                throw;
            }
            catch ( Exception ex )
            {
                LE_Defines.LogErrorException( ex );
                // The wrapped exception is handled here, but the bare throw rethrows the original
                // ex rather than le, so callers see the original exception type.
                LE_Exception le = new LE_Exception( CLASS_ID , (int)Method_ID.LE_HFSettings , ex , CommonViewModel.WorkPaneManager.IsOleOpen );
                le.HandleException();
                throw;
            }
        }
        
        #endregion

        /// <summary>
        /// Runs the disposing path and suppresses finalization so the managed-release branch runs
        /// only once.
        /// </summary>
        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }
        #region Disposeメソッド

        /// <summary>
        /// protected virtual void Dispose( bool disposing )
        /// </summary>
        /// <param name="disposing">bool disposing</param>
        /// <returns>なし(void)</returns>
        /***********************************************************************/
        /* 処 理 概 要   :                                                     */
        /*      メモリの解放を行います。                                       */
        /* 特 記 事 項   : Dispose() メソッドから呼び出される                  */
        /***********************************************************************/
        protected virtual void Dispose( bool disposing )
        {
            // m_dispose makes every call after the first a no-op, so disposing twice is harmless.
            if ( !m_dispose )
            {
                if ( disposing )
                {
                    // Managedリソースの解放          

                    if ( m_hfWorkPane != null )
                    {
                        // The view references are only dropped, while the three view models below
                        // are disposed first and then nulled.
                        m_hfWorkPane = null;
                    }
                    if ( m_hfRibbonTab != null )
                    {
                        m_hfRibbonTab = null;
                    }
                    if ( _hfWorkPaneViewModel != null )
                    {
                        _hfWorkPaneViewModel.Dispose();
                        _hfWorkPaneViewModel = null;
                    }
                    if ( _hfRibbonTabViewModel != null )
                    {
                        _hfRibbonTabViewModel.Dispose();
                        _hfRibbonTabViewModel = null;
                    }
                    if ( hfStatusViewModel != null )
                    {
                        hfStatusViewModel.Dispose();
                        hfStatusViewModel = null;
                    }
                }

                // 解放済みフラグをセットします。
                m_dispose = true;
            }
        }

        #endregion

        /// <summary>
        /// 編集モードの状態リソース
        /// </summary> 
        public CDtEditorParameter EditorParameter
        {
            get
            {
                // Reads through to the common view model on each access with no caching, so it
                // always reflects the current parameter.
                return commonViewModel.EditorParameter;
            }
        }

        /// <summary>
        /// 作業ウィンドウのVM
        /// </summary> 
        public LE_HfWorkPaneViewModel HfWorkPaneViewModel
        {
            get
            {
                // Building this view model reads m_hfWorkPane.HfCanvas, so the work pane must
                // already exist; GetHFWorkpane assigns it before touching this getter, whereas a
                // first call with no pane fails and is rethrown as LE_Exception.
                try
                {
                    LE_Defines.LogFunctionStart( DeclaringTypeString + MethodInfo.GetCurrentMethod().Name );
                    if ( _hfWorkPaneViewModel == null )
                    {
                        // 原稿作業ウィンドウのビューモデルの作成
                        _hfWorkPaneViewModel = new LE_HfWorkPaneViewModel( this , m_hfWorkPane.HfCanvas );
                    }
                    return _hfWorkPaneViewModel;
                }
                catch ( LE_Exception lex )
                {
                    LE_Defines.LogErrorException( lex );
                    throw;
                }
                catch ( Exception ex )
                {
                    LE_Defines.LogErrorException( ex );
                    // Unlike most catches here, a non-LE exception is thrown as a new LE_Exception
                    // instead of the original.
                    throw new LE_Exception( CLASS_ID , (int)Method_ID.get_HfWorkPaneViewModel , ex , CommonViewModel.WorkPaneManager.IsOleOpen );
                }
                finally
                {
                    // The finally block logs the end with the cached value even when creation
                    // threw, in which case that value is null.
                    LE_Defines.LogFunctionEnd( DeclaringTypeString + MethodInfo.GetCurrentMethod().Name , _hfWorkPaneViewModel );
                }
            }
        }

        /// <summary>
        /// ツールタブのVM
        /// </summary> 
        internal LE_HfRibbonTabViewModel HfRibbonTabViewModel
        {
            get
            {
                try
                {
                    LE_Defines.LogFunctionStart( DeclaringTypeString + MethodInfo.GetCurrentMethod().Name );
                    if ( _hfRibbonTabViewModel == null )
                    {
                        // The ID matches the one given to CDtRibbonTabInfo in the constructor.
                        _hfRibbonTabViewModel = new LE_HfRibbonTabViewModel( this );
                        _hfRibbonTabViewModel.RibbonTabID = "HFSettingsRibbonTab";
                    }
                    return _hfRibbonTabViewModel;
                }
                catch ( LE_Exception lex )
                {
                    LE_Defines.LogErrorException( lex );
                    throw;
                }
                catch ( Exception ex )
                {
                    LE_Defines.LogErrorException( ex );
                    // Other exceptions are replaced by a new LE_Exception carrying this getter's
                    // Method_ID.
                    throw new LE_Exception( CLASS_ID , (int)Method_ID.get_HfRibbonTabViewModel , ex , CommonViewModel.WorkPaneManager.IsOleOpen );
                }
                finally
                {
                    LE_Defines.LogFunctionEnd( DeclaringTypeString + MethodInfo.GetCurrentMethod().Name , _hfRibbonTabViewModel );
                }
            }
        }

        /// <summary>
        /// 作業ウィンドウを取得する
        /// </summary>
        /// <returns>作業ウィンドウ</returns>/// <exception cref="LE_Exception">このメソッドで発生する例外</exception>
        internal FrameworkElement GetHFWorkpane()
        {
            try
            {
                LE_Defines.LogLocalFunctionStart( DeclaringTypeString + MethodInfo.GetCurrentMethod().Name );
                // On the first call the view is created and stored in m_hfWorkPane before the
                // DataContext getter runs, which is what lets the view model constructor read
                // HfCanvas.
                if ( m_hfWorkPane == null )
                {
                    m_hfWorkPane = new LE_HfWorkPane( this );
                    m_hfWorkPane.DataContext = HfWorkPaneViewModel;
                }
                // Later calls return the same cached view instance.
                return m_hfWorkPane;
            }
            catch ( LE_Exception lex )
            {
                LE_Defines.LogErrorException( lex );
                throw;
            }
            catch ( Exception ex )
            {
                LE_Defines.LogErrorException( ex );
                LE_Exception le = new LE_Exception( CLASS_ID , (int)Method_ID.GetHFWorkpane , ex , CommonViewModel.WorkPaneManager.IsOleOpen );
                le.HandleException();
                throw;
            }
            finally
            {
                // Logs the end with the cached view, which is still null if creation failed.
                LE_Defines.LogFunctionEnd( DeclaringTypeString + MethodInfo.GetCurrentMethod().Name , m_hfWorkPane );
            }
        }

        /// <summary>
        /// HF設定ツールタブを取得する
        /// </summary>
        /// <returns>HF設定ツールタブ</returns>/// <exception cref="LE_Exception">このメソッドで発生する例外</exception>
        [SuppressMessage( "Microsoft.Design" , "CA1031:DoNotCatchGeneralExceptionTypes" )]
        private RibbonTab getHfRibbonTab()
        {
            try
            {
                // Only the first successful pass runs this block: it sets the glossary, builds and
                // binds the tab, shares the tab's resources with the view model, and loads the
                // operation strings.
                if ( m_hfRibbonTab == null )
                {
                    // 編集開始で使用単語辞書を設定
                    commonViewModel.SetGlossaryFile();

                    // The field is assigned before the remaining setup, so if a later step throws,
                    // the catch returns this instance and the next call skips the block.
                    m_hfRibbonTab = new LE_HfRibbonTab();

                    // DataContextをセットしてVMとバインド先に,View内で行う。
                    m_hfRibbonTab.DataContext = HfRibbonTabViewModel;

                    // AddInで使用するコントロール用のリソースを作成
                    HfRibbonTabViewModel.RibbonTabResource = m_hfRibbonTab.Resources;

                    // 文字列リストに追加
                    List<string> hfOperationStringList = new List<string>();
                    // The strings are added in a fixed order, so HFOperationString[0] through [2]
                    // always map to these three resource keys.
                    hfOperationStringList.Add( Application.Current.TryFindResource( "GL_DON_2003_1003" ) as string );
                    hfOperationStringList.Add( Application.Current.TryFindResource( "GL_DON_2003_1004" ) as string );
                    hfOperationStringList.Add( Application.Current.TryFindResource( "GL_DON_2003_1005" ) as string );
                    hfOperationString = hfOperationStringList.ToArray();
                }
                return m_hfRibbonTab;
            }
            catch ( LE_Exception lex )
            {
                // Errors are handled rather than rethrown, and the method returns whatever tab is
                // cached, which is null if creation failed before the assignment.
                LE_Defines.LogErrorException( lex );
                lex.HandleException();
                return m_hfRibbonTab;
            }
            catch ( Exception ex )
            {
                LE_Defines.LogErrorException( ex );
                LE_Exception le = new LE_Exception( CLASS_ID , (int)Method_ID.getHfRibbonTab , ex , CommonViewModel.WorkPaneManager.IsOleOpen );
                le.HandleException();
                return m_hfRibbonTab;
            }
        }

        /// <summary>
        /// 編集モード突入時の処理（EditorParameter、VMの生成について）
        /// </summary>
        /// <exception cref="LE_Exception">このメソッドで発生する例外</exception>
        private void modeChangedInitializeHF()
        {
            try
            {
                //画面更新点であるプロパティの、OnPropertyChangedイベントを受け取るように設定
                HfStatusViewModel.SetPropertyChangedEventHandler();

                // Set before the subscription, so any exception wrapped after this point reports
                // IsOleOpen as true.
                CommonViewModel.WorkPaneManager.IsOleOpen = true;
                
                // Checks the field instead of the getter, because the getter would try to build
                // the view model without a work pane; the subscription only happens if
                // GetHFWorkpane has already run.
                if ( _hfWorkPaneViewModel != null )
                {
                    //  原稿作業ウィンドウの作業ウィンドウをクリック後ビュー更新イベントのハンドラ登録
                    HfStatusViewModel.PropertyChanged += HfWorkPaneViewModel.hfStatusViewModelPropertyChanged;
                }
            }
            catch ( LE_Exception lex )
            {
                LE_Defines.LogErrorException( lex );
                lex.HandleException();
                throw;
            }
            catch ( Exception ex )
            {
                LE_Defines.LogErrorException( ex );
                LE_Exception le = new LE_Exception( CLASS_ID , (int)Method_ID.modeChangedInitializeHF , ex , CommonViewModel.WorkPaneManager.IsOleOpen );
                le.HandleException();
                throw;
            }
        }

        /// <summary>
        /// 編集モード脱出時の処理（VMの破棄等）
        /// </summary>
        /// <returns>なし</returns>/// <exception cref="LE_Exception">このメソッドで発生する例外</exception>
        private void modeChangedFinalizeHF()
        {
            try
            {
                // Scrolling on the manuscript work pane is turned back on before IsOleOpen is
                // cleared.
                EditorParameter.CommonStatusViewModel.ManuscriptWorkPaneViewModel.CanVerticallyScroll = true;
                
                //編集OLE更新
                CommonViewModel.WorkPaneManager.IsOleOpen = false;
                //  原稿作業ウィンドウの作業ウィンドウをクリック後ビュー更新イベントのハンドラ解除
                if ( _hfWorkPaneViewModel != null )
                {
                    // Mirrors the subscription in modeChangedInitializeHF under the same field
                    // check, so the handler is removed only when it could have been added.
                    HfStatusViewModel.PropertyChanged -= HfWorkPaneViewModel.hfStatusViewModelPropertyChanged;

                    HfWorkPaneViewModel.ClearInstances();
                }
                //HF状態VM解放処理
                HfStatusViewModel.ClearInstances();
            }
            catch ( LE_Exception lex )
            {
                LE_Defines.LogErrorException( lex );
                lex.HandleException();
                throw;
            }
            catch ( Exception ex )
            {
                LE_Defines.LogErrorException( ex );
                LE_Exception le = new LE_Exception( CLASS_ID , (int)Method_ID.modeChangedFinalizeHF , ex , CommonViewModel.WorkPaneManager.IsOleOpen );
                le.HandleException();
                throw;
            }
        }

        /// <summary>
        /// Routes the left-button down, left-button up and mouse-move commands to the work pane
        /// view model; because it uses the getter, the work pane must already exist.
        /// </summary>
        internal void hfCommandEntry()
        {
            try
            {
                // マウスクリック(左ボタン押下)
                EditorParameter.CommonStatusViewModel.SetCommand( DtCommandList.PreviewMouseLeftButtonDown , HfWorkPaneViewModel.PreviewMouseLeftButtonDownCommand );
                // マウスクリック(左ボタン解放)
                EditorParameter.CommonStatusViewModel.SetCommand( DtCommandList.PreviewMouseLeftButtonUp , HfWorkPaneViewModel.PreviewMouseLeftButtonUpCommand );
                // マウス移動
                EditorParameter.CommonStatusViewModel.SetCommand( DtCommandList.PreviewMouseMove , HfWorkPaneViewModel.PreviewMouseMoveCommand );
            }
            catch ( LE_Exception lex )
            {
                LE_Defines.LogErrorException( lex );
                throw;
            }
            catch ( Exception ex )
            {
                LE_Defines.LogErrorException( ex );
                LE_Exception le = new LE_Exception( CLASS_ID , (int)Method_ID.hfCommandEntry , ex , CommonViewModel.WorkPaneManager.IsOleOpen );
                le.HandleException();
                throw;
            }
        }

        #region CLayoutEditingMode メンバ

        public override void ModeChangedInitialize()
        {
            try
            {
                LE_Defines.LogLocalFunctionStart( DeclaringTypeString + MethodInfo.GetCurrentMethod().Name );

                // The page index is corrected before the init handler runs, so the handler sees a
                // valid current page.
                EditorParameter.CommonStatusViewModel.DocumentViewModel.CorrectCurrentPageIndex();

                // The handler is set in the constructor, so this null check only matters if that
                // field changes.
                if ( ModeChangedInitializeHandler != null )
                {
                    ModeChangedInitializeHandler();
                }

                // The manuscript pane's context menu is cleared after the handler has finished.
                CommonViewModel.CommonStatusViewModel.ManuscriptWorkPaneViewModel.SetContextMenu( null );
            }
            catch ( LE_Exception lex )
            {
                LE_Defines.LogErrorException( lex );
                lex.HandleException();
                throw;
            }
            catch ( Exception ex )
            {
                LE_Defines.LogErrorException( ex );
                LE_Exception le = new LE_Exception( CLASS_ID , (int)Method_ID.ModeChangedInitialize , ex , CommonViewModel.WorkPaneManager.IsOleOpen );
                le.HandleException();
                throw;
            }
            finally
            {
                LE_Defines.LogLocalFunctionEnd( DeclaringTypeString + MethodInfo.GetCurrentMethod().Name );
            }
        }

        public override void ModeChangedFinalize()
        {
            try
            {
                LE_Defines.LogLocalFunctionStart( DeclaringTypeString + MethodInfo.GetCurrentMethod().Name );

                // Runs modeChangedFinalizeHF through the property, reversing what the init handler
                // set up.
                if ( ModeChangedFinalizeHandler != null )
                {
                    ModeChangedFinalizeHandler();
                }
            }
            catch ( LE_Exception lex )
            {
                LE_Defines.LogErrorException( lex );
                lex.HandleException();
                throw;
            }
            catch ( Exception ex )
            {
                LE_Defines.LogErrorException( ex );
                LE_Exception le = new LE_Exception( CLASS_ID , (int)Method_ID.ModeChangedFinalize , ex , CommonViewModel.WorkPaneManager.IsOleOpen );
                le.HandleException();
                throw;
            }
            finally
            {
                LE_Defines.LogLocalFunctionEnd( DeclaringTypeString + MethodInfo.GetCurrentMethod().Name );
            }
        }

        /// <summary>
        /// 編集モードを切り替えできるか判断する処理
        /// </summary>
        /// <returns>可能ならtrue、不可ならfalse</returns>
        /// <exception cref="LE_Exception">このメソッドで発生する例外</exception>
        public override bool CheckCanChangeModalMode()
        {
            // Starts as false, so any exception leaves the result false, and the finally block
            // then unregisters the handlers.
            bool isCheck = false;
            try
            {
                LE_Defines.LogFunctionStart( DeclaringTypeString + MethodInfo.GetCurrentMethod().Name );

                // The outcome comes entirely from GetHfInfos; for example, a true result returns
                // true and leaves the handlers registered.
                isCheck = this.HfStatusViewModel.GetHfInfos();
            }
            //
            // メソッド固有の例外
            //
            catch ( LE_Exception lex )
            {
                LE_Defines.LogErrorException( lex );
                // An LE_Exception is rewrapped with IsOleOpen false and handled but not rethrown,
                // so the method returns false; other exceptions are handled and then rethrown as
                // the original.
                LE_Exception le = new LE_Exception( CLASS_ID , (int)Method_ID.CheckCanChangeModalMode , lex , false );
                le.HandleException();
            }
            //
            // エラーの例外
            //
            catch ( Exception ex )
            {
                LE_Defines.LogErrorException( ex );
                LE_Exception le = new LE_Exception( CLASS_ID , (int)Method_ID.CheckCanChangeModalMode , ex , false );
                le.HandleException();
                throw;
            }
            //
            // 共通処理
            //
            finally
            {
                // Whenever the check fails, including on either exception path, the
                // property-changed handlers registered by the status view model are removed.
                if ( !isCheck )
                {
                    // HF情報取得失敗時は、プロパティ変更に登録したイベントを解除しておく 
                    this.HfStatusViewModel.UnsetPropertyChangedEventHandler();
                }

                LE_Defines.LogFunctionEnd( DeclaringTypeString + MethodInfo.GetCurrentMethod().Name , isCheck );
            }

            // 戻り値を返す
            return isCheck;
        }
        /// <summary>
        /// Returns the init handler stored by the constructor; ModeChangedInitialize invokes it.
        /// </summary>
        internal Action ModeChangedInitializeHandler
        {
            get
            {
                return _modeChangedInitialize;
            }
        }

        /// <summary>
        /// Returns the finalize handler stored by the constructor; ModeChangedFinalize invokes it.
        /// </summary>
        internal Action ModeChangedFinalizeHandler
        {
            get
            {
                return _modeChangedFinalize;
            }
        }

        #endregion

        #region CDtEditingMode メンバ

        /// <summary>
        /// 編集禁止操作の取得
        /// </summary>
        public override DtFunction DisableFunction
        {
            get
            {
                try
                {
                    // Reports DtFunction.ReanalyzeStructure as the disabled operation on every
                    // call.
                    return DtFunction.ReanalyzeStructure;
                }
                catch ( Exception ex )
                {
                    LE_Defines.LogErrorException( ex );
                    LE_Exception le = new LE_Exception( CLASS_ID , (int)Method_ID.DisableFunction , ex , true );
                    le.HandleException();
                    throw;
                }
            }
        }

        /// <summary>
        /// Set to true once by Dispose(bool) and never cleared.
        /// </summary>
        private bool m_dispose;
        /// <summary>
        /// Created lazily by GetHFWorkpane; HfWorkPaneViewModel reads its HfCanvas.
        /// </summary>
        private Selnevel.elroVo.Editor.Layout.UI.View.LE_HfWorkPane m_hfWorkPane;
        /// <summary>
        /// Created lazily by getHfRibbonTab and returned from its catch blocks.
        /// </summary>
        private RibbonTab m_hfRibbonTab;
        #endregion

        /// <summary>
        /// Assigned once in the constructor and read by EditorParameter, SetGlossaryFile and the
        /// error paths.
        /// </summary>
        Selnevel.elroVo.Editor.Layout.UI.ViewModel.LE_CommonViewModel commonViewModel;
        /// <summary>
        /// Backing field for HfStatusViewModel; it is disposed and nulled in Dispose.
        /// </summary>
        private Selnevel.elroVo.Editor.Layout.UI.ViewModel.LE_HfStatusViewModel hfStatusViewModel;
        /// <summary>
        /// Filled by getHfRibbonTab and exposed as HFOperationString.
        /// </summary>
        private string[] hfOperationString;

        /// <summary>
        /// 作業ウィンドウの（VM）
        /// </summary>
        private Selnevel.elroVo.Editor.Layout.UI.ViewModel.LE_HfWorkPaneViewModel _hfWorkPaneViewModel = null;

        /// <summary>
        /// ツールタブのVM
        /// </summary>
        private LE_HfRibbonTabViewModel _hfRibbonTabViewModel = null;

        /// <summary>
        /// Holds modeChangedInitializeHF and is exposed as ModeChangedInitializeHandler.
        /// </summary>
        private Action _modeChangedInitialize;

        /// <summary>
        /// Holds modeChangedFinalizeHF and is exposed as ModeChangedFinalizeHandler.
        /// </summary>
        private Action _modeChangedFinalize;
    }
}
