/*
 * Resolves local drive paths to their network connections and maps shares to drives through the
 * mpr.dll WNet functions. ToRemoteCabinet turns a URI into a CDtRemoteCabinet holding the drive
 * name and the remote name reported by WNetGetConnection. It falls back to the local path when no
 * remote name is found, and it normalizes trailing separators. AddConnection builds a NETRESOURCE
 * from that result, uses IsAlreadyConnected to decide whether the drive letter can be bound, and
 * calls WNetAddConnection3. IsNetworkDrive and ToUnmountedNetworkPath repeat the same drive-letter
 * lookup, to classify a path or to rewrite it onto its remote share. Each native call is preceded
 * by a code-access security demand, which throws if callers lack the requested permissions.
 */
using System;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows;
using System.IO;
using System.Runtime.ConstrainedExecution;
using System.Text.RegularExpressions;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Utility;
using System.Text;
using System.ComponentModel;
using System.Security;
using System.Security.Permissions;
using System.Globalization;


namespace Selnevel.elroVo.DMS.Utility
{
    /// <summary>
    /// 　ネットワークドライブに関する操作クラスです。
    /// </summary>
    public sealed class CDtWNetFunctions
    {
        #region 定数宣言
        /// <summary>正常復帰値</summary>
        internal const int NO_ERROR = 0;
        #endregion

        #region クラスメンバ

        /// <summary>elroVo.Loggerマネージャ</summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("Selnevel.elroVo.DMS");

        #endregion

        #region 構造体

        /// <summary>
        /// リソース情報取得用構造体
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct NETRESOURCE
        {
            /// <summary>リソース範囲指定</summary>
            public ResourceScope dwScope;
            /// <summary>リソース種別指定</summary>
            public ResourceType dwType;
            /// <summary>リソース表示種別</summary>
            public ResourceDisplayType dwDisplayType;
            /// <summary>リソース使用方法指定</summary>
            public ResourceUsage dwUSage;
            /// <summary>ローカルデバイス名</summary>
            public string lpLocalName;
            /// <summary>リモートデバイス名</summary>
            public string lpRemoteName;
            /// <summary>リソース記述文指定</summary>
            public string lpComment;
            /// <summary>ネットワークプロバイダ名</summary>
            public string lpProvider;

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="connectPath">ネットワーク名</param>
            /// <param name="localName">ローカルデバイス名</param>
            public NETRESOURCE(string connectPath, string localName)
            {
                // Only the local and remote names, and the type that follows the local name, vary;
                // scope, display type and usage are fixed. A null localName makes WNetAddConnection3
                // connect the share without assigning a drive letter.
                dwScope = ResourceScope.Connected;
                // A null local name maps to type Any; a drive name such as "Z:" maps to Disk.
                dwType = (localName == null) ? ResourceType.Any : ResourceType.Disk;
                dwDisplayType = ResourceDisplayType.Generic;
                dwUSage = ResourceUsage.Connectable;
                lpLocalName = localName;
                lpRemoteName = connectPath;
                // Comment and provider stay null, so the system chooses the network provider from
                // the remote name.
                lpComment = null;
                lpProvider = null;
            }
        }
        #endregion

        #region ネイティブメソッド
        /// <summary>
        /// mpr.dll の呼び出し定義
        /// </summary>
        private static class NativeMethods
        {
            /// <summary>
            /// No SetLastError here, because the function returns its Win32 error code directly and
            /// AddConnection passes that code to its own caller.
            /// </summary>
            [DllImport("mpr.dll", EntryPoint = "WNetAddConnection3", CharSet = CharSet.Unicode)]
            public static extern int WNetAddConnection3(IntPtr hWnd, ref NETRESOURCE lpNetResource, string lpPassword, string lpUserName, int dwFlags);

            /// <summary>
            /// Writes the remote name for a local device such as "Z:" into remoteName. length is
            /// the buffer size in characters and is passed by reference.
            /// SuppressUnmanagedCodeSecurity skips the runtime's unmanaged-code permission stack
            /// walk on each call.
            /// </summary>
            [DllImport("mpr.dll", EntryPoint = "WNetGetConnection", CharSet = CharSet.Unicode, SetLastError = true)]
            [SuppressUnmanagedCodeSecurity]
            internal static extern int WNetGetConnection([MarshalAs(UnmanagedType.LPWStr)] string localName, StringBuilder remoteName, ref int length);

