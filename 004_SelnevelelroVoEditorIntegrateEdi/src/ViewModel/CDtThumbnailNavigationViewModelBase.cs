/*
 * Keeps a thumbnail view model on each page of the document and decides which thumbnails may
 * create images and which are on screen. The constructor attaches a CDtThumbnailViewModel to every
 * page's Data under THUMBNAIL_PAGE_DATA and subscribes to page, document, status and
 * navigation-tab changes. Each of those changes recomputes m_enableImageCreate. Once the view runs
 * InitializeThumbnailNavigation, scroll and item events recompute the visible index range
 * (m_firstItemIndex to m_lastItemIndex), and setDisplayPages passes that range and the image flag
 * to each thumbnail. Mouse commands arm a drag that starts once the pointer moves past the system
 * drag distance; drag events go to a lazily created executor together with the visible range.
 * Document-change notifications that arrive on another thread are marshalled to the recorded UI
 * dispatcher and tracked under a lock, so that Dispose can abort them.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.SystemSettings;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    /// Thumbnail navigation view and view model connection class
    /// </summary>
    public class CDtThumbnailNavigationViewModelBase : CDtViewModelBase, IDisposable
    {
        #region 定数

        /// <summary>自動スクロール領域の大きさ</summary>
        public const int AUTO_SCROLLABLE_AREA_SIZE = 15;

        /// <summary>サムネ情報を取得する際のDataディクショナリのキー</summary>
        public const string THUMBNAIL_PAGE_DATA = "THUMBNAIL_PAGE_DATA";

        #endregion 定数

        #region メンバ変数

        /// <summary>CommonStatusViewModel</summary>
        private CDtCommonStatusViewModel m_commonStatusViewModel;

        /// <summary>エディタパラメータ</summary>
        private CDtEditorParameter m_editorParameter;

        /// <summary>画面上にItem情報を描画できる先頭Itemインデックス</summary>
        private int m_firstItemIndex;

        /// <summary>画面上にItem情報を描画できる最終Itemインデックス</summary>
        private int m_lastItemIndex;

        /// <summary>ドラッグ開始マウス位置</summary>
        private Point m_mouseLeftClickPosition;

        /// <summary>マウスの左ボタン押下フラグ</summary>
        private bool m_isMouseLeftDown;

        /// <summary>Itemが存在しない位置でマウスボタンダウンしたかを表すフラグ</summary>
        private bool m_isOutofPageMouseDown;

        /// <summary>OperationのDispatcher</summary>
        private Dispatcher _uiDispatcher;

        /// <summary>SelectedItemを元に戻す処理実施中を表す</summary>
        private bool m_restoreSelectedItemFlug;

        /// <summary>View の初期化が終了したかどうか</summary>
        private bool m_initialied = false;

        /// <summary>画像作成が可能かどうか</summary>
        private bool m_enableImageCreate;

        /// <summary>dispose operetion flag</summary>
        private bool m_isDisposed = false;

        /// <summary>ページ寸法最長の値</summary>
        private double m_pageLongLength;

        /// <summary>initializeThumbnailNavigationCommand</summary>
        private CDtIntegrateRelayCommand m_initializeThumbnailNavigation;

        /// <summary>UpdateThumbnailImageCommand</summary>
        private CDtIntegrateRelayCommand m_updateThumbnailImageCommand;

        /// <summary>ItemsChangedCommand</summary>
        private CDtIntegrateRelayCommand m_itemsChangedCommand;

        /// <summary>ResetAllThumbnailImageCommand</summary>
        private CDtIntegrateRelayCommand m_resetAllThumbnailImageCommand;

        /// <summary>NotifyDocumentChangeCommand</summary>
        private CDtRelayCommand m_notifyDocumentChangeCommand;

        /// <summary>SelectionChangedCommand</summary>
        private CDtIntegrateRelayCommand m_selectionChangedCommand;

        /// <summary>CurrentPageIndexChangeCommand</summary>
        private CDtIntegrateRelayCommand m_currentPageIndexChangeCommand;

        /// <summary>BringIntoViewCurrentPageCommand</summary>
        private CDtIntegrateRelayCommand m_bringIntoViewCurrentPageCommand;

        /// <summary>DragReadyCommand</summary>
        private CDtIntegrateRelayCommand m_dragReadyCommand;

        /// <summary>MouseButtonDownCommand</summary>
        private CDtIntegrateRelayCommand m_mouseButtonDownCommand;

        /// <summary>MouseButtonUpCommand</summary>
        private CDtIntegrateRelayCommand m_mouseButtonUpCommand;

        /// <summary>CancelDragReadyCommand</summary>
        private CDtIntegrateRelayCommand m_cancelDragReadyCommand;

        /// <summary>MouseMoveCommand</summary>
        private CDtIntegrateRelayCommand m_mouseMoveCommand;

        /// <summary>#DragEnterCommand</summary>
        private CDtIntegrateRelayCommand m_dragEnterCommand;

        /// <summary>#DragLeaveCommand</summary>
        private CDtIntegrateRelayCommand m_dragLeaveCommand;

        /// <summary>#DragOverCommand</summary>
        private CDtIntegrateRelayCommand m_dragOverCommand;

        /// <summary>#GiveFeedbackCommand</summary>
        private CDtIntegrateRelayCommand m_giveFeedbackCommand;

        /// <summary>#DropCommand</summary>
        private CDtIntegrateRelayCommand m_dropCommand;

        /// <summary>DragDropExcutor</summary>
        private CDtThumbnailNavigationDragDropExcutor _dragDropExcutor;
        #endregion メンバ変数

        #region プロパティー

        /// <summary>
        /// Gets or sets CommonStatusViewModel when binding is valid, the notification is done
        /// </summary>
        public CDtCommonStatusViewModel CommonStatusViewModel
        {
            get
            {
                return m_commonStatusViewModel;
            }

            // Only the public constructor assigns this. The notification fires only when the new
            // value differs by object.Equals, so assigning the same instance again raises nothing.
            private set
            {
                if (!object.Equals(m_commonStatusViewModel, value))
                {
                    m_commonStatusViewModel = value;
                    NotifyPropertyChanged("CommonStatusViewModel");
                }
            }
        }

        /// <summary>
        /// Gets or sets ページ寸法最長の値
        /// </summary>
        public double PageLongLength
        {
            get
            {
                return m_pageLongLength;
            }

            // calcThumbnailMinWidth writes the widest thumbnail ItemWidth here. Both doubles are
            // boxed and compared by value, so recalculating to the same width raises no
            // PropertyChanged.
            set
            {
                if (!object.Equals(m_pageLongLength, value))
                {
                    m_pageLongLength = value;
                    NotifyPropertyChanged("PageLongLength");
                }
            }
        }

        /// <summary>
        /// Gets the initializeThumbnailNavigationCommand
        /// </summary>
        public ICommand InitializeThumbnailNavigation
        {
            get
            {
                // Each command is built on first read and then reused, so every binding to the
                // property shares one instance. This is the step that sets m_initialied. Until it
                // has run, canNotifyDocumentChangeExcute, isEnabled and switchEnableImageCreate
                // all report false.
                if (m_initializeThumbnailNavigation == null)
                {
                    m_initializeThumbnailNavigation = new CDtIntegrateRelayCommand(
                        new Action<object>(initializeThumbnailNavigation),
                        false);
                }

                return m_initializeThumbnailNavigation;
            }
        }

        /// <summary>
        /// Gets the UpdateThumbnailImageCommand
        /// </summary>
        public ICommand UpdateThumbnailImageCommand
        {
            get
            {
                if (m_updateThumbnailImageCommand == null)
                {
                    // Recomputes the visible range and pushes the display and image flags. Unlike
                    // ItemsChangedCommand, it does not recompute PageLongLength.
                    m_updateThumbnailImageCommand = new CDtIntegrateRelayCommand(
                        new Action<object>(updateThumbnailImageExecute),
                        false);
                }

                return m_updateThumbnailImageCommand;
            }
        }

        /// <summary>
        /// Gets the ItemsChangedCommand
        /// </summary>
        public ICommand ItemsChangedCommand
        {
            get
            {
                if (m_itemsChangedCommand == null)
                {
                    // Among the public commands in this class, only this one is given a
                    // can-execute predicate. It is canItemsChangeCommandExecute, which defers to
                    // isEnabled. The command is also handed CommonStatusViewModel as it stands
                    // when the getter first runs.
                    m_itemsChangedCommand = new CDtIntegrateRelayCommand(
                        new Action<object>(itemsChangeCommandExecute),
                        new Predicate<object>(canItemsChangeCommandExecute),
                        CommonStatusViewModel,
                        false);
                }

                return m_itemsChangedCommand;
            }
        }

        /// <summary>
        /// Gets the ResetAllThumbnailImageCommand
        /// </summary>
        public ICommand ResetAllThumbnailImageCommand
        {
            get
            {
                if (m_resetAllThumbnailImageCommand == null)
                {
                    // Asks every page that has a thumbnail to redraw its image, whatever the
                    // current visible range is.
                    m_resetAllThumbnailImageCommand = new CDtIntegrateRelayCommand(
                        new Action<object>(resetAllThumbnailImageExecute),
                        false);
                }

                return m_resetAllThumbnailImageCommand;
            }
        }

        /// <summary>
        /// Gets the NotifyDocumentChangeCommandExecuteCommand
        /// </summary>
        private ICommand notifyDocumentChangeCommand
        {
            get
            {
                // This command is private and reaches the outside only through the constructor,
                // which adds it to the document view model's NotifyDocumentChangeCommandList. Its
                // predicate allows execution only after initialization.
                if (m_notifyDocumentChangeCommand == null)
                {
                    m_notifyDocumentChangeCommand = new CDtRelayCommand(
                        new Action<object>(notifyDocumentChangeExcute),
                        new Predicate<object>(canNotifyDocumentChangeExcute));
                }

                return m_notifyDocumentChangeCommand;
            }
        }

        /// <summary>
        /// Gets the SelectionChangedCommand
        /// </summary>
        public ICommand SelectionChangedCommand
        {
            get
            {
                if (m_selectionChangedCommand == null)
                {
                    // Expects the thumbnail ListView as its parameter. Any other value is ignored
                    // by selectionChangedExecute.
                    m_selectionChangedCommand = new CDtIntegrateRelayCommand(
                        new Action<object>(selectionChangedExecute),
                        false);
                }

                return m_selectionChangedCommand;
            }
        }

        /// <summary>
        /// Gets CurrentPageIndexChangeCommand
        /// </summary>
        public ICommand CurrentPageIndexChangeCommand
        {
            get
            {
                if (m_currentPageIndexChangeCommand == null)
                {
                    // Unlike the neighbouring commands, this one is built with
                    // CommonStatusViewModel and without the trailing false argument.
                    m_currentPageIndexChangeCommand = new CDtIntegrateRelayCommand(
                        new Action<object>(currentPageIndexChangeExecute),
                        CommonStatusViewModel);
                }

                return m_currentPageIndexChangeCommand;
            }
        }

        /// <summary>
        /// Gets the BringIntoViewCurrentPageCommand
        /// </summary>
        public ICommand BringIntoViewCurrentPageCommand
        {
            get
            {
                if (m_bringIntoViewCurrentPageCommand == null)
                {
                    m_bringIntoViewCurrentPageCommand = new CDtIntegrateRelayCommand(
                        new Action<object>(bringIntoViewCurrentPageExecute),
                        false);
                }

                return m_bringIntoViewCurrentPageCommand;
            }
        }

        /// <summary>
        /// Gets the DragReadyCommand
        /// </summary>
        public ICommand DragReadyCommand
        {
            get
            {
                if (m_dragReadyCommand == null)
                {
                    // Arms a possible drag when the left button goes down on a thumbnail. The
                    // parameter must be the ScrollViewer.
                    m_dragReadyCommand = new CDtIntegrateRelayCommand(new Action<object>(dragReadyCommandExecute), false);
                }

                return m_dragReadyCommand;
            }
        }

        /// <summary>
        /// Gets the MouseButtonDownCommand
        /// </summary>
        public ICommand MouseButtonDownCommand
        {
            get
            {
                if (m_mouseButtonDownCommand == null)
                {
                    // The lambda only forwards to mouseButtonDownCommandExecute. This command and
                    // MouseButtonUpCommand are built without the trailing false argument that most
                    // other commands pass.
                    m_mouseButtonDownCommand = new CDtIntegrateRelayCommand(
                        (parameter) =>
                        {
                            mouseButtonDownCommandExecute(parameter);
                        });
                }

                return m_mouseButtonDownCommand;
            }
        }

        /// <summary>
        /// Gets the MouseButtonUpCommand
        /// </summary>
        public ICommand MouseButtonUpCommand
        {
            get
            {
                if (m_mouseButtonUpCommand == null)
                {
                    m_mouseButtonUpCommand = new CDtIntegrateRelayCommand(
                        (parameter) =>
                        {
                            mouseButtonUpCommandExecute(parameter);
                        });
                }

                return m_mouseButtonUpCommand;
            }
        }

        /// <summary>
        /// Gets the CancelDragReadyCommand
        /// </summary>
        public ICommand CancelDragReadyCommand
        {
            get
            {
                if (m_cancelDragReadyCommand == null)
                {
                    // Disarms the drag that DragReadyCommand set up, so that later mouse moves no
                    // longer start one.
                    m_cancelDragReadyCommand = new CDtIntegrateRelayCommand(new Action<object>(cancelDragReadyCommandExecute), false);
                }

                return m_cancelDragReadyCommand;
            }
        }

        /// <summary>
        /// Gets the MouseMoveCommand
        /// </summary>
        public ICommand MouseMoveCommand
        {
            get
            {
                if (m_mouseMoveCommand == null)
                {
                    // Every mouse move arrives here. A drag begins only when m_isMouseLeftDown was
                    // set by DragReadyCommand.
                    m_mouseMoveCommand = new CDtIntegrateRelayCommand(
                        (parameter) =>
                        {
                            mouseMoveCommandExecute(parameter);
                        },
                        false);
                }

                return m_mouseMoveCommand;
            }
        }

        /// <summary>
        /// Gets the DragEnterCommand
        /// </summary>
        public ICommand DragEnterCommand
        {
            get
            {
                if (m_dragEnterCommand == null)
                {
                    // DragEnter, DragLeave, GiveFeedback, Drop and DragOver all forward to
                    // DragDropExcutor. The ones that use layout also pass the current visible
                    // range.
                    m_dragEnterCommand = new CDtIntegrateRelayCommand(
                        (parameter) =>
                        {
                            dragEnterCommandExecute(parameter);
                        },
                        false);
                }

                return m_dragEnterCommand;
            }
        }

        /// <summary>
        /// Gets the DragLeaveCommand
        /// </summary>
        public ICommand DragLeaveCommand
        {
            get
            {
                if (m_dragLeaveCommand == null)
                {
                    m_dragLeaveCommand = new CDtIntegrateRelayCommand(
                        (parameter) =>
                        {
                            dragLeaveCommandExecute(parameter);
                        },
                        false);
                }

                return m_dragLeaveCommand;
            }
        }

        /// <summary>
        /// Gets the GiveFeedbackCommand
        /// </summary>
        public ICommand GiveFeedbackCommand
        {
            get
            {
                if (m_giveFeedbackCommand == null)
                {
                    m_giveFeedbackCommand = new CDtIntegrateRelayCommand(
                        (parameter) =>
                        {
                            giveFeedbackCommandExecute(parameter);
                        },
                        false);
                }

                return m_giveFeedbackCommand;
            }
        }

        /// <summary>
        /// Gets the DropCommand
        /// </summary>
        public ICommand DropCommand
        {
            get
            {
                if (m_dropCommand == null)
                {
                    // Drop is also built without the trailing false argument, like the mouse
                    // button commands.
                    m_dropCommand = new CDtIntegrateRelayCommand(
                        (parameter) =>
                        {
                            dropCommandExecute(parameter);
                        });
                }

                return m_dropCommand;
            }
        }

        /// <summary>
        /// Gets the DragOverCommand
        /// </summary>
        public ICommand DragOverCommand
        {
            get
            {
                if (m_dragOverCommand == null)
                {
                    m_dragOverCommand = new CDtIntegrateRelayCommand(
                        (parameter) =>
                        {
                            dragOverCommandExecute(parameter);
                        },
                        false);
                }

                return m_dragOverCommand;
            }
        }

        /// <summary>
        /// Gets the ThumbnailNavigationDragDropExcutor
        /// </summary>
        private CDtThumbnailNavigationDragDropExcutor DragDropExcutor
        {
            get
            {
                // The executor is created on the first drag event and is bound to the
                // m_editorParameter held at that moment.
                if (_dragDropExcutor == null)
                {
                    _dragDropExcutor = new CDtThumbnailNavigationDragDropExcutor(m_editorParameter);
                }

                return _dragDropExcutor;
            }
        }
        #endregion プロパティー

        #region フィールド
        /// <summary>notifyDocumentOperation lockobject</summary>
        private readonly object m_notifyDocumentOperationLockObject = new object();

        /// <summary>notifyDocumentChange result list</summary>
        private IList<DispatcherOperation> m_notifyDocumentChangeOperationList = new List<DispatcherOperation>();
        /// <summary>
        /// Scratch list for isListViewItemHit. It is cleared before every hit test, and the
        /// callback stops at the first ListViewItem, so the list holds at most one entry.
        /// </summary>
        private List<object> m_hitTestTreeViewItemResult = new List<object>();
        #endregion フィールド

        #region コンストラクタ

        /// <summary>
        /// Initializes a new instance of the CDtThumbnailNavigationViewModelBase class
        /// </summary>
        internal CDtThumbnailNavigationViewModelBase()
        {
            try
            {
                // This constructor leaves CommonStatusViewModel and m_editorParameter unset and
                // subscribes to nothing. It only resets the visible range to zero.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                m_firstItemIndex = 0;
                m_lastItemIndex = 0;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Initializes a new instance of the CDtThumbnailNavigationViewModelBase class.
        /// </summary>
        /// <param name="i_editorParameter">CDtEditorParameter</param>
        public CDtThumbnailNavigationViewModelBase(CDtEditorParameter i_editorParameter)
        {
            CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            try
            {
                // The argument is checked before anything is subscribed, so a failed construction
                // leaves no handlers attached to the shared view models.
                if (i_editorParameter == null)
                {
                    throw new ArgumentNullException("i_editorParameter");
                }

                // The property must be set first, because each subscription below goes through
                // CommonStatusViewModel.
                CommonStatusViewModel = i_editorParameter.CommonStatusViewModel;
                m_editorParameter = i_editorParameter;

                // Registering the private command lets the document view model push
                // CDtChangeEventArgs into notifyDocumentChangeExcute, which redraws pages whose
                // content was updated.
                CommonStatusViewModel.DocumentViewModel.NotifyDocumentChangeCommandList.Add(notifyDocumentChangeCommand);
                // This binds to the Pages collection that exists right now. If the Pages property
                // is replaced later, documentViewModelPropertyChangedEventHandler subscribes to
                // the new collection.
                CommonStatusViewModel.DocumentViewModel.Pages.CollectionChanged += new NotifyCollectionChangedEventHandler(pagesCollectionChanged);
                CommonStatusViewModel.DocumentViewModel.PropertyChanged += new PropertyChangedEventHandler(documentViewModelPropertyChangedEventHandler);
                CommonStatusViewModel.PropertyChanged += new PropertyChangedEventHandler(commonStatusViewModelPropertyChangedEventHandler);
                CommonStatusViewModel.InternalProperty.PropertyChanged += new PropertyChangedEventHandler(modeManagerPropertyChangedEventHandler);

                // Pages loaded before the subscription never raised an Add notification here, so
                // they get thumbnails now. m_initialied is still false at this point, so they are
                // created with image creation off.
                if (CommonStatusViewModel.DocumentViewModel.Pages.Count > 0)
                {
                    updateThumabnailViewModel(CommonStatusViewModel.DocumentViewModel.Pages);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion コンストラクタ
        #region メソッド
        /// <summary>
        /// メイン画面から開始されたうごかすを受け取った際の処理を表すメソッド
        /// </summary>
        /// <param name="i_editorComunicationData">CDtEditorComunicationData</param>
        private void communicationEditorReceived(CDtEditorComunicationData i_editorComunicationData)
        {
            // This handler is subscribed only after initializeThumbnailNavigation has recorded
            // _uiDispatcher, so it always passes a dispatcher captured from the view's element.
            CDtDragDropPageExcutor.MoveToOtherPage(CommonStatusViewModel, i_editorComunicationData, _uiDispatcher, GetType());
        }

        /// <summary>
        /// ページ一覧変更通知ハンドラ
        /// </summary>
        /// <param name="i_sender">イベントの発生元</param>
        /// <param name="i_e">引数</param>
        private void pagesCollectionChanged(object i_sender, NotifyCollectionChangedEventArgs i_e)
        {
            // The cast result is used only in the Reset case, where the whole collection is
            // rescanned.
            ObservableCollection<CDtPageViewModel> sender = i_sender as ObservableCollection<CDtPageViewModel>;

            IList newItems = null;

            // Only Add, Replace and Reset lead to work. For Remove and Move, newItems stays null
            // and nothing happens. Reset passes the entire collection, so every page that lacks a
            // thumbnail gets one.
            switch (i_e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    ////ページを追加("新規作成")
                    newItems = i_e.NewItems;
                    break;

                case NotifyCollectionChangedAction.Replace:
                    ////ページを挿入("新しい白紙へ挿入","貼付けて挿入"),置き換え(貼付け)
                    newItems = i_e.NewItems;
                    break;

                case NotifyCollectionChangedAction.Reset:
                    ////Close/Open
                    newItems = sender;
                    break;
            }

            if (newItems != null)
            {
                updateThumabnailViewModel(newItems);
            }
        }

        /// <summary>
        /// サムネールのViewModelを作成する
        /// </summary>
        /// <param name="i_pagelist">処理対象となるページ</param>
        private void updateThumabnailViewModel(IList i_pagelist)
        {
            // The image flag is recomputed first without pushing it to existing pages, so each new
            // thumbnail starts with the current value. Pages that already hold an entry are
            // skipped, which makes repeated calls and duplicate pages harmless. Each item is cast
            // to CDtPageViewModel, so a list holding another type throws InvalidCastException.
            if (i_pagelist != null)
            {
                switchEnableImageCreate(false);

                foreach (CDtPageViewModel pagevm in i_pagelist)
                {
                    CDtViewModelBase thumbnailVm = null;

                    bool hasData = pagevm.Data.TryGetValue(THUMBNAIL_PAGE_DATA, out thumbnailVm);

                    if (!hasData)
                    {
                        CDtThumbnailViewModel thumbnailViewModel = new CDtThumbnailViewModel(m_editorParameter);
                        // New thumbnails receive the page's own Index here. setEnableImageCreate
                        // and setDisplayPages pass their loop position instead.
                        thumbnailViewModel.EnableImageCreate(m_enableImageCreate, pagevm.Index);

                        pagevm.Data.Add(THUMBNAIL_PAGE_DATA, thumbnailViewModel);
                    }
                }
            }
        }

        /// <summary>
        /// CommonStatusViewModel PropertyChanged EventHandler
        /// </summary>
        /// <param name="i_sender">イベントの発生元</param>
        /// <param name="i_args">Event arguments</param>
        private void documentViewModelPropertyChangedEventHandler(object i_sender, PropertyChangedEventArgs i_args)
        {
            // When the Pages property is replaced, the handler hooks the new collection's
            // notifications and builds thumbnails for all of its pages. When IsOpenOrCreate
            // changes, it recomputes the image flag and pushes it to every page.
            switch (i_args.PropertyName)
            {
                case "Pages":
                    CommonStatusViewModel.DocumentViewModel.Pages.CollectionChanged += new NotifyCollectionChangedEventHandler(pagesCollectionChanged);

                    updateThumabnailViewModel(CommonStatusViewModel.DocumentViewModel.Pages);
                    break;
                case "IsOpenOrCreate":
                    /////開く
                    switchEnableImageCreate(true);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// CommonStatusViewModel PropertyChanged EventHandler
        /// </summary>
        /// <param name="i_sender">イベントの発生元</param>
        /// <param name="i_args">Event arguments</param>
        private void commonStatusViewModelPropertyChangedEventHandler(object i_sender, PropertyChangedEventArgs i_args)
        {
            // A change to either CanUpdateView or CanEdit recomputes the image flag and, if it
            // changed, pushes it to all pages. Other properties are ignored.
            switch (i_args.PropertyName)
            {
                case "CanUpdateView":
                    ////変更操作(CommonStatus生成時,変更操作終了時)
                    switchEnableImageCreate(true);
                    break;
                case "CanEdit":
                    ////書き出しなど
                    switchEnableImageCreate(true);
                    break;
            }
        }

        /// <summary>
        /// Property changed event handler
        /// </summary>
        /// <param name="sender">イベントの発生元</param>
        /// <param name="e">Event arguments</param>
        private void modeManagerPropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Switching navigation tabs turns image creation on or off, because the flag
                // requires the current tab to use the Thumbnail style.
                case "CurrentNavigationTabInfo":
                    switchEnableImageCreate(true);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// サムネールモードに合わせて画像更新を切り替える
        /// </summary>
        /// <param name="i_setToPage">初期化をおこなうか</param>
        private void switchEnableImageCreate(bool i_setToPage)
        {
            // Each check runs only while the previous ones passed, so later properties are read
            // only when needed. The order is initialized, CanUpdateView, CanEdit, IsOpenOrCreate,
            // then a non-null Thumbnail-style tab. For example, initialized and CanUpdateView true
            // but CanEdit false gives false, and IsOpenOrCreate and the tab are never read.
            bool enableImageCreate = true;

            if (enableImageCreate)
            {
                enableImageCreate = m_initialied;
            }

            if (enableImageCreate)
            {
                enableImageCreate = CommonStatusViewModel.CanUpdateView;
            }

            if (enableImageCreate)
            {
                enableImageCreate = CommonStatusViewModel.CanEdit;
            }

            if (enableImageCreate)
            {
                enableImageCreate = CommonStatusViewModel.DocumentViewModel.IsOpenOrCreate;
            }

            if (enableImageCreate)
            {
                enableImageCreate = (CommonStatusViewModel.InternalProperty.CurrentNavigationTabInfo != null)
                                 && (CommonStatusViewModel.InternalProperty.CurrentNavigationTabInfo.NavigationStyle == DtNavigationStyle.Thumbnail);
            }

            // Pages are touched only when the computed value differs from the stored one. Suppose
            // a call with i_setToPage false has already stored a new value. A later call with true
            // that computes the same value then pushes nothing, and existing thumbnails pick up
            // the value from setDisplayPages instead.
            if (!object.Equals(m_enableImageCreate, enableImageCreate))
            {
                m_enableImageCreate = enableImageCreate;

                if (i_setToPage)
                {
                    setEnableImageCreate();
                }
            }
        }

        /// <summary>
        /// 画像作成可否を切り替える
        /// </summary>
        private void setEnableImageCreate()
        {
            // Every page that has a thumbnail gets the stored flag together with its loop
            // position. Pages without an entry are skipped.
            IList<CDtPageViewModel> pages = CommonStatusViewModel.DocumentViewModel.Pages;

            for (int i = 0; i < pages.Count; i++)
            {
                CDtPageViewModel pagevm = pages[i];

                CDtViewModelBase thumbnailVm = null;

                bool ret = pagevm.Data.TryGetValue(THUMBNAIL_PAGE_DATA, out thumbnailVm);

                if (ret)
                {
                    CDtThumbnailViewModel vm = thumbnailVm as CDtThumbnailViewModel;

                    vm.EnableImageCreate(m_enableImageCreate, i);
                }
            }
        }

        /// <summary>
        /// Releases all resources used by this instance
        /// </summary>
        public void Dispose()
        {
            // Standard dispose pattern. The managed cleanup runs in Dispose(true), and the
            // finalizer call is suppressed afterwards.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// stop async operation
        /// </summary>
        /// <param name="i_disposing">distinguish call or system call</param>
        protected virtual void Dispose(bool i_disposing)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtThumbnailNavigationViewModelBase." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_disposing);

                // Only the first call with true does any work. Calls with false, and repeated
                // calls, only log.
                if (i_disposing && !m_isDisposed)
                {
                    ////managed リソースの解放処理

                    if (m_notifyDocumentChangeOperationList != null)
                    {
                        // The list is copied under the lock and the operations are aborted outside
                        // it. Abort can raise Aborted, whose handler removes the operation from
                        // the list under the same lock, and enumerating a copy keeps that removal
                        // from disturbing the loop.
                        IList<DispatcherOperation> targetCopy;
                        lock (m_notifyDocumentOperationLockObject)
                        {
                            targetCopy = new List<DispatcherOperation>(m_notifyDocumentChangeOperationList);
                        }

                        foreach (DispatcherOperation operation in targetCopy)
                        {
                            operation.Abort();
                        }

                        targetCopy.Clear();
                        targetCopy = null;
                        lock (m_notifyDocumentOperationLockObject)
                        {
                            // Once the list is null, notifyDocumentChangeExcute and
                            // terminateDocumentChangeOperation skip their list work through their
                            // null checks. Operations queued after this point are no longer
                            // tracked.
                            m_notifyDocumentChangeOperationList.Clear();
                            m_notifyDocumentChangeOperationList = null;
                        }
                    }

                    m_isDisposed = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtThumbnailNavigationViewModelBase." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 状態をすべて出力
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // Writes the base text, the status view model and PageLongLength on one line,
            // formatted with the current culture.
            return string.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                "Base: {0} "
                + "CommonStatusViewModel: {1} "
                + "PageLongLength: {2} ",
                base.ToString(),
                CommonStatusViewModel,
                PageLongLength);
        }

        /// <summary>
        /// Items変更イベントのExcute
        /// </summary>
        /// <param name="i_parameter">引数</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "to avoid unexpected crash, except ThreadAbortException")]
        protected void itemsChangeCommandExecute(object i_parameter)
        {
            // The order matters. The width goes first because it sets PageLongLength. Then the
            // visible range is computed, and setDisplayPages uses that fresh range. A parameter
            // that is not a ScrollViewer arrives as null.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_parameter);

                ScrollViewer viewer = i_parameter as ScrollViewer;

                calcThumbnailMinWidth(viewer);
                calcViewPage(viewer);
                setDisplayPages();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 画面上に見えるページのインデックスを計算する
        /// </summary>
        /// <param name="i_viewer">ScrollViewer</param>
        private void calcViewPage(ScrollViewer i_viewer)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_viewer);

                // If no WrapPanel is found from the viewer, the method returns early and the
                // previous m_firstItemIndex and m_lastItemIndex stay in force.
                WrapPanel panel = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<WrapPanel>(i_viewer);

                if (panel == null)
                {
                    return;
                }

                // The height comes from the first page's thumbnail only, and all rows are treated
                // as that tall. With no pages, or no thumbnail on page 0, the height is 0 and the
                // window is exactly the viewer's height.
                double itemHeight = 0.0;
                if (CommonStatusViewModel.DocumentViewModel.Pages.Count > 0)
                {
                    CDtViewModelBase thumbnailVm = null;

                    bool thumbnailVmRet = CommonStatusViewModel.DocumentViewModel.Pages[0].Data.TryGetValue(THUMBNAIL_PAGE_DATA, out thumbnailVm);

                    if (thumbnailVmRet)
                    {
                        CDtThumbnailViewModel thumbnailViewModel = thumbnailVm as CDtThumbnailViewModel;

                        itemHeight = thumbnailViewModel.ItemHeight;
                    }
                }

                // These are the defaults when no item qualifies. If no item lies below the window,
                // the range runs to the final child. With an empty panel, the last index is -1 and
                // no page counts as displayed.
                int firstVisibleItem = 0;
                int lastVisibleItem = panel.Children.Count - 1;

                bool firstVisibleItemFound = false;
                bool lastVisibleItemFound = false;

                // The window extends two item heights above the viewer and one below. For example,
                // with itemHeight 100 and ActualHeight 600, the window spans -200 to 700. The
                // first child with Y at least -200 becomes first, and the first child with Y above
                // 700 becomes last. That child is still displayed, because setDisplayPages
                // compares with <=.
                double visibleStart = -itemHeight * 2.0;
                double visibleEnd = i_viewer.ActualHeight + itemHeight;

                bool isArrangeValid = false;

                for (int i = 0; i < panel.Children.Count; i++)
                {
                    if (!lastVisibleItemFound)
                    {
                        UIElement item = panel.Children[i];

                        // A layout pass is forced when an item's arrange is stale, so that
                        // TranslatePoint returns its current position and not an outdated one.
                        isArrangeValid = item.IsArrangeValid;
                        if (!isArrangeValid)
                        {
                            item.UpdateLayout();
                        }

                        // The item's origin is measured relative to the viewer, so items scrolled
                        // above the top get negative Y values.
                        Point pt = item.TranslatePoint(new Point(0, 0), i_viewer);

                        // Children are visited in order and the flag blocks later matches, so the
                        // lowest qualifying index wins. In a WrapPanel several items share a row
                        // and therefore share the same Y.
                        if (!firstVisibleItemFound && pt.Y >= visibleStart)
                        {
                            firstVisibleItem = i;
                            firstVisibleItemFound = true;
                        }

                        if (!lastVisibleItemFound && pt.Y > visibleEnd)
                        {
                            lastVisibleItem = i;
                            lastVisibleItemFound = true;
                        }
                    }

                    // Once both ends are found, the remaining children are not measured at all.
                    if (firstVisibleItemFound && lastVisibleItemFound)
                    {
                        break;
                    }
                }

                m_firstItemIndex = firstVisibleItem;
                m_lastItemIndex = lastVisibleItem;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ページ最大のサイズを計算する
        /// </summary>
        /// <param name="i_viewer">ScrollViewer</param>
        private void calcThumbnailMinWidth(ScrollViewer i_viewer)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_viewer);

                WrapPanel panel = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<WrapPanel>(i_viewer);

                if (panel == null)
                {
                    return;
                }

                bool itemCountFlag = true;

                if (panel.Children.Count != CommonStatusViewModel.DocumentViewModel.Pages.Count)
                {
                    ////子要素が追加中の場合はsizeの演算は行わない
                    itemCountFlag = false;
                }

                double width = 0.0;
                // Pages[i] is read for each panel child index. The equal-count check above keeps i
                // within Pages.
                for (int i = 0; itemCountFlag && i < panel.Children.Count; i++)
                {
                    CDtViewModelBase thumbnailVm = null;

                    bool thumbnailVmRet = CommonStatusViewModel.DocumentViewModel.Pages[i].Data.TryGetValue(THUMBNAIL_PAGE_DATA, out thumbnailVm);

                    if (thumbnailVmRet)
                    {
                        CDtThumbnailViewModel thumbnailViewModel = thumbnailVm as CDtThumbnailViewModel;

                        // PageLongLength becomes the width of the widest thumbnail; widths 120,
                        // 150 and 90 give 150. When the counts differ the loop does not run.
                        width = Math.Max(thumbnailViewModel.ItemWidth, width);
                    }
                }

                // PageLongLength changes only when the counts matched. With zero pages and zero
                // children, the loop does not run and the width becomes 0.
                if (itemCountFlag)
                {
                    PageLongLength = width;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// initializeThumbnailNavigationのExcute
        /// </summary>
        /// <param name="parameter">引数</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "to avoid unexpected crash, except ThreadAbortException")]
        private void initializeThumbnailNavigation(object parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);

                // The same parameter serves three uses. It is the FrameworkElement whose
                // dispatcher is recorded, the value updateThumbnailImageExecute reads as a
                // ScrollViewer, and the starting point of the upward ListView search.
                if (parameter == null)
                {
                    throw new System.ArgumentNullException("parameter");
                }
                FrameworkElement framework = parameter as FrameworkElement;
                // The dispatcher is recorded on every call. notifyDocumentChangeExcute compares
                // against it and marshals to it, and both the drop and the page-move paths hand it
                // on.
                _uiDispatcher = framework.Dispatcher;
                // Subscribing only before the first initialization keeps
                // communicationEditorReceived from being attached twice when the view initializes
                // again.
                if (!m_initialied)
                {
                    CommonStatusViewModel.CommunicationEditorReceived += communicationEditorReceived;
                }

                // m_initialied must be set before switchEnableImageCreate runs, because that chain
                // checks it first. In the reverse order, image creation would stay off.
                m_initialied = true;
                switchEnableImageCreate(true);

                updateThumbnailImageExecute(parameter);

                // The ListView is found upward from the element. The current page is then scrolled
                // into view, if its container exists.
                ListView listView = CDtCommonUIControlsUtility.FindDependencyObjectFromParent(framework, typeof(ListView)) as ListView;
                if (listView != null)
                {
                    bringIntoViewCurrentPage(listView);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// updateThumbnailImageのExcute
        /// </summary>
        /// <param name="parameter">引数</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "to avoid unexpected crash, except ThreadAbortException")]
        private void updateThumbnailImageExecute(object parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);

                // Unlike itemsChangeCommandExecute, this leaves PageLongLength untouched and only
                // refreshes the range and the flags.
                ScrollViewer scr = parameter as ScrollViewer;

                calcViewPage(scr);
                setDisplayPages();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 表示ページを画像化する
        /// </summary>
        private void setDisplayPages()
        {
            // Every page that has a thumbnail gets both flags, so pages that scrolled out of the
            // range are switched off as well as new ones switched on.
            for (int i = 0; i < CommonStatusViewModel.DocumentViewModel.Pages.Count; i++)
            {
                CDtViewModelBase thumbnailVm = null;

                bool thumbnailVmRet = CommonStatusViewModel.DocumentViewModel.Pages[i].Data.TryGetValue(THUMBNAIL_PAGE_DATA, out thumbnailVm);
                if (thumbnailVmRet)
                {
                    CDtThumbnailViewModel vm = thumbnailVm as CDtThumbnailViewModel;

                    bool isDispaly = false;

                    // The range is inclusive at both ends. With m_firstItemIndex 3 and
                    // m_lastItemIndex 10, pages 3 to 10 are displayed and all others are not.
                    if (m_firstItemIndex <= i
                        && i <= m_lastItemIndex)
                    {
                        isDispaly = true;
                    }

                    ////画面に表示する前に実行
                    vm.EnableImageCreate(m_enableImageCreate, i);

                    vm.SetIsDisplay(isDispaly, i);
                }
            }
        }

        /// <summary>
        /// Items変更イベントのCanExcute
        /// </summary>
        /// <param name="i_parameter">引数</param>
        /// <returns>操作可否のフラグ</returns>
        private bool canItemsChangeCommandExecute(object i_parameter)
        {
            // Delegates to isEnabled, which requires initialization, the Thumbnail tab and a
            // current index below the page count.
            bool canExecute = true;

            if (canExecute)
            {
                canExecute = isEnabled();
            }

            return canExecute;
        }

        /// <summary>
        /// resetAllThumbnailImageCommandのExcute
        /// </summary>
        /// <param name="parameter">引数</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "to avoid unexpected crash, except ThreadAbortException")]
        private void resetAllThumbnailImageExecute(object parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);

                // calcViewPage refreshes the stored range for later commands, but the redraw below
                // covers every page with a thumbnail regardless of that range.
                ScrollViewer scr = parameter as ScrollViewer;

                calcViewPage(scr);

                for (int i = 0; i < CommonStatusViewModel.DocumentViewModel.Pages.Count; i++)
                {
                    CDtViewModelBase thumbnailVm = null;

                    bool thumbnailVmRet = CommonStatusViewModel.DocumentViewModel.Pages[i].Data.TryGetValue(THUMBNAIL_PAGE_DATA, out thumbnailVm);
                    if (thumbnailVmRet)
                    {
                        CDtThumbnailViewModel vm = thumbnailVm as CDtThumbnailViewModel;

                        vm.UpdateImage(i);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// selectionChangedCommandのExcute
        /// </summary>
        /// <param name="parameter">引数</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "to avoid unexpected crash, except ThreadAbortException")]
        private void selectionChangedExecute(object parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);

                // The restore flag ignores the selection change raised by this method's own
                // SetCurrentAndSelectPages call further down. The second guard skips changes while
                // the document view model is itself updating the current and selected pages.
                if (!m_restoreSelectedItemFlug && parameter != null && !CommonStatusViewModel.DocumentViewModel.IsChangingCurrentAndSelectedPages)
                {
                    ////選択状態を元に戻す操作をしていないとき

                    ListView view = parameter as ListView;

                    if (view != null)
                    {
                        ////SetCurrentpagesを行う
                        int firstIndex = -1;

                        // The keyboard-focused item becomes the anchor only if it is selected. Its
                        // DataContext is looked up in Items, and -1 means it was not found.
                        ListViewItem slectedItem = Keyboard.FocusedElement as ListViewItem;

                        if (slectedItem != null && slectedItem.IsSelected)
                        {
                            firstIndex = view.Items.IndexOf(slectedItem.DataContext);
                        }

                        // Otherwise the anchor is the smallest selected index. When nothing is
                        // selected it is -1, and no page change is made.
                        if (firstIndex == -1)
                        {
                            firstIndex = getFirstSelectPage();
                        }

                        if (firstIndex > -1)
                        {
                            // This asks the document to make the anchor the current page, passing
                            // no selection list.
                            CommonStatusViewModel.DocumentViewModel.SetCurrentAndSelectPages(firstIndex, null);

                            // If the current page did not become the anchor, the selection is
                            // reset to just the actual current page. The flag is raised for that
                            // call and cleared in finally, so it is cleared even if the call
                            // throws.
                            if (CommonStatusViewModel.DocumentViewModel.CurrentPageIndex != firstIndex)
                            {
                                m_restoreSelectedItemFlug = true;

                                ////選択位置がもどる場合(SetCurrenPageが機能しないため)

                                try
                                {
                                    IList<int> currentIndex = new List<int>()
                                    {
                                        CommonStatusViewModel.DocumentViewModel.CurrentPageIndex
                                    };

                                    CommonStatusViewModel.DocumentViewModel.SetCurrentAndSelectPages(null, currentIndex);
                                }
                                finally
                                {
                                    m_restoreSelectedItemFlug = false;
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// selectionChangedCommandのExcute
        /// CommonStatusViewModel.DocumentViewModel.SetCurrenPageで選択されたページのうち、もっとも小さいページ番号を返却する
        /// </summary>
        /// <returns>選択されたページのうち、もっとも小さいページ番号、ページが選択されていない場合は-1を返却する</returns>
        private int getFirstSelectPage()
        {
            // The first element seeds the result, so no sentinel is needed. For example, [5, 2, 7]
            // gives 5, then 2, then stays 2. An empty list returns -1.
            int firstIndex = -1;

            IList<int> selectedPages = CommonStatusViewModel.DocumentViewModel.SelectedPageIndexs;

            for (int i = 0; i < selectedPages.Count; i++)
            {
                int result = selectedPages[i];

                if (i == 0)
                {
                    firstIndex = result;
                }
                else
                {
                    firstIndex = Math.Min(result, firstIndex);
                }
            }

            return firstIndex;
        }

        /// <summary>
        /// CurrentPageIndexChangeCommandのExcute
        /// </summary>
        /// <param name="parameter">引数</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "to avoid unexpected crash, except ThreadAbortException")]
        private void currentPageIndexChangeExecute(object parameter)
        {
            CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);

            try
            {
                // Triggered when the document's current page changes, so that the thumbnail for
                // the new current page scrolls into view.
                ListView listView = parameter as ListView;
                if (listView != null)
                {
                    bringIntoViewCurrentPage(listView);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// BringIntoViewCurrentPageCommandのExcute
        /// </summary>
        /// <param name="parameter">引数</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "to avoid unexpected crash, except ThreadAbortException")]
        private void bringIntoViewCurrentPageExecute(object parameter)
        {
            CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);

            try
            {
                // Scrolls the current page into view on request. A parameter that is not a
                // ListView does nothing.
                ListView listView = parameter as ListView;
                if (listView != null)
                {
                    bringIntoViewCurrentPage(listView);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ListView要素を表示領域に移動させる
        /// </summary>
        /// <param name="i_listView">ListView要素</param>
        private void bringIntoViewCurrentPage(ListView i_listView)
        {
            ContentControl content = null;

            // A negative current index skips the lookup. ContainerFromIndex returns null for an
            // item whose container has not been generated, and then nothing scrolls.
            int currentPageIndex = CommonStatusViewModel.DocumentViewModel.CurrentPageIndex;
            if (currentPageIndex >= 0)
            {
                content = i_listView.ItemContainerGenerator.ContainerFromIndex(currentPageIndex) as ContentControl;
            }

            if (content != null)
            {
                content.BringIntoView();
            }
        }

        /// <summary>
        /// MouseButtonDownEventのExcute
        /// </summary>
        /// <param name="i_parameter">引数</param>
        private void mouseButtonDownCommandExecute(object i_parameter)
        {
            // The flag is set on every call, and this handler does not check what lies under the
            // pointer. If mouse capture fails, the flag is cleared, so the matching button-up does
            // nothing. The parameter must be a CDtTriggerActionCommandArgs.
            m_isOutofPageMouseDown = true;

            CDtTriggerActionCommandArgs args = i_parameter as CDtTriggerActionCommandArgs;

            // Keyboard focus moves to the associated element before the mouse is captured, so
            // later keyboard input goes to the thumbnail area.
            Keyboard.Focus(args.AssociatedObject);

            bool capturedAspect = Mouse.Capture(args.AssociatedObject);

            if (!capturedAspect)
            {
                m_isOutofPageMouseDown = false;
            }
        }

        /// <summary>
        /// MouseButtonUpEventのExcute
        /// </summary>
        /// <param name="i_parameter">引数</param>
        private void mouseButtonUpCommandExecute(object i_parameter)
        {
            // Runs only after a button-down that captured the mouse. Without Ctrl or Shift held,
            // it clears the current page and the selection by passing an empty list. With either
            // key held, the selection is kept. In both cases, capture is released.
            if (m_isOutofPageMouseDown)
            {
                if (!Keyboard.Modifiers.HasFlag(ModifierKeys.Control) && !Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
                {
                    CommonStatusViewModel.DocumentViewModel.SetCurrentAndSelectPages(null, new List<int>());
                }

                m_isOutofPageMouseDown = false;

                Mouse.Capture(null);
            }
        }

        /// <summary>
        /// DragReadyCommandのExcute
        /// </summary>
        /// <param name="i_parameter">引数</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "to avoid unexpected crash, except ThreadAbortException")]
        private void dragReadyCommandExecute(object i_parameter)
        {
            CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            try
            {
                // A null parameter throws. The whole arming step is skipped while the current
                // editing mode disables PageEdit, so no drag can start in that mode.
                if (i_parameter == null)
                {
                    throw new ArgumentNullException("i_parameter");
                }

                if (!CommonStatusViewModel.ModeManager.CurrentEditingMode.DisableFunction.HasFlag(DtFunction.PageEdit))
                {
                    ScrollViewer scrollViewer = i_parameter as ScrollViewer;

                    if (scrollViewer != null)
                    {
                        // The press point is stored in screen coordinates. mouseMoveCommandExecute
                        // converts its own point to the screen in the same way, so the two compare
                        // correctly even though each is taken relative to a different element.
                        Point point = Mouse.GetPosition(scrollViewer);

                        m_mouseLeftClickPosition = scrollViewer.PointToScreen(point);

                        bool isOutCapture = false;

                        if (!isOutCapture)
                        {
                            ListView listView = CDtCommonUIControlsUtility.FindDependencyObjectFromParent(scrollViewer, typeof(ListView)) as ListView;
                            if (listView != null)
                            {
                                Point listViewPoint = Mouse.GetPosition(listView);

                                // A press that hits no ListViewItem does not arm a drag. If no
                                // ListView is found above the viewer, this check is skipped.
                                if (!isListViewItemHit(listView, listViewPoint))
                                {
                                    isOutCapture = true;
                                }
                            }
                        }

                        if (!isOutCapture)
                        {
                            // A press to the right of ViewportWidth or below ViewportHeight, in
                            // the viewer's coordinates, does not arm a drag either.
                            if (point.X > scrollViewer.ViewportWidth)
                            {
                                isOutCapture = true;
                            }
                            else if (point.Y > scrollViewer.ViewportHeight)
                            {
                                isOutCapture = true;
                            }
                        }

                        if (!isOutCapture)
                        {
                            // The drag is armed only when every check passed. The flag is cleared
                            // by CancelDragReadyCommand, by a drop, or when a mouse move starts
                            // the drag.
                            m_isMouseLeftDown = true;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// CancelDragReadyCommandのExcute
        /// </summary>
        /// <param name="i_parameter">引数</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "to avoid unexpected crash, except ThreadAbortException")]
        private void cancelDragReadyCommandExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Disarming here stops the next mouse move from starting a drag after the button
                // was released without moving far enough.
                m_isMouseLeftDown = false;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ListView要素にマウスが接触しているか
        /// </summary>
        /// <param name="i_visual">Visual</param>
        /// <param name="i_point">Pointer</param>
        /// <returns>接触しているか</returns>
        private bool isListViewItemHit(Visual i_visual, Point i_point)
        {
            bool isHit = false;

            // The list is cleared first, so the result reflects only this hit test.
            m_hitTestTreeViewItemResult.Clear();

            // No filter is given, so every visual under the point reaches the callback until the
            // callback stops the test.
            VisualTreeHelper.HitTest(i_visual, null, new HitTestResultCallback(hitTestPointListViewItemResultCallback), new PointHitTestParameters(i_point));
            if (m_hitTestTreeViewItemResult.Count > 0)
            {
                isHit = true;
            }

            return isHit;
        }

        /// <summary>
        /// ListView要素にマウスが接触しているか
        /// </summary>
        /// <param name="i_result">HitTestResult</param>
        /// <returns>操作結果(処理続行）</returns>
        private HitTestResultBehavior hitTestPointListViewItemResultCallback(HitTestResult i_result)
        {
            HitTestResultBehavior hitTestResult = HitTestResultBehavior.Continue;
            // The callback walks up from the hit visual to an enclosing ListViewItem. The first
            // one found stops the test, and if none is found the search continues with the next
            // visual.
            ListViewItem item = CDtCommonUIControlsUtility.FindDependencyObjectFromParent(i_result.VisualHit, typeof(ListViewItem)) as ListViewItem;
            if (item != null)
            {
                m_hitTestTreeViewItemResult.Add(item);
                hitTestResult = HitTestResultBehavior.Stop;
            }

            return hitTestResult;
        }

        /// <summary>
        /// Occurs when a drag enters the view
        /// </summary>
        /// <param name="i_parameter">An event data for a drag event</param>
        private void dragEnterCommandExecute(object i_parameter)
        {
            CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            try
            {
                // The executor gets the current visible range together with the drag data.
                DragDropExcutor.DragEnterCommandExecute(i_parameter, m_firstItemIndex, m_lastItemIndex);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Occurs when drag and drop is canceled
        /// </summary>
        /// <param name="i_parameter">An event data for a drag event</param>
        private void dragLeaveCommandExecute(object i_parameter)
        {
            CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            try
            {
                // Leaving the view is handled entirely by the executor.
                DragDropExcutor.DragLeaveCommandExecute(i_parameter);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Occurs when a page is dragged over the view
        /// </summary>
        /// <param name="i_parameter">An event data for a drag event</param>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "method base"), SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "to avoid unexpected crash, except ThreadAbortException")]
        private void dragOverCommandExecute(object i_parameter)
        {
            CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            try
            {
                if (i_parameter == null)
                {
                    throw new ArgumentNullException("i_parameter");
                }

                // The parameter must be a CDtTriggerActionCommandArgs whose AssociatedObject is
                // the ScrollViewer. When the executor reports that the viewer changed, the range
                // is recomputed, so later drag and drop calls get current indexes. The display
                // flags are not pushed here.
                CDtTriggerActionCommandArgs args = i_parameter as CDtTriggerActionCommandArgs;
                ScrollViewer scrollViewer = args.AssociatedObject as ScrollViewer;
                bool isViewerChanged = DragDropExcutor.DragOverCommandExecute(i_parameter, m_firstItemIndex, m_lastItemIndex);
                if (isViewerChanged)
                {
                    calcViewPage(scrollViewer);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Occurs when during Drag and Drop operations feedback needs to be given to the user
        /// </summary>
        /// <param name="i_parameter">An event data for a drag event</param>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "method base"), SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "to avoid unexpected crash, except ThreadAbortException")]
        private void giveFeedbackCommandExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // Cursor feedback during the drag is left entirely to the executor.
                DragDropExcutor.GiveFeedbackCommandExecute(i_parameter);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Occurs when the left mouse button is released inside a drop target
        /// </summary>
        /// <param name="i_parameter">An event data for a drag event</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "to avoid unexpected crash, except ThreadAbortException")]
        private void dropCommandExecute(object i_parameter)
        {
            CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            try
            {
                if (i_parameter == null)
                {
                    throw new ArgumentNullException("i_parameter");
                }

                // The drag is disarmed before the drop is forwarded, so a mouse move after the
                // drop cannot start a new drag. The drop uses the dispatcher recorded at
                // initialization.
                m_isMouseLeftDown = false;
                DragDropExcutor.DropCommandExecute(i_parameter, _uiDispatcher, m_firstItemIndex, m_lastItemIndex);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Occurs when thumbnail select is dragged
        /// </summary>
        /// <param name="i_parameter">An event state for a mouse move event</param>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "method base"), SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "to avoid unexpected crash, except ThreadAbortException")]
        private void mouseMoveCommandExecute(object i_parameter)
        {
            CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            try
            {
                if (i_parameter == null)
                {
                    throw new ArgumentNullException("i_parameter");
                }

                CDtTriggerActionCommandArgs args = i_parameter as CDtTriggerActionCommandArgs;
                FrameworkElement frameworkElement = args.AssociatedObject;

                // Without an armed press, a move does nothing, so hovering or dragging from empty
                // space never starts a page drag.
                if (m_isMouseLeftDown)
                {
                    Point point = Mouse.GetPosition(frameworkElement);

                    // The current point is converted to screen coordinates, the same space as
                    // m_mouseLeftClickPosition.
                    point = frameworkElement.PointToScreen(point);

                    // Movement on either axis must strictly exceed the system drag distance. For
                    // example, with a horizontal minimum of 4, a 5-pixel move starts the drag and
                    // a 4-pixel move does not.
                    if (Math.Abs(point.X - m_mouseLeftClickPosition.X) > SystemParameters.MinimumHorizontalDragDistance ||
                        Math.Abs(point.Y - m_mouseLeftClickPosition.Y) > SystemParameters.MinimumVerticalDragDistance)
                    {
                        // The flag is cleared before the drag starts, so further moves during or
                        // after it cannot begin a second drag.
                        m_isMouseLeftDown = false;

                        CDtDefines.Logger.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName("mouseMoveCommandExecute"), "DoDragDrop");

                        ////ドラッグ開始
                        CDtDragDropPageExcutor.DoDragDrop(
                                                                    frameworkElement,
                                                                    CommonStatusViewModel,
                                                                    m_editorParameter.Utility,
                                                                    GetType());
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// NotifyDocumentChangeCommandExecuteのExcute
        /// </summary>
        /// <param name="parameter">引数</param>
        private void notifyDocumentChangeExcute(object parameter)
        {
            CDtChangeEventArgs changeEventArgs = parameter as CDtChangeEventArgs;

            // Dispatcher.CurrentDispatcher returns the calling thread's dispatcher, so equality
            // means the caller is already on the recorded UI thread and the update runs right
            // away.
            Dispatcher currentDispatcher = Dispatcher.CurrentDispatcher;
            if (object.Equals(_uiDispatcher, currentDispatcher))
            {
                notifyDocumentChange(changeEventArgs.PageSettingsList);
            }
            else
            {
                ////UI thread以外でのNotifyDocumentChangeCommandのExcuteをCallされる可能性がある(AppBarでの操作時)
                DispatcherOperation result = _uiDispatcher.BeginInvoke(new Action<IList<CDtPageChangeSettings>>(notifyDocumentChange), changeEventArgs.PageSettingsList);

                // Both handlers remove the operation once it finishes or is aborted, so the list
                // holds only pending work for Dispose to abort.
                result.Completed += operationCompleted;
                result.Aborted += operationAborted;

                // After Dispose has set the list to null, the operation is still queued but no
                // longer tracked.
                lock (m_notifyDocumentOperationLockObject)
                {
                    if (m_notifyDocumentChangeOperationList != null)
                    {
                        m_notifyDocumentChangeOperationList.Add(result);
                    }
                }
            }
        }

        /// <summary>
        /// Handles the Completed event of the operation control.
        /// </summary>
        /// <param name="i_sender">The source of the event.</param>
        /// <param name="i_args">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void operationCompleted(object i_sender, EventArgs i_args)
        {
            // Completion and abort take the same cleanup path.
            DispatcherOperation operation = i_sender as DispatcherOperation;

            terminateDocumentChangeOperation(operation);
        }

        /// <summary>
        /// Handles the Aborted event of the operation control.
        /// </summary>
        /// <param name="i_sender">The source of the event.</param>
        /// <param name="i_args">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void operationAborted(object i_sender, EventArgs i_args)
        {
            DispatcherOperation operation = i_sender as DispatcherOperation;

            terminateDocumentChangeOperation(operation);
        }

        /// <summary>
        /// Terminates the document change operation.
        /// </summary>
        /// <param name="io_targetOperation">The io_target operation.</param>
        private void terminateDocumentChangeOperation(DispatcherOperation io_targetOperation)
        {
            // Both handlers are removed so the finished operation no longer refers to this
            // instance. Removing an operation that is not in the list leaves the list unchanged.
            io_targetOperation.Completed -= operationCompleted;
            io_targetOperation.Aborted -= operationAborted;

            lock (m_notifyDocumentOperationLockObject)
            {
                if (m_notifyDocumentChangeOperationList != null)
                {
                    m_notifyDocumentChangeOperationList.Remove(io_targetOperation);
                }
            }
        }

        /// <summary>
        /// DocumentChangeCommand実行
        /// </summary>
        /// <param name="i_pageSettingsList">page change settings</param>
        private void notifyDocumentChange(IList<CDtPageChangeSettings> i_pageSettingsList)
        {
            // Only Update entries are collected; all other kinds are ignored here. For example,
            // [Update 2, another kind, Update 5] gives [2, 5].
            IList<int> updatePageList = new List<int>();

            if (i_pageSettingsList != null)
            {
                foreach (CDtPageChangeSettings settings in i_pageSettingsList)
                {
                    CDtPageChangeSettings.DtKind kind = settings.Kind;
                    switch (kind)
                    {
                        case CDtPageChangeSettings.DtKind.Update:
                            updatePageList.Add(settings.NewPageIndex);
                            break;
                    }
                }
            }

            if (updatePageList.Count > 0)
            {
                updatePageImage(updatePageList);
            }
        }

        /// <summary>
        /// NotifyDocumentChangeCommandExecuteのCanExcute
        /// </summary>
        /// <param name="parameter">引数</param>
        /// <returns>操作可否のフラグ</returns>
        private bool canNotifyDocumentChangeExcute(object parameter)
        {
            bool canExecute = true;

            if (canExecute)
            {
                // This is false until InitializeThumbnailNavigation has run, so change
                // notifications before then cause no redraw.
                canExecute = m_initialied;
            }

            return canExecute;
        }

        /// <summary>
        /// 単ページの再描画
        /// </summary>
        /// <param name="i_updatePageIndexList">update index</param>
        private void updatePageImage(IList<int> i_updatePageIndexList)
        {
            // Each listed index is read directly from Pages, and its entry is taken with the
            // indexer, not TryGetValue. The redraw ignores the visible range.
            if (i_updatePageIndexList != null)
            {
                foreach (int updatePageIndex in i_updatePageIndexList)
                {
                    CDtThumbnailViewModel thumbnailVm = CommonStatusViewModel.DocumentViewModel.Pages[updatePageIndex].Data[THUMBNAIL_PAGE_DATA] as CDtThumbnailViewModel;

                    thumbnailVm.UpdateImage(updatePageIndex);
                }
            }
        }

        /// <summary>
        /// 利用可否のフラグを取得する
        /// </summary>
        /// <returns>利用可否</returns>
        private bool isEnabled()
        {
            // For example, with 3 pages, a current index of 3 gives false and -1 gives true. Any
            // exception during these checks yields false, so the can-execute query returns false
            // instead of throwing.
            bool isEnabled = true;

            try
            {
                if (isEnabled && !m_initialied)
                {
                    isEnabled = false;
                }

                if (isEnabled)
                {
                    isEnabled = (CommonStatusViewModel.InternalProperty.CurrentNavigationTabInfo != null)
                             && (CommonStatusViewModel.InternalProperty.CurrentNavigationTabInfo.NavigationStyle == DtNavigationStyle.Thumbnail);
                }

                if (isEnabled)
                {
                    isEnabled = CommonStatusViewModel.DocumentViewModel.Pages.Count > CommonStatusViewModel.DocumentViewModel.CurrentPageIndex;
                }
            }
            catch (Exception)
            {
                isEnabled = false;
            }

            return isEnabled;
        }
        #endregion メソッド
    }
}
