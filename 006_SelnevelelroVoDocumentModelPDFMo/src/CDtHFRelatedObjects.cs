/*
 * Keeps an ordered list of CDtObjectInformation entries, created on first access, and inserts
 * entries at a caller-given position, logging the start and end of each insertion and logging,
 * then rethrowing, any failure.
 */
namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    /// <summary>
    /// CDtHFRelatedObjects Class
    /// </summary>
    public class CDtHFRelatedObjects
    {
        #region Properties

        /// <summary>
        /// Gets the collections of element objects.
        /// </summary>
        internal IList<CDtObjectInformation> Elements
        {
            get
            {
                // Lazy creation means Elements never returns null.
                if (null == this.elements)
                {
                    this.elements = new List<CDtObjectInformation>();
                }

                return this.elements;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds the element.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="insertIdx">Index of the insert.</param>
        internal void AddElement(CDtObjectInformation element, int insertIdx)
        {
            try
            {
                CDtDefines.LogLocalFunctionStart(MethodBase.GetCurrentMethod().ToString(), new object[] { element, insertIdx });

                // A negative index is silently ignored, with nothing inserted and no error raised.
                if (insertIdx < 0)
                {
                    return;
                }

                // An index equal to Count appends, while a larger index throws
                // ArgumentOutOfRangeException, which is logged and rethrown below; with 2 entries,
                // index 2 appends and index 3 throws.
                this.Elements.Insert(insertIdx, element);
            }
            catch (Exception ex)
            {
                CDtDefines.LogError(ex);
                throw;
            }
            finally
            {
                // Also runs after the early return for a negative index.
                CDtDefines.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().ToString(), null);
            }
        }

        #endregion

        #region Variables

        /// <summary>
        /// collection of elements
        /// </summary>
        private IList<CDtObjectInformation> elements;
        #endregion
    }
}
