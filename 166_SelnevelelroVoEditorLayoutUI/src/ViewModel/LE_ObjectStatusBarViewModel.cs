/*
 * A view model for the detail-mode status bar. It keeps the number of selected root-level objects
 * and the number of text objects inside them. UpdateSelectionCount recounts both from the
 * DetailPageInfo selection, calls UpdateStatusBar, then updates the font setting and cursor
 * through DetailWorkPaneViewModel. UpdateStatusBar formats the two counts into localized strings
 * raised through NotifyPropertyChanged, and writes the flags for selection, multiple objects,
 * groups, text and objects on the page onto DetailStatusViewModel. ResetSelection, which Dispose
 * also calls, only sets the counts to zero.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using System.Windows;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Layout.UI.ViewModel
{
    public class LE_ObjectStatusBarViewModel : CDtViewModelBase, IDisposable
    {
        /// <summary>
        /// Number of selected root-level objects. It is set in UpdateSelectionCount and set to zero
        /// in ResetSelection.
        /// </summary>
        int selectedObjectCount;

        /// <summary>
        /// Source of the page information, and target of every flag that UpdateStatusBar writes.
        /// Nearly every member reads through it.
        /// </summary>
        LE_DetailMode detailMode;

        /// <summary>
        /// Makes a second Dispose call do nothing.
        /// </summary>
        bool _disposed;

        /// <summary>
        /// Paired with a Method_ID value in each LE_Exception thrown here to identify the throwing
        /// site.
        /// </summary>
        const int CLASS_ID = 21;

        string selectedTextObjects;

        /// <summary>
        /// Sum of the text-object counts of all selected root objects, worked out in
        /// UpdateSelectionCount.
        /// </summary>
        int selectedTextObjectCount;

        string selectedObjects;

        readonly string DeclaringTypeString = MethodBase.GetCurrentMethod().DeclaringType.Name;

        /// <summary>
        /// Each member's implicit ordinal is passed as an int to LE_Exception. The _1 and _2
        /// suffixes tell apart members that share a name.
        /// </summary>
        private enum Method_ID
        {
            Dispose_1,
            Dispose_2,
            LE_ObjectStatusBarViewModel,
            ResetSelection,
            UpdateSelectedObjectCount,
            UpdateSelectedTextObjectCount,
            UpdateSelectionCount_1,
            UpdateSelectionCount_2,
            UpdateStatusBar,
            get_SelectedObjects,
            set_SelectedObjects,
            get_SelectedTextObjectCount,
            get_SelectedTextObjects,
            set_SelectedTextObjects,
            get_WorkPaneManager
        }

        /// <summary>
        /// UpdateStatusBar runs here with both counts still at zero, so detailMode must already
        /// expose DetailStatusViewModel and DetailPageInfoProperty when this object is built.
        /// </summary>
        internal LE_ObjectStatusBarViewModel(LE_DetailMode detailMode)
        {
            try
            {
                this.detailMode = detailMode;
                UpdateStatusBar();
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.LE_ObjectStatusBarViewModel, ex);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Gets and sets the selected text object count text in status bar
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public string SelectedTextObjects
        {
            get
            {
                try
                {
                    return selectedTextObjects;
                }
                catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_SelectedTextObjects, ex);
                }
            }

            set
            {
                try
                {
                    selectedTextObjects = value;
                    // The change notification lets a bound status bar text show the new value.
                    NotifyPropertyChanged("SelectedTextObjects");
                }
                catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_SelectedTextObjects, ex);
                }
            }
        }

        /// <summary>
        /// Gets the selected text object count
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public int SelectedTextObjectCount
        {
            get
            {
                try
                {
                    // There is no setter: the value changes only through the field in
                    // UpdateSelectionCount and ResetSelection, and no change notification is
                    // raised for it.
                    return selectedTextObjectCount;
                }
                catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_SelectedTextObjectCount, ex);
                }
            }
        }
        /// <summary>
        /// Gets and sets the selected root's object count in status bar
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public string SelectedObjects
        {
            get
            {
                try
                {
                    return selectedObjects;
                }
                catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_SelectedObjects, ex);
                }
            }

            set
            {
                try
                {
                    selectedObjects = value;
                    NotifyPropertyChanged("SelectedObjects");
                }
                catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_SelectedObjects, ex);
                }
            }
        }

        /// <summary>
        /// Gets the Canvas WorkPane manager.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public LE_WorkpaneManager WorkPaneManager
        {
            get
            {
                try
                {
                    // Passes through detailMode each time it is read, and does not keep a copy.
                    return detailMode.DetailStatusViewModel.WorkPaneManager;
                }
                catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_WorkPaneManager, ex);
                }
            }
        }

        /// <summary>
        /// Updates the StatusBar
        /// </summary>
        internal void UpdateStatusBar()
        {
            try
            {
                // TryFindResource returns null when the key is missing. A null format string makes
                // string.Format throw ArgumentNullException, which is wrapped below.
                string strObject = Application.Current.TryFindResource("GL_DON_2001_0030") as string;
                string strText = Application.Current.TryFindResource("GL_DON_2001_0031") as string;
                // The count fills the {0} placeholder. For example, a format of "{0} selected"
                // with 3 objects gives "3 selected".
                SelectedObjects = string.Format(CultureInfo.InvariantCulture, strObject, selectedObjectCount);
                SelectedTextObjects = string.Format(CultureInfo.InvariantCulture, strText, selectedTextObjectCount);

                if (selectedTextObjectCount > 0)
                {
                    detailMode.DetailStatusViewModel.HasSelectedTextObject = true;
                }
                else
                {
                    detailMode.DetailStatusViewModel.HasSelectedTextObject = false;
                }
                int i = 0;
                //if the client has selected any root level object (opposed to only text children)
                if (selectedObjectCount > 0)
                {
                    // Exactly one selected object counts as a single selection, and two or more as
                    // multiple.
                    if (selectedObjectCount > 1)
                    {
                        detailMode.DetailStatusViewModel.HasMultipleSelectedObjects = true;
                    }
                    else
                    {
                        detailMode.DetailStatusViewModel.HasMultipleSelectedObjects = false;
                    }

                    // Cleared before the scan so that a value from an earlier selection does not
                    // remain when no selected group qualifies.
                    detailMode.DetailStatusViewModel.HasGroupedObjects = false;
                    for (i = 0; i < selectedObjectCount; i++)
                    {
                        // SelectedObjectIndex maps a selection position to a page-level object
                        // index, which then indexes the element types and group info. Example:
                        // with indices [4, 7] and object 7 a Group of 3 objects, the flag is set
                        // when i is 1 and the loop stops. A Group holding only one object does not
                        // set it.
                        int objectIndex = detailMode.DetailStatusViewModel.DetailPageInfoProperty.SelectedObjectIndex[i];
                        if (detailMode.DetailStatusViewModel.DetailPageInfoProperty.GetElementTypes()[objectIndex] == PdfElementType.Group
                            &&
                            detailMode.DetailStatusViewModel.DetailPageInfoProperty.GetGroupInfo()[objectIndex].ObjectCount > 1)
                        {
                            detailMode.DetailStatusViewModel.HasGroupedObjects = true;
                            break;
                        }
                    }

                    detailMode.DetailStatusViewModel.HasSelectedObject = true;
                }    
                else
                {
                    // With nothing selected, all three selection flags are cleared together.
                    detailMode.DetailStatusViewModel.HasSelectedObject = false;
                    detailMode.DetailStatusViewModel.HasMultipleSelectedObjects = false;
                    detailMode.DetailStatusViewModel.HasGroupedObjects = false;
                }

                //check if the page has at least one object
                if (detailMode.DetailStatusViewModel.DetailPageInfoProperty.ObjectCount > 0)
                {
                    // Depends only on the page's total object count, not on the selection.
                    detailMode.DetailStatusViewModel.HasObjectOnCurrentPage = true;
                }
                else
                {
                    detailMode.DetailStatusViewModel.HasObjectOnCurrentPage = false;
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
                throw new LE_Exception(CLASS_ID, (int)Method_ID.UpdateStatusBar, ex);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Handles Updates the StatusBar based on user selection
        /// </summary>
        /// <param name="updatedFontSetting">Updated font setting</param>
        internal void UpdateSelectionCount(object updatedFontSetting)
        {
            try
            {
                LE_Defines.LogLocalFunctionStart(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name);

                DetailPageInfo detailPageinfo = detailMode.DetailStatusViewModel.DetailPageInfoProperty;
                // Each entry in SelectedObjectIndex counts as one selected root object.
                selectedObjectCount = detailPageinfo.SelectedObjectIndex.Count;

                // Set to zero before summing. Example: selected indices [2, 5] with text counts 3
                // and 0 give 3.
                selectedTextObjectCount = 0;
                foreach (int selectedObject in detailPageinfo.SelectedObjectIndex)
                {
                    selectedTextObjectCount += detailPageinfo.GetTextObjectCount()[selectedObject];
                }

                // Runs only after both counts are recomputed, so the strings and flags match the
                // current selection.
                UpdateStatusBar();

                // The caller's font setting is passed straight to the work pane, after the status
                // bar has been refreshed.
                detailMode.DetailWorkPaneViewModel.UpdateTextFontSetting(updatedFontSetting);

                detailMode.DetailWorkPaneViewModel.ChangeCursorMove();
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.UpdateSelectionCount_1, ex);
            }
            finally
            {
                LE_Defines.LogLocalFunctionEnd(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Handles Update the status bar when canvasview selection is reserved
        /// </summary>
        internal void ResetSelection()
        {
            try
            {
                // Only the counts are set to zero. The strings and flags keep their old values
                // until UpdateStatusBar runs again.
                selectedObjectCount = 0;
                selectedTextObjectCount = 0;
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.ResetSelection, ex);
            }
            finally
            {
            }
        }


        public void Dispose()
        {
            Dispose(true);
            // Dispose(true) does all the cleanup, so finalization is suppressed for this object.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // The selection is reset only on the explicit Dispose path, not when disposing
                    // is false.
                    ResetSelection();
                }

                _disposed = true;
            }
        }
    }
}
