/*
 * A local generic item plus static helpers for comparing paths and recognising file URLs.
 * PathEquals normalises slashes in both paths and compares them ignoring case. When case matters,
 * it also requires the final name segment to match exactly, so only the file name's case is
 * checked strictly. The constructor passes the property lists to the base item and stores the
 * location and type, turning a null location into an empty string.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.Common.Data;
using System.IO;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.DMS.Local
{
    internal class CDtItemLocal : CDtItem
    {
        /// <summary>
        /// パスとパスを文字列比較する<br />
        /// </summary>
        /// <param name="srcPath">
        /// パス1<br />
        /// </param>
        /// <param name="targetPath">
        /// パス2<br />
        /// </param>
        /// <returns>
        /// パス1とパス2と文字列として等しい場合は<br />
        /// true<br />
        /// 等しくない場合は<br />
        /// false<br />
        /// </returns>
        public static bool PathEquals(string srcPath, string targetPath)
        {
            // The two-argument form compares ignoring case.
            return PathEquals(srcPath, targetPath, true);
        }

        /// <summary>
        /// パスとパスを文字列比較する<br />
        /// </summary>
        /// <param name="srcPath">
        /// パス1<br />
        /// </param>
        /// <param name="targetPath">
        /// パス2<br />
        /// </param>
        /// <returns>
        /// パス1とパス2と文字列として等しい場合は<br />
        /// true<br />
        /// 等しくない場合は<br />
        /// false<br />
        /// </returns>
        /// <exception cref="CDtDMSArgumentException">
        /// srcPathまたはtargetPathが不正<br />
        /// </exception>
        public static bool PathEquals(string srcPath, string targetPath, bool i_ignoreCase)
        {

            string src = CDtCommonFunctions.ReplaceSlashFromEn(srcPath);
            string target = CDtCommonFunctions.ReplaceSlashFromEn(targetPath);
            // The case-insensitive check runs first in both modes. Paths that differ in anything
            // other than letter case, after slash normalisation, return false here.
            if (!string.Equals(src, target, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            // When case is ignored, the first comparison is the whole answer.
            if (i_ignoreCase) {
                return true;
            }

            string srcFileName = string.Empty;
            string targetFileName = string.Empty;
            try
            {
                // Names are taken from the raw arguments, not the slash-normalised copies. Only
                // the last segment is compared with case. For example, "C:\A\b.txt" against
                // "c:\a\b.txt" passes the first test, then compares "b.txt" with "b.txt" and
                // returns true even though the folder letters differ.
                srcFileName = System.IO.Path.GetFileName(srcPath);
                targetFileName = System.IO.Path.GetFileName(targetPath);
            }
            catch (ArgumentException ae)
            {
                throw CDtDMSArgumentException.NewInstance(
                    "System.IO.Path.GetFileName() failed.",
                    ae);
            }

            // A source path ending in a separator yields an empty file name, which throws instead
            // of being compared.
            if ((string.IsNullOrEmpty(srcFileName)))
            {
                throw CDtDMSArgumentException.NewInstance(
                    "Argument is illegal. srcPath=" + srcPath + ",targetPath=" + targetPath);
            }

            // This is an ordinal, case-sensitive comparison, so "B.txt" and "b.txt" give false.
            return srcFileName.Equals(targetFileName);
        }

        public static bool IsDesktopUrl(string i_urlOrPath)
        {
            const StringComparison comparisonType = StringComparison.OrdinalIgnoreCase;
            return ((i_urlOrPath.StartsWith("file://", comparisonType)) || (i_urlOrPath.StartsWith("file:///", comparisonType)));
        }


        #region コンストラクタ

        /// <summary>初期化</summary>
        public CDtItemLocal(
            IList<CDtItemProperty> i_basics
            , IList<CDtItemProperty> i_extensions
            , string i_location
            , DtItemType type
            ) :
            base(i_basics, i_extensions)
        {
            this.Location = (i_location == null) ? "" : i_location;
            this.FileType = type;
            return;
        }
        #endregion

    }
}
