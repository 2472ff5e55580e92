using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Selnevel.elroVo.Common.Utility;

namespace Selnevel.elroVo.DMS.Therefore
{
    /// <summary>
    /// Helpers of the Therefore protocol handler.
    /// </summary>
    internal static class CDtThereforeUtilities
    {
        #region Location
        /// <summary>
        /// Trim slash("/") from itemLocation
        /// </summary>
        /// <param name="i_itemLocation">Item location</param>
        /// <returns>Trimed location</returns>
        public static string TrimSlash(string i_itemLocation)
        {
            string res = i_itemLocation;
            if (!string.IsNullOrEmpty(i_itemLocation) && i_itemLocation.EndsWith("/", StringComparison.Ordinal))
            {
                res = i_itemLocation.Substring(0, i_itemLocation.Length - 1);
            }
            return res;
        }

        /// <summary>
        /// Returns the location of the parent of an item location ("http://server/cabinet/doc"
        /// gives "http://server/cabinet"); empty when the location has no parent.
        /// </summary>
        /// <param name="i_location">Item location</param>
        /// <returns>Parent location</returns>
        public static string GetParentItemUrlFromLocation(string i_location)
        {
            string location = TrimSlash(i_location);
            if (string.IsNullOrEmpty(location))
            {
                return string.Empty;
            }
            int index = location.LastIndexOf('/');
            return (index > 0) ? location.Substring(0, index) : string.Empty;
        }
        #endregion

        #region Conversion
        /// <summary>
        /// Parses a decimal integer written with the invariant culture.
        /// </summary>
        /// <param name="i_value">string</param>
        /// <param name="o_value">parsed value</param>
        /// <returns>true when parsed</returns>
        public static bool TryParseStringToInt(string i_value, out int o_value)
        {
            return int.TryParse(i_value, NumberStyles.Integer, CultureInfo.InvariantCulture, out o_value);
        }
        #endregion

        #region File
        /// <summary>
        /// Creates a new folder with a unique name under i_parentFolderPath and returns its path.
        /// </summary>
        /// <param name="i_parentFolderPath">parent folder</param>
        /// <returns>created folder path</returns>
        public static string CreateUniqueFolderPath(string i_parentFolderPath)
        {
            string folderPath;
            do
            {
                folderPath = Path.Combine(i_parentFolderPath, Guid.NewGuid().ToString("N", CultureInfo.InvariantCulture));
            }
            while (Directory.Exists(folderPath) || File.Exists(folderPath));
            Directory.CreateDirectory(folderPath);
            return folderPath;
        }

        /// <summary>
        /// Reads an image file into a frozen thumbnail i_size pixels wide (the aspect ratio is
        /// kept). The file is read whole, so it can be deleted afterwards.
        /// </summary>
        /// <param name="i_filePath">image file</param>
        /// <param name="i_size">width in pixels (0 or less: the image's own size)</param>
        /// <returns>thumbnail</returns>
        public static ImageSource CreateNodeThumbnail(string i_filePath, int i_size)
        {
            byte[] bytes = File.ReadAllBytes(i_filePath);
            var image = new BitmapImage();
            image.BeginInit();
            if (i_size > 0)
            {
                image.DecodePixelWidth = i_size;
            }
            image.StreamSource = new MemoryStream(bytes);
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.EndInit();
            image.Freeze();
            return image;
        }
        #endregion

        #region Replace
        /// <summary>
        /// Replaces every occurrence of each check string (case-insensitive).
        /// </summary>
        /// <param name="i_targetValue">target</param>
        /// <param name="i_checkStrings">check strings</param>
        /// <param name="i_replaceString">replacement</param>
        /// <returns>replaced string</returns>
        public static string ReplacePartMatch(string i_targetValue, List<string> i_checkStrings, string i_replaceString)
        {
            return CDtReplaceStringUtility.replacePartMatch(i_targetValue, i_checkStrings, i_replaceString);
        }

        /// <summary>
        /// Replaces the first check string the value starts with (case-insensitive).
        /// </summary>
        /// <param name="i_targetValue">target</param>
        /// <param name="i_checkStrings">check strings</param>
        /// <param name="i_replaceString">replacement</param>
        /// <returns>replaced string</returns>
        public static string ReplaceFirstMatch(string i_targetValue, List<string> i_checkStrings, string i_replaceString)
        {
            return CDtReplaceStringUtility.replaceFirstMatch(i_targetValue, i_checkStrings, i_replaceString);
        }

        /// <summary>
        /// Replaces the first check string the value ends with (case-insensitive).
        /// </summary>
        /// <param name="i_targetValue">target</param>
        /// <param name="i_checkStrings">check strings</param>
        /// <param name="i_replaceString">replacement</param>
        /// <returns>replaced string</returns>
        public static string ReplaceLastMatch(string i_targetValue, List<string> i_checkStrings, string i_replaceString)
        {
            return CDtReplaceStringUtility.replaceLastMatch(i_targetValue, i_checkStrings, i_replaceString);
        }

        /// <summary>
        /// Replaces the whole value when it equals a check string (case-insensitive).
        /// </summary>
        /// <param name="i_targetValue">target</param>
        /// <param name="i_checkStrings">check strings</param>
        /// <param name="i_replaceString">replacement</param>
        /// <returns>replaced string</returns>
        public static string ReplacePerfectMatch(string i_targetValue, List<string> i_checkStrings, string i_replaceString)
        {
            return CDtReplaceStringUtility.replacePerfectMatch(i_targetValue, i_checkStrings, i_replaceString);
        }
        #endregion
    }
}