            /// <summary>
            /// Used only as a probe: IsAlreadyConnected treats a NO_ERROR result as connected and
            /// ignores the user name written to the buffer.
            /// </summary>
            [DllImport("mpr.dll", EntryPoint = "WNetGetUser", CharSet = CharSet.Unicode, SetLastError = true)]
            [SuppressUnmanagedCodeSecurity]
            internal static extern int WNetGetUser([MarshalAs(UnmanagedType.LPWStr)] string name, StringBuilder userName, ref int length);
        }
        #endregion

        #region 列挙型
        /// <summary>
        /// リソース範囲指定列挙型
        /// </summary>
        private enum ResourceScope
        {
            /// <summary>接続リソース</summary>
            Connected = 0x00000001,
        }

        /// <summary>
        /// リソース種別指定列挙型
        /// </summary>
        private enum ResourceType
        {
            /// <summary>すべてのリソース</summary>
            Any = 0x00000000,
            Disk = 0x00000001,
            Print = 0x00000002,
            Reserved = 0x00000003,
        }

        /// <summary>
        /// リソース表示種別列挙型
        /// </summary>
        private enum ResourceDisplayType
        {
            /// <summary>共有フォルダ以外</summary>
            Generic  = 0x00000000,
        }

        /// <summary>
        /// リソース使用方法指定列挙型
        /// </summary>
        private enum ResourceUsage
        {
            /// <summary>リソース接続のみ</summary>
            Connectable = 0x00000001,
        }


        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtWNetFunctions()
        {
        }

        #endregion
        #region 公開メソッド

