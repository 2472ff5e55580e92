/*
 * Holds the state of the blackout mode. This includes the marks kept per page, the indices
 * selected on the current page, a zoom value copied from the shared status view model, and the
 * HasBOM, HasBOMAllPage and HasSelectedObject flags that enable the select-all and delete
 * commands. The first read of CommonStatusViewModel subscribes one handler to the status view
 * model and its DocumentViewModel; that handler copies Zoom and forwards every change to the
 * blackout work pane view model. CloseBlackOutMode either turns the marks into redactions,
 * possibly after a prompt, or throws them away, and then saves settings and calls ReturnMode.
 * Applying runs through LE_ApplyRedactionsCommand, which calls back into
 * ApplyRedactionsCommandExecute; that method stores any failure in a field instead of throwing.
 * InvokeApplyRedactions reads the outcome back, and canvas and progress updates are queued onto
 * the dispatcher of the thread that built this object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Threading;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Editor.Integrate;
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Editor.Layout.UI.Command;
using Selnevel.elroVo.Editor.Layout.UI.Dialog;

namespace Selnevel.elroVo.Editor.Layout.UI.ViewModel
{
    /// <summary>
    /// The constructor stores only the owning mode and the current dispatcher, so the event
    /// subscription waits until CommonStatusViewModel is first read. Dispose removes that
    /// subscription and empties the mark and selection lists.
    /// </summary>
    public class LE_BlackOutStatusViewModel : CDtViewModelBase, IDisposable
    {
        #region public / internal-var

        public const double STD_RESOLUTION = 96.0;

        /// <summary>
        /// Point in inch.
        /// </summary>
        public const double POINTS_IN_INCH = 72.0;

        private const bool ISFW = true;
        /// <summary>
        /// Passed as the first argument of every LE_Exception raised here and of the message boxes
        /// that carry a method id, together with a Method_ID value, so the source of a failure can
        /// be traced to this class.
        /// </summary>
        private const int CLASS_ID = 10;

        /// <summary>
        /// Evaluated once per instance in a field initializer, where the current method is this
        /// class's constructor, so it yields this class's name; it prefixes every function start
        /// and end log entry.
        /// </summary>
        private readonly string DeclaringTypeString = MethodBase.GetCurrentMethod().DeclaringType.Name;

        /// <summary>
        /// Caps how many failed page numbers createErrorRedactMessage puts into the partial-failure
        /// message.
        /// </summary>
        public const int ERRORPAGEMESSAGE_MAXCOUNT = 5;

        /// <summary>
        /// Owning mode, source of the work pane view model, the common view model and
        /// EditorParameter; set once in the constructor and non-null after it returns normally.
        /// </summary>
        private LE_BlackOutMode blackOutMode = null;
        /// <summary>
        /// Null until SetPropertyChangedEventHandler subscribes and null again after
        /// UnsetPropertyChangedEventHandler; a non-null value means both PropertyChanged
        /// subscriptions are in place.
        /// </summary>
        private CDtCommonStatusViewModel m_commonStatusViewModel = null;
        private bool _disposed = false;
        /// <summary>
        /// Hand-off between ApplyRedactionsCommandExecute, which stores its failure here instead of
        /// throwing, and InvokeApplyRedactions, which rethrows it after the command returns.
        /// </summary>
        private Exception exceptionResult = null;
        /// <summary>
        /// Zero-based indices of pages for which ApplyRedaction reported a failure; shown once by
        /// InvokeApplyRedactions and then reset to null.
        /// </summary>
        private IList<int> m_errorReductionPage = null;
        /// <summary>
        /// Dispatcher of the thread that constructed this object; the two callback methods queue
        /// canvas and progress work onto it.
        /// </summary>
        private Dispatcher m_dispatcher = null;
        /// <summary>
        /// Created by InitializeProgress, handed to LE_ApplyRedactionsCommand, then completed and
        /// released by UpdateProgress.
        /// </summary>
        private LE_BlackoutProgressDialog progressDialog = null;

        /// <summary>
        /// Reads through to the owning mode on every access rather than caching; any failure is
        /// logged and rethrown wrapped in LE_Exception.
        /// </summary>
        internal LE_BlackOutWorkPaneViewModel BlackOutWorkPaneViewModel
        {
            get
            {
                try
                {
                    return blackOutMode.BlackOutWorkPaneViewModel;
                }
                catch (System.Exception ex)
                {
                     LE_Defines.LogErrorException(ex);
                     throw new LE_Exception(CLASS_ID, (int)Method_ID.get_BlackOutWorkPaneViewModel, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }

        internal LE_CommonViewModel CommonViewModel
        {
            get
            {
                try
                {
                    return blackOutMode.CommonViewModel;
                }
                catch (System.Exception ex)
                {
                     LE_Defines.LogErrorException(ex);
                     // Passes false rather than CommonViewModel.WorkPaneManager.IsOleOpen, because
                     // reading CommonViewModel here would enter this same failing getter again.
                     throw new LE_Exception(CLASS_ID, (int)Method_ID.get_CommonViewModel, ex, false);
                }
            }
        }

        /// <summary>
        /// The outer index is the page index: it is passed as the page to CreateRedaction and
        /// indexed with CurrentPageIndex in SelectAllBOM. Each inner list holds that page's marks.
        /// DeleteBOMOnAllPage and ClearInstances set it to null.
        /// </summary>
        internal List<List<LE_BlackOutMark>> BlackOutMarks { get; set; }
        /// <summary>
        /// Indices into the current page's mark list; DeselectAllBOM sorts and clears it in place,
        /// so it must be non-null whenever that method runs.
        /// </summary>
        internal List<int> SelectedBlackOutMarkIdxs { get; set; }
        internal List<PathGeometry> PathBOMGeometry { get; set; }
        public AdornerLayer Layer { get; set; }
        /// <summary>
        /// Tells CloseBlackOutMode what to do with existing marks: true applies them, false
        /// discards them, null asks the user. CloseBlackOutMode resets it to null on every exit.
        /// </summary>
        public bool? IsModeClosedByIntegrate { get; set; }

        #endregion public / internal-var

        #region public / internal-ReadOnly-property

        /// <summary>
        /// The first read performs the subscription, so any member that touches this property, such
        /// as LaunchBlackoutMode, also starts the flow of Zoom and document change events.
        /// </summary>
        internal CDtCommonStatusViewModel CommonStatusViewModel
        {
            get
            {
                try
                {
                    // After UnsetPropertyChangedEventHandler the field is null again, so a later
                    // read subscribes anew.
                    if (null == m_commonStatusViewModel)
                    {
                        SetPropertyChangedEventHandler();
                    }
                    return m_commonStatusViewModel;
                }
                catch (System.Exception ex)
                {
                     LE_Defines.LogErrorException(ex);
                     throw new LE_Exception(CLASS_ID, (int)Method_ID.get_CommonStatusViewModel, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }

        #endregion public / internal-ReadOnly-property

        #region public / internal-property

        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public double Zoom
        {
            get
            {
                try
                {
                    return _zoom;
                }
                catch (System.Exception ex)
                {
                     LE_Defines.LogErrorException(ex);
                     throw new LE_Exception(CLASS_ID, (int)Method_ID.get_Zoom, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
            private set
            {
                try
                {
                    // Raises the notification only on a real change, so repeated Zoom events
                    // carrying the same value stay silent.
                    if (_zoom != value)
                    {
                        _zoom = value;
                        NotifyPropertyChanged("Zoom");
                    }
                }
                catch (System.Exception ex)
                {
                     LE_Defines.LogErrorException(ex);
                     throw new LE_Exception(CLASS_ID, (int)Method_ID.set_Zoom, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }

        private double _zoom = 0;


        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public bool IsMarkAsRedactionClicked
        {
            get
            {
                try
                {
                    return isMarkAsRedactionClicked;
                }
                catch (System.Exception ex)
                {
                     LE_Defines.LogErrorException(ex);
                     throw new LE_Exception(CLASS_ID, (int)Method_ID.get_CurrentPageIndex, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    if (isMarkAsRedactionClicked != value)
                    {
                        isMarkAsRedactionClicked = value;
                    }
                }
                catch (System.Exception ex)
                {
                     LE_Defines.LogErrorException(ex);
                     throw new LE_Exception(CLASS_ID, (int)Method_ID.set_CurrentPageIndex, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }

        private bool isMarkAsRedactionClicked = false;

        private Brush bomRectFillBrush = null;
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public Brush BomRectFillBrush
        {
            get
            {
                try
                {
                    return bomRectFillBrush.Clone();
                }
                catch (System.Exception ex)
                {
                     LE_Defines.LogErrorException(ex);
                     throw new LE_Exception(CLASS_ID, (int)Method_ID.get_BomRectFillBrush, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    bomRectFillBrush = value;
                }
                catch (System.Exception ex)
                {
                     LE_Defines.LogErrorException(ex);
                     throw new LE_Exception(CLASS_ID, (int)Method_ID.set_BomRectFillBrush, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }

        private Brush bomRectStrokeBrush = null;
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public Brush BomRectStrokeBrush
        {
            get
            {
                try
                {
                    return bomRectStrokeBrush.Clone();
                }
                catch (System.Exception ex)
                {
                     LE_Defines.LogErrorException(ex);
                     throw new LE_Exception(CLASS_ID, (int)Method_ID.get_BomRectStrokeBrush, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    bomRectStrokeBrush = value;
                }
                catch (System.Exception ex)
                {
                     LE_Defines.LogErrorException(ex);
                     throw new LE_Exception(CLASS_ID, (int)Method_ID.set_BomRectStrokeBrush, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// Its R, G and B channels become the colour of every redaction created in
        /// ApplyRedactionsCommandExecute; the alpha channel is not used there.
        /// </summary>
        public Color BomColor { get; set; }

        /// <summary>
        /// Selects which of two confirmation texts GetBlackoutDialogResult shows; that method
        /// resets it to false after every prompt, whatever the answer.
        /// </summary>
        public bool IsApplyButtonClicked
        {
            get { return isApplyButtonClicked; }
            set { isApplyButtonClicked = value; }
        }

        private bool isApplyButtonClicked = false;

        #endregion public / internal-property

        #region constructor / destructor

        /// <summary>
        /// Requires a mode whose EditorParameter already carries a CommonStatusViewModel; otherwise
        /// an ArgumentNullException is raised, caught by the general catch and rethrown as
        /// LE_Exception.
        /// </summary>
        internal LE_BlackOutStatusViewModel(LE_BlackOutMode blackOutMode)
        {
            try
            {
                // A null mode short-circuits the check before EditorParameter is read.
                if (null == blackOutMode || blackOutMode.EditorParameter.CommonStatusViewModel == null)
                {
                    throw new ArgumentNullException("blackOutMode");
                }

                this.blackOutMode = blackOutMode;

                // Null means that CloseBlackOutMode will prompt the user unless a caller sets this
                // first.
                IsModeClosedByIntegrate = null;

                // Captured here so that callbacks later invoked from any thread can marshal their
                // work back to this thread.
                m_dispatcher = Dispatcher.CurrentDispatcher;
            }
            catch (LE_Exception lex)
            {
                LE_Defines.LogErrorException(lex);
                throw;
            }
            catch (System.Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                // this.blackOutMode is still null when the argument check fails, so the
                // short-circuit passes false instead of reading CommonViewModel through a null
                // mode.
                throw new LE_Exception(CLASS_ID, (int)Method_ID.LE_BlackOutStatusViewModel, ex, null != this.blackOutMode && CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Standard dispose pattern; the flag checked in Dispose(bool) makes a second call do
        /// nothing.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void SetPropertyChangedEventHandler()
        {
            try
            {
                // Start and end are logged with the class-qualified method name; the end entry is
                // written from finally, so it appears on every exit path.
                LE_Defines.LogFunctionStart(this.DeclaringTypeString + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                if (null == m_commonStatusViewModel)
                {
                    m_commonStatusViewModel = blackOutMode.EditorParameter.CommonStatusViewModel;
                    m_commonStatusViewModel.PropertyChanged += commonStatusViewModelPropertyChangedEventHandler;
                    m_commonStatusViewModel.DocumentViewModel.PropertyChanged += commonStatusViewModelPropertyChangedEventHandler;
                }

                return;
            }
            catch (LE_Exception lex)
            {
                LE_Defines.LogErrorException(lex);
                lex.HandleException();
                return;
            }
            catch (System.Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                LE_Exception lex = new LE_Exception(CLASS_ID, (int)Method_ID.SetPropertyChangedEventHandler, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
                lex.HandleException();
                return;
            }
            finally
            {
                LE_Defines.LogFunctionEnd(this.DeclaringTypeString + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void UnsetPropertyChangedEventHandler()
        {
            try
            {
                LE_Defines.LogFunctionStart(this.DeclaringTypeString + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                if (null != m_commonStatusViewModel)
                {
                    m_commonStatusViewModel.PropertyChanged -= commonStatusViewModelPropertyChangedEventHandler;
                    m_commonStatusViewModel.DocumentViewModel.PropertyChanged -= commonStatusViewModelPropertyChangedEventHandler;

                    m_commonStatusViewModel = null;
                }

                return;
            }
            catch (LE_Exception lex)
            {
                LE_Defines.LogErrorException(lex);
                lex.HandleException();
                return;
            }
            catch (System.Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                LE_Exception lex = new LE_Exception(CLASS_ID, (int)Method_ID.UnsetPropertyChangedEventHandler, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
                lex.HandleException();
                return;
            }
            finally
            {
                LE_Defines.LogFunctionEnd(this.DeclaringTypeString + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Managed cleanup runs only when called with true, from Dispose(); _disposed is set in
        /// both cases, so the work happens at most once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    ClearInstances();
                }
                _disposed = true;
            }
        }

        /// <summary>
        /// Unsubscribes first, then empties each page list before dropping the outer list and
        /// clears the selection list before dropping it, so any other holder of those same list
        /// objects also sees them empty.
        /// </summary>
        internal void ClearInstances()
        {
            try
            {
                UnsetPropertyChangedEventHandler();

                if (null != PathBOMGeometry)
                {
                    PathBOMGeometry = null;
                }

                if (null != BlackOutMarks)
                {
                    foreach (var v in BlackOutMarks)
                    {
                        v.Clear();
                    }
                    BlackOutMarks = null;
                }

                if (null != SelectedBlackOutMarkIdxs)
                {
                    SelectedBlackOutMarkIdxs.Clear();
                    SelectedBlackOutMarkIdxs = null;
                }
            }
            finally
            {}
        }
        #endregion constructor / destructor

        #region handler

        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void commonStatusViewModelPropertyChangedEventHandler(object i_sender, PropertyChangedEventArgs i_args)
        {
            try
            {
                if (i_sender is CDtCommonStatusViewModel)
                {
                    CDtCommonStatusViewModel temp = (i_sender as CDtCommonStatusViewModel);

                    switch (i_args.PropertyName)
                    {
                        case "Zoom":
                            Zoom = temp.Zoom;
                            break;
                    }
                }

                // Forwarding waits until the work pane exists; events that arrive before that only
                // update Zoom.
                if (null != blackOutMode.BlackOutWorkPane)
                {
                    BlackOutWorkPaneViewModel.blackOutStatusViewModelPropertyChanged(i_sender, i_args);
                }
                return;
            }
            catch (LE_Exception lex)
            {
                LE_Defines.LogErrorException(lex);
                lex.HandleException();
                return;
            }
            catch (System.Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                LE_Exception lex = new LE_Exception(CLASS_ID, (int)Method_ID.commonStatusViewModelPropertyChangedEventHandler, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
                lex.HandleException();
                return;
            }
            finally
            {
            }
        }

        #endregion handler

        #region private /internal-method

        /// <summary>
        /// Returns false after showing a message when CanLaunchBlackout rejects the document,
        /// otherwise true. When launch is allowed but annotations are hidden, it shows a notice and
        /// turns annotation display on, still returning true.
        /// </summary>
        internal bool LaunchBlackoutMode()
        {
            bool? result = null;

            try
            {
                result = true;
                // Reading CommonStatusViewModel here also performs the lazy subscription if it has
                // not happened yet.
                if (!LE_CanLaunchBlackoutCommand.CanLaunchBlackout(CommonStatusViewModel.DocumentViewModel.DocumentModel, CommonViewModel.TaskScheduler))
                {
                    LE_MessageBox.ShowMessage("GL_DON_0100_0131", CLASS_ID, (int)Method_ID.LaunchBlackoutMode);
                    result = false;
                }

                if (result == true && !CommonStatusViewModel.DisplayedAnnotation)
                {
                    LE_MessageBox.ShowMessage("GL_DON_0100_0148", CLASS_ID, (int)Method_ID.LaunchBlackoutMode);
                    CommonStatusViewModel.DisplayedAnnotation = true;
                }
                // result is assigned on every path that reaches this line, so Value cannot fail.
                return result.Value;
            }
            catch (LE_Exception lex)
            {
                LE_Defines.LogErrorException(lex);
                throw;
            }
            catch (System.Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.LaunchBlackoutMode, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            }

        }

        /// <summary>
        /// Clears search state. Then, only if some page has marks, it applies or discards them
        /// according to IsModeClosedByIntegrate. Settings are saved and ReturnMode is called
        /// whether or not marks existed.
        /// </summary>
        internal void CloseBlackOutMode()
        {
            try
            {
                LE_Defines.LogLocalFunctionStart(this.DeclaringTypeString + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                CommonViewModel.SearchClosedExecute(null);
                CommonViewModel.ResetSearchInfo();
                if (HasBOMAllPage)
                {
                    if (IsModeClosedByIntegrate == true)
                    {
                        // InitializeProgress must come before InvokeApplyRedactions, because the
                        // command is built with the progressDialog field it fills.
                        InitializeProgress();
                        InvokeApplyRedactions();
                    }
                    else if (IsModeClosedByIntegrate == false)
                    {
                        // Deselecting must come first: DeleteBOMOnAllPage sets
                        // SelectedBlackOutMarkIdxs to null, and DeselectAllBOM reads its Count.
                        DeselectAllBOM();
                        DeleteBOMOnAllPage();
                    }
                    else
                    {
                        // No caller decision, so the user is asked; Yes applies and any other
                        // answer discards the marks.
                        bool? blackoutDIalogResult = GetBlackoutDialogResult();
                        if (blackoutDIalogResult == true)
                        {
                            InitializeProgress();
                            InvokeApplyRedactions();
                        }
                        else
                        {
                            DeselectAllBOM();
                            DeleteBOMOnAllPage();
                        }
                    }
                }
                // Reached only when the steps above did not throw; a failed apply skips the
                // settings save and ReturnMode.
                CommonViewModel.SaveSettings(LE_CommonViewModel.m_blackoutUserSettingsPath);
                blackOutMode.EditorParameter.UiUtility.ReturnMode();
            }
            catch (LE_Exception lex)
            {
                LE_Defines.LogErrorException(lex);
                throw;
            }
            catch (System.Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.CloseBlackOutMode, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
                // Reset on success and on failure, so the next close prompts again unless a caller
                // sets the flag.
                IsModeClosedByIntegrate = null;
                LE_Defines.LogLocalFunctionEnd(this.DeclaringTypeString + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Removes every mark's visual from the canvas, drops each mark's Instance and Bounds,
        /// empties and releases all page lists and the selection, and turns off all three flags.
        /// Requires BlackOutMarks to be non-null. Afterwards it is null, so SelectAllBOM and
        /// ApplyRedactionsCommandExecute need it reassigned before they run again.
        /// </summary>
        internal void DeleteBOMOnAllPage()
        {
            try
            {
                BlackOutWorkPaneViewModel.WorkPaneCanvas.Children.Clear();
                foreach (var blackOutMarkList in BlackOutMarks)
                {
                    foreach (var blackOut in blackOutMarkList)
                    {
                        blackOut.Instance = null;
                        blackOut.Bounds = null;
                    }
                    blackOutMarkList.Clear();
                }
                BlackOutMarks = null;

                SelectedBlackOutMarkIdxs = null;
                HasBOM = false;
                HasBOMAllPage = false;
                HasSelectedObject = false;
            }
            catch (LE_Exception lex)
            {
                LE_Defines.LogErrorException(lex);
                throw;
            }
            catch (System.Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.DeleteBOMOnAllPage, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            }
        }

        private bool hasSelectedObject;
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public bool HasSelectedObject
        {
            get
            {
                return hasSelectedObject;
            }
            set
            {
                try
                {
                    hasSelectedObject = value;
                    return;
                }
                catch (LE_Exception lex)
                {
                    LE_Defines.LogErrorException(lex);
                    lex.HandleException();
                    return;
                }
                catch (System.Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    LE_Exception lex = new LE_Exception(CLASS_ID, (int)Method_ID.set_HasSelectedObject, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
                    lex.HandleException();
                    return;
                }
                finally
                {
                    NotifyPropertyChanged("HasSelectedObject");
                }
            }
        }

        private bool hasBOM;
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public bool HasBOM
        {
            get
            {
                return hasBOM;
            }
            set
            {
                try
                {
                    hasBOM = value;
                    return;
                }
                catch (LE_Exception lex)
                {
                    LE_Defines.LogErrorException(lex);
                    lex.HandleException();
                    return;
                }
                catch (System.Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    LE_Exception lex = new LE_Exception(CLASS_ID, (int)Method_ID.set_HasBOM, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
                    lex.HandleException();
                    return;
                }
                finally
                {
                    NotifyPropertyChanged("HasBOM");
                }
            }
        }

        private bool hasBOMAllPage;
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public bool HasBOMAllPage
        {
            get
            {
                return hasBOMAllPage;
            }
            set
            {
                try
                {
                    hasBOMAllPage = value;
                    return;
                }
                catch (LE_Exception lex)
                {
                    LE_Defines.LogErrorException(lex);
                    lex.HandleException();
                    return;
                }
                catch (System.Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    LE_Exception lex = new LE_Exception(CLASS_ID, (int)Method_ID.set_HasBOMAllPage, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
                    lex.HandleException();
                    return;
                }
                finally
                {
                    NotifyPropertyChanged("HasBOMAllPage");
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public LE_WorkpaneManager WorkPaneManager
        {
            get
            {
                try
                {
                    return CommonViewModel.WorkPaneManager;
                }
                catch (LE_Exception lex)
                {
                    LE_Defines.LogErrorException(lex);
                    throw;
                }
                catch (System.Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_WorkPaneManager, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// BeginInvoke queues ClearWorkPane on the captured dispatcher and returns at once, so the
        /// canvas is cleared later on the constructing thread, not during this call. Handed to the
        /// apply command as its clear callback.
        /// </summary>
        private void ClearWorkPaneCallBack()
        {
            try
            {
                if (m_dispatcher != null)
                {
                    m_dispatcher.BeginInvoke(new ClearWorkPaneDelegate(ClearWorkPane));
                }
            }
            catch (LE_Exception lex)
            {
                LE_Defines.LogErrorException(lex);
                throw;
            }
            catch (System.Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.ClearWorkPaneCallBack, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
        }

        /// <summary>
        /// Removes all visuals from the work pane canvas; the mark data lists themselves are not
        /// touched.
        /// </summary>
        private void ClearWorkPane()
        {
            try
            {
                BlackOutWorkPaneViewModel.WorkPaneCanvas.Children.Clear();
            }
            catch (LE_Exception lex)
            {
                LE_Defines.LogErrorException(lex);
                throw;
            }
            catch (System.Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.ClearWorkPane, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
        }

        /// <summary>
        /// Creates the progress dialog owned by the current thread's window but does not show it;
        /// it must run before InvokeApplyRedactions, which passes the dialog to the command.
        /// </summary>
        internal void InitializeProgress()
        {
            try
            {
                progressDialog = new LE_BlackoutProgressDialog();
                progressDialog.Owner = CDtUIUtility.GetCurrentThreadWindow();
            }
            catch (LE_Exception lex)
            {
                LE_Defines.LogErrorException(lex);
                throw;
            }
            catch (System.Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.InitializeProgress, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
        }

        /// <summary>
        /// Queues UpdateProgress on the captured dispatcher. ApplyRedactionsCommandExecute calls
        /// this from its finally block, so the dialog is completed whether applying succeeded or
        /// failed.
        /// </summary>
        private void UpdateProgressCallBack()
        {
            try
            {
                if (m_dispatcher != null)
                {
                    m_dispatcher.BeginInvoke(new BOMUpdateProgressDelegate(UpdateProgress));
                }
            }
            catch (LE_Exception lex)
            {
                LE_Defines.LogErrorException(lex);
                throw;
            }
            catch (System.Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.UpdateProgressCallBack, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
        }

        /// <summary>
        /// Dropping the reference after ApplyRedactionsComplete makes a repeated call do nothing.
        /// </summary>
        public void UpdateProgress()
        {
            try
            {
                if (progressDialog != null)
                {
                    progressDialog.ApplyRedactionsComplete();
                    progressDialog = null;
                }
            }
            catch (LE_Exception lex)
            {
                LE_Defines.LogErrorException(lex);
                throw;
            }
            catch (System.Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.UpdateProgress, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
        }

        /// <summary>
        /// Builds the apply command from ApplyRedactionsCommandExecute and the two dispatcher
        /// callbacks, runs it, clears the rectangle geometry group, then reports the outcome.
        /// exceptionResult is cleared first so that an earlier run's failure is not rethrown.
        /// </summary>
        internal void InvokeApplyRedactions()
        {
            try
            {
                exceptionResult = null;
                ApplyRedactionsArgs arg = new ApplyRedactionsArgs(ApplyRedactionsCommandExecute, UpdateProgressCallBack, ClearWorkPaneCallBack);
                LE_ApplyRedactionsCommand applyRedactionsCommand = new LE_ApplyRedactionsCommand(CommonViewModel.TaskScheduler, arg, progressDialog);
                applyRedactionsCommand.ApplyRedactionOperation();
                // Cleared before the stored exception is rethrown, so this also happens when
                // applying failed.
                if (this.WorkPaneManager.RectGeometryGroup != null)
                {
                    WorkPaneManager.RectGeometryGroup.Children.Clear();
                }
                // ApplyRedactionsCommandExecute stores its failure instead of throwing, and
                // rethrowing here hands it to this caller. An LE_Exception goes to the first
                // catch, which shows the generic failure message; any other type is wrapped
                // without that message.
                if (exceptionResult != null)
                    throw exceptionResult;

                // Partial failure: redactions ran, but some pages failed. The message lists those
                // pages 1-based, at most five, and the list is cleared so it is shown only once.
                if (m_errorReductionPage != null && 0 < m_errorReductionPage.Count)
                {
                    string message = createErrorRedactMessage(m_errorReductionPage);
                    LE_MessageBox.ShowMessage("GL_DON_0100_0150", message);
                    m_errorReductionPage = null;
                }
            }
            catch (LE_Exception lex)
            {
                LE_MessageBox.ShowMessage("GL_DON_0100_0149");
                LE_Defines.LogErrorException(lex);
                throw;
            }
            catch (System.Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.InvokeApplyRedactions, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
        }

        /// <summary>
        /// Recomputes HasBOMAllPage from the mark lists: it is true when any page list is
        /// non-empty. Example: page lists of sizes 0, 2 and 0 give true; all empty lists or a null
        /// outer list give false. The property is first set to false, so two notifications can
        /// fire.
        /// </summary>
        public void SetEnableApply()
        {
            try
            {
                LE_Defines.LogFunctionStart(this.DeclaringTypeString + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                this.HasBOMAllPage = false;
                if (null != BlackOutMarks)
                {
                    if (BlackOutMarks.Where(x => 0 < x.Count).Select(x => x).ToList().Count > 0)
                    {
                        this.HasBOMAllPage = true;
                    }
                }
                return;
            }
            catch (LE_Exception lex)
            {
                LE_Defines.LogErrorException(lex);
                throw;
            }
            catch (System.Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.SetEnableApply, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
                LE_Defines.LogFunctionEnd(this.DeclaringTypeString + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void ApplyRedactionsCommandExecute(ApplyRedactionsArgs arArgs)
        {
            // Declared outside the try so the outer finally can call it; it stays null, and no
            // callback fires, when arArgs is null.
            BOMUpdateProgressCallBack BOMUpdateProgressEventMethod = null;
            try
            {
                LE_Defines.LogFunctionStart(this.DeclaringTypeString + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, arArgs);
                if (null == arArgs)
                {
                    throw new ArgumentNullException("arArgs");
                }
                ClearWorkPaneCallBack clearWorkPaneCallback = arArgs.ClearWorkPaneCallback;
                BOMUpdateProgressEventMethod = arArgs.UpdateProgressCallback;

                List<int> blackOutSuccessPageList = new List<int>();

                try
                {
                    // The outer loop index is the page number passed to CreateRedaction.
                    for (int currentPage = 0; currentPage < BlackOutMarks.Count; currentPage++)
                    {
                        for (int i = 0; i < BlackOutMarks[currentPage].Count; i++)
                        {
                            // The four corners of the mark's bounds are copied into a CDtQuad, so
                            // each mark becomes its own single-quad redaction.
                            Point ptTopLeftBlackOut = new Point(BlackOutMarks[currentPage][i].Bounds.TopLeft.X, BlackOutMarks[currentPage][i].Bounds.TopLeft.Y);
                            Point ptTopRightBlackOut = new Point(BlackOutMarks[currentPage][i].Bounds.TopRight.X, BlackOutMarks[currentPage][i].Bounds.TopRight.Y);
                            Point ptBottomLeftBlackOut = new Point(BlackOutMarks[currentPage][i].Bounds.BottomLeft.X, BlackOutMarks[currentPage][i].Bounds.BottomLeft.Y);
                            Point ptBottomRightBlackOut = new Point(BlackOutMarks[currentPage][i].Bounds.BottomRight.X, BlackOutMarks[currentPage][i].Bounds.BottomRight.Y);

                            CDtQuad blackOutBounds = new CDtQuad(ptTopLeftBlackOut, ptTopRightBlackOut, ptBottomLeftBlackOut, ptBottomRightBlackOut);
                            CDtQuad[] array = new CDtQuad[] { blackOutBounds };
                            byte byteRed = Convert.ToByte(0);
                            byte byteGreen = Convert.ToByte(0);
                            byte byteBlue = Convert.ToByte(0);
                            if (BomColor != null)
                            {
                                byteRed = Convert.ToByte(BomColor.R);
                                byteGreen = Convert.ToByte(BomColor.G);
                                byteBlue = Convert.ToByte(BomColor.B);
                            }

                            // Packs red into the low byte, green into the next and blue into the
                            // third. Example: R=255, G=128, B=0 gives 255 + 32768 + 0 = 33023.
                            int color = byteRed + (byteGreen << 8) + (byteBlue << 16);
                            LE_ApplyRedactionsCommand.CreateRedaction(currentPage, array, color, CommonStatusViewModel.DocumentViewModel.DocumentModel);
                        }
                        // A page is recorded only after all of its marks were created; pages with
                        // no marks are recorded as well.
                        blackOutSuccessPageList.Add(currentPage);
                    }
                }
                catch
                {
                    // Any failure calls ClearRedactions on the document before rethrowing, so
                    // ApplyRedaction below is skipped.
                    LE_ApplyRedactionsCommand.ClearRedactions(CommonStatusViewModel.DocumentViewModel.DocumentModel);
                    throw;
                }
                finally
                {
                    // Runs on success and on failure: every page list is emptied and the canvas
                    // clear is queued, so the pane ends with no marks either way.
                    foreach (var blackOutMarkList in BlackOutMarks)
                    {
                        blackOutMarkList.Clear();
                    }
                    clearWorkPaneCallback();
                }

                if (0 < blackOutSuccessPageList.Count)
                {
                    // Returns the pages that failed to apply; InvokeApplyRedactions reports them
                    // to the user.
                    m_errorReductionPage = LE_ApplyRedactionsCommand.ApplyRedaction(blackOutSuccessPageList.ToArray(), CommonStatusViewModel.DocumentViewModel.DocumentModel);
                }
            }
            catch (Exception ex)
            {
                exceptionResult = ex;
            }
            finally
            {
                // Runs even after a failure, so the document counts as modified and undo history
                // is dropped whether or not the redactions were applied.
                this.blackOutMode.EditorParameter.SaveManager.ModifiedExceptUndoRedo();
                this.blackOutMode.EditorParameter.UndoRedoManager.ClearBuffer();
                HasBOM = false;
                HasBOMAllPage = false;
                HasSelectedObject = false;
                CommonViewModel.IsWordSearched = false;
                if (BOMUpdateProgressEventMethod != null)
                {
                    BOMUpdateProgressEventMethod();
                }
                LE_Defines.LogFunctionEnd(this.DeclaringTypeString + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        private CDtIntegrateRelayCommand deleteCommand = null;
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand DeleteCommand
        {
            get
            {
                try
                {
                    if (null == deleteCommand)
                    {
                        deleteCommand = new CDtIntegrateRelayCommand(DeleteRedactionsCommand, canExecuteDeleteRedactions, CommonStatusViewModel);
                    }
                }
                catch (LE_Exception lex)
                {
                    LE_Defines.LogErrorException(lex);
                    lex.HandleException();
                }
                catch (System.Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    LE_Exception lex = new LE_Exception(CLASS_ID, (int)Method_ID.get_DeleteCommand, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
                    lex.HandleException();
                }
                return deleteCommand;
            }
        }

        /// <summary>
        /// Shows one of two confirmations, depending on IsApplyButtonClicked, and returns true only
        /// for Yes; any other answer gives false, never null. IsApplyButtonClicked is reset in
        /// finally.
        /// </summary>
        internal bool? GetBlackoutDialogResult()
        {
            bool? result = null;
            try
            {
                LE_Defines.LogFunctionStart(this.DeclaringTypeString + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                var messageResult = IsApplyButtonClicked ? LE_MessageBox.ShowMessage("GL_DON_0100_0146") : LE_MessageBox.ShowMessage("GL_DON_0100_0147");
                result = (messageResult == Library.UI.DtMessageResult.Yes);
                return result;
            }
            catch (LE_Exception lex)
            {
                // Affects only the value logged in finally; the exception is still rethrown.
                result = false;
                LE_Defines.LogErrorException(lex);
                throw;
            }
            catch (System.Exception ex)
            {
                result = false;
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.GetBlackoutDialogResult, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
                IsApplyButtonClicked = false;
                LE_Defines.LogFunctionEnd(this.DeclaringTypeString + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, result);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool canExecuteDeleteRedactions(object parameter)
        {
            bool result = false;
            try
            {
                result = this.HasSelectedObject;
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
            }
            finally
            {
            }
            return result;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void DeleteRedactionsCommand(object parameter)
        {
            try
            {
                this.BlackOutWorkPaneViewModel.DeleteSelectedBOM();
                return;
            }
            catch (LE_Exception lex)
            {
                LE_Defines.LogErrorException(lex);
                lex.HandleException();
                return;
            }
            catch (System.Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                LE_Exception lex = new LE_Exception(CLASS_ID, (int)Method_ID.DeleteRedactionsCommand, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
                lex.HandleException();
                return;
            }
            finally
            {
            }
        }

        private CDtIntegrateRelayCommand selectAllCommand = null;
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand SelectAllCommand
        {
            get
            {
                try
                {
                    if (null == selectAllCommand)
                    {
                        selectAllCommand = new CDtIntegrateRelayCommand(SelectAllRedactionsCommandExecute, selectAllCanExecute, CommonStatusViewModel);
                    }
                }
                catch (LE_Exception lex)
                {
                    LE_Defines.LogErrorException(lex);
                    lex.HandleException();
                }
                catch (System.Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    LE_Exception lex = new LE_Exception(CLASS_ID, (int)Method_ID.get_SelectAllCommand, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
                    lex.HandleException();
                }
                return selectAllCommand;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void SelectAllRedactionsCommandExecute(object parameter)
        {
            try
            {
                SelectAllBOM();
                return;
            }
            catch (LE_Exception lex)
            {
                LE_Defines.LogErrorException(lex);
                lex.HandleException();
                return;
            }
            catch (System.Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                LE_Exception lex = new LE_Exception(CLASS_ID, (int)Method_ID.SelectAllRedactionsCommandExecute, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
                lex.HandleException();
                return;
            }
            finally
            {
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool selectAllCanExecute(object parameter)
        {
            bool result = false;
            try
            {
                result = this.HasBOM;
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
            }
            finally
            {
            }
            return result;
        }

        /// <summary>
        /// Has the work pane mark the target, then raises all three flags, so the select-all and
        /// delete commands become executable. IsMarkAsRedactionClicked is cleared in finally, even
        /// on failure.
        /// </summary>
        internal void MarkAsRedactionTargetCommand()
        {
            try
            {
                this.BlackOutWorkPaneViewModel.MarkAsRedactionTarget();
                this.HasBOM = true;
                this.HasBOMAllPage = true;
                this.HasSelectedObject = true;
            }
            catch (LE_Exception lex)
            {
                LE_Defines.LogErrorException(lex);
                throw;
            }
            catch (System.Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.MarkAsRedactionTargetCommand, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
                IsMarkAsRedactionClicked = false;
            }
        }

        /// <summary>
        /// Selects only the marks on the current page. It clears the old selection, then records
        /// each index and draws its selection border; three marks on the current page give indices
        /// 0, 1 and 2. Needs BlackOutMarks non-null and a current page index within its range.
        /// </summary>
        public void SelectAllBOM()
        {
            try
            {
                LE_Defines.LogFunctionStart(this.DeclaringTypeString + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                DeselectAllBOM();
                for (int i = 0; i < BlackOutMarks[CommonStatusViewModel.DocumentViewModel.CurrentPageIndex].Count; i++)
                {
                    BlackOutWorkPaneViewModel.AddObjectIndex(i);
                    BlackOutWorkPaneViewModel.UpdateSelectionBorderBOM(i, true);
                }
            }
            catch (LE_Exception lex)
            {
                LE_Defines.LogErrorException(lex);
                throw;
            }
            catch (System.Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.SelectAllBOM, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
                LE_Defines.LogFunctionEnd(this.DeclaringTypeString + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Sorts the selection and removes borders from the highest index down, empties the
        /// selection, rebuilds the geometry group, and clears the highlight points unless
        /// IsMarkAsRedactionClicked is set. HasSelectedObject ends up false on every successful
        /// call.
        /// </summary>
        public void DeselectAllBOM()
        {
            try
            {
                LE_Defines.LogFunctionStart(this.DeclaringTypeString + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // SelectedBlackOutMarkIdxs must be non-null at this point.
                if (SelectedBlackOutMarkIdxs.Count > 0)
                {
                    SelectedBlackOutMarkIdxs.Sort();
                    for (int i = SelectedBlackOutMarkIdxs.Count - 1; i >= 0; i--)
                    {
                        BlackOutWorkPaneViewModel.UpdateSelectionBorderBOM(SelectedBlackOutMarkIdxs[i], false);
                    }
                    SelectedBlackOutMarkIdxs.Clear();
                }

                CommonViewModel.PrepareGeometryGroup();
                if (!IsMarkAsRedactionClicked)
                {
                    CommonViewModel.WorkPaneManager.HighlightPointLists.Clear();
                }

                HasSelectedObject = false;
            }
            catch (LE_Exception lex)
            {
                LE_Defines.LogErrorException(lex);
                throw;
            }
            catch (System.Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.DeselectAllBOM, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
                LE_Defines.LogFunctionEnd(this.DeclaringTypeString + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Lists up to ERRORPAGEMESSAGE_MAXCOUNT pages, 1-based and comma-separated, and drops the
        /// rest without a marker. Example: [0, 2, 5, 7, 9, 11] gives "1, 3, 6, 8, 10"; an empty
        /// list gives an empty string.
        /// </summary>
        private static string createErrorRedactMessage(IList<int> i_errorPageList)
        {
            StringBuilder str = new StringBuilder();
            int count = Math.Min(i_errorPageList.Count, ERRORPAGEMESSAGE_MAXCOUNT);
            for (int idx = 0; idx < count; idx++)
            {
                if (0 < str.Length)
                {
                    str.Append(", ");
                }
                str.Append(i_errorPageList[idx] + 1);
            }

            return str.ToString();
        }
        #endregion private

        /// <summary>
        /// Each value is cast to int and passed with CLASS_ID to LE_Exception or a message box to
        /// identify the member where a failure occurred.
        /// </summary>
        private enum Method_ID : int
        {
            get_BlackOutWorkPaneViewModel = 0,
            get_CommonViewModel = 1,
            get_CommonStatusViewModel = 2,
            get_Zoom = 3,
            set_Zoom = 4,
            get_CurrentPageIndex = 5,
            set_CurrentPageIndex = 6,
            get_BomRectFillBrush = 7,
            set_BomRectFillBrush = 8,
            get_BomRectStrokeBrush = 9,
            set_BomRectStrokeBrush = 10,
            LE_BlackOutStatusViewModel = 11,
            SetPropertyChangedEventHandler = 12,
            UnsetPropertyChangedEventHandler = 13,
            Dispose = 14,
            commonStatusViewModelPropertyChangedEventHandler = 15,
            LaunchBlackoutMode = 16,
            CloseBlackOutMode = 17,
            DeleteBOMOnAllPage = 18,
            get_HasSelectedObject = 19,
            set_HasSelectedObject = 20,
            get_HasBOM = 21,
            set_HasBOM = 22,
            get_HasBOMAllPage = 23,
            set_HasBOMAllPage = 24,
            get_WorkPaneManager = 25,
            ClearWorkPaneCallBack = 26,
            ClearWorkPane = 27,
            InitializeProgress = 28,
            UpdateProgressCallBack = 29,
            UpdateProgress = 30,
            InvokeApplyRedactions = 31,
            SetEnableApply = 32,
            ApplyRedactionsCommandExecute = 33,
            get_DeleteCommand = 34,
            GetBlackoutDialogResult = 35,
            DeleteRedactionsCommand = 36,
            get_SelectAllCommand = 37,
            SelectAllRedactionsCommandExecute = 38,
            MarkAsRedactionTargetCommand = 39,
            SelectAllBOM = 40,
            DeselectAllBOM = 41,
        }
    }
}
