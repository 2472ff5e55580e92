/*
 * Wraps CDtMessageBoxHelper for the browser, exposing through IsShowMessageBox and
 * MessageBoxOwnerWindow whether a message box is currently open and which owner it has.
 * GetMessageData makes sure a WPF Application exists and that the glossary and message XML are
 * loaded once before it looks up a message, then hands the message to the drag-drop manager. The
 * ShowMessageBox overloads set the static flags before delegating and reset them in finally
 * blocks, so the flags are cleared even when display throws. The overloads that take a Window or
 * an owner-info object also record the owner, while the handle and IWin32Window overloads set only
 * the flag.
 */
using Selnevel.elroVo.Library.UI;
using System;
using System.Windows;
using System.Windows.Forms;
using Application = System.Windows.Application;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// iWDT固有のメッセージボックスヘルパークラス
    /// </summary>
    public static class CDtBrowserMessageBoxHelper
    {
        #region プロパティ
        /// <summary>
        /// メッセージボックス表示中フラグ
        /// </summary>

        static public bool IsShowMessageBox
        {
            get
            {
                return s_isShowMessageBox;
            }
        }

        /// <summary>
        /// メッセージボックスのオーナーWindow
        /// </summary>
        static public System.Object MessageBoxOwnerWindow
        {
            get
            {
                // Holds the owner only while a Window or owner-info overload is running, and is
                // null otherwise; when the owner-info overload goes through the Window overload,
                // the value during display is the Window itself.
                return s_ownerWindow;
            }
        }

        /// <summary>
        /// 用語集読込済みフラグ
        /// </summary>
        public static bool IsLoadedGlossary
        {
            get
            {
                return s_isLoadedGlossary;
            }
            set
            {
                // Setting false makes the next StartupCheckReadMessage reload the glossary and the
                // message file.
                s_isLoadedGlossary = value;
            }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// メッセージ情報xmlデータを取得する
        /// </summary>
        /// <param name="i_fileName">メッセージ用語ファイル</param>
        /// <param name="i_caption">タイトル</param>
        /// <returns>メッセージボックスの結果</returns>
        static public CDtMessageBoxResultData loadFile(string i_fileName, string i_caption)
        {
            // Loads the message file with i_caption as the title passed to
            // CDtMessageBoxHelper.LoadXml.
            return CDtMessageBoxHelper.LoadXml(i_fileName, i_caption);
        }

        /// <summary>
        /// メッセージ情報を取得する
        /// </summary>
        /// <param name="i_key">指定キー名</param>
        /// <param name="args">文章内で使用するパラメータリスト</param>
        /// <returns>取得したメッセージ情報</returns>
        static public CDtMessageData GetMessageData(string i_key, params Object[] args)
        {
            // アプリが起動していない場合
            if (Application.Current == null)
            {
                // アプリ作成
                Application app = new Application();

                // アプリ終了方法
                app.ShutdownMode = ShutdownMode.OnLastWindowClose;
                // The newly created Application becomes Application.Current, which
                // StartupCheckReadMessage needs in order to merge the glossary into its resources.
                StartupCheckReadMessage();
            }
            // アプリ取得
            else if (Application.Current.TryFindResource("GL_ELROVO_BROWSER_APPNAME") == null)
            {
                // An Application exists but the glossary's application name resource is missing,
                // for example an Application not created here; the load is still skipped if
                // s_isLoadedGlossary is already true.
                StartupCheckReadMessage();
            }
           
            CDtMessageData l_ret = CDtMessageBoxHelper.GetMessageData(i_key, args);

            // Runs on every lookup, even when the caller never shows the message afterwards.
            CDtDragDropManager.GetInstance().CancelDragDrop(l_ret);

            return l_ret;
        }

        /// <summary>
        /// メッセージボックスを表示する
        /// </summary>
        /// <param name="i_ownerWindowInfo">オーナーとなるウィンドウ情報</param>
        /// <param name="i_messageData">メッセージ情報</param>
        /// <returns>メッセージボックスの実行結果</returns>
        static public CDtMessageBoxResultData ShowMessageBox(CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo, CDtMessageData i_messageData)
        {
            if (i_ownerWindowInfo == null)
            {
                throw new ArgumentNullException("i_ownerWindowInfo", "引数i_ownerWindowInfoにnullを指定することはできません。");
            }
            try
            {
                CDtMessageBoxResultData result = null;
                s_ownerWindow = i_ownerWindowInfo;
                s_isShowMessageBox = true;
                // A zero Handle selects the WPF Window overload; otherwise the owner-info object
                // itself is cast to IWin32Window, so that cast must succeed for any owner-info
                // object carrying a non-zero handle.
                if (IntPtr.Zero.Equals(i_ownerWindowInfo.Handle))
                {
                    // The nested overload replaces s_ownerWindow with the Window and clears it in
                    // its own finally before control returns here.
                    result = ShowMessageBox(i_ownerWindowInfo.OwnerWindow, i_messageData);
                }
                else
                {
                    result = ShowMessageBox((IWin32Window)i_ownerWindowInfo, i_messageData);
                }
                return result;
            }
            finally
            {
                // Reset in finally so a throwing display never leaves the flag stuck at true.
                s_isShowMessageBox = false;
                s_ownerWindow = null;
            }
        }

        /// <summary>
        /// メッセージボックスを表示する
        /// </summary>
        /// <param name="i_ownerWindow">オーナーとなるウィンドウ</param>
        /// <param name="i_messageData">メッセージ情報</param>
        /// <returns>メッセージボックスの実行結果</returns>
        static public CDtMessageBoxResultData ShowMessageBox(Window i_ownerWindow, CDtMessageData i_messageData)
        {
            try
            {
                s_ownerWindow = i_ownerWindow;
                s_isShowMessageBox = true;
                // Starts from an empty result so a value is always returned when the dispatcher
                // path below completes.
                CDtMessageBoxResultData result = new CDtMessageBoxResultData();
                try
                {
                    // An InvalidOperationException here is taken to mean the call came from a
                    // thread other than the owner's, and is retried below.
                    result = CDtMessageBoxHelper.ShowMessageBox(i_ownerWindow, i_messageData);
                }
                catch (InvalidOperationException)
                {
                    // The retry runs synchronously on the owner's dispatcher thread and assigns
                    // result through the closure; with no owner, or when already on its thread,
                    // the exception is rethrown.
                    if (i_ownerWindow != null && System.Threading.Thread.CurrentThread != i_ownerWindow.Dispatcher.Thread)
                    {
                        i_ownerWindow.Dispatcher.Invoke(new Action(delegate ()
                        {
                            result = CDtMessageBoxHelper.ShowMessageBox(i_ownerWindow, i_messageData);
                        }));
                    }
                    else
                    {
                        throw;
                    }
                }
                return result;
            }
            finally
            {
                s_ownerWindow = null;
                s_isShowMessageBox = false;
            }
        }

        /// <summary>
        /// メッセージボックスを表示する
        /// </summary>
        /// <param name="i_ownerWindow">オーナーとなるウィンドウ</param>
        /// <param name="i_messageData">メッセージ情報</param>
        /// <returns>メッセージボックスの実行結果</returns>
        static public CDtMessageBoxResultData ShowMessageBox(IWin32Window i_ownerWindow, CDtMessageData i_messageData)
        {
            try
            {
                s_isShowMessageBox = true;
                // Only the flag is set here; the owner is not recorded, so MessageBoxOwnerWindow
                // stays null for this overload.
                return CDtMessageBoxHelper.ShowMessageBox(i_ownerWindow, i_messageData);
            }
            finally
            {
                s_isShowMessageBox = false;
            }
        }

        /// <summary>
        /// メッセージボックスを表示する
        /// </summary>
        /// <param name="i_messageData">メッセージ情報</param>
        /// <returns>メッセージボックスの実行結果</returns>
        static public CDtMessageBoxResultData ShowMessageBox(CDtMessageData i_messageData)
        {
            // Neither flag nor owner is touched, so IsShowMessageBox stays false while this
            // message box is open.
            return CDtMessageBoxHelper.ShowMessageBox(i_messageData);
        }

        /// <summary>
        /// メッセージボックスを表示する
        /// </summary>
        /// <param name="i_ownerWindowHandle">オーナーとなるウィンドウのハンドル</param>
        /// <param name="i_messageData">メッセージ情報</param>
        /// <returns>メッセージボックスの実行結果</returns>
        static public CDtMessageBoxResultData ShowMessageBox(IntPtr i_ownerWindowHandle, CDtMessageData i_messageData)
        {
            try
            {
                s_isShowMessageBox = true;
                // As with the IWin32Window overload, only the flag is set.
                return CDtMessageBoxHelper.ShowMessageBox(i_ownerWindowHandle, i_messageData);
            }
            finally
            {
                s_isShowMessageBox = false;
            }
        }

        /// <summary>
        /// 起動時の用語集、メッセージファイルの読み込み処理
        /// </summary>
        private static void StartupCheckReadMessage()
        {
            // 用語集読込済みでなければ
            if (!s_isLoadedGlossary)
            {
                // 用語集ファイルを読み込み
                CDtGlossaryHelper.AddGlossaryResource(Application.Current.Resources.MergedDictionaries, "gl_elrovo_browser.xaml");
                // アプリケーション名称
                string applicationName = Application.Current.TryFindResource("GL_ELROVO_BROWSER_APPNAME") as string;
                // メッセージファイルを読みこみ
                loadFile("ms_elrovo_browser.xml", applicationName);
                // Set only after both loads return; if either throws, the flag stays false and the
                // next GetMessageData retries.
                s_isLoadedGlossary = true;
            }
        }

        #endregion

        #region フィールド
        /// <summary>
        /// メッセージボックス表示中フラグ
        /// </summary>
        private static bool s_isShowMessageBox = false;
        
        /// <summary>
        /// メッセージボックスのオーナーWindow
        /// </summary>
        private static System.Object s_ownerWindow = null;

        /// <summary>
        /// 用語集読込済みフラグ
        /// </summary>
        private static bool s_isLoadedGlossary = false;
        #endregion
    }
}
