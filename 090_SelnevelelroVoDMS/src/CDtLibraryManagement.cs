/*
 * Lets callers open the library management dialog and subscribe to the events that dialog raises
 * through the internal Execute methods: a connection test, a register, change or delete of library
 * information, or a library being detached. ShowDialog passes this instance to the dialog as its
 * LibraryManagement. Handlers attached before the call therefore receive the events, with the
 * dialog window as sender.
 */
using System.Windows;

namespace Selnevel.elroVo.DMS
{

    /// <summary>
    /// Library管理管理画面を開くために利用します。
    /// </summary>
    public class CDtLibraryManagement
    {

        #region event
        /// <summary>LibraryにAccessし、接続を試みた際に呼び出されます。</summary>
        public event System.EventHandler<CDtLibraryEventArgs> LibraryTryConnectedHandler;

        /// <summary>Libraryの情報を登録、変更、削除した際に呼び出されます。</summary>
        public event System.EventHandler<CDtLibraryEventArgs> LibraryUpdatedHandler;

        /// <summary>LibraryをDMSから切り離した際に呼び出されます。</summary>
        public event System.EventHandler<CDtLibraryEventArgs> LibraryDeletedHandler;
        #endregion

        #region method

        /// <summary>Libraryの削除イベントを発火させます。</summary>
        /// <param name="i_window">送信元ウィンドウ</param>
        /// <param name="i_libraryData">イベント発火要因となった削除した情報</param>
        internal void ExecuteLibraryDeleted(Window i_window, CDtLibraryData i_libraryData)
        {
            // Nothing is raised when no handler is attached, and the args object is built only
            // when there is one.
            if (LibraryDeletedHandler != null)
            {
                CDtLibraryEventArgs args = new CDtLibraryEventArgs();
                args.LibraryData = i_libraryData;
                // The sender is the window passed in, not this CDtLibraryManagement, so handlers
                // identify the instance only through their own subscription.
                LibraryDeletedHandler(i_window, args);
            }
        }

        /// <summary>Libraryの接続テストイベントを発火させます。</summary>
        /// <param name="i_window">送信元ウィンドウ</param>
        /// <param name="i_libraryData">イベント発火要因となった接続テストを行った情報</param>
        internal void ExecuteLibraryTryConnected(Window i_window, CDtLibraryData i_libraryData)
        {
            if (LibraryTryConnectedHandler != null)
            {
                CDtLibraryEventArgs args = new CDtLibraryEventArgs();
                args.LibraryData = i_libraryData;
                LibraryTryConnectedHandler(i_window, args);
            }
        }

        /// <summary>Libraryの変更イベントを発火させます。</summary>
        /// <param name="i_window">送信元ウィンドウ</param>
        /// <param name="i_libraryData">イベント発火要因となった変更した情報</param>
        /// <param name="i_libraryUpdateType">変更タイプ</param>
        internal void ExecuteLibraryUpdated(Window i_window, CDtLibraryData i_libraryData, DtLibraryUpdateType i_libraryUpdateType)
        {
            if (LibraryUpdatedHandler != null)
            {
                CDtLibraryEventArgs args = new CDtLibraryEventArgs();
                args.LibraryData = i_libraryData;
                // Only the update event sets LibraryUpdateType; args for the other two events keep
                // that property's default value.
                args.LibraryUpdateType = i_libraryUpdateType;
                LibraryUpdatedHandler(i_window, args);
            }
        }

        /// <summary>
        /// Library管理管理画面を開きます。 
        /// 引数parentにnullを指定した場合は、親となる画面が画面中央で表示されます。
        /// Library管理管理画面表示後に、この関数を呼び出しライブラリ管理をキャンセルした場合は0が返されます。
        /// 登録、変更、削除が行われた場合は1が返されます。
        /// その他の場合は、-1が返されます。
        /// </summary>
        /// <param name="parent">親となる画面</param>
        /// <returns>実行結果が返されます。</returns>
        public int ShowDialog(Window parent)
        {
            // This instance is handed to the dialog so that its Execute calls reach the handlers
            // subscribed here. Subscribe before calling, because the call returns only after the
            // dialog closes.
            bool? result = new CDtLibraryManagementDialog()
            {
                Owner = parent,
                LibraryManagement = this,
            }.ShowDialog();

            if (!result.HasValue)
            {
                return -1;
            }
            else if (result.Value)
            {
                return 1;
            }
            else
            {
                return 0;
            }

        }
        #endregion

        #region property

        /// <summary>削除時間設定有無フラグ</summary>
        private bool m_isRecyclerAccessRightAndDeleteTimeWarningMessages;

        /// <summary>
        /// 削除時間設定有無フラグ
        /// true:確認する、false:確認しない
        /// </summary>
        public bool IsRecyclerAccessRightAndDeleteTimeWarningMessages
        {
            get
            {
                // Stored with no check; anything holding this instance, including the dialog
                // through LibraryManagement, can read the flag while the dialog is open.
                return this.m_isRecyclerAccessRightAndDeleteTimeWarningMessages;
            }
            set
            {
                this.m_isRecyclerAccessRightAndDeleteTimeWarningMessages = value;
            }
        }

        #endregion

    }

    /// <summary>
    /// Libraryイベントへ渡すEventArgsクラスです。
    /// </summary>
    public class CDtLibraryEventArgs : System.EventArgs
    {

        #region property
        /// <summary>ライブラリデータ</summary>
        public CDtLibraryData LibraryData { get; internal set; }

        /// <summary>ライブラリ更新タイプ</summary>
        public DtLibraryUpdateType LibraryUpdateType { get; set; }
        #endregion

        #region construct
        /// <summary>コンストラクタ</summary>
        internal CDtLibraryEventArgs()
        {
        }

        #endregion

    }

}
