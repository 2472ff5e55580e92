/*
 * Argument checks shared by the Fax code, each of which either returns or throws a module
 * exception. Item checks turn a location into a file-system path with CDtCommonItemOperation and
 * then test characters, cabinet scope, file extension or existence. Property-list checks reject
 * non-UTC DateTime values, uneditable entries and repeated Item keys. ValidateItemLocation runs
 * the null check before the private validators, which dereference Location without checking it.
 */
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;

namespace Selnevel.elroVo.DMS.Fax
{
    /// <summary>
    /// Parameter Validator Common Function.
    /// </summary>
    static class CDtArgumentValidator
    {

        //Validate ItemProperty
        public static void ValidateArgument(Selnevel.elroVo.Common.Data.CDtItem i_argument)
        {
            // A null Location counts the same as a null item, so callers can use Location freely
            // after this returns.
            if (i_argument == null || i_argument.Location == null)
            {
                throw Selnevel.elroVo.DMS.Exception.CDtArgumentException.NewInstance("Argument i_item is null.");
            }
        }


        /// <summary>
        /// Validate specified argument and create exception if specified argument is null.
        /// </summary>
        /// <param name="i_argument">ItemPropertyList</param>
        public static void ValidateArgument(IList<CDtItemProperty> i_argument)
        {
            if (i_argument == null)
            {
                throw Selnevel.elroVo.DMS.Exception.CDtArgumentException.NewInstance("Argument i_requestProperties is null.");
            }
        }
        /// <summary>
        /// Invalid argument check that it is an object underneath a folder if it is an object and a cabinet that it wants to search.
        /// </summary>
        /// <param name="i_cabinetEnv"></param>
        /// <param name="i_fileinfo"></param>
        public static void ValidateNotSupportedFileIwzc(CDtLibrarySettings i_cabinetEnv, CDtFileInfo i_fileinfo)
        {
            // Both arguments are checked here, not just in the string overload, because
            // CabinetPath is read from i_cabinetEnv before the call is delegated. The cabinet
            // location is converted to a path so it can be compared with the file's DirectoryName.
            if (i_cabinetEnv == null)
            {
                throw Selnevel.elroVo.DMS.Exception.CDtArgumentException.NewInstance("Argument(i_cabinetEnv) was null.");
            }

            if (i_fileinfo == null)
            {
                throw Selnevel.elroVo.DMS.Exception.CDtArgumentException.NewInstance("Argument(i_fileinfo) was null.");
            }

            //Validate
            ValidateNotSupportedFileIwzc(CDtCommonFunctions.ReplaceEnFromSlash(
                CDtCommonItemOperation.LocationToPathFullName(i_cabinetEnv.CabinetPath)), i_fileinfo);
        }

        /// <summary>
        /// Invalid argument check that it is an object underneath a folder if it is an object and a cabinet that it wants to search.
        /// </summary>
        /// <param name="i_cabinetAbsolutePath"></param>
        /// <param name="i_fileinfo"></param>
        public static void ValidateNotSupportedFileIwzc(string i_cabinetAbsolutePath, CDtFileInfo i_fileinfo)
        {
            if (string.IsNullOrEmpty(i_cabinetAbsolutePath))
            {
                throw Selnevel.elroVo.DMS.Exception.CDtArgumentException.NewInstance("Argument(i_cabinetAbsolutePath) was null.");
            }

            if (i_fileinfo == null)
            {
                throw Selnevel.elroVo.DMS.Exception.CDtArgumentException.NewInstance("Argument(i_fileinfo) was null.");
            }

            // Files directly in the cabinet root always pass. In any other directory, a file named
            // dtFax.iwu, compared without regard to case, is rejected as a nested cabinet. Other
            // names pass in every directory.
            string dirctoryName = i_fileinfo.DirectoryName;
            if (!i_cabinetAbsolutePath.Equals(dirctoryName, StringComparison.OrdinalIgnoreCase))
            {
                //Extracts the name of the file, extension and directory, and determine if it is a cabinet 
                if (i_fileinfo.Name.Equals("dtFax.iwu", StringComparison.OrdinalIgnoreCase))
                {
                    throw Selnevel.elroVo.DMS.Exception.CDtDMSException.NewInstance(
                        "Cabinet was found.The nest of Cabinet is not admitted.(" + i_fileinfo.FullName + ")");
                }
            }
        }

        /// <summary>
        /// Validate that the specified item exists as a file or a directory.
        /// </summary>
        /// <param name="i_item">Item to validate.</param>
        public static void ValidateExistsAnyone(Selnevel.elroVo.Common.Data.CDtItem i_item)
        {
            ValidateArgument(i_item);

            string path = CDtCommonItemOperation.LocationToPathFullName(i_item.Location);
            // Finding either a file or a directory at the path is enough. The exception text
            // includes the Location and FileType for diagnosis.
            if (!File.Exists(path) && !Directory.Exists(path))
            {
                throw Selnevel.elroVo.DMS.Exception.CDtItemNotFoundException.NewInstance(
                    "Couldn't find i_item. i_item.Location=" + i_item.Location + ", i_item.FileType=" + i_item.FileType.ToString());
            }
        }

        /// <summary>
        /// Validate the location of the specified item.
        /// </summary>
        /// <param name="i_cabinetEnv">Cabinet settings.</param>
        /// <param name="i_item">Item to validate.</param>
        public static void ValidateItemLocation(CDtLibrarySettings i_cabinetEnv, Selnevel.elroVo.Common.Data.CDtItem i_item)
        {
            // Order matters. ValidateArgument guarantees a non-null item and Location before the
            // helpers call IndexOfAny, StartsWith and EndsWith on it, and the first failing check
            // decides which exception the caller sees.
            ValidateArgument(i_item);
            validateIllegalCharHasSpecified(i_item.Location);
            validateOutOfCabinetHasSpecified(i_cabinetEnv, i_item);
            validateIwzFileHasSpesified(i_item);
        }

