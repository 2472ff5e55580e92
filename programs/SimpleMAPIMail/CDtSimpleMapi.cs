/*
 * Builds the native MapiMessage for Simple MAPI's MAPISendMail. Each attachment path becomes a
 * MapiFileDesc copied into one unmanaged block, and the message points at that block. The call
 * asks the mail client to log on if needed and to show its compose window. The unmanaged copies
 * are destroyed and the block is freed in finally, whatever the call returns or throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Selnevel.elroVo.Browser.SimpleMAPIMail
{
    /// <summary>
    /// Simple MAPI (MAPI32.DLL の MAPISendMail) でメールを作成するクラスです。
    /// 送信はメールクライアント (ホスト) が行い、ここではファイルを添付した作成画面を表示させるだけです。
    /// </summary>
    internal static class CDtSimpleMapi
    {
        #region 定数

        /// <summary>
        /// 必要ならログオン画面を表示する (MAPI_LOGON_UI)
        /// </summary>
        private const int MAPI_LOGON_UI = 0x00000001;

        /// <summary>
        /// メールの作成画面を表示する (MAPI_DIALOG)
        /// </summary>
        private const int MAPI_DIALOG = 0x00000008;

        /// <summary>
        /// 添付位置を本文に置かない (nPosition = -1)
        /// </summary>
        private const int ATTACH_POSITION_NONE = -1;

        #endregion

        #region 公開メソッド

        /// <summary>
        /// 指定のファイルを添付したメールの作成画面をメールクライアントに表示させます。
        /// </summary>
        /// <param name="i_attachmentFiles">添付ファイルのパス</param>
        /// <returns>MAPISendMail の戻り値 (0:成功、1:ユーザーが取り消した、その他:エラー)</returns>
        internal static int SendMail(IList<string> i_attachmentFiles)
        {
            // Each descriptor occupies fileDescSize bytes, and descriptor i lives at offset i *
            // fileDescSize; for example, the third is at 2 * fileDescSize.
            int fileDescSize = Marshal.SizeOf(typeof(MapiFileDesc));
            int fileCount = (i_attachmentFiles == null) ? 0 : i_attachmentFiles.Count;
            IntPtr files = IntPtr.Zero;
            // Counts descriptors actually written, so finally destroys only those. If
            // StructureToPtr throws midway, the remaining slots, which hold uninitialized memory
            // from AllocHGlobal, are left alone.
            int marshaledCount = 0;

            try
            {
                if (fileCount > 0)
                {
                    files = Marshal.AllocHGlobal(fileDescSize * fileCount);
                    for (int i = 0; i < fileCount; i++)
                    {
                        MapiFileDesc fileDesc = new MapiFileDesc();
                        fileDesc.position = ATTACH_POSITION_NONE;
                        fileDesc.path = i_attachmentFiles[i];
                        fileDesc.name = Path.GetFileName(i_attachmentFiles[i]);
                        // StructureToPtr makes unmanaged ANSI copies of path and name; false is
                        // passed because the fresh block holds no earlier structure to free.
                        Marshal.StructureToPtr(fileDesc, IntPtr.Add(files, i * fileDescSize), false);
                        marshaledCount++;
                    }
                }

                // Subject, text and recipients stay null or zero, so the compose window opens
                // without them; with no files, files stays IntPtr.Zero and fileCount stays 0.
                MapiMessage message = new MapiMessage();
                message.fileCount = fileCount;
                message.files = files;

                // The flags combine to 0x1 | 0x8 = 0x9, allowing a logon prompt and requesting the
                // compose window. The native result is returned to the caller unchanged.
                return MAPISendMail(IntPtr.Zero, IntPtr.Zero, message, MAPI_LOGON_UI | MAPI_DIALOG, 0);
            }
            finally
            {
                for (int i = 0; i < marshaledCount; i++)
                {
                    // DestroyStructure frees the string copies that StructureToPtr made for each
                    // written descriptor, and this must happen before the block itself is freed.
                    Marshal.DestroyStructure(IntPtr.Add(files, i * fileDescSize), typeof(MapiFileDesc));
                }

                if (files != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(files);
                }
            }
        }

        #endregion

        #region ネイティブ定義

        [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
        private static extern int MAPISendMail(IntPtr lhSession, IntPtr ulUIParam, MapiMessage lpMessage, int flFlags, int ulReserved);

        /// <summary>
        /// MapiMessage 構造体
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            /// <summary>
            /// Field order and types must match the native MapiMessage. Because it is a class with
            /// sequential layout, the runtime passes it to MAPISendMail by reference, as the native
            /// pointer parameter needs.
            /// </summary>
            public int reserved;
            public string subject;
            public string noteText;
            public string messageType;
            public string dateReceived;
            public string conversationID;
            public int flags;
            public IntPtr originator;
            public int recipCount;
            public IntPtr recips;
            public int fileCount;
            public IntPtr files;
        }

        /// <summary>
        /// MapiFileDesc 構造体
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiFileDesc
        {
            public int reserved;
            public int flags;
            public int position;
            public string path;
            public string name;
            /// <summary>
            /// type stays IntPtr.Zero, so no file type is given for the attachment.
            /// </summary>
            public IntPtr type;
        }

        #endregion
    }
}
