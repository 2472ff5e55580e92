using System;
using System.Windows;
using Window = System.Windows.Window;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Selnevel.elroVo.Library.UI
{
    /// <summary>
    /// Every call goes through MessageBoxDIContainer, so files registered with LoadXml are loaded
    /// into the current container before any lookup or display.
    /// </summary>
    public static class CDtMessageBoxHelper
    {
        #region 変数
        /// <summary> MessageBox DIコンテナ 静的変数 </summary>
        private static IDtMessageBoxDIContainer s_container = null;
        /// <summary> 読み込み待ちのMessageDataXmlファイルパスとキャプション </summary>
        private static SortedList<string, string> s_fileNames = new SortedList<string, string>();
        //メソッド制御用ロックオブジェクト
        private static object s_lock = new object();
        #endregion

        #region プロパティ

        /// <summary>
        /// MessageBox DIコンテナ
        /// </summary>
        public static IDtMessageBoxDIContainer MessageBoxDIContainer
        {
            get
            {
                // Creation and loading happen under one lock, so two threads cannot both create a
                // container or both load the same pending file.
                lock (s_lock)
                {
                    // The default implementation is used only when nothing has been assigned yet;
                    // a container set earlier is kept.
                    if (s_container == null)
                    {
                        s_container = new CDtMessageBoxImpl();
                    }
                    // Pending files are loaded on every access while any remain, so files
                    // registered after the first dialog are still picked up on the next call.
                    if (s_fileNames.Count != 0)
                    {
                        fileLoad();
                    }
                }

                // Returned outside the lock, so the caller's call on the container runs unlocked.
                return s_container;
            }
            set
            {
                // Null is ignored silently, so the setter can never put the property back to the
                // default implementation.
                if (value == null)
                {
                    return;
                }

                // Only files still pending go to the new container. Files already loaded into the
                // previous container are not loaded again here.
                s_container = value;
            }
        }

        #endregion

        #region XmlLoad

        /// <summary>
        /// MessageDataXmlファイルをロードします（最初に呼び出される静的関数です）。
        /// </summary>
        /// <param name="i_fileName">MessageDataXmlファイルパス</param>
        /// <param name="i_caption">キャプション</param>
        /// <returns>CDtMessageBoxResultData クラスのインスタンス</returns>
        public static CDtMessageBoxResultData LoadXml(string i_fileName, string i_caption)
        {
            // This only registers the file. Nothing is read until the next access to
            // MessageBoxDIContainer, so a failure in loading the file surfaces there, not here.
            lock (s_lock)
            {
                // Null or empty paths are ignored. A path that is already pending keeps its first
                // caption. The list is cleared after loading, so registering a loaded path again
                // queues it to be loaded once more.
                if (!string.IsNullOrEmpty(i_fileName) && !s_fileNames.ContainsKey(i_fileName))
                {
                    s_fileNames.Add(i_fileName, i_caption);
                }
            }
            // The result is always a new default instance and carries no load outcome.
            return new CDtMessageBoxResultData();
        }
        #endregion

        #region メソッド API
        /// <summary>
        /// 指定のキーからMessageDataオブジェクトを取得します。
        /// </summary>
        /// <param name="i_key">MessageData取得キー(Message_ID)</param>
        /// <param name="args">メッセージに含まれるパラメータ</param>
        /// <returns>
        /// MessageDataオブジェクト。戻り値はMessageDataオブジェクト。
        /// </returns>
        public static CDtMessageData GetMessageData(string i_key, params object[] args)
        {
            // Going through the property ensures pending files are loaded before the lookup.
            return MessageBoxDIContainer.GetMessageData(i_key, args);
        }

        /// <summary>
        /// CDtMessageData メッセージボックスを表示します。
        /// </summary>
        /// <param name="i_window">オーナー</param>
        /// <param name="i_messageData">表示するメッセージオブジェクトを指定します。</param>
        /// <returns>
        /// <para>CDtMessageBoxResultData クラスのインスタンス</para>
        /// <para>ユーザーがメッセージ ボックスで選択したチェックボックスの値、メッセージボックスに表示されたボタンを表す System.Windows.MessageBoxResult 値。</para>
        /// </returns>
        public static CDtMessageBoxResultData ShowMessageBox(Window i_window, CDtMessageData i_messageData)
        {
            // The display overloads pass their arguments straight through. Owner, caption and
            // checkbox handling are left to the container.
            return MessageBoxDIContainer.ShowMessageBox(i_window, i_messageData);
        }

        /// <summary>
        /// CDtMessageData メッセージボックスを表示します。
        /// </summary>
        /// <param name="i_window">オーナー</param>
        /// <param name="i_messageData">表示するメッセージオブジェクトを指定します。</param>
        /// <returns>
        /// <para>CDtMessageBoxResultData クラスのインスタンス</para>
        /// <para>ユーザーがメッセージ ボックスで選択したチェックボックスの値、メッセージボックスに表示されたボタンを表す System.Windows.MessageBoxResult 値。</para>
        /// </returns>
        public static CDtMessageBoxResultData ShowMessageBox(IWin32Window i_window, CDtMessageData i_messageData)
        {
            return MessageBoxDIContainer.ShowMessageBox(i_window, i_messageData);
        }

        /// <summary>
        /// CDtMessageData メッセージボックスを表示します。
        /// </summary>
        /// <param name="i_messageData">表示するメッセージオブジェクトを指定します。</param>
        /// <returns>
        /// <para>CDtMessageBoxResultData クラスのインスタンス</para>
        /// <para>ユーザーがメッセージ ボックスで選択したチェックボックスの値、メッセージボックスに表示されたボタンを表す System.Windows.MessageBoxResult 値。</para>
        /// </returns>
        public static CDtMessageBoxResultData ShowMessageBox(CDtMessageData i_messageData)
        {
            return MessageBoxDIContainer.ShowMessageBox(i_messageData);
        }

        /// <summary>
        /// CDtMessageData メッセージボックスを表示します。
        /// </summary>
        /// <param name="i_ownerWindowHandle">オーナーの構成されたウィンドウのハンドル。</param>
        /// <param name="i_messageData">表示するメッセージオブジェクトを指定します。</param>
        /// <returns>
        /// <para>CDtMessageBoxResultData クラスのインスタンス</para>
        /// <para>ユーザーがメッセージ ボックスで選択したチェックボックスの値、メッセージボックスに表示されたボタンを表す System.Windows.MessageBoxResult 値。</para>
        /// </returns>
        public static CDtMessageBoxResultData ShowMessageBox(IntPtr i_ownerWindowHandle, CDtMessageData i_messageData)
        {
            return MessageBoxDIContainer.ShowMessageBox(i_ownerWindowHandle, i_messageData);
        }

        /// <summary>
        /// CDtMessageData メッセージボックスを表示します。
        /// </summary>
        /// <param name="i_messageData">表示するメッセージオブジェクトを指定します。</param>
        /// <param name="i_caption">ダイアログ ボックスのタイトル バーに表示されるテキスト。</param>
        /// <returns>
        /// <para>CDtMessageBoxResultData クラスのインスタンス</para>
        /// <para>ユーザーがメッセージ ボックスで選択したチェックボックスの値、メッセージボックスに表示されたボタンを表す System.Windows.MessageBoxResult 値。</para>
        /// </returns>
        public static CDtMessageBoxResultData ShowMessageBox(CDtMessageData i_messageData, string i_caption)
        {
            return MessageBoxDIContainer.ShowMessageBox(i_messageData, i_caption);
        }

        /// <summary>
        /// CDtMessageData メッセージボックスを表示します。
        /// </summary>
        /// <param name="i_window">オーナー</param>
        /// <param name="i_messageData">表示するメッセージオブジェクトを指定します。</param>
        /// <param name="i_caption">ダイアログ ボックスのタイトル バーに表示されるテキスト。</param>
        /// <returns>
        /// <para>CDtMessageBoxResultData クラスのインスタンス</para>
        /// <para>ユーザーがメッセージ ボックスで選択したチェックボックスの値、メッセージボックスに表示されたボタンを表す System.Windows.MessageBoxResult 値。</para>
        /// </returns>
        public static CDtMessageBoxResultData ShowMessageBox(Window i_window, CDtMessageData i_messageData, string i_caption)
        {
            return MessageBoxDIContainer.ShowMessageBox(i_window, i_messageData, i_caption);
        }

        /// <summary>
        /// CDtMessageData メッセージボックスを表示します。
        /// </summary>
        /// <param name="i_window">オーナー</param>
        /// <param name="i_messageData">表示するメッセージオブジェクトを指定します。</param>
        /// <param name="i_caption">ダイアログ ボックスのタイトル バーに表示されるテキスト。</param>
        /// <returns>
        /// <para>CDtMessageBoxResultData クラスのインスタンス</para>
        /// <para>ユーザーがメッセージ ボックスで選択したチェックボックスの値、メッセージボックスに表示されたボタンを表す System.Windows.MessageBoxResult 値。</para>
        /// </returns>
        public static CDtMessageBoxResultData ShowMessageBox(IWin32Window i_window, CDtMessageData i_messageData, string i_caption)
        {
            return MessageBoxDIContainer.ShowMessageBox(i_window, i_messageData, i_caption);
        }

        /// <summary>
        /// CDtMessageData メッセージボックスを表示します。
        /// </summary>
        /// <param name="i_ownerWindowHandle">オーナーの構成されたウィンドウのハンドル。</param>
        /// <param name="i_messageData">表示するメッセージオブジェクトを指定します。</param>
        /// <param name="i_caption">ダイアログ ボックスのタイトル バーに表示されるテキスト。</param>
        /// <returns>
        /// <para>CDtMessageBoxResultData クラスのインスタンス</para>
        /// <para>ユーザーがメッセージ ボックスで選択したチェックボックスの値、メッセージボックスに表示されたボタンを表す System.Windows.MessageBoxResult 値。</para>
        /// </returns>
        public static CDtMessageBoxResultData ShowMessageBox(IntPtr i_ownerWindowHandle, CDtMessageData i_messageData, string i_caption)
        {
            return MessageBoxDIContainer.ShowMessageBox(i_ownerWindowHandle, i_messageData, i_caption);
        }
        #endregion

        #region メソッド 専用

        /// <summary>
        /// CDtMessageData メッセージボックスを表示します。
        /// </summary>
        /// <param name="i_window">オーナー</param>
        /// <param name="i_checkBoxDefault">チェックボックスの初期チェック</param>
        /// <param name="i_messageId">表示するメッセージのMessageID</param>
        /// <param name="args">メッセージに含まれるパラメータ</param>
        /// <returns>
        /// <para>CDtMessageBoxResultData クラスのインスタンス</para>
        /// <para>ユーザーがメッセージ ボックスで選択したチェックボックスの値、メッセージボックスに表示されたボタンを表す System.Windows.MessageBoxResult 値。</para>
        /// </returns>
        public static CDtMessageBoxResultData ShowMessageBox(Window i_window, bool i_checkBoxDefault, string i_messageId, params object[] args)
        {
            // The message ID and parameters are handed on unchanged. Lookup and formatting happen
            // in the container after pending files are loaded.
            return MessageBoxDIContainer.ShowMessageBox(i_window, i_checkBoxDefault, i_messageId, args);
        }

        /// <summary>
        /// CDtMessageData メッセージボックスを表示します。
        /// </summary>
        /// <param name="i_window">オーナー</param>
        /// <param name="i_checkBoxDefault">チェックボックスの初期チェック</param>
        /// <param name="i_messageId">表示するメッセージのMessageID</param>
        /// <param name="args">メッセージに含まれるパラメータ</param>
        /// <returns>
        /// <para>CDtMessageBoxResultData クラスのインスタンス</para>
        /// <para>ユーザーがメッセージ ボックスで選択したチェックボックスの値、メッセージボックスに表示されたボタンを表す System.Windows.MessageBoxResult 値。</para>
        /// </returns>
        public static CDtMessageBoxResultData ShowMessageBox(IWin32Window i_window, bool i_checkBoxDefault, string i_messageId, params object[] args)
        {
            return MessageBoxDIContainer.ShowMessageBox(i_window, i_checkBoxDefault, i_messageId, args);
        }

        /// <summary>
        /// CDtMessageData メッセージボックスを表示します。
        /// </summary>
        /// <param name="i_checkBoxDefault">チェックボックスの初期チェック</param>
        /// <param name="i_messageId">表示するメッセージのMessageID</param>
        /// <param name="args">メッセージに含まれるパラメータ</param>
        /// <returns>
        /// <para>CDtMessageBoxResultData クラスのインスタンス</para>
        /// <para>ユーザーがメッセージ ボックスで選択したチェックボックスの値、メッセージボックスに表示されたボタンを表す System.Windows.MessageBoxResult 値。</para>
        /// </returns>
        public static CDtMessageBoxResultData ShowMessageBox(bool i_checkBoxDefault, string i_messageId, params object[] args)
        {
            return MessageBoxDIContainer.ShowMessageBox(i_checkBoxDefault, i_messageId, args);
        }

        /// <summary>
        /// CDtMessageData メッセージボックスを表示します。
        /// </summary>
        /// <param name="i_ownerWindowHandle">オーナーの構成されたウィンドウのハンドル。</param>
        /// <param name="i_checkBoxDefault">チェックボックスの初期チェック</param>
        /// <param name="i_messageId">表示するメッセージのMessageID</param>
        /// <param name="args">メッセージに含まれるパラメータ</param>
        /// <returns>
        /// <para>CDtMessageBoxResultData クラスのインスタンス</para>
        /// <para>ユーザーがメッセージ ボックスで選択したチェックボックスの値、メッセージボックスに表示されたボタンを表す System.Windows.MessageBoxResult 値。</para>
        /// </returns>
        public static CDtMessageBoxResultData ShowMessageBox(IntPtr i_ownerWindowHandle, bool i_checkBoxDefault, string i_messageId, params object[] args)
        {
            return MessageBoxDIContainer.ShowMessageBox(i_ownerWindowHandle, i_checkBoxDefault, i_messageId, args);
        }


        /// <summary>
        /// CDtMessageData メッセージボックスを表示します。
        /// </summary>
        /// <param name="i_window">オーナー</param>
        /// <param name="i_caption">ダイアログ ボックスのタイトル バーに表示されるテキスト。</param>
        /// <param name="i_checkBoxDefault">チェックボックスの初期チェック</param>
        /// <param name="i_messageId">表示するメッセージのMessageID</param>
        /// <param name="args">メッセージに含まれるパラメータ</param>
        /// <returns>
        /// <para>CDtMessageBoxResultData クラスのインスタンス</para>
        /// <para>ユーザーがメッセージ ボックスで選択したチェックボックスの値、メッセージボックスに表示されたボタンを表す System.Windows.MessageBoxResult 値。</para>
        /// </returns>
        public static CDtMessageBoxResultData ShowMessageBox(Window i_window, string i_caption, bool i_checkBoxDefault, string i_messageId, params object[] args)
        {
            return MessageBoxDIContainer.ShowMessageBox(i_window, i_caption, i_checkBoxDefault, i_messageId, args);
        }

        /// <summary>
        /// CDtMessageData メッセージボックスを表示します。
        /// </summary>
        /// <param name="i_window">オーナー</param>
        /// <param name="i_caption">ダイアログ ボックスのタイトル バーに表示されるテキスト。</param>
        /// <param name="i_checkBoxDefault">チェックボックスの初期チェック</param>
        /// <param name="i_messageId">表示するメッセージのMessageID</param>
        /// <param name="args">メッセージに含まれるパラメータ</param>
        /// <returns>
        /// <para>CDtMessageBoxResultData クラスのインスタンス</para>
        /// <para>ユーザーがメッセージ ボックスで選択したチェックボックスの値、メッセージボックスに表示されたボタンを表す System.Windows.MessageBoxResult 値。</para>
        /// </returns>
        public static CDtMessageBoxResultData ShowMessageBox(IWin32Window i_window, string i_caption, bool i_checkBoxDefault, string i_messageId, params object[] args)
        {
            return MessageBoxDIContainer.ShowMessageBox(i_window, i_caption, i_checkBoxDefault, i_messageId, args);
        }

        /// <summary>
        /// CDtMessageData メッセージボックスを表示します。
        /// </summary>
        /// <param name="i_caption">ダイアログ ボックスのタイトル バーに表示されるテキスト。</param>
        /// <param name="i_checkBoxDefault">チェックボックスの初期チェック</param>
        /// <param name="i_messageId">表示するメッセージのMessageID</param>
        /// <param name="args">メッセージに含まれるパラメータ</param>
        /// <returns>
        /// <para>CDtMessageBoxResultData クラスのインスタンス</para>
        /// <para>ユーザーがメッセージ ボックスで選択したチェックボックスの値、メッセージボックスに表示されたボタンを表す System.Windows.MessageBoxResult 値。</para>
        /// </returns>
        public static CDtMessageBoxResultData ShowMessageBox(string i_caption, bool i_checkBoxDefault, string i_messageId, params object[] args)
        {
            return MessageBoxDIContainer.ShowMessageBox(i_caption, i_checkBoxDefault, i_messageId, args);
        }

        /// <summary>
        /// CDtMessageData メッセージボックスを表示します。
        /// </summary>
        /// <param name="i_ownerWindowHandle">オーナーの構成されたウィンドウのハンドル。</param>
        /// <param name="i_caption">ダイアログ ボックスのタイトル バーに表示されるテキスト。</param>
        /// <param name="i_checkBoxDefault">チェックボックスの初期チェック</param>
        /// <param name="i_messageId">表示するメッセージのMessageID</param>
        /// <param name="args">メッセージに含まれるパラメータ</param>
        /// <returns>
        /// <para>CDtMessageBoxResultData クラスのインスタンス</para>
        /// <para>ユーザーがメッセージ ボックスで選択したチェックボックスの値、メッセージボックスに表示されたボタンを表す System.Windows.MessageBoxResult 値。</para>
        /// </returns>
        public static CDtMessageBoxResultData ShowMessageBox(IntPtr i_ownerWindowHandle, string i_caption, bool i_checkBoxDefault, string i_messageId, params object[] args)
        {
            return MessageBoxDIContainer.ShowMessageBox(i_ownerWindowHandle, i_caption, i_checkBoxDefault, i_messageId, args);
        }

        /// <summary>
        /// CDtMessageDataメッセージボックスを表示します。
        /// </summary>
        /// <param name="i_modelessCustomMessage">true: 非同期処理, false: 同期処理</param>
        /// <param name="i_checkBoxDefault">true: チェック状態</param>
        /// <param name="i_messageData">メッセージデータ</param>
        /// <returns>CDtMessageBoxResultData クラスのインスタンス</returns>
        public static CDtMessageBoxResultData ShowMessageBox(bool i_checkBoxDefault, CDtMessageData i_messageData, bool i_modelessCustomMessage)
        {
            return MessageBoxDIContainer.ShowMessageBox(i_checkBoxDefault, i_messageData, i_modelessCustomMessage);
        }

        /// <summary>
        /// CDtMessageDataメッセージボックスを表示します。
        /// </summary>
        /// <param name="i_modelessCustomMessage">true: 非同期処理, false: 同期処理</param>
        /// <param name="i_checkBoxDefault">true: チェック状態</param>
        /// <param name="i_messageId">任意のメッセージID</param>
        /// <param name="i_messageData">メッセージデータ</param>
        /// <returns>CDtMessageBoxResultData クラスのインスタンス</returns>
        public static CDtMessageBoxResultData ShowMessageBox(bool i_checkBoxDefault, CDtMessageData i_messageData, bool i_modelessCustomMessage, string i_messageId)
        {
            return MessageBoxDIContainer.ShowMessageBox(i_checkBoxDefault, i_messageData, i_modelessCustomMessage, i_messageId);
        }


        #endregion

        #region メソッド 内部

        /// <summary>
        /// 登録済みのMessageDataXmlファイルをDIコンテナにロードします。
        /// </summary>
        private static void fileLoad()
        {
            // Must run under s_lock, and the getter calls it inside its lock. If any load throws,
            // the finally still clears the list, so the remaining files are dropped without being
            // loaded and the exception propagates out of the getter.
            try
            {
                // The list is cleared only after the loop, because changing a SortedList while
                // enumerating its keys throws.
                foreach (string fileName in s_fileNames.Keys)
                {
                    // Each file is loaded with the caption given when it was registered.
                    s_container.LoadXml(fileName, s_fileNames[fileName]);
                }
            }
            finally
            {
                // 読み込み後、登録済みファイル名をクリアする
                s_fileNames.Clear();
            }
        }

        #endregion

    }
}
