/*
 * Selection, keyboard moves, copy-by-move, z-order changes and alignment for the objects on the
 * current page of the detail editor, with the page model rebuilt after each change. Each editing
 * method copies the selected indices out of DetailPageInfoProperty and builds an undoable command
 * for the current page. It runs the command with DoAction and registers it with the undo/redo
 * manager. It then calls GetObjectInfos, InitializeObjects and DeselectAllObjects in that order,
 * and re-adds the resulting indices with their selection borders. GetObjectInfos removes nested
 * groups only once per page, keeping the done pages in ungroupedNestedObjectPageIndices until
 * ClearNestedGroupCount resets that list. Most methods log an error and rethrow an LE_Exception
 * unchanged, while any other exception is wrapped in a new LE_Exception with a method-specific
 * message ID.
 */
namespace Selnevel.elroVo.Editor.Layout.UI.ViewModel {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using Selnevel.elroVo.CommonUI.MVVMToolKit;
    using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
    using Selnevel.elroVo.Editor.Integrate.Editor.Common;
    using Selnevel.elroVo.Editor.Layout.UI.Command;

    /// <summary>
    /// LE_DetailStatusViewModel
    /// </summary>
    public partial class LE_DetailStatusViewModel : CDtViewModelBase, IDisposable
    {
        #region Move
        #region Move Image

        /// <summary>
        /// Moves the objects on key command.
        /// </summary>
        /// <param name="key">The key.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void MoveObjectsOnKeyCommand(Key key)
        {
            double moveStep;
            LE_WorkpaneManager.ObjectPosition newMargin;
            try
            {
                // Holding either Ctrl key gives a fine step of 1, otherwise the step is 5. For
                // example, Ctrl+Left gives an offset of (-1, 0) and a plain Down gives (0, 5).
                moveStep = Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl) ? 1 : 5;
                newMargin = new LE_WorkpaneManager.ObjectPosition() { X = 0.0, Y = 0.0 };
                // Any key other than the four arrows leaves the offset at (0, 0). That zero offset
                // is still stored, and the move can still run with it.
                if (Key.Up == key)
                {
                    newMargin.Y = -moveStep;
                }
                else if (Key.Down == key)
                {
                    newMargin.Y = moveStep;
                }
                else if (Key.Left == key)
                {
                    newMargin.X = -moveStep;
                }
                else if (Key.Right == key)
                {
                    newMargin.X = moveStep;
                }

                // The offset is passed to MoveObjectsCommand through the shared
                // WorkPaneManager.ObjPosition rather than as an argument, so it must be stored
                // before that method is reached.
                WorkPaneManager.ObjPosition = newMargin;
                // Runs before the edit-area check, and that order is kept here: the outermost
                // index is set first, then the moved bounds are tested.
                this.detailMode.DetailWorkPaneViewModel.SetOuterMostIndex();
                // The move runs only when the shifted bounds stay inside the edit area. Otherwise
                // the key press leaves the page unchanged.
                if (this.DetailWorkPaneViewModel.IsMovedBoundWithinEditArea())
                {
                    this.MoveObjectsCommand();
                }
            }
            catch (LE_Exception leexp)
            {
                // This method is the end of the error chain. An LE_Exception from the move is
                // logged and handled here instead of being rethrown, so no exception reaches the
                // key handler.
                LE_Defines.LogErrorException(leexp);
                leexp.HandleException();
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                // Any other exception is wrapped with LE_MOVEOBJECTSONKEYERR and then handled in
                // the same way.
                LE_Exception let = new LE_Exception(CLASS_ID, (int)LE_ErrorMessageID.LE_MOVEOBJECTSONKEYERR, ex, this.CommonViewModel.WorkPaneManager.IsOleOpen);
                let.HandleException();
            }
        }

