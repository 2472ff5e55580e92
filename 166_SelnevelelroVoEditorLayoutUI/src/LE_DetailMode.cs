/*
 * Implements the "Detail" editing mode of the layout editor and plugs it into the editor host,
 * which receives factory callbacks for the work pane, ribbon tab, navigation pane and status bar.
 * Those callbacks build each view and its view model lazily and cache them in fields, so the first
 * host request creates them and later requests reuse them. Mode entry runs ModeChangedInitialize,
 * which corrects the page index and then runs the private modeChangedInitialize through its Action
 * field; mode exit runs ModeChangedFinalize and then modeChangedFinalize in the same way. The
 * shared LE_CommonViewModel carries settings, the IsOleOpen flag and page state between this mode
 * and the rest of the editor. Most members log failures, wrap them in LE_Exception with CLASS_ID
 * and a Method_ID code, and either rethrow or fall back to a default result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;

using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Editor.Layout.UI.Command;
using Selnevel.elroVo.Editor.Layout.UI.View;
using Selnevel.elroVo.Editor.Layout.UI.ViewModel;

namespace Selnevel.elroVo.Editor.Layout.UI
{
	/// <summary>
	/// Base arguments register this mode under the "OLEEditor" and "Detail" names, and every
	/// host-facing info object built in the constructor is keyed "Detail" as well.
	/// </summary>
	internal class LE_DetailMode : CDtEditingMode, IDisposable
	{
		/// <summary>
		/// Class code passed to every LE_Exception raised here, paired with a Method_ID value so a
		/// report names both the class and the member that failed.
		/// </summary>
		private const int CLASS_ID = 2;
		private LE_ObjectEditWorkPane m_detailWorkPane;
		private System.Windows.Controls.Ribbon.RibbonTab m_detailRibbonTab;
		private LE_DetailStatusViewModel detailStatusViewModel;
		private bool m_dispose;
		private LE_CommonViewModel commonViewModel;

		/// <summary>
		/// Resolved once by reflection to this class's name and used as the prefix of the function
		/// start and end log entries below.
		/// </summary>
		private readonly string DeclaringTypeString = MethodBase.GetCurrentMethod().DeclaringType.Name;

		/// <summary>
		/// This Variable holds the value of LE_DetailWorkPaneViewModel
		/// </summary>
		private LE_DetailWorkPaneViewModel _detailworkPaneViewModel;

		/// <summary>
		///  This Variable holds the value of LE_DetailRibbonTabViewModel
		/// </summary>
		private LE_DetailRibbonTabViewModel _detailRibbonTabViewModel;

		/// <summary>
		/// This Variable holds the value of LE_ObjectEditStatusBar
		/// </summary>
		private LE_ObjectEditStatusBar m_DetailStatusBar;

		/// <summary>
		/// Action to reset Detail mode
		/// </summary>
		private Action _modeChangedInitialize;

		/// <summary>
		/// Holds modeChangedFinalize and is exposed through ModeChangedFinalizeHandler, matching
		/// how _modeChangedInitialize backs the initialize handler.
		/// </summary>
		private Action _modeChangedFinalize;

		/// <summary>
		/// This Variable holds the value of LE_DetailStatusViewModel
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public LE_DetailStatusViewModel DetailStatusViewModel
		{
			// Lazily creates the status view model on first read and caches it in
			// detailStatusViewModel, which Dispose also uses.
			get
			{
				try
				{
					if (detailStatusViewModel == null)
					{
						detailStatusViewModel = new LE_DetailStatusViewModel(this);
					}

				}

				catch (Exception ex)
				{
					LE_Defines.LogErrorException(ex);
					// The exception is handled here and not rethrown, so a failed construction
					// makes this getter return null; CanPaste and Paste check for that null.
					LE_Exception lE_Exception = new LE_Exception(CLASS_ID, (int)Method_ID.get_DetailStatusViewModel, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
					lE_Exception.HandleException();
				}

				return detailStatusViewModel;

			}
		}

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the DetailMode class
		/// </summary>
		internal LE_DetailMode(LE_CommonViewModel commonViewModel)
			: base("OLEEditor", "Detail", true)
		{
			// Any failure while building the host info objects is logged, handled and rethrown, so
			// the mode instance is never returned half-built.
			try
			{
				// Logic to initialize the Common view model
				this.commonViewModel = commonViewModel;

				// Creates the instances based on what created in the previous mode and references it to variables
				this._modeChangedInitialize = new Action(modeChangedInitialize);
				// Both handlers are bound once here, so ModeChangedInitialize and
				// ModeChangedFinalize always invoke these private methods through the handler
				// properties.
				this._modeChangedFinalize = new Action(modeChangedFinalize);

				//  Getting the work pane instance to assign to the DetailMode's work pane info
				WorkPaneInfo = new CDtWorkPaneInfo("Detail", GetDetailWorkpane, DtWorkPaneStyle.Manuscript);
				// Getting the Ribbon instance to assign to the DetailMode's Ribbon info
				CDtRibbonTabInfo detailRibbonTabInfo = new CDtRibbonTabInfo("Detail", getDetailRibbonTab, "DetailRibbonTab", System.Windows.Application.Current.TryFindResource("GL_ITE_0002_0014") as string, true);
				// Only one ribbon tab exists for this mode, and it is also passed as the tab
				// selected by default.
				var tabInfoList = new List<CDtRibbonTabInfo> { detailRibbonTabInfo };
				// The ribbon tab is not built here: the host calls getDetailRibbonTab through
				// detailRibbonTabInfo when it needs the tab.
				RibbonInfo = new CDtRibbonInfo("Detail", tabInfoList, detailRibbonTabInfo);

				// Disable thumbnail controls in Detail Mode
				CDtNavigationTabInfo thumbnailNaviTabInfo = new CDtNavigationTabInfo("Detail", DtNavigationStyle.Thumbnail, null, null, "ThumbnailNavigationTabItem", System.Windows.Application.Current.TryFindResource("GL_ITE_0002_0014") as string, null);
				// A single navigation tab, the thumbnail style, which the data handler below
				// always selects as index 0.
				var navigationTabInfoList = new List<CDtNavigationTabInfo> { thumbnailNaviTabInfo };

				// Called by the host to size the navigation pane; it reads the saved detail
				// settings each time it runs instead of caching them.
				GetNavigationInfoDataHandler getNavigationInfoData = (() =>
				{
					CDtNavigationInfoData data = null;
					// A null result means no saved detail settings exist, which selects the
					// default branch below.
					object setting = commonViewModel.LoadDetailSettings();
					if (setting != null)
					{

						// Pane visibility and width come from the saved navigation setting; a
						// saved value of 180, for example, opens the pane 180 pixels wide.
						var settingInfo = setting as LE_DetailSettings;
						data = new CDtNavigationInfoData(settingInfo.navigationSetting.IsNavigationPaneVisible, new GridLength(settingInfo.navigationSetting.NavigationPaneLength), navigationTabInfoList[0]);
					}

					else
					{
						// Default when nothing is saved: the pane is visible and 230 pixels wide.
						data = new CDtNavigationInfoData(true, new GridLength(230.0f), navigationTabInfoList[0]);
					}

					return data;
				});
				// The host receives the handler, not the data, so the saved settings are read only
				// when navigation info is requested.
				NavigationInfo = new CDtNavigationInfo("Detail", getNavigationInfoData, navigationTabInfoList, thumbnailNaviTabInfo);

				// Getting the status bar instance to assign to the DetailMode's status bar pane info
				StatusBarPaneInfo = new CDtStatusBarPaneInfo("Detail", GetDetailStatusBar);
			}
			catch (LE_Exception ex)
			{
				LE_Defines.LogErrorException(ex);
				ex.HandleException();
				throw;
			}
			catch (Exception ex)
			{
				LE_Defines.LogErrorException(ex);
				LE_Exception lE_Exception = new LE_Exception(CLASS_ID, (int)Method_ID.LE_DetailMode, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
				lE_Exception.HandleException();
				throw;
			}
			finally
			{
			}
		}

		#endregion

		#region Functions

		/// <summary>
		/// This function is used to release resources
		/// </summary>
		public void Dispose()
		{
			// Runs the disposing path, then tells the garbage collector no finalizer call is
			// needed for this instance.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Disposes the three cached view models and clears their fields; the m_dispose flag makes
		/// a second call do nothing.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!m_dispose)
			{
				// Owned view models are released only on the explicit disposing path; with
				// disposing false only the flag is set.
				if (disposing)
				{
					if (detailStatusViewModel != null)
					{
						detailStatusViewModel.Dispose();
						detailStatusViewModel = null;
					}
					if (_detailworkPaneViewModel != null)
					{
						_detailworkPaneViewModel.Dispose();
						_detailworkPaneViewModel = null;
					}
					if (_detailRibbonTabViewModel != null)
					{
						_detailRibbonTabViewModel.Dispose();
						_detailRibbonTabViewModel = null;
					}
				}

				// Set even when disposing is false, so later calls skip every branch.
				m_dispose = true;
			}
		}

		/// <summary>
		/// Reads the editor parameter from the shared common view model; any failure is logged and
		/// rethrown as an LE_Exception without calling HandleException.
		/// </summary>
		internal CDtEditorParameter EditorParameter
		{
			get
			{
				try
				{
					return commonViewModel.EditorParameter;
				}
				catch (Exception ex)
				{
					LE_Defines.LogErrorException(ex);
					throw new LE_Exception(CLASS_ID, (int)Method_ID.get_EditorParameter, ex, commonViewModel.WorkPaneManager.IsOleOpen);
				}

			}
		}

		/// <summary>
		/// Returns the common view model handed to the constructor; the field never changes after
		/// construction.
		/// </summary>
		public LE_CommonViewModel CommonViewModel
		{
			get
			{
				try
				{
					return commonViewModel;
				}
				catch (Exception ex)
				{

					LE_Defines.LogErrorException(ex);
					throw new LE_Exception(CLASS_ID, (int)Method_ID.get_CommonViewModel, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
				}
			}
		}

		/// <summary>
		/// Returns LE_DetailWorkPaneViewModel after Instantiation
		/// </summary>
		internal LE_DetailWorkPaneViewModel DetailWorkPaneViewModel
		{
			// Creates the work pane view model on first read from the canvas, framework element
			// and grid of m_detailWorkPane, so the work pane must exist before this getter first
			// runs.
			get
			{
				try
				{
					if (_detailworkPaneViewModel == null)
					{
						// GetDetailWorkpane keeps that order by creating the pane first and only
						// then reading this property for its DataContext.
						_detailworkPaneViewModel = new LE_DetailWorkPaneViewModel(this, m_detailWorkPane.DetailModeCanvas, m_detailWorkPane.DetailFrameWorkElement, m_detailWorkPane.DetailModeGrid);

					}

					return _detailworkPaneViewModel;

				}

				catch (LE_Exception ex)
				{
					LE_Defines.LogErrorException(ex);
					throw;
				}
				catch (Exception ex)
				{
					LE_Defines.LogErrorException(ex);
					throw new LE_Exception(CLASS_ID, (int)Method_ID.get_DetailWorkPaneViewModel, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
				}
				finally
				{
				}
			}
		}

		/// <summary>
		/// Returns LE_DetailRibbonTabViewModel after instantiation.
		/// </summary>
		internal LE_DetailRibbonTabViewModel DetailRibbonTabViewModel
		{
			// Creates the ribbon tab view model on first read, tagging it with the same
			// "DetailRibbonTab" id that the constructor's ribbon tab info uses.
			get
			{
				try
				{
					if (_detailRibbonTabViewModel == null)
					{
						_detailRibbonTabViewModel = new LE_DetailRibbonTabViewModel(this) { RibbonTabID = "DetailRibbonTab" };
					}

					return _detailRibbonTabViewModel;
				}

				catch (LE_Exception ex)
				{
					LE_Defines.LogErrorException(ex);
					throw;
				}
				catch (Exception ex)
				{
					LE_Defines.LogErrorException(ex);
					throw new LE_Exception(CLASS_ID, (int)Method_ID.get_DetailRibbonTabViewModel, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
				}
				finally
				{
				}
			}
		}

		/// <summary>
		/// Returns LE_ObjectStatusBarViewModel after Instantiation
		/// </summary>
		internal LE_ObjectStatusBarViewModel DetailStatusBarViewModel
		{
			// Shares m_DetailStatusBar with GetDetailStatusBar, so whichever is called first
			// creates the status bar and the other reuses it.
			get
			{
				try
				{
					if (m_DetailStatusBar == null)
					{
						m_DetailStatusBar = new LE_ObjectEditStatusBar(this);
					}
					// The view model is taken from the bar's DataContext, so the result is null if
					// that context is not an LE_ObjectStatusBarViewModel.
					return m_DetailStatusBar.DataContext as LE_ObjectStatusBarViewModel;
				}

				catch (LE_Exception ex)
				{
					LE_Defines.LogErrorException(ex);
					throw;
				}
				catch (Exception ex)
				{
					LE_Defines.LogErrorException(ex);
					throw new LE_Exception(CLASS_ID, (int)Method_ID.get_DetailStatusBarViewModel, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
				}
			}
		}

		/// <summary>
		/// Function to get Detail Workpane
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		internal FrameworkElement GetDetailWorkpane()
		{
			// Host factory for the work pane; the pane is built once and reused on every later
			// call.
			try
			{
				if (m_detailWorkPane == null)
				{
					// The pane is assigned to the field before its DataContext is set, because the
					// DetailWorkPaneViewModel getter reads controls from m_detailWorkPane.
					m_detailWorkPane = new LE_ObjectEditWorkPane(this.CommonViewModel);
					m_detailWorkPane.DataContext = DetailWorkPaneViewModel;
				}
				return m_detailWorkPane;
			}
			catch (LE_Exception ex)
			{
				LE_Defines.LogErrorException(ex);
				ex.HandleException();
				// Failures are handled, not rethrown, and the cached field is returned, which is
				// null if the pane was never created.
				return m_detailWorkPane;
			}
			catch (Exception ex)
			{
				LE_Defines.LogErrorException(ex);
				LE_Exception lE_Exception = new LE_Exception(CLASS_ID, (int)Method_ID.GetDetailWorkpane, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
				lE_Exception.HandleException();
				return m_detailWorkPane;
			}
			finally
			{
			}
		}

		/// <summary>
		/// Function to get Detail RibbonTab
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private System.Windows.Controls.Ribbon.RibbonTab getDetailRibbonTab()
		{
			// Host factory for the ribbon tab; it builds the tab once and otherwise returns the
			// cached instance, including on failure.
			try
			{
				if (m_detailRibbonTab == null)
				{
					// The glossary file is set before the tab is created, ahead of any resource
					// lookups the new tab may make.
					CommonViewModel.SetGlossaryFile();
					m_detailRibbonTab = new LE_ObjectEditRibbonTab();
					// The DataContext is assigned before the resource hand-off, and both use the
					// same lazily created ribbon tab view model.
					m_detailRibbonTab.DataContext = DetailRibbonTabViewModel;
					// Gives the view model the tab's own resource dictionary so it can reach
					// resources declared on the tab.
					DetailRibbonTabViewModel.RibbonTabResource = m_detailRibbonTab.Resources;
				}
				return m_detailRibbonTab;
			}
			catch (LE_Exception ex)
			{
				LE_Defines.LogErrorException(ex);
				ex.HandleException();
				return m_detailRibbonTab;
			}
			catch (Exception ex)
			{
				LE_Defines.LogErrorException(ex);
				LE_Exception lE_Exception = new LE_Exception(CLASS_ID, (int)Method_ID.getDetailRibbonTab, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
				lE_Exception.HandleException();
				return m_detailRibbonTab;
			}
			finally
			{
			}
		}

		/// <summary>
		/// Function to get Detail Statusbar
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		internal FrameworkElement GetDetailStatusBar()
		{
			// Host factory for the status bar; it reuses the instance DetailStatusBarViewModel may
			// already have made, and returns the cached field after handling a failure.
			try
			{
				if (m_DetailStatusBar == null)
				{
					m_DetailStatusBar = new LE_ObjectEditStatusBar(this);
				}
				return m_DetailStatusBar;
			}
			catch (LE_Exception ex)
			{
				LE_Defines.LogErrorException(ex);
				ex.HandleException();
				return m_DetailStatusBar;
			}
			catch (Exception ex)
			{
				LE_Defines.LogErrorException(ex);
				LE_Exception lE_Exception = new LE_Exception(CLASS_ID, (int)Method_ID.GetDetailStatusBar, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
				lE_Exception.HandleException();
				return m_DetailStatusBar;
			}
			finally
			{
			}
		}

		/// <summary>
		/// Mode change initialize function for detail mode
		/// </summary>
		private void modeChangedInitialize()
		{
			// Entry work for the mode, run through ModeChangedInitializeHandler after the page
			// index has been corrected.
			try
			{
				// Marks the OLE editor as open; later LE_Exception reports built in this class
				// read this flag, and modeChangedFinalize sets it back to false.
				CommonViewModel.WorkPaneManager.IsOleOpen = true;

				DetailStatusViewModel.SetPropertyChangedEventHandler();
				// Copies the document's current page so the detail status view model starts on the
				// page that was active when the mode opened.
				DetailStatusViewModel.CurrentPageIndex = CommonViewModel.CommonStatusViewModel.DocumentViewModel.CurrentPageIndex;

				EditorParameter.CommonStatusViewModel.OnBringIntoViewCurrentPage();

				// The field is checked rather than the property, so on the very first entry,
				// before the host has built the work pane, no handler is attached.
				if (_detailworkPaneViewModel != null)
				{
					_detailworkPaneViewModel.ChangeModeInitialize(true);
					// Subscribes the work pane view model to status changes; modeChangedFinalize
					// removes the same subscription on exit.
					DetailStatusViewModel.PropertyChanged += new PropertyChangedEventHandler(DetailWorkPaneViewModel.detailStatusViewModelPropertyChanged);

				}
				// Registers the common view model as the command executor of the main window while
				// this mode is active.
				commonViewModel.CommonStatusViewModel.SetMainWindowCommandExecutor(commonViewModel);
			}
			catch (LE_Exception ex)
			{
				LE_Defines.LogErrorException(ex);
				ex.HandleException();
				throw;
			}
			catch (Exception ex)
			{
				LE_Defines.LogErrorException(ex);
				LE_Exception lE_Exception = new LE_Exception(CLASS_ID, (int)Method_ID.modeChangedInitialize, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
				lE_Exception.HandleException();
				throw;
			}
			finally
			{
			}
		}

		/// <summary>
		/// This function is used to call the modechangedfinanlize function in detail status view model
		/// </summary>
		private void modeChangedFinalize()
		{
			// Exit work run through ModeChangedFinalizeHandler; its steps undo what
			// modeChangedInitialize set up.
			try
			{
				// Applies the pending text font size before the OLE flag is cleared and settings
				// are saved.
				DetailStatusViewModel.UpdateTextFontSize();
				CommonViewModel.WorkPaneManager.IsOleOpen = false;

				// A new delegate can remove the earlier subscription because delegates built from
				// the same target and method compare equal.
				DetailStatusViewModel.PropertyChanged -= new PropertyChangedEventHandler(DetailWorkPaneViewModel.detailStatusViewModelPropertyChanged);

				// Saves the detail settings on exit, the same store that the navigation data
				// handler loads in the constructor.
				CommonViewModel.SaveSettings(LE_CommonViewModel.m_detailUserSettingsPath);
				// Both view models are asked to clear their instances after the save so the
				// settings are written from their current state.
				DetailWorkPaneViewModel.ClearInstances();
				DetailStatusViewModel.ClearInstances();
			}
			catch (LE_Exception ex)
			{
				LE_Defines.LogErrorException(ex);
				ex.HandleException();
				throw;
			}
			catch (Exception ex)
			{
				LE_Defines.LogErrorException(ex);
				LE_Exception lE_Exception = new LE_Exception(CLASS_ID, (int)Method_ID.modeChangedFinalize, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
				lE_Exception.HandleException();
				throw;
			}
			finally
			{
			}
		}

		/// <summary>
		/// Command entries for  object edit mode
		/// </summary>
		internal void objEditCommandEntry()
		{
			// Routes thirteen host command kinds: nine mouse, key and context menu events go to
			// the work pane view model, and delete, copy, cut and select all go to the status view
			// model.
			try
			{
				// command entry
				EditorParameter.CommonStatusViewModel.SetCommand(DtCommandList.PreviewMouseLeftButtonDown, DetailWorkPaneViewModel.PreviewMouseLeftButtonDownCommand);
				EditorParameter.CommonStatusViewModel.SetCommand(DtCommandList.PreviewMouseLeftButtonUp, DetailWorkPaneViewModel.PreviewMouseLeftButtonUpCommand);
				EditorParameter.CommonStatusViewModel.SetCommand(DtCommandList.PreviewMouseMove, DetailWorkPaneViewModel.PreviewMouseMoveCommand);
				EditorParameter.CommonStatusViewModel.SetCommand(DtCommandList.PreviewMouseRightButtonUp, DetailWorkPaneViewModel.PreviewMouseRightButtonUpCommand);
				EditorParameter.CommonStatusViewModel.SetCommand(DtCommandList.PreviewKeyDown, DetailWorkPaneViewModel.PreviewKeyDownCommand);
				EditorParameter.CommonStatusViewModel.SetCommand(DtCommandList.Delete, DetailStatusViewModel.DeleteObjectsCommand);
				EditorParameter.CommonStatusViewModel.SetCommand(DtCommandList.Copy, DetailStatusViewModel.CopyObjectsCommand);
				EditorParameter.CommonStatusViewModel.SetCommand(DtCommandList.Cut, DetailStatusViewModel.CutObjectsCommand);
				EditorParameter.CommonStatusViewModel.SetCommand(DtCommandList.ContextMenuOpening, DetailWorkPaneViewModel.ContextMenuOpeningCommand);
				EditorParameter.CommonStatusViewModel.SetCommand(DtCommandList.PreviewKeyUp, DetailWorkPaneViewModel.PreviewKeyUpCommand);
				EditorParameter.CommonStatusViewModel.SetCommand(DtCommandList.MouseLeave, DetailWorkPaneViewModel.MouseLeaveCommand);
				EditorParameter.CommonStatusViewModel.SetCommand(DtCommandList.MouseEnter, DetailWorkPaneViewModel.MouseEnterCommand);
				EditorParameter.CommonStatusViewModel.SetCommand(DtCommandList.SelectAll, DetailStatusViewModel.SelectAllObjectsCommand);
			}
			catch (LE_Exception ex)
			{
				LE_Defines.LogErrorException(ex);
				throw;
			}
			catch (Exception ex)
			{
				LE_Defines.LogErrorException(ex);
				LE_Exception lE_Exception = new LE_Exception(CLASS_ID, (int)Method_ID.objEditCommandEntry, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
				lE_Exception.HandleException();
				throw;
			}
			finally
			{
			}
		}

		/// <summary>
		/// Check whether clipboard has clipboard to paste.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public override bool CanPaste(object i_commandParameter)
		{
			// Reports false when the status view model is missing or throws; failures are only
			// logged and never reach the caller.
			bool result = false;
			try
			{
				// Whether pasting is possible is decided by the status view model, not by this
				// mode.
				if (DetailStatusViewModel != null) result = DetailStatusViewModel.CanPaste();
			}
			catch (Exception ex)
			{
				LE_Defines.LogErrorException(ex);
			}
			return result;
		}

		/// <summary>
		/// Paste the objects that stored in clipborad.
		/// </summary>
		public override void Paste(object i_commandParameter)
		{
			try
			{
				LE_Defines.LogFunctionStart(MethodBase.GetCurrentMethod().Name, i_commandParameter);
				if (DetailStatusViewModel != null)
				{
					// Passes null as the paste argument; the command parameter of this method is
					// only logged.
					DetailStatusViewModel.PasteObjects(null);
					// After pasting, the canvas is made focusable and focused so that keyboard
					// input goes to the work pane.
					DetailWorkPaneViewModel.WorkPaneCanvas.Focusable = true;
					DetailWorkPaneViewModel.WorkPaneCanvas.Focus();
				}
			}
			catch (Exception ex)
			{
				LE_Defines.LogErrorException(ex);
				// Reports with the OLE flag fixed to true rather than reading
				// WorkPaneManager.IsOleOpen as other members do.
				LE_Exception lE_Exception = new LE_Exception(CLASS_ID, (int)Method_ID.Paste, ex, true);
				lE_Exception.HandleException();
				throw;
			}
			finally
			{
				LE_Defines.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, null);
			}
		}

		/// <summary>
		/// Nullify all the instances in the detail mode
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private void NullifyInstances()
		{
			// Drops this mode's references to the work pane and ribbon tab view models without
			// disposing them, then asks the common view model to clear its own.
			try
			{
				if (_detailworkPaneViewModel != null)
				{
					_detailworkPaneViewModel = null;
				}
				if (_detailRibbonTabViewModel != null)
				{
					_detailRibbonTabViewModel = null;
				}
				// Runs after the local fields are cleared; a failure here is handled and not
				// rethrown, so CloseFinished continues.
				commonViewModel.NullifyInstances();
			}
			catch (Exception ex)
			{
				LE_Exception lE_Exception = new LE_Exception(CLASS_ID, (int)Method_ID.NullifyInstances, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
				lE_Exception.HandleException();
			}
			finally
			{
			}
		}

		/// <summary>
		/// Mode change initialize for Detail mode
		/// </summary>
		public override void ModeChangedInitialize()
		{
			// Host entry point on mode switch: the page index is corrected first, so the handler
			// copies a valid page into the detail status view model.
			try
			{
				LE_Defines.LogFunctionStart(DeclaringTypeString + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
				//Correct the current page index
				EditorParameter.CommonStatusViewModel.DocumentViewModel.CorrectCurrentPageIndex();

				// The handler is the private modeChangedInitialize bound in the constructor; the
				// null check only matters if that binding had failed.
				if ( ModeChangedInitializeHandler != null )
				{
					ModeChangedInitializeHandler();
				}
			}

			catch (LE_Exception ex)
			{
				LE_Defines.LogErrorException(ex);
				ex.HandleException();
				throw;
			}

			catch ( Exception ex )
			{
				LE_Defines.LogErrorException(ex);
				LE_Exception lE_Exception = new LE_Exception(CLASS_ID, (int)Method_ID.ModeChangedInitialize, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
				lE_Exception.HandleException();
				throw;
			}
			finally
			{
				LE_Defines.LogFunctionEnd(DeclaringTypeString + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
			}
		}

		/// <summary>
		/// This function is overridden here to call the Mode Finialize function in Detail mode
		/// </summary>
		public override void ModeChangedFinalize()
		{
			// Host exit point on mode switch: search is closed and nested group counts are cleared
			// before the private finalize handler runs.
			try
			{
				LE_Defines.LogFunctionStart(DeclaringTypeString + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
				commonViewModel.SearchClosedExecute(null);
				// Uses the field directly, unlike most members, so the status view model is not
				// created here if it does not yet exist.
				detailStatusViewModel.ClearNestedGroupCount();
				if ( ModeChangedFinalizeHandler != null )
				{
					ModeChangedFinalizeHandler();
				}
			}
			catch (LE_Exception ex)
			{
				LE_Defines.LogErrorException(ex);
				ex.HandleException();
				throw;
			}
			catch (Exception ex)
			{
				LE_Defines.LogErrorException(ex);
				LE_Exception lE_Exception = new LE_Exception(CLASS_ID, (int)Method_ID.ModeChangedFinalize, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
				lE_Exception.HandleException();
				throw;
			}
			finally
			{
			LE_Defines.LogFunctionEnd(DeclaringTypeString + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
			}
		}

		/// <summary>
		/// Asks the status view model whether Detail mode can be launched; any failure is handled
		/// and reported as false.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public override bool CheckCanChangeModalMode()
		{
			bool result = false;
			try
			{
				LE_Defines.LogFunctionStart(DeclaringTypeString + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
				result = DetailStatusViewModel.CanLaunchDetailMode();
			}
			catch (Exception ex)
			{
				LE_Defines.LogErrorException(ex);
				LE_Exception lE_Exception = new LE_Exception(CLASS_ID, (int)Method_ID.CheckCanChangeModalMode, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
				lE_Exception.HandleException();
			}
			finally
			{
				LE_Defines.LogFunctionEnd(DeclaringTypeString + System.Reflection.MethodBase.GetCurrentMethod().Name, result);
			}
			return result;
		}

		/// <summary>
		/// Function called when LE application is closed. No real operation.
		/// </summary>
		public override void CloseFinished()
		{
			// Called at application shutdown: saves settings only when Detail is the current mode,
			// then drops cached references and disposes the status view model.
			try
			{
				LE_Defines.LogFunctionStart(DeclaringTypeString + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
				// Perform any cleanup that is needed before the application is closed
				// This function is called only when the application shuts down
				if (EditorParameter.CommonStatusViewModel.IsCurrentEditMode("Detail"))
				{
                    // Skipped when another mode is active, since modeChangedFinalize already saved
                    // the detail settings on leaving this mode.
                    CommonViewModel.SaveSettings(LE_CommonViewModel.m_detailUserSettingsPath);
				}
				NullifyInstances();

				// Disposed through the property, after NullifyInstances, because NullifyInstances
				// leaves detailStatusViewModel in place.
				DetailStatusViewModel.Dispose();
			}

			catch (LE_Exception ex)
			{
				LE_Defines.LogErrorException(ex);
				ex.HandleException();
				throw;
			}

			catch (Exception ex)
			{
				LE_Defines.LogErrorException(ex);
				LE_Exception lE_Exception = new LE_Exception(CLASS_ID, (int)Method_ID.CloseFinished, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
				lE_Exception.HandleException();
				throw;
			}
			finally
			{
				LE_Defines.LogFunctionEnd(DeclaringTypeString + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
			}
		}

		/// <summary>
		/// After a save in Detail mode the selection is cleared and objects are reloaded from the
		/// status view model's object infos; failures are handled and not rethrown.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public override void SaveFinished()
		{
			try
			{
				LE_Defines.LogFunctionStart(DeclaringTypeString + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
				if (EditorParameter.CommonStatusViewModel.IsCurrentEditMode("Detail"))
				{
					DetailStatusViewModel.DeselectAllObjects(null);
					// GetObjectInfos is read after deselection, so the objects are rebuilt with
					// nothing selected.
					DetailStatusViewModel.InitializeObjects(DetailStatusViewModel.GetObjectInfos());
				}
			}
			catch (Exception ex)
			{
				LE_Defines.LogErrorException(ex);
				LE_Exception lE_Exception = new LE_Exception(CLASS_ID, (int)Method_ID.SaveFinished, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
				lE_Exception.HandleException();
			}
			finally
			{
				LE_Defines.LogFunctionEnd(DeclaringTypeString + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
			}
		}

		/// <summary>
		/// This function is called when the ond using this editing mode switches using ribbin or naviagtion
		/// </summary>
		public override DtFixEditingResult FixEditing()
		{
			// Nullable so the finally block can log null when a step throws before the result is
			// set.
			DtFixEditingResult? result = null;
			try
			{
				LE_Defines.LogFunctionStart(DeclaringTypeString + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

				// CanUpdateView is set false here and back to true after the settings save, or in
				// the finally below when a step fails.
				EditorParameter.CommonStatusViewModel.CanUpdateView = false;

				// set updated font size
				if (EditorParameter.CommonStatusViewModel.UndoingRedoing == false)
				{
					// Skipped during undo or redo so the font size from the restored state is not
					// overwritten.
					DetailStatusViewModel.UpdateTextFontSize();
				}
				// The method has no other outcome: on success it always returns Edited, and on
				// failure it rethrows.
				DtFixEditingResult res = DtFixEditingResult.Edited;
				// An open text edit is closed first: a text box that exists is finalized;
				// otherwise only the create text button is untoggled.
				if (DetailStatusViewModel.IsCreatingOrEditingText)
				{
					if (DetailStatusViewModel.textBox != null) DetailStatusViewModel.FinalizeTextBox();
					else DetailStatusViewModel.UntoggleCreateTextButton();
				}

				// When the current page is a binder page and the edit cannot continue, the
				// selected object indexes are stored before deselection erases them.
				if (DetailStatusViewModel.GetBinderPages().Contains(DetailStatusViewModel.CommonStatusViewModel.DocumentViewModel.CurrentPageIndex)
					&& !DetailStatusViewModel.CanContinueToCEdit)
				{
					DetailStatusViewModel.SetToCObjectIndexes(DetailStatusViewModel.DetailPageInfoProperty.SelectedObjectIndex.ToArray());
				}

				// #1780 before ribbon  click, deselect 
				DetailStatusViewModel.DeselectAllObjects(null);
				// Selection and search matches are cleared before the settings save.
				CommonViewModel.ClearSearchMatches();
				// Set before the save so the end log shows Edited even if the save or later steps
				// throw.
				result = res;
                // CanUpdateView stays false until after this save; the finally block sets it true
                // again when any earlier step throws.
                CommonViewModel.SaveSettings(LE_CommonViewModel.m_detailUserSettingsPath);
				//Undo, Redo notify view page re-load - set true after change mode - end
				DetailStatusViewModel.CommonStatusViewModel.CanUpdateView = true;
				//If have undo or redo operation, set mouse and ruller position
				if (EditorParameter.CommonStatusViewModel.UndoingRedoing == true)
				{
					// During undo or redo, focus is returned to the work pane once the view can
					// update again.
					Selnevel.elroVo.Editor.Integrate.Editor.Common.CDtUIUtility.SetFocusPane(Selnevel.elroVo.Editor.Integrate.Editor.Common.DtPane.WorkPane);
				}
			}
			catch (LE_Exception ex)
			{
				LE_Defines.LogErrorException(ex);
				ex.HandleException();
				throw;
			}

			catch (Exception ex)
			{
				LE_Defines.LogErrorException(ex);
				LE_Exception lE_Exception = new LE_Exception(CLASS_ID, (int)Method_ID.FixEditing, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
				lE_Exception.HandleException();
				throw;
			}
			finally
			{
				// Repeats the true assignment so a failure anywhere above never leaves view
				// updates disabled.
				EditorParameter.CommonStatusViewModel.CanUpdateView = true;
				LE_Defines.LogFunctionEnd(DeclaringTypeString + System.Reflection.MethodBase.GetCurrentMethod().Name, result);
			}
			// Reached only when no exception escaped, so result always has a value here.
			return result.Value;
		}

		public override void UndoRedoVMUpdate(CDtUndoRedoCommandResult result)
		{
			try
			{
				// Forwards the undo or redo result to the status view model; the cast yields null
				// for a result that is not an LE_UndoRedoCommandResult.
				LE_Defines.LogLocalFunctionStart(DeclaringTypeString + System.Reflection.MethodBase.GetCurrentMethod().Name, result);
				// undoredocommand
				DetailStatusViewModel.PostUndoRedoVMUpdates(result as LE_UndoRedoCommandResult);
			}
			catch (LE_Exception ex)
			{
				LE_Defines.LogErrorException(ex);
				ex.HandleException();
				throw;
			}
			catch (Exception ex)
			{
				LE_Defines.LogErrorException(ex);
				LE_Exception lE_Exception = new LE_Exception(CLASS_ID, (int)Method_ID.UndoRedoVMUpdate, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
				lE_Exception.HandleException();
				throw;
			}
			finally
			{
				LE_Defines.LogLocalFunctionEnd(DeclaringTypeString + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
			}
		}

		/// <summary>
		/// Return if Save command can be executed
		/// In LE mode switch or non-modal dialog, Save command should not be executed when dragging object.
		/// </summary>
		/// <returns>The state of Save command execution</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public override bool CanSave()
		{
			// Save is allowed only while no object is being dragged; a failure reading the drag
			// state is logged and reported as false.
			bool result = false;
			try
			{
				if (!DetailWorkPaneViewModel.IsDragging) result = true;
			}
			catch (Exception ex)
			{
				LE_Defines.LogErrorException(ex);
			}
			return result;
		}
		#endregion

		/// <summary>
		/// Gets the LE_DETAIL_MODE mode change initialization.
		/// </summary>
		/// <value>The mode changed initialize handler.</value>
		internal Action ModeChangedInitializeHandler
		{
			// Returns the Action bound to modeChangedInitialize in the constructor.
			get { return _modeChangedInitialize; }
		}

		/// <summary>
		/// Gets the LE_DETAIL_MODE mode change finalize.
		/// </summary>
		/// <value>The mode changed finalize handler.</value>
		internal Action ModeChangedFinalizeHandler
		{
			// Returns the Action bound to modeChangedFinalize in the constructor.
			get { return _modeChangedFinalize; }
		}

		/// <summary>
		/// Host functions to turn off while this mode is active, rebuilt on every read.
		/// </summary>
		public override DtFunction DisableFunction
		{
			get
			{
				try
				{
					// Undo/redo, mode switch and non-modal dialogs are always disabled here.
					DtFunction result = DtFunction.UndoRedo | DtFunction.ModeSwitch | DtFunction.NonModalDialog;
					if (DetailWorkPaneViewModel != null)
					{
						// Save is added while dragging or while a text box exists, so a drag
						// yields four disabled flags: UndoRedo, ModeSwitch, NonModalDialog and
						// Save.
						if (DetailWorkPaneViewModel.IsDragging || DetailWorkPaneViewModel.DetailStatusViewModel.textBox != null)
						{
							result |= DtFunction.Save;
						}
					}
				
					return result;
				}
				catch (Exception ex)
				{
					LE_Defines.LogErrorException(ex);
					LE_Exception lE_Exception = new LE_Exception(CLASS_ID, (int)Method_ID.DisableFunction, ex, true);
					lE_Exception.HandleException();
					throw;
				}
				finally
				{
				}
			}
		}

		/// <summary>
		/// Function identifiers used when reporting exceptions
		/// </summary>
		private enum Method_ID : int
		{
			/// <summary>
			/// Codes passed with CLASS_ID into LE_Exception; changing a value changes the member
			/// code that exception reports carry.
			/// </summary>
			CanSwitchRibbonTab = 0,
			CloseFinished = 1,
			Dispose = 2,
			FixEditing = 3,
			get_DetailRibbonTabViewModel = 4,
			get_DetailStatusBarViewModel = 5,
			get_DetailWorkPaneViewModel = 6,
			get_ModeChangedFinalizeHandler = 7,
			get_ModeChangedInitializeHandler = 8,
			getDetailRibbonTab = 9,
			GetDetailStatusBar = 10,
			GetDetailWorkpane = 11,
			LE_DetailMode = 12,
			ModeChangedFinalize = 13,
			modeChangedFinalize = 14,
			ModeChangedInitialize = 15,
			modeChangedInitialize = 16,
			objEditCommandEntry = 17,
			SwitchRibbonTab = 18,
			UndoRedoVMUpdate = 19,
			NullifyInstances = 20,
			CanPaste = 21,
			Paste = 22,
			get_DetailStatusViewModel = 23,
			get_EditorParameter = 24,
			get_CommonViewModel = 25,
			Find = 26,
			CanFind = 27,
			CanSave = 28,
			DisableFunction = 29,
			SaveFinished = 30,
			CheckCanChangeModalMode = 31,
		}
	}
}
