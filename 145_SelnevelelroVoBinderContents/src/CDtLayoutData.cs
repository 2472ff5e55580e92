/*
 * Holds a text string together with the point, vertical and horizontal alignment, height, width
 * and contents page number used to place it. The properties are plain auto-properties with no
 * checks, so callers fill them after construction, and unset numbers stay zero. The constructor
 * only writes start and end entries to the module logger, and ToString writes out every property.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Text;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using System;
using System.Drawing;
using System.Globalization;
using System.Reflection;

namespace Selnevel.elroVo.Binder.Contents
{
    internal class CDtLayoutData
    {
        /// <summary>
        /// text
        /// </summary>
        public string Text { get; set; }
        /// <summary>
        /// Point
        /// </summary>
        public Point Point { get; set; }
        /// <summary>
        /// VerticalAlignment
        /// </summary>
        public DtVerticalAlignment VerticalAlignment { get; set; }
        /// <summary>
        /// HorizontalAlignment
        /// </summary>
        public DtHorizontalAlignment HorizontalAlignment { get; set; }
        /// <summary>
        /// Height
        /// </summary>
        public int Height { get; set; }
        /// <summary>
        /// Width
        /// </summary>
        public int Width { get; set; }
        /// <summary>
        /// ContentsPageNumber
        /// </summary>
        public int ContentsPageNumber { get; set; }
        /// <summary>
        /// Constructor 
        /// </summary>
        public CDtLayoutData() /* {{{2 */
        {
            // Only the start log call sits in the try; if it throws, the exception is logged and
            // rethrown.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            catch (Exception oException)
            {
                // Log output
                CDtDefines.LOGGER.LogErrorException(oException);
                // A bare throw keeps the original stack trace, and construction fails instead of
                // going on.
                throw;
            }
            finally
            {
                // Runs on both paths, so each start entry gets a matching end entry.
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        } /* }}}2 */

        public override String ToString() /* {{{2 */
        {
            // base.ToString() here is Object's version, which gives the type's full name; the
            // current culture decides how the numbers are formatted.
            return String.Format(
                CultureInfo.CurrentCulture,
                "Base: {0} Text: {1} Point: {2} VerticalAlignment: {3} HorizontalAlignment: {4} Height: {5} Width: {6} ContentsPageNumber: {7}",
                    base.ToString(), Text, Point, VerticalAlignment, HorizontalAlignment, Height, Width, ContentsPageNumber
            );
        } /* }}}2 */
    }
}
