/*
 * Exposes font-state flags and the editing commands of the detail view, and carries out grouping,
 * ungrouping and deletion of objects on the current page. Each command property builds its
 * CDtIntegrateRelayCommand on first read and caches it, pairing an execute method with a
 * can-execute check and the shared status view model. Group, ungroup and delete follow one
 * sequence: snapshot DetailPageInfoProperty.SelectedObjectIndex, build an LE_* command for the
 * current page, call DoAction, register it with the undo manager when undoable, then rebuild the
 * objects from GetObjectInfos and restore the selection. A property-changed handler copies zoom
 * and page changes from the status and document view models into this one.
 */
namespace Selnevel.elroVo.Editor.Layout.UI.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Threading;
    using Selnevel.elroVo.CommonUI.MVVMToolKit;
    using Selnevel.elroVo.DocumentModel.PDFModel;
    using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
    using Selnevel.elroVo.Editor.Integrate.Editor.Common;
    using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
    using Selnevel.elroVo.Editor.Layout.UI.Command;

    /// <summary>
    /// LE_DetailStatusViewModel
    /// </summary>
    public partial class LE_DetailStatusViewModel : CDtViewModelBase
    {
        /// <summary>
        /// Gets or sets a value indicating whether IsFontItalicChecked.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public bool IsFontItalicChecked
        {
            // The getter only reads a field; any failure is logged and wrapped in an LE_Exception
            // carrying this class id, the get_IsFontItalicChecked method id and the work pane's
            // OLE-open flag.
            get
            {
                try
                {
                    return this.isFontItalicChecked;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_IsFontItalicChecked, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }

            set
            {
                try
                {
                    this.isFontItalicChecked = value;
                }
                catch (LE_Exception e)
                {
                    // An LE_Exception is already in the project's wrapped form, so it is rethrown
                    // unchanged rather than wrapped a second time.
                    LE_Defines.LogErrorException(e);
                    throw;
                }
                catch (Exception e)
                {
                    // Any other exception is logged and wrapped with the set_IsFontItalicChecked
                    // method id.
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_IsFontItalicChecked, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
                finally
                {
                    // Raised in finally, so the change notification fires on every exit from the
                    // setter, including when the assignment path throws.
                    this.NotifyPropertyChanged("IsFontItalicChecked");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsFontBoldEnabled.
        /// </summary>
        public bool IsFontBoldEnabled
        {
            get
            {
                return this.isFontBoldEnabled;
            }

            set
            {
                // The value is stored before the notification, so listeners that read
                // IsFontBoldEnabled while handling the event see the new value.
                try
                {
                    this.isFontBoldEnabled = value;
                    this.NotifyPropertyChanged("IsFontBoldEnabled");
                }
                catch (Exception e)
                {
                    // Failures are logged and wrapped with the set_IsFontBoldEnabled method id.
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_IsFontBoldEnabled, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsFontItalicEnabled.
        /// </summary>
        public bool IsFontItalicEnabled
        {
            get
            {
                return this.isFontItalicEnabled;
            }

            set
            {
                // Same store-then-notify order as IsFontBoldEnabled, so handlers read the updated
                // value.
                try
                {
                    this.isFontItalicEnabled = value;
                    this.NotifyPropertyChanged("IsFontItalicEnabled");
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_IsFontItalicEnabled, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether set font color enable.
        /// </summary>
        public bool IsFontColorEnabled
        {
            get
            {
                // Unlike the neighbouring properties, failures in this getter and setter are
                // logged and rethrown as they are, without being wrapped in LE_Exception.
                try
                {
                    return this.isFontColorEnabled;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw;
                }
            }

            set
            {
                // Store first, then notify, so bound controls read the new enabled state.
                try
                {
                    this.isFontColorEnabled = value;
                    this.NotifyPropertyChanged("IsFontColorEnabled");
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsFontNameSet.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public bool IsFontNameSet
        {
            get
            {
                try
                {
                    return this.isFontNameSet;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_IsFontNameSet, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }

            // This setter raises no PropertyChanged, so a bound view does not refresh from a
            // change made here alone.
            set
            {
                try
                {
                    this.isFontNameSet = value;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_IsFontNameSet, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsFontSizeSet.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public bool IsFontSizeSet
        {
            get
            {
                try
                {
                    return this.isFontSizeSet;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_IsFontSizeSet, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }

            // Like IsFontNameSet, this setter raises no change notification.
            set
            {
                try
                {
                    this.isFontSizeSet = value;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_IsFontSizeSet, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsFontWeightSet.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public bool IsFontWeightSet
        {
            get
            {
                try
                {
                    return this.isFontWeightSet;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_IsFontWeightSet, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }

            // No change notification is raised here either; listeners must learn of the new value
            // some other way.
            set
            {
                try
                {
                    this.isFontWeightSet = value;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_IsFontWeightSet, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsFontStyleSet.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public bool IsFontStyleSet
        {
            get
            {
                try
                {
                    return this.isFontStyleSet;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_IsFontStyleSet, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }

            // Stores the flag without notifying, matching the other font "Set" flags.
            set
            {
                try
                {
                    this.isFontStyleSet = value;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_IsFontStyleSet, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsFontColorSet.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public bool IsFontColorSet
        {
            get
            {
                try
                {
                    return this.isFontColorSet;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_IsFontColorSet, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }

            // Also silent: no PropertyChanged is raised for IsFontColorSet.
            set
            {
                try
                {
                    this.isFontColorSet = value;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_IsFontColorSet, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// Gets the command that deletes the selected objects.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand DeleteObjectsCommand
        {
            // Created once on first read and cached in the field, so every later read returns the
            // same instance, whose enabled state comes from canExecuteDeleteObjects.
            get
            {
                try
                {
                    if (this.deleteObjectsCommand == null)
                    {
                        // The third argument hands the shared status view model to the relay
                        // command alongside the execute and can-execute delegates.
                        this.deleteObjectsCommand = new CDtIntegrateRelayCommand(
                            this.DeleteObjects,
                            this.canExecuteDeleteObjects,
                            this.CommonStatusViewModel);
                    }
                }
                catch (Exception e)
                {
                    // Errors are logged and handled here rather than thrown out of a property
                    // getter; if creation failed, the field is still null and the getter returns
                    // null.
                    LE_Defines.LogErrorException(e);
                    LE_Exception newException = new LE_Exception(CLASS_ID, (int)Method_ID.get_DeleteObjectsCommand, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                    newException.HandleException();
                }

                return this.deleteObjectsCommand;
            }
        }

        /// <summary>
        /// Gets the command that copies the selected objects.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand CopyObjectsCommand
        {
            get
            {
                try
                {
                    // Same build-once pattern as DeleteObjectsCommand, bound to CopyObjects and
                    // canExecuteCopyObjects.
                    if (this.copyObjectsCommand == null)
                    {
                        this.copyObjectsCommand = new CDtIntegrateRelayCommand(
                            this.CopyObjects,
                            this.canExecuteCopyObjects,
                            this.CommonStatusViewModel);
                    }
                }
                catch (Exception e)
                {
                    // A failed creation is handled here and leaves copyObjectsCommand null for
                    // this read.
                    LE_Defines.LogErrorException(e);
                    LE_Exception newException = new LE_Exception(CLASS_ID, (int)Method_ID.get_CopyObjectsCommand, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                    newException.HandleException();
                }

                return this.copyObjectsCommand;
            }
        }

        /// <summary>
        /// Gets the command that pastes objects.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand PasteObjectsCommand
        {
            get
            {
                try
                {
                    // Built on first access from PasteObjects and canExecutePasteObjects, then
                    // reused.
                    if (this.pasteObjectsCommand == null)
                    {
                        this.pasteObjectsCommand = new CDtIntegrateRelayCommand(
                            this.PasteObjects,
                            this.canExecutePasteObjects,
                            this.CommonStatusViewModel);
                    }
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception newException = new LE_Exception(CLASS_ID, (int)Method_ID.get_PasteObjectsCommand, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                    newException.HandleException();
                }

                return this.pasteObjectsCommand;
            }
        }

        /// <summary>
        /// Gets the command that cuts the selected objects.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand CutObjectsCommand
        {
            get
            {
                try
                {
                    // Built on first access from CutObjects and canExecuteCutObjects, then reused.
                    if (this.cutObjectsCommand == null)
                    {
                        this.cutObjectsCommand = new CDtIntegrateRelayCommand(
                            this.CutObjects,
                            this.canExecuteCutObjects,
                            this.CommonStatusViewModel);
                    }
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception newException = new LE_Exception(CLASS_ID, (int)Method_ID.get_CutObjectsCommand, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                    newException.HandleException();
                }

                return this.cutObjectsCommand;
            }
        }

        /// <summary>
        /// Gets the command that selects all objects.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand SelectAllObjectsCommand
        {
            get
            {
                try
                {
                    // Lazily built from selectAllObjectsCommandExecute and
                    // selectAllObjectsCanExecute.
                    if (this.selectAllObjectsCommand == null)
                    {
                        this.selectAllObjectsCommand = new CDtIntegrateRelayCommand(
                            this.selectAllObjectsCommandExecute,
                            this.selectAllObjectsCanExecute,
                            this.CommonStatusViewModel);
                    }
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception newException = new LE_Exception(CLASS_ID, (int)Method_ID.get_SelectAllObjectsCommand, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                    newException.HandleException();
                }

                return this.selectAllObjectsCommand;
            }
        }

        /// <summary>
        /// Gets the command that groups the selected objects.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand GroupObjectsCommand
        {
            get
            {
                try
                {
                    // Lazily built; its execute delegate is groupObjectsCommandExecute, not the
                    // public GroupObjects method below.
                    if (this.groupObjectsCommand == null)
                    {
                        this.groupObjectsCommand = new CDtIntegrateRelayCommand(
                            this.groupObjectsCommandExecute,
                            this.groupObjectsCanExecute,
                            this.CommonStatusViewModel);
                    }
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception newException = new LE_Exception(CLASS_ID, (int)Method_ID.get_GroupObjectsCommand, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                    newException.HandleException();
                }

                return this.groupObjectsCommand;
            }
        }

        /// <summary>
        /// Gets the command that ungroups the selected objects.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand UngroupObjectsCommand
        {
            get
            {
                try
                {
                    // Lazily built from ungroupObjectsCommandExecute and ungroupObjectsCanExecute.
                    if (this.ungroupObjectsCommand == null)
                    {
                        this.ungroupObjectsCommand = new CDtIntegrateRelayCommand(
                            this.ungroupObjectsCommandExecute,
                            this.ungroupObjectsCanExecute,
                            this.CommonStatusViewModel);
                    }
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception newException = new LE_Exception(CLASS_ID, (int)Method_ID.get_UngroupObjectsCommand, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                    newException.HandleException();
                }

                return this.ungroupObjectsCommand;
            }
        }

        /// <summary>
        /// Gets the command that brings the selected objects to the front.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand BringToFrontCommand
        {
            get
            {
                try
                {
                    // The z-order commands that follow use the same build-once, handle-on-failure
                    // pattern with their own execute and can-execute pairs.
                    if (this.bringToFrontCommand == null)
                    {
                        this.bringToFrontCommand = new CDtIntegrateRelayCommand(
                            this.bringToFrontCommandExecute,
                            this.bringToFrontCanExecute,
                            this.CommonStatusViewModel);
                    }
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception newException = new LE_Exception(CLASS_ID, (int)Method_ID.get_BringToFrontCommand, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                    newException.HandleException();
                }

                return this.bringToFrontCommand;
            }
        }

        /// <summary>
        /// Gets the command that sends the selected objects to the back.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand SendToBackCommand
        {
            get
            {
                try
                {
                    if (this.sendToBackCommand == null)
                    {
                        this.sendToBackCommand = new CDtIntegrateRelayCommand(
                            this.sendToBackCommandExecute,
                            this.sendToBackCanExecute,
                            this.CommonStatusViewModel);
                    }
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception newException = new LE_Exception(CLASS_ID, (int)Method_ID.get_SendToBackCommand, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                    newException.HandleException();
                }

                return this.sendToBackCommand;
            }
        }

        /// <summary>
        /// Gets the command that brings the selected objects one step forward.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand BringForwardCommand
        {
            get
            {
                try
                {
                    if (this.bringForwardCommand == null)
                    {
                        this.bringForwardCommand = new CDtIntegrateRelayCommand(
                            this.bringForwardCommandExecute,
                            this.bringForwardCanExecute,
                            this.CommonStatusViewModel);
                    }
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception newException = new LE_Exception(CLASS_ID, (int)Method_ID.get_BringForwardCommand, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                    newException.HandleException();
                }

                return this.bringForwardCommand;
            }
        }

        /// <summary>
        /// Gets the command that sends the selected objects one step backward.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand SendBackwardCommand
        {
            get
            {
                try
                {
                    if (this.sendBackwardCommand == null)
                    {
                        this.sendBackwardCommand = new CDtIntegrateRelayCommand(
                            this.sendBackwardCommandExecute,
                            this.sendBackwardCanExecute,
                            this.CommonStatusViewModel);
                    }
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception newException = new LE_Exception(CLASS_ID, (int)Method_ID.get_SendBackwardCommand, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                    newException.HandleException();
                }

                return this.sendBackwardCommand;
            }
        }

        /// <summary>
        /// Routes change notifications by sender type: only Zoom from a CDtCommonStatusViewModel
        /// and only CurrentPageIndex from a CDtDocumentViewModel are acted on, and other properties
        /// or senders are ignored.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void commonStatusViewModelPropertyChangedEventHandler(object i_sender, PropertyChangedEventArgs i_args)
        {
            try
            {
                if (i_sender is CDtCommonStatusViewModel)
                {
                    CDtCommonStatusViewModel statusViewModel = i_sender as CDtCommonStatusViewModel;
                    if (i_args.PropertyName == "Zoom")
                    {
                        // Copies the status view model's zoom so this view model tracks it.
                        this.Zoom = statusViewModel.Zoom;
                    }
                }
                else if (i_sender is CDtDocumentViewModel)
                {
                    CDtDocumentViewModel documentViewModel = i_sender as CDtDocumentViewModel;
                    if (i_args.PropertyName == "CurrentPageIndex")
                    {
                        // On a page change, the cached tocObjIdxs is dropped and the text-creation
                        // toggle released before the new page index is copied in, so neither
                        // carries over from the previous page.
                        this.tocObjIdxs = null;
                        this.UntoggleCreateTextButton();
                        this.CurrentPageIndex = documentViewModel.CurrentPageIndex;
                    }
                }
            }
            catch (LE_Exception e)
            {
                // This runs as an event handler, so exceptions are handled here and not rethrown
                // to whoever raised the event.
                LE_Defines.LogErrorException(e);
                e.HandleException();
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                // Non-LE exceptions are wrapped with GREENBRIGHTNESS passed as the method id.
                LE_Exception newException = new LE_Exception(CLASS_ID, GREENBRIGHTNESS, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                newException.HandleException();
            }
            finally
            {
            }
        }

        /// <summary>
        /// Check if can launch to detail mode or not
        /// </summary>
        /// <returns>Flag whether can launch detail mode or not</returns>
        internal bool CanLaunchDetailMode()
        {
            // Snapshots the current page's object infos into LaunchPageObjectInfos; the result is
            // true whenever GetObjectInfos succeeds, and any exception propagates to the caller.
            try
            {
                Collection<ObjectInfo> objectInfos = this.GetObjectInfos();

                this.LaunchPageObjectInfos = objectInfos;

                return true;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Tears down detail-mode state in order: closes search, resets text-creation flags,
        /// restores the initial default font, drops tocObjIdxs and finalizes any open text box
        /// before search info is cleared.
        /// </summary>
        internal void CloseDetailMode()
        {
            try
            {
                this.CommonViewModel.SearchClosedExecute(null);
                this.IsCreatingText = false;
                this.IsCreateTextEnabled = true;
                this.SetDefaultFont(this.initialDefaultFont);
                this.tocObjIdxs = null;
                // Only an open text box is finalized; with none open, this step is skipped.
                if (this.textBox != null)
                {
                    this.FinalizeTextBox();
                }

                // Clear search result
                this.CommonViewModel.ResetSearchInfo();

                // Settings are written to the detail settings path before ReturnMode hands control
                // back.
                this.CommonViewModel.SaveSettings(LE_CommonViewModel.m_detailUserSettingsPath);
                this.detailMode.EditorParameter.UiUtility.ReturnMode();
            }
            catch (LE_Exception e)
            {
                // LE_Exceptions pass through unchanged; others are wrapped with the
                // CloseDetailMode method id.
                LE_Defines.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.CloseDetailMode, e, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            }
        }

        /// <summary>
        /// With canUndo true, grouping needs at least two selected objects, is recorded for undo
        /// and ends with the new group selected; with canUndo false, the count check, undo
        /// registration and reselection are all skipped.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", MessageId = "groupObjectsCommand")]
        public void GroupObjects(bool canUndo)
        {
            try
            {
                LE_Defines.LogFunctionStart(
                DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, new object[] { canUndo });
                // On a binder page the action stops silently unless CanContinueToCEdit allows it
                // to go on.
                if (this.IsBinderPage() && !this.CanContinueToCEdit)
                {
                    return;
                }

                // ToArray takes a copy, so the command works from a snapshot that later selection
                // changes do not alter.
                int[] selectedObjectIndices = this.DetailPageInfoProperty.SelectedObjectIndex.ToArray();

                if ((selectedObjectIndices.Length <= 1) && (canUndo == true))
                {
                    return;
                }

                int currentPageIndex = this.CommonStatusViewModel.DocumentViewModel.CurrentPageIndex;
                // The command is built for the current page and tagged "Detail"; DoAction applies
                // the change to the PDF model.
                LE_GroupObjectsCommand groupObjectsCommand = new LE_GroupObjectsCommand(
                    currentPageIndex,
                    selectedObjectIndices,
                    this.CommonViewModel.PDFModel,
                    this.CommonStatusViewModel.DocumentViewModel,
                    "Detail");
                LE_GroupObjectsEventArgs groupObjectsEventArgs = new LE_GroupObjectsEventArgs(currentPageIndex, selectedObjectIndices, canUndo);
                groupObjectsCommand.DoAction(groupObjectsEventArgs);

                if (canUndo == true)
                {
                    // Registered only after DoAction has run, so the undo stack never holds a
                    // command that was not applied.
                    this.EditorParameter.UndoRedoManager.AddCommand(groupObjectsCommand);
                }

                // The selection is read again after DoAction but before InitializeObjects rebuilds
                // the object list.
                int[] groupedObjectIndexes = this.DetailPageInfoProperty.SelectedObjectIndex.ToArray();

                // Rebuilds the view's objects from the page's updated object infos.
                this.InitializeObjects(this.GetObjectInfos());

                if (canUndo == true)
                {
                    // The old selection is cleared before the group's index is added, so only the
                    // new group ends up selected.
                    this.DeselectAllObjects(null);

                    // The group's index is taken as largest minus count plus one: for indices {7,
                    // 2, 5}, sorting gives {2, 5, 7}, count 3, largest 7, so the group lands at 7
                    // - 3 + 1 = 5.
                    Array.Sort(groupedObjectIndexes);
                    int itemCount = groupedObjectIndexes.Length;
                    int largestIndex = groupedObjectIndexes[itemCount - 1];
                    this.AddObjectIndex((largestIndex - itemCount) + 1);
                    // The same index is stored on the command object, which is already held by the
                    // undo manager.
                    groupObjectsCommand.GroupedObjectIndex = (largestIndex - itemCount) + 1;

                    // After the deselect and AddObjectIndex, the first selected entry is read back
                    // and its selection border drawn.
                    int groupedObjectIdx = this.DetailPageInfoProperty.SelectedObjectIndex[0];

                    this.DetailWorkPaneViewModel.UpdateSelectionBorder(
                        groupedObjectIdx,
                        true);

                    // The status bar's selection count is refreshed to match the new selection.
                    this.detailMode.DetailStatusBarViewModel.UpdateSelectionCount(null);
                }
            }
            catch (LE_Exception e)
            {
                // LE_Exceptions are rethrown unchanged; others are wrapped with the GroupObjects
                // method id.
                LE_Defines.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.GroupObjects, e, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
                // Runs on every exit, including the early returns, so each start log has a
                // matching end log.
                LE_Defines.LogFunctionEnd(
                DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Ungroups the selected group objects and returns the indices of the objects they
        /// contained, or null when the binder-page guard stops it or no ungroupable object is
        /// selected.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", MessageId = "ungroupObjectsCommand")]
        public int[] UngroupObjects(bool canUndo)
        {
            int[] ungroupedObjectIndexes = null;
            try
            {
                LE_Defines.LogFunctionStart(
                DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, new object[] { canUndo });
                if (this.IsBinderPage() && !this.CanContinueToCEdit)
                {
                    return ungroupedObjectIndexes;
                }

                // Prunes the live selection in place, keeping only group objects whose bounds are
                // not zero. On a removal, both the count and j step back, so the element that
                // shifted into slot j is checked next. For a selection [1, 4, 6] where 4 is not a
                // group, j = 1 removes 4, the list becomes [1, 6], j returns to 1 on the next pass
                // and checks 6.
                int selectedObjectIndicesCount = this.DetailPageInfoProperty.SelectedObjectIndex.Count;
                bool isZeroBounds;
                for (int j = 0; j < selectedObjectIndicesCount; j++)
                {
                    isZeroBounds = false;
                    // Bounds and types are looked up in the page's element arrays by the selected
                    // object's index, not by its position in the selection.
                    isZeroBounds = IsZeroBounds(this.DetailPageInfoProperty.GetElementBounds()[this.DetailPageInfoProperty.SelectedObjectIndex[j]]);
                    if (!((this.DetailPageInfoProperty.GetElementTypes()[this.DetailPageInfoProperty.SelectedObjectIndex[j]] == PdfElementType.Group) && !isZeroBounds))
                    {
                        // Remove is given the value at slot j, so the matching index value is
                        // taken out of the selection.
                        this.DetailPageInfoProperty.SelectedObjectIndex.Remove(this.DetailPageInfoProperty.SelectedObjectIndex[j]);
                        selectedObjectIndicesCount--;
                        j--;
                    }
                }

                int[] selectedObjectIndices = this.DetailPageInfoProperty.SelectedObjectIndex.ToArray();
                // Nothing left to ungroup after pruning, so the method returns null without
                // creating a command.
                if ((selectedObjectIndices.Length < 1) || (selectedObjectIndicesCount < 1))
                {
                    return null;
                }

                int currentPageIndex = this.CommonStatusViewModel.DocumentViewModel.CurrentPageIndex;
                LE_UngroupObjectsCommand ungroupObjectsCommand = new LE_UngroupObjectsCommand(
                        currentPageIndex,
                        selectedObjectIndices,
                        this.CommonViewModel.PDFModel,
                        "Detail",
                        this.CommonStatusViewModel.DocumentViewModel);
                // These event args take canUndo before the indices, the reverse of the group event
                // args.
                LE_UngroupObjectsEventArgs ungroupObjectsEventArgs = new LE_UngroupObjectsEventArgs(currentPageIndex, canUndo, selectedObjectIndices);
                ungroupObjectsCommand.DoAction(ungroupObjectsEventArgs);
                if (canUndo == true)
                {
                    // As with grouping, only undoable calls are put on the undo stack.
                    this.EditorParameter.UndoRedoManager.AddCommand(ungroupObjectsCommand);
                }

                // Rebuilt after DoAction so the object list reflects the page with the group split
                // apart.
                this.InitializeObjects(this.GetObjectInfos());
                if (canUndo == true)
                {
                    // The group's own selection is dropped, and each object it contained is
                    // selected and given a border instead.
                    this.DeselectAllObjects(null);

                    // GetUngroupedObjectIndexes is called again for the bound, the add and the
                    // border on each pass.
                    for (int j = 0; j < ungroupObjectsCommand.GetUngroupedObjectIndexes().Length; j++)
                    {
                        this.AddObjectIndex(ungroupObjectsCommand.GetUngroupedObjectIndexes()[j]);
                        this.DetailWorkPaneViewModel.UpdateSelectionBorder(
                            ungroupObjectsCommand.GetUngroupedObjectIndexes()[j],
                            true);
                    }

                    this.detailMode.DetailStatusBarViewModel.UpdateSelectionCount(null);
                }

                // The ungrouped indices are returned whether or not the call was undoable.
                ungroupedObjectIndexes = ungroupObjectsCommand.GetUngroupedObjectIndexes();
                return ungroupedObjectIndexes;
            }
            catch (LE_Exception e)
            {
                LE_Defines.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.UngroupObjects, e, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
                // Logs ungroupedObjectIndexes, which stays null on either early return.
                LE_Defines.LogFunctionEnd(
                DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, new object[] { ungroupedObjectIndexes });
            }
        }

        /// <summary>
        /// An object counts as zero-sized only when both its height and width round to 0.
        /// Math.Round uses banker's rounding by default, so 0.5 rounds to 0 and 0.6 to 1: a 0.4 by
        /// 0.5 rect is zero, a 0.4 by 0.6 rect is not.
        /// </summary>
        private static bool IsZeroBounds(Rect objectBounds)
        {
            bool? returnValue = new bool?();
            try
            {
                bool isZeroRect = false;
                isZeroRect = (Math.Round(objectBounds.Bottom - objectBounds.Top) == 0) && (Math.Round(objectBounds.Right - objectBounds.Left) == 0);
                returnValue = isZeroRect;
                return returnValue.Value;
            }
            catch (Exception ex)
            {
                if (!returnValue.HasValue)
                {
                    returnValue = false;
                }

                LE_Defines.LogErrorException(ex);
                // This static method cannot read the instance's CommonViewModel, so the last
                // constructor argument is a fixed true instead of the work pane's OLE flag.
                throw new LE_Exception(CLASS_ID, (int)Method_ID.IsZeroBounds, ex, true);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Delete is allowed only when no drag is in progress, no text box is open and an object is
        /// selected; any exception is logged and reported as false, which keeps the command
        /// disabled.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool canExecuteDeleteObjects(object parameter)
        {
            bool result = false;

            try
            {
                if ((this.DetailWorkPaneViewModel.IsDragging == false) && (this.textBox == null))
                {
                    result = this.HasSelectedObject;
                }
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
        /// Deletes the selected objects on the current page as one undoable step. As the execute
        /// delegate of DeleteObjectsCommand, it handles its own exceptions instead of throwing them
        /// to the command.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", MessageId = "deleteObjectsCommand")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void DeleteObjects(object parameter)
        {
            try
            {
                LE_Defines.LogFunctionStart(
                DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, new object[] { parameter });
                // The open-text-box check is repeated here because this public method can be
                // called without going through the can-execute check.
                if (this.textBox != null)
                {
                    return;
                }

                // Same binder-page guard as grouping: stop unless CanContinueToCEdit allows
                // editing.
                if (this.IsBinderPage() && !this.CanContinueToCEdit)
                {
                    return;
                }

                int[] selectedObjectIndices = this.DetailPageInfoProperty.SelectedObjectIndex.ToArray();

                // An empty selection returns quietly, so no empty delete is placed on the undo
                // stack.
                if (selectedObjectIndices.Length < 1)
                {
                    return;
                }

                int currentPageIndex = this.CommonStatusViewModel.DocumentViewModel.CurrentPageIndex;
                LE_DeleteObjectsCommand deleteObjectsCommand = new LE_DeleteObjectsCommand(
                    currentPageIndex,
                    selectedObjectIndices,
                    this.CommonViewModel.PDFModel,
                    this.CommonStatusViewModel.DocumentViewModel,
                    "Detail");
                LE_DeleteObjectsEventArgs deleteObjectsEventArgs = new LE_DeleteObjectsEventArgs(currentPageIndex,selectedObjectIndices);
                deleteObjectsCommand.DoAction(deleteObjectsEventArgs);
                // Unlike grouping and ungrouping, deletion is always registered for undo.
                this.EditorParameter.UndoRedoManager.AddCommand(deleteObjectsCommand);

                // The selection is cleared before the object list is rebuilt, since its indices
                // refer to objects that have just been removed.
                this.DeselectAllObjects(null);
                this.InitializeObjects(this.GetObjectInfos());
                this.detailMode.DetailStatusBarViewModel.UpdateSelectionCount(null);
            }
            catch (LE_Exception e)
            {
                // Exceptions are handled here, LE_Exceptions directly and others after wrapping
                // with the DeleteObjects method id.
                LE_Defines.LogErrorException(e);
                e.HandleException();
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                LE_Exception newException = new LE_Exception(CLASS_ID, (int)Method_ID.DeleteObjects, e, CommonViewModel.WorkPaneManager.IsOleOpen);
                newException.HandleException();
            }
            finally
            {
                LE_Defines.LogFunctionEnd(
                 DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }
    }
}
