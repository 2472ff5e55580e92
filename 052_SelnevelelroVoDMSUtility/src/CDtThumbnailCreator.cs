/*
 * Asks the Windows shell for a thumbnail bitmap handle for a file, overriding the base class's
 * thumbnail step. A shell item is created from the path, cast to the image factory interface
 * declared below, and asked for an image with flags from the SIIGBF enum. The item is released on
 * every exit path. For PDF, XDW and XBD files, a requested size under 256 allows a larger image. A
 * 48x48 request for these files is instead served at 96x96 when a setting, loaded once into a
 * static field, is on. Failures become a zero handle, except a COM class-not-registered error,
 * which is rethrown.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using Selnevel.elroVo.Common;
using Selnevel.elroVo.DMS;

namespace Selnevel.elroVo.DMS.Utility
{
    using Exception = System.Exception;
    /// <summary>
    /// Work with Selnevel iW DS - Thumbnail Creator. 
    /// </summary>
    public class CDtThumbnailCreator : CDtThumbnailCreatorBase
    {
        /// <summary>48x48サムネイルを最大サイズで取得するかどうか</summary>
        private static bool? s_isPDFMinimumBreak;

        #region private method

        /// <summary>
        /// IShellItemImageFactoryインターフェースインスタンスを取得しサムネイルイメージを作成します。
        /// </summary>
        /// <param name="i_File">FilePath</param>
        /// <param name="i_DesiredSizeout">Desired size thumbnail. </param>
        /// <returns>HandleOfBitmap object.</returns>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, UnmanagedCode = true)]
        protected override IntPtr GetThumbnailHBitmapOverIShellItemImageFactory(string i_File, System.Drawing.Size i_DesiredSizeout)
        {
            // Declared outside the try so the finally block can release it on every path,
            // including the early returns.
            IShellItem iShellItemInstance = null;
            IntPtr hbmp = IntPtr.Zero;

            // A null or empty path yields a zero handle without touching COM.
            if (string.IsNullOrEmpty(i_File))
            {
                return IntPtr.Zero;
            }

            try
            {
                // Interface identifier passed to SHCreateItemFromParsingName. The created item is
                // later cast to IShellItemImageFactory, which makes the runtime query the COM
                // object for that interface.
                Guid shellItem2Guid = new Guid("43826d1e-e718-42ee-bc55-a1e261c37bfe");

                // The HRESULT from creating the item goes to hResultErrorProc. Any exception
                // raised from here on is handled by the catch blocks below.
                hResultErrorProc(
                    NativeMethods.SHCreateItemFromParsingName(i_File, IntPtr.Zero, shellItem2Guid, out iShellItemInstance)
                   , true, false);

                // THUMBNAILONLY is always set, so the shell is asked for a thumbnail image and not
                // the file's icon.
                SIIGBF optionFlags = SIIGBF.THUMBNAILONLY;

                //大きいサイズのサムネイルを表示する場合 ※サイズは32px以上となること
                if (i_File.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase) ||
                    i_File.EndsWith(".xdw", StringComparison.OrdinalIgnoreCase) ||
                    i_File.EndsWith(".xbd", StringComparison.OrdinalIgnoreCase))
                {
                    // Either dimension under 256 is enough. A 48x48 request gets flags 0x9
                    // (THUMBNAILONLY | BIGGERSIZEOK), while 256x256 keeps 0x8 and asks for the
                    // exact size.
                    if (i_DesiredSizeout.Width < 256 || i_DesiredSizeout.Height< 256)
                    {
                        // 呼び出し元は、要求サイズと返される画像のサイズが同じであることを要求していません。
                        optionFlags = optionFlags | SIIGBF.BIGGERSIZEOK;
                    }

                    // 48x48サムネイル(32bit色数)を96x96(8bit色数)で取得後、リサイズ
                    if ((i_DesiredSizeout.Width == 48) && (i_DesiredSizeout.Height == 48))
                    {
                        // マークアウト印刷を考慮しない、最小サイズを最大サイズにした状態で取得する場合
                        if (!(s_isPDFMinimumBreak.HasValue))
                        {
                            // Loaded lazily on the first 48x48 request for one of these
                            // extensions, then reused from the static field by later calls.
                            s_isPDFMinimumBreak = LoadPDFMinimumBreak();
                        }

                        // When the setting is on, the shell is asked for 96x96 instead of 48x48,
                        // using the flags computed above, and that handle is returned as is.
                        if (s_isPDFMinimumBreak.Value)
                        {
                            ((IShellItemImageFactory)iShellItemInstance).GetImage(new SIZE(96, 96), optionFlags, out hbmp);
                            // Returning from inside the try still runs the finally block, so the
                            // shell item is released.
                            return hbmp;
                        }
                    }

                    // マークアウト印刷を考慮しない場合 : 元のサイズから変更なしで取得する
                    // 最小サイズを最大サイズにした状態で取得する設定外の場合
                }

                ((IShellItemImageFactory)iShellItemInstance).GetImage(new SIZE(i_DesiredSizeout.Width, i_DesiredSizeout.Height), optionFlags, out hbmp);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                //RegDB_E_CLASSNOTREG occur the system which is not installed 3.5 family of .Net Framework 
                //if occur this CLSID exception. Don't catch this call upper method
                if (((ex.ErrorCode & 0xFFFF) == REGDB_E_CLASSNOTREG))
                {
                    // Only the low 16 bits of the HRESULT are compared with REGDB_E_CLASSNOTREG. A
                    // match is rethrown unchanged to the caller, and every other COM error becomes
                    // a zero handle.
                    throw;
                }
                else
                {
                    return IntPtr.Zero;
                }
            }
            catch (Exception)
            {
                // Any exception type other than COMException also yields a zero handle.
                return IntPtr.Zero;
            }
            finally
            {
                if (iShellItemInstance != null)
                {
                    // Drops the runtime-callable wrapper's reference to the shell item. The bitmap
                    // handle in hbmp is separate and goes back to the caller.
                    Marshal.ReleaseComObject(iShellItemInstance);
                    iShellItemInstance = null;
                }
            }

            // Reached after the general GetImage call; hbmp holds whatever handle that call wrote.
            return hbmp;
        }
        #endregion

        /// <summary>
        /// COM interface imported by identity. GetImage is declared void without PreserveSig, so a
        /// failing HRESULT from it surfaces as a COMException and is caught in the method above.
        /// </summary>
        [ComImportAttribute]
        [GuidAttribute("bcc18b79-ba16-442f-80c4-8a59c30c463b")]
        [InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
        protected interface IShellItemImageFactory
        {
            /// <summary>
            /// SIZE is passed by value, and the resulting bitmap handle comes back through o_Phbm.
            /// </summary>
            void GetImage(
                [In][MarshalAs(UnmanagedType.Struct)] SIZE i_Size,
                [In] SIIGBF i_siigbf,
                out IntPtr o_Phbm);
        }

        // サムネールの取得オプション
        [Flags]
        protected enum SIIGBF
        {
            /// <summary>
            /// Each value is a single bit meant to be OR-ed with others, as the thumbnail method
            /// does with THUMBNAILONLY and BIGGERSIZEOK.
            /// </summary>
            None = 0,
            /// <summary>
            /// 要求時のサイズと、取得されるイメージのサイズが同一サイズであることを、呼び出し元が要求しないことを意味します。
            /// 詳細 : http://msdn.microsoft.com/ja-jp/library/windows/desktop/bb761083.aspx#SIIGBF_BIGGERSIZEOK (2013/03/22)
            /// </summary>
            BIGGERSIZEOK = 0x00000001,
            /// <summary>
            /// メモリにある場合のみイメージを取得する。
            /// 取得できない場合は、「E_PENDING」が返されます。
            /// </summary>
            MEMORYONLY = 0x00000002,
            /// <summary>
            /// アイコン情報だけを返します。
            /// アイコンとイメージの両方での場合は、ハンドルを返しません。
            /// </summary>
            ICONONLY = 0x00000004,
            /// <summary>
            /// サムネールだけを返します。
            /// サムネールは、常駐キャッシュだけにあります。
            /// 常駐キャッシュとは、最大サイズが32x32以上であり、更新日が同一などの
            /// 変更されていない可能性の高いファイルに対するサムネールキャッシュです。
            /// </summary>
            THUMBNAILONLY = 0x00000008,
            /// <summary>
            /// ディスク上にあり、かつ、正確な推測が困難な作成時間がかかるものでなければ、
            /// イメージを取得する。
            /// 順を追って、最大サイズが32x32以上であるサムネールや、常駐キャッシュから
            /// サムネールを返し、アイコン情報を得るのに、SIIGBF_ICONONLYを使います。
            /// この値は、ネットワークドライブに対して実行されるとアイコンを返し、
            /// ドライブに対して実行されると、アイコンとイメージの両方を返します。
            /// 実際の値は、そのドライブの共有オプションによります。
            /// SIIGBF_ICONONLYは、これを使用するが、このオプションが互換性を考慮しています。
            /// SIIGBF_InCacheOnly と異なる点は、正確には順に、最大サイズを目安に
            /// 32x32以上であるサムネイルと常駐キャッシュからサムネイルを返し、次にアイコン情報を
            /// 取得するということです。
            /// </summary>
            INCACHEONLY = 0x00000010,
        }
    }
}
