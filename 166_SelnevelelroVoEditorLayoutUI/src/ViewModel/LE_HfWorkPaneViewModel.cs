/*
 * Draws two draggable bands on a WPF canvas over the manuscript page: a header band running from
 * the page top and a footer band running down to the page bottom, each styled for the current
 * retain or delete HF operation. LoadedExecute syncs the scale transform to the zoom and calls
 * InitializeHfRect. That builds each band's page-unit bounds, either from the stored reduced area
 * or from detected object rectangles, then creates a Border, a thin Thumb strip at the inner edge
 * and a list of snap positions. Mouse down records whether a thumb strip was pressed; mouse move
 * and mouse up snap the edge and rebuild the border. A zoom change on HfStatusViewModel calls
 * ReinitializeHfRect, which redraws both bands at the new scale. The define keeps the
 * SuppressMessage attributes, which are conditional on CODE_ANALYSIS, in the compiled code.
 */
#define CODE_ANALYSIS

namespace Selnevel.elroVo.Editor.Layout.UI.ViewModel
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Controls.Primitives;
  using System.Windows.Input;
  using System.Windows.Media;
  using System.Windows.Shapes;
  using Selnevel.elroVo.CommonUI.MVVMToolKit;
  using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
  using Selnevel.elroVo.DocumentModel.PDFModel;
  using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
  using Selnevel.elroVo.Editor.Integrate.Common;
  using Selnevel.elroVo.Editor.Integrate.Editor;
  using Selnevel.elroVo.Editor.Integrate.Editor.Common;
  using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
  

  /// <summary>
  /// This class is to store HeaderFooter object data.
  /// </summary>
  public class LE_HfWorkPaneViewModel : CDtViewModelBase, IDisposable
  {
    /// <summary>
    /// This constant field is for class ID.
    /// </summary>
    private const int CLASS_ID = 19;

    /// <summary>
    /// This is an enumeration for method ID.
    /// </summary>
    private enum Method_ID
    {
      /// <summary>
      /// Values are implicit, so each ID equals its position in this list, counting from zero. The
      /// cast (int)Method_ID.X is passed with CLASS_ID to LE_Exception to identify the failing
      /// member, so reordering or inserting entries renumbers every later member.
      /// </summary>
      property_get_HeaderRect,
      property_set_HeaderRect,
      property_get_FooterRect,
      property_set_FooterRect,
      property_get_HeaderRectBounds,
      property_set_HeaderRectBounds,
      property_get_FooterRectBounds,
      property_set_FooterRectBounds,
      property_get_ManuscriptWorkPaneVM,
      property_get_HfStatusViewModel,
      property_set_HfStatusViewModel,
      property_get_WorkPaneManager,
      property_get_CommonViewModel,
      property_get_WorkPaneCanvas,
      property_set_WorkPaneCanvas,
      property_get_CommonStatusViewModel,
      property_set_CommonStatusViewModel,
      property_get_ScaleStartPoint,
      property_set_ScaleStartPoint,
      property_get_ScaleEndPoint,
      property_set_ScaleEndPoint,
      property_get_IsMouseLeftDown,
      property_set_IsMouseLeftDown,
      property_get_AltFlag,
      GetHeaderObjects,
      GetFooterObjects,
      property_get_HeaderObjectsIndex,
      property_set_HeaderObjectsIndex,
      property_get_FooterObjectsIndex,
      property_set_FooterObjectsIndex,
      constructor_LE_HfWorkPaneViewModel,
      hfStatusViewModelPropertyChanged,
      PrepareGeometryGroup,
      InitializeHeaderRect,
      InitializeFooterRect,
      CreateHeaderBorder,
      CreateFooterBorder,
      InitializeHeaderHeight,
      InitializeFooterHeight,
      Dispose,
      ClearInstances,
      property_get_PreviewMouseLeftButtonDownCommand,
      property_get_LoadedCommand,
      property_get_PreviewMouseLeftButtonUpCommand,
      LoadedExecute,
      InitializeHfRect,
      SetFooterObjectInBound,
      SetHeaderObjectInBound,
      ReinitializeHfRect,
      UpdateHeaderRectBottomPosition,
      UpdateFooterRectTopPosition,
      UpdateRectProperties,
      CheckHitHeaderRect,
      CheckHitFooterRect,
      previewMouseLeftButtonDownExecute,
      previewMouseLeftButtonUpExecute,
      InitializeHeaderSnapPosition,
      InitializeFooterSnapPosition,
      SnapPosition,
      SnapFooterPosition,
      SetFooterResizeLimit,
      SnapHeaderPosition,
      SetHeaderResizeLimit,
      UpdateSnapLinePosition,
      property_get_PreviewMouseMoveCommand,
      previewMouseMoveExecute
    }

    /// <summary>
    /// EDIT_BORDER_THICK is Border thickness of edit rect(Pixel).
    /// </summary>
    private const int EDIT_BORDER_THICK = 2;

    /// <summary>
    /// 非選択のハンドラ帯の背景不透明度
    /// </summary>
    private const double HF_BACKGROUND_OPACITY = 0.2;

    /// <summary>
    /// ハンドラ帯の枠線不透明度
    /// </summary>
    private const double HF_BORDER_OPACITY = 1;

    /// <summary>
    /// スレット（ハンドラ帯の選択用）の不透明度
    /// </summary>
    private const double THUMB_OPACITY = 0.1;

    /// <summary>
    /// この割合より上を本文とする
    /// </summary>
    private const double HEADER_SIZE_THRESHOLD = 0.25;

    /// <summary>
    /// この割合より下をフッタとする
    /// </summary>
    private const double FOOTER_SIZE_THRESHOLD = 0.75;

    /// <summary>
    /// ページの高さから引く高さ
    /// </summary>
    internal const double MIN_HF_BLOCK_HIGHLIGHT = 3.0;

    /// <summary>
    /// 1ピクセル分
    /// </summary>
    private const int ONE_PIXEL = 1;

    /// <summary>
    ///  ハンドラ帯の初期高さ最大値
    /// </summary>
    private const double HF_AREA_MAX_INIT_HEIGHT = 50.4 * 3;

    /// <summary>
    /// Hf起動確認ダイアログの変数
    /// </summary>
    private bool hfDetectionResult = false;

    /// <summary>
    /// LE_HfSettings
    /// </summary>
    private LE_HfSettings hfSettings;

    /// <summary>
    /// IDisposable
    /// </summary>
    private bool _disposed;

    /// <summary>
    /// Scroll location
    /// </summary>
    private Point scrollLocation;

    /// <summary>
    /// Object in header area.
    /// </summary>
    private LE_HfRect headerRect;

    /// <summary>
    /// Object in footer area.
    /// </summary>
    private LE_HfRect footerRect;

    /// <summary>
    /// It has Edit area of header coordinates.
    /// </summary>
    private PdfQuad headerRectBounds;

    /// <summary>
    /// It has Edit area of footer coordinates.
    /// </summary>
    private PdfQuad footerRectBounds;

    /// <summary>
    /// Field of LE_HfStatusViewModel type
    /// </summary>
    private LE_HfStatusViewModel hfStatusViewModel;

    /// <summary>
    /// This is Canvas for drawing.
    /// </summary>
    private Canvas workPaneCanvas;

    /// <summary>
    /// Stores the reference to view model for common status.
    /// </summary>
    private CDtCommonStatusViewModel commonStatusViewModel;

    /// <summary>
    /// It has the coordinate of mouse down location.
    /// </summary>
    private Point scaleStartPoint;

    /// <summary>
    /// It has the coordinate of mouse up location.
    /// </summary>
    private Point scaleEndPoint;

    /// <summary>
    /// Stores whether the left mouse button is pressed or not.
    /// </summary>
    private bool isMouseLeftDown;

    /// <summary>
    /// Stores if AltKey was pressed or not.
    /// </summary>
    private bool altFlag = false;

    /// <summary>
    /// Stores index for get header object in the particular position.
    /// </summary>
    private int headerObjectsIndex;

    /// <summary>
    /// Stroes index for get footer object in the particular position.
    /// </summary>
    private int footerObjectsIndex;

    /// <summary>
    /// Stores header rect thumb.
    /// </summary>
    private Thumb headerThumb;

    /// <summary>
    /// Stores footer rect thumb.
    /// </summary>
    private Thumb footerThumb;

    /// <summary>
    /// Stores snap line.
    /// </summary>
    private Line snapLine;

    /// <summary>
    /// Store Page width * Zoom in pixel
    /// </summary>
    private double thumbWidth;

    /// <summary>
    /// Flag for header thumb hit
    /// </summary>
    private bool isHeaderThumbHit = false;

    /// <summary>
    /// Flag for footer thumb hit
    /// </summary>
    private bool isFooterThumbHit = false;

    /// <summary>
    /// Snap position list for header rect
    /// </summary>
    private List<double> headerSnapPosition;

    /// <summary>
    /// Snap position list for footer rect
    /// </summary>
    private List<double> footerSnapPosition;

    /// <summary>
    /// The reference for CDtIntegrateRelayCommand
    /// </summary>
    private CDtIntegrateRelayCommand _previewMouseLeftButtonDownCommand;

    /// <summary>
    /// The reference for m_loadedCommand
    /// </summary>
    private CDtIntegrateRelayCommand m_loadedCommand;

    /// <summary>
    /// The reference for _previewMouseLeftButtonUpCommand
    /// </summary>
    private CDtIntegrateRelayCommand _previewMouseLeftButtonUpCommand;

    /// <summary>
    /// The reference for _previewMouseMoveCommand
    /// </summary>
    private CDtIntegrateRelayCommand _previewMouseMoveCommand;
    
    #region Properties

    /// <summary>
    /// Gets or sets the object in header.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
    public LE_HfRect HeaderRect
    {
      // Same wrapper as every property here: a failure is logged, then rethrown as an LE_Exception
      // tagged with CLASS_ID, this member's Method_ID and the OLE-open state.
      get
      {
        try
        {
          return this.headerRect;
        }
        catch (Exception ex)
        {
          LE_Defines.LogErrorException(ex);
          // Building the exception reads CommonViewModel.WorkPaneManager.IsOleOpen, which goes
          // through hfSettings, so the constructor must already have stored it.
          throw new LE_Exception(
            CLASS_ID,
            (int)Method_ID.property_get_HeaderRect,
            ex, CommonViewModel.WorkPaneManager.IsOleOpen);
        }
      }

      set
      {
        try
        {
          // Plain assignment with no change notification. Code that replaces HeaderRect must put
          // the new Instance on WorkPaneCanvas itself, as ReinitializeHfRect and
          // SnapHeaderPosition do after each rebuild.
          this.headerRect = value;
        }
        catch (Exception e)
        {
          LE_Defines.LogErrorException(e);
          throw new LE_Exception(
            CLASS_ID,
            (int)Method_ID.property_set_HeaderRect,
            e, CommonViewModel.WorkPaneManager.IsOleOpen);
        }
      }
    }

    /// <summary>
    /// Gets or sets the object in footer.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
    public LE_HfRect FooterRect
    {
      get
      {
        try
        {
          return this.footerRect;
        }
        catch (Exception ex)
        {
          LE_Defines.LogErrorException(ex);
          throw new LE_Exception(
            CLASS_ID,
            (int)Method_ID.property_get_FooterRect,
            ex, CommonViewModel.WorkPaneManager.IsOleOpen);
        }
      }

      set
      {
        try
        {
          // Like HeaderRect: a new footer rect is not drawn until its Instance is added to
          // WorkPaneCanvas by the caller.
          this.footerRect = value;
        }
        catch (Exception e)
        {
          LE_Defines.LogErrorException(e);
          throw new LE_Exception(
            CLASS_ID,
            (int)Method_ID.property_set_FooterRect,
            e, CommonViewModel.WorkPaneManager.IsOleOpen);
        }
      }
    }

    /// <summary>
    /// Gets or sets the bound of header drawing area.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
    public PdfQuad HeaderRectBounds
    {
      get
      {
        try
        {
          // Bounds are in unscaled page units with the origin at the page top-left; every drawing
          // method multiplies them by WorkPaneManager.ScaleOle to get canvas pixels.
          return this.headerRectBounds;
        }
        catch (Exception ex)
        {
          LE_Defines.LogErrorException(ex);
          throw new LE_Exception(
            CLASS_ID,
            (int)Method_ID.property_get_HeaderRectBounds,
            ex, CommonViewModel.WorkPaneManager.IsOleOpen);
        }
      }

      set
      {
        try
        {
          // When UpdateHeaderRectBottomPosition rebuilds these bounds, they start at y = 0 and
          // span the full page width; only the bottom edge moves while dragging.
          this.headerRectBounds = value;
        }
        catch (Exception e)
        {
          LE_Defines.LogErrorException(e);
          throw new LE_Exception(
            CLASS_ID,
            (int)Method_ID.property_set_HeaderRectBounds,
            e, CommonViewModel.WorkPaneManager.IsOleOpen);
        }
      }
    }

    /// <summary>
    /// Gets or sets the bound of footer drawing area.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
    public PdfQuad FooterRectBounds
    {
      get
      {
        try
        {
          return this.footerRectBounds;
        }
        catch (Exception ex)
        {
          LE_Defines.LogErrorException(ex);
          throw new LE_Exception(
            CLASS_ID,
            (int)Method_ID.property_get_FooterRectBounds,
            ex, CommonViewModel.WorkPaneManager.IsOleOpen);
        }
      }

      set
      {
        try
        {
          // When UpdateFooterRectTopPosition rebuilds these bounds, they end at OriginalPageHeight
          // and span the full page width; only the top edge moves while dragging.
          this.footerRectBounds = value;
        }
        catch (Exception e)
        {
          LE_Defines.LogErrorException(e);
          throw new LE_Exception(
            CLASS_ID,
            (int)Method_ID.property_set_FooterRectBounds,
            e, CommonViewModel.WorkPaneManager.IsOleOpen);
        }
      }
    }

    /// <summary>
    /// Gets the reference for the Manuscript WorkPane view model.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
    public CDtManuscriptWorkPaneViewModel ManuscriptWorkPaneVM
    {
      get
      {
        try
        {
          // Reads through commonStatusViewModel, so it works only after the constructor has set
          // CommonStatusViewModel. Page size values and full-scale mouse positions used throughout
          // this class all come from here.
          return this.commonStatusViewModel.ManuscriptWorkPaneViewModel;
        }
        catch (System.Exception ex)
        {
          LE_Defines.LogErrorException(ex);
          throw new LE_Exception(
            CLASS_ID,
            (int)Method_ID.property_get_ManuscriptWorkPaneVM,
            ex, CommonViewModel.WorkPaneManager.IsOleOpen);
        }
      }
    }

    /// <summary>
    /// Gets or sets the reference for HF status view model. 
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
    public LE_HfStatusViewModel HfStatusViewModel
    {
      get
      {
        try
        {
          // Same instance as hfSettings.HfStatusViewModel. The constructor subscribes to its
          // PropertyChanged and stores the band brushes on it.
          return this.hfStatusViewModel;
        }
        catch (Exception ex)
        {
          LE_Defines.LogErrorException(ex);
          throw new LE_Exception(
            CLASS_ID,
            (int)Method_ID.property_get_HfStatusViewModel,
            ex, CommonViewModel.WorkPaneManager.IsOleOpen);
        }
      }

      set
      {
        try
        {
          this.hfStatusViewModel = value;
        }
        catch (Exception e)
        {
          LE_Defines.LogErrorException(e);
          throw new LE_Exception(
            CLASS_ID,
            (int)Method_ID.property_set_HfStatusViewModel,
            e, CommonViewModel.WorkPaneManager.IsOleOpen);
        }
      }
    }

    /// <summary>
    /// Gets WorkPane Manager.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
    public LE_WorkpaneManager WorkPaneManager
    {
      get
      {
        try
        {
          // Resolves the manager through hfSettings on each get rather than caching it. ScaleOle
          // on this manager is the transform whose ScaleX and ScaleY convert page units to canvas
          // pixels in this class.
          return this.hfSettings.HfStatusViewModel.WorkPaneManager;
        }
        catch (Exception ex)
        {
          LE_Defines.LogErrorException(ex);
          throw new LE_Exception(
            CLASS_ID,
            (int)Method_ID.property_get_WorkPaneManager,
            ex, CommonViewModel.WorkPaneManager.IsOleOpen);
        }
      }
    }

    /// <summary>
    /// Gets Common ViewModel.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
    public LE_CommonViewModel CommonViewModel
    {
      get
      {
        try
        {
          // Also reached from every catch block here, through
          // CommonViewModel.WorkPaneManager.IsOleOpen, when an exception is wrapped.
          return this.hfSettings.CommonViewModel;
        }
        catch (Exception ex)
        {
          LE_Defines.LogErrorException(ex);
          throw new LE_Exception(
            CLASS_ID,
            (int)Method_ID.property_get_CommonViewModel,
            ex, CommonViewModel.WorkPaneManager.IsOleOpen);
        }
      }
    }
    /// <summary>
    /// Gets or sets work pane canvas.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
    public Canvas WorkPaneCanvas
    {
      get
      {
        try
        {
          return this.workPaneCanvas;
        }
        catch (Exception ex)
        {
          LE_Defines.LogErrorException(ex);
          throw new LE_Exception(
            CLASS_ID,
            (int)Method_ID.property_get_WorkPaneCanvas,
            ex, CommonViewModel.WorkPaneManager.IsOleOpen);
        }
      }
      set
      {
        try
        {
          // ReinitializeHfRect and ClearInstances empty this canvas's Children, so anything else
          // placed on it is removed along with the bands, thumbs and snap line.
          this.workPaneCanvas = value;
        }
        catch (Exception e)
        {
          LE_Defines.LogErrorException(e);
          throw new LE_Exception(
            CLASS_ID,
            (int)Method_ID.property_set_WorkPaneCanvas,
            e, CommonViewModel.WorkPaneManager.IsOleOpen);
        }
      }
    }

    /// <summary>
    /// Gets or sets common status view model.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
    public CDtCommonStatusViewModel CommonStatusViewModel
    {
      get
      {
        try
        {
          return this.commonStatusViewModel;
        }
        catch (Exception ex)
        {
          LE_Defines.LogErrorException(ex);
          throw new LE_Exception(
            CLASS_ID,
            (int)Method_ID.property_get_CommonStatusViewModel,
            ex, CommonViewModel.WorkPaneManager.IsOleOpen);
        }
      }

      set
      {
        try
        {
          this.commonStatusViewModel = value;
        }
        catch (Exception e)
        {
          LE_Defines.LogErrorException(e);
          throw new LE_Exception(
            CLASS_ID,
            (int)Method_ID.property_set_CommonStatusViewModel,
            e, CommonViewModel.WorkPaneManager.IsOleOpen);
        }
        finally
        {
          // Raised in finally, so listeners are notified even when the assignment path throws;
          // this also fires once during construction.
          this.NotifyPropertyChanged("CommonStatusViewModel");
        }
      }
    }

    /// <summary>
    /// Gets or sets a Point that represents the point where your mouse pointer clicked on the screen at the beginning(mouse down)
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
    public Point ScaleStartPoint
    {
      get
      {
        try
        {
          // Set on left-button down from GetFullScaleMousePositionToPage. Its Y is multiplied by
          // ScaleY before it is compared with the pixel tops of the thumbs.
          return this.scaleStartPoint;
        }
        catch (Exception ex)
        {
          LE_Defines.LogErrorException(ex);
          throw new LE_Exception(
            CLASS_ID,
            (int)Method_ID.property_get_ScaleStartPoint,
            ex, CommonViewModel.WorkPaneManager.IsOleOpen);
        }
      }

      set
      {
        try
        {
          this.scaleStartPoint = value;
        }
        catch (Exception e)
        {
          LE_Defines.LogErrorException(e);
          throw new LE_Exception(
            CLASS_ID,
            (int)Method_ID.property_set_ScaleStartPoint,
            e, CommonViewModel.WorkPaneManager.IsOleOpen);
        }
      }
    }

    /// <summary>
    /// Gets or sets ScaleEndPoint
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
    public Point ScaleEndPoint
    {
      get
      {
        try
        {
          // Updated on every mouse move and on button up; the snap methods read its Y as the
          // proposed band edge in page units.
          return this.scaleEndPoint;
        }
        catch (Exception ex)
        {
          LE_Defines.LogErrorException(ex);
          throw new LE_Exception(
            CLASS_ID,
            (int)Method_ID.property_get_ScaleEndPoint,
            ex, CommonViewModel.WorkPaneManager.IsOleOpen);
        }
      }

      set
      {
        try
        {
          this.scaleEndPoint = value;
        }
        catch (Exception e)
        {
          LE_Defines.LogErrorException(e);
          throw new LE_Exception(
            CLASS_ID,
            (int)Method_ID.property_set_ScaleEndPoint,
            e, CommonViewModel.WorkPaneManager.IsOleOpen);
        }
      }
    }

    /// <summary>
    /// Gets or sets whether the left mouse button is pressed or not
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
    public bool IsMouseLeftDown
    {
      // True from a left-button down outside View mode until the matching button up.
      get
      {
        try
        {
          return this.isMouseLeftDown;
        }
        catch (Exception ex)
        {
          LE_Defines.LogErrorException(ex);
          throw new LE_Exception(
            CLASS_ID,
            (int)Method_ID.property_get_IsMouseLeftDown,
             ex, CommonViewModel.WorkPaneManager.IsOleOpen);
        }
      }

      set
      {
        try
        {
          // Drag snapping in previewMouseMoveExecute and the selected border brush in
          // UpdateRectProperties both depend on this flag.
          this.isMouseLeftDown = value;
        }
        catch (Exception e)
        {
          LE_Defines.LogErrorException(e);
          throw new LE_Exception(
            CLASS_ID,
            (int)Method_ID.property_set_IsMouseLeftDown,
             e, CommonViewModel.WorkPaneManager.IsOleOpen);
        }
      }
    }

    /// <summary>
    /// Gets  the value for AltFlag to check whether ALT key is pressed down or not.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Flag")]
    [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
    public bool AltFlag
    {
      get
      {
        try
        {
          // Reads the live keyboard modifiers on every get rather than returning a stored state;
          // the field only keeps the last value read.
          this.altFlag = (Keyboard.Modifiers & ModifierKeys.Alt) != 0;
          return this.altFlag;
        }
        catch (Exception ex)
        {
          LE_Defines.LogErrorException(ex);
          throw new LE_Exception(
            CLASS_ID,
            (int)Method_ID.property_get_AltFlag,
            ex, CommonViewModel.WorkPaneManager.IsOleOpen);
        }
      }
    }

    /// <summary>
    /// Gets header painting rectangular coordinates.
    /// </summary>
    /// <returns>A Tuple Array.</returns>
    public Tuple<CDtHFObjectType, Rect>[] GetHeaderObjects()
    {
      try
      {
        // Each call asks HfStatusViewModel again. The header scans here stop at the first element
        // past a limit, so they rely on this array coming back ordered by increasing Bottom.
        return this.HfStatusViewModel.GetHeaderObjects();
      }
      catch (Exception ex)
      {
        LE_Defines.LogErrorException(ex);
        throw new LE_Exception(
          CLASS_ID,
          (int)Method_ID.GetHeaderObjects,
          ex, CommonViewModel.WorkPaneManager.IsOleOpen);
      }
    }

    /// <summary>
    /// Gets footer painting rectangular coordinates.
    /// </summary>
    /// <returns>A Tuple Array</returns>
    public Tuple<CDtHFObjectType, Rect>[] GetFooterObjects()
    {
      try
      {
        // The footer scans walk this array from the end and stop at the first Top above a limit,
        // so they rely on tops increasing with the index.
        return this.HfStatusViewModel.GetFooterObjects();
      }
      catch (Exception ex)
      {
        LE_Defines.LogErrorException(ex);
        throw new LE_Exception(
          CLASS_ID,
          (int)Method_ID.GetFooterObjects,
          ex, CommonViewModel.WorkPaneManager.IsOleOpen);
      }
    }

    /// <summary>
    /// Gets or sets headerObjectsIndex, which will be use to get PdfObject in header area.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
    public int HeaderObjectsIndex
    {
      get
      {
        try
        {
          return this.headerObjectsIndex;
        }
        catch (Exception ex)
        {
          LE_Defines.LogErrorException(ex);
          throw new LE_Exception(
            CLASS_ID,
            (int)Method_ID.property_get_HeaderObjectsIndex,
            ex, CommonViewModel.WorkPaneManager.IsOleOpen);
        }
      }

      set
      {
        try
        {
          // SetHeaderObjectInBound sets this to the last index of the leading objects whose Bottom
          // lies within the band, or -1 when none does.
          this.headerObjectsIndex = value;
        }
        catch (Exception e)
        {
          LE_Defines.LogErrorException(e);
          throw new LE_Exception(
            CLASS_ID,
            (int)Method_ID.property_set_HeaderObjectsIndex,
            e, CommonViewModel.WorkPaneManager.IsOleOpen);
        }
      }
    }

    /// <summary>
    /// Gets or sets footerObjectsIndex, which will be use to get PdfObject in footer area.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
    public int FooterObjectsIndex
    {
      get
      {
        try
        {
          return this.footerObjectsIndex;
        }
        catch (Exception ex)
        {
          LE_Defines.LogErrorException(ex);
          throw new LE_Exception(
            CLASS_ID,
            (int)Method_ID.property_get_FooterObjectsIndex,
            ex, CommonViewModel.WorkPaneManager.IsOleOpen);
        }
      }

      set
      {
        try
        {
          // SetFooterObjectInBound sets this to the lowest index of the trailing objects whose Top
          // lies within the band, or -1 when none does.
          this.footerObjectsIndex = value;
        }
        catch (Exception e)
        {
          LE_Defines.LogErrorException(e);
          throw new LE_Exception(
            CLASS_ID,
            (int)Method_ID.property_set_FooterObjectsIndex,
            e, CommonViewModel.WorkPaneManager.IsOleOpen);
        }
      }
    }

    /// <summary>
    /// Gets Hf Information
    /// </summary>
    public CDtHFSettings HfInformation
    {
      get
      {
        // Not wrapped in try/catch like the other properties, so failures reach the caller
        // unchanged. InitializeHfRect writes default values into the ReducedArea objects reached
        // through here.
        return this.HfStatusViewModel.HfInformation;
      }
    }
    #endregion

    /// <summary>
    /// Declaring type string.
    /// </summary>
    private readonly string DeclaringTypeString = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name;

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the LE_HfWorkPaneViewModel class
    /// </summary>
    /// <param name="hfSettings">Link HF Editor Settings</param>
    /// <param name="workPaneCanvas">Work pane canvas</param>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    internal LE_HfWorkPaneViewModel(LE_HfSettings hfSettings, Canvas workPaneCanvas)
    {
      try
      {
        // hfSettings must be stored first: CommonViewModel, WorkPaneManager and the catch blocks
        // below all read through it.
        this.hfSettings = hfSettings;

        this.HfStatusViewModel = hfSettings.HfStatusViewModel;
        // Assigning through the property raises PropertyChanged for CommonStatusViewModel during
        // construction.
        this.CommonStatusViewModel = hfSettings.EditorParameter.CommonStatusViewModel;
        this.WorkPaneCanvas = workPaneCanvas;

        // Brushes are looked up by key in CommonViewModel._Resources and cast to SolidColorBrush;
        // a resource of another brush type makes the cast throw into the catch blocks below.
        this.hfSettings.HfStatusViewModel.HfRectFillBrushDelete = (SolidColorBrush)this.CommonViewModel._Resources["DeleteHFBlockFillBrush"];
        this.hfSettings.HfStatusViewModel.HfRectStrokeBrushDelete = (SolidColorBrush)this.CommonViewModel._Resources["DeleteHFBlockBorderBrush"];
        this.hfSettings.HfStatusViewModel.HfRectFillBrushFix = (SolidColorBrush)this.CommonViewModel._Resources["RetainHFBlockFillBrush"];
        this.hfSettings.HfStatusViewModel.HfRectStrokeBrushFix = (SolidColorBrush)this.CommonViewModel._Resources["RetainHFBlockBorderBrush"];

        // The snap brush is stored before the line below reads it back for its stroke.
        this.hfSettings.HfStatusViewModel.HfRectSnapBrush = (SolidColorBrush)this.CommonViewModel._Resources["SnapBorderBrush"];
        this.hfSettings.HfStatusViewModel.HfRectSelectedBorderBrush = (SolidColorBrush)this.CommonViewModel._Resources["DragHFBlockBorderBrush"];

        // One Line instance serves every snap preview. UpdateSnapLinePosition moves it and adds it
        // to the canvas, and the snap methods remove it first.
        this.snapLine = new Line();
        this.snapLine.Stroke = this.hfSettings.HfStatusViewModel.HfRectSnapBrush;
        this.snapLine.StrokeThickness = EDIT_BORDER_THICK;

        // Subscribing last means zoom changes start rebuilding the bands only after every field
        // above has been set.
        this.HfStatusViewModel.PropertyChanged +=
             new PropertyChangedEventHandler(this.hfStatusViewModelPropertyChanged);
      }
      catch (LE_Exception ex)
      {
        LE_Defines.LogErrorException(ex);
        // Construction errors are logged and handled here rather than rethrown, so the caller
        // still receives an instance.
        ex.HandleException();
      }
      catch (Exception e)
      {
        LE_Defines.LogErrorException(e);
        // Any other exception is wrapped with this constructor's ID so HandleException reports it
        // like the others.
        LE_Exception le = new LE_Exception(
          CLASS_ID,
          (int)Method_ID.constructor_LE_HfWorkPaneViewModel,
          e, CommonViewModel.WorkPaneManager.IsOleOpen);
        le.HandleException();
      }
      finally
      {
      }
    }
    #endregion
    #region private Methods
    /// <summary>
    /// Handles the property changed event of the HfStatusViewModel.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    internal void hfStatusViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      try
      {
        // Only Zoom matters here. The scale transform is synced to the new zoom before
        // ReinitializeHfRect runs, because the rebuilt borders multiply page units by ScaleOle.
        if (e.PropertyName == "Zoom")
        {
          this.WorkPaneManager.ScaleOle.ScaleY = this.CommonStatusViewModel.Zoom;
          this.WorkPaneManager.ScaleOle.ScaleX = this.CommonStatusViewModel.Zoom;

          this.ReinitializeHfRect();
        }
      }
      catch (LE_Exception ex)
      {
        LE_Defines.LogErrorException(ex);
        // A property-changed handler ends the chain, so errors are handled here instead of
        // propagating to whoever raised the event.
        ex.HandleException();
      }
      catch (Exception ex)
      {
        LE_Defines.LogErrorException(ex);
        var le = new LE_Exception(CLASS_ID, (int)Method_ID.hfStatusViewModelPropertyChanged, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
        le.HandleException();
      }
      finally
      {
      }
    }
    #endregion

    #region Dispose method implement.

    /// <summary>
    /// Dispose
    /// </summary>
    public void Dispose() 
    {
      // Termination
      this.Dispose(true);

      // Stop calling Finalize method.
      System.GC.SuppressFinalize(this);
    }

    #endregion

    #region   Prepare draw.
    /// <summary>
    /// Prepare highlight and rect.
    /// </summary>
    private void PrepareGeometryGroup()
    {
      try
      {
        // Creates the highlight Path only when the manager has none, so a repeated load keeps the
        // existing one.
        if (null == this.WorkPaneManager.HighlightPath) 
        {
          this.WorkPaneManager.HighlightPath = new Path();
        }

        // CommonViewModel then prepares its own geometry on top of the paths set up by
        // LoadedExecute.
        this.CommonViewModel.PrepareGeometryGroup();
      }
      catch (LE_Exception ex)
      {
        LE_Defines.LogErrorException(ex);
        // An LE_Exception from a callee passes through unchanged so it keeps its original member
        // ID; other exceptions are wrapped with this member's ID.
        throw;
      }
      catch (Exception e)
      {
        LE_Defines.LogErrorException(e);
        throw new LE_Exception(CLASS_ID, (int)Method_ID.PrepareGeometryGroup, e, CommonViewModel.WorkPaneManager.IsOleOpen);
      }
      finally
      {
      }
    }
     #endregion

    /// <summary>
    /// Initialize header rect.
    /// </summary>
    private void InitializeHeaderRect()
    {
      try
      {
        // Order matters here. The border is built from HeaderRectBounds, which the caller must
        // already have set, and the thumb must exist before UpdateRectProperties positions and
        // sizes it.
        Border headerBorder = this.CreateHeaderBorder();

        // Records in HeaderObjectsIndex which header objects lie above the current bottom edge.
        this.SetHeaderObjectInBound(this.HeaderRectBounds.BottomLeft.Y);

        // Bounds and border are paired in one LE_HfRect; the border becomes its Instance, the
        // element later put on the canvas.
        this.HeaderRect = new LE_HfRect(this.HeaderRectBounds, headerBorder);

        // The thumb is a strip EDIT_BORDER_THICK pixels high spanning the scaled page width; a
        // press inside it counts as grabbing the band edge.
        this.headerThumb = new Thumb();
        this.headerThumb.Height = EDIT_BORDER_THICK;
        this.headerThumb.Width = this.thumbWidth;
        this.headerThumb.Opacity = THUMB_OPACITY;

        // Places the strip just above the band's bottom edge. With bottom 60 at zoom 1.5, top = 60
        // × 1.5 − 2 = 88 pixels; UpdateRectProperties sets the same value again.
        Canvas.SetTop(this.headerThumb, this.HeaderRect.Bounds.BottomLeft.Y * WorkPaneManager.ScaleOle.ScaleY - EDIT_BORDER_THICK);

        this.UpdateRectProperties(CDtHFBlock.Header);

        // The snap list is built last, from the current header objects.
        this.InitializeHeaderSnapPosition();
      }
      catch (LE_Exception le)
      {
        LE_Defines.LogErrorException(le);
        throw;
      }
      catch (Exception ex)
      {
        LE_Defines.LogErrorException(ex);
        throw new LE_Exception(CLASS_ID, (int)Method_ID.InitializeHeaderRect, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
      }
      finally 
      {
      }
    }

    /// <summary>
    /// Initialize footer rect.
    /// </summary>
    private void InitializeFooterRect()
    {
      try 
      {
        Border footerBorder = this.CreateFooterBorder();

        // Records in FooterObjectsIndex which footer objects lie at or below the current top edge.
        this.SetFooterObjectInBound(this.FooterRectBounds.TopLeft.Y);

        this.FooterRect = new LE_HfRect(this.FooterRectBounds, footerBorder);

        this.footerThumb = new Thumb();
        this.footerThumb.Height = EDIT_BORDER_THICK;
        this.footerThumb.Width = this.thumbWidth;
        this.footerThumb.Opacity = THUMB_OPACITY;

        // The footer strip starts at the band's top edge without the 2-pixel offset, so it covers
        // the first pixels inside the footer; a top of 740 at zoom 1.5 gives 1110.
        Canvas.SetTop(this.footerThumb, this.FooterRect.Bounds.TopLeft.Y * WorkPaneManager.ScaleOle.ScaleY);

        this.UpdateRectProperties(CDtHFBlock.Footer);

        this.InitializeFooterSnapPosition();
      }
      catch (LE_Exception le)
      {
        LE_Defines.LogErrorException(le);
        throw;
      }
      catch (Exception ex)
      {
        LE_Defines.LogErrorException(ex);
        throw new LE_Exception(CLASS_ID, (int)Method_ID.InitializeFooterRect, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
      }
      finally{}
    }

    /// <summary>
    /// Creates header border
    /// </summary>
    /// <returns>Header border</returns>
    private Border CreateHeaderBorder()
    {
      try
      {
        var headerBorder = new Border();

        // Converts page units to canvas pixels with the current ScaleOle. At zoom 2, bounds 600
        // wide and 40 high give a border 1200 × 80 pixels at the scaled top-left.
        var transform = this.WorkPaneManager.ScaleOle;

        // BeginInit and EndInit bracket the property setup so the element treats it as one
        // initialization batch.
        headerBorder.BeginInit();
        headerBorder.HorizontalAlignment = HorizontalAlignment.Left;
        headerBorder.VerticalAlignment = VerticalAlignment.Top;
        Canvas.SetLeft(headerBorder, this.HeaderRectBounds.TopLeft.X * transform.ScaleX);
        Canvas.SetTop(headerBorder, this.HeaderRectBounds.TopLeft.Y * transform.ScaleY);

        headerBorder.Width = this.HeaderRectBounds.Width * transform.ScaleX;
        // The height covers the whole band, from the page top down to the bottom edge, scaled
        // vertically.
        headerBorder.Height = this.HeaderRectBounds.Height * transform.ScaleY;

        headerBorder.EndInit();

        return headerBorder;
      }
      catch (LE_Exception le)
      {
        LE_Defines.LogErrorException(le);
        throw;
      }
      catch (Exception ex)
      {
        LE_Defines.LogErrorException(ex);
        throw new LE_Exception(CLASS_ID, (int)Method_ID.CreateHeaderBorder, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
      }
      finally 
      {
      }
    }
    
    /// <summary>
    /// Create footer border
    /// </summary>
    /// <returns>footer border</returns>
    private Border CreateFooterBorder()
    {
      try
      {
        var footerBorder = new Border();

        var transform = this.WorkPaneManager.ScaleOle;

        footerBorder.BeginInit();
        footerBorder.HorizontalAlignment = HorizontalAlignment.Left;
        footerBorder.VerticalAlignment = VerticalAlignment.Top;

        Canvas.SetLeft(footerBorder, this.FooterRectBounds.TopLeft.X * transform.ScaleX);
        // The footer border's top is the scaled footer top edge, and its height runs to the scaled
        // page bottom.
        Canvas.SetTop(footerBorder, this.FooterRectBounds.TopLeft.Y * transform.ScaleY);

        footerBorder.Width = this.FooterRectBounds.Width * transform.ScaleX;
        footerBorder.Height = this.FooterRectBounds.Height * transform.ScaleY;

        footerBorder.EndInit();

        return footerBorder;
      }
      catch (LE_Exception le)
      {
        LE_Defines.LogErrorException(le);
        throw;
      }
      catch (Exception ex)
      {
        LE_Defines.LogErrorException(ex);
        throw new LE_Exception(CLASS_ID, (int)Method_ID.CreateFooterBorder, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
      }
      finally 
      {
      }
    }
    
    /// <summary>
    /// initialize header height
    /// </summary>
    private void InitializeHeaderHeight()
    {
      try
      {
        // 3pt when header is not included
        var headerBottom = MIN_HF_BLOCK_HIGHLIGHT;
        // Check header height, if it is included
        if (this.HfInformation.HFOperation == CDtHFOperation.View)
        {
          // Only in View operation: walks header objects in order, moving the bottom down to each
          // object's Bottom until one passes HF_AREA_MAX_INIT_HEIGHT (151.2 page units). Bottoms
          // 20, 45 and 170 give 45. In other operations the band stays MIN_HF_BLOCK_HIGHLIGHT
          // high.
          for (int i = 0; i < this.GetHeaderObjects().Length; i++)
          {
            if (this.GetHeaderObjects()[i].Item2.Bottom > HF_AREA_MAX_INIT_HEIGHT)
            {
              // Stops at the first object that is too deep, so any later, shallower object is not
              // considered.
              break;
            }

            headerBottom = this.GetHeaderObjects()[i].Item2.Bottom;
          }
        }

        // The resulting band spans the full page width from y = 0 down to headerBottom.
        this.HeaderRectBounds = new PdfQuad(
          new Point(0, 0),
          new Point(this.ManuscriptWorkPaneVM.OriginalPageWidth, 0),
          new Point(0, headerBottom),
          new Point(this.ManuscriptWorkPaneVM.OriginalPageWidth, headerBottom));
      }
      catch (LE_Exception le)
      {
        LE_Defines.LogErrorException(le);
        throw;
      }
      catch (Exception ex)
      {
        LE_Defines.LogErrorException(ex);
        throw new LE_Exception(CLASS_ID, (int)Method_ID.InitializeHeaderHeight, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
      }
      finally 
      {
      }
    }
    
    /// <summary>
    /// initialize footer height
    /// </summary>
    private void InitializeFooterHeight()
    {
      try
      {
        // The default top leaves a MIN_HF_BLOCK_HIGHLIGHT strip at the page bottom; on an 842-high
        // page that top is 839.
        var footerTop = this.ManuscriptWorkPaneVM.OriginalPageHeight - MIN_HF_BLOCK_HIGHLIGHT;
        // Check footer height, if it is included
        if (this.HfInformation.HFOperation == CDtHFOperation.View)
        {
          // Walks footer objects from the last one back, moving the top up to each object's Top
          // while its distance from the page bottom stays within 151.2. On an 842 page with tops
          // 600, 780 and 810 the result is 780, because 842 − 600 = 242 is too far.
          for (int i = this.GetFooterObjects().Length - 1; i >= 0; i--)
          {
            if (this.ManuscriptWorkPaneVM.OriginalPageHeight - this.GetFooterObjects()[i].Item2.Top > HF_AREA_MAX_INIT_HEIGHT)
            {
              break;
            }

            footerTop = this.GetFooterObjects()[i].Item2.Top;
          }
        }

        // The resulting band spans the full page width from footerTop down to the page height.
        this.FooterRectBounds = new PdfQuad(
          new Point(0, footerTop),
          new Point(this.ManuscriptWorkPaneVM.OriginalPageWidth, footerTop),
          new Point(0, this.ManuscriptWorkPaneVM.OriginalPageHeight),
          new Point(this.ManuscriptWorkPaneVM.OriginalPageWidth, this.ManuscriptWorkPaneVM.OriginalPageHeight));
      }
      catch (LE_Exception le)
      {
        LE_Defines.LogErrorException(le);
        throw;
      }
      catch (Exception ex)
      {
        LE_Defines.LogErrorException(ex);
        throw new LE_Exception(CLASS_ID, (int)Method_ID.InitializeFooterHeight, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
      }
      finally 
      {
      }
    }
    
    /// <summary>
    /// Dispose
    /// </summary>
    /// <param name="disposing"> disposing: true or false </param>
    protected virtual void Dispose(bool disposing)
    {
      // The _disposed guard makes repeated Dispose calls do nothing. The flag is set only on the
      // disposing path, after ClearInstances returns without throwing.
      if (!this._disposed)
      {
        if (disposing)
        {
          // The managed cleanup is all done in ClearInstances; the non-disposing path does
          // nothing.
          this.ClearInstances();

          // Flag has been set
          this._disposed = true;
        }
      }
    }
    #region 割り当てられたインスタンスに対して。

    /// <summary>
    /// ClearInstances
    /// </summary>
    internal void ClearInstances()
    {
      try 
      {
        // Clears the rect's Bounds and Instance before dropping the reference itself.
        if (null != this.HeaderRect)
        {
          this.HeaderRect.Bounds = null;
          this.HeaderRect.Instance = null;
          this.HeaderRect = null;
        }

        if (null != this.FooterRect)
        {
          this.FooterRect.Bounds = null;
          this.FooterRect.Instance = null;
          this.FooterRect = null;
        }

        // The snap lists are emptied but kept; InitializeHeaderSnapPosition and
        // InitializeFooterSnapPosition create new lists anyway.
        if (null != this.headerSnapPosition)
        {
          this.headerSnapPosition.Clear();
        }

        if (null != this.footerSnapPosition)
        {
          this.footerSnapPosition.Clear();
        }

        // Assigning null here works because PdfQuad is a reference type.
        this.HeaderRectBounds = null;
        this.FooterRectBounds = null;
        // Removes every canvas child, thumbs and snap line included, so nothing drawn by this
        // class stays visible.
        this.WorkPaneCanvas.Children.Clear();
      }
      catch (LE_Exception le)
      {
        LE_Defines.LogErrorException(le);
        throw;
      }
      catch (Exception ex)
      {
        LE_Defines.LogErrorException(ex);
        throw new LE_Exception(CLASS_ID, (int)Method_ID.ClearInstances, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
      }
      finally
      {
      }
    }
    #endregion
    #region Command
    /// <summary>
    /// Gets the value for PreviewMouseLeftButtonDown command implement. 
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
    public CDtIntegrateRelayCommand PreviewMouseLeftButtonDownCommand
    {
      get
      {
        try
        {
          // Created on the first get and cached. The handler, a null second argument and
          // CommonStatusViewModel are handed to the relay command.
          if (null == this._previewMouseLeftButtonDownCommand)
          {
            this._previewMouseLeftButtonDownCommand = new CDtIntegrateRelayCommand(this.previewMouseLeftButtonDownExecute, null, this.CommonStatusViewModel);
          }

          return this._previewMouseLeftButtonDownCommand;
        }
        catch (Exception ex)
        {
          LE_Defines.LogErrorException(ex);
          LE_Exception le = new LE_Exception(CLASS_ID, (int)Method_ID.property_get_PreviewMouseLeftButtonDownCommand, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
          le.HandleException();
          // On failure the error is handled here and the cached field, which may still be null, is
          // returned instead of an exception from the getter.
          return this._previewMouseLeftButtonDownCommand;
        }
      }
    }
    
    /// <summary>
    /// Gets the value for Loaded command implement. 
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
    public CDtIntegrateRelayCommand LoadedCommand
    {
      get
      {
        try
        {
          if (null == this.m_loadedCommand)
          {
            // Same lazy pattern; LoadedExecute runs whenever the view raises this command.
            this.m_loadedCommand = new CDtIntegrateRelayCommand(this.LoadedExecute, null, this.CommonStatusViewModel);
          }

          return this.m_loadedCommand;
        }
        catch (Exception ex)
        {
          LE_Defines.LogErrorException(ex);
          LE_Exception le = new LE_Exception(CLASS_ID, (int)Method_ID.property_get_LoadedCommand, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
          le.HandleException();
          return this.m_loadedCommand;
        }
      }
    }

    /// <summary>
    /// Gets the value for PreviewMouseLeftButtonUp command implement. 
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
    public CDtIntegrateRelayCommand PreviewMouseLeftButtonUpCommand
    {
      get
      {
        try
        {
          if (null == this._previewMouseLeftButtonUpCommand)
          {
            // Same lazy pattern for the button-up handler.
            this._previewMouseLeftButtonUpCommand = new CDtIntegrateRelayCommand(this.previewMouseLeftButtonUpExecute, null, this.CommonStatusViewModel);
          }

          return this._previewMouseLeftButtonUpCommand;
        }
        catch (Exception ex)
        {
          LE_Defines.LogErrorException(ex);
          LE_Exception le = new LE_Exception(CLASS_ID, (int)Method_ID.property_get_PreviewMouseLeftButtonUpCommand, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
          le.HandleException();
          return this._previewMouseLeftButtonUpCommand;
        }
      }
    }

    /// <summary>
    /// LoadedExecute
    /// </summary>
    /// <param name="parameter">parameter</param>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    internal void LoadedExecute(object parameter)
    {
      try
      {
        // Initialization reserved Shapes
        this.WorkPaneManager.RectPath = new Path();
        // A fresh Path and GeometryGroup replace any previous ones before PrepareGeometryGroup,
        // which creates HighlightPath only when it is missing.
        this.WorkPaneManager.RectGeometryGroup = new GeometryGroup();
        PrepareGeometryGroup();
        // The scale is synced to the zoom before anything is built, because InitializeHfRect sizes
        // borders and thumbs from ScaleOle.
        this.WorkPaneManager.ScaleOle.ScaleX = this.commonStatusViewModel.Zoom;
        this.WorkPaneManager.ScaleOle.ScaleY = this.commonStatusViewModel.Zoom;

        // A null parameter only resets the shapes and scale; band setup runs only when the command
        // passes a value.
        if (parameter != null)
        {
          this.hfSettings.hfCommandEntry();

          // Only when both page dimensions are still zero is the status view model told to attach
          // its property-changed handler; a zero width alone does nothing.
          if (this.ManuscriptWorkPaneVM.OriginalPageWidth.Equals(0d))
          {
            if (this.ManuscriptWorkPaneVM.OriginalPageHeight.Equals(0d))
            {
              this.HfStatusViewModel.SetPropertyChangedEventHandler();
            }
          }

          // Passing true lets HfStatusViewModel.DetectionResult decide whether the stored areas or
          // the object rectangles define the bands.
          this.InitializeHfRect(true);

          // Vertical scrolling of the manuscript pane is switched off while the bands are shown.
          this.ManuscriptWorkPaneVM.CanVerticallyScroll = false;

          // hides manuscript context menu
          this.hfSettings.HfStatusViewModel.CommonStatusViewModel.ManuscriptWorkPaneViewModel.SetContextMenu(null);

          // Keyboard focus moves to the work pane after setup.
          CDtUIUtility.SetFocusPane(DtPane.WorkPane);
        }
      }
      catch (LE_Exception ex)
      {
        LE_Defines.LogErrorException(ex);
        // Load errors are handled here, so a failure leaves the view loaded without bands rather
        // than throwing back into the event.
        ex.HandleException();
      }
      catch (Exception e)
      {
        LE_Defines.LogErrorException(e);
        LE_Exception le = new LE_Exception(CLASS_ID, (int)Method_ID.LoadedExecute, e, CommonViewModel.WorkPaneManager.IsOleOpen);
        le.HandleException();
      }
      finally
      {
      }
    }

    /// <summary>
    /// Initializes HF based on the operation. 
    /// </summary>
    /// <param name="isInitialized"> isInitialized: true or false </param>
    public void InitializeHfRect(bool isInitialized)
    {
      try
      {
        // With isInitialized true the stored DetectionResult chooses the mode. With false the
        // stored ReducedArea is used, and so is any default written into it below.
        if (isInitialized == true)
        {
          this.hfDetectionResult = this.HfStatusViewModel.DetectionResult;
        }
        else
        {
          this.hfDetectionResult = true;
        }

        // Thumb width is the page width in pixels; 595 × 1.25 = 743.75.
        this.thumbWidth = this.ManuscriptWorkPaneVM.OriginalPageWidth * this.CommonStatusViewModel.Zoom;

        // Initialize header
        if (GetHeaderObjects().Length == 0)
        {
          // Operation retain AND no Area --> not Initialize
          this.HeaderRect = null;
          // With no header objects there is no band and no thumb; the mouse handlers check these
          // for null before using them.
          this.headerThumb = null;
        }
        else
        {
          // Retain mode AND There are hf Blocks
          // Initialize HF blocks
          // hfBlockHighlightの再現
          if (hfDetectionResult)
          {
            // A zero stored bottom is replaced in place by MIN_HF_BLOCK_HIGHLIGHT. This writes
            // into the shared HfInformation, so the stored area itself changes.
            if (this.HfInformation.HeaderInfo.ReducedArea.Bottom == default(double))
            {
              this.HfInformation.HeaderInfo.ReducedArea.Bottom = MIN_HF_BLOCK_HIGHLIGHT;
            }
            // Takes left and right from the stored area. ReinitializeHfRect at the end rebuilds
            // the band across the full page width, except in View operation, where it returns
            // before rebuilding.
            this.HeaderRectBounds = new PdfQuad(
            new Point(this.HfInformation.HeaderInfo.ReducedArea.Left, this.HfInformation.HeaderInfo.ReducedArea.Top),
            new Point(this.HfInformation.HeaderInfo.ReducedArea.Right, this.HfInformation.HeaderInfo.ReducedArea.Top),
            new Point(this.HfInformation.HeaderInfo.ReducedArea.Left, this.HfInformation.HeaderInfo.ReducedArea.Bottom),
            new Point(this.HfInformation.HeaderInfo.ReducedArea.Right, this.HfInformation.HeaderInfo.ReducedArea.Bottom));
          }
          else
          {
            // When detection is false, the band height is derived from the header object
            // rectangles instead.
            this.InitializeHeaderHeight();
          }
          // InitializeHeaderRect needs HeaderRectBounds, which both branches above have just set.
          this.InitializeHeaderRect();
        }

        // Initialize footer
        if (this.GetFooterObjects().Length == 0)
        {
          // Operation retain AND no Area --> not Initialize
          this.FooterRect = null;
          // With no footer objects, the footer band and thumb are also left null.
          this.footerThumb = null;
        }
        else
        {
          // Retain mode AND There are hf Blocks
          // Initialize HF blocks
          if (hfDetectionResult)
          {
            // A zero stored top becomes OriginalPageHeight − MIN_HF_BLOCK_HIGHLIGHT, 839 on an
            // 842-high page, again written into the shared stored area.
            if (this.HfInformation.FooterInfo.ReducedArea.Top == default(double))
            {
              this.HfInformation.FooterInfo.ReducedArea.Top = this.ManuscriptWorkPaneVM.OriginalPageHeight - MIN_HF_BLOCK_HIGHLIGHT;
            }
            // Left and right come from the stored area, as for the header.
            this.FooterRectBounds = new PdfQuad(
              new Point(this.HfInformation.FooterInfo.ReducedArea.Left, this.HfInformation.FooterInfo.ReducedArea.Top),
              new Point(this.HfInformation.FooterInfo.ReducedArea.Right, this.HfInformation.FooterInfo.ReducedArea.Top),
              new Point(this.HfInformation.FooterInfo.ReducedArea.Left, this.HfInformation.FooterInfo.ReducedArea.Bottom),
              new Point(this.HfInformation.FooterInfo.ReducedArea.Right, this.HfInformation.FooterInfo.ReducedArea.Bottom));
          }
          else
          {

            // When detection is false, the footer top is derived from the footer object rectangles
            // instead.
            this.InitializeFooterHeight();
          }

          this.InitializeFooterRect();
        }

        // Rebuilds both bands at the current zoom and adds them to the canvas; in View operation
        // it only clears the canvas, so nothing is shown.
        this.ReinitializeHfRect();
      }
      catch (LE_Exception ex)
      {
        LE_Defines.LogErrorException(ex);
        throw;
      }
      catch (Exception e)
      {
        LE_Defines.LogErrorException(e);
        throw new LE_Exception(CLASS_ID, (int)Method_ID.InitializeHfRect, e, CommonViewModel.WorkPaneManager.IsOleOpen);
      }
      finally
      {
      }
    }

    /// <summary>
    /// Sets the footer object in the bound position.
    /// </summary>
    /// <param name="topBound">Top bound position</param>
    public void SetFooterObjectInBound(double topBound)
    {
      try
      {
        LE_Defines.LogFunctionStart(
          (this.DeclaringTypeString + "." + System.Reflection.MethodBase.GetCurrentMethod().Name),
          topBound);

        // Starts at -1, so an empty list, or a last object above the band, leaves that value.
        this.FooterObjectsIndex = -1;

        for (int i = this.GetFooterObjects().Length - 1; i >= 0; i--)
        {
          // Compares against FooterRectBounds.TopLeft.Y, which InitializeFooterRect also passes as
          // topBound. With tops 500, 760 and 790 and a band top of 750, the index ends at 1.
          if (this.GetFooterObjects()[i].Item2.Top < this.FooterRectBounds.TopLeft.Y)
          {
            break;
          }

          // Each qualifying object lowers the index, so the result is the first of the trailing
          // objects inside the band.
          this.FooterObjectsIndex = i;
        }
      }
      catch (LE_Exception le)
      {
        LE_Defines.LogErrorException(le);
        throw;
      }
      catch (Exception ex)
      {
        LE_Defines.LogErrorException(ex);
        throw new LE_Exception(
          CLASS_ID,
          (int)Method_ID.SetFooterObjectInBound,
          ex,
          CommonViewModel.WorkPaneManager.IsOleOpen);
      }
      finally
      {
        LE_Defines.LogFunctionEnd(
          (this.DeclaringTypeString + "." + System.Reflection.MethodBase.GetCurrentMethod().Name),
          null);
      }
    }
    
    /// <summary>
    /// Sets the header object in the bound position.
    /// </summary>
    /// <param name="bottomBound">Bottom bound</param>
    public void SetHeaderObjectInBound(double bottomBound)
    {
      try
      {
        LE_Defines.LogFunctionStart(
          (this.DeclaringTypeString + "." + System.Reflection.MethodBase.GetCurrentMethod().Name),
          bottomBound);

        // Starts at -1, so an empty list, or a first object deeper than the bound, leaves that
        // value.
        this.HeaderObjectsIndex = -1;

        for (int i = 0; i < this.GetHeaderObjects().Length; i++)
        {
          // Stops at the first Bottom past bottomBound. Bottoms 20, 45 and 170 with a bound of 60
          // give index 1.
          if (this.GetHeaderObjects()[i].Item2.Bottom > bottomBound)
          {
            break;
          }

          this.HeaderObjectsIndex = i;
        }
      }
      catch (LE_Exception le)
      {
        LE_Defines.LogErrorException(le);
        throw;
      }
      catch (Exception ex)
      {
        LE_Defines.LogErrorException(ex);
        throw new LE_Exception(
          CLASS_ID,
          (int)Method_ID.SetHeaderObjectInBound,
          ex,
          CommonViewModel.WorkPaneManager.IsOleOpen);
      }
      finally
      {
        LE_Defines.LogFunctionEnd(
          (this.DeclaringTypeString + "." + System.Reflection.MethodBase.GetCurrentMethod().Name),
          null);
      }
    }

    /// <summary>
    /// Update internal header and footer with current zoom.
    /// </summary>
    public void ReinitializeHfRect()
    {
      try
      {
        LE_Defines.LogFunctionStart(
          (this.DeclaringTypeString + "." + System.Reflection.MethodBase.GetCurrentMethod().Name),
          null);

        // Clears first because the updates below create new Border instances, and the old borders,
        // thumbs and snap line must not stay on the canvas.
        this.WorkPaneCanvas.Children.Clear();

        // In View operation the bands stay built in memory, but nothing is put back on the canvas.
        if (this.HfStatusViewModel.HfOperation == CDtHFOperation.View)
        {
          return;
        }

        if (null != this.HeaderRect)
        {
          // Feeds the band's own bottom edge back in, which rebuilds the border at the current
          // ScaleOle without moving the edge in page units.
          this.UpdateHeaderRectBottomPosition(this.HeaderRect.Bounds.BottomLeft.Y);
          this.WorkPaneCanvas.Children.Add(this.HeaderRect.Instance);
          // The thumb is added after the border, so it lies above it in the canvas's drawing
          // order.
          this.WorkPaneCanvas.Children.Add(this.headerThumb);
        }

        if (null != this.FooterRect)
        {
          // Same rebuild for the footer, keeping its top edge in page units.
          this.UpdateFooterRectTopPosition(this.FooterRect.Bounds.TopLeft.Y);
          this.WorkPaneCanvas.Children.Add(this.FooterRect.Instance);
          this.WorkPaneCanvas.Children.Add(this.footerThumb);
        }
      }
      catch (LE_Exception le)
      {
        LE_Defines.LogErrorException(le);
        throw;
      }
      catch (Exception ex)
      {
        LE_Defines.LogErrorException(ex);
        throw new LE_Exception(
          CLASS_ID,
          (int)Method_ID.ReinitializeHfRect,
          ex,
          CommonViewModel.WorkPaneManager.IsOleOpen);
      }
      finally
      {
        LE_Defines.LogFunctionEnd(
          (this.DeclaringTypeString + "." + System.Reflection.MethodBase.GetCurrentMethod().Name),
          null);
      }
    }
    
    /// <summary>
    /// Update header properties and position.
    /// </summary>
    /// <param name="bottomBound">Header bottom bound</param>
    public void UpdateHeaderRectBottomPosition(double bottomBound)
    {
      try
      {
        LE_Defines.LogFunctionStart(
          (this.DeclaringTypeString + "." + System.Reflection.MethodBase.GetCurrentMethod().Name),
          bottomBound);

        // Bounds
        this.HeaderRectBounds = new PdfQuad(
          new Point(0, 0),
          new Point(this.ManuscriptWorkPaneVM.OriginalPageWidth, 0),
          new Point(0, bottomBound),
          new Point(this.ManuscriptWorkPaneVM.OriginalPageWidth, bottomBound));

        // Creates a new Border and LE_HfRect on every call. The previous Instance is not removed
        // here, so callers that already placed it on the canvas remove it first.
        var headerBorder = this.CreateHeaderBorder();

        // Unlike InitializeHeaderRect, this leaves HeaderObjectsIndex, the thumb object and the
        // snap list untouched.
        this.HeaderRect = new LE_HfRect(this.HeaderRectBounds, headerBorder);

        // Drawing properties
        this.UpdateRectProperties(CDtHFBlock.Header);
      }
      catch (LE_Exception le)
      {
        LE_Defines.LogErrorException(le);
        throw;
      }
      catch (Exception ex)
      {
        LE_Defines.LogErrorException(ex);
        throw new LE_Exception(
          CLASS_ID,
          (int)Method_ID.UpdateHeaderRectBottomPosition,
          ex,
          CommonViewModel.WorkPaneManager.IsOleOpen);
      }
      finally
      {
        LE_Defines.LogFunctionEnd(
          (this.DeclaringTypeString + "." + System.Reflection.MethodBase.GetCurrentMethod().Name),
          null);
      }
    }
    
    /// <summary>
    /// Update footer position and properties.
    /// </summary>
    /// <param name="topBound">Footer top bound</param>
    public void UpdateFooterRectTopPosition(double topBound)
    {
      try
      {
        LE_Defines.LogFunctionStart(
          (this.DeclaringTypeString + "." + System.Reflection.MethodBase.GetCurrentMethod().Name),
          topBound);

        var transform = this.WorkPaneManager.ScaleOle;

        // The height in page units is OriginalPageHeight − topBound. 842 − 780 = 62, drawn 93
        // pixels high at zoom 1.5.
        this.FooterRectBounds = new PdfQuad(
         new Point(0, topBound),
         new Point(this.ManuscriptWorkPaneVM.OriginalPageWidth, topBound),
         new Point(0, this.ManuscriptWorkPaneVM.OriginalPageHeight),
         new Point(this.ManuscriptWorkPaneVM.OriginalPageWidth, this.ManuscriptWorkPaneVM.OriginalPageHeight));

        // Builds the border inline with the same steps as CreateFooterBorder, from the bounds set
        // just above.
        Border footerBorder = new Border();
        footerBorder.BeginInit();
        footerBorder.HorizontalAlignment = HorizontalAlignment.Left;
        footerBorder.VerticalAlignment = VerticalAlignment.Top;
        Canvas.SetLeft(footerBorder, this.FooterRectBounds.TopLeft.X * transform.ScaleX);
        Canvas.SetTop(footerBorder, this.FooterRectBounds.TopLeft.Y * transform.ScaleY);

        footerBorder.Width = this.FooterRectBounds.Width * transform.ScaleX;
        footerBorder.Height = this.FooterRectBounds.Height * transform.ScaleY;
        footerBorder.EndInit();

        // The previous footer Instance is not removed here; SnapFooterPosition and
        // ReinitializeHfRect take it off the canvas first.
        this.FooterRect = new LE_HfRect(this.FooterRectBounds, footerBorder);

        // Drawing properties
        this.UpdateRectProperties(CDtHFBlock.Footer);
      }
      catch (LE_Exception le)
      {
        LE_Defines.LogErrorException(le);
        throw;
      }
      catch (Exception ex)
      {
        LE_Defines.LogErrorException(ex);
        throw new LE_Exception(
          CLASS_ID,
          (int)Method_ID.UpdateFooterRectTopPosition,
          ex,
          CommonViewModel.WorkPaneManager.IsOleOpen);
      }
      finally
      {
        LE_Defines.LogFunctionEnd(
          (this.DeclaringTypeString + "." + System.Reflection.MethodBase.GetCurrentMethod().Name),
          null);
      }
    }

    /// <summary>
    /// Updates rect border, brush and position.
    /// </summary>
    /// <param name="hfBlock">HfBlock</param>
    private void UpdateRectProperties(CDtHFBlock hfBlock)
    {
      try
      {
        // Shared by both bands. The branch below picks the rect, the thumb, the thumb's top and
        // the border side that draws the edit line, and styling then follows the current HF
        // operation.
        var transform = this.WorkPaneManager.ScaleOle;

        const double Thickness = EDIT_BORDER_THICK;

        LE_HfRect critRect = null;
        Thumb critThumb = null;
        double rectPosition = Double.NaN;
        Thickness borderThick = new Thickness();
        var isHfBlockSelected = false;

        if (hfBlock == CDtHFBlock.Header)
        {
          critRect = this.HeaderRect;
          critThumb = this.headerThumb;
          // The header thumb's top is the scaled bottom minus the thickness, 60 × 1.5 − 2 = 88,
          // and only the bottom border edge is drawn.
          rectPosition = (critRect.Bounds.BottomLeft.Y * transform.ScaleY) - Thickness;
          borderThick = new Thickness(0, 0, 0, Thickness);
          isHfBlockSelected = this.isHeaderThumbHit;
        }
        else
        {
          // Any value other than Header is handled as the footer.
          critRect = this.FooterRect;
          critThumb = this.footerThumb;
          // The footer thumb sits at the scaled top edge, and only the top border edge is drawn.
          rectPosition = (critRect.Bounds.TopLeft.Y * transform.ScaleY);
          borderThick = new Thickness(0, Thickness, 0, 0);
          isHfBlockSelected = this.isFooterThumbHit;
        }
        
        // The rect and the thumb for the chosen block must both exist, since both are dereferenced
        // with no null check.
        Canvas.SetTop(critThumb, rectPosition);

        critRect.Instance.HorizontalAlignment = HorizontalAlignment.Left;
        critRect.Instance.VerticalAlignment = VerticalAlignment.Top;
        critRect.Instance.Opacity = HF_BORDER_OPACITY;
        critRect.Instance.BorderThickness = borderThick;
        // In DeleteHF and RetainHF operations, the selected brush shows only while this band's
        // thumb hit flag and IsMouseLeftDown are both set. In any other operation the border brush
        // and background are left as they were.
        if (this.HfStatusViewModel.HfOperation == CDtHFOperation.DeleteHF)
        {
          if (isHfBlockSelected && IsMouseLeftDown)
          {
            critRect.Instance.BorderBrush = this.HfStatusViewModel.HfRectSelectedBorderBrush;
          }
          else
          {
            critRect.Instance.BorderBrush = this.HfStatusViewModel.HfRectStrokeBrushDelete;
          }

          critRect.Instance.Background = this.HfStatusViewModel.HfRectFillBrushDelete;
          // Opacity is set on the brush object just assigned, which is the same instance stored on
          // HfStatusViewModel.
          critRect.Instance.Background.Opacity = HF_BACKGROUND_OPACITY;
        }
        else if (this.HfStatusViewModel.HfOperation == CDtHFOperation.RetainHF)
        {
          if (isHfBlockSelected && IsMouseLeftDown)
          {
            critRect.Instance.BorderBrush = this.HfStatusViewModel.HfRectSelectedBorderBrush;
          }
          else
          {
            critRect.Instance.BorderBrush = this.HfStatusViewModel.HfRectStrokeBrushFix;
          }
          critRect.Instance.Background = this.HfStatusViewModel.HfRectFillBrushFix;
          // The retain styling uses the same background opacity as the delete styling, with the
          // retain brushes.
          critRect.Instance.Background.Opacity = HF_BACKGROUND_OPACITY;
        }

        // Thumb Width
        this.thumbWidth = this.ManuscriptWorkPaneVM.OriginalPageWidth * this.CommonStatusViewModel.Zoom;

        // thumbWidth is recomputed from the current zoom on each call, so the snap line drawn
        // afterwards uses the latest width.
        critThumb.Width = this.thumbWidth;
      }
      catch (LE_Exception le)
      {
        LE_Defines.LogErrorException(le);
        throw;
      }
      catch (Exception ex)
      {
        LE_Defines.LogErrorException(ex);
        throw new LE_Exception(
          CLASS_ID,
          (int)Method_ID.UpdateRectProperties,
          ex,
          CommonViewModel.WorkPaneManager.IsOleOpen);
      }
      finally
      {
      }
    }

    /// <summary>
    /// Checks if mouse point is inside hf header rect or not.(This rect is to operate retain/delete of HF)
    /// </summary>
    /// <param name="mousePoint">mouse point</param>
    /// <returns>result -> whether header rect was hit</returns>
    private bool CheckHitHeaderRect(Point mousePoint)
    {
      try
      {
        bool result = false;
        // Returns false when no header band exists; otherwise the answer comes from
        // LE_HfRect.IsHit for the given point.
        if (null == this.HeaderRect)
        {
          return result;
        }

        if (true == this.HeaderRect.IsHit(mousePoint))
        {
          result = true;
        }

        return result;
      }
      catch (LE_Exception le)
      {
        LE_Defines.LogErrorException(le);
        throw;
      }
      catch (Exception ex)
      {
        LE_Defines.LogErrorException(ex);
        throw new LE_Exception(
          CLASS_ID,
          (int)Method_ID.CheckHitHeaderRect,
          ex,
          CommonViewModel.WorkPaneManager.IsOleOpen);
      }
      finally 
      {
      }
    }
    
    /// <summary>
    /// Checks if mouse point is inside hf footer rect or not.(This rect is to operate retain/delete of HF)
    /// </summary>
    /// <param name="mousePoint">mouse point</param>
    /// <returns>result -> whether footer rect was hit</returns>
    private bool CheckHitFooterRect(Point mousePoint)
    {
      try
      {
        bool result = false;
        // Returns false when no footer band exists; otherwise the answer comes from
        // LE_HfRect.IsHit for the given point.
        if (null == this.FooterRect)
        {
          return result;
        }

        if (true == this.FooterRect.IsHit(mousePoint))
        {
          result = true;
        }

        return result;
      }
      catch (LE_Exception le)
      {
        LE_Defines.LogErrorException(le);
        throw;
      }
      catch (Exception ex)
      {
        LE_Defines.LogErrorException(ex);
        throw new LE_Exception(
          CLASS_ID,
          (int)Method_ID.CheckHitFooterRect,
          ex,
          CommonViewModel.WorkPaneManager.IsOleOpen);
      }
      finally 
      {
      }
    }
    
    /// <summary>
    /// Event handler for MouseDown
    /// </summary>
    /// <param name="parameter">parameter</param>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    internal void previewMouseLeftButtonDownExecute(object parameter)
    {
      try
      {
        // Presses are ignored in View operation, so no drag state is set there.
        if (this.HfStatusViewModel.HfOperation == CDtHFOperation.View)
        {
          return;
        }
        
        // The scale is synced first because the thumb test below compares scaled mouse Y with the
        // thumbs' pixel tops.
        this.WorkPaneManager.ScaleOle.ScaleX = this.commonStatusViewModel.Zoom;
        this.WorkPaneManager.ScaleOle.ScaleY = this.commonStatusViewModel.Zoom;
        var mousePos = this.ManuscriptWorkPaneVM.GetFullScaleMousePositionToPage();

        this.ScaleStartPoint = mousePos;

        // Set before hit testing, so a press anywhere outside View operation marks the button as
        // down, even off the bands.
        this.IsMouseLeftDown = true;

        // Both hit flags are reset, so a press off the thumbs starts no drag even if the previous
        // press did.
        this.isHeaderThumbHit = false;
        this.isFooterThumbHit = false;

        // Checks mouse point is inside header rect or not.
        if (this.CheckHitHeaderRect(this.ScaleStartPoint) == true)
        {
          // A press inside the header band counts as grabbing its edge only within the thumb
          // strip. With thumb top 88, height 2 and zoom 1.5, the scaled Y must lie in [88, 90],
          // page Y from about 58.67 to 60.
          if ((this.ScaleStartPoint.Y * this.WorkPaneManager.ScaleOle.ScaleY >= Canvas.GetTop(this.headerThumb))
            && (this.ScaleStartPoint.Y * this.WorkPaneManager.ScaleOle.ScaleY <= Canvas.GetTop(this.headerThumb) + this.headerThumb.Height))
          {
            this.isHeaderThumbHit = true;
          }
        }
        // Checks mouse point is inside footer rect or not.
        else if (this.CheckHitFooterRect(this.ScaleStartPoint) == true)
        {
          // The footer is tested only when the header band was not hit.
          if ((this.ScaleStartPoint.Y * this.WorkPaneManager.ScaleOle.ScaleY >= Canvas.GetTop(this.footerThumb))
            && (this.ScaleStartPoint.Y * this.WorkPaneManager.ScaleOle.ScaleY <= Canvas.GetTop(this.footerThumb) + this.footerThumb.Height))
          {
            this.isFooterThumbHit = true;
          }
        }
      }
      catch (LE_Exception le)
      {
        LE_Defines.LogErrorException(le);
        // Command handlers end the chain: errors are handled here rather than propagating into the
        // input event that raised the command.
        le.HandleException();
      }
      catch (Exception ex)
      {
        LE_Defines.LogErrorException(ex);
        LE_Exception le = new LE_Exception(CLASS_ID, (int)Method_ID.previewMouseLeftButtonDownExecute, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
        le.HandleException();
      }
      finally
      {
      }
    }

    /// <summary>
    /// Executes the command when the PreviewMouseLeftButtonUp command is raised.
    /// </summary>
    /// <param name="parameter">The parameter to be set for the command.</param>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    internal void previewMouseLeftButtonUpExecute(object parameter)
    {
      try
      {
        // The release point is recorded before the early return, so ScaleEndPoint is current even
        // when no drag was active.
        var mousePos = this.ManuscriptWorkPaneVM.GetFullScaleMousePositionToPage();
        this.ScaleEndPoint = mousePos;

        // Auto-scroll is stopped on every release, whether or not a drag was active.
        this.CommonViewModel.StopAutoScroll();

        // A release without a matching press outside View operation does nothing further.
        if (this.IsMouseLeftDown == false)
        {
          return;
        }

        // Cleared before SnapPosition, so snapping takes its release branch: no snap line is
        // drawn, and without Alt the edge ends on the chosen snap position rather than at the
        // pointer.
        this.IsMouseLeftDown = false;

        this.SnapPosition();

        // The released band is restyled now that IsMouseLeftDown is false, which drops the
        // selected border brush.
        if (this.isHeaderThumbHit == true && null != this.HeaderRect)
        {
          this.UpdateRectProperties(CDtHFBlock.Header);
        }
        else if (this.isFooterThumbHit == true && null != this.FooterRect)
        {
          this.UpdateRectProperties(CDtHFBlock.Footer);
        }

        // Hit flags are cleared, so later moves neither snap nor auto-scroll until a new press
        // hits a thumb.
        this.isHeaderThumbHit = false;
        this.isFooterThumbHit = false;
        
        // The cursor override is reset, then set back to the vertical resize cursor when the
        // release point lies on either thumb strip.
        Mouse.OverrideCursor = null;
        if(null != this.headerThumb)
        {
          if((this.ScaleEndPoint.Y * this.WorkPaneManager.ScaleOle.ScaleY >= Canvas.GetTop(this.headerThumb))
            && (this.ScaleEndPoint.Y * this.WorkPaneManager.ScaleOle.ScaleY <= Canvas.GetTop(this.headerThumb) + this.headerThumb.Height))
          {
            Mouse.OverrideCursor = Cursors.SizeNS;
          }
        }

        if(null != this.footerThumb)
        {
          if((this.ScaleEndPoint.Y * this.WorkPaneManager.ScaleOle.ScaleY >= Canvas.GetTop(this.footerThumb))
            && (this.ScaleEndPoint.Y * this.WorkPaneManager.ScaleOle.ScaleY <= Canvas.GetTop(this.footerThumb) + this.footerThumb.Height))
          {
            Mouse.OverrideCursor = Cursors.SizeNS;
          }
        }
      }
      catch (LE_Exception le)
      {
        LE_Defines.LogErrorException(le);
        le.HandleException();
      }
      catch (Exception ex)
      {
        LE_Defines.LogErrorException(ex);
        LE_Exception le = new LE_Exception(CLASS_ID, (int)Method_ID.previewMouseLeftButtonUpExecute, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
        le.HandleException();
      }
      finally
      {
      }
    }

    /// <summary>
    /// Initializes snap position for header rect.
    /// </summary>
    private void InitializeHeaderSnapPosition()
    {
      try
      {
        // Set default position
        this.headerSnapPosition = new List<double>();
        this.headerSnapPosition.Add(MIN_HF_BLOCK_HIGHLIGHT);

        // Grouping by reading order
        foreach (Tuple<CDtHFObjectType, Rect> object1 in this.GetHeaderObjects())
        {
          // An exact repeat of a Bottom already listed is skipped. A new Bottom less than one unit
          // below the last entry replaces that entry: [3, 40] with Bottom 40.5 becomes [3, 40.5].
          if (this.headerSnapPosition.IndexOf(object1.Item2.Bottom) < 0)
          {
            if (this.headerSnapPosition.Count > 0)
            {
              if (object1.Item2.Bottom > this.headerSnapPosition[this.headerSnapPosition.Count - 1])
              {
                // Remove the position if table and content are too closed
                if(object1.Item2.Bottom - this.headerSnapPosition[this.headerSnapPosition.Count - 1] < ONE_PIXEL)
                {
                  this.headerSnapPosition.Remove(this.headerSnapPosition[this.headerSnapPosition.Count -1]);
                }
              }
            }

            // Bottoms above the last entry are appended as they come, so the list follows object
            // order rather than sorted order.
            this.headerSnapPosition.Add(object1.Item2.Bottom);
          }
        }
      }
      catch (LE_Exception le)
      {
        LE_Defines.LogErrorException(le);
        throw;
      }
      catch (Exception ex)
      {
        LE_Defines.LogErrorException(ex);
        throw new LE_Exception(CLASS_ID, (int)Method_ID.InitializeHeaderSnapPosition, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
      }
      finally
      {
      }
    }

    /// <summary>
    /// Initializes snap position for footer rect.
    /// </summary>
    private void InitializeFooterSnapPosition()
    {
      try
      {
        this.footerSnapPosition = new List<double>();

        // Grouping by reading order
        foreach (Tuple<CDtHFObjectType, Rect> object1 in this.GetFooterObjects())
        {
          // The first Top is always added. A later Top is added only when it lies at least one
          // unit below the last entry: tops 700, 700.4, 760 and 720 give [700, 760] before the
          // default is appended.
          if (this.footerSnapPosition.IndexOf(object1.Item2.Top) < 0)
          {
            if (this.footerSnapPosition.Count > 0)
            {
              // Tops above the last entry are dropped, so this list only grows downward. Its first
              // entry is the limit SetFooterResizeLimit uses without Alt.
              if (object1.Item2.Top > this.footerSnapPosition[this.footerSnapPosition.Count - 1])
              {
                // Ignore and not add the position if table and content are too closed
                if (object1.Item2.Top - this.footerSnapPosition[this.footerSnapPosition.Count - 1] >= ONE_PIXEL)
                {
                  this.footerSnapPosition.Add(object1.Item2.Top);
                }
              }
            }
            else
            {
              this.footerSnapPosition.Add(object1.Item2.Top);
            }
          }
        }

        // Add default position
        this.footerSnapPosition.Add(this.ManuscriptWorkPaneVM.OriginalPageHeight - MIN_HF_BLOCK_HIGHLIGHT);
      }
      catch (LE_Exception le)
      {
        LE_Defines.LogErrorException(le);
        throw;
      }
      catch (Exception ex)
      {
        LE_Defines.LogErrorException(ex);
        throw new LE_Exception(CLASS_ID, (int)Method_ID.InitializeFooterSnapPosition, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
      }
      finally 
      {
      }
    }

    /// <summary>
    /// Finds the closet position to point and draws snap line and Updates rect position.
    /// </summary>
    private void SnapPosition()
    {
      try
      {
        // Only one band moves per drag: the header is checked first, and nothing happens when
        // neither thumb was grabbed.
        if (this.isHeaderThumbHit == true)
        {
          this.SnapHeaderPosition();
        }
        else if (this.isFooterThumbHit == true)
        {
          this.SnapFooterPosition();
        }
      }
      catch (LE_Exception le)
      {
        LE_Defines.LogErrorException(le);
        throw;
      }
      catch (Exception ex)
      {
        LE_Defines.LogErrorException(ex);
        throw new LE_Exception(CLASS_ID, (int)Method_ID.SnapPosition, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
      }
      finally 
      {
      }
    }

    /// <summary>
    /// Find the footer nearest snap position and draws snap line and Updates rect position
    /// </summary>
    private void SnapFooterPosition()
    {
      try
      {
        // Starts at three quarters of the page height and keeps that unless a snap entry is closer
        // or a limit applies.
        double nearestSnapPosition = 
          this.ManuscriptWorkPaneVM.OriginalPageHeight * FOOTER_SIZE_THRESHOLD;

        double tempSnapPosition = 0;
        bool setResizeFlags = false;
        for (int i = 0; i < this.footerSnapPosition.Count; i++)
        {
          double distanceToSnapPoint = Math.Abs(this.footerSnapPosition[i] - this.ScaleEndPoint.Y);

          // tempSnapPosition holds the smallest distance seen. On the first pass it is seeded with
          // the pointer's Y, so an entry is chosen only when its distance is below
          // ScaleEndPoint.Y.
          if (i == 0)
          {
            tempSnapPosition = this.ScaleEndPoint.Y;
          }

          if (distanceToSnapPoint < tempSnapPosition)
          {
            tempSnapPosition = distanceToSnapPoint;
            nearestSnapPosition = this.footerSnapPosition[i];
          }

          // The limit check runs on every pass and may overwrite nearestSnapPosition with a limit;
          // setResizeFlags keeps only the last pass's result.
          setResizeFlags = this.SetFooterResizeLimit(ref nearestSnapPosition);
        }
       
          // The old border, thumb and snap line come off the canvas because
          // UpdateFooterRectTopPosition builds a new border, and both are added back below.
          this.WorkPaneCanvas.Children.Remove(this.FooterRect.Instance);
          this.WorkPaneCanvas.Children.Remove(this.footerThumb);
          this.WorkPaneCanvas.Children.Remove(this.snapLine);

        // Without Alt, on an 842 page with entries [700, 760, 839], dragging to Y 745 finds 760 as
        // nearest with no limit hit. 745 is not below 760, so the top follows the pointer to 745
        // and the snap line marks 760. With Alt, the top follows the pointer unless a limit
        // applies.
        if (this.AltFlag == false)
        {
          if (setResizeFlags == true || this.ScaleEndPoint.Y > nearestSnapPosition)
          {
            this.UpdateFooterRectTopPosition(nearestSnapPosition);
            // The snap line is shown only during a drag; on release the top lands on the entry
            // with no line.
            if (this.isMouseLeftDown == true)
            {
              this.UpdateSnapLinePosition(nearestSnapPosition);
            }
          }
          else if (this.isMouseLeftDown == true)
          {
            this.UpdateFooterRectTopPosition(this.ScaleEndPoint.Y);
            this.UpdateSnapLinePosition(nearestSnapPosition);
          }
          else
          {
            this.UpdateFooterRectTopPosition(nearestSnapPosition);
          }
        }
        else
        {
          if (setResizeFlags == true)
          {
            this.UpdateFooterRectTopPosition(nearestSnapPosition);
          }
          else
          {
            this.UpdateFooterRectTopPosition(this.ScaleEndPoint.Y);
          }
        }

        // The thumb is added after the border, so it lies above it; its position was set by
        // UpdateRectProperties.
        this.WorkPaneCanvas.Children.Add(this.FooterRect.Instance);
        this.WorkPaneCanvas.Children.Add(this.footerThumb);
      }
      catch (LE_Exception le)
      {
        LE_Defines.LogErrorException(le);
        throw;
      }
      catch (Exception ex)
      {
        LE_Defines.LogErrorException(ex);
        throw new LE_Exception(CLASS_ID, (int)Method_ID.SnapFooterPosition, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
      }
      finally 
      {
      }
    }

    /// <summary>
    /// Sets footer resize limit.
    /// </summary>
    /// <param name="nearestSnapPosition">nearestSnapPosition: true or false </param>
    private bool SetFooterResizeLimit(ref double nearestSnapPosition)
    {
      try
      {
        bool setResizeFlags = false;

        double thresholdPosition;

        // With Alt, the upper limit is three quarters of the page height, 631.5 on an 842 page.
        // Without Alt it is the first footer snap entry.
        if (this.AltFlag == true)
        {
          thresholdPosition = (this.ManuscriptWorkPaneVM.OriginalPageHeight * FOOTER_SIZE_THRESHOLD);
        }
        else
        {
          thresholdPosition = this.footerSnapPosition[0];
        }

        // A pointer Y above the upper limit, or below page height minus MIN_HF_BLOCK_HIGHLIGHT
        // (839 on an 842 page), clamps nearestSnapPosition to that limit and returns true.
        // Otherwise the reference is left as it was and false is returned.
        if (this.ScaleEndPoint.Y < (thresholdPosition))
        {
          nearestSnapPosition = thresholdPosition;
          setResizeFlags = true;
        }
        else if (this.ScaleEndPoint.Y > this.ManuscriptWorkPaneVM.OriginalPageHeight - MIN_HF_BLOCK_HIGHLIGHT)
        {
          nearestSnapPosition = this.ManuscriptWorkPaneVM.OriginalPageHeight - MIN_HF_BLOCK_HIGHLIGHT;
          setResizeFlags = true;
        }


        return setResizeFlags;
      }
      catch (LE_Exception le)
      {
        LE_Defines.LogErrorException(le);
        throw;
      }
      catch (Exception ex)
      {
        LE_Defines.LogErrorException(ex);
        throw new LE_Exception(CLASS_ID, (int)Method_ID.SetFooterResizeLimit, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
      }
      finally 
      {
      }
    }

    /// <summary>
    /// Finds the header nearest snap position and draws snap line and Updates rect position.
    /// </summary>
    private void SnapHeaderPosition()
    {
      try
      {
        // Starts at 0 and keeps that unless a snap entry is closer than the pointer's Y or a limit
        // applies.
        double nearestSnapPosition = 0;
        double tempSnapPosition = 0;
        bool setResizeFlags = false;
        for (int i = 0; i < this.headerSnapPosition.Count; i++)
        {
          // Same seeding as the footer: the first pass compares distances against the pointer's Y
          // itself.
          double distanceToSnapPoint = Math.Abs(this.headerSnapPosition[i] - this.ScaleEndPoint.Y);
          if (i == 0)
          {
            tempSnapPosition = this.ScaleEndPoint.Y;
          }

          if (distanceToSnapPoint < tempSnapPosition)
          {
            tempSnapPosition = distanceToSnapPoint;
            nearestSnapPosition = this.headerSnapPosition[i];
          }

          // Clamping runs on every pass; setResizeFlags keeps only the last pass's result.
          setResizeFlags = this.SetHeaderResizeLimit(ref nearestSnapPosition);
        }

          // The old border, thumb and snap line come off the canvas before the rebuild adds a new
          // border.
          this.WorkPaneCanvas.Children.Remove(this.HeaderRect.Instance);
          this.WorkPaneCanvas.Children.Remove(this.headerThumb);
          this.WorkPaneCanvas.Children.Remove(this.snapLine);

        if (this.AltFlag == false)
        {
          // With entries [3, 20, 45], dragging to Y 30 finds 20 as nearest with no limit hit. 30
          // is not above 20, so the bottom follows the pointer to 30 and the snap line marks 20. A
          // limit hit, or a pointer above the entry, puts the bottom on the entry itself.
          if (setResizeFlags == true || this.ScaleEndPoint.Y < nearestSnapPosition)
          {
            this.UpdateHeaderRectBottomPosition(nearestSnapPosition);
            if (this.isMouseLeftDown == true)
            {
              this.UpdateSnapLinePosition(nearestSnapPosition);
            }
          }
          else if (this.isMouseLeftDown == true)
          {
            this.UpdateHeaderRectBottomPosition(this.ScaleEndPoint.Y);
            this.UpdateSnapLinePosition(nearestSnapPosition);
          }
          else
          {
            this.UpdateHeaderRectBottomPosition(nearestSnapPosition);
          }
        }
        else
        {
          // With Alt, snapping to entries is skipped, and only a limit hit moves the bottom away
          // from the pointer.
          if (setResizeFlags == true)
          {
            this.UpdateHeaderRectBottomPosition(nearestSnapPosition);
          }
          else
          {
            this.UpdateHeaderRectBottomPosition(this.ScaleEndPoint.Y);
          }
        }

        // The border and thumb are re-added in that order, so the thumb stays above the border.
        this.WorkPaneCanvas.Children.Add(this.HeaderRect.Instance);
        this.WorkPaneCanvas.Children.Add(this.headerThumb);
      }
      catch (LE_Exception le)
      {
        LE_Defines.LogErrorException(le);
        throw;
      }
      catch (Exception ex)
      {
        LE_Defines.LogErrorException(ex);
        throw new LE_Exception(CLASS_ID, (int)Method_ID.SnapHeaderPosition, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
      }
      finally 
      {
      }
    }

    /// <summary>
    /// Sets header resize limit.
    /// </summary>
    /// <param name="nearestSnapPosition">NearestSnap position</param>
    private bool SetHeaderResizeLimit(ref double nearestSnapPosition)
    {
      try
      {
        bool setResizeFlags = false;

        double thresholdPosition;

        // With Alt, the lower limit is a quarter of the page height, 210.5 on an 842 page. Without
        // Alt it is the last entry of the header snap list.
        if (this.AltFlag == true)
        {
          thresholdPosition = (this.ManuscriptWorkPaneVM.OriginalPageHeight * HEADER_SIZE_THRESHOLD);
        }
        else
        {
          thresholdPosition = this.headerSnapPosition[this.headerSnapPosition.Count - 1];
        }

        // A pointer Y below the lower limit, or above MIN_HF_BLOCK_HIGHLIGHT, clamps
        // nearestSnapPosition to that limit and returns true. Otherwise the reference is left as
        // it was and false is returned.
        if (this.ScaleEndPoint.Y > thresholdPosition)
        {
          nearestSnapPosition = thresholdPosition;
          setResizeFlags = true;
        }
        else if (this.ScaleEndPoint.Y < MIN_HF_BLOCK_HIGHLIGHT)
        {
          nearestSnapPosition = MIN_HF_BLOCK_HIGHLIGHT;
          setResizeFlags = true;
        }

        return setResizeFlags;
      }
      catch (LE_Exception le)
      {
        LE_Defines.LogErrorException(le);
        throw;
      }
      catch (Exception ex)
      {
        LE_Defines.LogErrorException(ex);
        throw new LE_Exception(CLASS_ID, (int)Method_ID.SetHeaderResizeLimit, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
      }
      finally 
      {
      }
    }

    /// <summary>
    /// Update snap line position
    /// </summary>
    /// <param name="nearestSnapPosition">Nearest snap position</param>
    private void UpdateSnapLinePosition(double nearestSnapPosition)
    {
      try
      {
        LE_Defines.LogLocalFunctionStart(
          (this.DeclaringTypeString + "." + System.Reflection.MethodBase.GetCurrentMethod().Name),
          nearestSnapPosition);

        // The horizontal line runs from x = 0, where X1 stays at its default, to the scaled page
        // width, at the snap position in pixels; 760 at zoom 1.5 puts it at y = 1140.
        this.snapLine.Y1 = nearestSnapPosition * this.WorkPaneManager.ScaleOle.ScaleY;
        this.snapLine.Y2 = nearestSnapPosition * this.WorkPaneManager.ScaleOle.ScaleY;
        this.snapLine.X2 = this.thumbWidth;

        // The snap methods remove the line before calling this, since the same element can be a
        // child of the canvas only once.
        this.WorkPaneCanvas.Children.Add(this.snapLine);
      }
      catch (LE_Exception le)
      {
        LE_Defines.LogErrorException(le);
        throw;
      }
      catch (Exception ex)
      {
        LE_Defines.LogErrorException(ex);
        throw new LE_Exception(
          CLASS_ID,
          (int)Method_ID.UpdateSnapLinePosition,
          ex,
          CommonViewModel.WorkPaneManager.IsOleOpen);
      }
      finally
      {
        LE_Defines.LogLocalFunctionEnd(
          (this.DeclaringTypeString + "." + System.Reflection.MethodBase.GetCurrentMethod().Name),
          null);
      }
    }
     #endregion

    /// <summary>
    /// Gets the value for PreviewMouseMove command implement. 
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
    public CDtIntegrateRelayCommand PreviewMouseMoveCommand
    {
      get
      {
        try
        {
          if (null == this._previewMouseMoveCommand)
          {
            // Created on the first get and cached, like the other commands.
            this._previewMouseMoveCommand = new CDtIntegrateRelayCommand(this.previewMouseMoveExecute, null, this.CommonStatusViewModel);
          }

          return this._previewMouseMoveCommand;
        }
        catch (LE_Exception le)
        {
          LE_Defines.LogErrorException(le);
          le.HandleException();
          // On failure the cached field, which may still be null, is returned after the error is
          // handled.
          return this._previewMouseMoveCommand;
        }
        catch (Exception ex)
        {
          LE_Defines.LogErrorException(ex);
          LE_Exception le = new LE_Exception(CLASS_ID, (int)Method_ID.property_get_CommonViewModel, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
          le.HandleException();
          return this._previewMouseMoveCommand;
        }
      }
    }

    /// <summary>
    /// Executes the command when the preview mouse move command is raised.
    /// This is for scrolling
    /// </summary>
    /// <param name="parameter">The parameter to be set for the command.</param>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    internal void previewMouseMoveExecute(object parameter)
    {
      try
      {
        // Moves are ignored in View operation, so neither the cursor nor the bands change there.
        if (this.HfStatusViewModel.HfOperation == CDtHFOperation.View)
        {
          return;
        }

        // The scale is synced first because the thumb tests and any snap rebuild use ScaleOle.
        this.WorkPaneManager.ScaleOle.ScaleX = this.commonStatusViewModel.Zoom;
        this.WorkPaneManager.ScaleOle.ScaleY = this.commonStatusViewModel.Zoom;

        // The parameter must be a CDtTriggerActionCommandArgs wrapping MouseEventArgs, or the
        // casts throw into the general catch. The command parameter is read with as, so a value
        // that is not a ScrollViewer becomes null.
        CDtTriggerActionCommandArgs eventArgs = (CDtTriggerActionCommandArgs)parameter;
        MouseEventArgs e = (MouseEventArgs)eventArgs.EventArgs;
        ScrollViewer clickedPane = eventArgs.CommandParameter as ScrollViewer;

        var mousePos = this.ManuscriptWorkPaneVM.GetFullScaleMousePositionToPage();
        this.ScaleEndPoint = mousePos;
        // scrollLocation is the pointer position relative to that pane, which AutoScrollEditPane
        // receives below.
        this.scrollLocation = e.GetPosition(clickedPane);

        Mouse.OverrideCursor = null;
        // While a thumb is held, the resize cursor stays even when the pointer leaves the thumb
        // strip.
        if (this.isHeaderThumbHit || this.isFooterThumbHit)
        {
          Mouse.OverrideCursor = Cursors.SizeNS;
        }

        if(null != this.headerThumb)
        {
          // Hovering over either thumb strip also shows the vertical resize cursor, with or
          // without a press.
          if((this.ScaleEndPoint.Y * this.WorkPaneManager.ScaleOle.ScaleY >= Canvas.GetTop(this.headerThumb))
            && (this.ScaleEndPoint.Y * this.WorkPaneManager.ScaleOle.ScaleY <= Canvas.GetTop(this.headerThumb) + this.headerThumb.Height))
          {
            Mouse.OverrideCursor = Cursors.SizeNS;
          }
        }

        if(null != this.footerThumb)
        {
          if((this.ScaleEndPoint.Y * this.WorkPaneManager.ScaleOle.ScaleY >= Canvas.GetTop(this.footerThumb))
            && (this.ScaleEndPoint.Y * this.WorkPaneManager.ScaleOle.ScaleY <= Canvas.GetTop(this.footerThumb) + this.footerThumb.Height))
          {
            Mouse.OverrideCursor = Cursors.SizeNS;
          }
        }

        // Drag work needs both the stored press flag and the live button state, so a move with the
        // button already released does not snap.
        if (this.IsMouseLeftDown == true && Mouse.LeftButton == MouseButtonState.Pressed)
        {
          if (this.isHeaderThumbHit == true || this.isFooterThumbHit == true)
          {
            // The edit pane auto-scrolls only while a thumb is held.
            this.CommonViewModel.AutoScrollEditPane(this.scrollLocation, clickedPane);
          }

          // Runs for any move with the button held, but SnapPosition does nothing unless a thumb
          // was hit on the press.
          this.SnapPosition();
        }
      }
      catch (LE_Exception le)
      {
        LE_Defines.LogErrorException(le);
        le.HandleException();
      }
      catch (Exception ex)
      {
        LE_Defines.LogErrorException(ex);
        LE_Exception le = new LE_Exception(CLASS_ID, (int)Method_ID.previewMouseMoveExecute, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
        le.HandleException();
      }
      finally
      {
      }
    }
  }
}
