/*
 * Keeps a manuscript work pane in step with the shared editor state. It listens to the common
 * status view model (zoom, zoom mode, launch and update flags), the editing-mode manager, the
 * document view model (current page, open state, page collection) and each page's PropertyChanged.
 * It turns those changes into calls on a lazily created layouter, which sizes and scrolls the
 * page, and an image controller, which renders it. The view reaches it through relay commands. The
 * Loaded command has to run before the rest does useful work: it builds the Controls wrapper, sets
 * m_isFirst and initializes the layouter, and isEnabled() returns false until then. Grab-mode
 * mouse input goes to a grab executor and drag-and-drop input to a drag-drop executor. Finished
 * page images come back through pageImageUpdate, which refreshes page-size data and hands layout
 * work to the controls' dispatcher thread.
 */
using System;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.View;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using System.Collections;
using System.ComponentModel;
using Selnevel.elroVo.Editor.Integrate.CommonUI.StickyNote;
using System.Linq;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
using System.Windows.Media;
using Selnevel.elroVo.Editor.Integrate.Editor.Resources;
using System.Collections.Generic;
using System.Collections.Specialized;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Integrate.CommonProcessor;
using System.Threading;
using System.Reflection;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
  /// <summary>
  /// CDtManuscriptWorkPaneViewModel
  /// </summary>
  public class CDtManuscriptWorkPaneViewModel : CDtViewModelBase, IDisposable
  {
    #region Field

    /// <summary>
    /// Minimum horizontal drag distance with which to start a drag operation.
    /// </summary>
    private const double minimumHorizontalDragDistance = 4.0;

    /// <summary>
    /// Minimum vertical drag distance with which to start a drag operation.
    /// </summary>
    private const double minimumVerticalDragDistance = 4.0;

		/// <summary>
		/// Hit test margin sticky note.
		/// </summary>
		public const int HIT_TEST_MARGIN_STICKYNOTE = 10;

    /// <summary>
    /// Whether this instance corresponds to the possible working pane.
    /// </summary>
    private bool m_isEnableMode = false;

    /// <summary>
    /// Flag for receiving PropertyChanged for common status' Zoom.
    /// </summary>
    private bool m_isEnableRecieveZoomPropertyChange = true;

    /// <summary>
    /// Work pane.
    /// </summary>
    private FrameworkElement _workPane;

    /// <summary>
    /// Utility.
    /// </summary>
    private CDtUtility m_utility;

    /// <summary>
    /// Old Image Width Cache.
    /// </summary>
    private double m_oldImageWidth;

    /// <summary>
    /// Old Image Height Cache.
    /// </summary>
    private double m_oldImageHeight;

    /// <summary>
    /// Old Image Offset Cache.
    /// </summary>
    private Point m_oldImageOffset;

    /// <summary>
    /// Old Manuscript Page Bounds Cache.
    /// </summary>
    private Rect m_oldManuscriptPageBounds;

    /// <summary>
    /// Common status view model.
    /// </summary>
    private CDtCommonStatusViewModel _commonStatusViewModel;

    /// <summary>
    /// The flag which is true, if you can vertical scroll by View.
    /// </summary>
    private bool _canVerticallyScroll;

    /// <summary>
    /// Zoom.
    /// </summary>
    private double _zoom;

    /// <summary>
    /// Zoom mode.
    /// </summary>
    private DtZoomModes _zoomMode;

    /// <summary>
    /// Drag drop exection object.
    /// </summary>
    private CDtManuscriptWorkPaneDragDropExcutor _dragDropExcutor;

    /// <summary>
    /// Image controller.
    /// </summary>
    private CDtManuscriptWorkPaneImageControler m_imageController;

    /// <summary>
    /// Controls.
    /// </summary>
    private CDtManuscriptWorkPaneViewControls m_controls;

    /// <summary>
    /// Layouter.
    /// </summary>
    private Editor.View.CDtManuscriptWorkPaneLayouter m_layouter;

    /// <summary>
    /// Manuscript Work Pane Viewer Grab Executor.
    /// </summary>
    private CDtManuscriptWorkPaneGrabExecutor _manuscriptWorkPaneGrabExecutor;

    /// <summary>
    /// Current Extended mode.
    /// </summary>
    private DtExtendMode _extendMode;

    /// <summary>
    /// Work pane cursor.
    /// </summary>
    private Cursor _workPaneCursor = null;

    /// <summary>
    /// Work pane preview option.
    /// </summary>
    private DtWorkPanePreviewOption _previewOption = DtWorkPanePreviewOption.None;

    /// <summary>
    /// Integrtate initialize completion flag.
    /// </summary>
    private bool m_isFirst = false;

    /// <summary>
    /// Loaded Command.
    /// </summary>
    private CDtIntegrateRelayCommand m_loadedCommand = null;

    /// <summary>
    /// Unloaded Command.
    /// </summary>
    private ICommand _unloadedCommand = null;

    /// <summary>
    /// StickyNote Jump Command.
    /// </summary>
    private ICommand _stickyNoteJumpCommand = null;

    /// <summary>
    /// Viewer size change command.
    /// </summary>
    private CDtRelayCommand m_viewerSizeChangedCommand = null;

    /// <summary>
    /// Scroll changed command.
    /// </summary>
    private CDtIntegrateRelayCommand m_scrollChangedCommand = null;

    /// <summary>
    /// PreviewMouseWheel command.
    /// </summary>
    private CDtIntegrateRelayCommand m_previewMouseWheelCommand = null;

    /// <summary>
    /// PreviewMouseMove command.
    /// </summary>
    private CDtIntegrateRelayCommand m_previewMouseMoveCommand = null;

    /// <summary>
    /// PreviewMouseLeftButtonDown command.
    /// </summary>
    private CDtIntegrateRelayCommand m_previewMouseLeftButtonDownCommand = null;

    /// <summary>
    /// PreviewMouseLeftButtonUp command.
    /// </summary>
    private CDtIntegrateRelayCommand m_previewMouseLeftButtonUpCommand = null;

    /// <summary>
    /// MouseLeave command.
    /// </summary>
    private CDtIntegrateRelayCommand m_mouseLeaveCommand = null;

    /// <summary>
    /// DragEnter command.
    /// </summary>
    private CDtIntegrateRelayCommand m_dragEnterCommand = null;

    /// <summary>
    /// DragOver command.
    /// </summary>
    private CDtIntegrateRelayCommand m_dragOverCommand = null;

    /// <summary>
    /// DragLeave command.
    /// </summary>
    private CDtIntegrateRelayCommand m_dragLeaveCommand = null;

    /// <summary>
    /// Drop command.
    /// </summary>
    private CDtIntegrateRelayCommand m_dropCommand = null;

    /// <summary>
    /// GiveFeedback command.
    /// </summary>
    private CDtIntegrateRelayCommand m_giveFeedbackCommand = null;

    /// <summary>
    /// Notify document change command.
    /// </summary>
    private CDtRelayCommand _notifyDocumentChangeCommand = null;

    /// <summary>
    /// Vertical drag delta command.
    /// </summary>
    private CDtIntegrateRelayCommand m_verticalDragDeltaCommand = null;

    /// <summary>
    /// Used to reset image data.
    /// </summary>
    private CDtIntegrateRelayCommand m_resetImageCommand = null;

    /// <summary>
    /// Flag which is true, when you drag Vertical track.
    /// </summary>
    private bool _isVerticalTrackDragging = true;

    /// <summary>
    /// Page index on vertical scroll thumb.
    /// </summary>
    private int _currentPageIndexOnVerticalScrollThumb = -1;

    #endregion
    #region Constructor

    /// <summary>
    /// CDtManuscriptWorkPaneViewModel.
    /// </summary>
    internal CDtManuscriptWorkPaneViewModel()
    {
      // This constructor sets no CommonStatusViewModel and subscribes to nothing. The
      // ImageController getter below therefore builds the controller with a null status view
      // model.
      try
      {
        CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        ImageController.ClearCache();
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
      }
    }


    /// <summary>
    /// CDtManuscriptWorkPaneViewModel.
    /// </summary>
    /// <param name="i_commonStatusViewModel">Common status view model.</param>
    /// <param name="i_utility">Utility.</param>
    internal CDtManuscriptWorkPaneViewModel(CDtCommonStatusViewModel i_commonStatusViewModel, CDtUtility i_utility)
    {
      // This is the working constructor. It wires the view model to the shared status, mode and
      // document models before any view exists, so Controls is still null until the Loaded command
      // runs.
      CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
      try
      {
        // The status view model must be stored first. The lazy ImageController, Layouter and
        // DragDropExcutor getters all pass _commonStatusViewModel into the objects they create,
        // and the ClearCache call below is the first thing to touch ImageController.
        this.CommonStatusViewModel = i_commonStatusViewModel;
        this.m_utility = i_utility;

        // Cache refresh.
        this.ImageController.ClearCache();

        // Zoom, ZoomMode, CanUpdateView and LaunchDisplayFinished changes arrive through this
        // handler. Zoom changes are ignored while changeZoom is writing the value itself.
        this.CommonStatusViewModel.PropertyChanged += new PropertyChangedEventHandler(this.commonStatusViewModel_PropertyChanged);
        this.CommonStatusViewModel.ModeManager.PropertyChanged += modeManager_PropertyChanged;
        // Registers the private notify command in the document view model's list. Its CanExecute
        // is isEnabled(), and its Execute decides from the page add, delete, move and update
        // settings whether the current page display must be refreshed.
        this.CommonStatusViewModel.DocumentViewModel.NotifyDocumentChangeCommandList.Add(this.notifyDocumentChangeCommand);
        // Seeds the thumb page indicator with the current page, so a bound indicator starts on the
        // page being shown instead of the field's initial -1.
        PageIndexOnVerticalScrollThumb = CommonStatusViewModel.DocumentViewModel.CurrentPageIndex;
        this.CommonStatusViewModel.DocumentViewModel.PropertyChanged += documentViewModelsPropertyChanged;
        // Page additions, replacements, resets and removals are routed to pagesCollectionChanged.
        // That handler attaches or detaches the per-page PropertyChanged handler and tells the
        // layouter the page set changed.
        this.CommonStatusViewModel.DocumentViewModel.Pages.CollectionChanged += pagesCollectionChanged;
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
      }
    }
    #endregion
    #region Property

    /// <summary>
    /// Gets and sets work pane.
    /// </summary>
    public FrameworkElement WorkPane
    {
      // The work pane element is only stored and announced here; Dispose drops the reference.
      get
      {
        return this._workPane;
      }
      internal set
      {
        this._workPane = value;
        this.NotifyPropertyChanged("WorkPane");
      }
    }
    #endregion

    #region Event

    /// <summary>
    /// Handler to call back on JumpStickyNote.
    /// </summary>
    public event EventHandler<CDtJumpStickyNoteEventArgs> JumpStickyNote;

    #endregion

    #region Properties

    /// <summary>
    /// Gets and sets common status viewModel.
    /// </summary>
    public CDtCommonStatusViewModel CommonStatusViewModel
    {
      get
      {
        return this._commonStatusViewModel;
      }
      private set
      {
        this._commonStatusViewModel = value;
        this.NotifyPropertyChanged("CommonStatusViewModel");
      }
    }

    /// <summary>
    /// Gets and sets the flag which is true, if you can vertical scroll by View.
    /// </summary>
    public bool CanVerticallyScroll
    {
      get
      {
        return this._canVerticallyScroll;
      }
      set
      {
        this._canVerticallyScroll = value;
        this.NotifyPropertyChanged("CanVerticallyScroll");
      }
    }

    /// <summary>
    /// Gets and sets ViewBox width.
    /// </summary>
    public double ScrollViewerWidth
    {
      // Has no backing field of its own: it reads and writes the layouter. The first access to
      // either scroll viewer size property therefore creates the layouter, and with it the image
      // controller.
      get
      {
        return this.Layouter.ScrollViewerWidth;
      }
      set
      {
        this.Layouter.ScrollViewerWidth = value;
        this.NotifyPropertyChanged("ScrollViewerWidth");
      }
    }

    /// <summary>
    /// Gets and sets ViewBox Height.
    /// </summary>
    public double ScrollViewerHeight
    {
      get
      {
        return this.Layouter.ScrollViewerHeight;
      }
      set
      {
        this.Layouter.ScrollViewerHeight = value;
        this.NotifyPropertyChanged("ScrollViewerHeight");
      }
    }

    /// <summary>
    /// Gets ScrollViewer viewport width.
    /// </summary>
    public double ScrollViewerViewportWidth
    {
      // Reads straight from the live ScrollViewer through Controls. Controls is null until the
      // Loaded command has run, so reading this earlier throws a NullReferenceException.
      get
      {
        return this.Controls.WorkPaneScrollViewer.ViewportWidth;
      }
    }

    /// <summary>
    /// Gets ScrollViewer viewport height.
    /// </summary>
    public double ScrollViewerViewportHeight
    {
      get
      {
        return this.Controls.WorkPaneScrollViewer.ViewportHeight;
      }
    }

    /// <summary>
    /// Gets and sets original page width.
    /// </summary>
    public double OriginalPageWidth
    {
      get
      {
        return this.Layouter.OriginalPageWidth;
      }
      set
      {
        // Object.Equals compares the boxed double values, so assigning the value already held
        // raises no notification. pageImageUpdate relies on this, since it assigns these sizes on
        // every finished image.
        if (!Object.Equals(this.Layouter.OriginalPageWidth, value))
        {
          this.Layouter.OriginalPageWidth = value;
          this.NotifyPropertyChanged("OriginalPageWidth");
        }
      }
    }

    /// <summary>
    /// Gets and sets original page height.
    /// </summary>
    public double OriginalPageHeight
    {
      get
      {
        return this.Layouter.OriginalPageHeight;
      }
      set
      {
        if (!Object.Equals(this.Layouter.OriginalPageHeight, value))
        {
          this.Layouter.OriginalPageHeight = value;
          this.NotifyPropertyChanged("OriginalPageHeight");
        }
      }
    }

    /// <summary>
    /// Gets image width.
    /// </summary>
    public double ImageWidth
    {
      // These four read-only layout values are computed by the layouter. The view hears about
      // their changes through layouterPropertyChanged, which forwards a change only when the value
      // really differs from the cached one.
      get
      {
        return this.Layouter.ImageWidth;
      }
    }

    /// <summary>
    /// Gets image height.
    /// </summary>
    public double ImageHeight
    {
      get
      {
        return this.Layouter.ImageHeight;
      }
    }

    /// <summary>
    /// Gets image offset.
    /// </summary>
    public Point ImageOffset
    {
      get
      {
        return this.Layouter.ImageOffset;
      }
    }

    /// <summary>
    /// Gets manuscript page bounds.
    /// </summary>
    public Rect ManuscriptPageBounds
    {
      get
      {
        return this.Layouter.ManuscriptPageBounds;
      }
    }

    #endregion

    #region Property/Member

    /// <summary>
    /// Gets and sets Zoom.
    /// </summary>
    internal double Zoom
    {
      // Holds its own value, apart from CommonStatusViewModel.Zoom, which every zoom handler in
      // this class uses. IsMouseOverImage reads this property when it tests sticky-note
      // rectangles.
      get
      {
        return this._zoom;
      }
      set
      {
        this._zoom = value;
      }
    }

    /// <summary>
    /// Gets and sets zoom mode.
    /// </summary>
    internal DtZoomModes ZoomMode
    {
      // Separate from CommonStatusViewModel.ZoomMode. The fit-to-width and page-all decisions in
      // startedInitialize, ViewerSizeChangedExecute, applayZoomModeToCurrentPage and
      // GetProspectZoom all read the status view model's mode, not this one.
      get
      {
        return this._zoomMode;
      }
      set
      {
        this._zoomMode = value;
      }
    }



    /// <summary>
    /// Gets and sets flag which is true, when you drag Vertical track.
    /// </summary>
    public bool IsVerticalTrackDragging
    {
      // Starts as true. It notifies only on a real change, so binding the same value back from the
      // view does not loop.
      get
      {
        return this._isVerticalTrackDragging;
      }
      set
      {
        if (!Object.Equals(this._isVerticalTrackDragging, value))
        {
          this._isVerticalTrackDragging = value;
          this.NotifyPropertyChanged("IsVerticalTrackDragging");
        }
      }
    }

    /// <summary>
    /// Gets and sets page index on vertical scroll thumb.
    /// </summary>
    public int PageIndexOnVerticalScrollThumb
    {
      // Starts at -1 before the constructor seeds it. It is later set from CurrentPageIndex
      // changes and, during thumb dragging, from the layouter's mapping of the scroll bar value to
      // a page index.
      get
      {
        return this._currentPageIndexOnVerticalScrollThumb;
      }
      set
      {
        if (!Object.Equals(this._currentPageIndexOnVerticalScrollThumb, value))
        {
          this._currentPageIndexOnVerticalScrollThumb = value;
          this.NotifyPropertyChanged("PageIndexOnVerticalScrollThumb");
        }
      }
    }

    /// <summary>
    /// Gets Manuscript work pane drag drop excutor.
    /// </summary>
    public CDtManuscriptWorkPaneDragDropExcutor DragDropExcutor
    {
      get
      {
        // Created on the first drag or drop command, with the status view model and utility held
        // at that moment, and then reused for every later drag operation.
        if (_dragDropExcutor == null)
        {
          _dragDropExcutor = new CDtManuscriptWorkPaneDragDropExcutor(this._commonStatusViewModel, this.m_utility);
        }
        return _dragDropExcutor;
      }
    }

    /// <summary>
    /// Gets image controller.
    /// </summary>
    public CDtManuscriptWorkPaneImageControler ImageController
    {
      get
      {
        // Created once. pageImageUpdate is passed as the completion callback, so every finished
        // page image calls back into this view model to refresh page sizes and layout.
        if (null == this.m_imageController)
        {
          this.m_imageController = new CDtManuscriptWorkPaneImageControler(this._commonStatusViewModel, new CDtManuscriptWorkPaneImageComplete(this.pageImageUpdate));
        }
        return this.m_imageController;
      }
    }

    /// <summary>
    /// Gets controls.
    /// </summary>
    public CDtManuscriptWorkPaneViewControls Controls
    {
      get
      {
        return this.m_controls;
      }
    }

    /// <summary>
    /// Gets layouter.
    /// </summary>
    public Editor.View.CDtManuscriptWorkPaneLayouter Layouter
    {
      get
      {
        // Building the layouter reads ImageController.ImageMargin, so the first layouter access
        // also creates the image controller if it does not exist yet.
        if (null == this.m_layouter)
        {
          this.m_layouter = new View.CDtManuscriptWorkPaneLayouter(this.CommonStatusViewModel, this.ImageController.ImageMargin);
        }
        return m_layouter;
      }
    }

    /// <summary>
    /// Gets manuscript work pane grab executor.
    /// </summary>
    public CDtManuscriptWorkPaneGrabExecutor ManuscriptWorkPaneGrabExecutor
    {
      get
      {
        // Stays null until ExtendMode is first set to GrabMode. Every caller in this class checks
        // for null before forwarding mouse events.
        return this._manuscriptWorkPaneGrabExecutor;
      }
    }

    /// <summary>
    /// Gets and sets extended mode.
    /// </summary>
    public DtExtendMode ExtendMode
    {
      get
      {
        return this._extendMode;
      }
      set
      {
        // Setting the mode already in effect does nothing, so the cursor and drag state are only
        // touched on a real change.
        if (this._extendMode != value)
        {
          // Leaving grab mode cancels any drag in progress and sets the cursor back to null. The
          // executor is kept, so entering grab mode again reuses it.
          if (value != DtExtendMode.GrabMode)
          {
            if (this._manuscriptWorkPaneGrabExecutor != null)
            {
              this.ManuscriptWorkPaneGrabExecutor.InitDragStatus();
            }
            this.WorkPaneCursor = null;
          }
          else
          {
            // The executor captures the current Controls and Layouter. If grab mode is entered
            // before the view loads, Controls is still null; loadedExecute then passes the new
            // controls through UpdateManuscriptWorkPaneControls.
            if (this._manuscriptWorkPaneGrabExecutor == null)
            {
              this._manuscriptWorkPaneGrabExecutor = new CDtManuscriptWorkPaneGrabExecutor(Controls, Layouter);
            }
            this.WorkPaneCursor = CDtBitmapUriSources.GRAB_OFF_CURSOR;
          }
          // The field is written only after the cursor and executor have been adjusted. Mouse
          // handlers that check _extendMode therefore never see GrabMode without an executor that
          // was built for it.
          this._extendMode = value;
        }
      }
    }

    /// <summary>
    /// Gets a value indicating whether it is grab mode status.
    /// </summary>
    public bool IsGrabDragStart
    {
      get
      {
        // Returns false while no grab executor exists, that is, before grab mode has ever been
        // selected.
        bool result = false;
        if (this._manuscriptWorkPaneGrabExecutor != null)
        {
          result = this._manuscriptWorkPaneGrabExecutor.IsGrabDragStart;
        }
        return result;
      }
    }

    /// <summary>
    /// Gets work pane cursor.
    /// </summary>
    public Cursor WorkPaneCursor
    {
      get
      {
        return this._workPaneCursor;
      }
      private set
      {
        // Raises a notification on every assignment, even a repeated null, so a bound cursor is
        // always re-read.
        this._workPaneCursor = value;
        this.NotifyPropertyChanged("WorkPaneCursor");
      }
    }

    /// <summary>
    /// Gets and sets work pane preview option.
    /// </summary>
    public DtWorkPanePreviewOption PreviewOption
    {
      get
      {
        return this._previewOption;
      }
      set
      {
        // Flag-based option. Only a change of the whole value is acted on; the two sticky-note
        // bits are then applied independently.
        if (this._previewOption != value)
        {
          this._previewOption = value;

          # region 付箋プレビュー設定

          // The ShowOutsideStickyNote bit alone drives IsOutputOutsideStickyNote.
          // imageControllerPropertyChanged listens for that property name, re-lays out the pages
          // and re-renders when a document is open with annotations displayed.
          if (this._previewOption.HasFlag(DtWorkPanePreviewOption.ShowOutsideStickyNote))
          {
            // 付箋外をON
            this.ImageController.IsOutputOutsideStickyNote = true;
          }
          else
          {
            // 付箋外をOFF
            this.ImageController.IsOutputOutsideStickyNote = false;
          }

          // The ShowOtherPageStickyNote bit is applied separately and also depends on
          // DisplayedAnnotation. For example, with ShowOutsideStickyNote and
          // ShowOtherPageStickyNote set but annotations hidden, outside notes turn on and
          // other-page notes stay off.
          this.updateIsOtherPageStickyNote();

          # endregion
        }
      }
    }

    #endregion

    #region LoadedCommand

    /// <summary>
    /// Gets LoadedCommand.
    /// </summary>
    public ICommand LoadedCommand
    {
      get
      {
        // The command is created once and kept, so the view binds to the same instance each time
        // it reads the property.
        if (this.m_loadedCommand == null)
        {
          this.m_loadedCommand = new CDtIntegrateRelayCommand(loadedExecute,false);
        }
        return this.m_loadedCommand;
      }
    }


    /// <summary>
    /// LoadedCommand Execute.
    /// </summary>
    /// <param name="parameter">Arguments.</param>
    private void loadedExecute(object parameter)
    {
      // Expects trigger-action arguments whose AssociatedObject is the pane's root element. The
      // controls wrapper is rebuilt on every Loaded, so a view that is reloaded gets fresh control
      // references.
      CDtTriggerActionCommandArgs args = parameter as CDtTriggerActionCommandArgs;

      // Get Controls.
      this.m_controls = new CDtManuscriptWorkPaneViewControls(args.AssociatedObject);


      // Get Parent WIndow.
      Window ownerWindow = args.CommandParameter as Window;

      // The image controller needs the UI dispatcher before any rendering starts, so this has to
      // come before startedInitialize.
      this.ImageController.SetDispatcher(this.m_controls.Dispatcher);

      // Paired with UnRegisterStickyNoteImageEvent(true) in unloadedExecute, so sticky-note image
      // events follow the view's Loaded/Unloaded lifetime.
      this.ImageController.RegisterStickyNoteImageEvent(true);

      // Runs only on the first load. Setting m_isFirst here is what lets isEnabled() return true,
      // and with it every gated handler in the class.
      if (this.m_isFirst == false)
      {
        this.m_isFirst = true;

        //fix data rebinding issue on program open issue 
        if (this.m_controls.InnerPanel != null && this.m_controls.ScrollViewerOwner != null)
        {
          // The inner panel's scrolling is configured only when both the panel and the scroll
          // owner exist. Otherwise only CanVerticallyScroll on this view model is set.
          this.m_controls.InnerPanel.CanVerticallyScroll = true;
          this.m_controls.InnerPanel.CanHorizontallyScroll = true;
          this.m_controls.InnerPanel.ScrollOwner = this.m_controls.ScrollViewerOwner;
          this.m_controls.InnerPanel.CanMouseWheelScroll = true;
          this.m_controls.InnerPanel.CanKeyScroll = true;
        }

        // Exposes vertical scrolling to the view once, on the first load.
        this.CanVerticallyScroll = true;
      }

      // Cache refresh.

      this.m_oldImageWidth = 0;
      // Zeroing the cached layout values makes layouterPropertyChanged treat the next non-zero
      // values as changes and forward them. A value that is still zero or empty after a reload is
      // not forwarded.
      this.m_oldImageHeight = 0;
      this.m_oldImageOffset = new Point();
      this.m_oldManuscriptPageBounds = new Rect();

      // The layouter needs the new controls before updateLayoutData and startedInitialize measure
      // pages or set scroll positions.
      this.Layouter.Initialize(m_controls);

      this.updateLayoutData();

      // Subscribed here and removed in unloadedExecute, so each Loaded/Unloaded pair adds and
      // removes one handler.
      Layouter.PropertyChanged += layouterPropertyChanged;

      // A grab executor built during an earlier load, or before any load, still points at the old
      // controls; this passes it the new ones.
      if (this.ManuscriptWorkPaneGrabExecutor != null)
      {
        this.ManuscriptWorkPaneGrabExecutor.UpdateManuscriptWorkPaneControls(this.m_controls);
      }

      // Zoom selection and the first page render happen after the layout is initialized, since
      // they depend on the viewport size.
      this.startedInitialize(ownerWindow);

      // 付箋画像再描画
      this.ImageController.CreateStickyNoteImage();

      // Subscribed last, so the IsOutputOutsideStickyNote changes made during loading do not
      // trigger an extra re-layout. Removed again in unloadedExecute.
      this.ImageController.PropertyChanged += new PropertyChangedEventHandler(imageControllerPropertyChanged);
    }
    #endregion

    #region UnloadedCommand

    /// <summary>
    /// Gets unloadedCommand.
    /// </summary>
    public ICommand UnloadedCommand
    {
      get
      {
        if (this._unloadedCommand == null)
        {
          this._unloadedCommand = new CDtIntegrateRelayCommand(unloadedExecute,false);
        }
        return this._unloadedCommand;
      }
    }

    /// <summary>
    /// Unloaded execute.
    /// </summary>
    /// <param name="i_parameter">i_parameter.</param>
    private void unloadedExecute(object i_parameter)
    {
      // Reverses the three subscriptions made in loadedExecute. The newly built delegate removes
      // the earlier one because delegates with the same target and method compare equal.
      this.ImageController.UnRegisterStickyNoteImageEvent(true);
      this.ImageController.PropertyChanged -= new PropertyChangedEventHandler(imageControllerPropertyChanged);
      Layouter.PropertyChanged -= layouterPropertyChanged;
    }

    #endregion

    #region StickyNoteDoubleClickCommand

    /// <summary>
    /// Gets StickyNoteDoubleClickCommand.
    /// </summary>
    public ICommand StickyNoteJumpCommand
    {
      get
      {
        if (this._stickyNoteJumpCommand == null)
        {
          this._stickyNoteJumpCommand = new CDtIntegrateRelayCommand(stickyNoteJumpExecute);
        }
        return this._stickyNoteJumpCommand;
      }
    }

    /// <summary>
    /// StickyNoteDoubleClick execute.
    /// </summary>
    /// <param name="i_parameter">parameter.</param>
    private void stickyNoteJumpExecute(object i_parameter)
    {
      // Without a subscriber, or when the parameter is not sticky-note annotation data, the jump
      // is silently skipped. Otherwise the page index and annotation ID are passed on as event
      // args.
      if (JumpStickyNote != null)
      {
        CDtStickyNoteAnnotationData stickyNoteAnnotationData = i_parameter as CDtStickyNoteAnnotationData;
        if (stickyNoteAnnotationData != null)
        {
          CDtJumpStickyNoteEventArgs param = new CDtJumpStickyNoteEventArgs();
          param.PageIndex = stickyNoteAnnotationData.PageIndex;
          param.AnnotationId = stickyNoteAnnotationData.AnnotationID;
          JumpStickyNote(this, param);
        }
      }
    }

    #endregion

    #region ImageControllerPropertyChanged

    /// <summary>
    /// ImageControllerPropertyChanged.
    /// </summary>
    /// <param name="sender">sender.</param>
    /// <param name="e">event.</param>
    private void imageControllerPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Only the IsOutputOutsideStickyNote property is acted on; every other property name is
      // ignored.
      string propertyName = e.PropertyName;
      switch (propertyName)
      {
        case "IsOutputOutsideStickyNote":
        {
          // 付箋の外を出力するかどうかの設定値変更時は
          // コントロール位置を調整する。
          updateLayoutData();
          // The layout is always updated, but the image is re-rendered only for an open or newly
          // created document with annotations displayed.
          if (CommonStatusViewModel.DocumentViewModel.IsOpenOrCreate && CommonStatusViewModel.DisplayedAnnotation)
          {
            ImageController.UpdateImage(true, false, true, false);
          }
          break;
        }

      }
    }
    #endregion

    #region Layouterイベントハンドラ

    /// <summary>
    /// Handler which call back the Layouter's PropertyChanged event. 
    /// </summary>
    /// <param name="sender">sender.</param>
    /// <param name="e">e.</param>
    private void layouterPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Filters layout notifications so the view only hears about real changes. The new layouter
      // value is compared with the cached one and re-raised under the same name on this view
      // model. For example, ImageWidth 800 followed by 800 raises nothing; 800 followed by 1200 is
      // forwarded and 1200 is cached.
      bool doUpdatePropertyChange = false;

      switch (e.PropertyName)
      {
        case "ImageOffset":
          // The cache is updated whether or not the value changed, so the next comparison is
          // always against the most recent value.
          doUpdatePropertyChange = !Point.Equals(m_oldImageOffset, Layouter.ImageOffset);
          m_oldImageOffset = Layouter.ImageOffset;
          break;
        case "ManuscriptPageBounds":
          doUpdatePropertyChange = !Rect.Equals(m_oldManuscriptPageBounds, Layouter.ManuscriptPageBounds);
          m_oldManuscriptPageBounds = Layouter.ManuscriptPageBounds;
          break;
        case "ImageWidth":
          doUpdatePropertyChange = !Object.Equals(m_oldImageWidth, Layouter.ImageWidth);
          m_oldImageWidth = Layouter.ImageWidth;
          break;
        case "ImageHeight":
          doUpdatePropertyChange = !Object.Equals(m_oldImageHeight, Layouter.ImageHeight);
          m_oldImageHeight = Layouter.ImageHeight;
          break;
        default:
          break;
      }

      // Update PropertyChanged event.
      if (doUpdatePropertyChange)
      {
        // Property names outside the four handled cases leave the flag false and are never
        // forwarded.
        this.UpdatePropertyNotify(e.PropertyName);
      }
    }

    #endregion

    #region LayoutManagement

    /// <summary>
    /// Update layout data.
    /// </summary>
    private void updateLayoutData()
    {
      // Page bounds.
      if (this.ImageController.IsOutputOutsideStickyNote != this.Layouter.UseStickyNotePageBounds)
      {
        // When outside sticky notes are switched on or off, the page bounds change, so the scroll
        // position is reset before the layouter switches bounds mode.
        this.Layouter.ResetScroll();
      }
      this.Layouter.UseStickyNotePageBounds = this.ImageController.IsOutputOutsideStickyNote;
      // Every page is re-measured through the layouter directly. Unlike
      // updateWorkPanePageViewModel, this attaches no page PropertyChanged handlers.
      foreach (var page in this.CommonStatusViewModel.DocumentViewModel.Pages)
      {
        this.Layouter.UpdateWorkPanePageViewModel(page);
      }

    }
    #endregion

    #region Zoom Management

    /// <summary>
    /// Change zoom value.
    /// </summary>
    /// <param name="i_zoom">i_zoom.</param>
    /// <returns>Returns it, because the zoom has changed successfully.</returns>
    private bool changeZoom(double i_zoom)
    {
      // Writes a zoom value without triggering this class's own Zoom reaction. Callers decide for
      // themselves whether to run changedZoomHandler afterwards.
      bool result = false;

      try
      {
        // While this is false, commonStatusViewModel_PropertyChanged skips changedZoomHandler for
        // the Zoom change raised by the assignment below.
        this.m_isEnableRecieveZoomPropertyChange = false;
        this.CommonStatusViewModel.Zoom = i_zoom;

        // The result is true only when the status view model stored exactly the value given; any
        // other stored value returns false.
        if (this.CommonStatusViewModel.Zoom == i_zoom)
        {
          result = true;
        }
      }
      finally
      {
        // Restored in finally, so an exception from the Zoom setter cannot leave this class
        // permanently deaf to later zoom changes.
        this.m_isEnableRecieveZoomPropertyChange = true;
      }

      return result;
    }

    /// <summary>
    /// Notify the zoom change. 
    /// </summary>
    private void changedZoomHandler()
    {
      // Applies a new zoom value to the whole pane: the layout scale and page scale first, then a
      // re-render, page re-registration, scroll bar update and a forced layout pass. Nothing
      // happens while the pane is disabled or no page is selected.
      if (this.isEnabled() && this.CommonStatusViewModel.DocumentViewModel.CurrentPageIndex > -1)
      {
        // zoom値をもとにpage画像表示サイズ変更。
        this.Layouter.ChangeLayoutPageScale(this.CommonStatusViewModel.Zoom);
        this.ImageController.ChangeManuscriptPageScale(this.CommonStatusViewModel.Zoom);

        // Rendering follows the scale changes so the image is produced at the new zoom.
        this.ImageController.UpdateImage(true, true, true, false);

        // ズーム出力が使われる可能性がある箇所なのでズーム値更新する必要有り
        this.updateWorkPanePageViewModel(this.CommonStatusViewModel.DocumentViewModel.Pages);


        // Scrollバー表示更新（ただし、真ん中に表示が残ってしまう）
        this.Layouter.ChangeByZoom();

        // ズームされて表示にかぶりがでてしまったのでワークペインの背景を再描画
        if (this.Controls != null && this.Controls.WorkPaneScrollViewer != null)
        {
          // UpdateLayout forces an immediate measure and arrange of the scroll viewer, so the
          // background is redrawn at the new size.
          this.Controls.WorkPaneScrollViewer.UpdateLayout();
        }
              
      }
    }

    #endregion

    #region Initialize

    /// <summary>
    /// Initialize the view after it has been loaded.
    /// </summary>
    /// <param name="i_ownerWindow">Owner window.</param>
    private void startedInitialize(Window i_ownerWindow)
    {
      // Chooses the zoom to start with and renders the first page after the view loads. By this
      // point m_isFirst is already true, so the main block runs on every load.
      bool doInitializeImage = true;

      bool isEnable = this.isEnabled();

      // ズームモードがスタンダードスケールか
      bool isZoomModeStandardWidthAndPage = this.CommonStatusViewModel.ZoomMode == DtZoomModes.StandardsWidth ||
                                            this.CommonStatusViewModel.ZoomMode == DtZoomModes.PageAll;

      bool isFullScreenMode = false;
      // Without an owner window the pane is treated as not maximized, so the initial image is
      // never skipped for that reason.
      if (i_ownerWindow != null)
      {
        isFullScreenMode = i_ownerWindow.WindowState == WindowState.Maximized;
      }

      // m_isFirst is set in loadedExecute before this method is called, so this condition holds on
      // every call made from there.
      if (this.m_isFirst)
      {
        // ページインデックスが0以上
        if (-1 < this.CommonStatusViewModel.DocumentViewModel.CurrentPageIndex)
        {
          // アプリ起動かつズームモードが自動調整で画面最大化されている場合は初回からズーム処理が動くため
          // ビューページの初期化時は何もせず、ズーム変更後に初期化処理を動かす。
          if (this.CommonStatusViewModel.IsStarting && isZoomModeStandardWidthAndPage && isFullScreenMode)
          {
            // Starting up, in a fit mode, with a maximized window: a zoom pass follows anyway, so
            // initialization is left to that pass.
            doInitializeImage = false;
          }
          // それ以外の場合　は　初めてビュー生成時にズームのみを実行して初期化処理を進める。
          else
          {
            // In Select mode the current zoom is kept. In StandardsWidth or PageAll mode the
            // layouter computes a fitted zoom, and it is applied only when it differs from the
            // current value.
            double prospectZoom = this.CommonStatusViewModel.Zoom;
            if (isZoomModeStandardWidthAndPage)
            {
              prospectZoom = this.GetProspectZoom(this.CommonStatusViewModel.ZoomMode);
            }
            // changeZoom suppresses the Zoom handler, so no changedZoomHandler pass runs here; the
            // layout initialization below follows instead.
            if (this.CommonStatusViewModel.Zoom != prospectZoom)
            {
              this.changeZoom(prospectZoom);
            }
          }
        }
        // ページインデックスが0未満
        else
        {
          // With no current page there is nothing to show, so layout and rendering are skipped.
          doInitializeImage = false;
        }

        // 初期化処理を行うか
        if (doInitializeImage)
        {
          // 有効
          if (isEnable)
          {
            // Pages are registered and measured, and the layout initialized, only while
            // isEnabled() holds. The cache is cleared and the page rendered even when it does not.
            this.updateWorkPanePageViewModel(this.CommonStatusViewModel.DocumentViewModel.Pages);
            this.updateLayoutData();

            this.Layouter.InitializeLayout();
          }

          // キャッシュクリア
          this.ImageController.ClearCache();


          // The current page index is tested again after the layout calls above, before rendering.
          if (0 <= this.CommonStatusViewModel.DocumentViewModel.CurrentPageIndex)
          {
            this.ImageController.UpdateImage(false, true, false);
          }
        }
      }
    }

    #endregion

    #region ViewerSizeChangedCommand
    /// <summary>
    /// Gets viewer ssize changed command.
    /// </summary>
    public ICommand ViewerSizeChangedCommand
    {
      get
      {
        if (this.m_viewerSizeChangedCommand == null)
        {
          // canViewerSizeChangedExecute is the CanExecute predicate. ViewerSizeChangedExecute is
          // protected virtual, so a subclass can replace the resize handling.
          this.m_viewerSizeChangedCommand = new CDtRelayCommand(parameter => this.ViewerSizeChangedExecute(parameter), p => this.canViewerSizeChangedExecute(p));
        }
        return this.m_viewerSizeChangedCommand;
      }
    }

    /// <summary>
    /// Viewer size changed execute.
    /// </summary>
    /// <param name="parameter">Parameter.</param>
    protected virtual void ViewerSizeChangedExecute(object parameter)
    {
      CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

      try
      {
        // In a fit mode a resize can change the zoom. For example, in StandardsWidth a widened
        // viewer may give a fitted zoom of 1.2 against a current 1.0: changeZoom(1.2) runs and
        // then changedZoomHandler rescales everything. In Select mode, or when the fitted value is
        // unchanged, only page data and the layouter's size handling are refreshed.
        bool isZoomSizeChange = false;
        // ズームモードがスタンダードスケールか
        if (this.CommonStatusViewModel.ZoomMode == DtZoomModes.PageAll || this.CommonStatusViewModel.ZoomMode == DtZoomModes.StandardsWidth)
        {
          // ズーム値算出
          double change_zoom = this.GetProspectZoom(this.CommonStatusViewModel.ZoomMode);

          // Exact comparison of doubles: any difference, however small, counts as a zoom change
          // and takes the full rescale path.
          if (change_zoom != this.CommonStatusViewModel.Zoom)
          {
            this.changeZoom(change_zoom);
            isZoomSizeChange = true;
          }
        }

        // ズームなど、ページ画像位置変更時以外
        if (false == isZoomSizeChange)
        {
          // ズーム値でも更新が必要
          this.updateWorkPanePageViewModel(this.CommonStatusViewModel.DocumentViewModel.Pages);
          // The layouter handles the new viewport size at the unchanged zoom.
          this.Layouter.SizeChangedHandler();
        }
        else
        {
          this.changedZoomHandler();
        }
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
      }
    }

    /// <summary>
    /// Viewer size changed execute can start determination.
    /// </summary>
    /// <param name="parameter">Parameter.</param>
    /// <returns>true:Can execute.false:Cannot execute.</returns>
    private bool canViewerSizeChangedExecute(object parameter)
    {
      // Resizes are acted on only when the pane is enabled, a page is selected and the document
      // has at least one page.
      bool isEnable = true;
      if (isEnable)
      {
        isEnable = this.isEnabled();
      }
      if (isEnable)
      {
        isEnable = this.CommonStatusViewModel.DocumentViewModel.CurrentPageIndex > -1;
      }
      if (isEnable)
      {
        isEnable = this.CommonStatusViewModel.DocumentViewModel.PageCount > 0;
      }
      return isEnable;
    }
    #endregion

    #region ScrollChangedCommand
    /// <summary>
    /// Gets scroll changed command.
    /// </summary>
    public ICommand ScrollChangedCommand
    {
      get
      {
        if (this.m_scrollChangedCommand == null)
        {
          // canScrollChangedExecute, which is isEnabled(), is the CanExecute predicate, and the
          // status view model is passed to the relay command along with it.
          this.m_scrollChangedCommand =
            new CDtIntegrateRelayCommand(par => this.ScrollChangedExecute(par),
                                         p => this.canScrollChangedExecute(p),
                                         this.CommonStatusViewModel,
                                         false);
        }
        return this.m_scrollChangedCommand;
      }
    }

    /// <summary>
    /// Scroll changed execute.
    /// </summary>
    /// <param name="parameter">parameter.</param>
    protected virtual void ScrollChangedExecute(object parameter)
    {
      // Every scroll change is passed to the layouter, which keeps its own scroll state. The
      // parameter is only logged.
      CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { parameter });

      try
      {
        // スクロール変化通知
        this.Layouter.ScrollChangedHandler();
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
      }
    }

    /// <summary>
    /// Scroll changed execute can start determination.
    /// </summary>
    /// <param name="parameter">parameter.</param>
    /// <returns>true:Scroll changed excute start OK.false:Scroll changed cannot be started.</returns>
    private bool canScrollChangedExecute(object parameter)
    {
      bool isEnable = true;
      if (isEnable)
      {
        isEnable = this.isEnabled();
      }
      return isEnable;
    }
    #endregion

    #region PreviewMouseWheelCommand

    /// <summary>
    /// Gets preview mouse wheel command.
    /// </summary>
    public ICommand PreviewMouseWheelCommand
    {
      get
      {
        if (this.m_previewMouseWheelCommand == null)
        {
          this.m_previewMouseWheelCommand = new CDtIntegrateRelayCommand(this.PreviewMouseWheelExecute,false);
        }
        return this.m_previewMouseWheelCommand;
      }
    }

    /// <summary>
    /// Preview mouse wheel excute.
    /// </summary>
    /// <param name="parameter">Parameter.</param>
    protected virtual void PreviewMouseWheelExecute(object parameter)
    {
      CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

      try
      {
        // Ctrl+wheel zooms. Without Ctrl the method returns before marking the event handled, so
        // the ScrollViewer scrolls normally.
        CDtTriggerActionCommandArgs e = parameter as CDtTriggerActionCommandArgs;

        // ctrlキーが押下されていない時は処理しない
        if (!CDtUIUtility.IsCtrlKeyDown())
        {
          return;
        }

        MouseWheelEventArgs wheelEventArgs = e.EventArgs as MouseWheelEventArgs;

        // Only the sign of Delta counts: each wheel event moves the zoom by 0.50 / 5 = 0.1, so 1.0
        // becomes 0.9 on a downward turn and 1.1 on an upward one. A Delta of 0 takes the zoom-in
        // branch.
        if (wheelEventArgs.Delta < 0)
        {
          // 引数で受け取ったパラメータをもとにzoom設定を下げて、更新通知
          if (this.CommonStatusViewModel.ZoomMode != DtZoomModes.Select)
          {
            // 全体や標準モードの場合は拡大設定状態に強制変更
            this.CommonStatusViewModel.ZoomMode = DtZoomModes.Select;
          }
          // The Zoom property is set directly rather than through changeZoom, so the resulting
          // Zoom notification runs changedZoomHandler. Switching to Select mode first raises
          // ZoomMode, which resets the scroll.
          this.CommonStatusViewModel.Zoom = this.CommonStatusViewModel.Zoom - 0.50 / 5;
        }
        else
        {
          // 引数で受け取ったパラメータをもとにzoom設定を上げて、更新通知
          if (this.CommonStatusViewModel.ZoomMode != DtZoomModes.Select)
          {
            // 全体や標準モードの場合は拡大設定状態に強制変更
            this.CommonStatusViewModel.ZoomMode = DtZoomModes.Select;
          }
          this.CommonStatusViewModel.Zoom = this.CommonStatusViewModel.Zoom + 0.50 / 5;
        }

        // Marking the preview event handled stops the wheel from also scrolling the content while
        // zooming.
        wheelEventArgs.Handled = true;
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
      }
    }
    #endregion

    #region previewMouseMoveCommand

    /// <summary>
    /// Gets preview mouse move command.
    /// </summary>
    public ICommand PreviewMouseMoveCommand
    {
      get
      {
        if (this.m_previewMouseMoveCommand == null)
        {
          this.m_previewMouseMoveCommand = new CDtIntegrateRelayCommand(parameter => this.previewMouseMoveExecute(parameter),false);
        }
        return this.m_previewMouseMoveCommand;
      }
    }

    /// <summary>
    /// PreviewMouseMove execute.
    /// </summary>
    /// <param name="i_parameter">Parameter.</param>
    protected virtual void previewMouseMoveExecute(object i_parameter)
    {
      // Mouse moves matter only in grab mode, where the executor drags the view. In every other
      // mode they are ignored here.
      if (this._extendMode == DtExtendMode.GrabMode)
      {
        if (this.ManuscriptWorkPaneGrabExecutor != null)
        {
          this.ManuscriptWorkPaneGrabExecutor.PreviewMouseMoveExecute(i_parameter);
        }
      }
    }

    #endregion

    #region PreviewMouseLeftButtonDownCommand

    /// <summary>
    /// Gets preview mouse left button down command.
    /// </summary>
    public ICommand PreviewMouseLeftButtonDownCommand
    {
      get
      {
        if (this.m_previewMouseLeftButtonDownCommand == null)
        {
          this.m_previewMouseLeftButtonDownCommand = new CDtIntegrateRelayCommand(parameter => this.previewMouseLeftButtonDownExecute(parameter));
        }
        return this.m_previewMouseLeftButtonDownCommand;
      }
    }

    /// <summary>
    /// PreviewMouseLeftButtonDown execute.
    /// </summary>
    /// <param name="i_parameter">Parameter.</param>
    protected virtual void previewMouseLeftButtonDownExecute(object i_parameter)
    {
      CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { i_parameter });
      try
      {
        if (this._extendMode == DtExtendMode.GrabMode)
        {
          if (this.ManuscriptWorkPaneGrabExecutor != null)
          {
            this.ManuscriptWorkPaneGrabExecutor.PreviewMouseLeftButtonDownExecute(i_parameter);
          }
        }
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
      }
    }

    #endregion

    #region PreviewMouseLeftButtonUpCommand

    /// <summary>
    /// Gets preview mouse left button up command.
    /// </summary>
    public ICommand PreviewMouseLeftButtonUpCommand
    {
      get
      {
        if (this.m_previewMouseLeftButtonUpCommand == null)
        {
          this.m_previewMouseLeftButtonUpCommand = new CDtIntegrateRelayCommand(parameter => this.previewMouseLeftButtonUpExecute(parameter));
        }
        return this.m_previewMouseLeftButtonUpCommand;
      }
    }

    /// <summary>
    /// PreviewMouseLeftButtonUp execute.
    /// </summary>
    /// <param name="i_parameter">Parameter.</param>
    protected virtual void previewMouseLeftButtonUpExecute(object i_parameter)
    {
      CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { i_parameter});

      try
      {
        if (this._extendMode == DtExtendMode.GrabMode)
        {
          if (this.ManuscriptWorkPaneGrabExecutor != null)
          {
            this.ManuscriptWorkPaneGrabExecutor.PreviewMouseLeftButtonUpExecute(i_parameter);
          }
        }
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
      }
    }

    #endregion

    #region MouseLeaveCommand

    /// <summary>
    /// Gets mouse leave command.
    /// </summary>
    public ICommand MouseLeaveCommand
    {
      get
      {
        if (this.m_mouseLeaveCommand == null)
        {
          this.m_mouseLeaveCommand = new CDtIntegrateRelayCommand(parameter => this.mouseLeaveExecute(parameter),false);
        }
        return this.m_mouseLeaveCommand;
      }
    }

    /// <summary>
    /// MouseLeave execute.
    /// </summary>
    /// <param name="i_parameter">Parameter.</param>
    protected virtual void mouseLeaveExecute(object i_parameter)
    {
      CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { i_parameter });

      try
      {
        if (this._extendMode == DtExtendMode.GrabMode)
        {
          if (this.ManuscriptWorkPaneGrabExecutor != null)
          {
            this.ManuscriptWorkPaneGrabExecutor.MouseLeaveExecute(i_parameter);
          }
        }
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
      }
    }

    #endregion

    #region DragEnterCommand

    /// <summary>
    /// グラブ移動中断。
    /// </summary>
    public void CancelGrabDragMove()
    {
      // Can be called in any mode; it does nothing until a grab executor exists.
      if (ManuscriptWorkPaneGrabExecutor != null)
      {
        ManuscriptWorkPaneGrabExecutor.InitDragStatus();
      }
    }

    /// <summary>
    /// Gets drag enter command.
    /// </summary>
    public ICommand DragEnterCommand
    {
      get
      {
        if (this.m_dragEnterCommand == null)
        {
          this.m_dragEnterCommand = new CDtIntegrateRelayCommand(parameter => this.dragEnterCommandExecute(parameter),false);
        }
        return this.m_dragEnterCommand;
      }
    }

    /// <summary>
    /// DragEnter execute.
    /// </summary>
    /// <param name="i_parameter">Parameter.</param>
    private void dragEnterCommandExecute(object i_parameter)
    {
      // Drag entry is handed to the drag-drop executor together with the tooltip view model that
      // follows the mouse.
      this.DragDropExcutor.DragEnterCommandExecute(i_parameter, this.CommonStatusViewModel.MouseWithToolTipViewModel);
    }

    #endregion

    #region DragOverCommand

    /// <summary>
    /// DragManuscriptWorkPaneViewer.
    /// </summary>
    public ICommand DragOverCommand
    {
      get
      {
        if (this.m_dragOverCommand == null)
        {
          this.m_dragOverCommand = new CDtIntegrateRelayCommand(parameter => this.dragOverCommandExecute(parameter),false);
        }
        return this.m_dragOverCommand;
      }
    }

    /// <summary>
    /// dragOverCommand function.
    /// </summary>
    /// <param name="i_parameter">parameter.</param>
    private void dragOverCommandExecute(object i_parameter)
    {
      try
      {
        this.DragDropExcutor.DragOverCommandExecute(i_parameter, this.CommonStatusViewModel.MouseWithToolTipViewModel);
      }
      catch (Exception)
      {
        throw;
      }
    }

    #endregion

    #region DragLeaveCommand

    /// <summary>
    /// Gets DragLeaveCommand.
    /// </summary>
    public ICommand DragLeaveCommand
    {
      get
      {
        if (this.m_dragLeaveCommand == null)
        {
          this.m_dragLeaveCommand = new CDtIntegrateRelayCommand(parameter => this.dragLeaveCommandExecute(parameter),false);
        }
        return this.m_dragLeaveCommand;
      }
    }

    /// <summary>
    /// DragLeaveCommand function.
    /// </summary>
    /// <param name="i_parameter">parameter.</param>
    private void dragLeaveCommandExecute(object i_parameter)
    {
      try
      {
        this.DragDropExcutor.DragLeaveCommandExecute(i_parameter, this.CommonStatusViewModel.MouseWithToolTipViewModel);
      }
      catch (Exception)
      {
        throw;
      }
    }

    #endregion

    #region DropCommand

    /// <summary>
    /// Gets drop command.
    /// </summary>
    public ICommand DropCommand
    {
      get
      {
        if (this.m_dropCommand == null)
        {
          this.m_dropCommand = new CDtIntegrateRelayCommand(parameter => this.dropCommandExecute(parameter));
        }
        return this.m_dropCommand;
      }
    }

    /// <summary>
    /// Drop execute.
    /// </summary>
    /// <param name="i_parameter">Parameter.</param>
    private void dropCommandExecute(object i_parameter)
    {
      // The drop needs the controls' dispatcher, so it depends on the view having loaded.
      this.DragDropExcutor.DropCommandExecute(i_parameter, this.Controls.Dispatcher, this.CommonStatusViewModel.MouseWithToolTipViewModel);
    }

    #endregion

    #region GiveFeedbackCommand

    /// <summary>
    /// Gets GiveFeedback Command.
    /// </summary>
    public ICommand GiveFeedbackCommand
    {
      get
      {
        if (this.m_giveFeedbackCommand == null)
        {
          this.m_giveFeedbackCommand = new CDtIntegrateRelayCommand(parameter => giveFeedbackCommandExecute(parameter),false);
        }
        return this.m_giveFeedbackCommand;
      }
    }

    /// <summary>
    /// GiveFeedback execute.
    /// </summary>
    /// <param name="i_parameter">Parameter.</param>
    private static void giveFeedbackCommandExecute(object i_parameter)
    {
      // Drag feedback needs no state from this instance, so the executor's static handler is
      // called directly.
      CDtManuscriptWorkPaneDragDropExcutor.GiveFeedbackCommandExecute(i_parameter);
    }

    #endregion

    #region notifyDocumentChangeCommand

    /// <summary>
    /// 文章変更前に通知が来ることを知らせるコマンド
    /// </summary>
    private ICommand notifyDocumentChangeCommand
    {
      get
      {
        if (null == this._notifyDocumentChangeCommand)
        {
          // Execution is gated by isEnabled() through canNotifyDocumentChangeExcute, so page
          // changes made before the first load or during output are ignored.
          this._notifyDocumentChangeCommand = new CDtRelayCommand(
                                                 new Action<object>(this.notifyDocumentChangeExcute),
                                                 new Predicate<object>(this.canNotifyDocumentChangeExcute));
        }
        return this._notifyDocumentChangeCommand;
      }
    }

    #endregion

    #region VerticalDragDeltaCommand

    /// <summary>
    /// Gets vertical drag delta command.
    /// </summary>
    public ICommand VerticalDragDeltaCommand
    {
      get
      {
        if (this.m_verticalDragDeltaCommand == null)
        {
          this.m_verticalDragDeltaCommand = new CDtIntegrateRelayCommand(parameter => this.verticalDragDeltaCommandExecute(parameter),false);
        }
        return this.m_verticalDragDeltaCommand;
      }
    }

    /// <summary>
    /// Vertical drag delta.
    /// </summary>
    /// <param name="parameter">parameter.</param>
    private void verticalDragDeltaCommandExecute(object parameter)
    {
      try
      {
        CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        
        // Expects the trigger arguments from the scroll bar thumb drag; the ScrollBar's current
        // Value is mapped to a page index by the layouter.
        CDtTriggerActionCommandArgs args = parameter as CDtTriggerActionCommandArgs;
        ScrollBar scrollBar = args.AssociatedObject as ScrollBar;
        // index取得
        int pageIndex = this.Layouter.GetPageIndexOnDeferScroll(scrollBar.Value);

        // Updates only the thumb indicator. The current page itself is not changed while dragging.
        this.PageIndexOnVerticalScrollThumb = pageIndex;
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
      }
    }

    #endregion

    #region ResetImageCommand

    /// <summary>
    /// Gets ResetImageCommand.
    /// </summary>
    public ICommand ResetImageCommand
    {
      get
      {
        if (this.m_resetImageCommand == null)
        {
          this.m_resetImageCommand = new CDtIntegrateRelayCommand(resetImageExecute,false);
        }
        return this.m_resetImageCommand;
      }
    }
    #endregion
    #region Method

    /// <summary>
    /// Gets Position in Mouse.
    /// </summary>
    /// <returns>Position in Mouse scaled full scale.</returns>
    public Point GetFullScaleMousePositionToPage()
    {
      // Mouse position relative to WorkPaneGrid, as returned by WPF; this method does not divide
      // it by the zoom.
      return Mouse.GetPosition(this.Controls.WorkPaneGrid);
    }

    /// <summary>
    /// Gets Position in points on page of ScrollViewer.
    /// </summary>
    /// <param name="i_scrollViewerPoint">The origin on the ScrollViewer.</param>
    /// <returns>Position in points scaled full scale.</returns>
    public Point GetFullScalePositionToPage(Point i_scrollViewerPoint)
    {
      // Translates a point from scroll viewer coordinates into WorkPaneGrid coordinates, the same
      // space GetFullScaleMousePositionToPage uses.
      return this.Controls.WorkPaneScrollViewer.TranslatePoint(i_scrollViewerPoint, this.Controls.WorkPaneGrid);
    }

    /// <summary>
    /// Gets Position in points on Screen of ScrollViewer.
    /// </summary>
    /// <param name="i_scrollViewerPoint">The origin of the ScrollViewer.</param>
    /// <returns>Position in points on Screen.</returns>
    public Point GetPositionToScreen(Point i_scrollViewerPoint)
    {
      // PointToScreen returns device pixels, so on a scaled display the result differs from DIP
      // values; GetDIPPositionToScreen converts back.
      return this.Controls.WorkPaneScrollViewer.PointToScreen(i_scrollViewerPoint);
    }

    /// <summary>
    /// Gets Position in points on Screen of ScrollViewer.
    /// </summary>
    /// <param name="i_scrollViewerPoint">The origin of the ScrollViewer.</param>
    /// <returns>Position in points on Screen.</returns>
    public Point GetDIPPositionToScreen(Point i_scrollViewerPoint)
    {
      // (0, 0) is returned when the scroll viewer has no presentation source or composition
      // target.
      Point delta = new Point(0, 0);

      Point screenPoint = this.Controls.WorkPaneScrollViewer.PointToScreen(i_scrollViewerPoint);

      PresentationSource ps = PresentationSource.FromVisual(this.Controls.WorkPaneScrollViewer);
      if (ps != null && ps.CompositionTarget != null)
      {
        // TransformFromDevice turns device pixels into DIPs. At 150 % scaling, a screen point of
        // (300, 150) becomes (200, 100).
        delta = ps.CompositionTarget.TransformFromDevice.Transform(screenPoint);
      }

      return delta;
    }

    /// <summary>
    /// Gets Viewport起点からvirewportサイズで囲ったRect。
    /// </summary>
    /// <returns>Rect。</returns>
    public Rect GetViewportArea()
    {
      // Returns the visible part of the page in unzoomed page units, or Rect.Empty when any of the
      // needed controls is missing.
      Rect result = Rect.Empty;

      if (this.Controls != null &&
        this.Controls.WorkPaneScrollViewer != null &&
        this.Controls.InnerPanel != null &&
        this.Controls.PageImage != null)
      {
        // Viewport size is divided by the zoom. At zoom 2, a 1000 x 600 viewport covers 500 x 300
        // page units.
        var viewportSize = new Size(this.ScrollViewerViewportWidth / this.CommonStatusViewModel.Zoom,
                                    this.ScrollViewerViewportHeight / this.CommonStatusViewModel.Zoom);
        var viewportPoint = new Point(this.Controls.WorkPaneScrollViewer.ContentHorizontalOffset,
                                      this.Controls.WorkPaneScrollViewer.ContentVerticalOffset);

        // The scroll offset is translated from inner panel coordinates into PageImage coordinates
        // and then divided by the zoom. A translated (400, 200) at zoom 2 becomes an origin of
        // (200, 100).
        var viewportOrigin = this.Controls.InnerPanel.TranslatePoint(viewportPoint, this.Controls.PageImage);
        viewportOrigin.X = viewportOrigin.X / CommonStatusViewModel.Zoom;
        viewportOrigin.Y = viewportOrigin.Y / CommonStatusViewModel.Zoom;

        result = new Rect(viewportOrigin, viewportSize);
      }

      return result;
    }

    /// <summary>
    /// Gets Viewport内の移動可能座標。
    /// </summary>
    /// <returns>Rect.</returns>
    public Rect GetScrollableArea()
    {
      // Returns Rect.Empty unless all four controls exist and the current page index is below the
      // page count; otherwise a rectangle in unzoomed page units.
      Rect result = Rect.Empty;
      if (this.Controls != null &&
        this.Controls.WorkPaneScrollViewer != null &&
        this.Controls.InnerPanel != null &&
        this.Controls.WorkPaneCanvas != null &&
        this.Controls.PageImage != null &&
        CommonStatusViewModel.DocumentViewModel.CurrentPageIndex < CommonStatusViewModel.DocumentViewModel.PageCount)
      {
        double candidatePointY = this.Controls.WorkPaneCanvas.Margin.Top;
        // The starting Y is the layouter's total page space for the current page, which places the
        // origin at that page's top in the inner panel.
        candidatePointY = this.Layouter.GetTotalPageSpace(CommonStatusViewModel.DocumentViewModel.CurrentPageIndex);
        var viewportPoint = new Point(0, candidatePointY);

        var viewportOrigin = this.Controls.InnerPanel.TranslatePoint(viewportPoint, this.Controls.PageImage);
        // Each dimension is at least the viewport size. For example, an extent width of 1500 and a
        // viewport of 1000 at zoom 1.5 give 1500 / 1.5 = 1000 units.
        var minWidth = Math.Max(this.Controls.InnerPanel.ExtentWidth, this.ScrollViewerViewportWidth);
        var minHeight = Math.Max(this.Controls.WorkPaneCanvas.ActualHeight, this.ScrollViewerViewportHeight);

        viewportOrigin.X = viewportOrigin.X / CommonStatusViewModel.Zoom;
        viewportOrigin.Y = viewportOrigin.Y / CommonStatusViewModel.Zoom;

        minWidth = minWidth / CommonStatusViewModel.Zoom;
        minHeight = minHeight / CommonStatusViewModel.Zoom;

        var viewportSize = new Size(minWidth, minHeight);

        result = new Rect(viewportOrigin, viewportSize);
      }

      return result;
    }

    /// <summary>
    /// Scroll for centering object.
    /// </summary>
    /// <param name="i_fe">Framework element.</param>
    public void ScrollForCenteringObject(FrameworkElement i_fe)
    {
      // Does nothing before the view has loaded; the layouter computes the scroll offsets.
      if (this.Controls != null && this.Controls.WorkPaneScrollViewer != null)
      {
        this.Layouter.ScrollForCenteringObject(i_fe);
      }
    }

    /// <summary>
    /// Right-click context menu setting.
    /// </summary>
    /// <param name="i_contextMenu">Context menu.</param>
    public void SetContextMenu(System.Windows.Controls.ContextMenu i_contextMenu)
    {
      // The menu is attached to the scroll viewer, replacing any earlier one. Before the view
      // loads, the call is ignored.
      if (this.Controls != null && this.Controls.WorkPaneScrollViewer != null)
      {
        this.Controls.WorkPaneScrollViewer.ContextMenu = i_contextMenu;
      }
    }
    
    /// <summary>
    /// Determine whether the mouse pointer is above the image.
    /// </summary>
    /// <returns>true:Mouse pointer is above the image.false:Mouse pointer is not above the image.</returns>
    public static bool IsMouseOverImage()
    {
      // Whether the mouse pointer is above the image.
      bool result = false;

      // Works without an instance. It starts from the element under the mouse, walks up to its
      // Window, then finds the controls named WorkPaneScrollViewer and PageImage. Any missing or
      // zero-size element gives false.
      var wpf = Mouse.DirectlyOver as DependencyObject;
      if (wpf == null)
      {
        return false;
      }

      // A content element such as a Run is not a FrameworkElement, so its parent FrameworkElement
      // is used for the walk up to the window.
      var fc = wpf as FrameworkContentElement;
      if (fc != null)
      {
        wpf = CDtUIUtility.GetParentFrameworkElement(fc);
        if (wpf == null)
        {
          return false;
        }
      }

      // Only the window that contains the element under the mouse is searched, so a work pane in
      // another window is never matched.
      var win = CDtCommonUIControlsUtility.FindDependencyObjectFromParent(wpf, typeof(Window)) as Window;
      if (win == null)
      {
        return false;
      }

      // Work pane scroll viewer.
      var workPaneScrollViewer = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<System.Windows.Controls.ScrollViewer>(win, "WorkPaneScrollViewer");
      if (workPaneScrollViewer == null)
      {
        return false;
      }

      // A zero-size element is not laid out or not visible, so the mouse cannot be over it.
      if (workPaneScrollViewer.ActualHeight == 0 || workPaneScrollViewer.ActualWidth == 0)
      {
        return false;
      }

      // Determine whether the mouse pointer is inside the work pane.
      var workPanePoint = Mouse.GetPosition(workPaneScrollViewer);
      // Excludes points right of or below the viewport, such as over the scroll bars. Negative
      // coordinates are left to the page checks below.
      if (workPanePoint.X > workPaneScrollViewer.ViewportWidth || workPanePoint.Y > workPaneScrollViewer.ViewportHeight)
      {
        return false;
      }

      // Page image.
      var pageImage = CDtCommonUIControlsUtility.FindDependencyObjectFromChild(workPaneScrollViewer, "PageImage") as System.Windows.Controls.Image;

      if (pageImage == null)
      {
        return false;
      }

      if (pageImage.ActualHeight == 0 || pageImage.ActualWidth == 0)
      {
        return false;
      }
      // Determine whether within Page area.
      var pagePoint = Mouse.GetPosition(pageImage);

      // The view model is found through the PageImage's DataContext. Without it, or while its page
      // bounds are empty, the whole image rectangle is used instead.
      var manuscriptWorkPaneViewModel = pageImage.DataContext as CDtManuscriptWorkPaneViewModel;
      if (manuscriptWorkPaneViewModel == null || manuscriptWorkPaneViewModel.ImageController == null || manuscriptWorkPaneViewModel.ImageController.PageBounds == Rect.Empty)
      {
        // The rectangle is one pixel smaller on the right and bottom. For a 600 x 800 image it is
        // Rect(0, 0, 599, 799), so x = 599.5 counts as outside.
        var pageArea = new Rect(0, 0, pageImage.ActualWidth - 1, pageImage.ActualHeight - 1);
        if (pageArea.Contains(pagePoint))
        {
          result = true;
        }
      }
      else
      {
        // With known page bounds, a point inside the bounds (less one pixel) counts as over the
        // image. Otherwise the sticky-note rectangles outside the page are tested.
        var pageArea = manuscriptWorkPaneViewModel.ImageController.PageBounds;
        var outsidePageArea = manuscriptWorkPaneViewModel.ImageController.OutsideStickyNoteBounds;

        var marginArea = new Rect(pageArea.X,
                                  pageArea.Y,
                                  pageArea.Width - 1 /*px*/,
                                  pageArea.Height - 1 /*px*/);
        if (marginArea.Contains(pagePoint))
        {
          result = true;
        }
        else
        {
          // Sticky Note TextBox Area.
          if (outsidePageArea != null)
          {
            // The loop stops at the first sticky-note rectangle that contains the point; a null
            // list leaves the result false.
            foreach (Rect stickyNoteTextBlockRect in outsidePageArea)
            {
              stickyNoteTextBlockRect.Inflate(CDtManuscriptWorkPaneViewModel.HIT_TEST_MARGIN_STICKYNOTE * manuscriptWorkPaneViewModel.Zoom, CDtManuscriptWorkPaneViewModel.HIT_TEST_MARGIN_STICKYNOTE * manuscriptWorkPaneViewModel.Zoom);
              if (stickyNoteTextBlockRect.Contains(pagePoint))
              {
                result = true;
                break;
              }
            }
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Determine whether the mouse pointer is inside the work pane.
    /// </summary>
    /// <returns>true:Inside the work pane.false:NO inside the work pane.</returns>
    public static bool IsMouseOverWorkPane()
    {
      // Whether the mouse pointer is inside the work pane.
      bool result = false;

      // Unlike IsMouseOverImage, this starts from the current thread's window, not from the
      // element under the mouse.
      var win = CDtUIUtility.GetCurrentThreadWindow();
      if (win == null)
      {
        return false;
      }

      // Work pane scroll viewer.
      var workPaneScrollViewer = CDtCommonUIControlsUtility.FindDependencyObjectFromChild(win, "WorkPaneScrollViewer") as System.Windows.Controls.ScrollViewer;
      if (workPaneScrollViewer == null)
      {
        return false;
      }

      if (workPaneScrollViewer.ActualHeight == 0 || workPaneScrollViewer.ActualWidth == 0)
      {
        return false;
      }

      // Rect.Contains includes its edges, so for an 800 x 600 viewport both (0, 0) and (799, 599)
      // are inside, and any negative coordinate is outside.
      var workPaneScrollViewerPoint = new Rect(0, 0, workPaneScrollViewer.ViewportWidth - 1, workPaneScrollViewer.ViewportHeight - 1);

      // Determine whether the mouse pointer is inside the work pane.
      var workPanePoint = Mouse.GetPosition(workPaneScrollViewer);
      if (workPaneScrollViewerPoint.Contains(workPanePoint))
      {
        result = true;
      }

      return result;
    }
    /// <summary>
    /// OutsideStickyNoteBoundsのWidth, Height(各page単位比較）の中で最大値をdouble型で返す
    /// </summary>
    /// <returns>有効な付箋ページの最大値（pt）</returns>
    public double GetMaxStickyNoteSizeLength()
    {
      double maxStickyNoteSize = 0;
      // Checking Any first avoids calling Max on an empty sequence, which throws
      // InvalidOperationException; with no qualifying page the result stays 0.
      var existEnablepageList = this.CommonStatusViewModel.DocumentViewModel.Pages.Any(e => e.ExistOutsideStickyNote == true);
      if (existEnablepageList)
      {
        // For each page with outside sticky notes, the larger of width and height is taken, then
        // the largest across pages. Pages sized 600 x 900 and 1000 x 700 give 1000 device pixels.
        double maxStickyNoteSizeDevPixel = this.CommonStatusViewModel.DocumentViewModel.Pages.Where(e => e.ExistOutsideStickyNote == true).Max(e => Math.Max(e.StickyNotePageSize.Width, e.StickyNotePageSize.Height));

        // The device-pixel maximum is converted to points before it is compared with 0 and
        // returned.
        double maxStickyNoteSizePt = CDtDataConvertCommon.ConvertDevPixelToPoint(maxStickyNoteSizeDevPixel);

        maxStickyNoteSize = Math.Max(maxStickyNoteSizePt, maxStickyNoteSize);
      }

      return maxStickyNoteSize;
    }

    /// <summary>
    /// Set framework command.
    /// </summary>
    internal void SetFrameworkCommand()
    {
      // Every DtCommandList key receives the dummy command except PreviewMouseWheelCommand.
      foreach (DtCommandList commandKey in Enum.GetValues(typeof(DtCommandList)))
      {
        ICommand command = CDtDefines.DummyCommand;
        if (commandKey == DtCommandList.PreviewMouseWheelCommand)
        {
          // The wheel command is taken through CommonStatusViewModel.ManuscriptWorkPaneViewModel
          // rather than from this instance directly.
          command = this.CommonStatusViewModel.ManuscriptWorkPaneViewModel.PreviewMouseWheelCommand;
        }
        this._commonStatusViewModel.SetCommand(commandKey, command);
      }
    }

    /// <summary>
    /// Update all pages.
    /// </summary>
    internal void UpdateAllPages()
    {
      // Re-registers and re-measures every page and tells the layouter the page set changed;
      // ignored while the pane is disabled.
      if (this.isEnabled())
      {
        this.updateWorkPanePageViewModel(this.CommonStatusViewModel.DocumentViewModel.Pages);
        this.Layouter.ChangeByPages();
      }
    }

    /// <summary>
    /// Get prospect zoom.
    /// </summary>
    /// <param name="i_zoomMode">Zoom mode.</param>
    /// <returns>0.05:Zoom mode is not set, or the page index is out of bound.n(&gt;0):Zoom rate.</returns>
    public double GetProspectZoom(DtZoomModes i_zoomMode)
    {
      // Computes the fitted zoom for the current page. Select or None mode, a page index outside
      // 0..PageCount-1, or no pages all return the fixed fallback 0.05.
      double resultZoom = 0;

      // ズームモード未設定
      if (i_zoomMode == DtZoomModes.Select || i_zoomMode == DtZoomModes.None)
      {
        // Select and None have no fitted zoom, so the fallback is returned and the layouter is not
        // asked.
        return 0.05;
      }

      // ページインデックスが範囲外
      if (this.CommonStatusViewModel.DocumentViewModel.CurrentPageIndex < 0 ||
          this.CommonStatusViewModel.DocumentViewModel.CurrentPageIndex >= this.CommonStatusViewModel.DocumentViewModel.PageCount)
      {
        return 0.05;
      }

      if (0 >= this.CommonStatusViewModel.DocumentViewModel.PageCount)
      {
        return 0.05;
      }

      // Only here is the layouter asked, with a valid current page index and a fit mode.
      resultZoom = this.Layouter.GetProspectZoom(this.CommonStatusViewModel.DocumentViewModel.CurrentPageIndex, i_zoomMode);
      return resultZoom;
    }

    #endregion

    #region Private Method

    /// <summary>
    /// notifyDocumentChangeCommandハンドラ
    /// </summary>
    /// <param name="parameter">パラメータ</param>
    private void notifyDocumentChangeExcute(object parameter)
    {
      // Decides whether the current page must be redrawn after a document change. Add and Delete
      // entries at or before the current page are counted, Move entries are checked against it,
      // and Update entries are collected. The redraw is then queued on the UI dispatcher.
      CDtChangeEventArgs param = parameter as CDtChangeEventArgs;
      if ((param != null) && (this.Controls.Dispatcher != null))
      {
        // まずは現在のページが変わるかどうかの状態の取得
        var currentPageIndex = this.CommonStatusViewModel.DocumentViewModel.CurrentPageIndex;

        IList newValueList = new List<int>();
        // カレントページが移動してしまったかどうかのチェック
        int plusCurrentPageIndex = 0;
        bool doMoveOldCurrentPageIndex = false;

        // The settings list may be null, in which case no counters change and the decision below
        // is made on the initial values.
        if (param != null && param.PageSettingsList != null)
        {
          foreach (var pageSettings in param.PageSettingsList)
          {
            switch (pageSettings.Kind)
            {
              // ページが増える
              case CDtPageChangeSettings.DtKind.Add:
                // 現在のカレントページと比較して移動したか
                if (pageSettings.NewPageIndex <= currentPageIndex)
                {
                  // With a current index of 5, an added page with new index 2 counts +1, while one
                  // with new index 7 leaves the count alone.
                  plusCurrentPageIndex++;
                }
                break;

              // ページが減る
              case CDtPageChangeSettings.DtKind.Delete:
                // 現在のカレントページと比較して移動したか
                if (pageSettings.OldPageIndex <= currentPageIndex)
                {
                  plusCurrentPageIndex--;
                }
                break;

              // ページが置き換わる
              case CDtPageChangeSettings.DtKind.Move:
                // カレントページの移動検出
                if (pageSettings.OldPageIndex == currentPageIndex)
                {
                  // A move from or to the current index marks the current page as moved. A move
                  // from before it counts -1 and a move to before it counts +1; for example,
                  // moving 1 to 6 with current 4 counts -1.
                  doMoveOldCurrentPageIndex = true;
                }
                else if (pageSettings.OldPageIndex < currentPageIndex)
                {
                  plusCurrentPageIndex--;
                }

                if (pageSettings.NewPageIndex == currentPageIndex)
                {
                  doMoveOldCurrentPageIndex = true;
                }
                else if (pageSettings.NewPageIndex < currentPageIndex)
                {
                  plusCurrentPageIndex++;
                }
                break;
              // ページが書き換わる
              case CDtPageChangeSettings.DtKind.Update:
                // Updates made while a variable field is being edited are left out of the update
                // list.
                if (pageSettings.IsVariableFieldEditing == false)
                {
                  newValueList.Add(pageSettings.NewPageIndex);
                }
                break;


            }
          }
        }

        // カレントページが移動してないかの判定
        bool doNotMove = true;
        // A redraw is queued when a move touches the current index, when an update lists the
        // current index, or, with no updates, when the counts net to non-zero. Updates that miss
        // the current page, or changes that net to zero, queue nothing.
        if (doMoveOldCurrentPageIndex == false)
        {
          if (newValueList.Count > 0)
          {
            doNotMove = newValueList.Contains(this.CommonStatusViewModel.DocumentViewModel.CurrentPageIndex);
          }
          else
          {
            if (plusCurrentPageIndex == 0)
            {
              doNotMove = false;
            }
          }
        }

        // カレントページが移動してないとき
        if (doNotMove)
        {
          // カレントページの表示を置き換える
          this.Controls.Dispatcher.BeginInvoke(new Action(() =>
          {
            // The deferred action checks the editing mode's work pane style again when it runs,
            // and applies the zoom mode without re-applying a Select-mode zoom value.
            if (this.CommonStatusViewModel.ModeManager.CurrentEditingMode.WorkPaneInfo.WorkPaneStyle == DtWorkPaneStyle.Canvas)
            {
              applayZoomModeToCurrentPage(false);
            }
          }));
        }
      }
    }

    /// <summary>
    /// notifyDocumentChangeCommand 実行可能、不可判定メソッド
    /// </summary>
    /// <param name="parameter">パラメータ</param>
    /// <returns>実行可能かどうか真偽値で返す</returns>
    private bool canNotifyDocumentChangeExcute(object parameter)
    {
      // The document-change command is accepted only while isEnabled() holds.
      bool isEnable = true;
      if (isEnable)
      {
        isEnable = this.isEnabled();
      }
      return isEnable;
    }

    /// <summary>
    /// PropertyChanged event on call the CommonStatusViewModel.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="e">Event args.</param>
    private void commonStatusViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      CDtCommonStatusViewModel model = sender as CDtCommonStatusViewModel;
      if (model == null)
      {
        return;
      }
      // CanUpdateView re-renders the current image whenever the pane is enabled.
      if (e.PropertyName == "CanUpdateView")
      {
        if (this.isEnabled())
        {
          ImageController.UpdateImage(true, true, false);
        }
      }
      else if (e.PropertyName == "Zoom")
      {
        // A Zoom change runs the full rescale unless changeZoom is the writer, so zoom set from
        // elsewhere, such as Ctrl+wheel, is applied exactly once.
        if (this.m_isEnableRecieveZoomPropertyChange)
        {
          this.changedZoomHandler();
        }
      }

      switch (e.PropertyName)
      {
        // This second switch runs after the if/else above, for the other property names it
        // handles.
        case "LaunchDisplayFinished":
        {
          this.ImageController.CreateStickyNoteImage();
          break;
        }
        case "ZoomMode":
        {
          // A zoom mode change resets the scroll, re-registers and re-measures the pages, updates
          // the scroll bars for the new zoom and forces a layout pass; ignored when disabled or no
          // page is selected.
          if (this.isEnabled() && -1 < this.CommonStatusViewModel.DocumentViewModel.CurrentPageIndex)
          {
            this.Layouter.ResetScroll();
            // Page bounds.
            this.updateWorkPanePageViewModel(this.CommonStatusViewModel.DocumentViewModel.Pages);
            this.Layouter.ChangeByZoom();
            if (this.Controls != null)
            {
              if (this.Controls.WorkPaneScrollViewer != null)
              {
                // ワークペインの描画が何故か崩れていることが有るのでここで再描画すると改善される
                this.Controls.WorkPaneScrollViewer.UpdateLayout();
              }
            }
          }
          break;
        }
      }
    }

    /// <summary>
    /// ModeManager PropertyChangedイベント通知時の処理内容
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="e">Event args.</param>
    private void modeManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      CDtEditingModeManager modeManager = sender as CDtEditingModeManager;
      if (modeManager == null)
      {
        return;
      }
      // m_isEnableMode is true only when the new editing mode's work pane style is Manuscript, and
      // isEnabled() uses it whenever the layouter is not in full screen mode.
      if (e.PropertyName == "CurrentEditingModeKey")
      {
        m_isEnableMode = this.CommonStatusViewModel.ModeManager.CurrentEditingMode.WorkPaneInfo.WorkPaneStyle == DtWorkPaneStyle.Manuscript;

        // Once the pane is disabled, cached and displayed page images are dropped.
        if (!this.isEnabled())
        {
          this.ImageController.ClearCache();
          this.ImageController.ClearImage();
        }
      }
    }

    /// <summary>
    /// ResetImageCommand execute.
    /// </summary>
    /// <param name="parameter">Parameter.</param>
    private void resetImageExecute(object parameter)
    {
      try
      {
        // Re-lays out the pages, re-renders the image, then re-applies the other-page sticky-note
        // setting.
        CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { parameter });

        // Update layout.
        updateLayoutData();
        ImageController.UpdateImage(true, false, true, false);


        // 非周辺付箋設定の更新・反映
        updateIsOtherPageStickyNote();
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
      }
    }

    /// <summary>
    /// 非周辺付箋設定の更新・反映
    /// </summary>
    private void updateIsOtherPageStickyNote()
    {
      // The previous flag is read first so that only a transition registers or unregisters events.
      // A flag that was already on and stays on just sets the property again.
      bool isOldStickyNote = this.ImageController.IsOtherPageStickyNote;
      // 付箋の表示がONになっているかを確認
      if (this.PreviewOption.HasFlag(DtWorkPanePreviewOption.ShowOtherPageStickyNote)
        && this.CommonStatusViewModel.DisplayedAnnotation)
      {  // 付箋表示有
        this.ImageController.IsOtherPageStickyNote = true;
        // Turning other-page sticky notes on registers the events with false, then rebuilds and
        // refreshes the sticky-note image. This is separate from the registration made with true
        // in loadedExecute.
        if (!isOldStickyNote)
        {
          // 付箋設定の反映
          this.ImageController.RegisterStickyNoteImageEvent(false);
          this.ImageController.RebuildStickyNoteImage();
          this.ImageController.UpdateStickyNoteImage();
        }
      }
      else
      {  // 付箋表示無
        this.ImageController.IsOtherPageStickyNote = false;
        // Turning them off unregisters the events registered with false; the Loaded/Unloaded
        // registration with true is left untouched.
        if (isOldStickyNote)
        {
          this.ImageController.UnRegisterStickyNoteImageEvent(false);
        }
      }
    }

    #endregion

    #region Dispose

    /// <summary>
    /// Dispose.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }


    /// <summary>
    /// Dispose.
    /// </summary>
    /// <param name="disposing">パターン判定。</param>
    protected virtual void Dispose(bool disposing)
    {
      try
      {
        CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        // Disposing only drops the references to the work pane and the common status view model.
        if (disposing)
        {
          if (this._workPane != null)
          {
            this._workPane = null;
          }

          if (this._commonStatusViewModel != null)
          {
            this._commonStatusViewModel = null;
          }
        }
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
      }
    }
    #endregion

    #region pagesCollectionChangedイベントハンドラ

    /// <summary>
    /// Pagesコレクション変更時のイベントハンドラメソッド
    /// </summary>
    /// <param name="i_sender">i_sender.</param>
    /// <param name="i_e">i_e.</param>
    private void pagesCollectionChanged(object i_sender, NotifyCollectionChangedEventArgs i_e)
    {
      // 自モードが有効であるかどうか
      if (isEnabled())
      {
        // Add, Replace and Remove attach or detach page handlers for the items involved, then tell
        // the layouter. Move falls through to default and is ignored. Nothing happens while the
        // pane is disabled.
        switch (i_e.Action)
        {
          // 追加された場合
          case NotifyCollectionChangedAction.Add:
            {
              updateWorkPanePageViewModel(i_e.NewItems, null);
              // レイアウト更新
              this.Layouter.ChangeByPages();
              break;
            }
          // 置き換えられた場合
          case NotifyCollectionChangedAction.Replace:
            {
              updateWorkPanePageViewModel(i_e.NewItems, i_e.OldItems);
              // レイアウト更新
              this.Layouter.ChangeByPages();
              break;
            }
          // リセットされた場合
          case NotifyCollectionChangedAction.Reset:
            {
              // A Reset event carries no NewItems or OldItems, so the helper does nothing and only
              // the layouter update takes effect.
              updateWorkPanePageViewModel(i_e.NewItems, i_e.OldItems);
              // レイアウト更新
              this.Layouter.ChangeByPages();
              break;
            }
          // 削除された場合
          case NotifyCollectionChangedAction.Remove:
            {
              updateWorkPanePageViewModel(null, i_e.OldItems);
              // レイアウト更新
              this.Layouter.ChangeByPages();
              break;
            }
          default:
            {
              break;
            }
        }
      }
    }
    #endregion

    #region documentViewModelsPropertyChangedイベントハンドラ

    /// <summary>
    /// DocumentViewModel OnPropertyChangedイベント時のイベントハンドラ
    /// </summary>
    /// <param name="sender">sender.</param>
    /// <param name="e">e.</param>
    private void documentViewModelsPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // 外部から移動参照のため
      if (e.PropertyName == "CurrentPageIndex")
      {
        // The current page can be changed from elsewhere. The layouter checks its position and the
        // thumb indicator is synced to the new page.
        if (isEnabled())
        {
          // 現在ページは状態を外れていないかの確認
          this.Layouter.ChangeByCurrentPageIndex();
          // Keeps the thumb indicator on the page actually shown, replacing any index left from a
          // thumb drag.
          PageIndexOnVerticalScrollThumb = CommonStatusViewModel.DocumentViewModel.CurrentPageIndex;
          // 未登録の場合の動き
          if (this.CommonStatusViewModel.DocumentViewModel.CurrentPageIndex < 0)
          {
            //キャッシュ解放
            this.ImageController.ClearCache();
            // A current index below 0 means no page is selected, so cache and displayed image are
            // cleared instead of rendering.
            this.ImageController.ClearImage();
          }
          else
          {
            // ズームモードによる表示倍率再設定
            this.applayZoomModeToCurrentPage(true);
            // ワークペインの描画が何故か崩れていることが有るのでここで再描画すると改善される
            if (this.Controls != null)
            {
              if (this.Controls.WorkPaneScrollViewer != null)
              {
                // ワークペインの描画が何故か崩れていることが有るのでここで再描画すると改善される
                this.Controls.WorkPaneScrollViewer.UpdateLayout();
              }
            }
          }

          // Runs for every current-page change while enabled, whether or not a page is selected.
          this.ImageController.UpdatePreviousStickyNoteImage();
        }
      }
      else if (e.PropertyName == "IsOpenOrCreate")
      {
        // On open or creation the layout is rebuilt from the pages. The image is updated in every
        // case, including when the document is closed.
        if (this.isEnabled())
        {
          if (CommonStatusViewModel.DocumentViewModel.IsOpenOrCreate)
          {
            this.updateLayoutData();

            this.Layouter.InitializeLayout();
          }

          this.ImageController.UpdateImage(true, true, false);
        }
      }
    }
    #endregion

    #region 現在のモード有効判定

    /// <summary>
    /// 現在のモードが有効か判定する
    /// </summary>
    /// <returns>判定結果</returns>
    private bool isEnabled()
    {
      // 判定フラグ
      bool isEnableMode = true;

      // Checks, in order: loaded at least once, not outputting, Manuscript editing mode (skipped
      // while the layouter is in full screen mode), and a current index below the page count. The
      // first failing check decides.
      try
      {
        // 初期化時は実行しない
        if (isEnableMode)
        {
          if (!m_isFirst)
          {
            isEnableMode = false;
          }
        }

        // 印刷中はイベントを処理しない
        if (isEnableMode)
        {
          // While the document is being output, all gated handlers are ignored.
          isEnableMode = !this.CommonStatusViewModel.DocumentViewModel.IsOutputting;
        }

        // フルスクリーン中はイベントを継続
        if (isEnableMode)
        {
          // In full screen mode the editing mode check is bypassed and the pane stays enabled.
          if (!this.Layouter.IsFullScreenMode)
          {
            isEnableMode = this.m_isEnableMode;
          }
        }

        // ページ数が不正の可能性がある場合は処理しない
        if (isEnableMode)
        {
          // Only an index at or above the page count fails here. With 3 pages, index 3 disables
          // the pane, while -1 passes, so callers still check for a selected page themselves.
          isEnableMode = this.CommonStatusViewModel.DocumentViewModel.Pages.Count > this.CommonStatusViewModel.DocumentViewModel.CurrentPageIndex;
        }
      }
      catch (Exception)
      {
        // Any exception during the checks, such as a null status or document view model, makes the
        // pane count as disabled rather than propagating.
        isEnableMode = false;
      }
      return isEnableMode;
    }
    #endregion

    #region pageViewModelPropertyChangedEventHandlerイベントハンドラ

    /// <summary>
    /// PropertyChangedイベントイベント時のイベントハンドラ
    /// </summary>
    /// <param name="i_sender">イベント送信先</param>
    /// <param name="i_args">パラメータ</param>
    private void pageViewModelPropertyChangedEventHandler(object i_sender, PropertyChangedEventArgs i_args)
    {
      // ページのオブジェクトを取得
      CDtPageViewModel pageViewModel = i_sender as CDtPageViewModel;

      // どのプロパティを変更したか判定
      switch (i_args.PropertyName)
      {
        // トリミング
        case "CropBox":
        // 回転
        case "Angle":
        {
          // 描画有効判定
          if (isEnabled())
          {
            // For CropBox and Angle, the zoom mode is re-applied to the current page, and the
            // changed page's size is re-measured whenever any page is selected.
            // ExistOutsideStickyNote re-renders when it concerns the current page.
            // StickyNotePageSize re-measures that page's bounds on the UI thread, since the event
            // may arrive on another thread.
            int currentPageIndex = this.CommonStatusViewModel.DocumentViewModel.CurrentPageIndex;
            // ページが選択されているか確認
            if (-1 < currentPageIndex)
            {
              // ページが選択されているならば再描画処理
              if (pageViewModel.Index == currentPageIndex)
              {
                // ズームモードによる表示倍率再設定
                applayZoomModeToCurrentPage(true);
              }
              // ページサイズの再取得
              Layouter.UpdateLayoutByPageSize(pageViewModel);
            }
          }
          break;
        }
        // 外部付箋状態変更
        case "ExistOutsideStickyNote":
        {
          // 描画有効判定
          if (isEnabled())
          {
            // ページが選択されているか確認
            if (pageViewModel.Index == this.CommonStatusViewModel.DocumentViewModel.CurrentPageIndex)
            {
              // A change to outside sticky notes on any other page needs no re-render.
              ImageController.UpdateImage(true, false, true, false);
            }
            // Returns directly; the effect is the same as the break that follows.
            return;
          }
          break;
        }
        // 付箋ページサイズ
        case "StickyNotePageSize":
        {
          // 描画有効判定
          if (isEnabled())
            {
            // 実行処理オブジェクトの取得
            Action action = () =>
            {
              // Page boundsを更新
              Layouter.UpdateWorkPanePageViewModel(pageViewModel);
            };
            // 処理を行う
            executeUIThreadAction(action);
          }
          break;
        }
      }
    }
    #endregion

    #region updateWorkPanePageViewModelメソッド

    /// <summary>
    /// 各ページのPropertyChangedイベントコールバック
    /// </summary>
    /// <param name="i_updatePagelist">更新ページリスト</param>
    /// <param name="i_removePagelist">削除ページリスト</param>
    private void updateWorkPanePageViewModel(IList i_updatePagelist, IList i_removePagelist)
    {
      // 更新ページ処理
      if (i_updatePagelist != null)
      {
        // Handlers are attached for updated pages before they are detached for removed ones; a
        // Replace passes both lists.
        updateWorkPanePageViewModel(i_updatePagelist);
      }
      // 削除ページ処理
      if (i_removePagelist != null)
      {
        removeWorkPanePageViewModel(i_removePagelist);
      }
    }

    /// <summary>
    /// ページ削除処理
    /// </summary>
    /// <param name="i_pagelist">ページのコレクション</param>
    private void removeWorkPanePageViewModel(IList i_pagelist)
    {
      // ページが存在するか判定
      if (i_pagelist != null)
      {
        // ページの数だけ処理
        foreach (CDtPageViewModel removePageViewModel in i_pagelist)
        {
          // ページのPropertyChangedイベントを解除
          removePageViewModel.PropertyChanged -= pageViewModelPropertyChangedEventHandler;
        }
      }
    }

    /// <summary>
    /// ページ更新処理
    /// </summary>
    /// <param name="i_pagelist">ページのコレクション</param>
    private void updateWorkPanePageViewModel(IList i_pagelist)
    {
      // ページが存在するか判定
      if (i_pagelist != null)
      {
        // ページの数だけ処理
        foreach (CDtPageViewModel addPageViewModel in i_pagelist)
        {
          // ページのPropertyChangedイベントを登録
          addPageViewModel.PropertyChanged -= pageViewModelPropertyChangedEventHandler;
          // Removing before adding keeps exactly one subscription per page, since this helper runs
          // many times over the same Pages. Removing a handler that was never attached does
          // nothing.
          addPageViewModel.PropertyChanged += pageViewModelPropertyChangedEventHandler;

          // 画面配置に必要なページ情報の更新
          Layouter.UpdateWorkPanePageViewModel(addPageViewModel);
        }
      }
    }
    #endregion

    #region applayZoomModeToCurrentPageメソッド

    /// <summary>
    /// ズームモードによる表示倍率再設定
    /// </summary>
    /// <param name="i_doSelectZoomValueChange">描画タイプの有無</param>
    private void applayZoomModeToCurrentPage(bool i_doSelectZoomValueChange)
    {
      // Starts from the current zoom. A fit mode recomputes it from the layouter; Select
      // re-applies the current value only when asked.
      double prospectingZoom = this.CommonStatusViewModel.Zoom;
      // 現在表示ページインデックスがズームモードで表示を行っているか
      if (this.CommonStatusViewModel.ZoomMode == DtZoomModes.PageAll || this.CommonStatusViewModel.ZoomMode == DtZoomModes.StandardsWidth)
      {
        // 全ページ表示または標準スケール表示
        prospectingZoom = this.GetProspectZoom(this.CommonStatusViewModel.ZoomMode);
        // changeZoom suppresses the Zoom handler, so the single UpdateImage call below is the only
        // re-render here.
        this.changeZoom(prospectingZoom);
      }
      else if (this.CommonStatusViewModel.ZoomMode == DtZoomModes.Select)
      {
        // 倍率変更
        if (i_doSelectZoomValueChange)
        {
          // Re-assigns the current zoom value in Select mode only when the caller requests it; the
          // Canvas path in notifyDocumentChangeExcute does not.
          this.changeZoom(prospectingZoom);
        }
      }

      // 画像更新
      if (this.CommonStatusViewModel.DocumentViewModel.CurrentPageIndex < this.CommonStatusViewModel.DocumentViewModel.PageCount)
      {
        // The two scroll flags come from one layouter setting: when it skips scrolling to a set
        // position, the image is updated without a scroll update and marked as already scrolled.
        // The call becomes (true, async, false, true).
        bool needUpdateScroll = this.Layouter.IsSkipScrollToSpecification == false;
        bool scrolled = this.Layouter.IsSkipScrollToSpecification;

        this.ImageController.UpdateImage(true, this.Layouter.IsAsynCreateImage, needUpdateScroll, scrolled);
      }
    }
    #endregion

    #region Page画像更新時のレイアウト更新

    /// <summary>
    /// ページ画像更新時のレイアウト更新処理。
    /// </summary>
    /// <param name="i_createData">Create data.</param>
    private void pageImageUpdate(CDtImageCreateData i_createData)
    {
      // Image controller completion callback. It refreshes page-size data from the current page,
      // passes it to the layouter, resizes the image on the UI thread and announces
      // ImageSizeChanged.
      CDtPageViewModel currentPageViewModel = this.CommonStatusViewModel.DocumentViewModel.CurrentPage;
      if (currentPageViewModel != null)
      {
        // Outside sticky-note information is loaded from the document model only when outside
        // notes are shown and the page has not loaded it yet.
        if (this.ImageController.IsOutputOutsideStickyNote && !currentPageViewModel.IsUpdatedStickyNoteInfo)
        {
          currentPageViewModel.UpdateOutsideStickyNote(this.CommonStatusViewModel.DocumentViewModel.DocumentModel);
        }

        // The crop box is in points and is converted to pixels before the width and height are
        // assigned.
        int angle = currentPageViewModel.Angle;
        Rect pageSizePTPage = currentPageViewModel.CropBox;
        Rect cropPageSize = CDtUIUtility.ConvertPtToPixel(pageSizePTPage);
        // At 90 or 270 degrees width and height are swapped; 0 or 180 keep them. A value of -90
        // also swaps, since -90 % 180 is -90.
        if (angle % 180 == 0)
        {
          this.OriginalPageWidth = cropPageSize.Width;
          this.OriginalPageHeight = cropPageSize.Height;
        }
        else
        {
          this.OriginalPageWidth = cropPageSize.Height;
          this.OriginalPageHeight = cropPageSize.Width;
        }

        // The layouter gets the current zoom, the image just created and the page, after the
        // original sizes have been set above.
        Layouter.SetLayoutPageSize(this.CommonStatusViewModel.Zoom, ImageController.CurrentImage, currentPageViewModel);
      }

      if (this.isEnabled())
      {
        // 実行処理オブジェクトの取得
        Action action = () =>
        {
          // When no create data is passed, the image is treated as already scrolled.
          bool isScrolled = true;
          if (i_createData != null)
          {
            isScrolled = i_createData.IsScrolled;
          }
          // 実行処理
          Layouter.ChangeImageSize(isScrolled);
        };
        // 処理を行う
        executeUIThreadAction(action);
      }

      // ImageのSize変更をワークペインのViewModel通知
      CommonStatusViewModel.UpdatePropertyNotify("ImageSizeChanged");
    }

    #endregion

    #region 非同期Immageデータ作成用

    /// <summary>
    /// Ui threadで実行する必要のあるactionを実行
    /// Thread変更が必要か判定して実行する。
    /// </summary>
    /// <param name="i_action">後で実行するaction</param>
    private void executeUIThreadAction(Action i_action)
    {
      // Runs inline on the dispatcher's own thread. From any other thread the action is queued
      // with BeginInvoke, and the caller does not wait for it.
      if (this.Controls.Dispatcher.Thread == Thread.CurrentThread)
      {
        i_action();
      }
      else
      {
        // Depends on Controls, so it can only be used after the view has loaded.
        this.Controls.Dispatcher.BeginInvoke(i_action);
      }
    }

    #endregion
  }
}