        private static void validateIllegalCharHasSpecified(string i_UrlOrFullpath)
        {
            // Desktop URLs are converted to an absolute file path before the character test. Any
            // other value is tested as given. The exception still reports the original string.
            string path = CDtItemFax.IsDesktopUrl(i_UrlOrFullpath)
                ? CDtItemTransfer.GetAbsoluteFilePath(i_UrlOrFullpath)
                : i_UrlOrFullpath;

            char[] invalidChars = Path.GetInvalidPathChars();
            if (path.IndexOfAny(invalidChars) >= 0)
            {
                throw Selnevel.elroVo.DMS.Exception.CDtDMSArgumentException.NewInstance(
                    "Invalid path has specified.", i_UrlOrFullpath, 1u);
            }
        }

        private static void validateIwzFileHasSpesified(Selnevel.elroVo.Common.Data.CDtItem i_fileItem)
        {
            // Folders skip the extension test, so a folder whose name ends in .iwf or .iwu is
            // accepted.
            if (i_fileItem.FileType == DtItemType.FOLDER)
            {
                return;
            }

            // The extension match ignores case, so "A.IWU" is rejected just like "a.iwu".
            if (i_fileItem.Location.EndsWith(".iwf", StringComparison.OrdinalIgnoreCase) ||
                i_fileItem.Location.EndsWith(".iwu", StringComparison.OrdinalIgnoreCase))
            {
                throw Selnevel.elroVo.DMS.Exception.CDtDMSArgumentException.NewInstance(
                    "Not supported file(IWZ/IWZF/IWZC) has specified.", i_fileItem.Location, 2u);
            }
        }

        private static void validateOutOfCabinetHasSpecified(CDtLibrarySettings i_cabinetEnv, Selnevel.elroVo.Common.Data.CDtItem i_item)
        {
            // This is a plain case-insensitive string prefix test on the location, not a path
            // comparison. Any location whose text begins with CabinetPath is accepted.
            if (!i_item.Location.StartsWith(i_cabinetEnv.CabinetPath, StringComparison.OrdinalIgnoreCase))
            {
                throw Selnevel.elroVo.DMS.Exception.CDtDMSArgumentException.NewInstance(
                    "Item.Location is out of cabinet scope. CabinetRootLocation=" + i_cabinetEnv.CabinetPath, i_item.Location, 4u);
            }
        }

        /// <summary>
        /// Validate that every DateTime property value is specified in UTC.
        /// </summary>
        /// <param name="i_itemProperties">ItemPropertyList</param>
        public static void ValidateDateTimeArgument(IList<CDtItemProperty> i_itemProperties)
        {
            ValidateArgument(i_itemProperties);

            // Only properties whose declared Format is DateTime and whose Value really is a
            // DateTime are checked. Null or differently typed values pass. The query is lazy, so
            // it runs once for Any and again in the loop.
            var illegalProperties = i_itemProperties.Where(x =>
                x.Format == typeof(DateTime) &&
                x.Value is DateTime &&
                ((DateTime)x.Value).Kind != DateTimeKind.Utc);

            if (illegalProperties.Any())
            {
                // With two bad properties A (Local) and B (Unspecified), the message becomes
                // "DateTime.Kind was illegal.
                // ItemProperty=A:DateTime.Kind=Local,B:DateTime.Kind=Unspecified" once the
                // trailing comma is trimmed.
                string message = "DateTime.Kind was illegal. ItemProperty=";
                foreach (var property in illegalProperties)
                {
                    message += property.Item;
                    message += ":DateTime.Kind=";
                    message += ((DateTime)property.Value).Kind.ToString();
                    message += ",";
                }
                message = message.TrimEnd(',');
                throw Selnevel.elroVo.DMS.Exception.CDtArgumentException.NewInstance(message);
            }
        }

        /// <summary>
        /// Validate that the properties to update are editable and not duplicated.
        /// </summary>
        /// <param name="i_argument">ItemPropertyList</param>
        public static void ValidateUpdatePropertiesArgument(IList<CDtItemProperty> i_argument)
        {
            // Every uneditable property is named in a single exception, not just the first one
            // found.
            var uneditableProperties = i_argument.Where(x => !x.IsSystemEditable);

            if (uneditableProperties.Any())
            {
                var message = new StringBuilder("Uneditable itemproperty is specified. ItemProperty=");
                foreach (var property in uneditableProperties)
                {
                    message.Append(property.Item);
                    message.Append(",");
                }
                throw Selnevel.elroVo.DMS.Exception.CDtArgumentException.NewInstance(message.ToString().TrimEnd(','));
            }

            foreach (var property in i_argument)
            {
                try
                {
                    // The result is discarded. The call exists only because SingleOrDefault throws
                    // InvalidOperationException when more than one element matches. For example,
                    // two entries with the same Item make the first loop pass throw, and that key
                    // is named in the message.
                    i_argument.SingleOrDefault(x => x.Item == property.Item);
                }
                catch (InvalidOperationException)
                {
                    throw Selnevel.elroVo.DMS.Exception.CDtDMSArgumentException.NewInstance(
                        "Item has already been added. Key in dictionary: '" + property.Item + "'  Key being added: '" + property.Item + "'");
                }
            }
        }
    }
}
