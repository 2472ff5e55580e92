/*
 * Resolves the target of a .lnk shortcut in two independent ways. An instance creates a shell link
 * COM object, loads the file into it at construction, and reads the target through TargetPath
 * until Dispose releases the object. The static ParseMsiShortcut needs no instance and asks
 * Windows Installer for the component path of an advertised shortcut. The two routes share no
 * state.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ショートカット (.lnk) ファイルのリンク先を取得するクラスです。
    /// 通常のショートカットはシェルの ShellLink で、Windows Installer のアドバタイズショートカットは
    /// Windows Installer API で解決します。
    /// </summary>
    public sealed class CDtShellLink : IDisposable
    {
        #region 定数

        /// <summary>
        /// GUID 文字列 (中かっこ付き) の長さ + 終端文字
        /// </summary>
        private const int GUID_LENGTH = 39;

        /// <summary>
        /// パスの最大長
        /// </summary>
        private const int MAX_PATH = 260;

        /// <summary>
        /// MsiGetShortcutTarget の成功値 (ERROR_SUCCESS)
        /// </summary>
        private const uint ERROR_SUCCESS = 0;

        /// <summary>
        /// コンポーネントがローカルにインストールされている (INSTALLSTATE_LOCAL)
        /// </summary>
        private const int INSTALLSTATE_LOCAL = 3;

        /// <summary>
        /// コンポーネントがソースから実行される (INSTALLSTATE_SOURCE)
        /// </summary>
        private const int INSTALLSTATE_SOURCE = 4;

        /// <summary>
        /// GetPath のフラグ (SLGP_UNCPRIORITY)
        /// </summary>
        private const uint SLGP_UNCPRIORITY = 0x2;

        /// <summary>
        /// IPersistFile.Load のモード (STGM_READ)
        /// </summary>
        private const int STGM_READ = 0;

        #endregion

        #region メンバ変数

        /// <summary>
        /// シェルリンクオブジェクト
        /// </summary>
        private IShellLinkW m_link;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// ショートカットファイルを読み込みます。
        /// </summary>
        /// <param name="i_linkFilePath">ショートカットファイルのパス</param>
        public CDtShellLink(string i_linkFilePath)
        {
            if (string.IsNullOrEmpty(i_linkFilePath))
            {
                // An empty string is rejected with the same ArgumentNullException as null.
                throw new ArgumentNullException("i_linkFilePath");
            }

            // The cast performs a COM QueryInterface for IShellLinkW on the new object; the same
            // object is then cast to IPersistFile to load the file in read mode.
            m_link = (IShellLinkW)new ShellLinkObject();
            try
            {
                ((IPersistFile)m_link).Load(i_linkFilePath, STGM_READ);
            }
            catch
            {
                // Releases the COM object before rethrowing, because a throwing constructor never
                // hands the caller an instance to dispose.
                Dispose();
                throw;
            }
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// ショートカットのリンク先パスを取得します。
        /// </summary>
        public string TargetPath
        {
            get
            {
                if (m_link == null)
                {
                    // After Dispose, m_link is null, so reading the target fails with
                    // ObjectDisposedException instead of a null reference.
                    throw new ObjectDisposedException(GetType().Name);
                }

                // The buffer's capacity of MAX_PATH (260) characters is passed as the size, so the
                // call writes at most that many characters.
                StringBuilder path = new StringBuilder(MAX_PATH);
                // No find-data structure is requested (IntPtr.Zero); because GetPath is declared
                // void without PreserveSig, a failing HRESULT is thrown as an exception instead of
                // being returned.
                m_link.GetPath(path, path.Capacity, IntPtr.Zero, SLGP_UNCPRIORITY);
                return path.ToString();
            }
        }

        #endregion

        #region 公開メソッド

        /// <summary>
        /// Windows Installer のアドバタイズショートカットのリンク先を取得します。
        /// </summary>
        /// <param name="i_linkFilePath">ショートカットファイルのパス</param>
        /// <returns>リンク先のパス。アドバタイズショートカットでない場合、
        /// またはコンポーネントがインストールされていない場合は null。</returns>
        public static string ParseMsiShortcut(string i_linkFilePath)
        {
            StringBuilder productCode = new StringBuilder(GUID_LENGTH);
            StringBuilder featureId = new StringBuilder(GUID_LENGTH);
            StringBuilder componentCode = new StringBuilder(GUID_LENGTH);

            // A non-zero result, as for a shortcut that is not advertised, returns null before any
            // component path is requested.
            if (MsiGetShortcutTarget(i_linkFilePath, productCode, featureId, componentCode) != ERROR_SUCCESS)
            {
                return null;
            }

            int pathLength = MAX_PATH;
            StringBuilder path = new StringBuilder(pathLength);
            // pathLength goes in as the buffer size in characters; the return value is an install
            // state, not an error code.
            int installState = MsiGetComponentPath(productCode.ToString(), componentCode.ToString(), path, ref pathLength);
            // Only a locally installed or run-from-source component has a usable path; any other
            // state yields null.
            if (installState != INSTALLSTATE_LOCAL && installState != INSTALLSTATE_SOURCE)
            {
                return null;
            }

            return path.ToString();
        }

        /// <summary>
        /// シェルリンクオブジェクトを解放します。
        /// </summary>
        public void Dispose()
        {
            if (m_link != null)
            {
                // Setting m_link to null makes repeated Dispose calls do nothing and lets
                // TargetPath detect disposal.
                Marshal.ReleaseComObject(m_link);
                m_link = null;
            }
        }

        #endregion

        #region ネイティブ定義

        /// <summary>
        /// CharSet.Unicode makes the runtime bind the wide-character entry points of msi.dll,
        /// matching the UTF-16 StringBuilder buffers.
        /// </summary>
        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        private static extern uint MsiGetShortcutTarget(string szShortcutPath, StringBuilder szProductCode, StringBuilder szFeatureId, StringBuilder szComponentCode);

        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        private static extern int MsiGetComponentPath(string szProduct, string szComponent, StringBuilder lpPathBuf, ref int pcchBuf);

        /// <summary>
        /// シェルの ShellLink オブジェクト (CLSID_ShellLink)
        /// </summary>
        [ComImport]
        [Guid("00021401-0000-0000-C000-000000000046")]
        private class ShellLinkObject
        {
        }

        /// <summary>
        /// IShellLinkW (リンク先の取得のみ使用)
        /// </summary>
        [ComImport]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        [Guid("000214F9-0000-0000-C000-000000000046")]
        private interface IShellLinkW
        {
            /// <summary>
            /// COM interop dispatches by declaration order, so this method lines up with GetPath
            /// only while it stays the first member after IUnknown; declaring members above it
            /// would call the wrong slot.
            /// </summary>
            void GetPath([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszFile, int cch, IntPtr pfd, uint fFlags);
        }

        #endregion
    }
}
