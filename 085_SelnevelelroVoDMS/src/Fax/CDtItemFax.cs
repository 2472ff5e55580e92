using System;
using System.Collections.Generic;
using System.IO;

using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.DMS.Fax
{
    /// <summary>
    /// Wraps an item as the fax type that matches its kind. Fax and file items become
    /// CDtFileItemFax, search and folder items become CDtFolderItemFax, and any other non-null item
    /// becomes CDtItemFax. Null input returns null.
    /// </summary>
    static class CDtItemFaxFactory
    {
        public static CDtItem CreateItemFax(CDtItem i_item)
        {
            if (i_item is CDtFaxItem || i_item is CDtFileItem)
            {
                return new CDtFileItemFax(i_item.BasicProperties, i_item.ExtendProperties, i_item.Location, i_item.FileType);
            }
            else if (i_item is CDtSearchItem || i_item is CDtFolderItem)
            {
                return new CDtFolderItemFax(i_item.BasicProperties, i_item.ExtendProperties, i_item.Location, i_item.FileType);
            }
            else if (i_item != null)
            {
                return new CDtItemFax(i_item.BasicProperties, i_item.ExtendProperties, i_item.Location, i_item.FileType);
            }
            return null;
        }
    }

    ///////////////////////////////////////////
    /// <summary>
    /// <p>
    /// CDtItemFax class is a class of the Item of FAX files.
    /// </p>
    /// <p nosyncnote="final">This class is internal class, and thread safe.</p>
    /// </summary>
    /// <seealso cref="T:Selnevel.elroVo.DMS.Fax.CDtFileItemFax">An inherited class about file item of Fax. </seealso>
    /// <seealso cref="T:Selnevel.elroVo.DMS.Fax.CDtFolderItemFax">An inherited class about folder item of Fax. </seealso>
    internal class CDtItemFax : CDtItem
    {
        ////////////////////////////////////////
        /// <summary>
        /// Compares the strings as the paths and returns whether they are the same (except Case).
        /// </summary>
        /// <exception cref="CDtLocalAccessDeniedException">
        ///   <para>A Path  contains invalid characters, such as ", &lt;, &gt;, or |.</para>
        ///   <para>A Path  contains a colon (:) that is not part of a drive label ("C:\").</para>
        /// </exception>
        /// <exception cref="CDtLocalBadAccessException">
        /// <para>The caller does not have the required permissions.</para>
        ///   <para>Any error occurs of .Net framework behavior.</para>
        /// </exception>
        /// <param name="srcPath">The path of the left side.</param>
        /// <param name="targetPath">The path of the right side.</param>
        /// <returns>false if the specified string isn't same the target string.However, it returns true if ToLower are equal on upper and lower case.</returns>
        public static bool PathEquals(string srcPath, string targetPath)
        {
            // Defaults to the case-insensitive comparison.
            return PathEquals(srcPath, targetPath, true);
        }

        /// <summary>
        /// Compares the strings as the paths and returns whether they are the same.
        /// </summary>
        /// <exception cref="CDtLocalAccessDeniedException">
        ///   <para>A Path  contains invalid characters, such as ", &lt;, &gt;, or |.</para>
        ///   <para>A Path  contains a colon (:) that is not part of a drive label ("C:\").</para>
        /// </exception>
        /// <exception cref="CDtLocalBadAccessException">
        /// <para>The caller does not have the required permissions.</para>
        ///   <para>Any error occurs of .Net framework behavior.</para>
        /// </exception>
        /// <param name="srcPath">The path of the left side.</param>
        /// <param name="targetPath">The path of the right side.</param>
        /// <param name="i_ignoreCase">false if the specified string isn't same the target string.However, it returns true if Ordinal are equal on upper and lower case.</param>
        public static bool PathEquals(string srcPath, string targetPath, bool i_ignoreCase)
        {
            // Both paths pass through ReplaceSlashFromEn before the case-insensitive comparison,
            // and a mismatch here is final in both modes.
            string normpath1 = CDtCommonFunctions.ReplaceSlashFromEn(srcPath);
            string normpath2 = CDtCommonFunctions.ReplaceSlashFromEn(targetPath);
            if (!string.Equals(normpath1, normpath2, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            /// Return true because equal if ignore case
            /// (for not compatible with the case where no to compare strictly in upper and lower characters.)
            if (i_ignoreCase)
            {
                // With i_ignoreCase, paths that differ only in case are equal.
                return true;
            }

            // The case-sensitive mode compares only the file names by ordinal. "C:\DIR\a.txt" and
            // "c:\dir\a.txt" are equal, but "a.txt" and "A.txt" are not.
            string file1 = string.Empty;
            string file2 = string.Empty;
            try
            {
                file1 = Path.GetFileName(srcPath);
                file2 = Path.GetFileName(targetPath);
            }
            catch (System.ArgumentException ae)
            {
                throw CDtDMSArgumentException.NewInstance("System.IO.Path.GetFileName() failed.", ae);
            }
            // A path with no file name part is rejected. After the earlier match the second name
            // is empty too.
            if (string.IsNullOrEmpty(file1))
            {
                throw CDtDMSArgumentException.NewInstance("Argument is illegal. srcPath=" + srcPath + ",targetPath=" + targetPath);
            }

            return string.Equals(file1, file2, StringComparison.Ordinal);
        }	/* end of public bool PathEquals() */

        ///////////////////////////////////////////
        /// <summary>
        /// Determine url or path is DesktpoFolder
        /// </summary>
        /// <param name="i_urlOrPath">url or path</param>
        /// <returns>is Desktop folder url or path?</returns>
        public static bool IsDesktopUrl(string i_urlOrPath)
        {
            StringComparison comparison = StringComparison.OrdinalIgnoreCase;
            return i_urlOrPath.StartsWith(value: "file://", comparisonType: comparison) || i_urlOrPath.StartsWith(value: "file:///", comparisonType: comparison);
        }

        public CDtItemFax(IList<CDtItemProperty> i_basics,
                                     IList<CDtItemProperty> i_extensions,
                                     string i_location,
                                     DtItemType type)
            : base(i_basics, i_extensions)
        {
            // A null location is stored as an empty string, and the item type is kept as given.
            this.Location = (i_location == null) ? "" : i_location;
            this.FileType = type;
        }
    }	/* end of class CDtItemFax */
}
