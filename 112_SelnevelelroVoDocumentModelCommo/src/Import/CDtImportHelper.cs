using System;
using System.Linq;
using Selnevel.iW.Common.Library.PageSize;



namespace Selnevel.elroVo.DocumentModel.Common.Import
{
    /// <summary>
    /// P2.5-X
    /// Common helper function for DoSearchableImport using at ELROVO and IWRedirector
    /// </summary>
    public static class CDtImportHelper
    {
        /// <summary>
        /// Check is over max page size or not
        /// If over,use fixed page size max instead.
        /// </summary>
        /// <param name="i_width"></param>
        /// <param name="i_height"></param>
        /// <returns></returns>
        public static bool IsOverMaxPageSize(int i_width, int i_height)
        {
            // IM attach page size five + OPT CUT 5mm
            return CIwPageSize.IsOverMaxPageSizeOfFixed(Math.Max(i_width, i_height));
        }
    }
}
