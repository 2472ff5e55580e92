namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using Selnevel.iW.Common.Exception;
    using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

    /// <summary>Block interface for IW Expandable Block PDF header/footer detection and merge. </summary>
    /// <remarks> class is not thread safe. </remarks>
    public class CDtPdfBlockIF : IDisposable
    {
        /// <summary>Factor for blank space computation.</summary>
        private const double WHITESPACE_MIN_HEIGHT = 2.835;

        /// <summary>
        /// Object to object area threshold to filter possible H/F objects..
        /// </summary>
        private const double AREA_THRESHOLD = 0.64;

        /// <summary>Default Page gap.</summary>
        private const double DEFAULT_PAGE_GAP = 22.68;

        /// <summary>The max block gap.</summary>
        private const double MAX_BLOCK_GAP = 28.35;

        /// <summary>The minimum block gap.</summary>
        private const double MIN_BLOCK_GAP = 7.0875;

        /// <summary>The text threshold.</summary>
        private const double TEXT_THRESHOLD = 5;

        /// <summary>Represents invalid value.</summary>
        internal const int INVALID = -1;

        /// <summary>The content threshold.</summary>
        private const double CONTENT_THRESHOLD = 0.25;

        /// <summary>The margin of error value</summary>
        internal const double MARGIN_OF_ERROR = 0.1;

        /// <summary>Name of LOG Class.</summary>
        private const string LOG_CLASS_NAME = "CDtPdfBlockIF";

        /// <summary> Exception Result </summary>
        private Exception exceptionResult;

        /// <summary>Locking object for cancel or merge</summary>
        private object m_lock;

        /// <summary>Flag to determine whether merge operation has been canceled</summary>
        private bool m_fCanceled;

        /// <summary> The flag that determines whether the reference to the resource has already been released.  </summary>
        private bool m_disposed;

        /// <summary> CDtAccessPDF interface.</summary>
        private CDtAccessPDF m_originalPdf;

        /// <summary>Pages that are already merged.</summary>
        private IList<int> m_blockedPages;

        /// <summary>Blank pages.</summary>
        private IList<int> m_blankPages;

        /// <summary>Target Pages for simple merge.</summary>
        private int[] m_targetPages;

        /// <summary>Pages to be merged on simple merge.</summary>
        private int[] m_filteredPages;

        /// <summary>Pages to be excluded on simple merge.</summary>
        private int[] m_skippedPages;

        /// <summary>Keep the pages that have modified.</summary>
        private List<int> m_modifiedPages;

        /// <summary>The page list instance.</summary>
        private CDtPageInformation[] pageList;

        /// <summary>Keeps the switchback information.</summary>
        private Dictionary<int, SwitchbackInfo> switchBackInfo;

        /// <summary>Keep the header objects after scanning.</summary>
        private IList<Tuple<CDtHFObjectType, Rect>> m_headerObjects;

        /// <summary>Keeps the footer objects after scanning.</summary>
        private IList<Tuple<CDtHFObjectType, Rect>> m_footerObjects;

        /// <summary>The nested and group ungrouped objects.</summary>
        private List<int[]> ungroupedNestedGroupObjects;

        /// <summary>Flag that determines whether skip pages has been selected.</summary>
        private bool hasSkippedPages;

        /// <summary>Header information of current job.</summary>
        private CDtHFSettings hfSettings;

        /// <summary>The destination page currently searched.</summary>
        private int m_dstPage = INVALID;

        /// <summary>The source page currently searched.</summary>
        private int m_srcPage = INVALID;

        /// <summary>
        /// Gets the exception result.
        /// </summary>
        /// <value>
        /// The exception result.
        /// </value>
        public Exception ExceptionResult 
        {
             get { return this.exceptionResult; } 
        }

        /// <summary>
        /// Gets the blocked pages.
        /// </summary>
        /// <value>
        /// The blocked pages.
        /// </value>
        private IList<int> BlockedPages
        {
            get 
            {
                // Created on demand; SophisticatedMerge sets it back to null when it finishes.
                if (m_blockedPages == null)
                {
                    m_blockedPages = new List<int>();
                }
                return m_blockedPages;
            }
        }

        /// <summary>
        /// Gets the blank pages.
        /// </summary>
        /// <value>
        /// The blank pages.
        /// </value>
        public IList<int> BlankPages
        {
            get { return m_blankPages; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtPdfBlockIF" /> class.
        /// </summary>
        /// <param name="i_orignalPdf">The i_orignal PDF.</param>
        /// <exception cref="System.ArgumentNullException">i_orignalPdf</exception>
        internal CDtPdfBlockIF(CDtAccessPDF i_orignalPdf)
        {
            try
            {
                CDtDefines.LogLocalFunctionStart(
                    MethodInfo.GetCurrentMethod().ToString(),
                    new[] { (object)i_orignalPdf });

                if (i_orignalPdf == null)
                {
                    throw new ArgumentNullException("i_orignalPdf");
                }

                // The PDF is held by reference and is not disposed by this class.
                this.m_originalPdf = i_orignalPdf;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                CDtDefines.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().ToString(),
                    new object[] { this });
            }
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="CDtPdfBlockIF" /> class.
        /// </summary>
        ~CDtPdfBlockIF()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Starts changes of page in the PDF memory.
        /// </summary>
        /// <param name="pageIdx">Index of the page.</param>
        private void StartManualPDFUpdate(int pageIdx)
        {
            m_originalPdf.SetManualUpdate(pageIdx, true);
        }

        /// <summary>
        /// Ends changes of page in the PDF memory.
        /// </summary>
        /// <param name="pageIdx">Index of the page.</param>
        /// <param name="isOperationSuccessful"><c>true</c> if the page contents are updated.</param>
        private void EndManualPDFUpdate(int pageIdx, bool isOperationSuccessful)
        {
            // If the operation on PDFs are successful, update the page contents.
            if (isOperationSuccessful)
            {
                m_originalPdf.UpdatePageContents(pageIdx);
            }

            // Manual mode is always switched off, even on failure, so the page never stays in
            // manual update.
            m_originalPdf.SetManualUpdate(pageIdx, false);
        }

        /// <summary>
        /// Assign the objects into block.
        /// </summary>
        /// <param name="pageIdx">The page idx.</param>
        private void AssignToGroupByTopBounds(int pageIdx)
        {
            try
            {
                if (pageIdx < 0)
                {
                    throw new ArgumentOutOfRangeException("pageIdx");
                }

                // Generate blocks/sandwiched objects
                List<int> topGroup = new List<int>();
                double bottomTop = 0;
                int groupIdx = 0;
                CDtPageInformation currentPage = GetPage(pageIdx);
                // Object indexes change after every grouping, so only ObjIndex values taken from a
                // freshly read list are passed to GroupObjects.
                List<CDtObjectInformation> pageObjectInfo = currentPage.GetValidElements().OrderBy(x => x.Bounds.Top).ToList();

                if (pageObjectInfo.Count != 0)
                {
                    // Objects are walked by ascending Top. An object joins the current group when
                    // its Top is at or above the lowest Bottom seen so far in that group, so
                    // vertically overlapping or sandwiched objects end up in one block.
                    // SetAvailableWhitespace throws if the resulting blocks overlap vertically.
                    bottomTop = pageObjectInfo[0].Bounds.Bottom;
                    topGroup.Add(pageObjectInfo[groupIdx].ObjIndex);
                }

                // On an empty page the index still moves to 1, so the loop is skipped and no group
                // is created.
                groupIdx++;

                // The FIRST GROUP is the one that has intersect point for the top of page
                while (groupIdx < pageObjectInfo.Count)
                {
                    if (groupIdx < pageObjectInfo.Count)
                    {
                        // If it is a sandwiched object OR the object is contained in the top, add it in the ARRAY.
                        if (pageObjectInfo[groupIdx].Bounds.Top <= bottomTop)
                        {
                            topGroup.Add(pageObjectInfo[groupIdx].ObjIndex);

                            if (pageObjectInfo[groupIdx].Bounds.Bottom > bottomTop)
                            {
                                bottomTop = pageObjectInfo[groupIdx].Bounds.Bottom;
                            }

                            if (groupIdx < pageObjectInfo.Count)
                            {
                                groupIdx++;
                                continue;
                            }
                        }
                    }

                    // the current group as block and restart new group
                    currentPage.GroupObjects(topGroup.ToArray());
                    pageObjectInfo = currentPage.GetValidElements().OrderBy(x => x.Bounds.Top).ToList();

                    // revert GROUP index
                    groupIdx = groupIdx - (topGroup.Count - 1);
                    // topGroup is emptied here, so the object at groupIdx is not yet a member. On
                    // the next pass its Top is at or above its own Bottom, so it is added as the
                    // first object of the new group.
                    bottomTop = pageObjectInfo[groupIdx].Bounds.Bottom;
                    topGroup = new List<int>();
                }

                if (topGroup.Count > 0)
                {
                    // if the last array has data, create block for remaining blocked object.
                    currentPage.GroupObjects(topGroup.ToArray());
                }
            }
            catch (CIwException iwEx)
            {
                CDtPdfModelException ex = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>Ungrouping invalid objects that are not detected as app data.</summary>
        /// <param name="pageIndex"> The zero based index of page to calculate. </param>
        private void UngroupInvalidObjects(int pageIndex)
        {
            CDtPdfObjectIF pdfObject = null;

            try
            {
                CDtPageInformation currentPage = GetPage(pageIndex);
                pdfObject = new CDtPdfObjectIF(m_originalPdf);

                // After the initial partioning get all groups that are still invalid. We can't undo grouping if a certain block is not within
                // acceptable size. These blocks will not undergo header/footer detection/replacement and considered as app data.
                // And also gets all contents and store it first in a map or collection
                var orderedInvalidObjects = currentPage.GetElements().Where(x => x.ObjectType == EditObjectType.Group && !x.IsNestedGroupObject && !x.IsValid && !x.IsHeaderFooter).ToArray();

                // Ungroup first the invalid objects from all pages
                // Then invalid objects are newly groupped according to their top
                int ungroupedInvalidCount = 0;

                for (int i = 0; i < orderedInvalidObjects.Length; i++)                
                {
                    // Objects with an empty draw area are skipped.
                    if (orderedInvalidObjects[i].Bounds.Height <= 0 || orderedInvalidObjects[i].Bounds.Width <= 0)
                    {
                        continue;
                    }

                    // Ungrouping a group of count members turns one index into count indexes and
                    // shifts every later object by count - 1. The running offset keeps the later
                    // group indexes pointing at the right objects. Example: groups at 2 and 7, the
                    // first holding 3 members: the second is ungrouped at index 9. This relies on
                    // orderedInvalidObjects being in ascending ObjIndex order.
                    int count = pdfObject.UngroupObjects(pageIndex, new[] { orderedInvalidObjects[i].ObjIndex + ungroupedInvalidCount }, false).Length;

                    // Resolved an error upon generating invalid blocks with only one object inside.
                    // Example of such error.
                    // Original Indexes: 2, 3 => 2, 4 Invalid Group Indexes 7 => 8
                    // If new index is more than 1, decrement 1 invalid count for using as next object index.
                    if (count > 0)
                    {
                        // For each step, the additional objects is counted. To be used for next group to invalidate.
                        ungroupedInvalidCount = ungroupedInvalidCount + (count - 1);
                    }
                }

                // Determine whether the destination and source has same page size
                bool hasSamePageSize = false;

                // hasSamePageSize can only become true when both the current destination and
                // source are target pages. For any other page, objects are unloaded even while
                // detection is running.
                if (m_targetPages.Contains(this.m_dstPage) && m_targetPages.Contains(this.m_srcPage))
                {
                    CDtPageInformation dstPage = GetPage(this.m_dstPage);
                    CDtPageInformation srcPage = GetPage(this.m_srcPage);
                    hasSamePageSize = dstPage.PageSize.Equals(srcPage.PageSize);
                }

                if (this.HFSettings.HFOperation != CDtHFOperation.HFGroupingActive || !hasSamePageSize)
                {
                    // Unload objects only if HF detection has not started because all
                    // of it's objects are possible candidates for HF detection.
                    currentPage.UnloadObjects();
                }

                // The HF detection state is reset on every call, whether or not the objects were
                // unloaded.
                currentPage.ResetHFDetectionState();
            }
            finally
            {
                if (pdfObject != null)
                {
                    pdfObject.Dispose();
                    pdfObject = null;
                }
            }
        }

        /// <summary>
        /// Removes the nested group of specified page.
        /// </summary>
        /// <param name="i_pageIndex">Index of the page.</param>
        public void RemoveNestedGroup(int i_pageIndex)
        {
            RemoveNestedGroup(i_pageIndex, false);
        }

        /// <summary>
        /// Removes the nested group.
        /// </summary>
        /// <param name="i_pageIndex">Index of the i_page.</param>
        /// <param name="i_limitedRemoveNestedGroup"><c>true</c> if limited remove nested group; <c>false</c> otherwise.</param>
        /// <exception cref="CIwException">Contains IW Exception</exception>
        /// <exception cref="Exception">Contains Non-IW Exception</exception>
        public void RemoveNestedGroup(int i_pageIndex, bool i_limitedRemoveNestedGroup)
        {
            try
            {
                // The record is replaced on every call, even when the page is skipped below, so
                // RevertNestedGroups restores only the page handled last.
                ungroupedNestedGroupObjects = new List<int[]>();

                if (i_pageIndex < 0)
                {
                    throw new ArgumentOutOfRangeException("i_pageIndex");
                }

                // Pages that already have blocks are not peeled again.
                if (BlockedPages.Contains(i_pageIndex))
                {
                    return;
                }

                IList<int> componentIndexes = m_originalPdf.GetObjectInfos(i_pageIndex);

                // If page is an empty page
                if (componentIndexes == null)
                {
                    return;
                }

                IList<Tuple<EditObjectType, Rect>> boxInfos = m_originalPdf.GetObjectInfos(i_pageIndex, componentIndexes);

                // While the page's only top-level object is a group, that group is ungrouped, and
                // the indexes after each step are recorded, outermost first, for
                // RevertNestedGroups.
                while (boxInfos != null && boxInfos.Count == 1 && boxInfos[0].Item1 == EditObjectType.Group)
                {
                    IList<int> groupComponents = m_originalPdf.GetEditGroupObjectInfos(i_pageIndex, 0);

                    if (groupComponents == null || groupComponents.Count <= 0)
                    {
                        // List is empty or NULL no operation performed
                        break;
                    }

                    if (i_limitedRemoveNestedGroup && groupComponents.Count != 1)
                    {
                        // If we only want to remove propagated nested group objects in the first level
                        break;
                    }

                    m_originalPdf.UngroupObjects(i_pageIndex, 0);
                    componentIndexes = m_originalPdf.GetObjectInfos(i_pageIndex);
                    ungroupedNestedGroupObjects.Add(componentIndexes.ToArray());
                    boxInfos = m_originalPdf.GetObjectInfos(i_pageIndex, componentIndexes);
                }
            }
            catch (CIwException iwEx)
            {
                CDtPdfModelException ex = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
            }
        }

        ///<summary>Reverts nested and ungrouped objects from nested grouping removal.</summary>
        private void RevertNestedGroups(int i_pageIndex)
        {
            try
            {
                if (this.ungroupedNestedGroupObjects != null && this.ungroupedNestedGroupObjects.Count > 0)
                {
                    // Regrouping runs in reverse: the last record is the innermost level, which
                    // must exist as a group again before the level around it is rebuilt.
                    for (int i = this.ungroupedNestedGroupObjects.Count - 1; i >= 0; i--)
                    {
                        this.m_originalPdf.GroupObjects(i_pageIndex, this.ungroupedNestedGroupObjects[i]);
                    }
                }

                this.ungroupedNestedGroupObjects = null;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Gets the inserted block.
        /// </summary>
        /// <param name="i_insertedBlocks">The i_inserted blocks.</param>
        /// <param name="objectList">The i_block IF.</param>
        /// <returns>List of CDtObjectInformation that has been copied.</returns>
        private static IList<CDtObjectInformation> GetInsertedBlockList(int i_insertedBlocks, IList<CDtObjectInformation> objectList)
        {
            try
            {
                // Takes the first i_insertedBlocks entries in the list's current order and only
                // then sorts those by Top. A count of zero or less returns the whole list
                // unchanged; a count above the list size throws from the indexer.
                if (i_insertedBlocks > 0)
                {
                    IList<CDtObjectInformation> rearrangedObjs = new List<CDtObjectInformation>();

                    for (int i = 0; i < i_insertedBlocks; i++)
                    {
                        rearrangedObjs.Add(objectList[i]);
                    }

                    // Rearranges the objects based on their top bounds.
                    objectList = rearrangedObjs.OrderBy(x => x.Bounds.Top).ToList();
                }

                return objectList;
            }
            catch (CIwException iwEx)
            {
                CDtPdfModelException ex = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Determines whether the specified page is blank page.
        /// </summary>
        /// <param name="i_pageIndex">Index of the i_page.</param>
        /// <returns>true if blank page, false if otherwise.</returns>
        internal bool IsBlankPage(int i_pageIndex)
        {
            bool? returnValue = null;

            try
            {
                bool fReturn = false;
                CDtPageInformation currentPage = GetPage(i_pageIndex);

                if (i_pageIndex < 0)
                {
                    return fReturn;
                }

                fReturn = currentPage.IsEmptyPage;

                // Only empty pages with no possible valid objects are recorded, each once.
                // m_blankPages must already have been created by SophisticatedMerge.
                if (fReturn && !m_blankPages.Contains(i_pageIndex) && !currentPage.HasPossibleValidObjects)
                {
                    m_blankPages.Add(i_pageIndex);
                }

                returnValue = fReturn;

                return returnValue.Value;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Gets the whitespace.
        /// </summary>
        /// <param name="blockBounds">The block bound.</param>
        /// <param name="pageIdx">The i_block IF.</param>
        /// <returns>
        /// Whitespace information.
        /// </returns>
        /// <exception cref="CIwException">Contains IW Exception</exception>
        /// <exception cref="Exception">Contains Non-IW Exception</exception>
        private double[] GetWhiteSpaces(Rect[] blockBounds, int pageIdx)
        {
            try
            {
                double[] whiteSpace = null;

                if (pageIdx < 0)
                {
                    // A negative page index yields null, not an empty array.
                    return whiteSpace;
                }

                // size = number of block + 1 = number of max whitespace possible between blocks
                whiteSpace = new double[blockBounds.Length + 1];

                // The blocks must be sorted by Top. With no blocks, the result is a single 0
                // entry.
                if (blockBounds.Length != 0)
                {
                    CDtPageInformation boundData = GetPage(pageIdx);
                    // Example: TopMargin 20, BottomMargin 800, blocks at 30-100 and 120-200 give
                    // [10, 20, 600]. The outer gaps are clamped to 0 when content crosses a
                    // margin. Inner gaps are not clamped and go negative when blocks overlap.
                    double value = blockBounds[0].Top - boundData.TopMargin;

                    if (value < 0)
                    {
                        value = 0;
                    }

                    whiteSpace[0] = value;
                    int idx = 1;

                    for (; idx < blockBounds.Length; idx++)
                    {
                        value = blockBounds[idx].Top - blockBounds[idx - 1].Bottom;
                        whiteSpace[idx] = value;
                    }

                    value = boundData.BottomMargin - blockBounds[idx - 1].Bottom;

                    if (value < 0)
                    {
                        value = 0;
                    }

                    whiteSpace[idx] = value;
                }

                return whiteSpace;
            }
            catch (CIwException iwEx)
            {
                CDtPdfModelException ex = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Determines whether the specified destination page overflow when merge.
        /// </summary>
        /// <param name="i_dstPage">The destination page index.</param>
        /// <param name="i_srcPage">The source page index.</param>
        /// <param name="numBlocks">The initial number of blocks to check if page overflow.</param>
        /// <returns>
        /// MergeType 
        /// </returns>
        private MergeType DetermineMergeOverflow(int i_dstPage, int i_srcPage, ref int numBlocks)
        {
            MergeType? returnValue = null;

            try
            {
                MergeType fReturn = MergeType.Unmergeable;
                returnValue = fReturn;

                if (i_dstPage < 0 || i_srcPage < 0)
                {
                    return returnValue.Value;
                }

                // Set the numBlocks to 1
                numBlocks = 1;

                // Destination Page Information
                if (!IsSpaceCompress(i_dstPage, i_srcPage, ref numBlocks))
                {
                    // If every source block fits, the result is SpaceCompress with numBlocks equal
                    // to the source block count. If only a non-empty prefix fits, the result is
                    // Overflow with numBlocks equal to that prefix. If nothing fits, the content
                    // is too wide, or the source has no blocks, the result is Unmergeable.
                    if (numBlocks > 0)
                    {
                        fReturn = MergeType.Overflow;
                    }
                }
                else
                {
                    fReturn = MergeType.SpaceCompress;
                }

                returnValue = fReturn;
                return returnValue.Value;
            }
            catch (CIwException iwEx)
            {
                CDtPdfModelException ex = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Determines whether the specified destination page overflow when merge.
        /// </summary>
        /// <param name="i_dstPage">The destination page index.</param>
        /// <param name="i_srcPage">The source page index.</param>
        /// <param name="blockList">The block list to determine if it will fit to destination page.</param>
        /// <returns>
        ///   <c>true</c> if space can be compressed; <c>false</c> otherwise.
        /// </returns>
        private bool IsSpaceCompress(int i_dstPage, int i_srcPage, ref int blockList)
        {
            bool? returnValue = null;

            try
            {
                bool fReturn = false;
                returnValue = fReturn;

                if (i_dstPage < 0 || i_srcPage < 0)
                {
                    return returnValue.Value;
                }

                // srcPageInfo must hold at least blockList elements, or IsExceedRightBound throws.
                // DetermineMergeOverflow passes 1, and IsMergeable has already rejected blank
                // pages.
                IList<CDtObjectInformation> srcPageInfo = GetPage(i_srcPage).GetValidElements();

                // Determine if next block will fall outside the page's right bound
                // (no need to check left due to SO design)
                if (IsExceedRightBound(blockList, i_dstPage, i_srcPage, srcPageInfo))
                {
                    // Return upon determining that the block exceeds right bounds.
                    // Most likely this will cause a page overflow.
                    blockList = 0;
                    // A zero count makes DetermineMergeOverflow return Unmergeable.
                    return returnValue.Value;
                }

                // From here on, blockList holds a block count for the caller rather than the value
                // passed in.
                blockList = switchBackInfo[i_srcPage].Blocks.Count;

                // Destination page can't fit to destination page, return false.
                if (blockList > 0)
                {
                    //
                    // Checks destination page if it can fit the source page
                    // SO SPECS:
                    // Full - minimum block gap including blocks in between
                    // Reduce - the available blank space when merging only fits the Min Block Gap
                    //          of blocks in between the valid content.
                    //
                    fReturn = switchBackInfo[i_dstPage].CanAddBlocks(switchBackInfo[i_srcPage].Blocks);

                    // Check if all objects can be added
                    // If all blocks from source page can not fit to destination page,
                    // reduce block count.
                    if (!fReturn)
                    {
                        // Partial fit: a prefix of the source blocks grows one block at a time
                        // until CanAddBlocks fails, then steps back by one. blockList ends as the
                        // largest prefix that fits (0 if not even the first block fits), and the
                        // method returns false. Example: 3 blocks where only the first 2 fit: 1
                        // fits, 2 fits, 3 fails, and blockList ends at 2.
                        blockList = 1;

                        do
                        {
                            List<CDtBlockInfo> blocksToMove = new List<CDtBlockInfo>();

                            for (int idx = 0; idx < blockList; idx++)
                            {
                                blocksToMove.Add(switchBackInfo[i_srcPage].Blocks[idx]);
                            }

                            if (switchBackInfo[i_dstPage].CanAddBlocks(blocksToMove))
                            {
                                fReturn = true;
                                blockList++;
                            }
                            else
                            {
                                blockList -= 1;
                                fReturn = false;
                                break;
                            }
                        }
                        while (blockList <= switchBackInfo[i_srcPage].Blocks.Count);
                    }
                }

                returnValue = fReturn;
                return returnValue.Value;
            }
            catch (CIwException iwEx)
            {
                CDtPdfModelException ex = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Determines whether to be sure the next block will fall outside the page's
        /// right bound (no need to check left due to SO design).
        /// If true, it means that this block should be reflow to the next page
        /// which will result to overflow.
        /// </summary>
        /// <param name="blockList">The block list.</param>
        /// <param name="i_dstPage">The destination page index.</param>
        /// <param name="i_srcPage">The source page index.</param>
        /// <param name="srcPageInfo">The source page information.</param>
        /// <returns>
        ///   <c>true</c> if to be sure the next block will fall outside the page's
        /// right bound, else return <c>false</c>.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">srcPageInfo</exception>
        private bool IsExceedRightBound(int blockList, int i_dstPage, int i_srcPage, IList<CDtObjectInformation> srcPageInfo)
        {
            bool? returnValue = null;

            try
            {
                bool fReturn = false;
                returnValue = fReturn;

                if (i_srcPage < 0 || i_dstPage < 0)
                {
                    return returnValue.Value;
                }

                if (srcPageInfo == null || srcPageInfo.Count < blockList)
                {
                    throw new ArgumentNullException("srcPageInfo");
                }

                Size srcPageSize = GetPage(i_srcPage).PageSize;
                Size destPageSize = GetPage(i_dstPage).PageSize;
                double maxRight = 0;

                for (int i = 0; i < srcPageInfo.Count; i++)
                {
                    if (srcPageInfo[i].Bounds.Right > maxRight)
                    {
                        maxRight = srcPageInfo[i].Bounds.Right;
                    }
                }

                // The content's right edge is clamped to the source page width and then compared
                // with the destination width, so this is true only when the destination is
                // narrower than the content reaches. Example: content reaching 600 on a 612-wide
                // source, with a 500-wide destination, exceeds. blockList is used only for the
                // count check above.
                if (maxRight > srcPageSize.Width)
                {
                    maxRight = srcPageSize.Width;
                }

                if (maxRight > destPageSize.Width)
                {
                    fReturn = true;
                }

                returnValue = fReturn;
                return returnValue.Value;
            }
            catch (CIwException iwEx)
            {
                CDtPdfModelException ex = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Generates the blocks page.
        /// </summary>
        /// <param name="pageIndex">Index of the page.</param>
        /// <exception cref="CIwException">Contains IW Exception</exception>
        /// <exception cref="Exception">Contains Non-IW Exception</exception>
        private void GenerateBlocks(int pageIndex)
        {
            try
            {
                if (pageIndex < 0)
                {
                    throw new ArgumentOutOfRangeException("pageIndex");
                }

                if (BlockedPages.Contains(pageIndex))
                {
                    return;
                }

                this.StartManualPDFUpdate(pageIndex);
                this.UngroupInvalidObjects(pageIndex);
                // Header/footer handling runs between ungrouping and regrouping, so HF objects are
                // settled before the remaining content is grouped into blocks.
                if (GetPage(pageIndex).HandleHeaderFooterObjects())
                {
                    AddModifiedPages(pageIndex);
                }

                this.AssignToGroupByTopBounds(pageIndex);
                this.EndManualPDFUpdate(pageIndex, true);
                this.BlockedPages.Add(pageIndex);
                // SwitchbackInfo reads the page's valid elements, so it must be built after
                // AssignToGroupByTopBounds. The BlockedPages guard above keeps this Add from being
                // reached twice for one page, which would throw on the duplicate key.
                switchBackInfo.Add(pageIndex, new SwitchbackInfo(pageIndex, this));
            }
            catch (CIwException iwEx)
            {
                // On failure the page contents are not pushed, manual update is switched off, and
                // the page is not added to BlockedPages, so a later call tries again.
                EndManualPDFUpdate(pageIndex, false);
                CDtPdfModelException ex = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                EndManualPDFUpdate(pageIndex, false);
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Searches the target page for PDF merge.
        /// </summary>
        /// <param name="updateProgressDelegate">The update progress delegate.</param>
        /// <exception cref="CIwException">Contains IW Exception</exception>
        /// <exception cref="Exception">Contains Non-IW Exception</exception>
        private void SearchTargetPage(UpdateProgressCallBack updateProgressDelegate)
        {
            try
            {
                // Generates block range of initial pages prompting file is merge-able
                // Continue with generation of blocks of currently blocked page
                // Determine the right inbetween block to merge
                int lastIdx = m_filteredPages[m_filteredPages.Length - 1];

                // While destination is valid and not last page
                if (m_dstPage >= 0 && m_dstPage < lastIdx)
                {
                    // The comparisons with lastIdx and the index + 1 lookups below rely on
                    // m_filteredPages being in ascending page order, so any page below lastIdx has
                    // a next entry.
                    RemoveNestedGroup(m_dstPage);

                    // In detection mode blocks are not built here; IsMergeable builds them for the
                    // pair it checks.
                    if (HFSettings.HFOperation != CDtHFOperation.HFGroupingActive)
                    {
                        GenerateBlocks(m_dstPage);
                    }

                    bool fBlankPage = IsBlankPage(m_dstPage);

                    // While previous checks determine blank page. Search for possible H/F after set
                    while (fBlankPage && m_dstPage < lastIdx)
                    {
                        SetDestPage();
                        RemoveNestedGroup(m_dstPage);
                        fBlankPage = IsBlankPage(m_dstPage);

                        // Report progress while merging blank pages
                        if (ReportMergeProgress(updateProgressDelegate))
                        {
                            // A cancel stops the skipping here, and the merge loop sees the same
                            // flag on its next progress report.
                            break;
                        }
                    }

                    if (m_dstPage < lastIdx)
                    {
                        // The source starts as the filtered page right after the destination; only
                        // the blank-source loop below moves it further.
                        m_srcPage = m_filteredPages[Array.IndexOf(m_filteredPages, m_dstPage) + 1];
                    }
                    else
                    {
                        // The destination reached the last page while skipping blanks, so there is
                        // nothing left to pair with.
                        m_srcPage = INVALID;
                        return;
                    }
                    
                    RemoveNestedGroup(m_srcPage);

                    if (HFSettings.HFOperation != CDtHFOperation.HFGroupingActive)
                    {
                        GenerateBlocks(m_srcPage);
                    }

                    fBlankPage = IsBlankPage(m_srcPage);

                    // If source page is within valid intervals and contains a blank page
                    while (fBlankPage && m_srcPage < lastIdx)
                    {
                        // Assume next page as source page
                        m_srcPage = m_filteredPages[Array.IndexOf(m_filteredPages, m_srcPage) + 1];
                        RemoveNestedGroup(m_srcPage);

                        // Check if page is still blank                                                
                        fBlankPage = IsBlankPage(m_srcPage);

                        if (ReportMergeProgress(updateProgressDelegate))
                        {
                            break;
                        }
                    }

                    // If source is still a blank page, no next merge-able pages found
                    if (fBlankPage)
                    {
                        // Blank destination and source pages. No action done. Stop operation
                        m_srcPage = INVALID;
                    }
                }
                else
                {
                    m_dstPage = INVALID;
                    m_srcPage = INVALID;
                }
            }
            catch (CIwException iwEx)
            {
                CDtPdfModelException ex = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Gets a value indicating whether pages has been skipped on merge.
        /// </summary>
        /// <value>
        ///   <c>true</c> if pages has been skipped on merge, <c>false</c> otherwise.
        /// </value>
        public bool HasSkippedPages
        {
            get
            {
                try
                {
                    return this.hasSkippedPages;
                }
                catch (Exception ex)
                {
                    CDtDefines.LogError(ex);
                    throw;
                }
                finally
                {
                }
            }
        }

        /// <summary>Gets or sets the header footer settings.</summary>
        /// <value>Header footer settings of current HF-SO Job.</value>
        internal CDtHFSettings HFSettings
        {
            get
            {
                // Never returns null: a null set is replaced by fresh default settings on the next
                // read.
                if (hfSettings == null)
                {
                    hfSettings = new CDtHFSettings();
                }

                return this.hfSettings;
            }

            set
            {
                this.hfSettings = value;
            }
        }

        /// <summary>
        /// Determines whether the specified destination page is mergeable with the specified source page.
        /// </summary>
        /// <param name="numBlocks">The number of blocks to move.</param>
        /// <returns>MergeType Value as indicative how to perform merge.</returns>
        private MergeType IsMergeable(ref int numBlocks)
        {
            numBlocks = 0;
            MergeType? returnValue = null;

            try
            {
                MergeType fReturn = MergeType.Unmergeable;
                returnValue = fReturn;

                if (m_dstPage != INVALID && m_srcPage != INVALID)
                {
                    // GenerateBlocks returns at once for pages already in BlockedPages, so pages
                    // prepared by SearchTargetPage are not processed twice.
                    GenerateBlocks(m_dstPage);
                    GenerateBlocks(m_srcPage);

                    // A blank page on either side ends the check before the model is touched.
                    if (IsBlankPage(m_dstPage) || IsBlankPage(m_srcPage))
                    {
                        return MergeType.Unmergeable;
                    }

                    fReturn = DetermineMergeOverflow(m_dstPage, m_srcPage, ref numBlocks);

                    if (fReturn != MergeType.Unmergeable)
                    {
                        // This move changes only the SwitchbackInfo model. SpaceCompress changes
                        // the PDF afterwards and expects the source model to already hold only the
                        // blocks left behind.
                        switchBackInfo[m_dstPage].VirtuallyMoveBlocks(switchBackInfo[m_srcPage], numBlocks);
                    }

                    if (this.HFSettings.HFOperation == CDtHFOperation.HFGroupingActive)
                    {
                        // Ignore MergeType.Overflow behavior upon scanning for hf objects
                        // Treat blocks that will overflow as unmergeable if other target pages exists
                        if (fReturn == MergeType.Overflow)
                        {
                            fReturn = MergeType.Unmergeable;
                        }
                        else if (fReturn == MergeType.SpaceCompress)
                        {
                            this.PerformSwitchBack();
                        }

                        // numBlocks is zeroed because in detection mode the caller never moves
                        // content.
                        numBlocks = 0;
                    }
                }

                returnValue = fReturn;
                return returnValue.Value;
            }
            catch (CIwException iwEx)
            {
                CDtPdfModelException ex = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Get switch back information if not satisfied conditions to merge blocks.
        /// </summary>
        /// <returns>Target switchback page index.</returns>
        private int GetTargetSwitchBack()
        {
            try
            {
                // Walks the tracked pages backwards from the second-to-last key, looking for a
                // page whose blocks were taken by the page before it and could be given back. It
                // returns that source page when its blocks fit back, and otherwise the current
                // candidate destination. With two or fewer tracked pages, or a destination already
                // modified, it returns m_dstPage. Key order is the dictionary's enumeration order.
                List<int> keys = switchBackInfo.Select(x => x.Key).ToList();
                int tgDst = m_dstPage;
                int tgSrc = INVALID;
                bool fCanAdd = false;
                int i = 2;
                int j = 3;

                // If the destination has not been modified
                if (!m_modifiedPages.Contains(tgDst) && switchBackInfo.Count > 2)
                {
                    do
                    {
                        tgSrc = keys[keys.Count - i];
                        tgDst = keys[keys.Count - j];

                        // Checking destination and source pages has merged contents
                        // Further check if merged contents are mergeable (will fit) to destination
                        if (tgSrc == m_dstPage || switchBackInfo[tgDst].Blocks.Count <= 0)
                        {
                            // The current destination can never act as a switch-back source, so
                            // the pair steps one page back.
                            j += 1;
                            i += 1;
                            continue;
                        }

                        IEnumerable<CDtBlockInfo> keyCollection = switchBackInfo[tgDst].Blocks.Where(x => x.OriginalPage == tgSrc).Select(x => x);
                        List<CDtBlockInfo> srcCollection = keyCollection.ToList();

                        if (srcCollection.Count <= 0)
                        {
                            // Get Higest Original page value
                            IEnumerable<int> values = this.switchBackInfo[tgDst].Blocks.Where(x => x.OriginalPage != tgDst).Select(x => x.OriginalPage);

                            if (values == null || values.Count() <= 0)
                            {
                                //Break and select destination with no blocks
                                break;
                            }

                            int idx = values.Max();
                            // No blocks came from tgSrc, so on the next pass tgSrc jumps to the
                            // highest page that any foreign block on tgDst came from, while tgDst
                            // stays the same.
                            i = (keys.Count - keys.IndexOf(idx));
                        }
                        else
                        {
                            fCanAdd = switchBackInfo[tgSrc].CanAddBlocks(srcCollection);

                            if (fCanAdd)
                            {
                                //Break and selec page with lessor space.
                                break;
                            }

                            j += 1;
                            i += 1;
                        }
                    }
                    while (keys.Count - j >= 0);
                }

                return fCanAdd ? tgSrc : tgDst;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Performs the switch back.
        /// </summary>
        /// <exception cref="CIwException">Contains IW Exception</exception>
        /// <exception cref="Exception">Contains Non-IW Exception</exception>
        private void PerformSwitchBack()
        {
            try
            {
                // if next block will exceed current block, move down otherwise do nothing
                List<int> keys = switchBackInfo.Select(x => x.Key).ToList();
                int targetSwitchBackIndex = this.GetTargetSwitchBack();

                for (int i = keys.IndexOf(targetSwitchBackIndex); i < keys.Count - 1; i++)
                {
                    int targetKey = keys[i];

                    var keyCollection = switchBackInfo[targetKey].Blocks.Where(x => x.OriginalPage != targetKey).ToArray();
                    int toBeRemoved = keyCollection.Length;

                    if (toBeRemoved > 0)
                    {
                        int srcPageIndex = keyCollection[0].OriginalPage;
                        var toBeMoved = keyCollection.Where(x => x.OriginalPage == srcPageIndex).ToList();
                        int toBeMovedCount = toBeMoved.Count;

                        // Each page may hold foreign blocks from a single source page only. Mixed
                        // origins throw, with the dictionary's text as the message.
                        if (toBeRemoved != toBeMovedCount)
                        {
                            throw new ArgumentException(switchBackInfo.ToString());
                        }

                        // The foreign blocks are now moved for real from their original page with
                        // SpaceCompress, one page at a time up to the second-to-last key.
                        this.SpaceCompress(targetKey, srcPageIndex, toBeRemoved);
                    }
                }

                // At least two tracked pages are needed here. The second-to-last model is rebuilt
                // from that page's current content.
                int secondToLast = keys[keys.Count - 2];
                // Newly assigned object byref call entry.
                this.switchBackInfo.Remove(secondToLast);
                this.switchBackInfo.Add(secondToLast, new SwitchbackInfo(secondToLast, this));
            }
            catch (CIwException iwEx)
            {
                CDtPdfModelException ex = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Moves the inserted blocks of the source page below the contents of the destination page.
        /// </summary>
        /// <param name="i_dstPage">The i_dst page.</param>
        /// <param name="i_srcPage">The i_src page.</param>
        /// <param name="insertedBlocks">The inserted blocks.</param>
        private void SimpleMove(int i_dstPage, int i_srcPage, int insertedBlocks)
        {
            try
            {
                CDtDefines.LogLocalFunctionStart(
                   MethodBase.GetCurrentMethod().ToString(),
                   new object[] { i_dstPage, i_srcPage, insertedBlocks });

                CDtPageInformation destPage = GetPage(i_dstPage);
                CDtPageInformation srcPage = GetPage(i_srcPage);
                IList<CDtObjectInformation> destOrigCompObjs = destPage.GetValidElements();
                IList<CDtObjectInformation> destCompObjs = destPage.GetElements();
                IList<CDtObjectInformation> srcCompObjs = srcPage.GetValidElements();
                IList<CDtObjectInformation> insertedComps = new List<CDtObjectInformation>();

                // Determines whether source page contains objects.
                srcCompObjs = GetInsertedBlockList(insertedBlocks, srcCompObjs);

                if (srcCompObjs.Count > 0)
                {
                    // tmpSum is the Bottom of the last entry in GetValidElements order, read
                    // before the paste. The destination must have at least one valid element.
                    double tmpSum = destOrigCompObjs[destOrigCompObjs.Count - 1].Bounds.Bottom;

                    // Get the index of the last page item to start cut objects from source page.
                    int destOrigCount = destCompObjs.OrderByDescending(x => x.ObjIndex).ToList()[0].ObjIndex;

                    int[] srcObjArray = srcCompObjs.Select(item => item.ObjIndex).ToArray();
                    IList<CDtObjectInformation> srcCutObjs = srcPage.CutObjects(srcObjArray);
                    destPage.PasteObjects(0, 0, srcObjArray.Length, srcCutObjs);
                    destCompObjs = destPage.GetElements();

                    int[] app = destCompObjs.Where(item => item.ObjIndex > destOrigCount).Select(i => i.ObjIndex).ToArray();

                    for (int i = 0; i < app.Length; i++)
                    {
                        // destCompObjs is indexed by ObjIndex here, which relies on each element
                        // sitting at the list position equal to its ObjIndex.
                        insertedComps.Add(destCompObjs[app[i]]);
                    }

                    insertedComps = insertedComps.OrderBy(x => x.Bounds.Top).ToList();

                    // Moves the pasted content so its top lands MIN_BLOCK_GAP below the bottom
                    // taken in tmpSum. Each term is converted with PointToDevPixel. Example:
                    // bottom at 500, pasted top at 72: offset = -72 + 500 + 7.0875 = 435.0875
                    // before conversion.
                    double moveDistance = CDtPDFModelCommon.PointToDevPixel(MIN_BLOCK_GAP + tmpSum);
                    Rect insertedBlocksPDB = this.m_originalPdf.GetEditObjectDBox(i_dstPage, insertedComps[0].ObjIndex);
                    double originPos = CDtPDFModelCommon.PointToDevPixel(-insertedBlocksPDB.Top);

                    destPage.MoveObjects(app, 0, originPos + moveDistance);
                }
            }
            catch (CIwException iwEx)
            {
                CDtPdfModelException ex = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                CDtDefines.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().ToString(),
                    null);
            }
        }

        /// <summary>
        /// Compresses blocks space of specified source and destination page indexes.
        /// </summary>
        /// <param name="i_dstPage">Destination page index.</param>
        /// <param name="i_srcPage">Source page index.</param>
        /// <param name="insertedBlocks">The inserted blocks returned from determine merge overflow</param>
        /// <exception cref="CIwException">Contains IW Exception</exception>
        /// <exception cref="Exception">Contains Non-IW Exception</exception>
        private void SpaceCompress(int i_dstPage, int i_srcPage, int insertedBlocks)
        {
            try
            {
                CDtDefines.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().ToString(),
                    new object[] { i_dstPage, i_srcPage, insertedBlocks });

                // Both pages stay in manual update until after SimpleMove, so every move made on
                // them is pushed once per page by EndManualPDFUpdate.
                this.StartManualPDFUpdate(i_dstPage);
                this.StartManualPDFUpdate(i_srcPage);

                // Remove top-most whitespace of Block in Page
                this.RemoveTopWhiteSpace(i_dstPage);
                this.RemoveTopWhiteSpace(i_srcPage);

                // Remove large whitespace sandwiched in between blocks
                this.RemoveLargeSandwichedSpaces(i_dstPage, MAX_BLOCK_GAP);
                this.RemoveLargeSandwichedSpaces(i_srcPage, MAX_BLOCK_GAP);

                // Compress whitespace inbetween blocks
                this.CompressSandwichedSpaces(i_dstPage, i_srcPage, insertedBlocks);

                // SimpleMove runs after the gap passes, so the destination bottom it measures is
                // the compressed one.
                this.SimpleMove(i_dstPage, i_srcPage, insertedBlocks);

                this.EndManualPDFUpdate(i_dstPage, true);
                this.EndManualPDFUpdate(i_srcPage, true);

                // switchBackInfo[i_srcPage] still holds the model left by VirtuallyMoveBlocks. If
                // blocks remain, the rest of the source is pulled up to its top margin, after its
                // manual update has ended.
                if (switchBackInfo[i_srcPage].Blocks.Count > 0)
                {
                    this.RemoveTopWhiteSpace(i_srcPage);
                }

                this.AddModifiedPages(i_dstPage, i_srcPage);

                // A source that has given away all its blocks is listed as blank only when no
                // possible valid objects remain on it.
                if (switchBackInfo[i_srcPage].Blocks.Count <= 0 && !this.m_blankPages.Contains(i_srcPage))
                {
                    if (!GetPage(i_srcPage).HasPossibleValidObjects)
                    {
                        m_blankPages.Add(i_srcPage);
                    }
                }

                // The destination model is rebuilt from the page as it now stands, replacing the
                // virtual bookkeeping. The source model is left as VirtuallyMoveBlocks made it.
                switchBackInfo[i_dstPage] = new SwitchbackInfo(i_dstPage, this);
            }
            catch (CIwException iwEx)
            {
                this.EndManualPDFUpdate(i_dstPage, false);
                this.EndManualPDFUpdate(i_srcPage, false);
                CDtPdfModelException ex = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                this.EndManualPDFUpdate(i_dstPage, false);
                this.EndManualPDFUpdate(i_srcPage, false);
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                CDtDefines.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().ToString(),
                    null);
            }
        }

        /// <summary>
        /// Reduces the sandwiched space as much as possible to permit block to be sandwiched
        /// inbetween destination page. Blocks are compressed to accumulate space.
        /// 
        /// Compression level on this level depends on
        /// - Maximum Block Gap (upper-level compression)
        /// - Minimum Block Gap (lower-level compression)
        /// </summary>
        /// <param name="destPageIdx">The destination page index.</param>
        /// <param name="srcPageIdx">The source block.</param>
        /// <param name="numBlocks">The number of blocks to compress and blocks to remove</param>
        /// <exception cref="CIwException">Contains IW Exception</exception>
        /// <exception cref="Exception">Contains Non-IW Exception</exception>
        private void CompressSandwichedSpaces(int destPageIdx, int srcPageIdx, int numBlocks)
        {
            try
            {
                // numBlocks must be at least 1, so SpaceCompress must not be called for zero
                // blocks.
                if (numBlocks <= 0)
                {
                    throw new ArgumentNullException("numBlocks");
                }

                CDtPageInformation destPage = GetPage(destPageIdx);
                CDtPageInformation srcPage = GetPage(srcPageIdx);
                IList<CDtObjectInformation> destVector =
                    destPage.GetValidElements().OrderBy(x => x.Bounds.Top).ToList();
                IList<CDtObjectInformation> srcVector =
                    srcPage.GetValidElements().OrderBy(x => x.Bounds.Top).ToList();

                // Compares the free space below the destination content, after reserving
                // MIN_BLOCK_GAP, with the height the moved source blocks span, gaps included. Both
                // are measured after the MAX_BLOCK_GAP pass in SpaceCompress.
                double bottomWhiteSpaceOfDestnationBlock = destPage.BottomMargin
                    - destVector[destVector.Count - 1].Bounds.Bottom - MIN_BLOCK_GAP;
                double heightOfSourceBlock = srcVector[numBlocks - 1].Bounds.Bottom
                    - srcVector[0].Bounds.Top;

                // Example: 100 free and a source span of 150, with 40 compressible on the
                // destination and 20 on the source: 160 >= 150, so every inner gap on both pages
                // is cut to MIN_BLOCK_GAP. With only 30 compressible, the merge throws.
                if (bottomWhiteSpaceOfDestnationBlock < heightOfSourceBlock)
                {
                    // For the source, targetBlocks = numBlocks + 1 covers whitespace indexes 1
                    // through numBlocks, which includes the gap below the last moved block.
                    double totalCompressibleFactor = GetCompressibleSandwichedWS(destPageIdx, destVector.Count)
                        + GetCompressibleSandwichedWS(srcPageIdx, numBlocks + 1);

                    if (bottomWhiteSpaceOfDestnationBlock
                        + totalCompressibleFactor < heightOfSourceBlock)
                    {
                        throw new InvalidOperationException("Compressed available space");
                    }

                    RemoveLargeSandwichedSpaces(destPageIdx, MIN_BLOCK_GAP);
                    RemoveLargeSandwichedSpaces(srcPageIdx, MIN_BLOCK_GAP);
                }
            }
            catch (CIwException iwEx)
            {
                CDtPdfModelException ex = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Gets the total compressible sandwiched WS.
        /// </summary>
        /// <param name="pageIdx">Index of the page.</param>
        /// <param name="targetBlocks">The number of blocks to check.</param>
        /// <returns>Compressible whitespace inbetween blocks.</returns>
        /// <exception cref="CIwException">Contains IW Exception</exception>
        /// <exception cref="Exception">Contains Non-IW Exception</exception>
        private double GetCompressibleSandwichedWS(int pageIdx, int targetBlocks)
        {
            double totalCompressibleFactor = 0;

            try
            {
                if (targetBlocks <= 0)
                {
                    throw new ArgumentNullException("targetBlocks");
                }

                // targetBlocks may be at most the element count + 1, which is the length of the
                // whitespace array.
                var srcVector = GetPage(pageIdx).GetValidElements().OrderBy(x => x.Bounds.Top).ToList();
                double[] whitespaces = GetWhiteSpaces(srcVector.Select(x => x.Bounds).ToArray(), pageIdx);

                // First block whitespace is always ignored for this condition.
                // Last block whitespace is also special case. Normally blank space
                // but artifacts or acceptable header text considered as valid object.
                for (int idx = 1; idx < targetBlocks; idx++)
                {
                    // Only the part of each gap above MIN_BLOCK_GAP counts. Example: gaps of 20
                    // and 5 give 12.9125 + 0.
                    totalCompressibleFactor += whitespaces[idx] > MIN_BLOCK_GAP
                        ? whitespaces[idx] - MIN_BLOCK_GAP : 0;
                }

                return totalCompressibleFactor;
            }
            catch (CIwException iwEx)
            {
                CDtPdfModelException ex = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Add modified pages on list of values for reporting purposes.
        /// </summary>
        /// <param name="i_pageIdx">The i_page idx.</param>
        private void AddModifiedPages(params int[] i_pageIdx)
        {
            try
            {
                if (i_pageIdx == null || i_pageIdx.Length == 0)
                {
                    return;
                }

                foreach (int idx in i_pageIdx)
                {
                    if (!m_modifiedPages.Contains(idx))
                    {
                        m_modifiedPages.Add(idx);
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Removes the top-most whitespace.
        /// </summary>
        /// <param name="i_pageIdx">The i_page idx.</param>
        /// <exception cref="CIwException">Contains IW Exception</exception>
        /// <exception cref="Exception">Contains Non-IW Exception</exception>
        private void RemoveTopWhiteSpace(int i_pageIdx)
        {
            try
            {
                CDtPageInformation currentPage = GetPage(i_pageIdx);
                var elements = currentPage.GetValidElements().OrderBy(x => x.Bounds.Top).ToList();
                // For an empty page GetWhiteSpaces returns [0], so this index is valid before the
                // emptiness check below. All valid elements are shifted by the negated top gap,
                // converted to device pixels.
                double distanceToShift = CDtPDFModelCommon.PointToDevPixel(GetWhiteSpaces(elements.Select(item => item.Bounds).ToArray(), i_pageIdx)[0]);

                if (elements.Count <= 0)
                {
                    return;
                }

                currentPage.MoveObjects(elements.Select(item => item.ObjIndex).ToArray(), 0, -distanceToShift);
            }
            catch (CIwException iwEx)
            {
                CDtPdfModelException ex = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Relayouts the blocks. Shifts the iWBlock to the previous block until a certain space is detected.
        /// </summary>
        /// <param name="i_dstPage">The i_dst page.</param>
        /// <param name="whitespaces">The whitespaces.</param>
        /// <param name="dstPageInfo">The d_blocks.</param>
        /// <param name="sandwichedSpaces">The sandwiched spaces.</param>
        /// <exception cref="System.ArgumentNullException">whitespaces
        /// or
        /// sandwichedSpaces</exception>
        /// <exception cref="CIwException">Contains IW Exception</exception>
        /// <exception cref="Exception">Contains Non-IW Exception</exception>
        private void RelayoutBlocks(int i_dstPage, double[] whitespaces,
            IList<CDtObjectInformation> dstPageInfo, double[] sandwichedSpaces)
        {
            double calcDist = 0;
            double offset = 0;

            try
            {
                if (whitespaces == null || whitespaces.Length == 0)
                {
                    throw new ArgumentNullException("whitespaces");
                }

                // There must be one sandwiched entry per gap between consecutive elements, so the
                // array has to be shorter than the element list.
                if (sandwichedSpaces == null || sandwichedSpaces.Length >= dstPageInfo.Count)
                {
                    throw new ArgumentNullException("sandwichedSpaces");
                }
                
                CDtPageInformation page = GetPage(i_dstPage);
                List<Tuple<int, double, double>> toBeMoved = new List<Tuple<int, double, double>>();

                // Start on second because whitespace of un-even length caused issue.
                for (int j = 1; j < dstPageInfo.Count; j++)
                {
                    // offset is never positive, because each capped gap is at most the gap it
                    // replaces. calcDist therefore only falls, and every block below the first
                    // oversized gap carries the total cut made above it. Example: gaps 40 and 50
                    // capped at 28.35: block 1 gets 11.65 and block 2 gets 33.3.
                    offset = sandwichedSpaces[j - 1] - whitespaces[j];
                    calcDist += offset;
                    
                    // Blocks above the first oversized gap keep calcDist at 0 and are not moved.
                    if (calcDist < 0)
                    {
                        toBeMoved.Add(new Tuple<int, double, double>(
                                dstPageInfo[j].ObjIndex, 0, -calcDist));
                    }
                }

                page.MoveObjects(toBeMoved.ToArray());
            }
            catch (CIwException iwEx)
            {
                CDtPdfModelException ex = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Removes the large sandwiched spaces.
        /// </summary>
        /// <param name="i_dstPage">The i_dst page.</param>
        /// <param name="compression"> Limit value of the compress sandwiched spaces. </param>
        /// <exception cref="CIwException">Contains IW Exception</exception>
        /// <exception cref="Exception">Contains Non-IW Exception</exception>
        private void RemoveLargeSandwichedSpaces(int i_dstPage, double compression)
        {
            try
            {
                IList<CDtObjectInformation> dstPageInfo = GetPage(i_dstPage).GetValidElements();
                dstPageInfo = dstPageInfo.OrderBy(x => x.Bounds.Top).ToList();
                double[] whitespaces = GetWhiteSpaces(dstPageInfo.Select(item => item.Bounds).ToArray(), i_dstPage);
                // Only inner gaps are capped, so this array is two shorter than the whitespace
                // array: one entry per gap between consecutive blocks.
                double[] sandwichedSpaces = new double[whitespaces.Length - 2];

                for (int i = 1; i < dstPageInfo.Count; i++)
                {
                    double element = whitespaces[i];

                    // Each inner gap becomes min(gap, compression). The top and bottom page gaps
                    // are left as they are.
                    if (element > compression)
                    {
                        sandwichedSpaces[i - 1] = compression;
                    }
                    else
                    {
                        sandwichedSpaces[i - 1] = element;
                    }
                }

                RelayoutBlocks(i_dstPage, whitespaces, dstPageInfo, sandwichedSpaces);
            }
            catch (CIwException iwEx)
            {
                CDtPdfModelException ex = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Reports the merge progress.
        /// </summary>
        /// <param name="notifyCommand">The notify command.</param>
        /// <returns>
        ///   <c>true</c> if progress is cancelled, <c>false</c> otherwise.
        /// </returns>
        private bool ReportMergeProgress(UpdateProgressCallBack notifyCommand)
        {
            bool? returnValue = null;

            try
            {
                bool fReturn = false;
                int lastIdx = m_filteredPages[m_filteredPages.Length - 1];
                int pagesScanned = this.m_filteredPages.Length;

                // The reported value is the source's position in m_filteredPages, or the full
                // length once the source is invalid or is the last page. Cancellation is read from
                // m_fCanceled, which CancelMergeAll sets.
                if (this.m_srcPage != INVALID && this.m_srcPage < lastIdx)
                {
                    notifyCommand(Array.IndexOf(this.m_filteredPages, m_srcPage));
                }
                else
                {
                    notifyCommand(pagesScanned);
                }

                if (m_fCanceled)
                {
                    fReturn = true;
                }

                returnValue = fReturn;
                return returnValue.Value;
            }
            catch (CIwException iwEx)
            {
                CDtPdfModelException ex = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or
        /// resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="bDispose">
        ///      <see langword="true" /> to release both managed and unmanaged resources; <see langword="false" /> to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool bDispose)
        {
            // bDispose is not consulted; both paths do the same work. m_originalPdf is only
            // dereferenced here, not disposed.
            if (!this.m_disposed)
            {
                this.DisposePages();

                if (this.m_blockedPages != null)
                {
                    this.m_blockedPages.Clear();
                    this.m_blockedPages = null;
                }

                if (switchBackInfo != null)
                {
                    switchBackInfo.Clear();
                    switchBackInfo = null;
                }

                if (m_originalPdf != null)
                {
                    m_originalPdf = null;
                }

                this.m_disposed = true;
            }
        }

        /// <summary>Gets the loaded pdf header footer settings.</summary>
        /// <returns>The loaded header footer settings.</returns>
        public CDtHFSettings GetHFSettings()
        {
            return this.hfSettings;
        }

        /// <summary>
        /// Gets the header objects.
        /// </summary>
        /// <returns>The list of header for UI purpose.</returns>
        public Tuple<CDtHFObjectType, Rect>[] GetHeaderObjects()
        {
            // m_headerObjects is null until GetPossibleHFObjects has run, so calling this earlier
            // throws.
            return m_headerObjects.ToArray();
        }

        /// <summary>Gets the list of footer objects fior UI purpose.</summary>
        /// <returns>The list of footer objects</returns>
        public Tuple<CDtHFObjectType, Rect>[] GetFooterObjects()
        {
            // Like the header list, this is null until GetPossibleHFObjects has run.
            return m_footerObjects.ToArray();
        }

        /// <summary>
        /// Converts the specified rectangle that contains point data to equivalent dev pixel data.
        /// </summary>
        /// <param name="pointRectValue">The point rectangle value.</param>
        /// <returns>
        ///  A Rectangle that contains equivalent dev pixel data.
        /// </returns>
        public static Rect PointToDevPixelBounds(Rect pointRectValue)
        {
            Rect? returnValue = null;

            try
            {
                // X, Y, Width and Height are each converted independently.
                returnValue = new Rect()
                {
                    X = CDtPDFModelCommon.PointToDevPixel(pointRectValue.X),
                    Y = CDtPDFModelCommon.PointToDevPixel(pointRectValue.Y),
                    Width = CDtPDFModelCommon.PointToDevPixel(pointRectValue.Width),
                    Height = CDtPDFModelCommon.PointToDevPixel(pointRectValue.Height)
                };

                return returnValue.Value;
            }
            catch (CIwException iwEx)
            {
                CDtPdfModelException ex = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Filtered the target pages.
        /// </summary>
        /// <param name="targetPages">The target pages.</param>
        /// <param name="skippedPages">The skipped pages.</param>
        /// <returns>The array of integer containing the filtered target pages</returns>
        private int[] FilteredTargetPages(int[] targetPages, int[] skippedPages)
        {
            List<int> fReturn = null;

            try
            {
                fReturn = new List<int>();
                fReturn = targetPages.ToList();

                foreach (int pageIndex in targetPages)
                {
                    // Checks if page is annotated
                    // If annotated, remove from list of target pages and take note that pages have been skipped
                    if (this.m_originalPdf.HasAnnotation(pageIndex) || skippedPages.Contains(pageIndex))
                    {
                        // The order of targetPages is kept. Example: targets [0,1,2,3] with page 2
                        // skipped give [0,1,3] and set hasSkippedPages. skippedPages must not be
                        // null.
                        int idx = fReturn.IndexOf(pageIndex);
                        fReturn.RemoveAt(idx);
                        this.hasSkippedPages = true;
                    }
                }

                return fReturn.ToArray();
            }
            catch (CIwException iwEx)
            {
                CDtPdfModelException ex = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Gets the page.
        /// </summary>
        /// <param name="pageIdx">Index of the page.</param>
        /// <returns>CDtPageInformation instance.</returns>
        private CDtPageInformation GetPage(int pageIdx)
        {
            try
            {
                // The cache is sized by the page count at first use, and each page loads with the
                // HFSettings current at that moment. pageIdx must be between 0 and count - 1.
                if (this.pageList == null)
                {
                    this.pageList = new CDtPageInformation[m_originalPdf.GetPageCount()];
                }

                if (this.pageList[pageIdx] == null)
                {
                    this.pageList[pageIdx] = CDtPageInformation.LoadPage(pageIdx, this.HFSettings, this.m_originalPdf);
                }

                return pageList[pageIdx];
            }
            catch (CIwException iwEx)
            {
                CDtPdfModelException ex = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Disposes the objects.
        /// </summary>
        private void DisposePages()
        {
            try
            {
                if (this.pageList == null)
                {
                    return;
                }

                for (int i = 0; i < this.pageList.Length; i++)
                {
                    if (this.pageList[i] != null)
                    {
                        this.pageList[i].UnloadObjects();
                    }

                    this.pageList[i] = null;
                }

                this.pageList = null;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Gets the possible header footer objects.
        /// </summary>
        /// <param name="m_pageIdx">The destination page index.</param>
        /// <param name="m_hfSettings">The header footer settings.</param>
        /// <returns>
        ///   <c>true</c> if possible header footer objects were found; <c>false</c> otherwise.
        /// </returns>
        /// <remarks>Use this object in UI as to what to do with Header Footer Objects</remarks>
        public bool GetPossibleHFObjects(int m_pageIdx, CDtHFSettings m_hfSettings)
        {
            bool? returnValue = null;
            int pageIdx = INVALID;

            try
            {
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().ToString(),
                    new object[] { m_pageIdx, m_hfSettings });

                bool fReturn = false;
                this.m_headerObjects = new List<Tuple<CDtHFObjectType, Rect>>();
                m_footerObjects = new List<Tuple<CDtHFObjectType, Rect>>();
                IList<int> objInfoIndex = m_originalPdf.GetObjectInfos(m_pageIdx);

                // A page with no objects returns false and leaves both header and footer lists
                // empty.
                if (objInfoIndex != null && objInfoIndex.Count > 0)
                {
                    pageIdx = m_originalPdf.GetPageCount();
                    // Scanning runs on a copy appended after the last page, so the original page
                    // is left unchanged. The cached page array was sized by the old page count, so
                    // it is dropped.
                    m_originalPdf.CopyPage(m_pageIdx, pageIdx);
                    this.pageList = null;

                    this.StartManualPDFUpdate(pageIdx);
                    m_originalPdf.GetObjectInfos(pageIdx);

                    this.RemoveNestedGroup(pageIdx);
                    // HFSettings is set before GetPage, because pages are loaded with the settings
                    // current at load time.
                    this.HFSettings = m_hfSettings;
                    CDtPageInformation currentPage = GetPage(pageIdx);

                    fReturn = currentPage.ScanPossibleHFObjects();
                    this.m_headerObjects = currentPage.GetHeaderObjects();
                    this.m_footerObjects = currentPage.GetFooterObjects();

                    // Nested groups are restored before the update ends and the copy is
                    // terminated.
                    this.RevertNestedGroups(pageIdx);
                    this.EndManualPDFUpdate(pageIdx, true);

                    m_originalPdf.TerminatePage(pageIdx);
                    // pageIdx returns to INVALID once the copy is gone, so the catch blocks never
                    // end manual update on a terminated page.
                    pageIdx = INVALID;
                    // The page array is dropped again because the page count shrank.
                    this.pageList = null;
                }

                returnValue = fReturn;
                return returnValue.Value;
            }
            catch (CIwException iwEx)
            {
                if (pageIdx > INVALID)
                {
                    this.EndManualPDFUpdate(pageIdx, false);
                }

                CDtPdfModelException ex = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                if (pageIdx > INVALID)
                {
                    this.EndManualPDFUpdate(pageIdx, false);
                }

                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(),
                    new object[] { returnValue });
            }
        }

        /// <summary>
        /// Sets the destination page.
        /// </summary>
        private void SetDestPage()
        {
            try
            {
                // Must not be called on the last filtered page, where index + 1 runs past the end
                // and throws. A destination not in the list yields the first filtered page.
                m_dstPage = m_filteredPages[Array.IndexOf(m_filteredPages, m_dstPage) + 1];
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Search and determines the next pages that can be merged if possible.
        /// </summary>
        /// <param name="updateProgressCallBack">The update progress call back.</param>
        private void SearchNextMergeablePages(UpdateProgressCallBack updateProgressCallBack)
        {
            try
            {
                bool fInvalidRange;
                bool fInitial = true;

                do
                {
                    fInvalidRange = false;

                    // The first pass searches from the current destination; later passes move it
                    // forward first.
                    if (!fInitial)
                    {
                        SetDestPage();
                    }

                    fInitial = false;

                    // Search forWARD target pages                    
                    SearchTargetPage(updateProgressCallBack);

                    if (m_dstPage == INVALID || m_srcPage == INVALID)
                    {
                        return;
                    }

                    // Determine if user skipped merging some pages in between.
                    int destIdx = Array.IndexOf(m_targetPages, m_dstPage);
                    // A pair that straddles a target page removed by filtering (annotated or
                    // skipped) is rejected, and the search restarts from the next destination.
                    // Example: targets [0,1,2,3] filtered to [0,1,3]: dst 1 and src 3 straddle
                    // page 2, so the destination moves on to 3.
                    int gap = Array.IndexOf(m_targetPages, m_srcPage) - destIdx;

                    for (int i = 1; i < gap && !fInvalidRange; i++)
                    {
                        fInvalidRange = !m_filteredPages.Contains(m_targetPages[destIdx + i]);
                    }
                }
                while (fInvalidRange && Array.IndexOf(m_filteredPages, m_dstPage) < m_filteredPages.Length);
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Sophisticated merging pdf.
        /// </summary>
        private void SophisticatedMerge(SophMergeArgs argsBase)
        {
            UpdateProgressCallBack updateMergeProgress = null;

            try
            {
                this.hasSkippedPages = false;
                updateMergeProgress = argsBase.CallBack();
                this.exceptionResult = null;
                this.HFSettings = argsBase.HFSettings;

                this.m_modifiedPages = new List<int>();
                this.m_targetPages = argsBase.GetTargetPages();
                this.m_skippedPages = argsBase.GetSkippedPages();
                this.m_filteredPages = FilteredTargetPages(this.m_targetPages, this.m_skippedPages);

                if (switchBackInfo == null)
                {
                    switchBackInfo = new Dictionary<int, SwitchbackInfo>();
                }

                this.m_blankPages = new List<int>();

                // With no pages to merge this returns at once, but the finally block still runs
                // and reports INVALID to the callback.
                if (this.m_filteredPages.Length == 0)
                {
                    return;
                }

                this.m_dstPage = this.m_filteredPages[0];
                int lastPage = this.m_filteredPages[m_filteredPages.Length - 1];
                this.SearchNextMergeablePages(updateMergeProgress);
                MergeType mergeType = MergeType.Unmergeable;

                while (this.m_srcPage > INVALID && this.m_dstPage > INVALID)
                {
                    if (this.ReportMergeProgress(updateMergeProgress))
                    {
                        break;
                    }

                    int insertBlock = 0;
                    mergeType = this.IsMergeable(ref insertBlock);

                    // This part is intended for merging pages.                                        
                    if (this.HFSettings.HFOperation != CDtHFOperation.HFGroupingActive
                        && mergeType != MergeType.Unmergeable)
                    {
                        this.SpaceCompress(this.m_dstPage, this.m_srcPage, insertBlock);

                        // Overflow means the destination is full after taking the prefix, so the
                        // destination moves on.
                        if (mergeType == MergeType.Overflow)
                        {
                            this.SetDestPage();
                        }
                    }
                    else
                    {
                        // If source is blank
                        // Ignore progress callback as detect HF merged as one.
                        // If unmergeable, set destination page as next, then search source blank or 
                        // If destination is blank and source is not blank
                        // if merge-able found, continue merging and resume search for other destination and source pages.
                        if (mergeType == MergeType.Unmergeable)
                        {
                            do
                            {
                                // Advancing stops once the destination has content and the source
                                // is blank. Otherwise the destination moves forward while it stays
                                // blank and no cancel has been reported.
                                if (!this.BlankPages.Contains(this.m_dstPage) && this.BlankPages.Contains(this.m_srcPage))
                                {
                                    break;
                                }

                                this.SetDestPage();
                            }
                            while (!this.ReportMergeProgress(updateMergeProgress) && this.IsBlankPage(this.m_dstPage));

                            // If next destination is already last page, terminate operation.
                            if (m_dstPage == lastPage)
                            {
                                break;
                            }
                        }
                    }

                    this.SearchNextMergeablePages(updateMergeProgress);
                }
            }
            catch (CIwException iwEx)
            {
                // Only CIwException is caught and stored in ExceptionResult instead of being
                // rethrown. Any other exception propagates after the finally block.
                CDtPdfModelException ex = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(ex);
                this.exceptionResult = ex;
            }
            finally
            {
                // Page caches and block models are dropped on every exit, so the next merge
                // rebuilds them. m_modifiedPages and m_blankPages are kept for GetModifiedPages
                // and BlankPages.
                if (this.m_blockedPages != null)
                {
                    this.m_blockedPages.Clear();
                    this.m_blockedPages = null;
                }

                if (switchBackInfo != null)
                {
                    switchBackInfo.Clear();
                    switchBackInfo = null;
                }

                DisposePages();

                // quits from page operation
                this.m_originalPdf.ResetPdfCopiedDataState();
                // INVALID is sent as the final progress value, so the callback must not be null.
                updateMergeProgress(INVALID);
            }
        }

        /// <summary>
        /// Gets the modified pages.
        /// </summary>
        /// <returns>Number of modified pages.</returns>
        public int[] GetModifiedPages()
        {
            int[] returnValue = null;

            try
            {
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().ToString(),
                    null);

                // m_modifiedPages is null until the first merge starts.
                returnValue = m_modifiedPages.ToArray();
                return returnValue;
            }
            catch (CIwException iwEx)
            {
                CDtPdfModelException ex = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(),
                    new object[] { returnValue });
            }
        }

        /// <summary>
        /// Releases the locking object of the merge operation.
        /// </summary>
        public void DisposeThread()
        {
            try
            {
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().ToString(),
                    null);
                // After this, CancelMergeAll throws until the next InvokeSophisticatedMerge.
                m_lock = null;
            }
            catch (CIwException iwEx)
            {
                CDtPdfModelException ex = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(),
                    null);
            }
        }

        /// <summary>
        /// Cancels the merge operation
        /// </summary>
        public void CancelMergeAll()
        {
            try
            {
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().ToString(),
                    null);
                // m_lock exists only between InvokeSophisticatedMerge and DisposeThread. Locking
                // on a null reference throws ArgumentNullException.
                lock (m_lock)
                {
                    m_fCanceled = true;
                }
            }
            catch (CIwException iwEx)
            {
                CDtPdfModelException ex = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(),
                    null);
            }
        }

        /// <summary>
        /// Performs merge of contents of pdf pages based on the specified target pages
        /// and notifies the common progress callback object.
        /// </summary>
        /// <param name="notifyToCommand">The notify to command.</param>
        /// <param name="i_targetPages">The i_target pages.</param>
        /// <param name="i_skippedPages">The i_skipped pages.</param>
        /// <param name="i_hfSettings">The header footer settings.</param>
        public void InvokeSophisticatedMerge(UpdateProgressCallBack notifyToCommand,
            int[] i_targetPages, int[] i_skippedPages, CDtHFSettings i_hfSettings)
        {
            try
            {
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().ToString(),
                    new object[] { notifyToCommand, i_targetPages, i_skippedPages, i_hfSettings });
                // A new lock object and a cleared cancel flag are set up for each run, so a cancel
                // from an earlier run does not carry over.
                this.m_lock = new object();

                lock (this.m_lock)
                {
                    this.m_fCanceled = false;
                }

                this.HFSettings = i_hfSettings;
                SophMergeArgs argsBase = new SophMergeArgs(notifyToCommand, i_targetPages, i_skippedPages, this.HFSettings);
                // The merge runs on the calling thread and returns only when finished, so
                // CancelMergeAll has to be called from another thread.
                this.SophisticatedMerge(argsBase);
            }
            catch (CIwException iwEx)
            {
                CDtPdfModelException ex = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(),
                    null);
            }
        }

        /// <summary>Holding class for switchback information</summary>
        private class SwitchbackInfo
        {
            /// <summary>The margin of error value</summary>
            private const double MARGIN_OF_ERROR = 0.1;

            /// <summary>The i_block IF instance</summary>
            private CDtPdfBlockIF blockIF;

            /// <summary>The index of page</summary>
            private int pageIndex;

            /// <summary>The blocks</summary>
            private List<CDtBlockInfo> blocks;

            /// <summary>Available whitespace</summary>
            private double availableWhitespace;

            /// <summary>
            /// Gets the index of the page.
            /// </summary>
            /// <value>
            /// The index of the page.
            /// </value>
            internal int PageIndex
            {
                get { return this.pageIndex; }
            }

            /// <summary>
            /// Gets the blocks.
            /// </summary>
            /// <value>
            /// The blocks.
            /// </value>
            internal List<CDtBlockInfo> Blocks
            {
                get { return this.blocks; }
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="SwitchbackInfo" /> class.
            /// </summary>
            /// <param name="pageIndex">Index of the page.</param>
            /// <param name="blockIF">The i_block IF.</param>
            internal SwitchbackInfo(int pageIndex, CDtPdfBlockIF blockIF)
            {
                // SwitchbackInfo models one page as a list of blocks plus the room left on it, so
                // that moves can be tried and undone without touching the PDF.
                try
                {
                    CDtDefines.LogLocalFunctionStart(MethodBase.GetCurrentMethod().ToString(),
                        new object[] { blockIF });
                    this.pageIndex = pageIndex;
                    this.blockIF = blockIF;
                    SetAvailableWhitespace();
                }
                catch (Exception ex)
                {
                    CDtDefines.LogError(ex);
                    throw;
                }
                finally
                {
                    CDtDefines.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().ToString(),
                        new object[] { this });
                }
            }

            /// <summary>
            /// Sets the available space.
            /// </summary>
            private void SetAvailableWhitespace()
            {
                try
                {
                    CDtPageInformation currentPage = blockIF.GetPage(this.PageIndex);
                    double pageContentHeight = currentPage.BottomMargin - currentPage.TopMargin;
                    IList<CDtObjectInformation> pageObjectInfo = currentPage.GetValidElements().OrderBy(x => x.Bounds.Top).ToList();

                    double originalWhitespace = 0;
                    double subtractValue = 0;

                    this.blocks = new List<CDtBlockInfo>();

                    if (pageObjectInfo.Count > 0)
                    {
                        for (int i = 0; i < pageObjectInfo.Count; i++)
                        {
                            Rect bounds = pageObjectInfo[i].Bounds;
                            this.blocks.Add(new CDtBlockInfo(bounds, this.PageIndex));

                            if (i > 0)
                            {
                                // Blocks come from AssignToGroupByTopBounds and must not overlap
                                // vertically; an overlap throws.
                                if (this.Blocks[i - 1].Bounds.Bottom > this.Blocks[i].Bounds.Top)
                                {
                                    throw new InvalidOperationException("Invalid bounds at " + MethodBase.GetCurrentMethod().Name);
                                }
                            }
                        }

                        originalWhitespace = GetBlockHeight(this.blocks.Select(x => x.Bounds).ToArray(), this.blocks.Count);
                        subtractValue = GetReducedSandwichHeight(this.blocks, this.blocks.Count);
                    }

                    // available = content height - block heights - inner gaps capped at
                    // MIN_BLOCK_GAP, which is the room left once the page is compressed as far as
                    // allowed. Example: content height 700, blocks of 100 and 200 with a gap of
                    // 30: 700 - (300 + 7.0875) = 392.9125.
                    this.availableWhitespace = pageContentHeight - (originalWhitespace + subtractValue);

                    // A shortfall up to MARGIN_OF_ERROR is tolerated as rounding; anything larger
                    // throws.
                    if (availableWhitespace < 0 && Math.Abs(availableWhitespace) > MARGIN_OF_ERROR)
                    {
                        throw new InvalidOperationException("Invalid whitespace computation at " + MethodBase.GetCurrentMethod().Name);
                    }
                }
                catch (CIwException iwEx)
                {
                    CDtPdfModelException ex = new CDtPdfModelException(iwEx);
                    CDtDefines.LogError(ex);
                    throw ex;
                }
                catch (Exception ex)
                {
                    CDtDefines.LogError(ex);
                    throw;
                }
                finally
                {
                }
            }

            /// <summary>
            /// Virtually moves the blocks.
            /// </summary>
            /// <param name="srcInfo">The source info.</param>
            /// <param name="targetBlocks">The target blocks.</param>
            internal void VirtuallyMoveBlocks(SwitchbackInfo srcInfo, int targetBlocks)
            {
                try
                {
                    CDtDefines.LogLocalFunctionStart(MethodBase.GetCurrentMethod().ToString(),
                        new object[] { srcInfo, targetBlocks });

                    // Asking for more blocks than the source holds throws before anything moves.
                    if (srcInfo.Blocks.Count < targetBlocks)
                    {
                        throw new ArgumentException(targetBlocks.ToString(CultureInfo.InvariantCulture));
                    }

                    for (int i = 0; i < targetBlocks; i++)
                    {
                        // Always takes the source's first remaining block, so blocks move in
                        // source order. Each one costs its height plus MIN_BLOCK_GAP here, and
                        // RemoveBlocks gives the source back its height plus the capped gap below
                        // it. Bounds stay in source-page coordinates, and OriginalPage records
                        // where each block came from.
                        this.Blocks.Add(srcInfo.Blocks[0]);
                        this.availableWhitespace -= srcInfo.Blocks[0].Bounds.Height + MIN_BLOCK_GAP;

                        // Remove block no. 0 starting from source page.
                        srcInfo.RemoveBlocks(0);
                    }
                }
                catch (CIwException iwEx)
                {
                    CDtPdfModelException ex = new CDtPdfModelException(iwEx);
                    CDtDefines.LogError(ex);
                    throw ex;
                }
                catch (Exception ex)
                {
                    CDtDefines.LogError(ex);
                    throw;
                }
                finally
                {
                    CDtDefines.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().ToString(),
                        null);
                }
            }

            /// <summary>
            /// Determines whether the specified blocks can be added to the page.
            /// </summary>
            /// <param name="i_blocks">The i_blocks.</param>
            /// <returns>
            ///   <c>true</c> if the blocks can be added; otherwise, <c>false</c>.
            /// </returns>
            internal bool CanAddBlocks(List<CDtBlockInfo> i_blocks)
            {
                bool fReturn = false;

                try
                {
                    CDtDefines.LogLocalFunctionStart(MethodBase.GetCurrentMethod().ToString(),
                        new object[] { i_blocks });
                    Rect[] blockBounds = i_blocks.Select(x => x.Bounds).ToArray();
                    int targetBlocks = blockBounds.Length;
                    double blockHeight = GetBlockHeight(blockBounds, targetBlocks);
                    double totalSubtract = GetReducedSandwichHeight(i_blocks, targetBlocks);
                    // The extra MIN_BLOCK_GAP is the gap between the existing content and the
                    // added blocks. Example: 392.9125 available, blocks of 150 and 100 placed 5
                    // apart: 250 + 5 + 7.0875 = 262.0875, so they fit.
                    fReturn = this.availableWhitespace >= blockHeight + totalSubtract + MIN_BLOCK_GAP;
                    return fReturn;
                }
                catch (CIwException iwEx)
                {
                    CDtPdfModelException ex = new CDtPdfModelException(iwEx);
                    CDtDefines.LogError(ex);
                    throw ex;
                }
                catch (Exception ex)
                {
                    CDtDefines.LogError(ex);
                    throw;
                }
                finally
                {
                    CDtDefines.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().ToString(),
                        new object[] { fReturn });
                }
            }

            /// <summary>
            /// Gets the total height of a specified number of blocks.
            /// </summary>
            /// <param name="bounds">The blocks being checked.</param>
            /// <param name="targetBlocks">The number of blocks</param>
            /// <returns>value of block height.</returns>
            internal static double GetBlockHeight(Rect[] bounds, int targetBlocks)
            {
                double fReturn = 0;

                try
                {
                    CDtDefines.LogLocalFunctionStart(MethodBase.GetCurrentMethod().ToString(),
                        new object[] { bounds, targetBlocks });

                    // Only heights are summed; gaps are handled by GetReducedSandwichHeight.
                    // targetBlocks must not exceed the array length.
                    for (int i = 0; i < targetBlocks; i++)
                    {
                        fReturn += bounds[i].Height;
                    }

                    return fReturn;
                }
                catch (Exception ex)
                {
                    CDtDefines.LogError(ex);
                    throw;
                }
                finally
                {
                    CDtDefines.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().ToString(),
                        new object[] { fReturn });
                }
            }

            /// <summary>Removes specified block at the specified index.</summary>
            /// <param name="idx">Index of the block.</param>
            internal void RemoveBlocks(int idx)
            {
                try
                {
                    CDtDefines.LogLocalFunctionStart(MethodBase.GetCurrentMethod().ToString(),
                        new object[] { idx });

                    if (idx < 0)
                    {
                        throw new ArgumentOutOfRangeException("idx");
                    }

                    double reclaimedhitSpace = this.Blocks[idx].Bounds.Height;

                    // The last block frees only its height. Any other block also frees the gap to
                    // the next block, capped at MIN_BLOCK_GAP. Example: height 100 with a gap of
                    // 20 frees 107.0875.
                    double recalimedWhitespace = idx == Blocks.Count - 1 ? 0 :
                        this.Blocks[idx + 1].Bounds.Top - this.Blocks[idx].Bounds.Bottom;
                    recalimedWhitespace = recalimedWhitespace > MIN_BLOCK_GAP ?
                        MIN_BLOCK_GAP : recalimedWhitespace;

                    this.availableWhitespace += reclaimedhitSpace + recalimedWhitespace;
                    this.Blocks.RemoveAt(0);

                    if (availableWhitespace < 0)
                    {
                        throw new InvalidOperationException("Invalid whitespace computation at " + MethodBase.GetCurrentMethod().Name);
                    }
                }
                catch (Exception ex)
                {
                    CDtDefines.LogError(ex);
                    throw;
                }
                finally
                {
                    CDtDefines.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().ToString(),
                        null);
                }
            }

            /// <summary>
            /// Gets the reduced sandwich height.
            /// </summary>
            /// <param name="blocks">The blocks.</param>
            /// <param name="targetBlocks">The target blocks.</param>
            /// <returns>reduced sandwiched height</returns>
            internal static double GetReducedSandwichHeight(List<CDtBlockInfo> blocks, int targetBlocks)
            {
                double calcWS = 0;

                try
                {
                    CDtDefines.LogLocalFunctionStart(MethodBase.GetCurrentMethod().ToString(),
                        new object[] { blocks, targetBlocks });

                    // Null or empty input gives 0.
                    if (blocks == null || blocks.Count <= 0)
                    {
                        return calcWS;
                    }

                    // Sorting works on a new list, so the caller's block order is untouched.
                    // targetBlocks counts along the sorted order.
                    blocks = blocks.OrderBy(x => x.Bounds.Top).ToList();

                    for (int i = 1; i < targetBlocks; i++)
                    {
                        // A gap between blocks from different original pages counts as
                        // MIN_BLOCK_GAP, which is how far apart moved blocks are planned. A
                        // same-page gap counts at most MIN_BLOCK_GAP. Example: a same-page gap of
                        // 3 and a cross-page gap of 20 give 3 + 7.0875.
                        double heightOfAppDataDiff = blocks[i].OriginalPage == blocks[i - 1].OriginalPage ? blocks[i].Bounds.Top - blocks[i - 1].Bounds.Bottom : MIN_BLOCK_GAP;

                        if (heightOfAppDataDiff > MIN_BLOCK_GAP)
                        {
                            heightOfAppDataDiff = MIN_BLOCK_GAP;
                        }

                        calcWS += heightOfAppDataDiff;
                    }

                    return calcWS;
                }
                catch (Exception ex)
                {
                    CDtDefines.LogError(ex);
                    throw;
                }
                finally
                {
                    CDtDefines.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().ToString(),
                        new object[] { calcWS });
                }
            }
        }

        /// <summary> Holding class for Block having information. </summary>
        private class CDtBlockInfo
        {
            /// <summary>The block bounding box.</summary>
            private Rect bounds;

            /// <summary>The block original page.</summary>
            private int originalPage;

            /// <summary>
            /// Gets the bounds.
            /// </summary>
            /// <value>
            /// The bounds.
            /// </value>
            public Rect Bounds
            {
                get { return bounds; }
            }

            /// <summary>
            /// Gets the original page.
            /// </summary>
            /// <value>
            /// The original page.
            /// </value>
            public int OriginalPage
            {
                get { return originalPage; }
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="CDtBlockInfo" /> class.
            /// </summary>
            /// <param name="bounds">The bounds.</param>
            /// <param name="originalPage">The original page.</param>
            public CDtBlockInfo(Rect bounds, int originalPage)
            {
                // A CDtBlockInfo is fixed after construction: bounds in original-page coordinates
                // plus the page they came from.
                try
                {
                    this.bounds = bounds;
                    this.originalPage = originalPage;
                }
                catch (Exception ex)
                {
                    CDtDefines.LogError(ex);
                    throw;
                }
                finally
                {
                }
            }
        }
    }
}