        /// <summary>
        /// CDtRemoteCabinetを取得
        /// </summary>
        /// <param name="path">パス</param>
        /// <returns>CDtRemoteCabinet</returns>
        public static CDtRemoteCabinet ToRemoteCabinet(Uri path)
        {
            // A null URI yields a cabinet whose LocalName and RemoteName are both null, which
            // AddConnection then treats as already connected.
            if (path == null)
            {
                return new CDtRemoteCabinet();
            }

            // Computed up front because it is the fallback remote name in several branches below.
            string localFileString = CDtCommonFunctions.GetLocalUriString(path);
            CDtRemoteCabinet rc = new CDtRemoteCabinet();

            // Only loopback URIs, meaning local file paths, are looked up as drive letters. Any
            // other URI keeps its local string form as the remote name.
            if (path.IsLoopback)
            {
                try
                {
                    DirectoryInfo di = new DirectoryInfo(localFileString);
                    // 512 is both the StringBuilder capacity and the character count
                    // WNetGetConnection is told it may write.
                    int length = 512;
                    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(length);
                    // The drive name is the root up to its first backslash. A root of "Z:\" gives
                    // index 2 and drive "Z:", the form WNetGetConnection is given.
                    int driveLength = di.Root.FullName.IndexOf('\\');

                    string drive = null;
                    if (driveLength >= 0)
                    {
                        drive = di.Root.FullName.Substring(0, driveLength);
                    }
                    else
                    {
                        drive = di.Root.FullName;
                    }

                    //RUNTIME EXCEPTIONを避ける為のコード
                    SecurityPermission permission = new SecurityPermission(
                         SecurityPermissionFlag.ControlEvidence
                        | SecurityPermissionFlag.ControlPolicy);
                    // Throws SecurityException if a caller on the stack lacks ControlEvidence or
                    // ControlPolicy; nothing in this method catches it.
                    permission.Demand();

                    WNETERRORCODE returnCode = (WNETERRORCODE)NativeMethods.WNetGetConnection(drive, stringBuilder, ref length);
                    switch (returnCode)
                    {
                        // NO_ERROR and ERROR_CONNECTION_UNAVAIL both take the buffer contents as
                        // the remote name.
                        case WNETERRORCODE.NO_ERROR:
                        case WNETERRORCODE.ERROR_CONNECTION_UNAVAIL:
                            //1201:ERROR_CONNECTION_UNAVAIL
                            // WINAPI WNetGetConnection ドキュメントとの乖離箇所
                            // 検証済み
                            rc.LocalName = drive;
                            rc.RemoteName = (stringBuilder.ToString());
                            break;
                        // For any other code the drive is still recorded. The remote name comes
                        // from the buffer if the call wrote one, otherwise from the local path
                        // string.
                        default:
                            rc.LocalName = drive;
                            if (stringBuilder.Length != 0)
                            {
                                // 返ってきた戻り値が取得できており、リモート名が取得できている場合、
                                // エラーが起きたとしてもリモート名に関しては設定
                                rc.RemoteName = stringBuilder.ToString();
                            }
                            else
                            {
                                // リモート名が取得できない場合はローカルパスを設定
                                rc.RemoteName = (localFileString);
                            }
                            break;
                    }

                    // Every non-success code is logged, including ERROR_CONNECTION_UNAVAIL, which
                    // was accepted above. The message includes the remote name only when the
                    // buffer holds one.
                    if (returnCode != WNETERRORCODE.NO_ERROR)
                    {
                        if (stringBuilder.Length != 0)
                        {
                            s_logger.LogWarning(
                                "WNetConnection warning report. : lpLocalName = {0}, lpRemoteName = {1}, returnCode = {2}, returnMessage = {3}",
                                drive, // lpLocalName
                                stringBuilder.ToString(), // lpRemoteName
                                ((int)returnCode).ToString(CultureInfo.InvariantCulture), // returnCode
                                new Win32Exception((int)returnCode).Message);
                        }
                        else
                        {
                            s_logger.LogWarning(
                                "WNetConnection warning report. : lpLocalName = {0}, returnCode = {1}, returnMessage = {2}",
                                drive, // lpLocalName
                                ((int)returnCode).ToString(CultureInfo.InvariantCulture), // returnCode
                                new Win32Exception((int)returnCode).Message);
                        }
                    }
                }
                catch (ArgumentException)
                {
                    // Raised when the path or its root cannot be turned into a DirectoryInfo. This
                    // happens before LocalName is assigned, so LocalName stays null.
                    rc.RemoteName = localFileString;
                }
            }
            else
            {
                rc.RemoteName = localFileString;
            }

            // The greedy group keeps all but the last trailing slash or backslash, so
            // "\\srv\share\" becomes "\\srv\share" and "C:\" becomes "C:". match.Length is zero
            // only when there is no trailing separator.
            Match match = Regex.Match(rc.RemoteName, "(.*)[\\\\/]+$", RegexOptions.IgnoreCase);
            if (match.Length > 0)
            {
                rc.RemoteName = match.Groups[1].Value;
            }

            // A bare drive such as "C:", including one just produced by the strip above, gets its
            // backslash back. It then names the drive root rather than the current directory on
            // that drive.
            if (Regex.IsMatch(rc.RemoteName, "^[a-zA-Z]{1}:$", RegexOptions.IgnoreCase))
            {
                rc.RemoteName = rc.RemoteName + "\\";
            }

            return rc;
        }

        /// <summary>
        /// 指定されたネットワークドライブをリソースに接続します。
        /// </summary>
        /// <param name="i_cabinetId">ネットワークドライブ名</param>
        /// <returns>処理結果</returns>
        public static int AddConnection(string i_cabinetId)
        {
            // With no owner window, conFlags stays 0 and the connection is attempted without any
            // interactive prompt.
            return AddConnection(IntPtr.Zero, i_cabinetId);
        }

        /// <summary>
        /// 指定されたネットワークドライブをリソースに接続します。
        /// </summary>
        /// <param name="ownerWindow">フォームハンドル</param>
        /// <param name="i_cabinetId">ネットワークドライブ名</param>
        /// <returns>処理結果</returns>
        public static int AddConnection(IntPtr ownerWindow, string i_cabinetId)
        {
            // Forwards with true as the third argument.
            return AddConnection(ownerWindow, i_cabinetId, true);
        }

