using System;
using System.Windows;
using System.Windows.Media;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ダイアログデータを扱うインタフェースクラスです。
    /// </summary>
    public class CDtDialogData
    {
        //親ウィンドウ
        private Window m_owner;
        //親ウィンドウハンドル
        private long m_ownerWindowHandle;

        //親ウィンドウ情報
        private CDtBrowserDialogOwnerWindowInfo m_browserDialogOwnerWindowInfo;

        //タイトル
        private String m_title;
        //アイコン
        private ImageSource m_icon;

        /// <summary>
        /// イベント。
        /// 表示完了後にこのイベントが発生する。
        /// 非モーダルダイアログでのみ使用可能。
        /// Object(ダイアログID),EventArgs(None)
        /// \note Object(ダイアログID)で、どのダイアログかを判断する。
        /// </summary>
        private EventHandler m_closedEventHandler;
        /// <summary>
        /// ダイアログ、個別に異なるデータ
        /// \note 何のデータのこの変数に格納するのかは、ダイアログ毎に決める。
        /// </summary>
        private Object m_individualData;

        /// <summary>
        /// 親ウィンドウ
        /// </summary>
        public Window Owner
        {
            // Each constructor fills exactly one of Owner, OwnerWindowHandle and
            // BrowserDialogOwnerWindowInfo. The other two keep their defaults of null or 0, so
            // readers must check which one was supplied.
            get { return m_owner; }
        }

        /// <summary>
        /// 親ウィンドウハンドル
        /// </summary>
        public long OwnerWindowHandle
        {
            // A handle of 0 means either that a handle constructor was not used or that 0 was
            // passed; the two cases cannot be told apart.
            get { return m_ownerWindowHandle; }
        }

        /// <summary>
        /// 親ウィンドウ情報
        /// </summary>
        public CDtBrowserDialogOwnerWindowInfo BrowserDialogOwnerWindowInfo
        {
            get { return m_browserDialogOwnerWindowInfo; }
        }

        /// <summary>
        /// タイトル
        /// </summary>
        public String Title
        {
            get { return m_title; }
        }

        /// <summary>
        /// アイコン
        /// </summary>
        public ImageSource Icon
        {
            get { return m_icon; }
        }

        /// <summary>
        /// eventイベント。
        /// 表示完了後にこのeventイベントが発生する。
        /// 非モーダルダイアログでのみ使用可能。
        /// Object(ダイアログID),EventArgs(None)
        /// </summary>
        public EventHandler ClosedEventHandler
        {
            // This is a plain delegate, not an event. It is null unless a five-argument
            // constructor was used, and whoever closes a modeless dialog must invoke it and check
            // for null.
            get { return m_closedEventHandler; }
        }

        /// <summary>
        /// ダイアログ、個別に異なるデータ
        /// </summary>
        public Object IndividualData
        {
            // The content is agreed per dialog, and readers cast it themselves. It is null for the
            // three-argument constructors.
            get { return m_individualData; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtDialogData()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_owner">親ウィンドウ</param>
        /// <param name="i_title">タイトル</param>
        /// <param name="i_icon">アイコン</param>
        public CDtDialogData(Window i_owner, String i_title, ImageSource i_icon)
        {
            // Every field is assigned only in constructors and there are no setters, so the data
            // is fixed once built.
            m_owner = i_owner;
            m_title = i_title;
            m_icon = i_icon;
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_owner">親ウィンドウ</param>
        /// <param name="i_title">タイトル</param>
        /// <param name="i_icon">アイコン</param>
        /// <param name="i_individualData">ダイアログ、個別に異なるデータ</param>
        public CDtDialogData(Window i_owner, String i_title, ImageSource i_icon, Object i_individualData)
        {
            m_owner = i_owner;
            m_title = i_title;
            m_icon = i_icon;
            m_individualData = i_individualData;
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_owner">親ウィンドウ</param>
        /// <param name="i_title">タイトル</param>
        /// <param name="i_icon">アイコン</param>
        /// <param name="i_closedEventHandler">
        /// eventイベント。
        /// 表示完了後にこのeventイベントが発生する。
        /// 非モーダルダイアログでのみ使用可能。
        /// Object(ダイアログID),EventArgs(None)
        /// </param>
        /// <param name="i_individualData">ダイアログ、個別に異なるデータ</param>
        public CDtDialogData(Window i_owner,
                             String i_title,
                             ImageSource i_icon,
                             EventHandler i_closedEventHandler,
                             Object i_individualData)
        {
            m_owner = i_owner;
            m_title = i_title;
            m_icon = i_icon;
            m_closedEventHandler = i_closedEventHandler;
            m_individualData = i_individualData;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_ownerWindowHandle">親ウィンドウハンドル</param>
        /// <param name="i_title">タイトル</param>
        /// <param name="i_icon">アイコン</param>
        public CDtDialogData(long i_ownerWindowHandle, String i_title, ImageSource i_icon)
        {
            // A long holds a pointer-sized window handle in both 32- and 64-bit processes.
            m_ownerWindowHandle = i_ownerWindowHandle;
            m_title = i_title;
            m_icon = i_icon;
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_ownerWindowHandle">親ウィンドウハンドル</param>
        /// <param name="i_title">タイトル</param>
        /// <param name="i_icon">アイコン</param>
        /// <param name="i_individualData">ダイアログ、個別に異なるデータ</param>
        public CDtDialogData(long i_ownerWindowHandle, String i_title, ImageSource i_icon, Object i_individualData)
        {
            m_ownerWindowHandle = i_ownerWindowHandle;
            m_title = i_title;
            m_icon = i_icon;
            m_individualData = i_individualData;
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_ownerWindowHandle">親ウィンドウハンドル</param>
        /// <param name="i_title">タイトル</param>
        /// <param name="i_icon">アイコン</param>
        /// <param name="i_closedEventHandler">
        /// eventイベント。
        /// 表示完了後にこのeventイベントが発生する。
        /// 非モーダルダイアログでのみ使用可能。
        /// Object(ダイアログID),EventArgs(None)
        /// </param>
        /// <param name="i_individualData">ダイアログ、個別に異なるデータ</param>
        public CDtDialogData(long i_ownerWindowHandle,
                             String i_title,
                             ImageSource i_icon,
                             EventHandler i_closedEventHandler,
                             Object i_individualData)
        {
            m_ownerWindowHandle = i_ownerWindowHandle;
            m_title = i_title;
            m_icon = i_icon;
            m_closedEventHandler = i_closedEventHandler;
            m_individualData = i_individualData;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_browserDialogOwnerWindowInfo">親ウィンドウ情報</param>
        /// <param name="i_title">タイトル</param>
        /// <param name="i_icon">アイコン</param>
        public CDtDialogData(CDtBrowserDialogOwnerWindowInfo i_browserDialogOwnerWindowInfo, String i_title, ImageSource i_icon)
        {
            // In this form both Owner and OwnerWindowHandle stay unset, so dialogs must take their
            // owner from the info object.
            m_browserDialogOwnerWindowInfo = i_browserDialogOwnerWindowInfo;
            m_title = i_title;
            m_icon = i_icon;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_browserDialogOwnerWindowInfo">親ウィンドウ情報</param>
        /// <param name="i_title">タイトル</param>
        /// <param name="i_icon">アイコン</param>
        /// <param name="i_individualData">ダイアログ、個別に異なるデータ</param>
        public CDtDialogData(CDtBrowserDialogOwnerWindowInfo i_browserDialogOwnerWindowInfo, String i_title, ImageSource i_icon, Object i_individualData)
        {
            m_browserDialogOwnerWindowInfo = i_browserDialogOwnerWindowInfo;
            m_title = i_title;
            m_icon = i_icon;
            m_individualData = i_individualData;
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_browserDialogOwnerWindowInfo">親ウィンドウ情報</param>
        /// <param name="i_title">タイトル</param>
        /// <param name="i_icon">アイコン</param>
        /// <param name="i_closedEventHandler">
        /// eventイベント。
        /// 表示完了後にこのeventイベントが発生する。
        /// 非モーダルダイアログでのみ使用可能。
        /// Object(ダイアログID),EventArgs(None)
        /// </param>
        /// <param name="i_individualData">ダイアログ、個別に異なるデータ</param>
        public CDtDialogData(CDtBrowserDialogOwnerWindowInfo i_browserDialogOwnerWindowInfo,
                             String i_title,
                             ImageSource i_icon,
                             EventHandler i_closedEventHandler,
                             Object i_individualData)
        {
            m_browserDialogOwnerWindowInfo = i_browserDialogOwnerWindowInfo;
            m_title = i_title;
            m_icon = i_icon;
            m_closedEventHandler = i_closedEventHandler;
            m_individualData = i_individualData;
        }
    }
}
