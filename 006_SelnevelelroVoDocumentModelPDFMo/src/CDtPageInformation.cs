using Selnevel.iW.Wrapper.CPDFL.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Selnevel.iW.Common.Exception;
using System.Reflection;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    /// <summary>
    /// Represents a PDF Page Information.
    /// </summary>
    public class CDtPageInformation
    {
        #region Constants

        /// <summary>
        /// Header detection area multiplier
        /// </summary>
        private const double HF_AREA_MULTIPLIER = 0.25;

        /// <summary>
        /// Header detection text object threshold
        /// </summary>
        private const int HF_TEXT_OBJECT_THRESHOLD = 2;

        /// <summary>
        /// Threshold for header and footer reliability
        /// </summary>
        private const double HF_PAGE_SIZE_THRESHOLD = 2.835;

        /// <summary>
        /// HFObject bound threshold
        /// </summary>
        internal const double HF_OBJECT_BOUND_THRESHOLD = 0.2;

        /// <summary>
        /// Page Top Margin
        /// </summary>
        private const double PAGE_DEFAULT_TOP_MARGIN = 28.35;

        /// <summary>
        /// Page Bottom Margin
        /// </summary>
        private const double PAGE_DEFAULT_BOTTOM_MARGIN = 28.35;

        /// <summary>
        /// HF Top and HF Bottom Margins
        /// </summary>
        private const double HF_MARGIN = 14.175;

        #endregion

        #region Fields

        /// <summary>
        /// UpdateSharedHFElements sets this when it ungroups, and nothing in this class clears it.
        /// Every later detection on this page then runs the revert step.
        /// </summary>
        private bool ungroupInHFDetection;
        private bool hasPossibleValidObjects;
        private CDtHFSettings hfSettings;
        private IList<Tuple<CDtHFObjectType, Rect>> m_headerObjects;
        private IList<Tuple<CDtHFObjectType, Rect>> m_footerObjects;
        private double topMargin;
        private double bottomMargin;
        private IList<CDtObjectInformation> m_elements;
        private List<CDtHFRelatedObjects> UngroupedHeaderObjects;
        private List<CDtHFRelatedObjects> UngroupedFooterObjects;
        private List<CDtHFRelatedObjects> SharedHFObjects;
        private int imageCtr;
        private int textCtr;
        private int otherCtr;
        private IList<CDtObjectInformation> hfElements;
        private IList<CDtObjectInformation> headerElements;
        private IList<CDtObjectInformation> footerElements;
        private List<int> headerIdxs;
        private List<int> footerIdxs;
        private int pageIdx;
        private CDtAccessPDF originalPdf;
        private HFDetectionState hfDetectionState;
        private Size pageSize = Size.Empty;

        #endregion

        #region Properties

        /// <summary>
        /// Determines if the page is empty.
        /// </summary>
        public bool IsEmptyPage
        {
            get
            {
                // Follows the current valid elements on every read.
                return GetValidElements().Length <= 0;
            }
        }

        /// <summary>
        /// Determines if the detection algorithm need to revert an ungrouped file.
        /// </summary>
        private bool UngroupInHFDetection
        {
            get
            {
                return ungroupInHFDetection;
            }

            set
            {
                ungroupInHFDetection = value;
            }
        }

        /// <summary>
        /// Determines if the target page has possible valid objects
        /// </summary>
        public bool HasPossibleValidObjects
        {
            get
            {
                // Reading this loads the objects first, which also runs detection.
                if (m_elements == null)
                {
                    GetElements();
                }
                return hasPossibleValidObjects;
            }
        }

        /// <summary>
        /// HFSettings in current Page.
        /// </summary>
        public CDtHFSettings HFSettings
        {
            get
            {
                return hfSettings;
            }
        }

        /// <summary>
        /// Gets the corresponding header object
        /// </summary>
        public Tuple<CDtHFObjectType, Rect>[] GetHeaderObjects()
        {
            // This throws until ScanPossibleHFObjects has built the list, and again after a failed
            // scan, which leaves it null.
            return m_headerObjects.ToArray();
        }

        /// <summary>
        /// Gets the corresponding footer object
        /// </summary>
        public Tuple<CDtHFObjectType, Rect>[] GetFooterObjects()
        {
            return m_footerObjects.ToArray();
        }

        /// <summary>
        /// Gets Top Margin of the page
        /// </summary>
        public double TopMargin
        {
            get
            {
                return topMargin;
            }
        }

        /// <summary>
        /// Gets Bottom Margin of the page
        /// </summary>
        public double BottomMargin
        {
            get
            {
                return bottomMargin;
            }
        }

        /// <summary>
        /// Gets Objects of the page
        /// </summary>
        /// <remarks>
        /// This process takes time, so it is recommended to be asynchronous with a Backgrounder.
        /// </remarks>
        public CDtObjectInformation[] GetElements()
        {
            try
            {
                CDtDefines.LogLocalFunctionStart(MethodBase.GetCurrentMethod().ToString());

                // An empty list counts as unloaded, so a page without objects is queried again on
                // every call.
                if (m_elements == null || m_elements.Count == 0)
                {
                    m_elements = new List<CDtObjectInformation>();

                    if (pageIdx < 0) throw new InvalidOperationException("Page Index");

                    m_elements = GetObjectList(pageIdx);
                    // Detection runs only after m_elements is assigned, because detection reads
                    // the elements back through this method.
                    DetectHeaderFooter();
                }

                return m_elements.ToArray();
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                CDtDefines.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().ToString(), m_elements.ToArray());
            }
        }

        /// <summary>
        /// Gets Valid Objects
        /// </summary>
        public CDtObjectInformation[] GetValidElements()
        {
            CDtObjectInformation[] retVal=null;

            try
            {
                CDtDefines.LogLocalFunctionStart(MethodBase.GetCurrentMethod().ToString());

                retVal = GetElements().Where((x)=>x.IsValid==true).ToArray();

                //Order List Ascending on Top bounds
                retVal = retVal.OrderBy((x) => x.Bounds.Top).ToArray();

                // OrderBy is stable, so objects with equal Top keep page order. Positions in this
                // array are not object indexes.
                return retVal;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                CDtDefines.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().ToString(), retVal);
            }
        }

        /// <summary>
        /// Page Size
        /// </summary>
        public Size PageSize
        {
            get
            {
                try
                {
                    // Size.Empty marks "not read yet". The size is in points and is fetched once
                    // per instance.
                    if(pageSize == Size.Empty)
                    {
                        if (pageIdx < 0) throw new InvalidOperationException("Page index");

                        pageSize = originalPdf.GetPageSize(pageIdx);
                    }

                    return pageSize;
                }
                finally
                {

                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Groups the target objects into one group object.
        /// </summary>
        /// <param name="targetObjectIndexes"></param>
        public void GroupObjects(int[] targetObjectIndexes)
        {
            try
            {
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().Name, new object[] { targetObjectIndexes });

                if (targetObjectIndexes == null) throw new ArgumentNullException("targetObjectIndexes");

                //Nothing to group
                if (targetObjectIndexes.Length <= 1) return;

                //Ungroup the target group objects first
                var objIdxs = RemoveGroupObjects(targetObjectIndexes);

                //Index of the resulting group object
                var groupIdx = objIdxs.Max() - (objIdxs.Length - 1);

                // groupIdx is the slot the highest member lands in once the members below it leave
                // the list. For objIdxs {3, 4, 5, 9} it is 9 - (4 - 1) = 6.
                originalPdf.GroupObjects(pageIdx, objIdxs);

                Array.Sort(objIdxs);

                //Remove the grouped objects from the list
                RemoveObjectFromList(targetObjectIndexes);

                //Insert the group object
                var groupInfo = new CDtObjectInformation(groupIdx, this.originalPdf, this.pageIdx, false);
                groupInfo.SetValidity(true, false);
                // The cached list still reflects the page before ungrouping, which is why the
                // caller's indexes are removed above. RemoveGroupObjects has sorted those indexes
                // in place.
                m_elements.Insert(groupIdx, groupInfo);

                // Every entry from the lowest member up gets its ObjIndex rewritten to its list
                // position.
                SynchronizeObjectList(objIdxs.Min());
            }
            catch (CIwException iwEx)
            {
                var dtPdfEx = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(dtPdfEx);
                throw dtPdfEx;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Moves the target objects by the same displacement.
        /// </summary>
        /// <param name="targetObjectIndexes"></param>
        /// <param name="x_disposition"></param>
        /// <param name="y_disposition"></param>
        public void MoveObjects(int[] targetObjectIndexes, double x_disposition, double y_disposition)
        {
            try
            {
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().Name, new object[] { targetObjectIndexes, x_disposition, y_disposition });

                if (targetObjectIndexes == null) throw new ArgumentNullException("targetObjectIndexes");

                // objInfos[i] is taken as the new bounds of targetObjectIndexes[i]. The moved
                // entries are rebuilt as valid and not possible-valid.
                originalPdf.MoveObjects(pageIdx, targetObjectIndexes, x_disposition, y_disposition);

                //Get the new bounds of the moved objects
                IList<Tuple<EditObjectType, Rect>> objInfos = originalPdf.GetObjectInfos(pageIdx, targetObjectIndexes).ToList();

                for (int i = 0; i < targetObjectIndexes.Length; i++)
                {
                    var targetIdx = targetObjectIndexes[i];

                    m_elements[targetIdx] = new CDtObjectInformation(m_elements[targetIdx], objInfos[i].Item2, targetIdx);
                    m_elements[targetIdx].SetValidity(true, false);
                }
            }
            catch (CIwException iwEx)
            {
                var dtPdfEx = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(dtPdfEx);
                throw dtPdfEx;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Moves each object by its own displacement.
        /// </summary>
        /// <param name="objectDisplacement"></param>
        public void MoveObjects(Tuple<int, double, double>[] objectDisplacement)
        {
            try
            {
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().Name, objectDisplacement);

                if (objectDisplacement == null) throw new ArgumentNullException("objectDisplacement");

                if (objectDisplacement.Length != 0)
                {
                    // ToDictionary throws ArgumentException when the same index appears twice.
                    IDictionary<int, Vector> displacements = objectDisplacement.ToDictionary((t) => t.Item1, (t) => new Vector(t.Item2, t.Item3));

                    originalPdf.MoveObjects(pageIdx, displacements);

                    var targetIdxs = objectDisplacement.Select((x) => x.Item1).ToArray();

                    //Get the new bounds of the moved objects
                    IList<Tuple<EditObjectType, Rect>> objInfos = originalPdf.GetObjectInfos(pageIdx, targetIdxs).ToList();

                    for (int i = 0; i < targetIdxs.Length; i++)
                    {
                        m_elements[targetIdxs[i]] = new CDtObjectInformation(m_elements[targetIdxs[i]], objInfos[i].Item2, targetIdxs[i]);
                        m_elements[targetIdxs[i]].SetValidity(true, false);
                    }
                }
            }
            catch (CIwException iwEx)
            {
                var dtPdfEx = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(dtPdfEx);
                throw dtPdfEx;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Cuts the target objects from the page.
        /// </summary>
        /// <param name="targetObjectIndexes"></param>
        /// <returns></returns>
        public IList<CDtObjectInformation> CutObjects(int[] targetObjectIndexes)
        {
            try
            {
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().Name, new object[] { targetObjectIndexes });

                if (targetObjectIndexes == null) throw new ArgumentNullException("targetObjectIndexes");

                // The caller's array is sorted in place, because RemoveObjectFromList needs
                // ascending indexes.
                Array.Sort(targetObjectIndexes);

                originalPdf.CutObjects(pageIdx, targetObjectIndexes, null);

                //Remove the cut objects from the list
                var cutObjects = RemoveObjectFromList(targetObjectIndexes).ToList();

                // This expects at least one index, since Min() throws on an empty array.
                SynchronizeObjectList(targetObjectIndexes.Min());

                return cutObjects;
            }
            catch (CIwException iwEx)
            {
                var dtPdfEx = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(dtPdfEx);
                throw dtPdfEx;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Pastes the cut objects to the page.
        /// </summary>
        /// <param name="x_disposition"></param>
        /// <param name="y_disposition"></param>
        /// <param name="pasteObjectCount"></param>
        /// <param name="cutObjects"></param>
        public void PasteObjects(double x_disposition, double y_disposition, int pasteObjectCount, IList<CDtObjectInformation> cutObjects)
        {
            try
            {
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().Name, new object[] { x_disposition, y_disposition, pasteObjectCount, cutObjects });

                // The pasted objects are taken to be appended after the current last object, so
                // m_elements must be loaded and in sync with the page.
                originalPdf.PasteObjects(pageIdx, x_disposition, y_disposition);

                //Pasted objects are appended at the end of the page
                var startIdx = m_elements.Count;

                // CutObjects returns its list in descending index order. Sorting ascending pairs
                // cutObjects[0] with the first pasted object, whose bounds anchor the offset.
                cutObjects = cutObjects.OrderBy((x) => x.ObjIndex).ToList();

                var pastedIdxs = new List<int>();

                for (int i = 0; i < pasteObjectCount; i++)
                {
                    pastedIdxs.Add(startIdx + i);
                }

                //Correct the position of the pasted objects
                Rect cutBounds = cutObjects[0].ActualBounds;
                Rect pastedBounds = originalPdf.GetEditObjectDBox(pageIdx, pastedIdxs[0]);

                // The cut and pasted bounds are in points, and the move takes device pixels, hence
                // the conversion. Example: a cut Left of 100 and a pasted Left of 90 give
                // PointToDevPixel(10).
                double x_offset = CDtPDFModelCommon.PointToDevPixel(cutBounds.Left - pastedBounds.Left);
                double y_offset = CDtPDFModelCommon.PointToDevPixel(cutBounds.Top - pastedBounds.Top);

                if (x_offset != 0.0 || y_offset != 0.0)
                {
                    originalPdf.MoveObjects(pageIdx, pastedIdxs.ToArray(), x_offset, y_offset);
                }

                IList<Tuple<EditObjectType, Rect>> objInfos = originalPdf.GetObjectInfos(pageIdx, pastedIdxs);

                for (int i = 0; i < pasteObjectCount; i++)
                {
                    m_elements.Add(new CDtObjectInformation(cutObjects[i], objInfos[i].Item2, pastedIdxs[i]));
                    // The slot pastedIdxs[i] equals the index just added only while the list
                    // length was startIdx before the loop. pasteObjectCount must not exceed
                    // cutObjects.Count.
                    m_elements[pastedIdxs[i]].SetValidity(true, false);
                }
            }
            catch (CIwException iwEx)
            {
                var dtPdfEx = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(dtPdfEx);
                throw dtPdfEx;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Unloads the page objects. They are computed again next time.
        /// </summary>
        public void UnloadObjects()
        {
            try
            {
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().ToString(), null);

                if (m_elements != null)
                {
                    m_elements.Clear();
                }

                // A null list makes the next GetElements reload from the page.
                m_elements = null;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(), null);
            }
        }

        /// <summary>
        /// Loads the page information.
        /// </summary>
        /// <param name="pageIdx"></param>
        /// <param name="hfSettings"></param>
        /// <param name="originalPdf"></param>
        /// <returns></returns>
        public static CDtPageInformation LoadPage(int pageIdx, CDtHFSettings hfSettings, CDtAccessPDF originalPdf)
        {
            CDtPageInformation retVal = null;

            try
            {
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().ToString(), new object[] { pageIdx, hfSettings, originalPdf });

                if (pageIdx < 0) throw new ArgumentOutOfRangeException("pageIdx");
                if (hfSettings == null) throw new ArgumentOutOfRangeException("hfSettings");
                if (originalPdf == null) throw new ArgumentNullException("originalPdf");

                retVal = new CDtPageInformation(pageIdx, hfSettings, originalPdf);

                return retVal;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(), new object[] { retVal });
            }
        }

        /// <summary>
        /// Scans the page for possible header and footer objects.
        /// </summary>
        /// <returns></returns>
        public bool ScanPossibleHFObjects()
        {
            bool? retVal = null;

            try
            {
                CDtDefines.LogLocalFunctionStart(MethodBase.GetCurrentMethod().ToString());

                var resDetection = false;

                // ScanPossibleHFObjects starts from HasNoHeaderFooter so that reloads during the
                // scan do not start detection.
                hfDetectionState = HFDetectionState.HasNoHeaderFooter;

                m_headerObjects = new List<Tuple<CDtHFObjectType, Rect>>();
                m_footerObjects = new List<Tuple<CDtHFObjectType, Rect>>();

                var possibleHeaderObjects = new CDtHFRelatedObjects();
                var possibleFooterObjects = new CDtHFRelatedObjects();

                //Detect objects in the possible header and footer areas
                DetectPossibleHeaderFooter(possibleHeaderObjects, possibleFooterObjects, false);

                // The recorded bounds are cleared so that only groups ungrouped in this scan count
                // as shared.
                HFSettings.SharedHFGroupObjectsInfo.Clear();

                SharedHFObjects = new List<CDtHFRelatedObjects>();
                if (SharedHFObjects == null) throw new InvalidOperationException("Shared HF objects");

                // Shared groups must be split before UpdateHFObjects, which reads SharedHFObjects
                // to decide whether a header group also sits in the footer set.
                UpdateSharedHFElements(possibleHeaderObjects, possibleFooterObjects);

                UngroupedHeaderObjects = new List<CDtHFRelatedObjects>();
                if (UngroupedHeaderObjects == null) throw new InvalidOperationException("Ungrouped header objects");

                UngroupedFooterObjects = new List<CDtHFRelatedObjects>();
                if (UngroupedFooterObjects == null) throw new InvalidOperationException("Ungrouped footer objects");

                // The header pass gets the footer set so shared pieces are mirrored there. The
                // footer pass gets null.
                UpdateHFObjects(possibleHeaderObjects, possibleFooterObjects, CDtHFBlock.Header);
                UpdateHFObjects(possibleFooterObjects, null, CDtHFBlock.Footer);

                m_headerObjects = EvaluateInitialHFObjects(possibleHeaderObjects, CDtHFBlock.Header);
                m_footerObjects = EvaluateInitialHFObjects(possibleFooterObjects, CDtHFBlock.Footer);

                // Header rects are ordered by Bottom and footer rects by Top. The rects are
                // RenderBounds, in device pixels.
                m_headerObjects = m_headerObjects.OrderBy((x) => x.Item2.Bottom).ToList();
                m_footerObjects = m_footerObjects.OrderBy((x) => x.Item2.Top).ToList();

                //Rollback changes if reversion is enabled
                if (UngroupInHFDetection)
                {
                    // The header sets are reverted before the footer sets. RevertNonHFObjects
                    // drops each header set that is also a footer set from the footer list, so
                    // those sets are regrouped only once. These lists are the scan's own, reverted
                    // before DetectHeaderFooter replaces them.
                    RevertNonHFObjects(CDtHFBlock.Header);
                    RevertNonHFObjects(CDtHFBlock.Footer);
                    RevertSharedNonHFObjects();
                }

                //Perform the detection again
                hfDetectionState = HFDetectionState.NoDetectionPerformed;
                // Forcing NoDetectionPerformed makes DetectHeaderFooter run instead of returning
                // the cached state.
                resDetection = DetectHeaderFooter();

                retVal = resDetection;

                return resDetection;
            }
            catch (CIwException iwEx)
            {
                m_headerObjects = null;
                m_footerObjects = null;

                var dtPdfEx = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(dtPdfEx);
                throw dtPdfEx;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                m_headerObjects = null;
                m_footerObjects = null;
                throw;
            }
            finally
            {
                CDtDefines.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().ToString(), retVal);
                // SharedHFObjects exists only while a scan or detection runs.
                SharedHFObjects = null;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Default ctor of CDtPageInformation.
        /// </summary>
        /// <param name="pageIdx"></param>
        /// <param name="hfSettings"></param>
        /// <param name="originalPdf"></param>
        private CDtPageInformation(int pageIdx, CDtHFSettings hfSettings, CDtAccessPDF originalPdf)
        {
            try
            {
                if (pageIdx < 0) throw new ArgumentOutOfRangeException("pageIdx");
                if (originalPdf == null) throw new ArgumentNullException("originalPdf");

                this.pageIdx = pageIdx;
                this.hfSettings = hfSettings;
                this.originalPdf = originalPdf;

                //Set Initial HeaderFooter Detection State
                UngroupInHFDetection = false;
            }
            catch (CIwException iwEx)
            {
                var dtPdfEx = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(dtPdfEx);
                throw dtPdfEx;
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

        #endregion

        #region Methods

        /// <summary>
        /// This forces the next DetectHeaderFooter call to run again instead of using the cached
        /// result.
        /// </summary>
        internal void ResetHFDetectionState()
        {
            try
            {
                //Recompute Header footer next time
                hfDetectionState = HFDetectionState.NoDetectionPerformed;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Remove group objects
        /// </summary>
        /// <param name="targetObjectIndexes"></param>
        /// <returns></returns>
        int[] RemoveGroupObjects(int[] targetObjectIndexes)
        {
            // targetObjectIndexes is sorted in place, and the caller sees the sorted order. The
            // returned array lists the page indexes of all objects after ungrouping.
            CDtPdfObjectIF objIF = null;

            try
            {
                //Quicksort TargetObject Indexes
                // 1. Ungrouping makes the indexes sequential
                // 2. Required for the algorithm
                Array.Sort(targetObjectIndexes);

                //Deep Copy of Target Object Indexes
                var targetIdxs = new int[targetObjectIndexes.Length];
                targetObjectIndexes.CopyTo(targetIdxs, 0);

                //For iteration
                var iteration = targetObjectIndexes.Length;

                //Offset of Index
                var offset = 0;

                //Actual Result from UngroupObjects
                var ungroupResult = new int[targetObjectIndexes.Length];

                objIF = new CDtPdfObjectIF(originalPdf);

                int ungrpObjsCount, currIter, j, resultCtr;
                int[] res;

                // i counts result slots and k counts targets. Both grow together, so the loop body
                // runs once per target. Example: targets {2, 5} where 2 is a group of 3. Target 2
                // stays 2 and the offset becomes 2, so target 5 becomes 7. The result is {2, 3, 4,
                // 7}.
                for (int i = 0, k=0; i < iteration; i++, k++)
                {
                    //Get target index
                    var targetIdx = targetObjectIndexes[k];

                    //Adjust index by adding offset
                    targetIdxs[k] += offset;

                    //Check if target object is group
                    if (m_elements[targetIdx].ObjectType == EditObjectType.Group)
                    {
                        //Ungroup current target object and return the computed size.
                        ungrpObjsCount = objIF.UngroupObjects(pageIdx, new int[] { targetIdxs[k] },false).Length;

                        //Adjust the offset if the target object indexes are greater than the current target index.
                        if (k + 1 < targetObjectIndexes.Length)
                        {
                            // The offset shifts only the targets that follow. The last target
                            // needs no shift.
                            offset += ungrpObjsCount - 1;
                        }

                        //Adjust iteration based on ungroup size
                        iteration += ungrpObjsCount - 1;
                        // Both i and iteration grow by the same amount, so the loop still ends
                        // after the last target.
                        i += ungrpObjsCount - 1;

                        //Save result to container
                        ungroupResult[k] = ungrpObjsCount;
                    }
                    else
                    {
                        //Set result to 1. Object is not group.
                        ungroupResult[k] = 1;
                    }
                }

                currIter = 0;
                res = new int[iteration];

                // Each target expands to its ungrouped count of consecutive indexes starting at
                // its shifted index.
                for(j=0;j<targetIdxs.Length;j++)
                {
                    resultCtr = 0;

                    while(resultCtr < ungroupResult[j])
                    {
                        res[currIter] = targetIdxs[j] + resultCtr;
                        resultCtr++;
                        currIter++;
                    }
                }

                return res;
            }
            finally
            {
                if (objIF!=null)
                {
                    objIF.Dispose();
                    objIF = null;
                }
            }
        }

        /// <summary>
        /// Synchronizes the object list with objects in page object which are targeted for removal.
        /// </summary>
        /// <param name="targetObjectIndices"></param>
        /// <returns></returns>
        IList<CDtObjectInformation> RemoveObjectFromList(int[] targetObjectIndices)
        {
            IList<CDtObjectInformation> retVal = null;

            try
            {
                //Check if target object indices are null.
                //Check if element is empty. We are not producing in indexError.
                if (targetObjectIndices == null || (targetObjectIndices != null && m_elements.Count < targetObjectIndices.Length))
                    throw new ArgumentNullException("targetObjectIndices");

                retVal = new List<CDtObjectInformation>();

                // Removal runs from the highest index down, so each RemoveAt leaves the indexes
                // still pending unchanged. This needs ascending input, and the returned list comes
                // out in descending index order.
                for (int i = targetObjectIndices.Length - 1; i >= 0; i--)
                {
                    retVal.Add(m_elements[targetObjectIndices[i]]);
                    m_elements.RemoveAt(targetObjectIndices[i]);
                }

                return retVal;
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
        /// Synchronizes the object list with objects in page object.
        /// </summary>
        /// <param name="startObjectIndex"></param>
        void SynchronizeObjectList(int startObjectIndex)
        {
            try
            {
                //Synchronize index with infinite indexing
                for (int i = startObjectIndex; i < m_elements.Count; i++)
                {
                    // Entries below startObjectIndex are left as they are.
                    if (i != m_elements[i].ObjIndex)
                    {
                        m_elements[i].SetObjectIndex(i);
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
        /// Checks if a background image is present
        /// </summary>
        /// <param name="t_objInfo"></param>
        void CheckBackgroundObject(CDtObjectInformation t_objInfo, List<CDtObjectInformation> objectList)
        {
            try
            {
                // A non-group object covering at least 64% of the page keeps possible-valid status
                // for the listed types. It becomes invalid when no valid object precedes it in
                // page order.
                var isValid = t_objInfo.IsValid;
                var isPossibleValid = t_objInfo.IsPossibleValid;

                var t_objInfoArea = (t_objInfo.ActualBounds.Bottom - t_objInfo.ActualBounds.Top) * (t_objInfo.ActualBounds.Right - t_objInfo.ActualBounds.Left);
                // Both areas are in points. On a 612 x 792 page the area is 484,704, so an object
                // of 310,210.56 or more counts as page-sized.
                var pageArea = PageSize.Width * PageSize.Height;

                //Enter Conditional
                if (t_objInfo.ObjectType != EditObjectType.Group && t_objInfoArea >= (pageArea * .64))
                {
                    switch (t_objInfo.ObjectType)
                    {
                        case EditObjectType.Image:
                        case EditObjectType.Rectangle:
                        case EditObjectType.PolyShape:
                        case EditObjectType.Text:
                        case EditObjectType.Shading:
                            isPossibleValid = true;
                            break;
                    }

                    //Get background objects
                    var objArr = objectList.Where((x) => x.IsValid == true && x.ObjIndex < t_objInfo.ObjIndex).ToArray();

                    //Background object
                    if (objArr.Length == 0)
                    {
                        //Set Object Validity
                        isValid = false;
                    }
                }

                t_objInfo.SetValidity(isValid, isPossibleValid);
            }
            finally
            {

            }
        }

        /// <summary>
        /// Gets Object List
        /// </summary>
        /// <param name="i_pageIndex"></param>
        /// <returns></returns>
        IList<CDtObjectInformation> GetObjectList(int i_pageIndex)
        {
            IList<CDtObjectInformation> retVal = null;

            try
            {
                retVal = new List<CDtObjectInformation>();

                if (i_pageIndex < 0)
                    throw new ArgumentOutOfRangeException("i_pageIndex");

                //Initialize Page border
                topMargin = PAGE_DEFAULT_TOP_MARGIN;
                // Margins start inset from the page edges and only widen outward to cover
                // HF-relevant objects. On a page 792 high, bottomMargin starts at 763.65 and
                // becomes 780 if such an object ends at 780.
                bottomMargin = PageSize.Height - PAGE_DEFAULT_BOTTOM_MARGIN;

                //Get Objects
                IList<int> objIndices = originalPdf.GetObjectInfos(i_pageIndex);

                if (objIndices != null)
                {
                    for (int i = 0; i < objIndices.Count; i++)
                    {
                        var objInfo = new CDtObjectInformation(objIndices[i], this.originalPdf, this.pageIdx, true);

                        // Only objects already read are passed, which are those painted before
                        // this one.
                        CheckBackgroundObject(objInfo, retVal.ToList());

                        //Set has possible valid objects.
                        if (!hasPossibleValidObjects)
                        {
                            // This flag only latches to true here.
                            if (objInfo.IsPossibleValid)
                                hasPossibleValidObjects = objInfo.IsPossibleValid;
                        }

                        //Set Top and Bottom Margin.
                        if (objInfo.IsValidonHF)
                        {
                            // Only objects flagged IsValidonHF widen the margins.
                            if (objInfo.Bounds.Top < topMargin)
                            {
                                topMargin = objInfo.Bounds.Top;
                            }

                            if (objInfo.Bounds.Bottom > bottomMargin)
                            {
                                bottomMargin = objInfo.Bounds.Bottom;
                            }
                        }

                        retVal.Add(objInfo);
                    }
                }

                return retVal;
            }
            catch (CIwException iwEx)
            {
                var dtPdfEx = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(dtPdfEx);
                throw dtPdfEx;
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
        /// Handles the necessary operation for the HF objects in this page.
        /// </summary>
        /// <returns></returns>
        internal bool HandleHeaderFooterObjects()
        {
            bool? retVal = null;

            try
            {
                CDtDefines.LogLocalFunctionStart(MethodBase.GetCurrentMethod().ToString());

                // The result is true only when Delete removed something. Retain and Disable return
                // false.
                var isDeleted = false;

                //HFOpearation = 1 object = retain
                if (HFSettings.HFOperation == CDtHFOperation.RetainHF)
                {
                    //HFOpearation = 1 object = retain
                    RetainHFObjects();
                }
                else if (HFSettings.HFOperation == CDtHFOperation.DeleteHF)
                {
                    //HFOpearation = 0 object = delete HF
                    isDeleted = DeleteHFObjects();
                }

                retVal = isDeleted;

                return isDeleted;
            }
            catch (CIwException iwEx)
            {
                var dtPdfEx = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(dtPdfEx);
                throw dtPdfEx;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                CDtDefines.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().ToString(), retVal);
            }
        }

        /// <summary>
        /// Deletes HF objects
        /// </summary>
        /// <returns></returns>
        bool DeleteHFObjects()
        {
            bool? retVal = null;

            try
            {
                //Gets The Header Footer Object Indexes
                var hfObjectIdxs = GetElements().Where((x) => x.IsHeaderFooter == true || x.IsOverlappingHFArea == true).Select((x)=>x.ObjIndex).ToArray();

                // Both detected HF objects and body objects overlapping the sampled HF areas are
                // deleted.
                if (hfObjectIdxs.Length != 0)
                {
                    //Remove HFObjects from page
                    this.originalPdf.DeleteObjects(this.pageIdx, hfObjectIdxs);

                    //Unload Objects. Compute again next time..
                    UnloadObjects();

                    //Check if page has zero possible valid objects after removing HF elements.
                    if (GetElements().Where((x) => x.IsPossibleValid == true).ToArray().Length == 0)
                    {
                        // The reload above ran while the detection state was still cached, so it
                        // did not detect again. The reset below defers a fresh detection to a
                        // later load.
                        hasPossibleValidObjects = false;
                    }

                    //Recompute Header footer next time
                    ResetHFDetectionState();

                    retVal = true;
                }

                return retVal ?? false;
            }
            catch (CIwException iwEx)
            {
                var dtPdfEx = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(dtPdfEx);
                throw dtPdfEx;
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
        /// Retains HF objects
        /// </summary>
        void RetainHFObjects()
        {
            // Margins are taken from the sampled areas, converted from device pixels to points,
            // with an HF_MARGIN gap. Example: a header bottom of 60 points gives a topMargin of
            // 74.175. A block with no sampled content keeps its earlier margin.
            try
            {
                //Check if there are retain header objects
                if (HFSettings.HeaderInfo != null && HFSettings.HeaderInfo.TotalObjArea > 0.0)
                {
                    //Set the object bounds bottom as the top margin for the page bound
                    topMargin = CDtPDFModelCommon.DevPixelToPoint(HFSettings.HeaderInfo.ReducedArea.Bottom) + HF_MARGIN;
                }

                //Check if there are retain footer objects
                if (HFSettings.FooterInfo != null && HFSettings.FooterInfo.TotalObjArea > 0.0)
                {
                    //Set the object bounds top as the bottom margin for the page bound
                    bottomMargin = CDtPDFModelCommon.DevPixelToPoint(HFSettings.FooterInfo.ReducedArea.Top) - HF_MARGIN;
                }

                //Get Page elements
                CDtObjectInformation[] elements = GetValidElements();

                // With no valid elements, the settings-based margins stand.
                if (elements.Length == 0) return;

                //Get Top Most Page Object
                double topMostObjBDY = elements.OrderBy((x) => x.Bounds.Top).First().Bounds.Top;

                //Check if the page bound is less the top most page object. If so, assign top most page object bounds to page bound.
                if (topMostObjBDY < topMargin)
                {
                    // Margins only move outward. A valid object starting at 50 pulls a topMargin
                    // of 74.175 up to 50.
                    topMargin = topMostObjBDY;
                }

                //Get Bottom Most Page Object
                double bottomMostObjBDY = elements.OrderBy((x) => x.Bounds.Bottom).Last().Bounds.Bottom;

                //Check if the bottom most page object is below the page bound. If so, assign bottom most page object bounds to page bound.
                if (bottomMostObjBDY > bottomMargin)
                {
                    bottomMargin = bottomMostObjBDY;
                }

            }
            catch (CIwException iwEx)
            {
                var dtPdfEx = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(dtPdfEx);
                throw dtPdfEx;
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
        /// Gets Element Index
        /// </summary>
        /// <param name="targetObject"></param>
        /// <returns></returns>
        int IndexOf(CDtObjectInformation targetObject)
        {
            // The result is -1 when no object matches.
            var retVal = -1;

            try
            {
                //Get elements
                CDtObjectInformation[] elements = GetElements();

                for(int i=0;i<elements.Length;i++)
                {
                    // Objects are matched by ActualBounds within 0.1 on all four edges plus type,
                    // not by instance. Cached instances are rebuilt after every unload. The first
                    // match wins, so two identical objects of the same type resolve to the lower
                    // index.
                    if(Math.Abs(elements[i].ActualBounds.Top - targetObject.ActualBounds.Top)<0.1)
                    {
                        if (Math.Abs(elements[i].ActualBounds.Right - targetObject.ActualBounds.Right) < 0.1)
                        {
                            if (Math.Abs(elements[i].ActualBounds.Bottom - targetObject.ActualBounds.Bottom) < 0.1)
                            {
                                if (Math.Abs(elements[i].ActualBounds.Left - targetObject.ActualBounds.Left) < 0.1)
                                {
                                    if (elements[i].ObjectType == targetObject.ObjectType)
                                    {
                                        retVal = i;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                return retVal;
            }
            finally
            {

            }
        }

        /// <summary>
        /// Updates the HF Objects state
        /// </summary>
        /// <param name="relatedObjects"></param>
        /// <param name="relatedFooterObjects"></param>
        /// <param name="hfBlock"></param>
        void UpdateHFObjects(CDtHFRelatedObjects relatedObjects, CDtHFRelatedObjects relatedFooterObjects, CDtHFBlock hfBlock)
        {
            CDtPdfObjectIF objIF = null;
            var isRegrouped = false;

            try
            {
                if (relatedObjects == null) throw new ArgumentNullException("relatedObjects");

                //Get Object IF
                objIF = new CDtPdfObjectIF(originalPdf);

                int i = 0;

                while (i < relatedObjects.Elements.Count)
                {

                    //Check if Pagination Objects Include Common Elements with Related Footer Objects
                    bool chk = false;
                    // Only group entries are ungrouped. Other entries are skipped.
                    if (relatedObjects.Elements[i].ObjectType == EditObjectType.Group)
                    {
                        //Get Index of Pagination Objects
                        var groupIndex = IndexOf(relatedObjects.Elements[i]);

                        // A group no longer found on the page is left in the set untouched.
                        if (groupIndex == -1)
                        {
                            i++;
                            continue;
                        }

                        if (relatedFooterObjects != null)
                        {
                            //Check if Pagination Objects Include Common Elements with Related Footer Objects
                            foreach (var item in SharedHFObjects)
                            {
                                foreach (var currItem in item.Elements)
                                {
                                    if (relatedObjects.Elements[i] == currItem)
                                    {
                                        chk = true;
                                    }
                                }
                            }
                        }

                        //Action: Ungroup target Object
                        //Old: This is a serious issue when ungrouping. Because the PDFL Engine returns a 
                        //     Group Type after ungrouping
                        //New: It seems that the PDFL Engine is inconsistent. Ungrouping a group object
                        //     results in a mixture of Group Type and other Object Type.
                        //Soln: Redo by attempting to ungroup the one with ungrouped type = group.
                        var ungroupedObjects = objIF.UngroupObjects(pageIdx, new int[] { groupIndex },false);
                        // Groups recorded by UpdateSharedHFElements are unpacked fully, like the
                        // wrapper loop there.
                        if (HFSettings.SharedHFGroupObjectsInfo.Count != 0)
                        {
                            var ungroupInfo = new CDtObjectInformation(groupIndex, this.originalPdf, pageIdx, false);

                            if (HFSettings.SharedHFGroupObjectsInfo.Contains(ungroupInfo.Bounds) && ungroupInfo.ObjectType == EditObjectType.Group)
                            {
                                while (ungroupedObjects.Length == 1 && ungroupInfo.ObjectType == EditObjectType.Group)
                                {                                    
                                    ungroupedObjects = objIF.UngroupObjects(pageIdx, new int[] { groupIndex },false);
                                    ungroupInfo = new CDtObjectInformation(groupIndex, this.originalPdf, pageIdx, false);
                                }
                            }
                        }


                        // The state is set before unloading so that reloads during this pass do
                        // not start detection.
                        hfDetectionState = HFDetectionState.HasNoHeaderFooter;

                        //Unload Objects
                        UnloadObjects();

                        //Set Regroup Flag to True
                        isRegrouped = true;

                        //Convert to Information
                        var ungroupedInfo = new List<CDtObjectInformation>();
                        // UngroupObjects returns page indexes of the pieces. They are wrapped
                        // fresh because the cached list was just dropped.
                        for (int j = 0; j < ungroupedObjects.Length; j++)
                        {
                            ungroupedInfo.Add(new CDtObjectInformation(ungroupedObjects[j], this.originalPdf, this.pageIdx, false));
                        }

                        int ctr = 0;
                        if (chk)
                        {
                            // The footer lookup and removal must run before the header removal
                            // below. After that removal, Elements[i] names the next element.
                            ctr = relatedFooterObjects.Elements.IndexOf(relatedObjects.Elements[i]);
                            if (ctr != -1)
                            {
                                relatedFooterObjects.Elements.Remove(relatedObjects.Elements[i]);
                            }
                        }

                        //Evict Changes from List
                        relatedObjects.Elements.Remove(relatedObjects.Elements[i]);

                        //Create List for later removal
                        var currRelatedObjects = new CDtHFRelatedObjects();
                        if (currRelatedObjects == null) throw new InvalidOperationException("Ungrouped objects");

                        //Add Ungroupped objects to related objects
                        for (int j = 0; j < ungroupedObjects.Length; j++)
                        {
                            // The pieces replace the group at position i, or at ctr in the footer
                            // set. They are also gathered into currRelatedObjects so
                            // RevertNonHFObjects can regroup them. The loop index then jumps past
                            // them.
                            relatedObjects.AddElement(ungroupedInfo[j], i + j);

                            if (chk)
                            {
                                relatedFooterObjects.AddElement(ungroupedInfo[j], ctr + j);
                            }

                            currRelatedObjects.AddElement(ungroupedInfo[j], currRelatedObjects.Elements.Count);
                        }


                        //Add ungrouped objects to ungrouped Object list.
                        if (hfBlock == CDtHFBlock.Header)
                        {
                            // A shared set goes into both ungrouped lists. The footer list learns
                            // of it this way, because the footer pass receives no paired set.
                            UngroupedHeaderObjects.Add(currRelatedObjects);
                            if (chk)
                                UngroupedFooterObjects.Add(currRelatedObjects);
                        }
                        else
                        {
                            UngroupedFooterObjects.Add(currRelatedObjects);
                        }

                        //Increment Ctr
                        i += ungroupedObjects.Length;
                    }
                    else
                    {
                        i++;
                    }
                }

                // The list is dropped once more after the pass, so the next read sees the page
                // with all groups split.
                if (isRegrouped)
                {

                    //Unload Objects
                    UnloadObjects();

                    //Set to nothing
                    hfDetectionState = HFDetectionState.HasNoHeaderFooter;
                    isRegrouped = false;
                }
            }
            catch (CIwException iwEx)
            {
                var dtPdfEx = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(dtPdfEx);
                throw dtPdfEx;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                if(objIF != null)
                {
                    objIF.Dispose();
                }
            }
        }

        /// <summary>
        /// Updates the state of the shared hf elements. Shared HF elements will not be computed in any operation of HF.
        /// Removed in the object lists. These must remain for future erasing or reevaluation.
        /// </summary>
        /// <param name="obj1"></param>
        /// <param name="obj2"></param>
        void UpdateSharedHFElements(CDtHFRelatedObjects obj1, CDtHFRelatedObjects obj2)
        {
            CDtHFRelatedObjects currSharedHFObjects = null;
            CDtPdfObjectIF objIF = null;


            try
            {
                if (obj1 == null) throw new ArgumentNullException("obj1");
                if (obj2 == null) throw new ArgumentNullException("obj2");

                //Get Object IF
                objIF = new CDtPdfObjectIF(originalPdf);

                // elements must be refreshed after every unload, because the lookups below use
                // page indexes.
                IList<CDtObjectInformation> elements = GetElements();

                int i = 0;

                while (i < obj2.Elements.Count)
                {
                    //Create Shared HF elements holder
                    currSharedHFObjects = new CDtHFRelatedObjects();
                    if (currSharedHFObjects == null) throw new InvalidOperationException("Ungrouped shared HF objects");

                    //Compare the obj2 to the body. Check if indexes exist.
                    int indexInObj1 = obj1.Elements.IndexOf(obj2.Elements[i]);
                    // Only groups present in both candidate sets are handled. A plain object in
                    // both sets stays as it is.
                    if (indexInObj1 < 0 || obj1.Elements[indexInObj1].ObjectType != EditObjectType.Group)
                    {
                        i++;
                        continue;
                    }

                    //Get the current equivalence of the element in the original pdf.
                    var pgObjIdx = this.IndexOf(obj2.Elements[i]);

                    // indexInObj1 was found before this removal, so inserting at indexInObj1 + j below restores
                    // the original position.
                    obj1.Elements.Remove(obj2.Elements[i]);
                    obj2.Elements.Remove(obj2.Elements[i]);

                    //Append ungrouped objects
                    int[] ungroupedObjects = null;
                    CDtObjectInformation objInformation = null;
                    // Ungrouping repeats while it yields a single object that is itself a group,
                    // so a wrapper group is unpacked down to its pieces.
                    while (ungroupedObjects == null || (ungroupedObjects.Length == 1 && elements[ungroupedObjects[0]].ObjectType == EditObjectType.Group))
                    {
                        objInformation = new CDtObjectInformation(pgObjIdx, this.originalPdf, this.pageIdx, false);

                        // Each pass records the bounds of the group about to be ungrouped.
                        // UpdateHFObjects later uses these bounds to recognise shared groups.
                        HFSettings.SharedHFGroupObjectsInfo.Add(objInformation.Bounds);

                        //Ungroup the determined hf object
                        ungroupedObjects = objIF.UngroupObjects(pageIdx, new int[] { pgObjIdx },false);

                        //Set Revert Flag to True
                        UngroupInHFDetection = true;

                        //Unload Objects
                        UnloadObjects();

                        //Set the state of the pages HF detection to none. This is a temporary detection.
                        hfDetectionState = HFDetectionState.HasNoHeaderFooter;

                        // ungroupedObjects holds page indexes, so they are read from the list
                        // reloaded after the ungroup.
                        elements = GetElements();
                    }

                    //Insert the ungroupped objects to sets obj1, obj2 and the shared hf
                    for (int j = 0; j < ungroupedObjects.Length; j++)
                    {
                        // The pieces take the removed group's slot in each candidate set: indexInObj1 in
                        // obj1 and i in obj2. They also go into a shared set that
                        // RevertSharedNonHFObjects regroups later.
                        obj1.AddElement(elements[ungroupedObjects[j]], indexInObj1 + j);
                        obj2.AddElement(elements[ungroupedObjects[j]], i + j);
                        currSharedHFObjects.AddElement(elements[ungroupedObjects[j]], 0);
                    }

                    // The loop index then skips past the inserted pieces, so they are not
                    // ungrouped again in this pass.
                    SharedHFObjects.Add(currSharedHFObjects);

                    //Increment i;
                    i += ungroupedObjects.Length;
                }

            }
            catch (CIwException iwEx)
            {
                var dtPdfEx = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(dtPdfEx);
                throw dtPdfEx;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                if (objIF != null)
                {
                    objIF.Dispose();
                }
            }
        }

        /// <summary>
        /// Detects the possible header objects
        /// </summary>
        /// <param name="m_headerIdxs"></param>
        /// <param name="m_footerIdxs"></param>
        void DetectPossibleHeaderFooter(CDtHFRelatedObjects m_headerIdxs, CDtHFRelatedObjects m_footerIdxs, bool isDetecting)
        {
            try
            {
                CDtHFInfo headerInfo = null;
                CDtHFInfo footerInfo = null;

                if (m_headerIdxs == null) m_headerIdxs = new CDtHFRelatedObjects();
                if (m_footerIdxs == null) m_footerIdxs = new CDtHFRelatedObjects();

                if (isDetecting)
                {
                    headerInfo = HFSettings.HeaderInfo;
                    footerInfo = HFSettings.FooterInfo;
                }
                else
                {
                    // Scanning uses the fixed quarter-page areas instead of the sampled areas, so
                    // candidates can be gathered before any settings are sampled.
                    var possibleHFArea = GetPossibleHFArea(CDtHFBlock.Header);
                    headerInfo = new CDtHFInfo(-1, -1, -1, possibleHFArea, 0.0);

                    if (headerInfo == null) throw new InvalidOperationException("Header Info");

                    possibleHFArea = GetPossibleHFArea(CDtHFBlock.Footer);
                    footerInfo = new CDtHFInfo(-1, -1, -1, possibleHFArea, 0.0);

                    if (footerInfo == null) throw new InvalidOperationException("Footer Info");
                }

                //Get all valid elements
                IList<CDtObjectInformation> elements = GetValidElements();

                for (int i=0;i < elements.Count;i++)
                {
                    // RenderBounds is compared in the same units as ReducedArea, device pixels.
                    var elementBounds = elements[i].RenderBounds;

                    // Any element whose top lies above the header area's bottom is a candidate,
                    // however far down it reaches. IsElementInHFArea narrows this later. A header
                    // bottom of zero disables the header side.
                    if(headerInfo.ReducedArea.Bottom > 0.0 && elementBounds.Top < headerInfo.ReducedArea.Bottom)
                    {                        
                        m_headerIdxs.AddElement(elements[i], 0);
                    }

                    // One tall element can land in both sets, and UpdateSharedHFElements handles
                    // that case. A footer top of zero disables the footer side.
                    if(footerInfo.ReducedArea.Top > 0.0 && elementBounds.Bottom > footerInfo.ReducedArea.Top)
                    {                        
                        m_footerIdxs.AddElement(elements[i], 0);
                    }                    
                }

            }
            catch (CIwException iwEx)
            {
                var dtPdfEx = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(dtPdfEx);
                throw dtPdfEx;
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
        /// Evaluates the page HF Objects
        /// </summary>
        /// <param name="possibleHFObjects"></param>
        IList<Tuple<CDtHFObjectType, Rect>> EvaluateInitialHFObjects(CDtHFRelatedObjects possibleHFObjects, CDtHFBlock hfBlock)
        {
            IList<Tuple<CDtHFObjectType, Rect>> retVal = null;
            try
            {
                retVal = new List<Tuple<CDtHFObjectType, Rect>>();

                IList<CDtObjectInformation> validElements = GetValidElements();

                if (possibleHFObjects == null) return retVal;

                for (int i = 0; i < possibleHFObjects.Elements.Count; i++)
                {
                    // Candidates no longer in the current valid list are skipped.
                    var objectIdx = validElements.IndexOf(possibleHFObjects.Elements[i]);

                    if (objectIdx != -1)
                    {
                        CDtObjectInformation validObj = validElements[objectIdx];

                        //Get Render Bounds
                        if (IsElementInHFArea(validObj.RenderBounds, hfBlock, false))
                        {
                            //Determines the object type
                            CDtHFObjectType hfObjType = CDtHFObjectType.Others;

                            // Text and image objects are typed; everything else counts as Others.
                            switch (validObj.ObjectType)
                            {
                                case EditObjectType.Text:
                                    hfObjType = CDtHFObjectType.Text;
                                    break;

                                case EditObjectType.Image:
                                    hfObjType = CDtHFObjectType.Image;
                                    break;
                                default:
                                    break;
                            }

                            Tuple<CDtHFObjectType, Rect> obj = new Tuple<CDtHFObjectType, Rect>(hfObjType, validObj.RenderBounds);
                            if (obj == null) throw new InvalidOperationException("obj");

                            retVal.Add(obj);
                        }

                    }
                }

                return retVal;
            }
            catch (CIwException iwEx)
            {
                var dtPdfEx = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(dtPdfEx);
                throw dtPdfEx;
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
        /// Gets the possible hf area
        /// </summary>
        /// <param name="area"></param>
        /// <returns></returns>
        Rect GetPossibleHFArea(CDtHFBlock area)
        {
            Rect? retVal = null;

            try
            {
                Rect? actualHFArea = new Rect();

                //Get Page Size
                Size sPageSize = PageSize;

                // The page size is converted to device pixels to match ReducedArea and
                // RenderBounds.
                sPageSize = new Size(CDtPDFModelCommon.PointToDevPixel(sPageSize.Width), CDtPDFModelCommon.PointToDevPixel(sPageSize.Height));

                // The candidate areas are the top and bottom quarter of the page. For a page 1000
                // device pixels high, the header area spans y 0 to 250 and the footer area spans y
                // 750 to 1000.
                double areaHeight = sPageSize.Height * HF_AREA_MULTIPLIER;

                Point p1, p2;

                if (area == CDtHFBlock.Header)
                {
                    p1 = new Point(0, 0);
                    p2 = new Point(sPageSize.Width, areaHeight);
                }
                else
                {
                    p1 = new Point(0, sPageSize.Height - areaHeight);
                    p2 = new Point(sPageSize.Width, sPageSize.Height);
                }

                actualHFArea = new Rect(p1, p2);

                retVal = actualHFArea;

                return retVal ?? new Rect();
            }
            catch (CIwException iwEx)
            {
                var dtPdfEx = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(dtPdfEx);
                throw dtPdfEx;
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
        /// Detects if the page has header and footer objects
        /// </summary>
        /// <returns></returns>
        bool DetectHeaderFooter()
        {
            //Use Cached HFDetection State if a detection is not performed or detection result is false
            if(hfDetectionState != HFDetectionState.NoDetectionPerformed)
            {
                // Once detection has run, its result is reused until ResetHFDetectionState is
                // called or an exception resets the state.
                return hfDetectionState == HFDetectionState.HasHeaderFooter;
            }

            bool? retVal = null;

            // These are cleared so that marks from an earlier detection are not applied again.
            headerElements = null;
            footerElements = null;

            try
            {
                // The state is switched to HasNoHeaderFooter just below, before any other work.
                // Detection calls GetElements, which can reload an empty list and call this method
                // again. That nested call then returns the cached result instead of recursing.
                var resDetection = false;

                //Set HF DetectionState to HasNoHeaderFooter
                hfDetectionState = HFDetectionState.HasNoHeaderFooter;

                //Get Page Size
                Size pageSize = PageSize;

                //Check if HF Mode is not disabled
                if (HFSettings.HFOperation == CDtHFOperation.NoHF)
                {
                    // With HF disabled, the state stays HasNoHeaderFooter and nothing is marked.
                    return false;
                }

                //Check the length and width threshold
                var lengthThreshold = Math.Abs(HFSettings.SampledPageSize.Width - CDtPDFModelCommon.PointToDevPixel(pageSize.Width));
                var widthThreshold = Math.Abs(HFSettings.SampledPageSize.Height - CDtPDFModelCommon.PointToDevPixel(pageSize.Height));

                //0.1 centimeters
                if (lengthThreshold > HF_PAGE_SIZE_THRESHOLD || widthThreshold > HF_PAGE_SIZE_THRESHOLD)
                {
                    // A page whose size differs from the sampled page by more than the tolerance
                    // on either side is treated as having no header or footer. Both sizes are
                    // compared in device pixels.
                    return resDetection;
                }

                //Create Header Indexes
                CDtHFRelatedObjects headerIdxs = new CDtHFRelatedObjects();
                if (headerIdxs == null) throw new InvalidOperationException("header Indexes");

                //Create Footer Indexes
                CDtHFRelatedObjects footerIdxs = new CDtHFRelatedObjects();
                if (footerIdxs == null) throw new InvalidOperationException("footer Indexes");

                //Detect Possible header and footer Indices
                DetectPossibleHeaderFooter(headerIdxs, footerIdxs, true);


                SharedHFObjects = new List<CDtHFRelatedObjects>();
                if (SharedHFObjects == null) throw new InvalidOperationException("Shared HF Objects");

                //Update Shared HF Elements. This will be removed in the page detection.
                UpdateSharedHFElements(headerIdxs, footerIdxs);

                UngroupedHeaderObjects = new List<CDtHFRelatedObjects>();
                UngroupedFooterObjects = new List<CDtHFRelatedObjects>();

                if (UngroupedHeaderObjects == null) throw new InvalidOperationException("Ungrouped Header Objects");
                if (UngroupedFooterObjects == null) throw new InvalidOperationException("Ungrouped Footer Objects");

                //Update the HeaderFooter Indexes. This will ungroup all grouped necessary body objects.
                UpdateHFObjects(headerIdxs, footerIdxs, CDtHFBlock.Header);
                UpdateHFObjects(footerIdxs, null, CDtHFBlock.Footer);

                //Evaluate Header Index
                bool headerState = EvaluateHFObjects(headerIdxs, CDtHFBlock.Header);

                //Evaluate Footer Index
                bool footerState = EvaluateHFObjects(footerIdxs, CDtHFBlock.Footer);

                //Combine Both States
                resDetection = (headerState && footerState);

                //True meaning both header and footer state is true
                if (resDetection)
                {
                    //check validity if the objects are within bounds
                    InvalidateHFObjects();
                    // Marking happens only when both header and footer pass.
                    InvalidOverlappingHFObjects();
                }

                //Rollback changes if reversion is enabled
                if (UngroupInHFDetection)
                {
                    //Undo changes in all objects
                    RevertNonHFObjects(CDtHFBlock.Header);
                    // The header revert must come first: it removes shared sets from
                    // UngroupedFooterObjects before the footer pass walks that list.
                    RevertNonHFObjects(CDtHFBlock.Footer);

                    //Revert Shared Objects
                    RevertSharedNonHFObjects();

                    headerElements = ResolveCurrentElements(headerElements);
                    footerElements = ResolveCurrentElements(footerElements);
                }

                //Evaluate Page HF Existence
                //True meaning both header and footer state is true
                if (resDetection)
                {
                    //check validity if the objects are within bounds
                    InvalidateHFObjects();
                    // These marks and RetainHFObjects below must come after the revert. Regrouping
                    // reloads the list through GetObjectList, which drops the marks set above and
                    // resets both margins to their defaults.
                    InvalidOverlappingHFObjects();

                    //Retain HF Objects
                    RetainHFObjects();

                    //Set Page Det State to true
                    hfDetectionState = HFDetectionState.HasHeaderFooter;
                }

                retVal = resDetection;

                return retVal.Value;
            }
            catch (CIwException iwEx)
            {
                // After a failure the state returns to NoDetectionPerformed, so the next call
                // retries.
                hfDetectionState = HFDetectionState.NoDetectionPerformed;

                var dtPdfEx = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(dtPdfEx);
                throw dtPdfEx;
            }
            catch (Exception ex)
            {
                hfDetectionState = HFDetectionState.NoDetectionPerformed;
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Maps the target objects to the matching instances in the current object list.
        /// </summary>
        /// <param name="targets"></param>
        /// <returns></returns>
        private IList<CDtObjectInformation> ResolveCurrentElements(IList<CDtObjectInformation> targets)
        {
            if (targets == null) return null;

            var elements = GetElements();
            return targets.Select((x) => IndexOf(x)).Where((x) => x >= 0).Select((x) => elements[x]).ToArray();
        }

        /// <summary>
        /// Invalidates the current Header Objects
        /// </summary>
        void InvalidateHFObjects()
        {
            try
            {
                if(headerElements!=null)
                {
                    for (int i = 0; i < headerElements.Count; i++)
                    {
                        headerElements[i].SetAsHeaderFooter();
                    }
                }

                if(footerElements!=null)
                {
                    for (int i = 0; i < footerElements.Count; i++)
                    {
                        footerElements[i].SetAsHeaderFooter();
                    }
                }
            }
            catch (CIwException iwEx)
            {
                var dtPdfEx = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(dtPdfEx);
                throw dtPdfEx;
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
        /// Invalidates the hf objects that crosses the HFAreas.
        /// </summary>
        void InvalidOverlappingHFObjects()
        {
            try
            {
                foreach (CDtObjectInformation obj in GetValidElements())
                {

                    // Any valid object reaching above the sampled header bottom is marked
                    // overlapping. This also raises hasPossibleValidObjects.
                    if (HFSettings.HeaderInfo != null && HFSettings.HeaderInfo.TotalObjArea > 0.0)
                    {
                        if (obj.RenderBounds.Top < HFSettings.HeaderInfo.ReducedArea.Bottom)
                        {                            
                            obj.SetAsOverlappingHFArea();
                            hasPossibleValidObjects = true;
                        }
                    }

                    // Any valid object reaching below the sampled footer top is marked
                    // overlapping.
                    if (HFSettings.FooterInfo != null && HFSettings.FooterInfo.TotalObjArea > 0.0)
                    {
                        if (obj.RenderBounds.Bottom > HFSettings.FooterInfo.ReducedArea.Top)
                        {
                            obj.SetAsOverlappingHFArea();
                            hasPossibleValidObjects = true;
                        }
                    }
                }
            }
            catch (CIwException iwEx)
            {
                var dtPdfEx = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(dtPdfEx);
                throw dtPdfEx;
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
        /// Regroups the shared hf objects into a pagination set.
        /// </summary>
        void RevertSharedNonHFObjects()
        {
            try
            {
                // GetElements is read per set because each RegroupNonHFObjects call reloads the
                // list.
                for (int i = 0; i < SharedHFObjects.Count; i++)
                {
                    //Get Object List
                    IList<CDtObjectInformation> objList = GetElements();

                    var indices = new List<int>();
                    if (indices == null) throw new InvalidOperationException("Element indexes");

                    //Find the elements in both objects
                    for (int j = 0; j < SharedHFObjects[i].Elements.Count; j++)
                    {
                        var idx = IndexOf(SharedHFObjects[i].Elements[j]);

                        // Only pieces still valid are regrouped, and each page index is taken
                        // once, even if two stored pieces match the same object.
                        if (GetValidElements().Contains(objList[idx]) && !indices.Contains(idx))
                        {
                            indices.Add(idx);
                        }
                    }

                    //Convert to array
                    var idxArr = new int[indices.Count];
                    if (idxArr == null) throw new InvalidOperationException("Target elements"); ;
                    indices.CopyTo(idxArr);

                    //Reinsert it to pagination once
                    if (idxArr.Length != 0)
                    {
                        RegroupNonHFObjects(idxArr);
                    }
                }
            }
            catch (CIwException iwEx)
            {
                var dtPdfEx = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(dtPdfEx);
                throw dtPdfEx;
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
        /// Regroups the objects to paginarion set
        /// </summary>
        /// <param name="paramElementIndexes"></param>
        void RegroupNonHFObjects(int[] paramElementIndexes)
        {
            try
            {
                if (paramElementIndexes == null || paramElementIndexes.Length == 0)
                    throw new ArgumentNullException("paramElementIndexes");

                //Deep copy the param element indexes
                //targeted for regrouping
                var paramIdxs = new int[paramElementIndexes.Length];
                // The caller's array is copied so it stays unsorted.
                Array.Copy(paramElementIndexes, paramIdxs, paramIdxs.Length);

                var count = paramIdxs.Length;
                // The guard applies GroupObjects' index formula to the sorted indexes. {2, 3, 4}
                // gives 4 - 3 + 1 = 2, and only a negative result is rejected.
                Array.Sort(paramIdxs);

                //Checks if it exceeds zero on the insert index when inserting
                if (((paramIdxs[count - 1] - count) + 1) < 0)
                    throw new InvalidOperationException("Insert index");

                // The list is reloaded through GetObjectList, not GetElements, so no header or
                // footer detection runs on this reload. The reload also resets topMargin and
                // bottomMargin to their defaults.
                using(CDtPdfObjectIF objIF = new CDtPdfObjectIF(originalPdf))
                {
                    //Regroup the indexes
                    objIF.GroupObjects(pageIdx, paramIdxs,false);
                }

                //Unload all objects

                UnloadObjects();

                //Reload the object list of the page
                m_elements = GetObjectList(pageIdx);

            }
            catch (CIwException iwEx)
            {
                var dtPdfEx = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(dtPdfEx);
                throw dtPdfEx;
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
        /// Undo changes in the page header and footer object list
        /// </summary>
        void RevertNonHFObjects(CDtHFBlock hfBlock)
        {
            try
            {
                List<CDtHFRelatedObjects> ungrpObjects = UngroupedHeaderObjects;

                if(hfBlock == CDtHFBlock.Footer)
                {
                    ungrpObjects = UngroupedFooterObjects;
                }

                if(ungrpObjects==null) throw new InvalidOperationException("Ungrouped objects");

                // The walk runs backwards because each processed set is removed from the list at
                // the end of the iteration.
                for (int i = ungrpObjects.Count - 1; i >= 0; i--)
                {
                    var idxArr = new List<int>();
                    if (idxArr == null) throw new InvalidOperationException("indexes");

                    //Check indices if they exist in the page
                    //Page may have regrouped due to ungrouping previous sets of objects.
                    for (int j = 0; j < ungrpObjects[i].Elements.Count; j++)
                    {
                        // Positions are looked up afresh because earlier regroups in this loop
                        // have reloaded the object list and shifted indexes.
                        var idx = IndexOf(ungrpObjects[i].Elements[j]);

                        if (!idxArr.Contains(idx))
                        {
                            idxArr.Add(idx);
                        }
                    }


                    var idxes = new int[idxArr.Count];
                    if (idxes == null) throw new InvalidOperationException("_indexes");

                    //Convert to array
                    idxArr.CopyTo(idxes);

                    //Regrouping the indexes back to pagination
                    if (idxes.Length != 0)
                    {
                        RegroupNonHFObjects(idxes);
                    }

                    //Remove From Header Footer
                    var chk = false;
                    // A header set that also went into UngroupedFooterObjects was regrouped here.
                    // Dropping it there keeps the footer pass from regrouping it again.
                    if(hfBlock == CDtHFBlock.Header)
                    {
                        //Remove From Footer Object Container
                        if(UngroupedFooterObjects.Contains(ungrpObjects[i]))
                        {
                            chk = true;
                        }

                        if (chk)
                            UngroupedFooterObjects.Remove(ungrpObjects[i]);
                    }
                    ungrpObjects.Remove(ungrpObjects[i]);
                }
            }
            catch (CIwException iwEx)
            {
                var dtPdfEx = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(dtPdfEx);
                throw dtPdfEx;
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
        /// Determines if the element is inside a certain HF section
        /// </summary>
        bool IsElementInHFArea(Rect elementBounds, CDtHFBlock hfBlock, bool isDetecting)
        {
            bool? retVal = null;
            try
            {
                //False if not header or footer
                var res = false;
                CDtHFInfo hfInfo = null;

                if (isDetecting)
                {
                    //Check if header or footer
                    if (hfBlock == CDtHFBlock.Header)
                    {
                        hfInfo = HFSettings.HeaderInfo;
                    }
                    else
                    {
                        hfInfo = HFSettings.FooterInfo;
                    }
                }
                else
                {
                    var possibleHFArea = GetPossibleHFArea(hfBlock);
                    // Without sampled settings, the fixed quarter-page areas are used.
                    hfInfo = new CDtHFInfo(-1, -1, -1, possibleHFArea, 0.0);
                }

                //Check if current obj falls in the bounds of the header bounds
                var topDistBounds = Math.Abs(elementBounds.Top - hfInfo.ReducedArea.Top);
                // The 0.2 tolerance admits edges just outside the area. For an area from 0 to 250,
                // an element from 100 to 250.15 counts as inside, but one ending at 250.3 does
                // not.
                var bottomBoundDist = Math.Abs(elementBounds.Bottom - hfInfo.ReducedArea.Bottom);

                //If top is not above the area top
                if ((elementBounds.Top >= hfInfo.ReducedArea.Top) || (topDistBounds <= HF_OBJECT_BOUND_THRESHOLD))                    
                {
                    //If bottom is not below the area bottom
                    if ((elementBounds.Bottom <= hfInfo.ReducedArea.Bottom) || (bottomBoundDist <= HF_OBJECT_BOUND_THRESHOLD))
                    {
                        // The element must pass both edge tests. Straddling an edge by more than
                        // 0.2 means it is outside.
                        res = true;
                    }
                }

                retVal = res;

                return retVal.Value;
            }
            catch (CIwException iwEx)
            {
                var dtPdfEx = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(dtPdfEx);
                throw dtPdfEx;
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
        /// Evaluates if the Page HF Objects
        /// </summary>
        /// <param name="hfObjects"></param>
        bool EvaluateHFObjects(CDtHFRelatedObjects hfObjects, CDtHFBlock hfBlock)
        {
            bool? retVal = null;            

            try
            {
                var hfState = false;
                // && binds tighter than ||, so this reads as (Header and an empty sampled header)
                // or (Footer and an empty sampled footer). A block with no sampled content always
                // passes.
                if ((hfBlock == CDtHFBlock.Header) && (HFSettings.HeaderInfo.TotalObjArea == 0) || (hfBlock == CDtHFBlock.Footer) && (HFSettings.FooterInfo.TotalObjArea == 0))
                {
                    hfState = true;
                    retVal = hfState;

                    return retVal.Value;
                }

                //Initialize counters
                imageCtr = 0;
                // The counters are fields read by ConfirmHeaderFooter. The early return above
                // skips this reset.
                textCtr = 0;
                otherCtr = 0;

                //Initialize the area sums
                var pageSumOfAreasOfHFObjs = 0.0;

                //Get elements
                IList<CDtObjectInformation> sourceElements = GetValidElements();
                
                hfElements = new List<CDtObjectInformation>();
                if (hfElements == null) throw new InvalidOperationException("HF Elements");

                //Get the render bounds
                for (int i = 0; i < hfObjects.Elements.Count; i++)
                {
                    var sourceIndex = sourceElements.IndexOf(hfObjects.Elements[i]);

                    // Candidates missing from the current valid list are dropped. i-- makes the
                    // next element, which shifted into slot i, get checked.
                    if (sourceIndex < 0)
                    {
                        hfObjects.Elements.Remove(hfObjects.Elements[i]);
                        i--;
                        continue;
                    }

                    //Check if in the header or footer
                    if (IsElementInHFArea(hfObjects.Elements[i].RenderBounds, hfBlock, true))
                    {
                        //Add to Header Elements
                        hfElements.Add(hfObjects.Elements[i]);

                        //Tick object counters
                        var objType = sourceElements[sourceIndex].ObjectType;

                        //Sum of areas in a page
                        var rbounds = hfObjects.Elements[i].RenderBounds;
                        // The area is summed from RenderBounds, in the same units as the sampled
                        // TotalObjArea.
                        pageSumOfAreasOfHFObjs += ((rbounds.Bottom - rbounds.Top) * (rbounds.Right - rbounds.Left));


                        CheckHFObjectType(objType);
                    }
                    else
                    {
                        continue;
                    }
                }

                //Assert if object is header or footer. Assert header or footer presence
                hfState = ConfirmHeaderFooter(hfBlock, pageSumOfAreasOfHFObjs);

                // headerElements and footerElements are stored before the bounds check below.
                // InvalidateHFObjects marks them only when both blocks pass.
                if (hfState)
                {
                    // Check if the other index exists.
                    if (hfBlock == CDtHFBlock.Header)
                    {
                        headerElements = hfElements.ToArray();
                    }
                    else
                    {
                        footerElements = hfElements.ToArray();
                    }
                }

                //Check the bounds of both the header and footer
                if (hfState)
                {
                    // A block passes only if no other valid object sits in its area.
                    hfState = ConfirmNonHFBounds(hfElements.ToList(), hfBlock);
                }

                //Append indices
                if (hfState)
                {
                    if (hfBlock == CDtHFBlock.Header)
                    {
                        // The object indexes are read after any ungrouping, so they match the page
                        // at this point.
                        headerIdxs = new List<int>();
                        for(int i=0;i<headerElements.Count;i++)
                        {
                            headerIdxs.Add(headerElements[i].ObjIndex);
                        }
                    }
                    else
                    {
                        footerIdxs = new List<int>();
                        for (int i = 0; i < footerElements.Count; i++)
                        {
                            footerIdxs.Add(footerElements[i].ObjIndex);
                        }
                    }
                }

                retVal = hfState;

                return retVal.Value;
            }
            catch (CIwException iwEx)
            {
                var dtPdfEx = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(dtPdfEx);
                throw dtPdfEx;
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
        /// Confirms if there are no non hf objects in the page
        /// </summary>
        /// <param name="m_hfElements"></param>
        /// <param name="m_hfBlock"></param>
        /// <returns></returns>
        bool ConfirmNonHFBounds(List<CDtObjectInformation> m_hfElements, CDtHFBlock m_hfBlock)
        {
            bool? retVal = null;

            try
            {
                var chk = true;

                //Find in non hf elements the objects intersecting the HF area
                IList<CDtObjectInformation> objects = GetValidElements();

                for (int i = 0; i < objects.Count; i++)
                {
                    //Check if objects are part of the hf elements
                    if (m_hfElements.IndexOf(objects[i]) < 0)
                    {
                        var renderBounds = new Rect();
                        renderBounds = objects[i].RenderBounds;

                        if (m_hfBlock == CDtHFBlock.Header)
                        {
                            // Any non-HF object ending at or above the header bottom, within the
                            // 0.2 tolerance, rejects the header.
                            if ((renderBounds.Bottom <= HFSettings.HeaderInfo.ReducedArea.Bottom)
                                || (Math.Abs(renderBounds.Bottom - HFSettings.HeaderInfo.ReducedArea.Bottom) <= HF_OBJECT_BOUND_THRESHOLD))
                            {
                                chk = false;
                            }
                        }
                        else
                        {
                            // Any non-HF object starting at or below the footer top, within the
                            // 0.2 tolerance, rejects the footer.
                            if (renderBounds.Top >= HFSettings.FooterInfo.ReducedArea.Top
                                || (Math.Abs(renderBounds.Top - HFSettings.FooterInfo.ReducedArea.Top) <= HF_OBJECT_BOUND_THRESHOLD))
                            {
                                chk = false;
                            }
                        }
                    }
                }

                retVal = chk;

                return retVal.Value;
            }
            catch (CIwException iwEx)
            {
                var dtPdfEx = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(dtPdfEx);
                throw dtPdfEx;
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
        /// Confirms if the associated objects is considered a HF
        /// </summary>
        /// <param name="hfBlock"></param>
        /// <param name="pageSumOfAreasOfHFObjs"></param>
        /// <returns></returns>
        bool ConfirmHeaderFooter(CDtHFBlock hfBlock, double pageSumOfAreasOfHFObjs)
        {
            bool? retVal = null;

            try
            {
                //Has no hf objects if less than zero
                bool chk = false;

                // The footer uses FooterInfo, and every other value uses HeaderInfo.
                CDtHFInfo hfProperty = HFSettings.HeaderInfo;
                bool correctHfArea = false;

                //Tagging by region
                if (hfBlock == CDtHFBlock.Footer)
                {
                    hfProperty = HFSettings.FooterInfo;
                }

                // The summed area must lie within 10% of the sampled area. For a sampled
                // TotalObjArea of 10,000, sums from 9,000 to 11,000 pass.
                if (pageSumOfAreasOfHFObjs >= hfProperty.TotalObjArea * 0.90 && pageSumOfAreasOfHFObjs <= hfProperty.TotalObjArea * 1.10)
                {
                    correctHfArea = true;
                }

                if (hfProperty == null)
                {
                    //HF doesn't exist
                    chk = true;
                }
                else if (hfProperty.TextObjectCount > 0)
                {
                    //Check if text counter is greater than zero
                    if (textCtr > 0)
                    {
                        //Get Compare Criterias
                        var txtObjCount = Math.Abs(hfProperty.TextObjectCount - textCtr);
                        // Image counts must match exactly. Text counts may differ by at most
                        // HF_TEXT_OBJECT_THRESHOLD, and the text difference must not be smaller
                        // than the other-object difference. Example: a sample of 5 text, 1 image
                        // and 1 other against 4 text, 1 image and 2 other gives differences 1 and
                        // 1, which pass.
                        var otherObjCount = Math.Abs(hfProperty.OtherObjectCount - otherCtr);

                        //Check image and other counters
                        if (imageCtr == hfProperty.ImageCount
                            && txtObjCount <= HF_TEXT_OBJECT_THRESHOLD
                            && txtObjCount >= otherObjCount && correctHfArea)
                        {
                            //hf exists
                            chk = true;
                        }
                    }
                }
                //Check if image and other counters are equal with the hf container.
                else if (imageCtr == hfProperty.ImageCount && hfProperty.OtherObjectCount == otherCtr && correctHfArea)
                {
                    // With no sampled text, image and other counts must match exactly, along with
                    // the area window.
                    chk = true;
                }

                retVal = chk;

                return retVal.Value;
            }
            catch (CIwException iwEx)
            {
                var dtPdfEx = new CDtPdfModelException(iwEx);
                CDtDefines.LogError(dtPdfEx);
                throw dtPdfEx;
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
        /// Check Header Object Type
        /// </summary>
        /// <param name="type"></param>
        void CheckHFObjectType(EditObjectType type)
        {
            try
            {
                // Each object falls into exactly one of the three counters.
                switch (type)
                {
                    case EditObjectType.Text:
                        textCtr++;
                        break;
                    case EditObjectType.Image:
                        imageCtr++;
                        break;
                    default:
                        otherCtr++;
                        break;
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
        #endregion
    }
}
