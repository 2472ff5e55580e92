using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace Selnevel.elroVo.Binder.Import
{
    /// <summary>
    /// Comparer of DtImportFile.
    /// </summary>
    public class CDtImportFileComparer : IComparer<DT_IMPORT_FILE>
    {
        #region Method

        /// <summary>
        /// Compares information of DT_IMPORT_FILEs.
        /// </summary>
        /// <param name="x">An instance of this class to be compared.</param>
        /// <param name="y">An instance of this class to be compared.</param>
        /// <returns>An integer indicating the relationship between two instances.</returns>
        public int Compare(DT_IMPORT_FILE x, DT_IMPORT_FILE y)
        {
            // Starts at 0 so the finally block always has a defined value to log, even when an
            // exception escapes.
            int result = 0;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + Type.Delimiter + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", x, y);

                // Comparison of instances

                // NOTE: This is use instance of System.String.

                // Compare information contained in two instances of this class to be compared.
                // If all information are same, return 0.
                // Else if information included in the source instance is smaller than compared instance, return negative digit.
                // Else if information included in the source instance is bigger than compared instance, return positive digit.
                // To compare string information, utilize Compare method of System.String.
                if (x.FilePath == null)
                {
                    // A null path sorts before any non-null path, and two null paths compare
                    // equal. So string.Compare is only reached with two non-null paths.
                    if (y.FilePath == null)
                    {
                        result = 0;
                    }
                    else
                    {
                        result = -1;
                    }
                }
                else
                {
                    if (y.FilePath == null)
                    {
                        result = 1;
                    }
                    else
                    {
                        // Case-sensitive and culture-aware. Under an English culture "a" sorts
                        // before "B", although their ordinal codes put "B" first, so the order can
                        // change with the machine's culture.
                        result = string.Compare(x.FilePath, y.FilePath, false, CultureInfo.CurrentCulture);
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                // Bare throw keeps the original stack trace; List.Sort then wraps it in an
                // InvalidOperationException.
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + Type.Delimiter + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Return this instance information as System.String.
        /// </summary>
        /// <returns>Instance information as System.String.</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }

        #endregion
    }
}
