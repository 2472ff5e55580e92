using System.Reflection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{   
    /// <summary>
    /// Serves as holder for details of edit objects
    /// </summary>
    public class CDtObjectInformation
    {
        #region |--------------- Static Public Variable ---------------------| 

        /// <summary>
        /// Edit Area threshold
        /// </summary>
        internal const double AREA_THRESHOLD = 0.64;

        /// <summary>
        /// Angle of 90 degrees
        /// </summary>
        private const double DEGREE_ANGLE_90 = 90d;

        /// <summary>
        /// Angle of 270 degrees
        /// </summary>
        private const double DEGREE_ANGLE_270 = 270d;

        #endregion

        #region |------------------Class private Variable ---------------- |

        /// <summary>
        /// Size of page per page number
        /// </summary>
        private Size pageSize = Size.Empty;
        
        /// <summary>
        /// Bounds of object
        /// </summary>
        private Rect bounds;
        
        /// <summary>
        /// Editted bounds of object
        /// </summary>
        private Rect minimizedBounds;
      
        /// <summary>
        /// Object type
        /// </summary>
        private EditObjectType objectType;

        /// <summary>
        /// Object index
        /// </summary>
        private int objIndex;

        /// <summary>
        /// Flag for overlapping HF
        /// </summary>
        private bool isOverlappingHFArea = false;
        
        /// <summary>
        /// Flag for HF
        /// </summary>
        private bool isHeaderFooter = false;

        /// <summary>
        /// Flag for valid object
        /// </summary>
        private bool isValid = false;

        /// <summary>
        /// Flag for possible valid object
        /// </summary>
        private bool isPossibleValid = false;

        /// <summary>
        /// Flag for nested group object
        /// </summary>
        private bool isNestedGroupObject = false;

        /// <summary>
        /// Top space for adjusting bound
        /// </summary>
        private double deducibleTopBound = 0;

        /// <summary>
        /// Target height of object
        /// </summary>
        private double targetHeight = 0;

        /// <summary>
        /// Original PDF property
        /// </summary>
        private CDtAccessPDF originalPdf;

        /// <summary>
        /// Original page index
        /// </summary>
        private int pageIdx;

        /// <summary>
        /// Originalchar array
        /// </summary>
        private int[] escapeChars = new int[] { ' ', 8199, 8239, 8288, 65279, '\t', 136, 137, '\n', '\u000B', '\r', 138, 139, 140, 141 };

        #endregion

        #region |----Class Public attributes ---------------------- |
        /// <summary>
        /// Returns the page size
        /// </summary>
        public Size PageSize
        {
            get
            {
                // Size.Empty marks "not loaded yet"; the size is fetched once per instance and
                // then cached.
                if (pageSize == Size.Empty)
                {
                    // Pageindex set --> originalpage asssigned
                    if (pageIdx < 0)
                    {
                        throw new InvalidOperationException("Page index");
                    }
                    pageSize = originalPdf.GetPageSize(pageIdx);
                }
                return pageSize;
            }
        }

        /// <summary>
        /// <para>Gets the actual object bounds with the usage of CPDF</para>
        /// </summary>
        public Rect ActualBounds
        {
            get
            {
                return bounds;
            }
        }
        
        /// <summary>
        /// Gets the bounds of the object
        /// </summary>
        public Rect Bounds
        {
            get
            {
                // Rebuilt from the raw box on every read. The top moves down by deducibleTopBound
                // and the height is replaced, while X and Width stay as in ActualBounds.
                minimizedBounds = bounds;
                minimizedBounds.Y = minimizedBounds.Y + deducibleTopBound;
                minimizedBounds.Height = targetHeight;
                return  minimizedBounds;
            }
        }

        /// <summary>
        /// <para>Gets the bounds of object converted to device's pixel bounds</para>
        /// </summary>
        public Rect RenderBounds
        {
            get
            {
                return CDtPdfBlockIF.PointToDevPixelBounds(Bounds);
            }
        }

        /// <summary>
        /// Gets the object type
        /// </summary>
        internal EditObjectType ObjectType
        {
            get
            {
                return objectType;
            }
        }

        /// <summary>
        /// Gets the index of the object being represented
        /// </summary>
        public int ObjIndex
        {
            get
            {
                return objIndex;
            }
        }

        /// <summary>
        /// If the object is overlapping with HF area
        /// </summary>
        public bool IsOverlappingHFArea
        {
            get
            {
                return isOverlappingHFArea;
            }
        }

        /// <summary>
        /// Checks if the object is in the HF area
        /// </summary>
        public bool IsHeaderFooter
        {
            get
            {
                return isHeaderFooter;
            }
        }


        /// <summary>
        /// Determines if the object is valid on HW model generation
        /// </summary>
        public bool IsValidonHF
        {
            get
            {
                // Returns the raw flag, ignoring the header/footer and overlap flags that IsValid
                // applies.
                return isValid;
            }
        }

        /// <summary>
        /// Determines if the object is possibly valid
        /// </summary>
        public bool IsPossibleValid
        {
            get
            {
                return isPossibleValid;
            }
        }

        /// <summary>
        /// Determines if the object is a nested grouped object;
        /// </summary>
        public bool IsNestedGroupObject
        {
            get
            {
                return isNestedGroupObject;
            }
        }
        
        /// <summary>
        /// Determines if the object is valid
        /// </summary>
        public bool IsValid
        {
            get
            {
                try
                {
                    bool result = isValid;
                    if (isValid)
                    {
                        // Reading IsValid changes state: an object overlapping the HF area reports
                        // invalid here and is marked possibly valid as a side effect.
                        if (isHeaderFooter || isOverlappingHFArea)
                        {
                            result = false;

                            if (isOverlappingHFArea)
                            {
                                isPossibleValid = true;
                            }
                        }
                    }
                    return result;
                }
                finally
                {
                }
            }
        }

        #endregion

        #region |-------------  Constructor/Destructor ------------------ |

        internal CDtObjectInformation(CDtObjectInformation baseObject, Rect bounds, int index)
        {
            try
            {
                this.bounds = bounds;
                objIndex = index;
                // The offset and height come from the base object and are not recomputed for the
                // new bounds, so Bounds applies the base's tightening to this box.
                this.deducibleTopBound = baseObject.deducibleTopBound;
                this.targetHeight = baseObject.targetHeight;
                this.originalPdf = baseObject.originalPdf;
                this.objectType = baseObject.ObjectType;
                this.isNestedGroupObject = baseObject.IsNestedGroupObject;
                // pageSize is not copied, so it is loaded again on the first PageSize read.
                this.pageIdx = baseObject.pageIdx;
                this.isValid = baseObject.isValid;
                this.isPossibleValid = baseObject.isPossibleValid;
                this.isHeaderFooter = baseObject.IsHeaderFooter;
                this.isOverlappingHFArea = baseObject.IsOverlappingHFArea;
            }
            catch (CIwException e)
            {
                CDtPdfModelException ex = new CDtPdfModelException(e);
                CDtDefines.LogError(ex);
                throw ex;
            }
            catch (Exception e)
            {
                CDtDefines.LogError(e);
                throw;
            }
        }

        /// <summary>
        /// Constructs the Object with the given PDF
        /// </summary>
        /// <param name="index"></param>
        /// <param name="originalPdf"></param>
        /// <param name="pageIdx"></param>
        /// <param name="shouldCheckValidity"></param>
        internal CDtObjectInformation(int index, CDtAccessPDF originalPdf, int pageIdx, Boolean shouldCheckValidity)
        {
            try
            {
                var editObjects = originalPdf.GetEditObjectData(pageIdx,
                    new List<int>() { index }).ToList();
                // Only one index is requested, so only the first entry is read. An empty result
                // makes the indexer throw, which is logged and rethrown.
                bounds = editObjects[0].DBox;
                //data will be same for the specified number of objects
                objIndex = index;
                objectType = editObjects[0].ObjectType;
                // Default to the full box height so objects that are not tightened keep their
                // whole box in Bounds.
                targetHeight = bounds.Height;
                this.originalPdf = originalPdf;
                // originalPdf and pageIdx must be stored before checkValidity, which reads
                // PageSize, and PageSize loads through these fields.
                this.pageIdx = pageIdx;

                UpdateBounds(pageIdx, index, originalPdf, editObjects[0]);

                if (shouldCheckValidity)
                {
                    checkValidity(index, editObjects[0]);
                }
                else
                {
                    // Without the check the object counts as valid regardless of size, text
                    // content or page location.
                    isValid = true;
                }
            }
            catch (CIwException e)
            {
                CDtPdfModelException ex = new CDtPdfModelException(e);
                CDtDefines.LogError(ex);
                throw ex;
            }
            catch (Exception e)
            {
                CDtDefines.LogError(e);
                throw;
            }
        }

        private void UpdateBounds(int m_pageIdx, int targetObject, CDtAccessPDF m_originalPdf, CDtEditObjectInfo editObject)
        {
            try
            {
                if (objectType == EditObjectType.Text && IsValidText(editObject.Text, editObject.GetStringStatus))
                {
                    double fontSize = editObject.FontSize;


                    // Text is tightened only when the box is less than twice the font size, and it
                    // is centred on the box. Example: Height 20, FontSize 12 gives 24 > 20,
                    // reducablePixel 8, top moved down by 4 and height 12. A NaN font size keeps
                    // the full box.
                    if (!Double.IsNaN(fontSize) && (fontSize * 2) > bounds.Height)
                    {
                        double reducablePixel = bounds.Height - fontSize;
                        // When the font size exceeds the box height the offset becomes 0, but
                        // targetHeight is still the font size. Example: Height 10, FontSize 14
                        // makes the box 14 high, growing downward by 4.
                        reducablePixel = reducablePixel < 0 ? 0 : reducablePixel;

                        deducibleTopBound = reducablePixel / 2;
                        targetHeight = fontSize;
                    }
                }
                else if (editObject.ObjectType == EditObjectType.Group)
                {
                    //Get the child of this group object and check their boundaries.
                    //The largest boundaries will be updated as this group object's bound.
                    var groupedObjects = m_originalPdf.GetEditGroupObjectInfos(m_pageIdx, targetObject);
                    if (groupedObjects != null && groupedObjects.Count > 0)
                    {
                        List<int> objectIds = new List<int>();
                        // These ids are consecutive from targetObject and only set the loop count.
                        // editObjects is read by position, so it must hold at least
                        // groupedObjects.Count entries.
                        for (int i = 0; i < groupedObjects.Count; i++)
                        {
                            objectIds.Add(targetObject + i);
                        }

                        var editObjects = m_originalPdf.GetEditGroupObjectData(m_pageIdx,
                            targetObject, groupedObjects);

                        double top;
                        double bottom;

                        // Both limits start at the group box's vertical centre, not at its edges.
                        // The result is the children's vertical span widened to include that
                        // centre line; the horizontal extent is never changed.
                        top = editObject.DBox.Top + editObject.DBox.Height / 2;
                        bottom = editObject.DBox.Top + editObject.DBox.Height / 2;
                        for (int i = 0; i < objectIds.Count; i++)
                        {
                            double currentTop = 0;
                            double currentBottom = 0;
                            #region | Nested Group Object |

                            // For a non-empty Rect, Bottom is never below Top, so a child whose
                            // Top is below the centre line also has its Bottom there. This skip
                            // therefore only matches Rect.Empty (Top is +∞, Bottom is −∞). That
                            // keeps an empty child from pushing top or bottom to infinity.
                            if (editObjects[i].DBox.Top > top)
                            {
                                if (editObjects[i].DBox.Bottom < bottom)
                                {
                                    continue;
                                }
                            }
                            currentTop = editObjects[i].DBox.Top;
                            currentBottom = editObjects[i].DBox.Bottom;


                            if (editObjects[i].ObjectType == EditObjectType.Text && IsValidText(editObjects[i].Text, editObjects[i].GetStringStatus))
                            {
                                double fontSize = editObjects[i].FontSize;

                                if (!Double.IsNaN(fontSize))
                                {
                                    if ((fontSize * 2) > editObjects[i].DBox.Height)
                                    {
                                        double reducablePixel = editObjects[i].DBox.Height - fontSize;
                                        reducablePixel = reducablePixel < 0 ? 0 : reducablePixel;

                                        currentTop = editObjects[i].DBox.Top + reducablePixel / 2;
                                        currentBottom = editObjects[i].DBox.Bottom - reducablePixel / 2;
                                    }
                                }
                            }
                            else if (editObjects[i].ObjectType == EditObjectType.Group)
                            {
                                // A nested group's own box is used untightened, and the object is
                                // marked possibly valid.
                                isNestedGroupObject = true;
                                isPossibleValid = true;
                            }

                            // Keep the smallest top and largest bottom seen, so the tightened box
                            // is the union of the children's vertical extents.
                            top = top <= currentTop ? top : currentTop;
                            bottom = bottom >= currentBottom ? bottom : currentBottom;

                            #endregion
                        }

                        // Offset and height are relative to the group's own box. Example: group
                        // Top 100, Height 50 (centre 125), children spanning 110–120 and 130–140
                        // give top 110, bottom 140, deducibleTopBound 10 and targetHeight 30.
                        deducibleTopBound = top - editObject.DBox.Top;
                        targetHeight = bottom - top;
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.LogError(e);
                throw;
            }
        }
        #endregion

        #region |--------------  Public Methods ----------------------------|

        /// <summary>
        /// Assigns the new value for Valid Flag 
        /// </summary>
        /// <param name="m_IsValid"></param>
        /// <param name="m_IsPossibleValid"></param>
        public void SetValidity(bool m_IsValid, bool m_IsPossibleValid)
        {
            try
            {
                // Both flags are overwritten together with no checks, undoing what checkValidity
                // or the IsValid getter set.
                this.isValid = m_IsValid;
                this.isPossibleValid = m_IsPossibleValid;
            }
            catch (Exception e)
            {
                CDtDefines.LogError(e);
                throw;
            }
        }

        /// <summary>
        /// To state that the current object is part of the HF
        /// </summary>
        public void SetAsHeaderFooter()
        {
            try
            {
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().Name, null);
                // The flag is only ever set here. Nothing shown clears it once set.
                this.isHeaderFooter = true;
            }
            catch (Exception e)
            {
                CDtDefines.LogError(e);
                throw;
            }
            finally
            {
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// To state that the current object is part of the Overlapping HF
        /// </summary>
        public void SetAsOverlappingHFArea()
        {
            try
            {
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().Name, null);
                this.isOverlappingHFArea = true;
            }
            catch (Exception e)
            {
                CDtDefines.LogError(e);
                throw;
            }
            finally
            {
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// <para>Sets new object index for the current edit object</para>
        /// </summary>
        /// <param name="newObjectIndex"></param>
        public void SetObjectIndex(Int32 newObjectIndex)
        {
            try
            {
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().Name, new object[] { newObjectIndex });
                this.objIndex = newObjectIndex;
            }
            catch (Exception e)
            {
                CDtDefines.LogError(e);
                throw;
            }
            finally
            {
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// overriding the equals of object
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            bool ret = false;
            if (obj != null)
            {
                CDtObjectInformation objInfo = obj as CDtObjectInformation;
                // Equality uses the tightened Bounds and the type only. Index, page and validity
                // flags are not compared.
                if (objInfo != null && objInfo.Bounds == this.Bounds && objInfo.ObjectType == this.ObjectType)
                {
                    ret = true;
                }
            }
            return ret;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        #region |---------------Validity checking --- |
        /// <summary>
        /// <para>Checks the validity of the current edit object</para>
        /// </summary>
        /// <param name="i_objectIndex"></param>
        /// <param name="editObject"></param>
        /// <returns></returns>
        private bool checkValidity(Int32 i_objectIndex,  CDtEditObjectInfo editObject)
        {
            try
            {
                // Every early return below reports invalid because the flag is reset first. The
                // constructor ignores the return value and relies on this field.
                isValid = false;
                if (i_objectIndex < 0)
                {
                    throw new ArgumentOutOfRangeException("i_objectIndex");
                }

                // Sizes are non-negative, so both ceilings are 0 only when width and height are
                // exactly zero. A box with one dimension of zero still passes.
                if (editObject.DBox.Size == Size.Empty || (Math.Ceiling(editObject.DBox.Size.Height) == 0 && Math.Ceiling(editObject.DBox.Size.Width) == 0))
                {
                    return isValid;
                }


                //filter out space text objects
                if (editObject.ObjectType == EditObjectType.Text && !IsValidText(editObject.Text, editObject.GetStringStatus))
                {
                    // Whitespace-only text is dropped before any location test.
                    return isValid;
                }
                //filter based on location
                if (DetermineObjectLocation(editObject.DBox)
                    != ObjectLoc.Inside)
                {
                    // Objects wholly off the page are invalid, and isPossibleValid is left as it
                    // was.
                    return isValid;
                }
                // Crossing only the top or bottom page edge makes the object possibly valid.
                // Crossing only the left or right edge does not block validity.
                if ((editObject.DBox.Top < 0) || (editObject.DBox.Bottom > PageSize.Height))
                {
                    isPossibleValid = true;
                    return isValid;
                }
                isValid = true;
                return isValid;
            }
            catch (CIwException e)
            {
                CDtPdfModelException ex = new CDtPdfModelException(e);
                CDtDefines.LogError(ex);
                throw ex;
            }
            catch (Exception e)
            {
                CDtDefines.LogError(e);
                throw;
            }
        }

        /// <summary>
        /// <para>Checks if the text is space character or space</para>
        /// </summary>
        /// <param name="text"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        private bool IsValidText(string text, IwGetString status)
        {
            try
            {
                bool ret = true;
                try
                {
                    text = CustomTrim(text);
                }
                catch
                {
                    // A failed trim counts as empty text.
                    text = string.Empty;
                }


                // Text is rejected only when nothing remains after trimming and the string was
                // fully retrieved. Empty text from an incomplete retrieval is kept.
                if (string.IsNullOrEmpty(text) && status == IwGetString.GetString_Success)
                {
                    ret = false;
                }
                return ret;
            }
            catch (CIwException e)
            {
                CDtPdfModelException ex = new CDtPdfModelException(e);
                CDtDefines.LogError(ex);
                throw ex;
            }
            catch (Exception e)
            {
                CDtDefines.LogError(e);
                throw;
            }
        }

        /// <summary>
        /// <para>Determines the location of the edit object</para>
        /// </summary>
        /// <param name="m_bounds"></param>
        /// <returns></returns>
        private ObjectLoc DetermineObjectLocation(Rect m_bounds)
        {
            try
            {
                ObjectLoc location = ObjectLoc.Inside;
                // An object counts as outside only when it lies wholly beyond an edge. A box
                // touching an edge, such as Bottom equal to 0, is still inside.
                if ((m_bounds.Bottom < 0) || (m_bounds.Top > PageSize.Height) || (m_bounds.Right < 0) || (m_bounds.Left > PageSize.Width))
                {
                    location = ObjectLoc.Outside;
                }
                return location;
            }
            catch (CIwException e)
            {
                CDtPdfModelException ex = new CDtPdfModelException(e);
                CDtDefines.LogError(ex);
                throw ex;
            }
            catch (Exception e)
            {
                CDtDefines.LogError(e);
                throw;
            }
        }


        /// <summary>
        /// Trim a string of all consecutive sequential escape and space characters
        /// </summary>
        /// <param name="toBeTrimmed">String to be trimmed</param>
        /// <returns>Trimmed string</returns>
        protected string CustomTrim(string toBeTrimmed)
        {
            string result = null;
            
            try
            {
                // A null input returns null, which IsValidText treats as empty.
                if (toBeTrimmed != null)
                {
                    
                    var unicodesAsChar = new char[escapeChars.Length];
                    int index = 0;
                   foreach (var unicodeSet in escapeChars)
                    {
                        unicodesAsChar[index] = (char)unicodeSet;
                        index++;
                    }
                    // Characters are removed from both ends only; any inside the text remain.
                    result = toBeTrimmed.Trim(unicodesAsChar);
                    
                }
                return result;
            }
            catch (CIwException e)
            {
                CDtPdfModelException ex = new CDtPdfModelException(e);
                CDtDefines.LogError(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }

        }
        #endregion

    }
}
