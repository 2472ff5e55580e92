/*
 * Turns a file path on a mapped network drive into its remote form by asking the Windows
 * networking API which remote resource the path's drive is connected to, then putting that name in
 * place of the drive. The input first goes through Uri and GetLocalUriString, which keeps any text
 * after '#'. DirectoryInfo then supplies the root, from which the drive name is cut, and
 * WNetGetConnection in mpr.dll resolves it. A failed lookup yields an empty string rather than an
 * exception.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.DataBase
{
    class CDtNetworkPath
    {
        /// <summary>
        /// API用定数および構造体定義クラスです
        /// </summary>
        /// <remarks>
        /// WinAPIのWNetAddConnection2関数で使用する構造体です
        /// </remarks>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        struct NETRESOURCE
        {
            /// <summary>
            /// Sequential layout with Unicode strings means the order of these fields must match
            /// the native structure; reordering them changes what the native side reads.
            /// </summary>
            public ResourceScope dwScope;
            public ResourceType dwType;
            public ResourceDisplayType dwDisplayType;
            public ResourceUsage dwUSage;
            public string lpLocalName;
            public string lpRemoteName;
            public string lpComment;
            public string lpProvider;

            /// <summary>
            /// コンストラクタです
            /// </summary>
            /// <param name="connectPath">接続先のネットワークパス</param>
            /// <param name="localName">接続時に割当てるドライブ名</param>
            /// <remarks>
            /// 接続時のネットワークパスとドライブ名を指定した
            /// NETRESOURCE 構造体を生成します
            /// </remarks>
            public NETRESOURCE(string connectPath, string localName)
            {
                dwScope = CDtNetworkPath.ResourceScope.Connected;
                dwType = CDtNetworkPath.ResourceType.Any;
                dwDisplayType = CDtNetworkPath.ResourceDisplayType.Generic;
                dwUSage = CDtNetworkPath.ResourceUsage.Connectable;
                lpLocalName = localName;
                lpRemoteName = connectPath;
                lpComment = null;
                lpProvider = null;
            }
        }

        private static class NativeMethods
        {
            /// <summary>
            /// SetLastError makes the Win32 error available afterwards, but GetNetworkPath uses
            /// only the error code that the function returns.
            /// </summary>
            [DllImport("mpr.dll", CharSet = CharSet.Unicode, SetLastError = true)]
            internal static extern int WNetGetConnection([MarshalAs(UnmanagedType.LPWStr)]string localName,
                                                          StringBuilder remoteName,
                                                          ref int length);
        }

        /// <summary>
        /// ドライブ接続時の分類情報を表します
        /// </summary>
        enum ResourceScope : int
        {
            Connected = 1
        }

        /// <summary>
        /// リソース種類を表します
        /// </summary>
        enum ResourceType : int
        {
            Any = 0,
            Disk = 1,
            Print = 2,
            Reserved = 3
        }

        /// <summary>
        /// リソースの表示タイプを表します
        /// </summary>
        enum ResourceDisplayType : int
        {
            Generic = 0x0,
        }

        /// <summary>
        /// ネットワークリソースの使用方法を表します
        /// </summary>
        enum ResourceUsage : int
        {
            Connectable = 0x1,
        }

        public static string GetNetworkPath(string i_FilePath)
        {
            CDtDefines.LogCommentPersonalInfo("i_FilePath:{0}", i_FilePath);

            string remotePath = i_FilePath;
            // Only the root of this converted path is used; the replacement at the end works on
            // the original i_FilePath string.
            DirectoryInfo di = new DirectoryInfo(GetLocalUriString(new Uri(i_FilePath)));

            //ネットワークドライブ名を取得する（Ａ：など）
            int delimiterindex = di.Root.FullName.IndexOf('\\');
            string ntdrivename = "";
            // For a root such as "C:\", the backslash is at index 2 and the drive name becomes
            // "C:"; a root with no backslash is used whole.
            if (delimiterindex >= 0)
            {
                ntdrivename = di.Root.FullName.Substring(0, delimiterindex);
            }
            else
            {
                ntdrivename = di.Root.FullName;
            }

            //ネットワークパスを取得する
            int bufferSize = 512;
            int Result = 0;
            StringBuilder ntdriveLongname = new StringBuilder(bufferSize);
            Result = NativeMethods.WNetGetConnection(ntdrivename, ntdriveLongname, ref bufferSize);
            // Any nonzero code is logged as a warning and turns into an empty result, so callers
            // must treat "" as failure.
            if (Result != 0)
            {
                CDtDefines.Logger.LogWarning("WNetGetConnection error:{0}", Result);
                return "";
            }

            if (!string.IsNullOrEmpty(ntdrivename))
            {
                // Example: "Z:\data\a.csv", with Z: connected to "\\srv\share", becomes
                // "\\srv\share\data\a.csv"; Replace changes every occurrence of the drive name in
                // the string.
                remotePath = remotePath.Replace(ntdrivename, ntdriveLongname.ToString());
            }
            return remotePath;
        }

        /// <summary>
        /// Uri.LocalPath cuts off the part of a path that follows "#" (it is treated as a fragment).
        /// So use this method in place of Uri.LocalPath
        /// </summary>
        private static string GetLocalUriString(Uri i_uri)
        {
            // Without a fragment, LocalPath holds the whole path and is returned directly.
            if (string.IsNullOrEmpty(i_uri.Fragment))
            {
                return i_uri.LocalPath;
            }

            var originalText = i_uri.OriginalString;
            var fragmentIndex = originalText.IndexOf("#", StringComparison.OrdinalIgnoreCase);
            // Otherwise the text from the first '#' in the original string is appended to
            // LocalPath, so "C:\a#1\b.txt" keeps its "#1\b.txt" part.
            return i_uri.LocalPath + (fragmentIndex == -1 ? string.Empty : originalText.Substring(fragmentIndex));
        }
    }
}
