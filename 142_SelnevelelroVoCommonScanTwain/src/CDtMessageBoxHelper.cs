/*
 * Connects the scan library's own message records to the shared UI library's message box.
 * CreateMessageData copies the four message fields into the UI type and adds the application
 * caption. The ShowMessageBox overloads then pass that data to the UI library's helper with an
 * owner. The owner is either a given raw window handle wrapped in CDtOwnerWindowInfo or the
 * current process's main window. If looking up the main window throws InvalidOperationException,
 * the box is shown with a null owner.
 */
using System;
using System.Diagnostics;
using System.Security.Permissions;
using System.Windows.Forms;
using LibraryUI = Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Common.Scan.Twain
{
    /// <summary>
    /// メッセージボックス表示用のヘルパークラス
    /// </summary>
    public static class CDtMessageBoxHelper
    {
        /// <summary> フォーム用メッセージボックスのオーナー指定オプション </summary>
        private const int FORMS_MESSAGE_BOX_OWNER_OPTION = 0;

        /// <summary>
        /// ScanTwainLib用のメッセージデータから、メッセージボックス用のデータを作成する
        /// </summary>
        /// <param name="i_sourceData">元になるメッセージデータ</param>
        /// <returns>メッセージボックス用のデータ</returns>
        internal static LibraryUI.CDtMessageData CreateMessageData(CDtMessageData i_sourceData)
        {
            // Caption is never taken from the source data: every box built here gets the localized
            // application name, while the other four fields are copied as they are.
            return new LibraryUI.CDtMessageData()
            {
                Caption = CDtTwainControllerConstants.LocalizeCaptionAppName,
                Message = i_sourceData.Message,
                ButtonType = i_sourceData.ButtonType,
                ImageName = i_sourceData.ImageName,
                DefaultResultValue = i_sourceData.DefaultResultValue
            };
        }

        /// <summary>
        /// オーナーウィンドウを指定してメッセージボックスを表示する
        /// </summary>
        /// <param name="i_ownerWindow">オーナーウィンドウのハンドル</param>
        /// <param name="i_messageData">メッセージデータ</param>
        /// <returns>メッセージボックスの結果</returns>
        public static LibraryUI.CDtMessageBoxResultData ShowMessageBox(IntPtr i_ownerWindow, LibraryUI.CDtMessageData i_messageData)
        {
            // The handle is widened to long and wrapped so the UI helper receives an IWin32Window;
            // a zero handle becomes an owner whose Handle reads IntPtr.Zero.
            return LibraryUI.CDtMessageBoxHelper.ShowMessageBox(new CDtOwnerWindowInfo(i_ownerWindow.ToInt64()), i_messageData);
        }

        /// <summary>
        /// 自プロセスのメインウィンドウをオーナーとしてメッセージボックスを表示する
        /// </summary>
        /// <param name="i_messageData">メッセージデータ</param>
        /// <returns>メッセージボックスの結果</returns>
        public static LibraryUI.CDtMessageBoxResultData ShowMessageBox(LibraryUI.CDtMessageData i_messageData)
        {
            return LibraryUI.CDtMessageBoxHelper.ShowMessageBox(getOwnerWindowHandle(), i_messageData);
        }

        /// <summary>
        /// 自プロセスのメインウィンドウのハンドル情報を取得する
        /// </summary>
        /// <returns>オーナーウィンドウ情報（取得できない場合はnull）</returns>
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        private static CDtOwnerWindowInfo getOwnerWindowHandle()
        {
            // Stays null when the process lookup throws, and the caller hands that null owner
            // straight to the UI helper.
            CDtOwnerWindowInfo ownerInfo = null;
            try
            {
                IntPtr mainWindowHandle = IntPtr.Zero;
                // A process without a main window gives a zero handle here, which is still wrapped
                // rather than turned into null.
                mainWindowHandle = Process.GetCurrentProcess().MainWindowHandle;
                ownerInfo = new CDtOwnerWindowInfo(mainWindowHandle.ToInt64());
            }
            catch (InvalidOperationException)
            {
                ownerInfo = null;
            }
            return ownerInfo;
        }
    }
}
