using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using Selnevel.elroVo.Common.Data;
using Selnevel.iW.Common.Library.IO;

namespace Selnevel.elroVo.DMS.Utility
{
    /// <summary>
    /// Item operations shared by the library connectors: conversion between an item location
    /// and its file system path, file deletion and the network error check.
    /// </summary>
    public static partial class CDtCommonItemOperation
    {
        #region 定数
        /// <summary>
        /// Location patterns and the path each one leaves (capture group 1), tried in this order.
        /// </summary>
        private static readonly string[] s_locationPatterns = new string[]
        {
            "^file:///(.*)",
            @"^file:\\\\\\(.*)",
            "^file:(//.*)",
            @"^file:(\\\\.*)",
        };

        /// <summary>
        /// Win32 errors of a network path that pass when the operation is tried again:
        /// ERROR_BAD_NETPATH, ERROR_NETWORK_BUSY, ERROR_UNEXP_NET_ERR, ERROR_NETNAME_DELETED,
        /// ERROR_SEM_TIMEOUT, ERROR_NETWORK_UNREACHABLE, ERROR_CONNECTION_ABORTED.
        /// </summary>
        private static readonly int[] s_retryNetworkErrors = new int[] { 53, 54, 59, 64, 121, 1231, 1236 };

        /// <summary>
        /// Most annotation texts an item keeps (the connectors' MAX_ITEM_PROPERTY_ANNOTATION).
        /// </summary>
        private const int MAX_ANNOTATION_COUNT = 100;
        #endregion

        #region パス変換
        /// <summary>
        /// Takes the file system path out of an item location: "file:///C:/lib/a.pdf" gives
        /// "C:/lib/a.pdf", "file://server/share/a.pdf" gives "//server/share/a.pdf". A value that
        /// matches no location form is returned as it is.
        /// </summary>
        /// <param name="i_location">item location</param>
        /// <returns>file system path</returns>
        public static string LocationToPathFullName(string i_location)
        {
            foreach (string pattern in s_locationPatterns)
            {
                Match match = Regex.Match(i_location, pattern);
                if (match.Success)
                {
                    string path = match.Groups[1].Value;
                    // "file:///" followed by a path without a drive is a rooted path.
                    if (pattern == s_locationPatterns[0] && !(path.Length >= 2 && path[1] == ':'))
                    {
                        path = "/" + path;
                    }
                    return path;
                }
            }
            return i_location;
        }

        /// <summary>
        /// Makes the item location of a file system path ("C:\lib\a.pdf" gives
        /// "file:///C:/lib/a.pdf").
        /// </summary>
        /// <param name="i_pathFullName">file system path</param>
        /// <returns>item location</returns>
        public static string PathFullNameToLocation(string i_pathFullName)
        {
            return CDtCommonFunctions.ConvertFromLocalPathToCabinetId(i_pathFullName);
        }
        #endregion

        #region ファイル操作
        /// <summary>
        /// Deletes a file, read-only or not; a file that does not exist is no error.
        /// </summary>
        /// <param name="i_filePath">file path</param>
        public static void DotnetFileDeleteWrapper(string i_filePath)
        {
            CIwFile.Delete(i_filePath, true);
        }

        /// <summary>
        /// Whether an exception is a network error that may pass when the operation is tried
        /// again.
        /// </summary>
        /// <param name="i_ex">exception</param>
        /// <returns>true for a passing network error</returns>
        public static bool IsRetryNetworkError(System.Exception i_ex)
        {
            if (!(i_ex is IOException))
            {
                return false;
            }
            int errorCode = Marshal.GetHRForException(i_ex) & 0xFFFF;
            return s_retryNetworkErrors.Contains(errorCode);
        }
        #endregion

        #region プロパティ作成
        /// <summary>
        /// Makes the annotation properties of an uploaded document from the cabinet's extension
        /// definitions: Selnevel.elroVo.Annotation holds the first 100 texts, each followed by a
        /// line break, and Selnevel.elroVo.HasAnnotation the flag. A property the cabinet does not
        /// define is left out.
        /// </summary>
        /// <param name="i_definition">cabinet item property definition</param>
        /// <param name="i_annotationTexts">annotation texts of the document (null gives an empty text)</param>
        /// <param name="i_hasAnnotation">whether the document has annotations</param>
        /// <returns>annotation properties</returns>
        public static IEnumerable<CDtItemProperty> CreateAnnotationProperty(CDtCabinetItemPropertyDefinition i_definition, StringCollection i_annotationTexts, bool i_hasAnnotation)
        {
            List<CDtItemProperty> properties = new List<CDtItemProperty>();

            CDtItemProperty annotation = i_definition.GetExtensionItemProperty(CDtItemDefine.EXTENSION_ITEM_PROPERTY_ANNOTATIONTEXT);
            if (annotation != null)
            {
                StringBuilder text = new StringBuilder();
                if (i_annotationTexts != null)
                {
                    int count = Math.Min(MAX_ANNOTATION_COUNT, i_annotationTexts.Count);
                    for (int i = 0; i < count; i++)
                    {
                        text.AppendLine(i_annotationTexts[i]);
                    }
                }
                annotation = annotation.CloneExceptValue();
                annotation.Value = text.ToString();
                properties.Add(annotation);
            }

            CDtItemProperty hasAnnotation = i_definition.GetExtensionItemProperty(CDtItemDefine.EXTENSION_ITEM_PROPERTY_HASANNOTATION);
            if (hasAnnotation != null)
            {
                hasAnnotation = hasAnnotation.CloneExceptValue();
                hasAnnotation.Value = i_hasAnnotation;
                properties.Add(hasAnnotation);
            }

            return properties;
        }
        #endregion
    }
}