        /// <summary>
        /// Moves the objects command.
        /// </summary>
        internal void MoveObjectsCommand()
        {
            int[] objectIndexes = null;
            int index;

            try
            {
                LE_Defines.LogLocalFunctionStart(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);
                // The selection is copied into an array because the finally block clears
                // SelectedObjectIndex through DeselectAllObjects. It then re-adds these same
                // indices from the copy.
                objectIndexes = this.DetailPageInfoProperty.SelectedObjectIndex.ToArray();
                // With nothing selected the method returns at once. The finally block still runs,
                // so the page objects are reloaded and the selection is cleared anyway.
                if (objectIndexes.Length == 0)
                {
                    return;
                }
                else if (IsBinderPage() == true && this.CanContinueToCEdit == false)
                {
                    return;
                }
                // The offset is read back from ObjPosition, which the caller set beforehand. For
                // example, (5, 0) shifts every selected object 5 units to the right.
                double x = (double)WorkPaneManager.ObjPosition.X;
                double y = (double)WorkPaneManager.ObjPosition.Y;

                int pageIndex = this.CommonStatusViewModel.DocumentViewModel.CurrentPageIndex;
                // The command is bound to the current page, the selected indices, the PDF model
                // and the document view model. It is tagged "Detail".
                LE_MoveObjectsCommand move = new LE_MoveObjectsCommand(
                    pageIndex,
                    objectIndexes,
                    this.CommonViewModel.PDFModel,
                    this.CommonStatusViewModel.DocumentViewModel,
                    "Detail");

                LE_MoveObjectsEventArgs eventArgs = new LE_MoveObjectsEventArgs(pageIndex, objectIndexes, x, y);
                // DoAction applies the move. AddCommand then makes it undoable, so a move that
                // throws in DoAction is never registered.
                move.DoAction(eventArgs);

                EditorParameter.UndoRedoManager.AddCommand(move);
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                // An LE_Exception passes through unchanged. Anything else is wrapped below with
                // LE_MOVEOBJECTSERR.
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)LE_ErrorMessageID.LE_MOVEOBJECTSERR, ex, this.CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
                // The finally block runs on every exit, including the early returns and thrown
                // errors. InitializeObjects must run before AddObjectIndex, because AddObjectIndex
                // checks each index against the rebuilt ObjectCount.
                Collection<ObjectInfo> info = this.GetObjectInfos();
                this.InitializeObjects(info);
                this.DeselectAllObjects(null);
                // The same indices are selected again after the move. Any index outside the new
                // object count is dropped by AddObjectIndex, but UpdateSelectionBorder is still
                // called for it.
                for (index = 0; index < objectIndexes.Length; index++)
                {
                    this.AddObjectIndex(objectIndexes[index]);
                    this.DetailWorkPaneViewModel.UpdateSelectionBorder(objectIndexes[index], true);
                }

                // The status bar count is refreshed only after the selection has been rebuilt, so
                // it shows the final number.
                this.detailMode.DetailStatusBarViewModel.UpdateSelectionCount(null);
                LE_Defines.LogLocalFunctionEnd(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }
        #endregion
        #region MoveCopyObjectsCommand
        /// <summary>
        /// Moves objects copy command.
        /// </summary>
        internal void MoveCopyObjectsCommand()
        {
            // mcopy stays null until the command is built. The finally block uses this to choose
            // between selecting the new copies and selecting the original indices.
            LE_MoveCopyObjectsCommand mcopy = null;
            int[] objectIndexes = null;
            int i;

            try
            {
                LE_Defines.LogLocalFunctionStart(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);
                // Copied for the same reason as in MoveObjectsCommand: the finally block clears
                // the live selection list before reselecting.
                objectIndexes = this.DetailPageInfoProperty.SelectedObjectIndex.ToArray();
                if (objectIndexes.Length == 0)
                {
                    return;
                }
                else if (IsBinderPage() == true && this.CanContinueToCEdit == false)
                {
                    return;
                }
                //146414: Set the Clipboard with one of the selection element data (First).
                int copyIndex = objectIndexes.Min();
                // The offset comes from ObjPosition, as in MoveObjectsCommand. The copies are
                // placed at that offset from the originals.
                double x = (double)WorkPaneManager.ObjPosition.X;
                double y = (double)WorkPaneManager.ObjPosition.Y;
                // The clipboard payload is built before the copy runs. It is only placed on the
                // clipboard after the copy has succeeded and been registered for undo.
                IDataObject data = new DataObject();
                ClipData clipData = new ClipData();
                // Only the bounds of the lowest selected index are put on the clipboard, together
                // with the editor ID, under the "Selnevel-elroVo-OLE-OBJ" format. This holds however
                // many objects are selected.
                clipData.setClipboardInformation(this.DetailPageInfoProperty.GetElementBounds()[copyIndex], this.EditorParameter.Utility.GetEditorID());
                data.SetData("Selnevel-elroVo-OLE-OBJ", clipData.ClipboardInformation);

                int pageIndex = this.CommonStatusViewModel.DocumentViewModel.CurrentPageIndex;
                mcopy = new LE_MoveCopyObjectsCommand(
                    pageIndex,
                    objectIndexes,
                    this.CommonViewModel.PDFModel,
                    this.CommonStatusViewModel.DocumentViewModel,
                    "Detail");

                LE_MoveCopyObjectsEventArgs eventArgs = new LE_MoveCopyObjectsEventArgs(pageIndex, objectIndexes, x, y);
                // DoAction creates the copies at the offset. Their new indices are read later in
                // the finally block through GetNewlyAddedObjects.
                mcopy.DoAction(eventArgs);

                // The copy is registered for undo before the clipboard write. A later clipboard
                // failure therefore leaves the copy on the page and undoable, while the method
                // still throws.
                EditorParameter.UndoRedoManager.AddCommand(mcopy);

                try
                {
                    // Clipboard.SetDataObject throws ExternalException when the clipboard cannot
                    // be opened. It is retried once after Thread.Sleep(0), which gives up the rest
                    // of the thread's time slice.
                    Clipboard.SetDataObject(data);
                }
                catch (ExternalException exp)
                {
                    LE_Defines.LogErrorException(exp);
                    Thread.Sleep(0);
                    try
                    {
                        Clipboard.SetDataObject(data);
                    }
                    catch (ExternalException extExp)
                    {
                        LE_Defines.LogErrorException(extExp);
                        // A second failure is rethrown. Because it is not an LE_Exception, the
                        // outer handler wraps it as COPYOBJECTSERR.
                        throw;
                    }
                }

            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)LE_ErrorMessageID.COPYOBJECTSERR, ex, this.CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
                // The same rebuild as in MoveObjectsCommand runs on every exit: the objects are
                // reloaded, the page info is rebuilt and the selection is cleared.
                Collection<ObjectInfo> info = this.GetObjectInfos();
                this.InitializeObjects(info);
                this.DeselectAllObjects(null);
                // objectIndexes is null only when an error occurs before the selection is read. In
                // that case nothing is reselected.
                if (null != objectIndexes)
                {
                    int[] selectedIdxes = null;
                    // Once the command exists, the selection moves to the newly added copies.
                    // After an early return, mcopy is still null and the original indices are
                    // selected again.
                    if (null != mcopy)
                    {
                        selectedIdxes = mcopy.GetNewlyAddedObjects();
                    }
                    else
                    {
                        selectedIdxes = objectIndexes;
                    }

                    for (i = 0; i < selectedIdxes.Length; i++)
                    {
                        this.AddObjectIndex(selectedIdxes[i]);
                        this.DetailWorkPaneViewModel.UpdateSelectionBorder(selectedIdxes[i], true);
                    }
                }

                this.detailMode.DetailStatusBarViewModel.UpdateSelectionCount(null);
                LE_Defines.LogLocalFunctionEnd(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }
        #endregion
        #endregion
        #region Object Infomartion

        /// <summary>
        /// Gets the object infos of the current page.
        /// </summary>
        /// <returns>The object infos.</returns>
        internal Collection<ObjectInfo> GetObjectInfos()
        {
            try
            {
                //Before getting the Object information of the page 
                //we need to make sure the nested group got removed
                if (this.ungroupedNestedObjectPageIndices == null)
                {
                    // The list is created on first use, because ClearNestedGroupCount sets it back
                    // to null.
                    this.ungroupedNestedObjectPageIndices = new List<int>();
                }

                // Nested groups are removed at most once per page index until the list is cleared.
                // For example, visiting page 3 twice runs LE_RemoveNestedGroupsCommand only on the
                // first visit.
                if (!this.ungroupedNestedObjectPageIndices.Contains(this.CommonStatusViewModel.DocumentViewModel.CurrentPageIndex))
                {
                    LE_RemoveNestedGroupsCommand.Invoke(this.CommonStatusViewModel.DocumentViewModel.CurrentPageIndex,
                        this.CommonViewModel);
                    // The page is recorded only after Invoke returns. A removal that throws is
                    // therefore tried again on the next call.
                    this.ungroupedNestedObjectPageIndices.Add(this.CommonStatusViewModel.DocumentViewModel.CurrentPageIndex);
                }

                // A fresh object list for the current page is read from the PDF model each time.
                // Callers pass it straight to InitializeObjects.
                return LE_GetObjectInfosCommand.GetObjectInfos(this.CommonViewModel.PDFModel, this.CommonStatusViewModel.DocumentViewModel.CurrentPageIndex, this.CommonViewModel.TaskScheduler);
            }
            catch (LE_Exception leexp)
            {
                LE_Defines.LogErrorException(leexp);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                // Non-LE exceptions are wrapped with LE_GETOBJECTSERR.
                throw new LE_Exception(CLASS_ID, (int)LE_ErrorMessageID.LE_GETOBJECTSERR, ex, this.CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Initializes the objects.
        /// </summary>
        /// <param name="objectDetails">The object details.</param>
        /// <returns>number of objects.</returns>
        internal int InitializeObjects(Collection<ObjectInfo> objectDetails)
        {
            int numberOfObjects = 0;
            try
            {
                // A null list counts as zero objects, so the page info and the geometry array are
                // built empty instead of failing.
                numberOfObjects = null == objectDetails ? 0 : objectDetails.Count;
                // The previous DetailPageInfo, including the selection stored on it, is replaced
                // by one built from the new list.
                DetailPageInfo detailPageInfo = this.ObjectInfoToDetailPageInfo(objectDetails);
                this.DetailPageInfoProperty = detailPageInfo;

                // One geometry slot is allocated per top-level object, with every element null.
                // DeselectAllObjects later clears this same array.
                this.WorkPaneManager.SetRectGeometry(new RectangleGeometry[numberOfObjects]);
                // Search matches are cleared every time the object list is rebuilt.
                this.CommonViewModel.ClearSearchMatches();
            }
            catch (LE_Exception leexp)
            {
                LE_Defines.LogErrorException(leexp);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)LE_ErrorMessageID.LE_INITOBJECTSERR, ex, this.CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            }

            // The count covers top-level objects only. Children inside groups are not included.
            return numberOfObjects;
        }

        /// <summary>
        /// Clears the pages whose nested groups were removed.
        /// </summary>
        internal void ClearNestedGroupCount()
        {
            try
            {
                // After the reset, the next GetObjectInfos call removes nested groups again for
                // each page it reads.
                if (ungroupedNestedObjectPageIndices != null)
                {
                    //Data to be cleared while saving the detail
                    ungroupedNestedObjectPageIndices.Clear();
                    ungroupedNestedObjectPageIndices = null;
                }
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                // Unlike the other methods, every exception here is wrapped, including an
                // LE_Exception.
                throw new LE_Exception(CLASS_ID, (int)LE_ErrorMessageID.LE_CLEARNESTEDGROUPCOUNTERR, ex, this.CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {

            }
        }

        /// <summary>
        /// ObjectInfoToes the detail page info.
        /// </summary>
        /// <param name="objectInfos">The object infos.</param>
        /// <returns></returns>
        private DetailPageInfo ObjectInfoToDetailPageInfo(Collection<ObjectInfo> objectInfos)
        {
            DetailPageInfo detailPageInfo = null;
            try
            {
                // The conversion is recursive. Each object's child Objects become its own child
                // DetailPageInfo, and a null child list becomes an empty child with ObjectCount 0.
                detailPageInfo = new DetailPageInfo();
                var objectCount = null == objectInfos ? 0 : objectInfos.Count;
                detailPageInfo.ObjectCount = objectCount;
                // Four parallel arrays are sized to the object count. Position i in each array
                // describes the same object.
                detailPageInfo.SetElementBounds(new Rect[objectCount]);
                detailPageInfo.SetTextObjectCount(new int[objectCount]);
                detailPageInfo.SetElementTypes(new PdfElementType[objectCount]);
                detailPageInfo.SetGroupInfo(new DetailPageInfo[objectCount]);
                for (int i = 0; i < objectCount; i++)
                {
                    detailPageInfo.GetElementTypes()[i] = objectInfos[i].ElementType;
                    detailPageInfo.GetElementBounds()[i] = objectInfos[i].Bounds;
                    // The child info is built before the text count, because UpdateTextObjectCount
                    // reads GetGroupInfo()[i] for group objects.
                    detailPageInfo.GetGroupInfo()[i] = this.ObjectInfoToDetailPageInfo(objectInfos[i].Objects);
                    // This step depends on the element type and group info at index i already
                    // being filled in.
                    detailPageInfo.GetTextObjectCount()[i] = this.UpdateTextObjectCount(detailPageInfo, i);
                }

                return detailPageInfo;
            }
            catch (LE_Exception leexp)
            {
                LE_Defines.LogErrorException(leexp);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                // Non-LE exceptions from the conversion are wrapped with LE_GETTEXTOBJECTSERR.
                throw new LE_Exception(CLASS_ID, (int)LE_ErrorMessageID.LE_GETTEXTOBJECTSERR, ex, this.CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            }

        }

        /// <summary>
        /// Updates the text object count.
        /// </summary>
        /// <param name="detailPageInfo">The detail page info.</param>
        /// <param name="objectIndex">Index of the object.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", MessageId = "detailPageInfo")]
        private int UpdateTextObjectCount(DetailPageInfo detailPageInfo, int objectIndex)
        {
            int numberOfTextObjects = 0;
            try
            {
                // A Text object counts as 1, a Group counts the sum of its children, and any other
                // type counts as 0. For example, a group holding one text, one image and a
                // subgroup of two texts gives 1 + 0 + 2 = 3.
                PdfElementType elementType = detailPageInfo.GetElementTypes()[objectIndex];
                switch (elementType)
                {
                    case PdfElementType.Text:
                        numberOfTextObjects++;
                        break;
                    case PdfElementType.Group:
                        // The recursion goes through the group's child DetailPageInfo, using the
                        // child's own indices from 0 to ObjectCount - 1.
                        for (int index = 0; index < detailPageInfo.GetGroupInfo()[objectIndex].ObjectCount; index++)
                        {
                            numberOfTextObjects = numberOfTextObjects + this.UpdateTextObjectCount(detailPageInfo.GetGroupInfo()[objectIndex], index);
                        }

                        break;
                }
            }
            catch (LE_Exception leexp)
            {
                LE_Defines.LogErrorException(leexp);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                // Non-LE exceptions are wrapped with SET_OBJECT_DETAIL_ERR.
                throw new LE_Exception(CLASS_ID, (int)LE_ErrorMessageID.SET_OBJECT_DETAIL_ERR, ex, true);
            }
            finally
            {
            }

            return numberOfTextObjects;
        }
        #endregion
        #region Selection

        /// <summary>
        /// Adds the index of the object.
        /// </summary>
        /// <param name="objIdx">Index of the object.</param>
        internal void AddObjectIndex(int objIdx)
        {
            try
            {
                // A negative index throws an ArgumentNullException. The catch below turns it into
                // an LE_Exception with ADD_OBJECT_INDEX_ERR.
                if (objIdx < 0)
                {
                    throw new ArgumentNullException("objIdx");
                }

                int objectCount = this.DetailPageInfoProperty.ObjectCount;
                // An index at or above ObjectCount, or one that is already selected, is ignored
                // without error. The list keeps indices in the order they were added, with no
                // duplicates.
                if (objIdx >= 0 && objIdx < objectCount && !this.DetailPageInfoProperty.SelectedObjectIndex.Contains(objIdx))
                {
                    this.DetailPageInfoProperty.SelectedObjectIndex.Add(objIdx);
                }
            }
            catch (LE_Exception leexp)
            {
                LE_Defines.LogErrorException(leexp);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)LE_ErrorMessageID.ADD_OBJECT_INDEX_ERR, ex, this.CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {

            }
        }

        /// <summary>
        /// Removes the index of the object.
        /// </summary>
        /// <param name="objIdx">Index of the object.</param>
        public void RemoveObjectIndex(int objIdx)
        {
            try
            {
                int objectCount = this.DetailPageInfoProperty.ObjectCount;
                // Out-of-range and unselected indices are ignored. Unlike AddObjectIndex, a
                // negative index does not throw here.
                if (objIdx >= 0 && objIdx < objectCount)
                {
                    if (this.DetailPageInfoProperty.SelectedObjectIndex.Contains(objIdx))
                    {
                        // List.Remove drops the first match, which is enough because
                        // AddObjectIndex never stores duplicates.
                        this.DetailPageInfoProperty.SelectedObjectIndex.Remove(objIdx);
                    }
                }
            }
            catch (LE_Exception leexp)
            {
                LE_Defines.LogErrorException(leexp);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)LE_ErrorMessageID.REMOVE_OBJECT_INDEX_ERR, ex, this.CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {

            }
        }
        #endregion

        #region Conversion

        /// <summary>
        /// Elems the bounds to scale grid.
        /// </summary>
        /// <param name="bound">The bound.</param>
        /// <returns></returns>
        internal Rect ElemBoundsToScaleGrid(Rect bound)
        {
            Rect? newbound = null;
            try
            {
                // Position and size are both multiplied by the ScaleOle factors. For example, a
                // bound at (10, 20) of size 30x40, with ScaleX 2 and ScaleY 1.5, becomes (20, 30)
                // with size 60x60.
                ScaleTransform oleScale = WorkPaneManager.ScaleOle;
                Size size = new Size((bound.Right - bound.Left) * oleScale.ScaleX, (bound.Bottom - bound.Top) * oleScale.ScaleY);
                // Rect(Size) starts at the origin. The initializer then sets X and Y to the scaled
                // position.
                newbound = new Rect(size)
                {
                    X = bound.X * oleScale.ScaleX,
                    Y = bound.Y * oleScale.ScaleY
                };
                return newbound.Value;
            }
            catch (LE_Exception leexp)
            {
                LE_Defines.LogErrorException(leexp);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)LE_ErrorMessageID.LE_ELEMBOUNDSERR, ex, this.CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            }
        }
        #endregion

        #region Selection Control

        /// <summary>
        /// Deselects all objects.
        /// </summary>
        /// <param name="updatedFontSetting">The updated font setting.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1508:AvoidDeadConditionalCode")]
        internal void DeselectAllObjects(object updatedFontSetting)
        {
            try
            {
                // Only the view state is reset here: highlights, geometry, selection list, status
                // bar and canvas. The PDF model is not changed.
                this.CommonViewModel.PrepareGeometryGroup();
                this.CommonViewModel.WorkPaneManager.HighlightPointLists.Clear();
                if (WorkPaneManager.GetRectGeometry() != null)
                {
                    // Array.Clear sets every geometry slot to null but keeps the array length. The
                    // slots therefore still line up with the object count set by
                    // InitializeObjects.
                    Array.Clear(WorkPaneManager.GetRectGeometry(), 0, WorkPaneManager.GetRectGeometry().Length);
                }

                // The selection list is emptied here. The edit methods rely on this before
                // re-adding their indices.
                this.DetailPageInfoProperty.SelectedObjectIndex.Clear();

                //To handle font dropdown no other font setting should apply
                if (updatedFontSetting == null && this.textBox == null)
                {   //Update DetailFontSetting parameter corresponding to PageIndex and selected string.
                    // The guard requires updatedFontSetting to be null, so this call always passes
                    // null.
                    this.DetailWorkPaneViewModel.UpdateTextFontSetting(updatedFontSetting);
                }

                //Reset all the selected objectInfo.
                this.detailMode.DetailStatusBarViewModel.ResetSelection();

                //Reset UI with information of count =0 and default MeasurementInfo.
                this.detailMode.DetailStatusBarViewModel.UpdateStatusBar();

                //For thick border remaining when deselecting objects
                this.DetailWorkPaneViewModel.WorkPaneCanvas.Children.Clear();

                if (!IsCreatingOrEditingText) //Mouse cursor is not changed in case text editing
                    Mouse.OverrideCursor = null;
            }
            catch (LE_Exception leexp)
            {
                LE_Defines.LogErrorException(leexp);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)LE_ErrorMessageID.LE_DESELECTALLOBJSERR, ex, this.CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Selects all objects.
        /// </summary>
        internal void SelectAllObjects()
        {
            try
            {
                LE_Defines.LogFunctionStart(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);
                // This is the live selection list, not a copy. AddObjectIndex appends to this same
                // list, so element i can be read right after it is added.
                List<int> selectedObjectIndices = this.DetailPageInfoProperty.SelectedObjectIndex;
                const bool IsSelected = true;
                // When every object is already selected the method returns at once, and
                // IsSelectAllFlag is left unchanged. This includes a page with zero objects.
                if (selectedObjectIndices.Count == this.DetailPageInfoProperty.ObjectCount)
                {
                    return;
                }
                // A partial selection is cleared first, so that the loop leaves the list holding 0
                // to n-1 in order.
                if (selectedObjectIndices.Count != 0)
                {
                    this.DeselectAllObjects(null);
                }
                // Text-creation mode with no open text box is switched off before the objects are
                // selected.
                if (IsCreatingOrEditingText && this.textBox == null)
                {
                    this.UntoggleCreateTextButton();
                }

                for (int i = 0; i < this.DetailPageInfoProperty.ObjectCount; i++)
                {
                    this.AddObjectIndex(i);
                    // Because the list was empty before the loop, selectedObjectIndices[i] equals
                    // i at this point.
                    this.DetailWorkPaneViewModel.UpdateSelectionBorder(selectedObjectIndices[i], IsSelected);
                }

                this.detailMode.DetailStatusBarViewModel.UpdateSelectionCount(null);
                // The flag is set only when objects were actually added here, not on the early
                // return.
                this.DetailWorkPaneViewModel.IsSelectAllFlag = true;
            }
            catch (LE_Exception leexp)
            {
                LE_Defines.LogErrorException(leexp);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)LE_ErrorMessageID.LE_SELECTALLOBJSERR, ex, this.CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
                // The end log entry is written on every exit, including the early return.
                LE_Defines.LogFunctionEnd(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }
        #endregion

        #region Bring/Send
        /// <summary>
        /// Brings to front.
        /// </summary>
        internal void BringToFront()
        {
            try
            {
                LE_Defines.LogLocalFunctionStart(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);
                // BringToFront maps to OrderType.MostFront. An LE_Exception from
                // ChangeObjectZOrder passes through unchanged, and only other exceptions get this
                // method's message ID.
                this.ChangeObjectZOrder(OrderType.MostFront);
            }
            catch (LE_Exception leexp)
            {
                LE_Defines.LogErrorException(leexp);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)LE_ErrorMessageID.LE_BRINGTOFRONTOBJSERR, ex, this.CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
                LE_Defines.LogLocalFunctionEnd(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Sends to back.
        /// </summary>
        internal void SendToBack()
        {
            try
            {
                LE_Defines.LogLocalFunctionStart(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);
                // SendToBack maps to OrderType.MostBack.
                this.ChangeObjectZOrder(OrderType.MostBack);
            }
            catch (LE_Exception leexp)
            {
                LE_Defines.LogErrorException(leexp);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)LE_ErrorMessageID.LE_SENDTOBACKMOVEOBJSERR, ex, this.CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
                LE_Defines.LogLocalFunctionEnd(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Brings forward.
        /// </summary>
        internal void BringForward()
        {
            try
            {
                LE_Defines.LogLocalFunctionStart(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);
                // BringForward maps to OrderType.Front, a one-step move compared with MostFront.
                this.ChangeObjectZOrder(OrderType.Front);
            }
            catch (LE_Exception leexp)
            {
                LE_Defines.LogErrorException(leexp);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)LE_ErrorMessageID.LE_BRINGFORWARDOBJSERR, ex, this.CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
                LE_Defines.LogLocalFunctionEnd(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Sends backward.
        /// </summary>
        internal void SendBackward()
        {
            try
            {
                LE_Defines.LogLocalFunctionStart(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);
                // SendBackward maps to OrderType.Back, a one-step move compared with MostBack.
                this.ChangeObjectZOrder(OrderType.Back);
            }
            catch (LE_Exception leexp)
            {
                LE_Defines.LogErrorException(leexp);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)LE_ErrorMessageID.LE_SENDBACKWARDOBJSERR, ex, this.CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
                LE_Defines.LogLocalFunctionEnd(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        #endregion

        #region Undo/Redo

        /// <summary>
        /// Performs required updates of the viewmodel in regard to the completed Undo or Redo command.
        /// </summary>
        /// <param name="result">The result of the completed undo-redo command</param>
        internal void PostUndoRedoVMUpdates(LE_UndoRedoCommandResult result)
        {
            try
            {
                // An open text box is removed, and otherwise the create-text button is untoggled,
                // so no text editing survives an undo or redo.
                if (this.textBox != null)
                {
                    RemoveTextBox();
                }
                else
                {
                    this.UntoggleCreateTextButton();
                }

                this.EditingType = PdfEditingType.None;

                // Both scale axes are reset to the current zoom. ElemBoundsToScaleGrid reads these
                // factors.
                this.WorkPaneManager.ScaleOle.ScaleY = this.CommonStatusViewModel.Zoom;
                this.WorkPaneManager.ScaleOle.ScaleX = this.CommonStatusViewModel.Zoom;
                // The affected page is passed to UpdateCurrentPage before the model page is
                // refreshed and reread through CurrentPageIndex.
                this.CommonViewModel.UpdateCurrentPage(result.AffectedPageIndex);

                // Here the selection is cleared before the objects are rebuilt, which is the
                // reverse of the order used by the edit methods.
                this.DeselectAllObjects(null);
                // The PDF model page is refreshed before its objects are read, so GetObjectInfos
                // sees the undone or redone state.
                this.CommonViewModel.PDFModel.UpdatePage(this.EditorParameter.CommonStatusViewModel.DocumentViewModel.CurrentPageIndex);
                this.InitializeObjects(this.GetObjectInfos());

                // A null index array leaves nothing selected. Each given index is still checked by
                // AddObjectIndex, while its border is drawn regardless.
                if (null != result.GetSelectObjectIndexes())
                {
                    for (int i = 0; i < result.GetSelectObjectIndexes().Length; i++)
                    {
                        this.AddObjectIndex(result.GetSelectObjectIndexes()[i]);
                        this.DetailWorkPaneViewModel.UpdateSelectionBorder(result.GetSelectObjectIndexes()[i], true);
                    }
                }

                // The status bar count is updated after the selection has been restored.
                this.detailMode.DetailStatusBarViewModel.UpdateSelectionCount(null);
            }
            catch (LE_Exception ex) { LE_Defines.LogErrorException(ex); throw; }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)LE_ErrorMessageID.LE_UNDOREDOERR, ex, this.CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally { }
        }
        #endregion

        #region Align

        /// <summary>
        /// Aligns the top.
        /// </summary>
        internal void TopAlign()
        {
            try
            {
                LE_Defines.LogLocalFunctionStart(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);
                // Top alignment. All six align methods differ only in the alignment type and the
                // error message ID.
                this.AlignObjects(ObjectAlignmentType.Top);
            }
            catch (LE_Exception leexp)
            {
                LE_Defines.LogErrorException(leexp);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)LE_ErrorMessageID.TOP_ALIGN_ERR, ex, this.CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
                LE_Defines.LogLocalFunctionEnd(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Aligns the middle.
        /// </summary>
        internal void MiddleAlign()
        {
            try
            {
                LE_Defines.LogLocalFunctionStart(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);
                // MiddleAlign uses TopBottomCenter, which is vertical centering.
                this.AlignObjects(ObjectAlignmentType.TopBottomCenter);
            }
            catch (LE_Exception leexp)
            {
                LE_Defines.LogErrorException(leexp);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)LE_ErrorMessageID.MIDDLE_ALIGN_ERR, ex, this.CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
                LE_Defines.LogLocalFunctionEnd(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Aligns the bottom.
        /// </summary>
        internal void BottomAlign()
        {
            try
            {
                LE_Defines.LogLocalFunctionStart(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);
                // Bottom alignment.
                this.AlignObjects(ObjectAlignmentType.Bottom);
            }
            catch (LE_Exception leexp)
            {
                LE_Defines.LogErrorException(leexp);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)LE_ErrorMessageID.BOTTOM_ALIGN_ERR, ex, this.CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
                LE_Defines.LogLocalFunctionEnd(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Aligns the left.
        /// </summary>
        internal void LeftAlign()
        {
            try
            {
                LE_Defines.LogLocalFunctionStart(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);
                // Left alignment.
                this.AlignObjects(ObjectAlignmentType.Left);
            }
            catch (LE_Exception leexp)
            {
                LE_Defines.LogErrorException(leexp);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)LE_ErrorMessageID.LEFT_ALIGN_ERR, ex, this.CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
                LE_Defines.LogLocalFunctionEnd(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Aligns the center.
        /// </summary>
        internal void CenterAlign()
        {
            try
            {
                LE_Defines.LogLocalFunctionStart(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);
                // CenterAlign uses LeftRightCenter, which is horizontal centering.
                this.AlignObjects(ObjectAlignmentType.LeftRightCenter);
            }
            catch (LE_Exception leexp)
            {
                LE_Defines.LogErrorException(leexp);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)LE_ErrorMessageID.CENTER_ALIGN_ERR, ex, this.CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
                LE_Defines.LogLocalFunctionEnd(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Aligns the right.
        /// </summary>
        internal void RightAlign()
        {
            try
            {
                LE_Defines.LogLocalFunctionStart(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);
                // Right alignment.
                this.AlignObjects(ObjectAlignmentType.Right);
            }
            catch (LE_Exception leexp)
            {
                LE_Defines.LogErrorException(leexp);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)LE_ErrorMessageID.RIGHT_ALIGN_ERR, ex, this.CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
                LE_Defines.LogLocalFunctionEnd(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }
        #endregion

        #region Class Method
        /// <summary>
        /// Changes the object Z order.
        /// </summary>
        /// <param name="overlapOrder">The overlap order.</param>
        private void ChangeObjectZOrder(OrderType overlapOrder)
        {
            try
            {
                // The binder-page check runs before the selection check. This method has no
                // finally block, so an early return skips the page reload and reselection that the
                // move methods always do.
                if (IsBinderPage() == true && this.CanContinueToCEdit == false)
                {
                    return;
                }

                // The indices are copied before the command is built, because the selection list
                // is cleared further down.
                int[] objectIndices = this.DetailPageInfoProperty.SelectedObjectIndex.ToArray();
                // With no selection, nothing is reordered and nothing is added to the undo
                // history.
                if (DetailPageInfoProperty.SelectedObjectIndex.Count <= 0)
                {
                    return;
                }

                var changeZorder = new LE_ChangeZOrderCommand(
                    this.CommonStatusViewModel.DocumentViewModel.CurrentPageIndex,
                    objectIndices,
                    this.CommonViewModel.PDFModel,
                    this.CommonStatusViewModel.DocumentViewModel,
                    "Detail");

                LE_ChangeZOrderEventArgs eventArgs = new LE_ChangeZOrderEventArgs(this.CommonStatusViewModel.DocumentViewModel.CurrentPageIndex, objectIndices, overlapOrder);
                // The reorder is applied first and only then registered with the undo/redo
                // manager.
                changeZorder.DoAction(eventArgs);

                this.EditorParameter.UndoRedoManager.AddCommand(changeZorder);

                // Reordering changes where objects sit in the page list. The selection is
                // therefore rebuilt from GetNewIndexes instead of from objectIndices.
                Collection<ObjectInfo> info = this.GetObjectInfos();
                this.InitializeObjects(info);
                this.DeselectAllObjects(null);
                for (int i = 0; i < changeZorder.GetNewIndexes().Length; i++)
                {
                    this.AddObjectIndex(changeZorder.GetNewIndexes()[i]);
                    this.DetailWorkPaneViewModel.UpdateSelectionBorder(changeZorder.GetNewIndexes()[i], true);
                }

                // The status bar count is refreshed after the reselection.
                this.detailMode.DetailStatusBarViewModel.UpdateSelectionCount(null);
            }
            catch (LE_Exception leexp)
            {
                LE_Defines.LogErrorException(leexp);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                // Non-LE exceptions are wrapped with CHANGEZORDERERR.
                throw new LE_Exception(CLASS_ID, (int)LE_ErrorMessageID.CHANGEZORDERERR, ex, this.CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            }
        }
        #endregion
    }
}
