/*
 * Keeps the working header/footer state for the layout editor and moves it between three places:
 * the document's merge layout settings, a detection scan, and the header/footer work pane. On
 * first access, HfInformation loads the stored settings and copies them into working fields
 * (HeaderInfo, FooterInfo, SampledPageSize, HfOperation). GetHfInfos scans the current page for
 * header and footer objects. SaveHfSettings rebuilds header and footer info from the work pane's
 * rectangles, asks for confirmation when anything differs from the stored copy, and writes it
 * back. Reading CommonStatusViewModel subscribes one handler that mirrors Zoom and
 * CurrentPageIndex, and Dispose removes that subscription and drops the cached and detected data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Threading.Tasks;

using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.CommonUI;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Common.FontManager;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Editor.Layout.UI.Command;
using System.Diagnostics.CodeAnalysis;

namespace Selnevel.elroVo.Editor.Layout.UI.ViewModel
{
	/// <summary>
	/// Built around an LE_HfSettings that supplies the work pane, ribbon tab, common view model and
	/// editor parameter; members reach those collaborators only through it.
	/// </summary>
	public class LE_HfStatusViewModel : CDtViewModelBase, IDisposable
	{
		#region enumeration ...

		/// <summary>
		/// Identifies the failing member when paired with CLASS_ID in LE_Exception and message box
		/// calls. The declaration order does not follow the numbers; the 37 values are all distinct
		/// and run from 0 to 36.
		/// </summary>
		private enum Method_ID
		{
			LE_HfStatusViewModel														= 1,

			get_CommonStatusViewModel													= 0,
			SetPropertyChangedEventHandler												= 2,
			get_HfWorkPaneViewModel														= 3,
			get_CommonViewModel															= 4,

			set_Zoom																	= 5,
			get_Zoom																	= 6,
			get_CurrentPageIndex														= 7,
			set_CurrentPageIndex														= 8,

			get_HfRectFillBrushDelete													= 9,
			set_HfRectFillBrushDelete													= 10,
			get_HfRectStrokeBrushDelete													= 11,
			set_HfRectStrokeBrushDelete													= 12,

			get_HfRectFillBrushFix														= 13,
			set_HfRectFillBrushFix														= 14,
			get_HfRectStrokeBrushFix													= 15,
			set_HfRectStrokeBrushFix													= 16,

			get_HfRectSnapBrush															= 17,
			set_HfRectSnapBrush															= 18,
			get_HfRectSelectedBorderBrush												= 19,
			set_HfRectSelectedBorderBrush												= 20,
			get_PDFModel																= 21,

			UnsetPropertyChangedEventHandler											= 22,

			Dispose																		= 23,
			commonStatusViewModelPropertyChangedEventHandler							= 24,

			GetHfInfos																	= 25,

			SaveHfSettings																= 26,
			
			ResetHFValues																= 27,

			ConfirmSaveOperation														= 28,
			SaveHeaderInfo																= 29,
			SaveFooterInfo																= 30,

			get_WorkPaneManager															= 31,
			DeselectAllObjects															= 32,

			get_HfOperation																= 33,
			set_HfOperation																= 34,
			HasDefinedHeaderFooter														= 35,
			get_HfInformation															= 36,
		};

		#endregion

		#region constants ...

		/// <summary>
		/// WPF measures in device-independent units at 96 per inch, and a point is 1/72 inch.
		/// Multiplying a length in points by 96/72 (about 1.333) converts it to units, so 72 pt
		/// becomes 96.
		/// </summary>
		public const double		STD_RESOLUTION			= 96.0;
		public const double		POINTS_IN_INCH			= 72.0;
		private const bool		ISFW					= true;

		/// <summary>
		/// Height of a collapsed header or footer band. A header whose bottom edge is at Y = 3.0,
		/// or a footer whose top edge is at OriginalPageHeight - 3.0, is saved as null.
		/// </summary>
		internal const double	MIN_HF_BLOCK_HIGHLIGHT	= 3.0;

		/// <summary>
		/// Class identifier passed to every LE_Exception and to the message box raised when nothing
		/// is detected.
		/// </summary>
		private const int		CLASS_ID				= 18;

		#endregion

		#region variables ...

		/// <summary>
		/// Resolved once per instance by reflection; it prefixes the member names written by
		/// LogFunctionStart and LogFunctionEnd.
		/// </summary>
		private readonly string			DeclaringTypeString		= MethodBase.GetCurrentMethod().DeclaringType.Name;

		/// <summary>
		/// Assigned only in the constructor.
		/// </summary>
		private LE_HfSettings			hfSettings;

		/// <summary>
		/// Non-null exactly while this instance is subscribed. SetPropertyChangedEventHandler sets
		/// it and UnsetPropertyChangedEventHandler clears it.
		/// </summary>
		private	CDtCommonStatusViewModel								m_commonStatusViewModel;

		private bool													_disposed;

		/// <summary>
		/// Shared group object areas taken from the stored settings and passed back unchanged into
		/// the settings built on save.
		/// </summary>
		private IList<Rect>												m_sharedHFObjects;

		/// <summary>
		/// Cached stored settings. It stays null until HfInformation first loads it, and becomes
		/// null again after ClearInstances, so the next access reloads it and resets the working
		/// fields.
		/// </summary>
		private CDtHFSettings											hfInformation;

		/// <summary>
		/// Working operation. It may differ from hfInformation.HFOperation, and that difference is
		/// one of the changes ConfirmSaveOperation detects.
		/// </summary>
		private CDtHFOperation											hfOperation;

		private CDtHFInfo												headerInfo;

		private CDtHFInfo												footerInfo;

		/// <summary>
		/// Page size recorded with the settings; on save it is replaced by the manuscript pane's
		/// original page size.
		/// </summary>
		private Size													sampledPageSize;

		/// <summary>
		/// Objects from the last GetHfInfos scan, each paired with its type and bounds. Both arrays
		/// are null before the first scan and after Dispose.
		/// </summary>
		private	Tuple<CDtHFObjectType, Rect>[]							headerObjects;
		private Tuple<CDtHFObjectType, Rect>[]							footerObjects;

		/// <summary>
		/// Return value of the last ScanHfInfos call, exposed read-only through DetectionResult.
		/// </summary>
		private bool													detectionResult;

		#region common status dependency properties ...

		/// <summary>
		/// Mirrors of the common status Zoom and the document CurrentPageIndex, written only by the
		/// property-changed handler.
		/// </summary>
		private double													_zoom;
		private int														_currentPageIndex;

		#endregion

		#region hf draw rectangle properties ...

		/// <summary>
		/// Rectangle drawing brushes. Each getter returns a clone, so callers never modify the
		/// stored instance.
		/// </summary>
		private Brush													hfRectFillBrushDelete;
		private Brush													hfRectStrokeBrushDelete;
		private Brush													hfRectFillBrushFix;
		private Brush													hfRectStrokeBrushFix;
		private Brush													hfRectSnapBrush;
		private Brush													hfRectSelectedBorderBrush;

		#endregion

		#endregion

		#region properties ...

		[SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
		public CDtHFSettings HfInformation
		{
			get
			{
				try
				{
					if (hfInformation == null)
					{
						// The cast requires the document view model to be a
						// CDtOutputDocumentViewModel; any other type throws and is wrapped in
						// LE_Exception below. Reading CommonStatusViewModel here also subscribes
						// the change handler if that has not happened yet.
						hfInformation = ((CDtOutputDocumentViewModel)CommonStatusViewModel.DocumentViewModel).DocumentModel.GetMergeLayoutSettings().GetHFSettings();
						if (hfInformation == null)
						{
							// When nothing is stored, a default instance is cached, so the working
							// fields still receive values and later calls skip the load.
							hfInformation = new CDtHFSettings();
						}

						// These working copies are what SaveHfSettings overwrites and what
						// ConfirmSaveOperation compares against the stored object.
						HeaderInfo = hfInformation.HeaderInfo;
						FooterInfo = hfInformation.FooterInfo;
						SampledPageSize = hfInformation.SampledPageSize;

						// Assigned through the setter so the ribbon combobox also shows the loaded
						// operation.
						HfOperation = hfInformation.HFOperation;

						m_sharedHFObjects = hfInformation.SharedHFGroupObjectsInfo;

						// Only the working operation is defaulted to Delete. The stored
						// HFOperation keeps NoHF, so ConfirmSaveOperation sees a change against it
						// unless the user sets the operation back to NoHF.
						if (this.HfOperation == CDtHFOperation.NoHF)
						{
							this.HfOperation = CDtHFOperation.DeleteHF;
						}
					}

					return hfInformation;
				}
				catch (Exception e)
				{
					LE_Defines.LogErrorException(e);
					throw new LE_Exception(CLASS_ID, (int)Method_ID.get_HfInformation
						, e, CommonViewModel.WorkPaneManager.IsOleOpen);
				}
			}
		}

		#region set/get objects for view model ...

		internal LE_HfWorkPaneViewModel HfWorkPaneViewModel
		{
			get
			{
				try
				{
					return hfSettings.HfWorkPaneViewModel;
				}
				catch (Exception e)
				{
					LE_Defines.LogErrorException(e);
					throw new LE_Exception(CLASS_ID, (int)Method_ID.get_HfWorkPaneViewModel
						, e, CommonViewModel.WorkPaneManager.IsOleOpen);
				}
			}
		}

		internal LE_CommonViewModel CommonViewModel
		{
			get
			{
				try
				{
					return hfSettings.CommonViewModel;
				}
				catch (Exception e)
				{
					LE_Defines.LogErrorException(e);
					// Passes false for the OLE flag instead of reading
					// CommonViewModel.WorkPaneManager.IsOleOpen, because that would re-enter this
					// same getter.
					throw new LE_Exception(CLASS_ID, (int)Method_ID.get_CommonViewModel
						, e, false);
				}
			}
		}

		#endregion

		public AdornerLayer Layer { get; set; }

		[SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
		public CDtHFOperation HfOperation
		{
			get
			{
				try
				{
					return hfOperation;
				}
				catch (Exception e)
				{
					LE_Defines.LogErrorException(e);
					throw new LE_Exception(CLASS_ID, (int)Method_ID.get_HfOperation, e, true);
				}
			}

			set
			{
				try
				{	
					hfOperation = value;

					// The enum value is used as the combobox item index, so the combobox items
					// must stay in CDtHFOperation order. When no panel is current, the ribbon is
					// left unchanged.
					if(hfSettings.HfRibbonTabViewModel.CurrentHfOperationStackPanel != null)
						hfSettings.HfRibbonTabViewModel.CurrentHfOperationStackPanel = hfSettings.HfRibbonTabViewModel.HfOperationsCombobox.Items[(int)hfOperation] as StackPanel;
			
				}
				catch (Exception e)
				{
					LE_Defines.LogErrorException(e);
					throw new LE_Exception(CLASS_ID, (int)Method_ID.set_HfOperation, e, true);
				}
			}
		}

		/// <summary>
		/// Working header info. It is loaded from the stored settings, replaced by SaveHfSettings,
		/// and compared with the stored copy before anything is written.
		/// </summary>
		public CDtHFInfo HeaderInfo
		{
			get { return (this.headerInfo); }
			set { this.headerInfo = value; }
		}

		public CDtHFInfo FooterInfo
		{
			get { return (this.footerInfo); }
			set { this.footerInfo = value; }
		}

		public Size SampledPageSize
		{
			get { return (this.sampledPageSize); }
			set { this.sampledPageSize = value; }
		}

		public Tuple<CDtHFObjectType, Rect>[] GetHeaderObjects()
		{
			// Returns the array itself rather than a copy, so SaveHeaderInfo's Length check relies
			// on GetHfInfos having filled it first.
			return (this.headerObjects);
		}

		public Tuple<CDtHFObjectType, Rect>[] GetFooterObjects()
		{
			return (this.footerObjects);
		}

		public bool DetectionResult
		{
			// False until GetHfInfos has run.
			get { return (this.detectionResult); }
		}

		#region common status properties ...

		internal CDtCommonStatusViewModel CommonStatusViewModel
		{
			get
			{
				try
				{
					LE_Defines.LogFunctionStart(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);

					// The first access subscribes the change handler and fills
					// m_commonStatusViewModel; later accesses return the cached reference.
					if (m_commonStatusViewModel == null)
					{
						SetPropertyChangedEventHandler();
					}

					return m_commonStatusViewModel;
				}
				catch (LE_Exception le)
				{
					// SetPropertyChangedEventHandler handles its own errors, so the returned field
					// can still be null. An LE_Exception caught here is shown to the user and null
					// is returned instead of rethrowing.
					LE_Defines.LogErrorException(le);
					le.HandleException();
					return null;
				}
				catch (Exception e)
				{
					LE_Defines.LogErrorException(e);
					throw new LE_Exception(CLASS_ID, (int)Method_ID.get_CommonStatusViewModel
						, e, CommonViewModel.WorkPaneManager.IsOleOpen);
				}
				finally
				{
					LE_Defines.LogFunctionEnd(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);
				}
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
		public double Zoom
		{
			get
			{
				try
				{
					return _zoom;
				}
				catch (Exception e)
				{
					LE_Defines.LogErrorException(e);
					throw new LE_Exception(CLASS_ID, (int)Method_ID.get_Zoom, e, CommonViewModel.WorkPaneManager.IsOleOpen);
				}
			}
			private set
			{
				try
				{
					// PropertyChanged is raised only when the value actually changes, so a
					// repeated notification with the same zoom reaches no bindings. The setter is
					// private; only the change handler writes it.
					if (_zoom != value)
					{
						_zoom = value;
						NotifyPropertyChanged("Zoom");
					}
				}
				catch (Exception e)
				{
					LE_Defines.LogErrorException(e);
					throw new LE_Exception(CLASS_ID, (int)Method_ID.set_Zoom, e, CommonViewModel.WorkPaneManager.IsOleOpen);
				}
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
		public int CurrentPageIndex
		{
			get
			{
				try
				{
					return _currentPageIndex;
				}
				catch (Exception e)
				{
					LE_Defines.LogErrorException(e);
					throw new LE_Exception(CLASS_ID, (int)Method_ID.get_CurrentPageIndex
						, e, CommonViewModel.WorkPaneManager.IsOleOpen);
				}
			}
			private set
			{
				try
				{
					// Same change-only notification rule as Zoom.
					if (_currentPageIndex != value)
					{
						_currentPageIndex = value;
						NotifyPropertyChanged("CurrentPageIndex");
					}
				}
				catch (Exception e)
				{
					LE_Defines.LogErrorException(e);
					throw new LE_Exception(CLASS_ID, (int)Method_ID.set_CurrentPageIndex
						, e, CommonViewModel.WorkPaneManager.IsOleOpen);
				}
			}
		}

		#endregion

		#region hf draw rectangle properties ...

		[SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
		public Brush HfRectFillBrushDelete
		{
			get
			{
				try
				{
					// Clone returns a new modifiable copy on every read. If the brush was never
					// set, Clone runs on null and the error comes out as LE_Exception.
					return hfRectFillBrushDelete.Clone();
				}
				catch (Exception e)
				{
					LE_Defines.LogErrorException(e);
					throw new LE_Exception(CLASS_ID, (int)Method_ID.get_HfRectFillBrushDelete
						, e, CommonViewModel.WorkPaneManager.IsOleOpen);
				}
			}

			set
			{
				try
				{
					// Stores the given instance as is; it is cloned only when read.
					hfRectFillBrushDelete = value;
				}
				catch (Exception e)
				{
					LE_Defines.LogErrorException(e);
					throw new LE_Exception(CLASS_ID, (int)Method_ID.set_HfRectFillBrushDelete
						, e, CommonViewModel.WorkPaneManager.IsOleOpen);
				}
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
		public Brush HfRectStrokeBrushDelete
		{
			get
			{
				try
				{
					return hfRectStrokeBrushDelete.Clone();
				}
				catch (Exception e)
				{
					LE_Defines.LogErrorException(e);
					throw new LE_Exception(CLASS_ID, (int)Method_ID.get_HfRectStrokeBrushDelete
						, e, CommonViewModel.WorkPaneManager.IsOleOpen);
				}
			}

			set
			{
				try
				{
					hfRectStrokeBrushDelete = value;
				}
				catch (Exception e)
				{
					LE_Defines.LogErrorException(e);
					throw new LE_Exception(CLASS_ID, (int)Method_ID.set_HfRectStrokeBrushDelete
						, e, CommonViewModel.WorkPaneManager.IsOleOpen);
				}
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
		public Brush HfRectFillBrushFix
		{
			get
			{
				try
				{
					return hfRectFillBrushFix.Clone();
				}
				catch (Exception e)
				{
					LE_Defines.LogErrorException(e);
					throw new LE_Exception(CLASS_ID, (int)Method_ID.get_HfRectFillBrushFix
						, e, CommonViewModel.WorkPaneManager.IsOleOpen);
				}
			}

			set
			{
				try
				{
					hfRectFillBrushFix = value;
				}
				catch (Exception e)
				{
					LE_Defines.LogErrorException(e);
					throw new LE_Exception(CLASS_ID, (int)Method_ID.set_HfRectFillBrushFix
						, e, CommonViewModel.WorkPaneManager.IsOleOpen);
				}
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
		public Brush HfRectStrokeBrushFix
		{
			get
			{
				try
				{
					return hfRectStrokeBrushFix.Clone();
				}
				catch (Exception e)
				{
					LE_Defines.LogErrorException(e);
					throw new LE_Exception(CLASS_ID, (int)Method_ID.get_HfRectStrokeBrushFix
						, e, CommonViewModel.WorkPaneManager.IsOleOpen);
				}
			}

			set
			{
				try
				{
					hfRectStrokeBrushFix = value;
				}
				catch (Exception e)
				{
					LE_Defines.LogErrorException(e);
					throw new LE_Exception(CLASS_ID, (int)Method_ID.set_HfRectStrokeBrushFix
						, e, CommonViewModel.WorkPaneManager.IsOleOpen);
				}
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
		public Brush HfRectSnapBrush
		{
			get
			{
				try
				{
					return hfRectSnapBrush.Clone();
				}
				catch (Exception e)
				{
					LE_Defines.LogErrorException(e);
					throw new LE_Exception(CLASS_ID, (int)Method_ID.get_HfRectSnapBrush
						, e, CommonViewModel.WorkPaneManager.IsOleOpen);
				}
			}

			set
			{
				try
				{
					hfRectSnapBrush = value;
				}
				catch (Exception e)
				{
					LE_Defines.LogErrorException(e);
					throw new LE_Exception(CLASS_ID, (int)Method_ID.set_HfRectSnapBrush
						, e, CommonViewModel.WorkPaneManager.IsOleOpen);
				}
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
		public Brush HfRectSelectedBorderBrush
		{
			get
			{
				try
				{
					return hfRectSelectedBorderBrush.Clone();
				}
				catch (Exception e)
				{
					LE_Defines.LogErrorException(e);
					throw new LE_Exception(CLASS_ID, (int)Method_ID.get_HfRectSelectedBorderBrush
						, e, CommonViewModel.WorkPaneManager.IsOleOpen);
				}
			}

			set
			{
				try
				{
					hfRectSelectedBorderBrush = value;
				}
				catch (Exception e)
				{
					LE_Defines.LogErrorException(e);
					throw new LE_Exception(CLASS_ID, (int)Method_ID.set_HfRectSelectedBorderBrush
						, e, CommonViewModel.WorkPaneManager.IsOleOpen);
				}
			}
		}

		#endregion

		#endregion

		#region internal methods defined ...

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		internal LE_HfStatusViewModel(LE_HfSettings hfSettings)
		{
			try
			{
				// Only stores the settings. The subscription and the stored settings are set up
				// lazily by CommonStatusViewModel and HfInformation.
				this.hfSettings = hfSettings;
			}
			catch (Exception e)
			{
				LE_Defines.LogErrorException(e);
				LE_Exception le = new LE_Exception(CLASS_ID, (int)Method_ID.LE_HfStatusViewModel
					, e, true);
				le.HandleException();
			}
			finally
			{
			}
		}

		public void Dispose()
		{
			// Dispose(true) does all the cleanup; a second call does nothing because _disposed is
			// already set.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public void SetPropertyChangedEventHandler()
		{
			try
			{
				LE_Defines.LogFunctionStart(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);

				// The null check keeps the handler from being attached twice when this method is
				// called directly and again through CommonStatusViewModel.
				if (m_commonStatusViewModel == null)
				{

					// Common Status
					m_commonStatusViewModel = hfSettings.EditorParameter.CommonStatusViewModel;
					// One handler serves both the common status view model and its document view
					// model; it tells them apart by sender type.
					m_commonStatusViewModel.PropertyChanged += commonStatusViewModelPropertyChangedEventHandler;
					m_commonStatusViewModel.DocumentViewModel.PropertyChanged += commonStatusViewModelPropertyChangedEventHandler;

				}
			}
			catch (LE_Exception le)
			{
				LE_Defines.LogErrorException(le);
				le.HandleException();
			}
			catch (Exception e)
			{
				LE_Exception le = new LE_Exception(CLASS_ID, (int)Method_ID.SetPropertyChangedEventHandler
					, e, true);
				le.HandleException();
			}

			finally
			{
				LE_Defines.LogFunctionEnd(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public void UnsetPropertyChangedEventHandler()
		{
			try
			{
				// Common Status
				if (m_commonStatusViewModel != null)
				{
					// Detaches from whichever DocumentViewModel is reachable now. Nulling the
					// field lets a later CommonStatusViewModel access subscribe again.
					m_commonStatusViewModel.PropertyChanged -= commonStatusViewModelPropertyChangedEventHandler;
					m_commonStatusViewModel.DocumentViewModel.PropertyChanged -= commonStatusViewModelPropertyChangedEventHandler;
					m_commonStatusViewModel = null;
				}
			}
			catch (LE_Exception le)
			{
				LE_Defines.LogErrorException(le);
				le.HandleException();
			}
			catch (Exception e)
			{
				LE_Exception le = new LE_Exception(CLASS_ID, (int)Method_ID.UnsetPropertyChangedEventHandler
					, e, true);
				le.HandleException();
			}
			finally
			{
			}
		}

		#endregion

		#region protected methods ...

		protected virtual void Dispose(bool disposing)
		{
			// Cleanup runs only when disposing is true; with false, nothing is released.
			if (disposing)
			{
				if (!this._disposed)
				{
					// Unsubscribes before clearing data, so no property change reaches this
					// instance while its fields are being cleared.
					this.ClearInstances();

                    if (headerObjects != null) {
                        headerObjects = null;
                    }

                    if (footerObjects != null) {
                        footerObjects = null;
                    }

                    if (HeaderInfo != null) {
                        HeaderInfo = null;
                    }

                    if (FooterInfo != null) {
                        this.FooterInfo = null;
                    }
					
                    _disposed = true;
				}
			}
		}
		#endregion

		//To Clear all the Instances
		internal void ClearInstances()
		{
			try
			{
				// Besides unsubscribing, this drops the cached stored settings, so the next
				// HfInformation access reads them from the document again.
				this.UnsetPropertyChangedEventHandler();

				if (this.hfInformation != null)
				{
					this.hfInformation = null;
				}

			}
			finally
			{
			}
		}


		#region event driven methods ...

		[SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private void commonStatusViewModelPropertyChangedEventHandler(object i_sender, PropertyChangedEventArgs i_args)
		{
			try
			{
				// Zoom and image-size changes come from the common status view model; page changes
				// come from its document view model.
				if (i_sender is CDtCommonStatusViewModel)
				{
					CDtCommonStatusViewModel commonStatusViewModel = i_sender as CDtCommonStatusViewModel;

					switch (i_args.PropertyName)
					{
						case "Zoom":
							Zoom = commonStatusViewModel.Zoom;
							break;

						case "ImageSizeChanged":

							// to reinitialize HF Rectangles position on zoom
							HfWorkPaneViewModel.ReinitializeHfRect();

							break;
					}
				}

				else if (i_sender is CDtDocumentViewModel)
				{
					CDtDocumentViewModel commonStatusViewModel = i_sender as CDtDocumentViewModel;

					switch (i_args.PropertyName)
					{
						case "CurrentPageIndex":
							CurrentPageIndex = commonStatusViewModel.CurrentPageIndex;
							break;
					}

				}
			}
			catch (Exception e)
			{
				// Errors are handled here through HandleException and are not rethrown to the
				// object that raised the event.
				LE_Defines.LogErrorException(e);
				LE_Exception le = new LE_Exception(CLASS_ID, (int)Method_ID.commonStatusViewModelPropertyChangedEventHandler
					, e, CommonViewModel.WorkPaneManager.IsOleOpen);
				le.HandleException();
			}

			finally
			{
			}
		}

		internal bool GetHfInfos()
		{
			try
			{
				bool result = true;
				// The scan command works on the common view model's PDF model.
				LE_GetHfInfosCommand _command = new LE_GetHfInfosCommand(this.CommonViewModel.PDFModel);

				// Scans the page the document view model shows right now, not the mirrored
				// CurrentPageIndex. Passing HfInformation also forces the stored settings to load
				// before the scan.
				detectionResult = _command.ScanHfInfos(this.CommonStatusViewModel.DocumentViewModel.CurrentPageIndex
										, this.HfInformation
										, ((CDtOutputDocumentViewModel)this.CommonStatusViewModel.DocumentViewModel).DocumentModel.TaskScheduler);
				// Replaces the previous detection arrays, which SaveHeaderInfo and SaveFooterInfo
				// read later.
				headerObjects = _command.HeaderObjects();
				footerObjects = _command.FooterObjects();

				// With no detected objects, a message is shown and false is returned without
				// asking. Otherwise, if stored settings already define a header or footer, the
				// user is asked, and a No answer returns false. Example: 2 header objects and
				// stored DeleteHF with header info present triggers the question; on No the result
				// is false, but the arrays have already been replaced.
				if(headerObjects.Length == 0 && footerObjects.Length == 0)
				{
                    LE_MessageBox.ShowMessage("GL_DON_0100_0135", CLASS_ID, (int)Method_ID.GetHfInfos);
					result = false;
				}
				else if(HasDefinedHeaderFooter())
				{
					if (LE_MessageBox.ShowMessage( "GL_DON_0100_0134", new String[] {}) 
						== DtMessageResult.No)
					{
						result = false;
					}
				}

				return result;
			}
			catch (LE_Exception le)
			{
				LE_Defines.LogErrorException(le);
				throw;
			}
			catch (Exception e)
			{
				LE_Defines.LogErrorException(e);
				throw new LE_Exception(CLASS_ID, (int)Method_ID.GetHfInfos
					, e, CommonViewModel.WorkPaneManager.IsOleOpen);
			}
			finally
			{
			}
		}

		private bool HasDefinedHeaderFooter()
		{
			try
			{
				// Reads the stored settings, not the working HeaderInfo, FooterInfo or
				// HfOperation.
				bool noHfInfo = HfInformation.HeaderInfo == null && HfInformation.FooterInfo == null;
				bool noHfOperation = HfInformation.HFOperation == CDtHFOperation.NoHF;

				// This is true only when at least one of header or footer info exists and the
				// stored operation is not NoHF.
				return !(noHfInfo | noHfOperation);
			}
			catch (Exception e)
			{
				LE_Defines.LogErrorException(e);
				throw new LE_Exception(CLASS_ID, (int)Method_ID.HasDefinedHeaderFooter
					, e, true);
			}
			finally
			{
			}
		}

		internal void SaveHfSettings()
		{
			try
			{
				// Wait cursor for the whole save; the finally block restores it even when an
				// exception escapes.
				Mouse.OverrideCursor = Cursors.Wait;

				DeselectAllObjects();

				CDtHFSettings hfInfo = null;

				// With operation NoHF, hfInfo stays null. A confirmed save then writes null as the
				// stored header/footer settings.
				if (HfOperation != CDtHFOperation.NoHF)
				{
					// Both are rebuilt from the work pane and stored in the working fields before
					// ConfirmSaveOperation compares them; either may come back null.
					HeaderInfo = SaveHeaderInfo();/// get basket index inside
					FooterInfo = SaveFooterInfo();/// get basket index inside

					// If neither region holds any object area, the operation falls back to NoHF.
					// The setter also moves the ribbon combobox to that entry.
					if ((HeaderInfo != null && HeaderInfo.TotalObjArea > 0.0) || (FooterInfo != null && FooterInfo.TotalObjArea > 0.0))
					{
						// SampledPageSize changes only when something will be saved, so a fallback
						// to NoHF keeps the loaded size.
						SampledPageSize = new Size(CommonStatusViewModel.ManuscriptWorkPaneViewModel.OriginalPageWidth, CommonStatusViewModel.ManuscriptWorkPaneViewModel.OriginalPageHeight);
						hfInfo = new CDtHFSettings(SampledPageSize, HeaderInfo, FooterInfo, HfOperation, m_sharedHFObjects);
					}
					else
					{
						HfOperation = CDtHFOperation.NoHF;
					}
				}
				
				// A declined dialog, or no difference from the stored settings, leaves the
				// document untouched. The cached hfInformation is not replaced here, so later
				// comparisons still use the values loaded first.
				if (ConfirmSaveOperation() == true)
				{
					((CDtOutputDocumentViewModel)CommonStatusViewModel.DocumentViewModel).DocumentModel.GetMergeLayoutSettings().SetHFSettings(hfInfo);
				}
			}
			catch (LE_Exception le)
			{
				LE_Defines.LogErrorException(le);
				throw;
			}
			catch (Exception e)
			{
				LE_Defines.LogErrorException(e);
				throw new LE_Exception(CLASS_ID, (int)Method_ID.SaveHfSettings
					, e, CommonViewModel.WorkPaneManager.IsOleOpen);
			}
			finally
			{
				Mouse.OverrideCursor = null;
			}
		}

		/// <summary>
		/// Returns true only when the user answers Yes. It asks only if the working operation, page
		/// size, header info or footer info differs from the stored settings; with no difference it
		/// returns false without a dialog. Example: stored NoHF with the working operation
		/// defaulted to DeleteHF always counts as a change.
		/// </summary>
		private bool ConfirmSaveOperation()
		{
			try
			{
				//when operation or info is changed
				if (   HfOperation != HfInformation.HFOperation
					|| SampledPageSize != HfInformation.SampledPageSize
					|| !CDtHFInfo.Equals(HeaderInfo, HfInformation.HeaderInfo)
					|| !CDtHFInfo.Equals(FooterInfo, HfInformation.FooterInfo))
				{
					// The operation text is picked from hfSettings.HFOperationString by enum
					// value, so that array has to follow CDtHFOperation order.
					if (LE_MessageBox.ShowMessage("GL_DON_0100_0145", new String[] { hfSettings.HFOperationString[(int)HfOperation] }) == DtMessageResult.Yes)
					{
						return true;
					}
					else
					{
						return false;
					}
				}

				return false;
			}
			catch (LE_Exception le)
			{
				LE_Defines.LogErrorException(le);
				throw;
			}
			catch (Exception e)
			{
				LE_Defines.LogErrorException(e);
				throw new LE_Exception(CLASS_ID, (int)Method_ID.ConfirmSaveOperation
					, e, CommonViewModel.WorkPaneManager.IsOleOpen);
			}
			finally
			{
			}
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", MessageId = "headerInfo")]
		private CDtHFInfo SaveHeaderInfo()
		{
			CDtHFInfo headerInfo = null;
			
			try
			{
				int		bodyCount		= 0;
				int		watermarkCount	= 0;
				int		logoCount		= 0;

				if (HfWorkPaneViewModel.HeaderRectBounds == null || GetHeaderObjects().Length == 0)
				{
					/// no header rect or header objects
					return headerInfo;
				}

				// An exact comparison with 3.0: a band still at its minimal height, with its
				// bottom edge at Y = 3.0, counts as no header.
				if(HfWorkPaneViewModel.HeaderRectBounds.BottomRight.Y == (LE_HfStatusViewModel.MIN_HF_BLOCK_HIGHLIGHT))
				{
					return headerInfo;
				}

				// Runs with the band's bottom edge before HeaderObjectsIndex is read, so the check
				// and loop below use the index as it stands after this call.
				HfWorkPaneViewModel.SetHeaderObjectInBound(HfWorkPaneViewModel.HeaderRectBounds.BottomLeft.Y);/// add new basketIndex to save header info

				Rect headerRect = new Rect();

				double headerObjArea = 0.0;

				if (HfWorkPaneViewModel.HeaderObjectsIndex != -1)
				{
					headerRect = new Rect(
						HfWorkPaneViewModel.HeaderRectBounds.TopLeft.X,
						HfWorkPaneViewModel.HeaderRectBounds.TopLeft.Y,
						HfWorkPaneViewModel.HeaderRectBounds.Width,
						HfWorkPaneViewModel.HeaderRectBounds.Height
					);

					// Objects 0 through HeaderObjectsIndex inclusive are counted as inside the
					// header, taken from the work pane's list. Example: index 2 with a Text
					// 100x10, an Image 20x20 and a Logo 30x10 gives counts 1, 1, 1 and area 1000 +
					// 400 + 300 = 1700. Other object types add area but no count.
					for (int i = 0; i <= HfWorkPaneViewModel.HeaderObjectsIndex; i++)
					{
						headerObjArea += HfWorkPaneViewModel.GetHeaderObjects()[i].Item2.Height * HfWorkPaneViewModel.GetHeaderObjects()[i].Item2.Width;
						if (HfWorkPaneViewModel.GetHeaderObjects()[i].Item1 == CDtHFObjectType.Text)
						{
							bodyCount++;
						}
						else if (HfWorkPaneViewModel.GetHeaderObjects()[i].Item1 == CDtHFObjectType.Image)
						{
							watermarkCount++;
						}
						else if (HfWorkPaneViewModel.GetHeaderObjects()[i].Item1 == CDtHFObjectType.Logo)
						{
							logoCount++;
						}
					}

					// The bounds come from the band as it stands now, copied field by field into a
					// new Rect.
					headerInfo = new CDtHFInfo(bodyCount, watermarkCount, logoCount, headerRect, headerObjArea);


				}

				return headerInfo;
			}
			catch (LE_Exception le)
			{
				LE_Defines.LogErrorException(le);
				throw;
			}
			catch (Exception e)
			{
				LE_Defines.LogErrorException(e);
				throw new LE_Exception(CLASS_ID, (int)Method_ID.SaveHeaderInfo
					, e, CommonViewModel.WorkPaneManager.IsOleOpen);
			}
			finally
			{
			}
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", MessageId = "footerInfo")]
		private CDtHFInfo SaveFooterInfo()
		{
			CDtHFInfo footerInfo = null;

			try
			{
				int		bodyCount		= 0;
				int		watermarkCount	= 0;
				int		logoCount		= 0;

				if (HfWorkPaneViewModel.FooterRectBounds == null || GetFooterObjects().Length == 0)
				{
					/// no footer rect or footer objects
					return footerInfo;
				}

				// Footer band collapsed to its minimal height at the page bottom. Example: a page
				// height of 842 gives a top edge of 839, and then nothing is saved.
				if(HfWorkPaneViewModel.FooterRectBounds.TopLeft.Y == (CommonStatusViewModel.ManuscriptWorkPaneViewModel.OriginalPageHeight - LE_HfStatusViewModel.MIN_HF_BLOCK_HIGHLIGHT))
				{
					return footerInfo;
				}

				// Runs with the band's top edge before FooterObjectsIndex is read, mirroring the
				// header side.
				HfWorkPaneViewModel.SetFooterObjectInBound(HfWorkPaneViewModel.FooterRectBounds.TopLeft.Y);/// add new basketIndex to save footer info

				Rect footerRect = new Rect();

				double footerObjArea = 0.0;

				if (HfWorkPaneViewModel.FooterObjectsIndex != -1)
				{
					footerRect = new Rect(
						HfWorkPaneViewModel.FooterRectBounds.TopLeft.X,
						HfWorkPaneViewModel.FooterRectBounds.TopLeft.Y,
						HfWorkPaneViewModel.FooterRectBounds.Width,
						HfWorkPaneViewModel.FooterRectBounds.Height
					);

					// Counts from FooterObjectsIndex to the end of the list, the mirror of the
					// header loop. Example: 5 footer objects with index 3 take objects 3 and 4.
					for (int i = HfWorkPaneViewModel.FooterObjectsIndex; i < HfWorkPaneViewModel.GetFooterObjects().Length; i++)
					{
						footerObjArea += HfWorkPaneViewModel.GetFooterObjects()[i].Item2.Height * HfWorkPaneViewModel.GetFooterObjects()[i].Item2.Width;
						if (HfWorkPaneViewModel.GetFooterObjects()[i].Item1 == CDtHFObjectType.Text)
						{
							bodyCount++;
						}
						else if (HfWorkPaneViewModel.GetFooterObjects()[i].Item1 == CDtHFObjectType.Image)
						{
							watermarkCount++;
						}
						else if (HfWorkPaneViewModel.GetFooterObjects()[i].Item1 == CDtHFObjectType.Logo)
						{
							logoCount++;
						}
					}

					footerInfo = new CDtHFInfo(bodyCount, watermarkCount, logoCount, footerRect, footerObjArea);
				}

				return footerInfo;
			}
			catch (LE_Exception le)
			{
				LE_Defines.LogErrorException(le);
				throw;
			}
			catch (Exception e)
			{
				LE_Defines.LogErrorException(e);
				throw new LE_Exception(CLASS_ID, (int)Method_ID.SaveFooterInfo
					, e, CommonViewModel.WorkPaneManager.IsOleOpen);
			}
			finally
			{
			}
		}

		#endregion

		[SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
		public LE_WorkpaneManager WorkPaneManager
		{
			get
			{
				try
				{
					// Forwards to the common view model; the catch reads the same path again for
					// its OLE flag.
					return CommonViewModel.WorkPaneManager;
				}
				catch (Exception e)
				{
					LE_Defines.LogErrorException(e);
					throw new LE_Exception(CLASS_ID, (int)Method_ID.get_WorkPaneManager
						, e, CommonViewModel.WorkPaneManager.IsOleOpen);
				}
			}
		}

		public void DeselectAllObjects()
		{
			try
			{
				LE_Defines.LogFunctionStart(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);

				// The work is done by the common view model's PrepareGeometryGroup, with start and
				// end logged around it; SaveHfSettings calls this before collecting header and
				// footer info.
				CommonViewModel.PrepareGeometryGroup();
			}
			catch (LE_Exception le)
			{
				LE_Defines.LogErrorException(le);
				throw;
			}
			catch (Exception e)
			{
				LE_Defines.LogErrorException(e);
				throw new LE_Exception(CLASS_ID, (int)Method_ID.DeselectAllObjects
					, e, CommonViewModel.WorkPaneManager.IsOleOpen);
			}
			finally
			{
				LE_Defines.LogFunctionEnd(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);
			}
		}

	}
}
