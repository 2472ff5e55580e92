/*
 * Runs the detail-mode object edits for the current page: aligning, grouping and ungrouping,
 * z-order changes, cut, copy and paste through the system clipboard, placing the text-creation
 * box, and creating text. Command handlers call the underlying operation and report failures
 * through HandleException, wrapping anything that is not an LE_Exception with a command-specific
 * message code; CanExecute handlers log errors and return false. Page-changing edits run through a
 * command object's DoAction, are then registered with UndoRedoManager, and are followed by
 * rebuilding the object list with InitializeObjects(GetObjectInfos()) and resetting the selection.
 * Clipboard reads and writes are retried once after Thread.Sleep(0) when an ExternalException is
 * thrown. On binder pages, align, cut and paste go ahead only after the confirmation handled by
 * IsBinderPage has set CanContinueToCEdit.
 */
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Editor.Layout.UI.Command;
using Selnevel.elroVo.Editor.Layout.UI.View;
using Selnevel.elroVo.Library.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Media;

namespace Selnevel.elroVo.Editor.Layout.UI.ViewModel
{
    //--------------------------------------------------------------------
    /// <summary>
    /// 詳細編集ステータスビューモデル
    /// </summary>
    //--------------------------------------------------------------------
    public partial class LE_DetailStatusViewModel : CDtViewModelBase, IDisposable
    {
        //--------------------------------------------------------------------
        /// <summary>
        /// Aligns the objects.
        /// </summary>
        /// <param name="objAlignType">オブジェクトアライメントタイプ。</param>
        //--------------------------------------------------------------------
        private void AlignObjects(ObjectAlignmentType objAlignType)
        {
            try
            {
                // is pages in a binder
                if (IsBinderPage() && !CanContinueToCEdit)
                {
                    // IsBinderPage has already shown its confirmation by this point, so reaching
                    // here means the page is in the binder and the user did not answer Yes;
                    // nothing is aligned.
                    return;
                }

                // objIdxs is the list handed to the command and its event args, while the array
                // taken below is the snapshot used to restore the selection after
                // DeselectAllObjects.
                List<int> objIdxs = DetailPageInfoProperty.SelectedObjectIndex;
                // An empty selection returns silently, with no message and no undo entry.
                if (this.DetailPageInfoProperty.SelectedObjectIndex.Count <= 0)
                {
                    return;
                }
                // Selections larger than MAX_SELECTED_OBJECT are refused with a message instead of
                // being aligned; a selection of exactly MAX_SELECTED_OBJECT still passes.
                if (this.DetailPageInfoProperty.SelectedObjectIndex.Count > MAX_SELECTED_OBJECT)
                {
                    LE_MessageBox.ShowMessage("GL_DON_0100_0014", CLASS_ID, LE_CommonConst.MESSAGE_01);
                    return;
                }

                // The snapshot is taken before the command runs, so the same index values can be
                // reselected once the selection has been cleared.
                int[] selectedObjectIndex = this.DetailPageInfoProperty.SelectedObjectIndex.ToArray();

                // The command is built with the current page index and the "Detail" source string,
                // and the event args carry the same page, indexes and alignment type.
                LE_AlignObjectsCommand undoAlignObject = new LE_AlignObjectsCommand(this.CommonStatusViewModel.
                    DocumentViewModel.CurrentPageIndex, objIdxs, this.CommonViewModel.PDFModel,
                    this.CommonStatusViewModel.DocumentViewModel, "Detail");

                LE_AlignObjectsEventArgs alignObjectArgs = new LE_AlignObjectsEventArgs(this.CommonStatusViewModel.
                    DocumentViewModel.CurrentPageIndex, objIdxs, objAlignType);

                //Align objects
                undoAlignObject.DoAction(alignObjectArgs);
                // The command is registered for undo only after DoAction returns, so an alignment
                // that throws leaves no undo entry.
                this.EditorParameter.UndoRedoManager.AddCommand(undoAlignObject);

                // The object list is reloaded from the model after the change, so the cached
                // object info matches the aligned positions.
                Collection<ObjectInfo> objInfos = this.GetObjectInfos();
                this.InitializeObjects(objInfos);
                // Every selection is cleared first so that the loop below can re-add each saved
                // index and redraw its border exactly once.
                this.DeselectAllObjects(null);

                // The same index values are reselected, so alignment must leave the objects at
                // those indexes for the restored selection to cover the aligned objects.
                for (int i = 0; i < selectedObjectIndex.Length; i++)
                {
                    this.AddObjectIndex(selectedObjectIndex[i]);
                    this.DetailWorkPaneViewModel.UpdateSelectionBorder(selectedObjectIndex[i], true);
                }

                // The status bar count is refreshed last, after the selection has been rebuilt.
                this.detailMode.DetailStatusBarViewModel.UpdateSelectionCount(null);
            }
            catch (LE_Exception ex)
            {
                // Errors are not handled here: an LE_Exception is logged and rethrown unchanged,
                // and any other exception is wrapped with MESSAGE_01 and the OLE-open flag, so the
                // calling command reports it.
                LE_Defines.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, LE_CommonConst.MESSAGE_01, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            }
        }

