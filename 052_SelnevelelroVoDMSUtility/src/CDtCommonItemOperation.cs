using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Selnevel.iW.Common.Library.IO;

namespace Selnevel.elroVo.DMS.Utility
{
    /// <summary>
    /// Item operations shared by the library connectors: conversion between an item location
    /// and its file system path, file deletion and the network error check.
    /// </summary>
    public static class CDtCommonItemOperation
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
    }
}
