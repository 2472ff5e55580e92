/*
 * Keeps the editor's main window in a per-thread static field and exposes helpers built on it:
 * activating and restoring the window, reading Ctrl and Shift state, moving keyboard focus to
 * named panes, looking up and merging window resources, comparing doubles with a tolerance, and
 * converting point rectangles to pixels. Instance methods switch the editing mode through the
 * shared common status view model. The chain runs ChangeMode(string) to ChangeMode(CDtEditingMode)
 * to ChangeMode(CDtRibbonTabInfo), and every path ends in postChangeMode, which opens or restores
 * the ribbon. ReturnMode goes back to the tab saved when a modal tab was entered. SetWindow must
 * run on a thread before the static helpers that dereference s_window, and
 * SetCommonStatusViewModel must run before the instance mode methods.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Common
{
    /// <summary>
    /// Dispose only drops references held by this object and the calling thread's window field; the
    /// class owns no other resource that it releases.
    /// </summary>
    public class CDtUIUtility : IDisposable
    {
        #region 変数定義

        /// <summary>
        /// Because of ThreadStatic, each thread has its own copy of this field, so a window set on
        /// the UI thread is seen only there; on any other thread GetCurrentThreadWindow and
        /// GetDispatcher return null.
        /// </summary>
        [ThreadStatic]
        private static Window s_window = null;

        /// <summary>
        /// Absolute pack URI of the application icon inside this assembly; GetIcon converts it into
        /// a fresh ImageSource on every call.
        /// </summary>
        private static readonly Uri s_mainIconResource = new Uri("pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/ApplicationIcon/dt_editor.ico", UriKind.Absolute);

        /// <summary>
        /// Ribbon tab that was current when a modal tab was entered; ReturnMode goes back to it,
        /// and only ChangeMode(CDtRibbonTabInfo) assigns it.
        /// </summary>
        private CDtRibbonTabInfo m_returnRibbonTabInfo = null;

        /// <summary>
        /// Shared mode and ribbon state given by SetCommonStatusViewModel; the instance mode
        /// methods dereference it without a null check.
        /// </summary>
        private CDtCommonStatusViewModel m_commonStatusViewModel = null;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// Internal, so only this assembly creates instances; it only logs, and the view model must
        /// still be supplied through SetCommonStatusViewModel.
        /// </summary>
        internal CDtUIUtility()
        {
            try
            {
                // The log name comes from reflection as the declaring type, a dot and the method
                // name; for a constructor the method name is ".ctor", which gives
                // "CDtUIUtility..ctor".
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                // The end entry sits in finally, so it is written even when the code above throws.
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region IDisposeメンバ

        /// <summary>
        /// Runs the managed cleanup path, then tells the garbage collector not to run a finalizer
        /// for this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With disposing false, only the log entries are written. Clearing s_window affects only
        /// the calling thread's copy, which every instance on that thread shares, and it lets a
        /// later SetWindow store a new window.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                if (disposing)
                {
                    if (s_window != null)
                    {
                        s_window = null;
                    }

                    if (this.m_returnRibbonTabInfo != null)
                    {
                        this.m_returnRibbonTabInfo = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so Dispose never throws to its caller.
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region publicメソッド

        /// <summary>
        /// 自身のスレッドで生成されたWindowを取得します。
        /// </summary>
        /// <returns>自身のスレッドで生成されたWindow</returns>
        public static Window GetCurrentThreadWindow()
        {
            // Null until SetWindow has run on this thread, and null again after Dispose.
            return s_window;
        }

        /// <summary>
        /// アプリケーションが所有しているDispatcherを取得する。
        /// </summary>
        /// <returns>実行スレッドに関連付けられている Dispatcher</returns>
        public static System.Windows.Threading.Dispatcher GetDispatcher()
        {
            // With no window on this thread, the result is null rather than an exception, so
            // callers must check for null.
            if (s_window != null)
            {
                return s_window.Dispatcher;
            }
            return null;
        }

        /// <summary>
        /// 指定のウィンドウを前面に持て来させます
        /// </summary>
        /// <param name="i_activateWindow">アクティブにするWindo</param>
        public static void SetForeground(Window i_activateWindow)
        {
            // Delegates to the shared common UI helper so that both layers bring windows to the
            // front the same way.
            CDtCommonUIControlsUtility.SetForeground(i_activateWindow);
        }

        /// <summary>
        /// カレントアクティブにします。
        /// </summary>
        internal static void SetCurrentWindowActiveAndTopMostAndNormal()
        {
            // Needs s_window to be set. A minimized window is restored first so that the
            // activation below brings up a visible window.
            if (s_window.WindowState == WindowState.Minimized)
            {
                s_window.WindowState = WindowState.Normal;
            }

            if (!s_window.IsActive)
            {
                try
                {
                    s_window.Topmost = true;   // これがないとMessageBoxが背後に行ってしまう。
                    s_window.Activate();
                }
                finally
                {
                    // Topmost is reset in finally, so the window does not stay above other
                    // applications, even when Activate throws.
                    s_window.Topmost = false;
                }
            }
        }

        /// <summary>
        /// Ctrlキーが押された状態か、ラッパーメソッド.
        /// </summary>
        /// <returns></returns>
        public static bool IsCtrlKeyDown()
        {
            // Either Ctrl key counts; the state is read from the keyboard at the moment of the
            // call, not from an event.
            bool isCtrlDownL = Keyboard.IsKeyDown(Key.LeftCtrl);
            bool isCtrlDownR = Keyboard.IsKeyDown(Key.RightCtrl);

            if (isCtrlDownL || isCtrlDownR)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Shiftキーが押された状態か、ラッパーメソッド.
        /// </summary>
        /// <returns></returns>
        public static bool IsShiftKeyDown()
        {
            // Either Shift key counts, read at the moment of the call just as in IsCtrlKeyDown.
            bool isShiftDownL = Keyboard.IsKeyDown(Key.LeftShift);
            bool isShiftDownR = Keyboard.IsKeyDown(Key.RightShift);

            if (isShiftDownL || isShiftDownR)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// FrameworkContentElement の親 FrameworkElement 単一選択
        /// </summary>
        /// <param name="i_fce">階層ツリー内で検索を開始する FrameworkContentElement</param>
        /// <returns>指定された要素の親にあたる FrameworkElement (存在しない場合は null)</returns>
        public static FrameworkElement GetParentFrameworkElement(FrameworkContentElement i_fce)
        {
            // A null element yields null with no walk.
            if (i_fce == null)
            {
                return null;
            }

            FrameworkElement frameworkElement = null;
            // Climbs through content-element parents until it finds one whose parent is not a
            // content element. For example, Run, Paragraph and FlowDocument are passed through,
            // and the RichTextBox that holds the document is returned.
            for (FrameworkContentElement parent = i_fce; parent != null; )
            {
                var tmpParent = parent.Parent as FrameworkContentElement;
                if (tmpParent == null)
                {
                    // The as cast gives null when the top content element has no parent or a
                    // parent of another kind, so the method returns null in that case.
                    frameworkElement = parent.Parent as FrameworkElement;
                    break;
                }
                parent = tmpParent;
            }

            return frameworkElement;
        }

        /// <summary>
        /// Icon 単一選択
        /// </summary>
        /// <returns></returns>
        public static ImageSource GetIcon()
        {
            // A new converter is built for each call; the string form of the pack URI is converted
            // and cast to ImageSource.
            ImageSourceConverter converter = new ImageSourceConverter();
            return converter.ConvertFromString(s_mainIconResource.AbsoluteUri) as ImageSource;
        }

        /// <summary>
        /// 誤差を調整して大小比較を行います
        /// </summary>
        /// <param name="i_valueA"></param>
        /// <param name="i_valueB"></param>
        /// <param name="i_precision">調整精度</param>
        /// <returns></returns>
        public static int CompareAt(double i_valueA, double i_valueB, double i_precision)
        {
            // NaN, an infinite value, or a precision below double.Epsilon (zero and negative
            // values included) fall back to plain CompareTo, under which NaN sorts below every
            // number and equals itself.
            if (double.IsNaN(i_valueA) || double.IsNaN(i_valueB) || double.IsInfinity(i_valueA) || double.IsInfinity(i_valueB)
                || i_precision < double.Epsilon)
            {
                //可能な限りdoubleのCompareToベースで比較する
                return i_valueA.CompareTo(i_valueB);
            }

            //差が誤差の範囲内ならば2か所比較が行われるのを防ぐために、差がEqualであるとみなす。
            double difference = i_valueA - i_valueB;
            // The tolerance bound is inclusive. With A = 1.0005, B = 1.0 and precision 0.001, the
            // difference 0.0005 gives 0; with A = 1.002 the difference 0.002 exceeds the tolerance
            // and gives 1.
            if (Math.Abs(difference) <= i_precision)
            {
                return 0;
            }

            // Outside the tolerance, only the sign of A minus B decides: -1 when A is smaller, 1
            // when it is larger.
            return (difference < 0) ? -1 : 1;
        }

        /// <summary>
        /// List.FindResource() WhereEquals Key 単一選択
        /// </summary>
        /// <param name="i_resourceKey">キー</param>
        /// <returns>キーに対応する ResourceDictionary 内に存在するリソース</returns>
        public static Object FindResourceAtWindow(string i_resourceKey)
        {
            // A null key returns null. A non-null key searches the window's resources and then the
            // application's, and FindResource throws ResourceReferenceKeyNotFoundException when
            // the key is not found.
            if (i_resourceKey != null)
            {
                return s_window.FindResource(i_resourceKey);
            }
            return null;
        }

        /// <summary>
        /// Windowのリソースへ、リソースディクショナリを設定する
        /// </summary>
        /// <param name="i_resourceDictionary">ResourceDictionary</param>
        public static void SetResourceToWindow(ResourceDictionary i_resourceDictionary)
        {
            // The Contains check keeps the same dictionary instance from being merged twice; a
            // null dictionary is ignored.
            if (i_resourceDictionary != null && !s_window.Resources.MergedDictionaries.Contains(i_resourceDictionary))
            {
                s_window.Resources.MergedDictionaries.Add(i_resourceDictionary);
            }
        }

        /// <summary>
        /// デザインパネルのフォーカスの設定
        /// </summary>
        /// <param name="i_pane"></param>
        public static void SetFocusPane(DtPane i_pane)
        {
            try
            {
                // The pane argument is logged with the start entry so that focus changes can be
                // traced.
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_pane);

                FrameworkElement focusedElement;
                // Ribbon, Navigation and PropertyPane are found by element name under the window,
                // the work pane comes from the main view model, and MainWindow focuses the window
                // itself.
                switch (i_pane)
                {
                    case DtPane.Ribbon:
                        focusedElement = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<FrameworkElement>(s_window, "Ribbon");
                        Keyboard.Focus(focusedElement);
                        break;
                    case DtPane.NavigationPane:
                        focusedElement = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<FrameworkElement>(s_window, "Navigation");
                        Keyboard.Focus(focusedElement);
                        break;
                    case DtPane.WorkPane:
                        // Nothing is focused when the window's DataContext is not the main window
                        // view model or when it has no work pane.
                        var mainWindowViewModel = s_window.DataContext as CDtMainWindowViewModel;
                        if (mainWindowViewModel != null && mainWindowViewModel.WorkPane != null)
                        {
                            // The work-pane style of the current editing mode decides the target.
                            // A Scroll style focuses the named ScrollViewer inside the work pane,
                            // and any other style focuses the work pane itself.
                            DtWorkPaneStyle containerStyle = mainWindowViewModel.CommonStatusViewModel.ModeManager.CurrentEditingMode.WorkPaneInfo.WorkPaneStyle;
                            if (containerStyle == DtWorkPaneStyle.Scroll)
                            {
                                ScrollViewer sc = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<ScrollViewer>(mainWindowViewModel.WorkPane, "WorkPaneScrollViewer");
                                if (sc != null)
                                {
                                    Keyboard.Focus(sc);
                                    //少しの操作でフォーカスが外れないように、フォーカスを当てた場合は、子供にフォーカスを移さない。
                                }
                                else
                                {
                                    Keyboard.Focus(mainWindowViewModel.WorkPane);
                                }
                            }
                            else
                            {
                                Keyboard.Focus(mainWindowViewModel.WorkPane);
                            }
                        }
                        break;
                    case DtPane.PropertyPane:
                        focusedElement = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<FrameworkElement>(s_window, "PropertyPane");
                        Keyboard.Focus(focusedElement);
                        break;
                    case DtPane.MainWindow:
                        Keyboard.Focus(s_window);
                        break;
                    // A pane value not listed above does nothing.
                    default:
                        break;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 指定されたPaneにフォーカスがあるかを確認する
        /// </summary>
        /// <param name="i_pane"></param>
        /// <returns></returns>
        public static bool IsKeyboardFocusWithinDesignatedPane(DtPane i_pane)
        {
            // Starts false, so an unresolved pane, a missing view model or an unknown pane value
            // all report no focus.
            bool retValue = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_pane);

                // Resolves the target element in the same way as SetFocusPane, so each pane value
                // is checked against the element that SetFocusPane would focus; the two switches
                // must change together.
                FrameworkElement focusedElement = null;
                switch (i_pane)
                {
                    case DtPane.Ribbon:
                        focusedElement = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<FrameworkElement>(s_window, "Ribbon");
                        break;
                    case DtPane.NavigationPane:
                        focusedElement = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<FrameworkElement>(s_window, "Navigation");
                        break;
                    case DtPane.WorkPane:
                        CDtMainWindowViewModel mainWindowViewModel = s_window.DataContext as CDtMainWindowViewModel;
                        if (mainWindowViewModel != null && mainWindowViewModel.WorkPane != null)
                        {
                            DtWorkPaneStyle containerStyle = mainWindowViewModel.CommonStatusViewModel.ModeManager.CurrentEditingMode.WorkPaneInfo.WorkPaneStyle;
                            if (containerStyle == DtWorkPaneStyle.Scroll)
                            {
                                ScrollViewer sc = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<ScrollViewer>(mainWindowViewModel.WorkPane, "WorkPaneScrollViewer");
                                if (sc != null)
                                {
                                    focusedElement = sc;
                                }
                                else
                                {
                                    focusedElement = mainWindowViewModel.WorkPane;
                                }
                            }
                            else
                            {
                                focusedElement = mainWindowViewModel.WorkPane;
                            }
                        }
                        break;
                    case DtPane.PropertyPane:
                        focusedElement = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<FrameworkElement>(s_window, "PropertyPane");
                        break;
                    case DtPane.MainWindow:
                        focusedElement = s_window;
                        break;
                    default:
                        break;
                }
                if (focusedElement != null)
                {
                    // IsKeyboardFocusWithin is true when focus is on the element itself or on any
                    // descendant.
                    retValue = focusedElement.IsKeyboardFocusWithin;
                }
            }
            finally
            {
                // The result is logged in finally, so the log shows it even on the normal return
                // path.
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", retValue);
            }
            return retValue;
        }

        /// <summary>
        /// サムネイルナビゲーション ビューへフォーカスを設定する
        /// </summary>
        public static void SetFocusToThumbnailNavigationView()
        {
            // Does nothing unless the window's DataContext is the main window view model;
            // otherwise it focuses the first ListView found inside the thumbnail navigation view.
            CDtMainWindowViewModel viewModel = s_window.DataContext as CDtMainWindowViewModel;
            if (viewModel != null)
            {
                ListView lv = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<ListView>(viewModel.PanesViewModel.NavigationViewModel.ThumbnailNavigationView);
                if (lv != null)
                {
                    Keyboard.Focus(lv);
                }
            }
        }

        /// <summary>
        /// 選択されているリボンタブを取得する
        /// </summary>
        /// <returns></returns>
        public RibbonTab GetSelectedRibbonTab()
        {
            // The null-conditional chain returns null when InternalProperty or the current tab
            // info is null; otherwise the tab info's GetRibbonTab delegate supplies the tab.
            return this.m_commonStatusViewModel.InternalProperty?.CurrentRibbonTabInfo?.GetRibbonTab.Invoke();
        }

        /// <summary>
        /// 編集モードを変更する（編集のサブモードの場合、戻すモードを記憶する）.
        /// </summary>
        /// <param name="i_destinationModeKey">変更先のモードキー.</param>
        [CLSCompliant(false)]
        public void ChangeMode(string i_destinationModeKey)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_destinationModeKey);

                // An empty key is rejected just like null, with ArgumentNullException.
                if (string.IsNullOrEmpty(i_destinationModeKey))
                {
                    throw new ArgumentNullException(MethodBase.GetCurrentMethod().Name + " : i_destinationModeKey");
                }

                // The key is resolved through the mode manager; if the lookup yields null, the
                // next overload throws ArgumentNullException.
                CDtEditingMode destinationEditMode = m_commonStatusViewModel.ModeManager.GetEditMode(i_destinationModeKey);

                ChangeMode(destinationEditMode);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 編集モードを変更する（編集のサブモードの場合、戻すモードを記憶する）.
        /// </summary>
        /// <param name="i_editMode">変更先の編集モード</param>
        [CLSCompliant(false)]
        public void ChangeMode(CDtEditingMode i_editMode)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_editMode);

                if (i_editMode == null)
                {
                    throw new ArgumentNullException(MethodBase.GetCurrentMethod().Name + " : i_editMode");
                }

                // Non-modal modes always pass, while a modal mode first asks whether it may be
                // entered; a refusal leaves the current mode unchanged and throws nothing.
                bool bLogicalResult = true;
                if (i_editMode.IsModal)
                {
                    bLogicalResult = i_editMode.CheckCanChangeModalMode();
                }

                if (bLogicalResult)
                {
                    // The mode's start tab is used unless it is non-modal and its view model
                    // reports it hidden. In that case the first visible tab in list order is
                    // chosen, and if none is visible the start tab is used anyway.
                    CDtRibbonTabInfo targetRibbonTabInfo = i_editMode.RibbonInfo.StartRibbonTabInfo;
                    if (!targetRibbonTabInfo.IsModal && !(targetRibbonTabInfo.GetRibbonTab.Invoke().DataContext as IDtRibbonTabViewModel).IsVisible)
                    {
                        //リボンの表示可能かどうかに応じて表示するリボンを変更する
                        targetRibbonTabInfo = i_editMode.RibbonInfo.RibbonTabInfoList.Where(tabInfo => (tabInfo.GetRibbonTab.Invoke().DataContext as IDtRibbonTabViewModel).IsVisible).FirstOrDefault();
                        if (targetRibbonTabInfo == null)
                        {
                            //表示するリボンが見つからない場合、開始リボンを設定
                            targetRibbonTabInfo = i_editMode.RibbonInfo.StartRibbonTabInfo;
                        }
                    }

                    // Passes the chosen tab on, so mode changes by key or by mode object all go
                    // through the tab-level overload.
                    ChangeMode(targetRibbonTabInfo);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 編集モードを変更する（編集のサブモードの場合、戻すモードを記憶する）.
        /// </summary>
        /// <param name="i_destinationRibbonTabInfo">変更先のリボンタブ情報.</param>
        [CLSCompliant(false)]
        public void ChangeMode(CDtRibbonTabInfo i_destinationRibbonTabInfo)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_destinationRibbonTabInfo);

                if (i_destinationRibbonTabInfo == null)
                {
                    throw new ArgumentNullException(MethodBase.GetCurrentMethod().Name + " : i_destinationRibbonTabInfo");
                }

                // The current tab is saved only when entering a modal tab outside undo or redo, so
                // replaying history leaves the saved return point as it was.
                if (i_destinationRibbonTabInfo.IsModal)
                {
                    if (!this.m_commonStatusViewModel.UndoingRedoing)
                    {
                        m_returnRibbonTabInfo = m_commonStatusViewModel.InternalProperty.CurrentRibbonTabInfo;
                    }
                }

                // Tabs are compared by RibbonTabID; when the target is already current, neither
                // the tab nor the mode key changes, but postChangeMode still runs.
                if (!m_commonStatusViewModel.InternalProperty.CurrentRibbonTabInfo.RibbonTabID.Equals(i_destinationRibbonTabInfo.RibbonTabID))
                {
                    m_commonStatusViewModel.InternalProperty.CurrentRibbonTabInfo = i_destinationRibbonTabInfo;

                    // The editing mode key is taken from the new tab, so the mode manager's
                    // current mode follows the tab just set.
                    m_commonStatusViewModel.ModeManager.CurrentEditingModeKey = m_commonStatusViewModel.InternalProperty.CurrentRibbonTabInfo.EditModeKey;
                }

                postChangeMode();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// モード変更後の共通処理
        /// </summary>
        private void postChangeMode()
        {
            // modalModeを開始、終了させるイベントを取得する
            var ribbonViewModel = m_commonStatusViewModel?.InternalProperty?.CurrentRibbonTabInfo?.GetRibbonTab.Invoke()?.Ribbon?.DataContext as CDtRibbonViewModel;
            // The ribbon view model comes from the current tab's ribbon DataContext; a null
            // anywhere along the chain makes this a no-op.
            if (ribbonViewModel != null)
            {
                // The ribbon is adjusted only when both the previous and the current edit mode are
                // known.
                if (m_commonStatusViewModel?.InternalProperty?.BeforeEditMode != null)
                {
                    if (m_commonStatusViewModel?.InternalProperty?.CurrentEditMode != null)
                    {
                        //変更前がModalの場合は元に戻す
                        if (m_commonStatusViewModel.InternalProperty.BeforeEditMode.IsModal)
                        {
                            // Leaving a modal mode restores the ribbon's earlier minimized state.
                            // When moving from one modal mode to another, this step and the
                            // opening below both run.
                            ribbonViewModel.RecoverIsMinimized();
                        }

                        //変更後がModalの場合はリボンを開く
                        if (m_commonStatusViewModel.InternalProperty.CurrentEditMode.IsModal)
                        {
                            // Entering a modal mode opens the ribbon so that its tab is shown even
                            // when the ribbon was minimized.
                            ribbonViewModel.OpenRibbon();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// エディットモードを戻す処理.
        /// </summary>
        [CLSCompliant(false)]
        public void ReturnMode()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", m_returnRibbonTabInfo);

                // Starts from the tab saved by the last ChangeMode into a modal tab; that field is
                // dereferenced here, so a return point must exist.
                CDtRibbonTabInfo currentRibbonTabInfo = m_returnRibbonTabInfo;
                if (!(currentRibbonTabInfo.GetRibbonTab.Invoke().DataContext as IDtRibbonTabViewModel).IsVisible)    //Ribbonの表示状態に応じて表示を切り替える
                {
                    // When the saved tab is hidden, the first visible non-modal tab of the same
                    // edit mode is searched for, in the order of the edit mode list and its tab
                    // lists.
                    string editModekey = currentRibbonTabInfo.EditModeKey;
                    //表示されているリボンがない場合は使用可能なリボンの平モードを表示する
                    currentRibbonTabInfo = m_commonStatusViewModel.ModeManager.EditModeList.Where(eachEditMode => eachEditMode.EditModeKey.Equals(editModekey)).SelectMany(eachEditMode => eachEditMode.RibbonInfo.RibbonTabInfoList).Where(eachRibbonTabInfo => (eachRibbonTabInfo.GetRibbonTab.Invoke().DataContext as IDtRibbonTabViewModel).IsVisible && !eachRibbonTabInfo.IsModal).FirstOrDefault();
                    // If that edit mode has no such tab, the first visible non-modal tab of any
                    // edit mode is used.
                    if (currentRibbonTabInfo == null)
                    {
                        //使用可能なリボンがない場合
                        currentRibbonTabInfo = m_commonStatusViewModel.ModeManager.EditModeList.SelectMany(eachEditMode => eachEditMode.RibbonInfo.RibbonTabInfoList).Where(eachRibbonTabInfo => (eachRibbonTabInfo.GetRibbonTab.Invoke().DataContext as IDtRibbonTabViewModel).IsVisible && !eachRibbonTabInfo.IsModal).FirstOrDefault();
                    }
                }

                // The result is assigned even when it is null, and in that case the mode key below
                // is left unchanged.
                m_commonStatusViewModel.InternalProperty.CurrentRibbonTabInfo = currentRibbonTabInfo;

                if (currentRibbonTabInfo != null)
                {
                    m_commonStatusViewModel.ModeManager.CurrentEditingModeKey = currentRibbonTabInfo.EditModeKey;
                }

                // Runs the same ribbon open and restore step as ChangeMode.
                postChangeMode();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// サムネイルナビゲーション表示中かどうかを取得する
        /// </summary>
        /// <param name="i_commonStatusViewModel">共通ステータス　ビュー モデル</param>
        /// <returns></returns>
        [CLSCompliant(false)]
        public static bool IsThumbnailNavigationCurrent(CDtCommonStatusViewModel i_commonStatusViewModel)
        {
            // A null view model throws; otherwise the result depends only on the current
            // navigation tab.
            if (i_commonStatusViewModel == null)
            {
                throw new ArgumentNullException(nameof(i_commonStatusViewModel));
            }

            bool bisCurrent = false;

            // True only when a navigation tab is current and its style is Thumbnail; no current
            // tab gives false.
            if (i_commonStatusViewModel.InternalProperty.CurrentNavigationTabInfo != null
                && i_commonStatusViewModel.InternalProperty.CurrentNavigationTabInfo.NavigationStyle == DtNavigationStyle.Thumbnail)
            {
                bisCurrent = true;
            }

            return bisCurrent;
        }

        /// <summary>
        /// ナビゲーションタブを変更する(ナビゲーションパネルの表示状態を変更する)。
        /// </summary>
        /// <param name="i_navigationTabID">ナビゲーションタブID</param>
        [CLSCompliant(false)]
        public void ChangeNavigationTab(string i_navigationTabID)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_navigationTabID);

                // Null is rejected, while an empty ID goes on to the lookup and fails there unless
                // some tab has an empty ID.
                if (i_navigationTabID == null)
                {
                    throw new ArgumentNullException(MethodBase.GetCurrentMethod().Name + " : i_destinationModeKey");
                }

                CDtNavigationTabInfo navitabInfo = null;
                // Only the current editing mode's navigation tabs are searched, with ordinal
                // string equality, and the first match wins when IDs repeat.
                foreach (CDtNavigationTabInfo eachNavitabInfo in m_commonStatusViewModel.ModeManager.CurrentEditingMode.NavigationInfo.NavigationTabList)
                {
                    if (eachNavitabInfo.NavigationTabID == i_navigationTabID)
                    {
                        navitabInfo = eachNavitabInfo;
                        break;
                    }
                }

                // An ID missing from the current mode's list throws, and the current navigation
                // tab is left unchanged.
                if (navitabInfo == null)
                {
                    throw new ArgumentNullException(MethodBase.GetCurrentMethod().Name + " : navitabInfo notfound.");
                }
                // Replacing the current navigation tab info is what changes the navigation pane's
                // display.
                m_commonStatusViewModel.InternalProperty.CurrentNavigationTabInfo = navitabInfo;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Windowを前面に表示する
        /// </summary>
        public static void BringTopWindow()
        {
            // Only activates the window; unlike SetCurrentWindowActiveAndTopMostAndNormal, it
            // neither restores a minimized window nor toggles Topmost. It does nothing when no
            // window is set on this thread.
            if (s_window != null)
            {
                s_window.Activate();
            }
        }

        /// <summary>
        /// 最前面にあるWindowかどうかを判定する
        /// </summary>
        /// <returns></returns>
        public static bool IsTopWindow()
        {
            var retValue = false;
            Window currentWindow = GetCurrentThreadWindow();
            if (currentWindow != null)
            {
                // This thread's window handle is compared with the top modal window handle from
                // the helper; Equals on the boxed IntPtr values compares the handle numbers, so
                // the result is true only when this window itself is on top.
                WindowInteropHelper wih = new WindowInteropHelper(currentWindow);
                System.IntPtr topModalWindowHandle = CDtCommonUIControlsUtility.GetTopModalWindowHandle(currentWindow);
                if (Equals(topModalWindowHandle, wih.Handle))     //表示中のModalWindowが最上位のウィンドウかどうか
                {
                    retValue = true;
                }
            }
            return retValue;
        }

        /// <summary>
        /// Pt値からDeviceIndependentPixel値への変換
        /// </summary>
        /// <param name="i_pointRect">Rect</param>
        /// <returns>Rect</returns>
        public static Rect ConvertPtToPixel(Rect i_pointRect)
        {
            // Each value is cast to int before conversion, which drops the fraction toward zero.
            // For example, X = 10.9 converts as 10 and Width = -2.5 converts as -2.
            Rect retRect = new Rect(CIwUnitConverter.PtToDevPixel((int)i_pointRect.X), CIwUnitConverter.PtToDevPixel((int)i_pointRect.Y), CIwUnitConverter.PtToDevPixel((int)i_pointRect.Width),
                                    CIwUnitConverter.PtToDevPixel((int)i_pointRect.Height));
            return retRect;
        }

        #endregion

        #region ファイル内限定メソッド

        /// <summary>
        ///  WindowをDt内で生成されたWindowの中でのトップのWindowとする。
        /// </summary>
        /// <param name="i_window">親のWindow</param>
        internal static void SetWindow(Window i_window)
        {
            // The first window set on a thread is kept; later calls are ignored until Dispose
            // clears the field on that thread.
            if (s_window == null)
            {
                s_window = i_window;
            }
        }

        /// <summary>
        ///  CDtCommonStatusViewModelを設定する
        /// </summary>
        internal void SetCommonStatusViewModel(CDtCommonStatusViewModel i_commonStatusViewModel)
        {
            // Stores the reference as given, without a null check; all instance mode methods and
            // GetSelectedRibbonTab read it.
            m_commonStatusViewModel = i_commonStatusViewModel;
        }

        #endregion

        #region ログ用ToString

        /// <summary>
        /// パブリックメンバ情報の文字列表現（ログ用）を返します.
        /// </summary>	
        /// <returns>このインスタンスのパブリックメンバ情報を表す文字列.</returns>
        public override string ToString()
        {
            // Formats the thread's window and the saved return tab with the current culture; the
            // common status view model is not included.
            return string.Format(CultureInfo.CurrentCulture, "s_window: {0} m_returnRibbonTabInfo: {1} ", s_window, m_returnRibbonTabInfo);
        }
        #endregion
    }
}