        #region Event
        /// <summary>
        /// Selects all objects command execute.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void selectAllObjectsCommandExecute(object parameter)
        {
            try
            {
                // The start and end log entries use the same type and method name, and the end
                // entry sits in finally, so it is written even when SelectAllObjects throws.
                LE_Defines.LogLocalFunctionStart(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, parameter);
                this.SelectAllObjects();
            }
            catch (LE_Exception ex)
            {
                // The error is shown through HandleException instead of being rethrown, so a
                // failure does not escape the command binding.
                LE_Defines.LogErrorException(ex);
                ex.HandleException();
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                // Unexpected exceptions are reported under MESSAGE_48.
                LE_Exception leException = new LE_Exception(CLASS_ID, LE_CommonConst.MESSAGE_48, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
                leException.HandleException();
            }
            finally
            {
                LE_Defines.LogLocalFunctionEnd(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Selects all objects command can execute.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool selectAllObjectsCanExecute(object parameter)
        {
            // Defaults to false, so if reading the property throws, the command is disabled and
            // the error is only logged; the same pattern is used by every CanExecute handler
            // below.
            bool returnvalue = false;

            try
            {
                // Select-all is enabled only when the current page has at least one object,
                // independent of the current selection.
                returnvalue = this.HasObjectOnCurrentPage;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
            }
            finally
            {
            }

            return returnvalue;
        }

        /// <summary>
        /// Groups the objects command execute.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void groupObjectsCommandExecute(object parameter)
        {
            try
            {
                this.GroupObjects(true);
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                ex.HandleException();
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                // Non-LE exceptions from grouping are reported under MESSAGE_26.
                LE_Exception leException = new LE_Exception(CLASS_ID, LE_CommonConst.MESSAGE_26, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
                leException.HandleException();
            }
            finally
            {
            }
        }

        /// <summary>
        /// Groups the objects can execute.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool groupObjectsCanExecute(object parameter)
        {
            bool returnvalue = false;

            try
            {
                // Grouping is enabled by HasMultipleSelectedObjects, so a single selected object
                // keeps the command disabled.
                returnvalue = this.HasMultipleSelectedObjects;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
            }
            finally
            {
            }

            return returnvalue;
        }

        /// <summary>
        /// Ungroups the objects command execute.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ungroupObjectsCommandExecute(object parameter)
        {
            try
            {
                this.UngroupObjects(true);
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                ex.HandleException();
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                // Non-LE exceptions from ungrouping are reported under MESSAGE_63.
                LE_Exception leException = new LE_Exception(CLASS_ID, LE_CommonConst.MESSAGE_63, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
                leException.HandleException();
            }
            finally
            {
            }
        }

        /// <summary>
        /// Ungroups the objects can execute.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool ungroupObjectsCanExecute(object parameter)
        {
            bool returnvalue = false;

            try
            {
                // Ungrouping depends on HasGroupedObjects rather than on how many objects are
                // selected.
                returnvalue = this.HasGroupedObjects;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
            }
            finally
            {
            }

            return returnvalue;
        }

        /// <summary>
        /// Brings to front command execute.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void bringToFrontCommandExecute(object parameter)
        {
            try
            {
                this.BringToFront();
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                ex.HandleException();
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                // Bring-to-front failures that are not LE_Exception are reported under MESSAGE_06;
                // the other z-order commands use MESSAGE_52, MESSAGE_04 and MESSAGE_50.
                LE_Exception leException = new LE_Exception(CLASS_ID, LE_CommonConst.MESSAGE_06, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
                leException.HandleException();
            }
            finally
            {
            }
        }

        /// <summary>
        /// Brings to front can execute.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool bringToFrontCanExecute(object parameter)
        {
            bool returnvalue = false;

            try
            {
                // Bring to front, send to back, bring forward and send backward all share this
                // HasSelectedObject check, so one selected object is enough to enable them.
                returnvalue = this.HasSelectedObject;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
            }
            finally
            {
            }

            return returnvalue;
        }

        /// <summary>
        /// Sends to back command execute.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void sendToBackCommandExecute(object parameter)
        {
            try
            {
                this.SendToBack();
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                ex.HandleException();
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                LE_Exception leException = new LE_Exception(CLASS_ID, LE_CommonConst.MESSAGE_52, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
                leException.HandleException();
            }
            finally
            {
            }
        }

        /// <summary>
        /// Sends to back can execute.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool sendToBackCanExecute(object parameter)
        {
            bool returnvalue = false;

            try
            {
                returnvalue = this.HasSelectedObject;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
            }
            finally
            {
            }

            return returnvalue;
        }

        /// <summary>
        /// Brings the forward command execute.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void bringForwardCommandExecute(object parameter)
        {
            try
            {
                this.BringForward();
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                ex.HandleException();
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                LE_Exception leException = new LE_Exception(CLASS_ID, LE_CommonConst.MESSAGE_04, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
                leException.HandleException();
            }
            finally
            {
            }
        }

        /// <summary>
        /// Brings the forward can execute.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool bringForwardCanExecute(object parameter)
        {
            bool returnvalue = false;

            try
            {
                returnvalue = this.HasSelectedObject;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
            }
            finally
            {
            }

            return returnvalue;
        }

        /// <summary>
        /// Sends the backward command execute.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void sendBackwardCommandExecute(object parameter)
        {
            try
            {
                this.SendBackward();
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                ex.HandleException();
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                LE_Exception leException = new LE_Exception(CLASS_ID, LE_CommonConst.MESSAGE_50, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
                leException.HandleException();
            }
            finally
            {
            }
        }

        /// <summary>
        /// Sends the backward can execute.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool sendBackwardCanExecute(object parameter)
        {
            bool returnvalue = false;

            try
            {
                returnvalue = this.HasSelectedObject;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
            }
            finally
            {
            }

            return returnvalue;
        }

        /// <summary>
        /// Cuts the objects can execute.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool canExecuteCutObjects(object parameter)
        {
            bool returnvalue = false;

            try
            {
                // While the work pane is dragging, cut stays disabled whatever the selection, so
                // clipboard work cannot begin in the middle of a drag.
                if (!this.DetailWorkPaneViewModel.IsDragging)
                {
                    returnvalue = this.HasSelectedObject;
                }
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
            }
            finally
            {
            }

            return returnvalue;
        }

        /// <summary>
        /// Cuts the objects.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", MessageId = "cutObjectsCommand")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void CutObjects(object parameter)
        {
            try
            {
                // Uses the local-function log pair; the matching end entry is written in finally
                // on every exit, early returns included.
                LE_Defines.LogLocalFunctionStart(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, parameter);

                // is pages in a binder
                if (IsBinderPage() && !CanContinueToCEdit)
                {
                    return;
                }

                // The selection is copied to an array so the indexes stay fixed while the cut
                // command removes those objects.
                int[] objIdxs = this.DetailPageInfoProperty.SelectedObjectIndex.ToArray();
                // With nothing selected, the method returns before the clipboard or the page is
                // touched.
                if (objIdxs.Length < 1)
                {
                    return;
                }
                // オブジェクトで選択された最も上にあるインデックスを取得する
                int topIndex = this.DetailPageInfoProperty.SelectedObjectIndex.Min();

                // The data object carries up to two formats: the private "Selnevel-elroVo-OLE-OBJ"
                // entry holding ClipData information, and Unicode text when the selection yields
                // any.
                IDataObject sendData = new DataObject();
                ClipData data = new ClipData();
                // Bounds are taken for the selected object with the smallest index; for a
                // selection {5, 2, 7}, topIndex is 2 and GetElementBounds()[2] is stored. The
                // editor ID is stored with it, which CanPaste compares against "origEditorID".
                data.setClipboardInformation(DetailPageInfoProperty.GetElementBounds()[topIndex], EditorParameter.Utility.GetEditorID());
                // imgPathFromClipBoard stays null on this path and is passed as null to the cut
                // event args.
                string imgPathFromClipBoard = null;
                sendData.SetData("Selnevel-elroVo-OLE-OBJ", data.ClipboardInformation);

                // A null or empty text result adds no text format, so the clipboard then holds
                // only the private entry.
                string text = LE_GetObjectInfosCommand.GetEditTextString(CommonStatusViewModel.DocumentViewModel.CurrentPageIndex, objIdxs, CommonViewModel.PDFModel, CommonViewModel.TaskScheduler);
                if (!string.IsNullOrEmpty(text))
                {
                    sendData.SetData(DataFormats.UnicodeText, text);
                }

                // If Cut Command execute failed or encounter any issues
                // Using ExternalException to replace COMException type
                // in any OS
                try
                {
                    // The clipboard is filled before the cut runs, so a clipboard failure leaves
                    // the page unchanged. An ExternalException gets one retry after
                    // Thread.Sleep(0); a second failure is rethrown and reported by the outer
                    // handler under MESSAGE_15.
                    Clipboard.SetDataObject(sendData);
                }
                catch (System.Runtime.InteropServices.ExternalException ex)
                {
                    LE_Defines.LogErrorException(ex);
                    Thread.Sleep(0);

                    try
                    {
                        Clipboard.SetDataObject(sendData);
                    }
                    catch (System.Runtime.InteropServices.ExternalException e)
                    {
                        LE_Defines.LogErrorException(e);
                        throw;
                    }
                }


                // Use UndoRedoManager function for the execution
                int currentPageIndex = this.CommonStatusViewModel.DocumentViewModel.CurrentPageIndex;
                // The cut command removes the snapshot indexes on the current page and is
                // registered with UndoRedoManager only if DoAction returns normally.
                LE_CutObjectsCommand cutObjectsCmd = new LE_CutObjectsCommand(currentPageIndex, objIdxs, this.CommonViewModel.PDFModel, this.CommonStatusViewModel.DocumentViewModel, "Detail");
                LE_CutObjectsEventArgs lE_CutObjectsEventArgs = new LE_CutObjectsEventArgs(currentPageIndex, objIdxs, imgPathFromClipBoard);

                cutObjectsCmd.DoAction(lE_CutObjectsEventArgs);
                this.EditorParameter.UndoRedoManager.AddCommand(cutObjectsCmd);

                // The object list is reloaded and the selection cleared because the cut indexes no
                // longer refer to the removed objects.
                this.InitializeObjects(this.GetObjectInfos());

                this.DeselectAllObjects(null);

                this.detailMode.DetailStatusBarViewModel.UpdateSelectionCount(null);
            }
            catch (LE_Exception leex)
            {
                // LE_Exception from the model or a command is logged and shown here rather than
                // rethrown.
                LE_Defines.LogErrorException(leex);
                leex.HandleException();
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                LE_Exception leException = new LE_Exception(CLASS_ID, LE_CommonConst.MESSAGE_15, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
                leException.HandleException();
            }
            finally
            {
                LE_Defines.LogLocalFunctionEnd(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Copies the objects can execute.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool canExecuteCopyObjects(object parameter)
        {
            bool returnvalue = false;

            try
            {
                if (!this.DetailWorkPaneViewModel.IsDragging)
                {
                    returnvalue = this.HasSelectedObject;
                }
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
            }
            finally
            {
            }

            return returnvalue;
        }

        /// <summary>
        /// Copies the objects.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", MessageId = "copyObjectsCommand")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void CopyObjects(object parameter)
        {
            try
            {
                LE_Defines.LogLocalFunctionStart(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, parameter);

                // Copy does not call IsBinderPage, unlike cut, paste and align, so it runs on
                // binder pages without the confirmation.
                int[] objIdxs = this.DetailPageInfoProperty.SelectedObjectIndex.ToArray();
                // An empty selection returns before anything is written to the clipboard.
                if (objIdxs.Length < 1)
                {
                    return;
                }

                // オブジェクトで選択された最も上にあるインデックスを取得する
                int topIndex = this.DetailPageInfoProperty.SelectedObjectIndex.Min();

                IDataObject sendData = new DataObject();
                ClipData data = new ClipData();
                // As in cut, the stored bounds belong to the selected object with the smallest
                // index, stored together with this editor's ID.
                data.setClipboardInformation(this.DetailPageInfoProperty.GetElementBounds()[topIndex], this.EditorParameter.Utility.GetEditorID());
                string imgPathFromClipBoard = null;
                sendData.SetData("Selnevel-elroVo-OLE-OBJ", data.ClipboardInformation);

                int currentPageIndex = this.CommonStatusViewModel.DocumentViewModel.CurrentPageIndex;
                // The same page index is used for text extraction and for the copy command, so
                // both work on the same page.
                string text = LE_GetObjectInfosCommand.GetEditTextString(currentPageIndex, objIdxs, this.CommonViewModel.PDFModel, this.CommonViewModel.TaskScheduler);
                if (!string.IsNullOrEmpty(text))
                {
                    sendData.SetData(DataFormats.UnicodeText, text);
                }

                // The copy command is run with Do() and is not added to UndoRedoManager, so
                // copying leaves no undo step. It runs before the clipboard write, so it has
                // already run when a clipboard failure is reported under MESSAGE_11.
                LE_CopyObjectsCommand undoCopyObject = new LE_CopyObjectsCommand(currentPageIndex, objIdxs, imgPathFromClipBoard, this.CommonViewModel.PDFModel, this.CommonViewModel.TaskScheduler);
                undoCopyObject.Do();

                // If Copy Command execute failed or encounter any issues
                // Using ExternalException to replace COMException type
                // in any OS
                try
                {
                    // Same single retry as cut: one ExternalException is logged and retried after
                    // Thread.Sleep(0), and a second one is rethrown to the outer handler.
                    Clipboard.SetDataObject(sendData);
                }
                catch (System.Runtime.InteropServices.ExternalException ex)
                {
                    LE_Defines.LogErrorException(ex);
                    Thread.Sleep(0);

                    try
                    {
                        Clipboard.SetDataObject(sendData);
                    }
                    catch (System.Runtime.InteropServices.ExternalException e)
                    {
                        LE_Defines.LogErrorException(e);
                        throw;
                    }
                }
            }
            catch (LE_Exception leex)
            {
                LE_Defines.LogErrorException(leex);
                leex.HandleException();
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                LE_Exception leException = new LE_Exception(CLASS_ID, LE_CommonConst.MESSAGE_11, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
                leException.HandleException();
            }
            finally
            {
                LE_Defines.LogLocalFunctionEnd(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Paste is allowed only when search mode is off, no drag is in progress, the clipboard's
        /// private entry is a Hashtable whose "origEditorID" equals this editor's ID, and the model
        /// reports copied data. For example, data written by an editor with a different ID returns
        /// false even though the format is present.
        /// </summary>
        internal bool CanPaste()
        {
            bool returnvalue = false;
            if (!CommonViewModel.IsSearch && !DetailWorkPaneViewModel.IsDragging)
            {
                bool checkClipData = false;
                if (Clipboard.ContainsData("Selnevel-elroVo-OLE-OBJ"))
                {
                    // The as-cast gives null for anything that is not a Hashtable, which leaves
                    // checkClipData false instead of throwing.
                    Hashtable hashtable = Clipboard.GetData("Selnevel-elroVo-OLE-OBJ") as Hashtable;
                    if (hashtable != null)
                    {
                        string strID = this.EditorParameter.Utility.GetEditorID();
                        // A missing "origEditorID" key reads as null, and the static string.Equals
                        // compares it without throwing, so the match simply fails.
                        if (string.Equals((string)hashtable["origEditorID"], strID))
                        {
                            checkClipData = true;
                        }
                    }
                }

                if (checkClipData)
                {
                    // The model is asked for copied data only after every clipboard check has
                    // passed.
                    returnvalue = LE_HasCopiedDataCommand.HasCopiedData(CommonViewModel.PDFModel, CommonViewModel.TaskScheduler);
                }
            }
            return returnvalue;
        }

        /// <summary>
        /// Pastes the objects can execute.
        /// </summary>
        /// <param name="i_parameter">The parameter.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool canExecutePasteObjects(object i_parameter)
        {
            bool returnvalue = false;

            try
            {
                // Clipboard access inside CanPaste can throw; the error is caught and logged here,
                // and the command stays disabled.
                returnvalue = CanPaste();
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
            }
            finally
            {
            }

            return returnvalue;
        }

        /// <summary>
        /// Pastes the objects.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", MessageId = "pasteObjectsCommand")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void PasteObjects(object parameter)
        {
            // Both variables are declared outside the try block so that finally can choose what to
            // reselect; undoPasteObjects is non-null as soon as it is constructed, even if
            // DoAction later throws.
            LE_PasteObjectsCommand undoPasteObjects = null;
            int[] selectedObjectsIdxs = null;
            try
            {
                // Paste uses LogFunctionStart and LogFunctionEnd, unlike the local-function log
                // calls in cut and copy.
                LE_Defines.LogFunctionStart(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, parameter);

                //use undo redo mechanism
                int currentPageIndex = this.CommonStatusViewModel.DocumentViewModel.CurrentPageIndex;
                // The selection snapshot is taken before the binder check, so an early return
                // still lets finally restore the original selection.
                selectedObjectsIdxs = this.DetailPageInfoProperty.SelectedObjectIndex.ToArray();

                // is pages in a binder
                if (IsBinderPage() && !CanContinueToCEdit)
                {
                    // Returning here still runs finally, which reloads the objects and reselects
                    // either tocObjIdxs, when it is set, or the snapshot.
                    return;
                }

                IDataObject pasteData = null;
                // If Paste Command execute failed or encounter any issues
                // Using ExternalException to replace COMException type
                // in any OS 
                try
                {
                    // Reading the clipboard gets the same single retry after Thread.Sleep(0); a
                    // second ExternalException ends up as MESSAGE_40.
                    pasteData = Clipboard.GetDataObject();
                }
                catch (System.Runtime.InteropServices.ExternalException ex)
                {
                    LE_Defines.LogErrorException(ex);
                    Thread.Sleep(0);
                    try
                    {
                        pasteData = Clipboard.GetDataObject();
                    }
                    catch (System.Runtime.InteropServices.ExternalException e)
                    {
                        LE_Defines.LogErrorException(e);
                        throw;
                    }
                }

                // A null data object skips the paste, and finally still rebuilds the objects and
                // restores the selection.
                if (pasteData != null)
                {
                    // Without the private format nothing is pasted; plain text from the clipboard
                    // is not used on this path.
                    if (!pasteData.GetFormats(false).Contains("Selnevel-elroVo-OLE-OBJ"))
                    {
                        return;
                    }

                    // The entry must be a Hashtable with "filePath" and four double bound values.
                    // A missing key makes ToString throw, and a value that is not a boxed double
                    // makes the cast throw, so either is reported under MESSAGE_40 without any
                    // undo entry.
                    Hashtable copyObjectInformation = (Hashtable)pasteData.GetData("Selnevel-elroVo-OLE-OBJ");
                    string imgPathFromClipBoard = copyObjectInformation["filePath"].ToString();
                    // The Rect is built in X, Y, Width, Height order from the stored bounds of the
                    // copied object.
                    Rect objectBound = new Rect((double)copyObjectInformation["objectBoundX"],
                        (double)copyObjectInformation["objectBoundY"],
                        (double)copyObjectInformation["objectBoundWidth"],
                        (double)copyObjectInformation["objectBoundHeight"]);

                    // The command receives the pre-paste selection and the "Detail" source string;
                    // it is registered for undo only after DoAction returns.
                    undoPasteObjects = new LE_PasteObjectsCommand(currentPageIndex,
                        selectedObjectsIdxs, this.CommonViewModel.PDFModel,
                        this.CommonStatusViewModel.DocumentViewModel, "Detail");

                    LE_PasteObjectsEventArgs pasteObjectsArgs = new LE_PasteObjectsEventArgs(currentPageIndex,
                        imgPathFromClipBoard, objectBound);
                    undoPasteObjects.DoAction(pasteObjectsArgs);
                    this.EditorParameter.UndoRedoManager.AddCommand(undoPasteObjects);
                }
            }
            catch (LE_Exception leex)
            {
                LE_Defines.LogErrorException(leex);
                leex.HandleException();
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                LE_Exception leException = new LE_Exception(CLASS_ID, LE_CommonConst.MESSAGE_40, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
                leException.HandleException();
            }
            finally
            {
                // This always runs: the objects are reloaded, the selection is cleared, and then
                // new objects are reselected. Priority is the newly added objects of the paste
                // command, then tocObjIdxs, then the pre-paste selection; for example, an early
                // binder-page return with tocObjIdxs null reselects the original indexes.
                Collection<ObjectInfo> objInfos = this.GetObjectInfos();
                this.InitializeObjects(objInfos);
                this.DeselectAllObjects(null);
                int[] selected = null;
                if (undoPasteObjects != null)
                {
                    selected = undoPasteObjects.GetNewlyAddedObjects();
                }
                else if (tocObjIdxs != null)
                {
                    selected = tocObjIdxs;
                }
                else
                {
                    selected = selectedObjectsIdxs;
                }
                // A null result adds nothing, so the selection stays empty.
                if (selected != null)
                {
                    for (int i = 0; i < selected.Length; i++)
                    {
                        this.AddObjectIndex(selected[i]);
                        this.DetailWorkPaneViewModel.UpdateSelectionBorder(selected[i], true);
                    }
                }

                this.detailMode.DetailStatusBarViewModel.UpdateSelectionCount(null);
                LE_Defines.LogFunctionEnd(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        #endregion

        //--------------------------------------------------------------------
        /// <summary>
        /// Sets the create text box position.
        /// </summary>
        /// <param name="scaleGridPoint">The scale grid point.</param>
        //--------------------------------------------------------------------
        private void SetCreateTextBoxPosition(Point scaleGridPoint)
        {
            try
            {
                // Width is the wider of the two formatted sample strings and height comes from the
                // ALPHA sample; together they are the box size used to keep the box inside the
                // image.
                double width = Math.Max(textBox.GetFormattedText(LE_CommonConst.NORTH).Width, textBox.GetFormattedText(LE_CommonConst.ALPHA).Width);
                double height = textBox.GetFormattedText(LE_CommonConst.ALPHA).Height;

                // createTextPos keeps the unscaled point, while renderPoint is that point
                // multiplied by ScaleOle; for example, (100, 50) at scale 2 becomes (200, 100).
                createTextPos.X = scaleGridPoint.X;
                createTextPos.Y = scaleGridPoint.Y;

                renderPoint.X = scaleGridPoint.X * WorkPaneManager.ScaleOle.ScaleX;
                renderPoint.Y = scaleGridPoint.Y * WorkPaneManager.ScaleOle.ScaleY;

                // leftSpace is the room between the scaled point and the image's right edge, and
                // topSpace the room down to its bottom edge.
                double leftSpace = ImageWidth - (scaleGridPoint.X * WorkPaneManager.ScaleOle.ScaleX);
                double topSpace = ImageHeight - (scaleGridPoint.Y * WorkPaneManager.ScaleOle.ScaleY);

                // Each axis with too little room, including exactly enough, is clamped: the render
                // coordinate becomes image size minus box size, and createTextPos is recomputed by
                // dividing by the scale. For example, ImageWidth 800, scale 2, X 390 gives render
                // X 780 and room 20; with width 60, render X becomes 740 and createTextPos.X
                // becomes 370.
                if ((leftSpace <= width) || (topSpace <= height))
                {

                    Point renderMax = new Point(ImageWidth, ImageHeight);
                    if (leftSpace <= width)
                    {
                        renderPoint.X = renderMax.X - width;

                        Point tmpCanvasPoint = new Point(renderPoint.X, 0);
                        createTextPos.X = tmpCanvasPoint.X / WorkPaneManager.ScaleOle.ScaleX;
                    }
                    if (topSpace <= height)
                    {
                        renderPoint.Y = renderMax.Y - height;

                        Point tmpCanvasPoint = new Point(0, renderPoint.Y);
                        createTextPos.Y = tmpCanvasPoint.Y / WorkPaneManager.ScaleOle.ScaleY;
                    }
                }

                // Only the on-screen X is shifted left by half the text box's ActualWidth, after
                // clamping; createTextPos is not shifted.
                renderPoint.X = renderPoint.X - (textBox.ActualWidth / 2.0d);
                // A new TranslateTransform is assigned on each call, replacing the previous
                // placement.
                textBox.RenderTransform = new TranslateTransform(renderPoint.X, renderPoint.Y);
            }
            catch (LE_Exception ex)
            {
                // Errors are rethrown to the caller; non-LE exceptions are wrapped under
                // MESSAGE_53.
                LE_Defines.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, LE_CommonConst.MESSAGE_53, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Determines whether [is binder page].
        /// </summary>
        internal bool IsBinderPage()
        {
            // Returns true when the current page index is among GetBinderPages(). As a side
            // effect, while CanContinueToCEdit is false it asks GL_DON_0100_0136 and sets the flag
            // on Yes, so callers must call this before reading the flag, as in IsBinderPage() &&
            // !CanContinueToCEdit. Once the flag is true, the dialog is skipped.
            bool returnvalue = false;

            try
            {
                var binderpages = GetBinderPages();
                int index = CommonStatusViewModel.DocumentViewModel.CurrentPageIndex;
                if (binderpages.Contains(index))
                {
                    returnvalue = true;
                    if (!CanContinueToCEdit)
                    {
                        if (LE_MessageBox.ShowMessage("GL_DON_0100_0136") == DtMessageResult.Yes)
                        {
                            CanContinueToCEdit = true;
                        }
                    }
                }
                // Returns true for a binder page even when the user declined; callers decide from
                // CanContinueToCEdit.
                return returnvalue;
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                // Non-LE exceptions are wrapped with Method_ID.IsBinderPage as the message number.
                throw new LE_Exception(CLASS_ID, (int)Method_ID.IsBinderPage, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
                // Only the end log is written; this method has no matching start entry.
                LE_Defines.LogLocalFunctionEnd(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Creates the text command.
        /// </summary>
        private void CreateTextCommand()
        {
            try
            {
                // The font baseline, given by FontFamily.Baseline as a fraction of the em size, is
                // converted from screen to page units and added, moving createTextPos.Y from the
                // box top down to the baseline. For example, FontSize 24, ScaleY 2 and Baseline
                // 0.9 give 10.8. The field is changed in place, so each call adds the offset
                // again.
                double pointSize = (textBox.FontSize / WorkPaneManager.ScaleOle.ScaleY * textBox.FontFamily.Baseline);
                createTextPos.Y +=pointSize;

                // Text falls back to the text box content only when Text is null or empty.
                if (string.IsNullOrEmpty(Text))
                {
                    Text = textBox.Text;
                }

                double fontSize = this.DetailRibbonVM.ParsedFontSize;
                // A NaN ribbon size means no usable size was parsed, so the font setting for
                // created text is used instead.
                if (double.IsNaN(this.DetailRibbonVM.ParsedFontSize))
                {
                    fontSize = this.CommonViewModel.FontSettingForCreateText.FontSize;
                }

                // The command is run with DoAction and then registered for undo, so a failed
                // creation leaves no undo entry.
                LE_CreateTextCommand pageTextCommand = new LE_CreateTextCommand(CommonStatusViewModel.DocumentViewModel.CurrentPageIndex,
                    CommonViewModel.PDFModel, CommonStatusViewModel.DocumentViewModel, "Detail");

                LE_CreateTextEventArgs pageTextArgs = new LE_CreateTextEventArgs(CommonStatusViewModel.DocumentViewModel.CurrentPageIndex,
                    Text, DetailRibbonVM.CurrentFontName,
                    fontSize, IsFontBoldChecked, IsFontItalicChecked, createTextPos, CDtDataConvertCommon.ConvertToRGBColor(DetailRibbonVM.CurrentFontColor));

                pageTextCommand.DoAction(pageTextArgs);
                EditorParameter.UndoRedoManager.AddCommand(pageTextCommand);

                // When the created text's font name differs from the ribbon's current font,
                // isCreatedTextFontNameChanged is set; it is not cleared here.
                if (this.DetailRibbonVM.CurrentFontName != pageTextCommand.CreatedTextFontName)
                {
                    this.isCreatedTextFontNameChanged = true;
                }

                // Objects are reloaded so the new text is listed; the selection is left unchanged.
                this.InitializeObjects(this.GetObjectInfos());
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                // Text is cleared on any LE_Exception, so the next attempt reads the text box
                // again.
                Text = string.Empty;
                if (ex.InnerException is CDtPdfModelException)
                {
                    // The model error code is compared as a string against 244, formatted with the
                    // invariant culture. A match shows GL_DON_0100_0010 and restores PrevFontName
                    // without rethrowing; any other code or inner exception is rethrown.
                    string msgNum244 = 244.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    if (((CDtPdfModelException)ex.InnerException).CpdflErrorCode.Equals(msgNum244))
                    {
                        LE_MessageBox.ShowMessage("GL_DON_0100_0010", CLASS_ID, LE_CommonConst.MESSAGE_66);
                        this.DetailRibbonVM.SetCurrentFontName(this.DetailRibbonVM.PrevFontName);
                    }
                    else
                    {
                        throw;
                    }
                }
                else
                {
                    throw;
                }
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                // Other exceptions are wrapped with CLASS_ID passed for both identifier arguments.
                throw new LE_Exception(CLASS_ID, CLASS_ID, ex, CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            }
        }
    }
}
