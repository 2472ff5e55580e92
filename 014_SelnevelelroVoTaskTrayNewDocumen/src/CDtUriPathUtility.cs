/*
 * Turns URIs into local path strings while keeping any '#' part, and joins folder and file names
 * with a single '/'.
 */
using System;

namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.Common
{
    public static class CDtUriPathUtility
    {
        public static string GetLocalPathString(Uri i_uri)
        {
            if (i_uri == null)
            {
                return string.Empty;
            }

            if (string.IsNullOrEmpty(i_uri.Fragment))
            {
                // Fragment部がなければ、LocalPathをそのまま使用する
                return i_uri.LocalPath;
            }
            else
            {
                // #があるときは、LocalPathに非表示文字列となっている#以降を連結する
                var originalString = i_uri.OriginalString;
                var sharpPosition = originalString.IndexOf("#", StringComparison.OrdinalIgnoreCase);
                return i_uri.LocalPath + (sharpPosition == -1 ? string.Empty : originalString.Substring(sharpPosition));
            }
        }

        public static string GetLocalPathString(this string i_uriPath)
        {
            // The Uri constructor throws on a null, relative or malformed string rather than
            // returning an empty string.
            return GetLocalPathString(new Uri(i_uriPath));
        }

        public static string Combine(string i_folderPath, string i_fileName)
        {
            // All trailing '/' on the folder and leading '/' on the file are trimmed, leaving
            // exactly one separator: "a//" and "/b" give "a/b". A null part becomes empty, so
            // (null, "b") gives "/b".
            return i_folderPath?.TrimEnd(new char[] { '/' }) + "/" + i_fileName?.TrimStart(new char[] { '/' });
        }
    }
}