        /// <summary>
        /// 指定されたネットワークドライブをリソースに接続します。
        /// </summary>
        /// <param name="ownerWindow">フォームハンドル</param>
        /// <param name="i_cabinetId">ネットワークドライブ名</param>
        /// <param name="i_bBindingLocalName">ローカル名をバインディングするかどうか</param>
        /// <returns>処理結果</returns>
        public static int AddConnection(IntPtr ownerWindow, string i_cabinetId, bool i_bBindingLocalName)
        {
            // A null or unparseable cabinet id leaves path null. ToRemoteCabinet then returns an
            // empty cabinet, and the connection is attempted with a null remote name and no drive
            // letter.
            Uri path = null;

            try
            {
                path = new Uri(i_cabinetId);
            }
            catch (ArgumentException)
            {
                // 呼び出し元と同等の対応を行う
            }
            catch (UriFormatException)
            {
                // 呼び出し元と同等の対応を行う
            }

            CDtRemoteCabinet rc = CDtWNetFunctions.ToRemoteCabinet(path);

            NETRESOURCE netRes;

            // IsAlreadyConnected returns true for a null LocalName, so a cabinet without a drive
            // letter also takes the else branch.
            if (!IsAlreadyConnected(rc.LocalName))
            {
                // WNetGetUser failed for this drive letter, so the remote share is mapped onto it.
                netRes = new NETRESOURCE(rc.RemoteName, rc.LocalName);
            }
            else
            {
                // LocalNameはnull設定
                netRes = new NETRESOURCE(rc.RemoteName, null);
            }

            IntPtr ownerWnd = ownerWindow;
            int conFlags = 0; // set to 0

            // CONNECT_INTERACTIVE (0x8) is set only with a real window handle. This lets the
            // system prompt the user, for example for credentials, with that window as owner.
            if (ownerWnd != IntPtr.Zero)
            {
                conFlags = 0x00000008; // CONNECT_INTERACTIVE
            }

            //RUNTIME EXCEPTIONを避ける為のコード
            SecurityPermission permission = new SecurityPermission(
                 SecurityPermissionFlag.ControlEvidence | SecurityPermissionFlag.ControlPolicy);
            // Same demand as the other methods; a SecurityException propagates to the caller of
            // AddConnection.
            permission.Demand();

            // Null password and user name make the call use the current default credentials. The
            // raw Win32 result is returned, 0 (NO_ERROR) on success.
            return NativeMethods.WNetAddConnection3(ownerWnd, ref netRes, null, null, conFlags);
        }

        /// <summary>
        /// 実パスがリモートパスかどうか（内部）
        /// </summary>
        /// <param name="path">確認パス</param>
        /// <returns>チェック結果
        /// デバイスの取得に失敗した場合もTrue
        /// </returns>
        private static bool IsNetworkDrive2(Uri path)
        {
            // Core of IsNetworkDrive, which parses the string into the URI passed here.
            bool isNetworkDrive = false;
            // Non-loopback URIs, such as file URIs with a remote host, count as network paths
            // without any native call.
            if (path.IsLoopback)
            {
                System.Text.StringBuilder stringBuilder = null;
                try
                {
                    DirectoryInfo di = new DirectoryInfo(CDtCommonFunctions.GetLocalUriString(path));
                    DriveInfo driveInfo = new DriveInfo(di.Root.FullName);

                    // Local drive types answer false directly. Network, Unknown and
                    // NoRootDirectory fall through to a WNetGetConnection lookup.
                    if (driveInfo.DriveType == DriveType.CDRom || driveInfo.DriveType == DriveType.Fixed
                     || driveInfo.DriveType == DriveType.Ram || driveInfo.DriveType == DriveType.Removable)
                    {
                        isNetworkDrive = false;
                    }
                    else
                    {
                        int length = 512;
                        stringBuilder = new System.Text.StringBuilder(length);
                        // Same drive-name extraction as in ToRemoteCabinet: "Z:\" yields "Z:".
                        int driveLength = di.Root.FullName.IndexOf('\\');

                        string drive = null;
                        if (driveLength >= 0)
                        {
                            drive = di.Root.FullName.Substring(0, driveLength);
                        }
                        else
                        {
                            drive = di.Root.FullName;
                        }

                        //RUNTIME EXCEPTIONを避ける為のコード
                        SecurityPermission permission = new SecurityPermission(
                             SecurityPermissionFlag.ControlEvidence
                            | SecurityPermissionFlag.ControlPolicy);
                        permission.Demand();

                        WNETERRORCODE returnCode = (WNETERRORCODE)NativeMethods.WNetGetConnection(drive, stringBuilder, ref length);
                        switch (returnCode)
                        {
                            // A live connection and a remembered-but-unavailable one both count as
                            // network.
                            case WNETERRORCODE.NO_ERROR:
                            case WNETERRORCODE.ERROR_CONNECTION_UNAVAIL: //1201:ERROR_CONNECTION_UNAVAIL
                                isNetworkDrive = true;
                                break;
                            // For any other code, the result is whether the call still wrote a
                            // remote name into the buffer.
                            default:
                                // 返ってきた戻り値が取得できていない場合、うまく判別がつかないので
                                // ネットワークドライブではない、とする
                                isNetworkDrive = stringBuilder.Length != 0;
                                break;
                        }
                    }
                }
                catch (ArgumentException)
                {
                    // ドライブ情報が取れない場合はネットワークドライブとみなす
                    isNetworkDrive = true;
                }
                catch (UriFormatException)
                {
                    s_logger.LogWarning("UriFormatException:URI create failed. path={0}", stringBuilder.ToString());
                    // ドライブ情報が取れない場合はネットワークドライブとみなす
                    isNetworkDrive = true;
                }

            }
            else
            {
                isNetworkDrive = true;
            }
            return isNetworkDrive;
        }
        /// <summary>
        /// 実パスがリモートパスかどうかを取得します。
        /// </summary>
        /// <param name="path">ネットワークドライブ名</param>
        /// <returns>true:リモートドライブ、false:ローカルドライブ</returns>
        public static bool IsNetworkDrive(string path)
        {
            // Returns true when the string cannot be parsed as a URI. Null throws
            // ArgumentNullException, which is an ArgumentException, and a relative path such as
            // "docs\a.txt" throws UriFormatException; both land in the catches below.
            bool isNetworkDrive = false;

            try
            {
                // 内部呼び出しを行う
                isNetworkDrive = IsNetworkDrive2(new Uri(path));
            }
            catch (ArgumentException)
            {
                isNetworkDrive = true;
            }
            catch (UriFormatException)
            {
                isNetworkDrive = true;
            }

            return isNetworkDrive;
        }

