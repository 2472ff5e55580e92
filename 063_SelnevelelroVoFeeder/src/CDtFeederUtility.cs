/*
 * Static helpers for the feeder: product version and name strings, OS and locale text,
 * version-range tests, integer error codes and small path checks. The version helpers share one
 * rule: paddingZeroStr pads a version to at least three parts before System.Version parses it, and
 * the word "all" matches any version. Error codes are formed by joining the class, method and
 * detail ids as text and parsing the result as an integer.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

using Selnevel.iW.Common.Library.Control;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Feeder
{
    public static class CDtFeederUtility
    {
        public const string PADDING_ZERO_1 = ".0";

        public const string PADDING_ZERO_2 = ".0.0";

        //Neutral略字
        public static readonly string NEUTRAL_XML_DATA_FOLDER_PATH = CIwAppEnvironment.GetCommonAppDataPath("Feeder", LocaleType.Neutral) + Path.DirectorySeparatorChar;

        /// <summary>
        /// Cache for GetVersion, filled on the first call and reused afterwards.
        /// </summary>
        private static string s_version = null;

        public static string GetVersion()
        {
            if (s_version == null)
            {
                CIwProductInfo productInfo = CIwAppEnvironment.GetProductInfo();
                System.Int32 majorVersion = productInfo.MajorVersion;
                System.Int32 minorVersion = productInfo.MinorVersion;
                System.Int32 revision = productInfo.Revision;
                // Built as major.minor.revision; for example, 2, 1 and 5 give "2.1.5".
                s_version = Convert.ToString(majorVersion, CultureInfo.CurrentCulture)
                                        + "."
                                        + Convert.ToString(minorVersion, CultureInfo.CurrentCulture)
                                        + "."
                                        + Convert.ToString(revision, CultureInfo.CurrentCulture);
            }
            return s_version;
        }

        public static string GetProductNameWithVersion()
        {
            CIwProductInfo productInfo = CIwAppEnvironment.GetProductInfo();
            string productName = productInfo.ProductName;
            System.Int32 majorVersion = productInfo.MajorVersion;
            System.Int32 minorVersion = productInfo.MinorVersion;
            System.Int32 revision = productInfo.Revision;
            StringBuilder sb = new StringBuilder();
            // The version follows the product name directly with no separator, and unlike
            // GetVersion nothing is cached.
            sb.Append(productName);
            sb.Append(Convert.ToString(majorVersion, CultureInfo.CurrentCulture));
            sb.Append(".");
            sb.Append(Convert.ToString(minorVersion, CultureInfo.CurrentCulture));
            sb.Append(".");
            sb.Append(Convert.ToString(revision, CultureInfo.CurrentCulture));
            return sb.ToString();
        }

        public static string GetOSInfo()
        {
            OperatingSystem osInfo = System.Environment.OSVersion;
            return Convert.ToString(osInfo, CultureInfo.CurrentCulture);
        }

        public static string GetLocaleString()
        {
            CIwProductInfo productInfo = CIwAppEnvironment.GetProductInfo();
            return productInfo.LocaleString;
        }

        public static bool IsEmptyOrWhiteSpace(string i_targetStr)
        {
            // True for null, for empty text or for text made only of whitespace.
            if (String.IsNullOrEmpty(i_targetStr) || String.IsNullOrWhiteSpace(i_targetStr))
            {
                return true;
            }
            return false;
        }

        public static bool IsRangeTargetVersion(string i_targetVersion, string i_currentVersion, string i_range)
        {
            try
            {
                // "all", in any case, matches every current version before any parsing takes
                // place.
                if (i_targetVersion != null && String.Compare("all", i_targetVersion, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return true;
                }
                // Both versions are padded to three parts. A null or empty version makes
                // paddingZeroStr throw ArgumentException, malformed text makes Version throw, and
                // the catch rethrows both.
                Version targetVersion    = new Version(paddingZeroStr(i_targetVersion));
                Version currentVersion   = new Version(paddingZeroStr(i_currentVersion));

                // Without a range the versions must be equal; "1.2" and "1.2.0" both pad to 1.2.0
                // and match.
                if (i_range == null)
                {
                    if (targetVersion.Equals(currentVersion))
                    {
                        return true;
                    }
                    return false;
                }
                // "or above" is true when the current version is at or above the target; target
                // 1.2 with current 1.3 compares 1.2.0 with 1.3.0 and gives true.
                if (String.Compare("or above", i_range, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    if (targetVersion.CompareTo(currentVersion) > 0)
                    {
                        return false;
                    }
                    return true;
                }
                else if (String.Compare("or below", i_range, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // "or below" is true when the current version is at or below the target;
                    // target 1.2 with current 1.3 gives false.
                    if (targetVersion.CompareTo(currentVersion) < 0)
                    {
                        return false;
                    }
                    return true;
                }
            }
            catch (Exception)
            {
                // System.Version　引数Format不正の場合、例外がスローされる。
                throw;
            }
            // Any other range text leads here and gives false.
            return false;
        }

        /// <summary>
        /// VERSIONが0.0.0形式のStrに変更するメソッド。
        /// </summary>
        /// <param name="i_version">バージョン番号</param>
        /// <returns>正式なバージョンのみ</returns>
        public static string paddingZeroStr(string i_version)
        {
            // Null or empty input throws instead of being padded.
            if (String.IsNullOrEmpty(i_version))
            {
                throw new System.ArgumentException("Invalid item version.");
            }

            //OPE演習検証中にバージョン値は0.0.0形式ではない、0.0の場合まだ対応できそうですが、１と数値のみになった場合エラーが発生しました。
            int existPointCount = 0;
            if (i_version.Contains("."))
            {
                existPointCount = i_version.Length - i_version.Replace(".", "").Length;
                if (existPointCount >= 2)
                {
                    return i_version;
                }
            }

            StringBuilder result = new StringBuilder();
            result.Append(i_version);

            // With no dot, .0.0 is appended, so 1 becomes 1.0.0; with one dot, .0 is appended, so
            // 1.2 becomes 1.2.0.
            if (existPointCount == 0)
            {
                result.Append(CDtFeederUtility.PADDING_ZERO_2);
            }
            else
            {
                result.Append(CDtFeederUtility.PADDING_ZERO_1);
            }

            return result.ToString();
        }

        /// <summary>
        /// エラーコードを生成
        /// </summary>
        /// <param name="i_classID">クラスＩＤ</param>
        /// <param name="i_methodID">メソッドＩＤ</param>
        /// <param name="i_errorCode">エラーコード</param>
        /// <returns>エラーコード</returns>
        public static int CreateFullErrorCode(string i_classID, string i_methodID, string i_errorCode)
        {
            StringBuilder error = new StringBuilder();
            error.Append(i_classID);
            error.Append(i_methodID);
            error.Append(i_errorCode);
            // The ids are joined as text and parsed, so class 22, method 01 and detail 001 give
            // 2201001. Non-digit text throws FormatException, and more than ten digits can throw
            // OverflowException.
            return Convert.ToInt32(error.ToString(), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// バージョン番号が正式です的かどうかを確認
        /// </summary>
        /// <param name="i_target">バージョン番号</param>
        /// <returns>true: 正式バージョン判定、false: 正式でバージョンではありません</returns>
        public static bool IsCorrectVersionStr(string i_target)
        {
            try
            {
                // "all" counts as valid. Otherwise the text must pad and parse as a
                // System.Version, and any exception, including the one for null, makes the method
                // return false.
                if (i_target != null && String.Compare("all", i_target, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return true;
                }
                string constVersion = paddingZeroStr(i_target);
                Version version = new Version(constVersion);
                if (version != null)
                {
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                // System.Version　引数Format不正の場合、
                // falseを返す。
                return false;
            }
        }

        /// <summary>
        /// ディレクトリ作成
        /// </summary>
        /// <param name="i_path">作成するディレクトリのフルパス</param>
        public static void CreateDirectory(string i_path)
        {
            try
            {
                // Only the parent directory of i_path is created, not i_path itself, so passing a
                // file path prepares the folder that contains it.
                DirectoryInfo directoryInfo = Directory.GetParent(i_path);
                if (!Directory.Exists(directoryInfo.FullName))
                {
                    Directory.CreateDirectory(directoryInfo.FullName);
                }
                return;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public static bool IsCommonDataPath(string i_path)
        {
            if (String.IsNullOrEmpty(i_path))
            {
                return false;
            }
            // A plain substring test against the neutral folder path, which ends with a separator,
            // so that folder given without its trailing separator does not match.
            return i_path.Contains(NEUTRAL_XML_DATA_FOLDER_PATH);
        }


    }
}
