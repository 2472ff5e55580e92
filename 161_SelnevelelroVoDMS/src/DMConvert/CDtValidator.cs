using System;
using System.IO;
using System.Linq;
using System.Text;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.DMS.DMConvert
{
    /// <summary>
    /// Validates some parameters.
    /// </summary>
    internal static class CDtValidator
    {
        /// <summary>
        /// Validate an argument.
        /// </summary>
        /// <param name="i_item">The item to test</param>
        public static void ValidateItem(CDtItem i_item)
        {
            // Null item or null Location is rejected here, so the path checks below can read
            // Location without their own null tests.
            if (i_item == null)
            {
                throw CDtArgumentException.NewInstance("i_item is null");
            }
            if (i_item.Location == null)
            {
                throw CDtArgumentException.NewInstance("i_item.Location is null");
            }
        }

        #region Path validation
        /// <summary>
        /// Validate RecycleBin
        /// </summary>
        /// <param name="i_cabinetLocation">Cabinet directory path</param>
        /// <param name="i_folderItem">The item which contains Location property</param>
        internal static void ValidateRecycleBinTargeted(string i_cabinetLocation, CDtItem i_folderItem)
        {
            // Builds "<cabinet>/$Recycler.DT" and adds "/" only when the cabinet path lacks one.
            // Both "C:/Cab" and "C:/Cab/" give "C:/Cab/$Recycler.DT".
            StringBuilder buff = new StringBuilder(i_cabinetLocation);
            if (!i_cabinetLocation.EndsWith("/", StringComparison.OrdinalIgnoreCase))
            {
                buff.Append("/");
            }
            buff.Append("$Recycler.DT");
            // The bare bin path is captured before the check below appends "/" to the same
            // builder. Taken later, the equality test would compare against ".../$Recycler.DT/".
            string recyclebin = buff.ToString();

            // Rejects the bin itself and anything below it. The trailing "/" keeps a sibling such
            // as "$Recycler.DTX" from matching.
            if (i_folderItem.Location.StartsWith(buff.Append("/").ToString(), StringComparison.OrdinalIgnoreCase)
                || i_folderItem.Location.Equals(recyclebin, StringComparison.OrdinalIgnoreCase))
            {
                throw CDtDMSArgumentException.NewInstance(
                    "Not supported directory(RecycleBin) has specified.",
                    i_folderItem.Location,
                    3u);
            }
        }

        /// <summary>
        /// Validate path scope of the cabinet
        /// </summary>
        /// <param name="i_cabinetPath">Cabinet directory path</param>
        /// <param name="i_item">The item which contains Location property</param>
        internal static void ValidateOutOfCabinet(string i_cabinetPath, CDtItem i_item)
        {
            if (!IsInsideCabinet(i_cabinetPath, i_item.Location))
            {
                throw CDtDMSArgumentException.NewInstance(
                    "Item.Location is out of cabinet scope. CabinetRootLocation="+i_cabinetPath,
                    i_item.Location,
                    4u);
            }
        }

        /// <summary>
        /// Determines whether the location lies at or below the cabinet path on a segment boundary
        /// and contains no parent directory segments.
        /// </summary>
        /// <param name="i_cabinetPath">Cabinet directory path</param>
        /// <param name="i_location">Item location</param>
        /// <returns>If the location is inside the cabinet, true.</returns>
        private static bool IsInsideCabinet(string i_cabinetPath, string i_location)
        {
            // Only one trailing "/" is removed. A trailing "\" stays and is handled by the
            // boundary test below.
            string cabinet = CDtConvertUtilities.TrimSlash(i_cabinetPath);
            if (!i_location.StartsWith(cabinet, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            // With cabinet "C:\Cab", "C:\Cab" and "C:\Cab\a" are accepted (rest "" and "\a").
            // "C:\Cabinet" is refused (rest "inet"): it shares the prefix but not a segment
            // boundary.
            string rest = i_location.Substring(cabinet.Length);
            // An empty cabinet, or one ending in "\", already ends on a boundary, so any rest
            // passes this test.
            bool boundary = rest.Length == 0
                || cabinet.Length == 0
                || cabinet.EndsWith("\\", StringComparison.Ordinal)
                || rest[0] == '/'
                || rest[0] == '\\';
            if (!boundary)
            {
                return false;
            }

            // A ".." segment anywhere in rest refuses the location, since it could climb above the
            // cabinet. Both separators are split because a location may mix them.
            return !rest.Split('/', '\\').Any(segment => segment == "..");
        }

        /// <summary>
        /// Validate IWZ/IWZC/IWZF
        /// </summary>
        /// <param name="i_item">The item which contains Location property</param>
        internal static void ValidateIwzTargeted(CDtItem i_item)
        {
            // FILE items return at once, so this extension test applies only to other item types.
            if (DtItemType.FILE.Equals(i_item.FileType))
            {
                return;
            }

            if (i_item.Location.EndsWith(".iwx", StringComparison.OrdinalIgnoreCase)
             || i_item.Location.EndsWith(".iwn", StringComparison.OrdinalIgnoreCase)
             || i_item.Location.EndsWith(".iwu", StringComparison.OrdinalIgnoreCase)
             || i_item.Location.EndsWith(".iwr", StringComparison.OrdinalIgnoreCase))
            {
                throw CDtDMSArgumentException.NewInstance(
                    "Not supported file(IWZ/IWZF/IWZC) has specified.",
                    i_item.Location,
                    2u);
            }
        }

        /// <summary>
        /// Determines whether directory attributes is invisible.
        /// </summary>
        /// <param name="i_dirInfo">The target CDtDirectoryInfo object.</param>
        /// <returns>If the directory info is enabled, true.</returns>
        internal static bool EnableDirectoryAttributes(CDtDirectoryInfo i_dirInfo)
        {
            // Each flag is tested on its own, and any one of Hidden, Encrypted or ReparsePoint
            // excludes the directory.
            foreach (int invalid in s_invalidDirectoryAttributes)
            {
                if ((invalid & (int)i_dirInfo.Attributes) != 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Determines whether directory is invisible.
        /// </summary>
        /// <param name="i_dirInfo">The target CDtDirectoryInfo object.</param>
        /// <returns>If the directory info is enabled, true.</returns>
        internal static bool EnableDirectory(CDtDirectoryInfo i_dirInfo)
        {
            try
            {
                // Ordinal, case-sensitive comparison, so "$recycler.dt" does not match here.
                if (i_dirInfo.Name.Equals("$Recycler.DT"))
                {
                    return false;
                }

                if (!EnableDirectoryAttributes(i_dirInfo))
                {
                    return false;
                }
            }
            catch (System.IO.PathTooLongException pte)
            {
                // A path too long to read is logged, and the directory counts as enabled rather
                // than skipped.
                CDtCnvLogging.Instance.LogIgnoreException(pte);
            }
            return true;
        }
        private static readonly int[] s_invalidDirectoryAttributes = { (int)FileAttributes.Hidden, (int)FileAttributes.Encrypted, (int)FileAttributes.ReparsePoint };

        /// <summary>
        /// Determines whether file attributes is invisible.
        /// </summary>
        /// <param name="i_fileInfo">The target CDtFileInfo object.</param>
        /// <returns>If the file info is enabled, true.</returns>
        internal static bool EnableFileAttributes(CDtFileInfo i_fileInfo)
        {
            foreach (int invalid in s_invalidFileAttributes)
            {
                if ((invalid & (int)i_fileInfo.Attributes) != 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Determines whether the target file is invisible.
        /// </summary>
        /// <param name="i_fileInfo">The target CDtFileInfo object.</param>
        /// <returns>If the file info is enabled, true.</returns>
        internal static bool EnableFile(CDtFileInfo i_fileInfo)
        {
            try
            {
                // Checks run as extension, then exact name, then attributes, and the first match
                // excludes the file.
                foreach (string invalid in s_invalidFileExtensions)
                {
                    if (i_fileInfo.Extension.Equals(invalid, StringComparison.OrdinalIgnoreCase))
                    {
                        return false;
                    }
                }

                foreach (string invalid in s_invalidFileName)
                {
                    if (i_fileInfo.Name.Equals(invalid, StringComparison.OrdinalIgnoreCase))
                    {
                        return false;
                    }
                }

                if (!EnableFileAttributes(i_fileInfo))
                {
                    return false;
                }
            }
            catch (System.IO.PathTooLongException pte)
            {
                // As with directories, a too-long path is logged and the file counts as enabled.
                CDtCnvLogging.Instance.LogIgnoreException(pte);
            }
            return true;
        }
        private static readonly string[] s_invalidFileExtensions = { ".iwx", ".iwn", ".iwu", ".tmp", ".~lock", ".iwaefo", ".iwr"};
        private static readonly string[] s_invalidFileName = { "Thumbs.db" };

        /// <summary>
        /// Files exclude only Hidden, while directories also exclude Encrypted and ReparsePoint.
        /// </summary>
        private static readonly int[] s_invalidFileAttributes = { (int)FileAttributes.Hidden };
        #endregion

        #region Exception for invisible item
        /// <summary>
        /// Check invisible attributes on directory
        /// </summary>
        /// <param name="i_dirInfo">CDtDirectoryInfo object for checking</param>
        internal static void CheckInvisibleAttributes(CDtDirectoryInfo i_dirInfo)
        {
            if (!EnableDirectoryAttributes(i_dirInfo))
            {
                CDtCnvLogging.Instance.LogComment(
                    CDtCnvLogging.COMMENT_LEVEL.CONFIG,
                    "A directory has invalid attributes. path={0}, attributes={1}",
                    i_dirInfo.FullName, i_dirInfo.Attributes);

                throw CDtNotVisibleItemFoundException.NewInstance("This diretory can't be handled.");
            }
        }

        /// <summary>
        /// Check invisible attributes on file
        /// </summary>
        /// <param name="i_fileInfo">CDtFileInfo object for checking</param>
        internal static void CheckInvisibleAttributes(CDtFileInfo i_fileInfo)
        {
            // ignore iwx/iwn/iwu/~lock/iwaefo/Thumbs.db
            if (i_fileInfo.Extension.Equals(".iwx", StringComparison.OrdinalIgnoreCase)
                || i_fileInfo.Extension.Equals(".iwn", StringComparison.OrdinalIgnoreCase)
                || i_fileInfo.Extension.Equals(".iwu", StringComparison.OrdinalIgnoreCase)
                || i_fileInfo.Extension.Equals(".~lock", StringComparison.OrdinalIgnoreCase)
                || i_fileInfo.Extension.Equals(".iwaefo", StringComparison.OrdinalIgnoreCase)
                || i_fileInfo.Name.Equals("Thumbs.db", StringComparison.OrdinalIgnoreCase)
            )
            {
                // These names return silently, before the attribute test, so even a hidden file of
                // this kind never throws. ".iwr" and ".tmp" are not in this list.
                return;
            }

            // ".tmp" files throw, unlike the silently skipped names above.
            if (i_fileInfo.Extension.Equals(".tmp", StringComparison.OrdinalIgnoreCase))
            {
                CDtCnvLogging.Instance.LogComment(
                    CDtCnvLogging.COMMENT_LEVEL.CONFIG,
                    "A File has invalid extension. path={0}",
                    i_fileInfo.FullName);

                throw CDtNotVisibleItemFoundException.NewInstance("This diretory can't be handled.");
            }

            if (!EnableFileAttributes(i_fileInfo))
            {
                CDtCnvLogging.Instance.LogComment(
                    CDtCnvLogging.COMMENT_LEVEL.CONFIG,
                    "A directory has invalid attributes. path={0}, attributes={1}",
                    i_fileInfo.FullName, i_fileInfo.Attributes);

                throw CDtNotVisibleItemFoundException.NewInstance("This diretory can't be handled.");
            }
        }
        #endregion
    }
}