        /// <summary>
        /// 指定されたネットワークドライブが リソースに接続されているかどうかを取得します。
        /// </summary>
        /// <param name="name">ネットワークドライブ名</param>
        /// <value>true:接続</value>
        /// <value>false:未接続</value>
        public static bool IsAlreadyConnected(string name)
        {
            // 引数が null の場合、あえて接続状態に戻す
            if (name == null)
            {
                // Returning true for null is what makes AddConnection use a NETRESOURCE without a
                // drive letter.
                return true;
            }

            int length = 512;
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(length);

            //RUNTIME EXCEPTIONを避ける為のコード
            SecurityPermission permission = new SecurityPermission(
                SecurityPermissionFlag.ControlEvidence
                | SecurityPermissionFlag.ControlPolicy);
            permission.Demand();

            // Any result other than NO_ERROR, including a buffer-too-small code, counts as not
            // connected.
            if (NativeMethods.WNetGetUser(name, stringBuilder, ref length) == NO_ERROR)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// ネットワークドライブ上のパスを、接続先のリモートパスに変換します。
        /// </summary>
        /// <param name="i_path">変換対象パス</param>
        /// <returns>変換後のパス（変換できない場合は元のパス）</returns>
        public static string ToUnmountedNetworkPath(string i_path)
        {
            // Returns the input unchanged whenever it cannot produce a remote form. Some of these
            // exits log a warning or comment, and others return silently.
            Uri driveUri = null;

            // Only absolute URIs go on; null, empty or relative input is returned as given.
            if (string.IsNullOrEmpty(i_path) || (!Uri.TryCreate(i_path, UriKind.Absolute, out driveUri)))
            {
                s_logger.LogWarning("URI create failed. path={0}", i_path);
                return i_path;
            }

            // A URI with a remote host is returned as given.
            if (driveUri.IsLoopback == false)
            {
                s_logger.LogComment(2, "Is not Loopback. path={0}", i_path);
                return i_path; // ネットワーク以外はそのまま
            }

            // The text must spell out its scheme. "Z:\dir" parses as a file URI but does not start
            // with "file", so plain drive paths are returned unchanged and only "file:" style
            // input is rewritten.
            if (!i_path.StartsWith(driveUri.Scheme, StringComparison.OrdinalIgnoreCase))
            {
                s_logger.LogComment(2, "Is not Uri. path={0}", i_path);
                return i_path; // ネットワーク以外はそのまま
            }

            // ローカルパスを構成（ネットワークドライブが見つからない場合もここに落ちる）
            try
            {
                DirectoryInfo fi = new DirectoryInfo(CDtCommonFunctions.GetLocalUriString(driveUri));
                int length = 512;
                System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(length);
                string fullname = fi.Root.FullName;
                // For a directory Z:\dir\sub, the root is "Z:\" (length 3) and the remainder is
                // "dir\sub", which is later appended to the remote name.
                string path = fi.FullName.Substring(fullname.Length);

                // レガシーコードにより厳密なドライブの対応ではなく
                // 暗黙的に「/」から「\」に変換して処理を行っている。
                int driveLength = fullname.IndexOf('\\');
                string drive = null;
                if (driveLength >= 0)
                {
                    drive = fi.Root.FullName.Substring(0, driveLength);
                }
                else
                {
                    drive = fi.Root.FullName;
                }

                //RUNTIME EXCEPTIONを避ける為のコード
                SecurityPermission permission = new SecurityPermission(
                     SecurityPermissionFlag.ControlEvidence
                    | SecurityPermissionFlag.ControlPolicy);
                // A SecurityException from this demand is caught below and results in returning
                // the input.
                permission.Demand();

                WNETERRORCODE returnCode =
                        (WNETERRORCODE)NativeMethods.WNetGetConnection(drive, stringBuilder, ref length);

                // Any non-success code is logged before the switch decides whether the buffer can
                // still be used.
                if (returnCode != WNETERRORCODE.NO_ERROR)
                {
                    s_logger.LogWarning(
                           "WNetConnection warning report. : lpLocalName = {0}, lpRemoteName = {1}, returnCode = {2}, returnMessage = {3}",
                           drive, // lpLocalName
                           stringBuilder.ToString(), // lpRemoteName
                           returnCode.ToString(), // returnCode
                           new Win32Exception((int)returnCode).Message);
                }

                switch (returnCode)
                {
                    case WNETERRORCODE.NO_ERROR:
                        break;
                    // A remembered but unavailable connection still supplies a remote name, so the
                    // rewrite goes ahead.
                    case WNETERRORCODE.ERROR_CONNECTION_UNAVAIL:
                        //1201:ERROR_CONNECTION_UNAVAIL
                        break;
                    // Other codes go ahead only if the call wrote a remote name; otherwise the
                    // input comes back.
                    default:
                        // リモート名が取得できない場合はそのままのパスで返す
                        if (stringBuilder.Length == 0)
                        {
                            return i_path;
                        }
                        break;
                }

                Uri remoteUri = null;

                // "\\srv\share" combined with "dir\sub" gives "\\srv\share\dir\sub", which parses
                // as a file URI with host "srv". A result that does not parse returns the input.
                if (!Uri.TryCreate(System.IO.Path.Combine(stringBuilder.ToString(), path), UriKind.Absolute, out remoteUri))
                {
                    return i_path;
                }

                // Returns the URI text form, not the backslash UNC string.
                return remoteUri.ToString();
            }
            catch (ArgumentException ex)
            {
                // These three handlers differ only in exception type. Each logs the type name and
                // message and returns the input.
                s_logger.LogWarning(
                     "[ToUnmountedNetworkPath] occurred exception. Exception=[{0}]Message=[{1}]",
                     ex.GetType().FullName, ex.Message);
                return i_path;
            }
            catch (PathTooLongException ex)
            {
                s_logger.LogWarning(
                     "[ToUnmountedNetworkPath] occurred exception. Exception=[{0}]Message=[{1}]",
                     ex.GetType().FullName, ex.Message);
                return i_path;
            }
            catch (System.Security.SecurityException ex)
            {
                s_logger.LogWarning(
                     "[ToUnmountedNetworkPath] occurred exception. Exception=[{0}]Message=[{1}]",
                     ex.GetType().FullName, ex.Message);
                return i_path;
            }


        }
        #endregion
    }

    /// <summary>
    /// リモートキャビネット情報クラス
    /// </summary>
    public class CDtRemoteCabinet
    {
        /// <summary>ローカル名</summary>
        private string m_localname;

        /// <summary>ローカル名</summary>
        public string LocalName
        {
            // Both names start null. ToRemoteCabinet leaves both null for a null URI, and leaves
            // LocalName null when the loopback lookup throws ArgumentException.
            set { this.m_localname = value; }
            get { return this.m_localname; }
        }

        /// <summary>リモート名</summary>
        public string RemoteName { set; get; }
    }
}
