/*
 * Defines file extension strings and file-dialog filter fragments, builds an image filter from the
 * codec extension list, and compares a path's extension without regard to case. The filter
 * fragments begin with "|", so appending one to a description text gives a "Description|*.ext"
 * pair for a file dialog.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using Selnevel.iW.Common.Library.Image;

namespace Selnevel.elroVo.Editor.Integrate.Common
{
    public static class CDtExtensions
    {   
        /// <summary>バインダー拡張子</summary>
        public const string BINDER_EXTENSION = ".iwb";
        /// <summary>IWD拡張子</summary>
        public const string IWD_EXTENSION = ".iwd";
        /// <summary>PDF拡張子</summary>
        public const string PDF_EXTENSION = ".pdf";
        /// <summary>インポート情報拡張子</summary>
        public const string IMPORT_INFO_EXTENSION = ".xml";
        public const string DEVMODE_EXTENSION = ".dev";
        public const string ALL_EXTENSION = ".*";
        public const string BITMAP_EXTENSION = ".bmp";
        public const string JPEG_EXTENSION = ".jpeg;*.jpg|";
        public const string TIFF_EXTENSION = ".tiff;*.tif";
        public const string PNG_EXTENSION = ".png";
        public const string GIF_EXTENSION = ".gif";
        public const string DOCX_EXTENSION = ".docx";
        public const string XLSX_EXTENSION = ".xlsx";
        public const string BITMAP_FILTER = "|*.bmp";
        public const string JPEG_FILTER = "|*.jpeg;*.jpg";
        public const string TIFF_FILTER = "|*.tiff;*.tif";
        public const string PNG_FILTER = "|*.png";
        public const string GIF_FILTER = "|*.gif";
        public const string DT_OPENFILE_FILTER = "|*.iwb;*.pdf;*.iwd";
        public const string BINDER_FILTER = "|*.iwb";
        public const string IWD_FILTER = "|*.iwd";
        public const string PDF_FILTER = "|*.pdf";
        public const string ALL_FILTER = "|*.*";
        public const string DOCX_FILTER = "|*.docx";
        public const string XLSX_FILTER = "|*.xlsx";


        // 別のレイヤーに定義されていたため、移動。
        /// <summary>全イメージファイルのフィルタ</summary>
        public static string AllImageFileter
        {
            get
            {
                // Each codec extension gets a "*" prefix, and the results are joined with ";".
                // Example: if GetExtentions returns ".bmp" and ".png", the result is
                // "|*.bmp;*.png". An empty list gives just "|".
                StringBuilder extentions = new StringBuilder();
                Collection<string> extentionList = CDtCodecInfo.GetExtentions();
                foreach (string extention in extentionList)
                {
                    if (extentions.Length > 0)
                    {
                        extentions.Append( ";" );
                    }

                    extentions.AppendFormat(CultureInfo.InvariantCulture, "*{0}", extention);
                }
                string exts = string.Format(CultureInfo.InvariantCulture, "|{0}", extentions.ToString());

                return exts;
            }
        }

        public static bool IsMatchExtension( this string i_filePath, string i_extension)
        {
            bool ret = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtExtensions." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_filePath, i_extension);

                // Path.GetExtension returns the last dot segment, dot included, so "a.PDF" gives
                // ".PDF", which matches ".pdf", and "x.tar.gz" gives ".gz". A null path gives
                // null, which matches no extension string.
                ret = string.Equals(Path.GetExtension(i_filePath), i_extension, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // A failure, such as invalid path characters rejected by GetExtension, is logged
                // and rethrown to the caller.
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtExtensions." + MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;

        }

    }
}
