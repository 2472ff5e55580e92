using System;
using System.Collections.Generic;
using System.Windows;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Layout.UI.ViewModel
{
    /// <summary>
    /// Class determines the page details for Layout Detail Work Pane.
    /// </summary>
    public class DetailPageInfo
    {
        #region Class Variables
        /// <summary>
        /// Defines the class identifier.
        /// </summary>
        private const int CLASS_ID = 57;

        /// <summary>
        /// Int value layout.
        /// </summary>
        private int objectCount;

        /// <summary>
        /// List to maintain the selected objects.
        /// </summary>
        private List<int> selectedObjectIndex;

        /// <summary>
        /// Rect object.
        /// </summary>
        private Rect[] elementBounds;

        /// <summary>
        /// Array to specify the text objects count.
        /// </summary>
        private int[] textObjectCount;

        /// <summary>
        /// Enum for specifying the element Type.
        /// </summary>
        private PdfElementType[] elementTypes;

        /// <summary>
        /// Stores the grouping information.
        /// </summary>
        private DetailPageInfo[] groupInfo;
        #endregion

        #region Class Properties
        /// <summary>
        /// Gets or sets ObjectCount.
        /// </summary>
        public int ObjectCount
        {
            // Holds per-page element data for the detail work pane. Objects are addressed by index
            // into the arrays, as in GetElementTypes()[SelectedObjectIndex[0]]. ObjectCount is
            // stored as given and is not checked against the array lengths.
            get { return this.objectCount; }
            set { this.objectCount = value; }
        }

        /// <summary>
        /// Gets or sets SelectedObjectIndex.
        /// </summary>
        internal List<Int32> SelectedObjectIndex
        {
            // The constructor creates no list, so this is null until one is assigned.
            get { return this.selectedObjectIndex; }
            set { this.selectedObjectIndex = value; }
        }
        #endregion

        #region Class Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="DetailPageInfo"/> class.
        /// </summary>
        public DetailPageInfo()
        {
        }

        /// <summary>
        /// Returns the bounding rectangles for the elements in the current page.
        /// </summary>
        /// <returns>An array of System.Windows.Rect.</returns>
        internal Rect[] GetElementBounds()
        {
            try
            {
                // Returns the stored array itself, so changing its elements changes this instance.
                // It is null before SetElementBounds is called and after ClearInstances.
                return this.elementBounds;
            }
            catch (LE_Exception exp)
            {
                LE_Defines.LogErrorException(exp);
                throw;
            }
            catch (Exception exp)
            {
                LE_Defines.LogErrorException(exp);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.GetElementBounds, exp, true);
            }
        }

        /// <summary>
        /// Sets the bounding rectangles for the elements in the current page.
        /// </summary>
        /// <param name="value">An array of System.Windows.Rect.</param>
        internal void SetElementBounds(Rect[] value)
        {
            try
            {
                // Keeps the caller's array rather than a copy.
                this.elementBounds = value;
            }
            catch (LE_Exception exp)
            {
                LE_Defines.LogErrorException(exp);
                throw;
            }
            catch (Exception exp)
            {
                LE_Defines.LogErrorException(exp);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.SetElementBounds, exp, true);
            }
        }

        /// <summary>
        /// Returns the count of the text objects for each kind of TextObject in the same order.
        /// </summary>
        /// <returns>An array of integers that contains a count of type of text objects.</returns>
        internal int[] GetTextObjectCount()
        {
            try
            {
                // ClearInstances leaves this array in place. Entries are counts per kind of text
                // object, in the same order as the kinds.
                return this.textObjectCount;
            }
            catch (LE_Exception exp)
            {
                LE_Defines.LogErrorException(exp);
                throw;
            }
            catch (Exception exp)
            {
                LE_Defines.LogErrorException(exp);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.GetTextObjectCount, exp, true);
            }
        }

        /// <summary>
        /// Sets the count of the text objects for each kind of text object in the same order.
        /// </summary>
        /// <param name="value">An array of integers that contains a count of type of text objects.</param>
        internal void SetTextObjectCount(int[] value)
        {
            try
            {
                this.textObjectCount = value;
            }
            catch (LE_Exception exp)
            {
                LE_Defines.LogErrorException(exp);
                throw;
            }
            catch (Exception exp)
            {
                LE_Defines.LogErrorException(exp);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.SetTextObjectCount, exp, true);
            }
        }

        /// <summary>
        /// Gets the element types of the current page's elements.
        /// </summary>
        /// <returns>An array of PdfElementType.</returns>
        internal PdfElementType[] GetElementTypes()
        {
            try
            {
                // Null before SetElementTypes is called and after ClearInstances.
                return this.elementTypes;
            }
            catch (LE_Exception exp)
            {
                LE_Defines.LogErrorException(exp);
                throw;
            }
            catch (Exception exp)
            {
                LE_Defines.LogErrorException(exp);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.GetElementTypes, exp, true);
            }
        }

        /// <summary>
        /// Sets the element types of the current page's elements.
        /// </summary>
        /// <param name="value">An array of PdfElementType.</param>
        internal void SetElementTypes(PdfElementType[] value)
        {
            try
            {
                this.elementTypes = value;
            }
            catch (LE_Exception exp)
            {
                LE_Defines.LogErrorException(exp);
                throw;
            }
            catch (Exception exp)
            {
                LE_Defines.LogErrorException(exp);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.SetElementTypes, exp, true);
            }
        }

        /// <summary>
        /// Gets the grouping information.
        /// </summary>
        /// <returns>An array of DetailPageInfo.</returns>
        internal DetailPageInfo[] GetGroupInfo()
        {
            try
            {
                // Each entry is itself a DetailPageInfo, so groups can nest.
                return this.groupInfo;
            }
            catch (LE_Exception exp)
            {
                LE_Defines.LogErrorException(exp);
                throw;
            }
            catch (Exception exp)
            {
                LE_Defines.LogErrorException(exp);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.GetGroupInfo, exp, true);
            }
        }

        /// <summary>
        /// Sets the grouping information.
        /// </summary>
        /// <param name="value">An array of DetailPageInfo.</param>
        internal void SetGroupInfo(DetailPageInfo[] value)
        {
            try
            {
                this.groupInfo = value;
            }
            catch (LE_Exception exp)
            {
                LE_Defines.LogErrorException(exp);
                throw;
            }
            catch (Exception exp)
            {
                LE_Defines.LogErrorException(exp);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.SetGroupInfo, exp, true);
            }
        }

        /// <summary>
        /// Clears instances.
        /// </summary>
        internal void ClearInstances()
        {
            // Releases the page data; ObjectCount and the text object counts are kept.
            try
            {
                if (this.selectedObjectIndex != null)
                {
                    // The list is emptied in place rather than replaced, so anyone holding it also
                    // sees it empty.
                    this.selectedObjectIndex.Clear();
                }

                if (this.elementBounds != null)
                {
                    this.elementBounds = null;
                }

                if (this.elementTypes != null)
                {
                    this.elementTypes = null;
                }

                if (this.groupInfo != null)
                {
                    // Child groups are cleared first, recursively, before the array is dropped.
                    for (int i = 0; i < this.groupInfo.Length; i++)
                    {
                        this.groupInfo[i].ClearInstances();
                    }

                    this.groupInfo = null;
                }
            }
            catch (LE_Exception exp)
            {
                LE_Defines.LogErrorException(exp);
                throw;
            }
            catch (Exception exp)
            {
                LE_Defines.LogErrorException(exp);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.ClearInstances, exp, true);
            }
            finally
            {
            }
        }
        #endregion

        #region Method Identifiers

        /// <summary>
        /// Identifiers of the methods used when reporting errors.
        /// </summary>
        private enum Method_ID : int
        {
            /// <summary>
            /// Identifiers passed to LE_Exception with CLASS_ID to name the failing member.
            /// </summary>
            DetailPageInfo = 0,
            GetElementBounds = 1,
            SetElementBounds = 2,
            GetTextObjectCount = 3,
            SetTextObjectCount = 4,
            GetElementTypes = 5,
            SetElementTypes = 6,
            GetGroupInfo = 7,
            SetGroupInfo = 8,
            ClearInstances = 9,
        }

        #endregion
    }
}
