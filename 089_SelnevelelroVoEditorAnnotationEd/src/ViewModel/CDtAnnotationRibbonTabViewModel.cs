/*
 * Supplies the view model behind an annotation ribbon tab. It holds the tab ID and visibility, an
 * ordered list of ribbon groups looked up by key in a resource dictionary, and the work pane,
 * preparation, status and property view models exposed for binding. It also provides commands for
 * opening signature mode and for dragging favorites. SetRibbonTabResource must run before
 * RibbonGroupList is first read, because the list is built once on that first read. The status
 * view model given to the constructor is shared by every command: signature mode calls go to it,
 * and favorite drops reach its user data manager.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls.Ribbon;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Threading;

using Selnevel.elroVo.CommonUI.Controls.Ribbon;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Common.Utility;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel
{
    /// <summary>
    /// Annotation
    /// リボンタブの変更通知を行うクラスです
    /// </summary>
    internal class CDtAnnotationRibbonTabViewModel : CDtViewModelBase, IDtRibbonTabViewModel, IDisposable
    {
        /// <summary>
        /// Set once Dispose(true) has run, so later Dispose calls release nothing again.
        /// </summary>
        private bool m_disposed = false;

        private string _ribbonTabID;
        private bool _isVisible;

        /// <summary>
        /// リボンのグループ一覧
        /// DO NOT CHAGE SAME ORDER OF TAB IN XAML
        /// </summary>
        private ObservableCollection<RibbonGroup> _ribbonGroupList;

        private ResourceDictionary _ribbonTabResource;
        private CDtWorkPaneViewModel _workPaneViewModel;
        private CDtPrepareWorkPaneOperationViewModel _prepareWorkPaneOperationViewModel;
        private CDtAnnotationStatusViewModel _statusViewModel;
        private CDtAnnotationPropertyViewModel _annotationPropertyViewModel;

        private ICommand _favoriteDragDropCommand;
        private ICommand _previewFavoriteDragStartedCommand;

        /// <summary>
        /// Created lazily on the first read of SignatureModeModalTabOpenCommand and reused after
        /// that.
        /// </summary>
        private CDtIntegrateRelayCommand _signatureModeModalTabOpenCommand;

        /// <summary>
        /// elroVo-2 #341
        /// モーダルTABにて署名モードを開く為のコマンド
        /// </summary>
        public ICommand SignatureModeModalTabOpenCommand
        {
            get
            {
                if (_signatureModeModalTabOpenCommand == null)
                {
                    // Reads ParameterForRelayCommandCanExecute from the status view model at
                    // creation time, so AnnotationStatusViewModel must already be set when this
                    // property is first read.
                    _signatureModeModalTabOpenCommand = new CDtIntegrateRelayCommand(
                        signatureModeModalTabOpenExecute, canOpenSignatureModeModalTabExecute, AnnotationStatusViewModel.ParameterForRelayCommandCanExecute );
                }

                return _signatureModeModalTabOpenCommand;
            }
        }

        /// <summary>
        /// elroVo-2 #341
        /// モーダルTABにて署名モードを開く
        /// </summary>
        private void signatureModeModalTabOpenExecute(object i_parameter)
        {
            // Hands the opening of signature mode to the status view model held in
            // _statusViewModel.
            _statusViewModel.OpenSignatureMode();
        }

        /// <summary>
        /// elroVo-2 #341
        /// モーダルTABにて署名モードを開くが実行可能かを確認する
        /// </summary>
        private bool canOpenSignatureModeModalTabExecute(object i_parameter)
        {
            bool result = false;

            // Dispose sets the status view model to null, and from then on this check reports
            // false instead of asking the status view model.
            if (_statusViewModel != null)
            {
                result = _statusViewModel.CanOpenSignatureMode();
            }

            return result;
        }

        #region コンストラクタ
        /// <summary>
        /// Kept private so callers must use the overload that takes the status view model.
        /// </summary>
        private CDtAnnotationRibbonTabViewModel()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_statusViewModel">CDtAnnotationStatusViewModel</param>
        public CDtAnnotationRibbonTabViewModel(CDtAnnotationStatusViewModel i_statusViewModel)
            : this()
        {
            // Assigned through the property rather than the field, so an AnnotationStatusViewModel
            // change notification is raised during construction.
            AnnotationStatusViewModel = i_statusViewModel;
        }
        #endregion
        #region プロパティ
        /// <summary>
        /// リボンタブID
        /// </summary>
        public string RibbonTabID
        {
            get
            {
                return _ribbonTabID;
            }
            set
            {
                // Plain field write with no change notification, unlike the view model properties
                // below, so bound targets are not told of later changes.
                _ribbonTabID = value;
            }
        }

        /// <summary>
        /// リボンタブ表示フラグ
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }
            set
            {
                _isVisible = value;
            }
        }

        /// <summary>
        /// リボンのグループ一覧
        /// DO NOT CHAGE SAME ORDER OF TAB IN XAML
        /// </summary>
        public ObservableCollection<RibbonGroup> RibbonGroupList
        {
            get
            {
                // Built only on the first read; later reads return the same collection even if
                // SetRibbonTabResource is called again with another dictionary.
                if ( _ribbonGroupList == null )
                {
                    // Each of the nine entries is looked up by key in RibbonTabResource, which
                    // must be non-null here. Each is cast with as, so a resource of another type
                    // becomes a null entry. The order of entries is the order the groups appear in
                    // and must match the tab defined in XAML.
                    _ribbonGroupList =
                        new ObservableCollection<RibbonGroup>()
                        {
                            RibbonTabResource[ "Annotation_GROUP_FAVORITE" ] as RibbonGroup       //お気に入り
                            ,RibbonTabResource[ "Annotation_GROUP_MODE" ] as RibbonGroup          //動作モード
                            ,RibbonTabResource[ "Annotation_GROUP_OBJECT" ] as RibbonGroup        //オブジェクト作成
                            ,RibbonTabResource[ "Annotation_GROUP_STAMP" ] as RibbonGroup         //スタンプ
                            ,RibbonTabResource[ "Annotation_GROUP_STICKY_NOTE" ] as RibbonGroup   //付箋紙
                            ,RibbonTabResource[ "Annotation_GROUP_TEXT" ] as RibbonGroup          //テキスト
                            ,RibbonTabResource[ "Annotation_GROUP_DIGITAL_STAMPS" ] as RibbonGroup//電子印影
                            ,RibbonTabResource[ "Annotation_GROUP_EDIT" ] as RibbonGroup          //編集
                            ,RibbonTabResource[ "Annotation_GROUP_DISPLAY_PANES" ] as RibbonGroup //表示ペイン
                        }
                        ;
                }
                return _ribbonGroupList;
            }
        }

        /// <summary>
        /// リボンタブリソース
        /// </summary>
        public ResourceDictionary RibbonTabResource
        {
            get
            {
                // Null until SetRibbonTabResource has been called.
                return _ribbonTabResource;
            }
        }

        /// <summary>
        /// サムネイルペーンビューモデル
        /// </summary>
        public CDtWorkPaneViewModel WorkPaneViewModel
        {
            get
            {
                return this._workPaneViewModel;
            }
            set
            {
                // A notification is raised only when a different instance is assigned; assigning
                // the current value again does nothing.
                if ( this._workPaneViewModel != value )
                {
                    this._workPaneViewModel = value;
                    NotifyPropertyChanged( "WorkPaneViewModel" );
                }
            }
        }

        /// <summary> elroVo #385 </summary>
        /// <summary>
        /// サムネイルの前用紙操作
        /// </summary>
        public CDtPrepareWorkPaneOperationViewModel PrepareWorkPaneOperationViewModel
        {
            get
            {
                return this._prepareWorkPaneOperationViewModel;
            }
            set
            {
                if ( this._prepareWorkPaneOperationViewModel != value )
                {
                    this._prepareWorkPaneOperationViewModel = value;
                    NotifyPropertyChanged( "PrepareWorkPaneOperationViewModel" );
                }
            }
        }

        /// <summary>
        /// ステータスビューモデル
        /// </summary>
        public CDtAnnotationStatusViewModel AnnotationStatusViewModel
        {
            get
            {
                return this._statusViewModel;
            }
            set
            {
                // Dispose clears the status view model through this setter, so disposal raises an
                // AnnotationStatusViewModel change notification.
                if ( this._statusViewModel != value )
                {
                    this._statusViewModel = value;
                    NotifyPropertyChanged( "AnnotationStatusViewModel" );
                }
            }
        }

        /// <summary>
        /// アノテーションデータのプロパティビューモデル
        /// （スタンプ、テキスト、手書き）
        /// </summary>
        public CDtAnnotationPropertyViewModel AnnotationPropertyViewModel
        {
            get
            {
                return this._annotationPropertyViewModel;
            }
            set
            {
                if ( this._annotationPropertyViewModel != value )
                {
                    this._annotationPropertyViewModel = value;
                    NotifyPropertyChanged( "AnnotationPropertyViewModel" );
                }
            }
        }


        /// <summary>
        /// お気に入り DD Command
        /// </summary>
        public ICommand FavoriteDragDropCommand
        {
            get
            {
                if ( _favoriteDragDropCommand == null )
                {
                    // Created on first read and reused; unlike the signature command, no extra
                    // can-execute parameter is passed.
                    _favoriteDragDropCommand = new CDtRelayCommand( favoriteDragDropExcute, canFavoriteDragDropExecute );

                }

                return _favoriteDragDropCommand;

            }
        }

        /// <summary>
        /// お気に入り DnD開始プレビュー Command
        /// </summary>
        public ICommand PreviewFavoriteDragStartedCommand
        {
            get
            {
                if ( _previewFavoriteDragStartedCommand == null )
                {

                    _previewFavoriteDragStartedCommand = new CDtRelayCommand( previewFavoriteDragStartedExcute, canPreviewFavoriteDragStartedExecute );

                }

                return _previewFavoriteDragStartedCommand;

            }
        }

        #endregion
        #region 機能
        /// <summary>
        /// リボンタブ内で使用するリソースを設定する
        /// </summary>
        /// <param name="i_ribbonTabResource">リボンタブ内リソース</param>
        internal void SetRibbonTabResource( ResourceDictionary i_ribbonTabResource )
        {
            // Only stores the reference. RibbonGroupList reads it on its first access, so this
            // call has to come before that property is bound or read.
            _ribbonTabResource = i_ribbonTabResource;
        }
        #endregion
        #region IDisposable メンバ

        #region Dispose

        /// <summary>
        /// リボンタブのビューモデル リソースを解放する
        /// </summary>
        public void Dispose()
        {
            Dispose( true );

            GC.SuppressFinalize( this );
        }

        /// <summary>
        /// リボンタブのビューモデル リソースを解放する
        /// </summary>
        /// <param name="i_disposing">Dispose メソッドしていされたかどうかを確認する</param>
        protected virtual void Dispose( bool i_disposing )
        {
            // A false i_disposing releases nothing, and the flag turns every call after the first
            // into a no-op.
            if ( i_disposing && !this.m_disposed )
            {
                // The status view model is cleared through its property, raising a notification;
                // the work pane and property view models below are cleared through their fields
                // and raise none.
                if ( this.AnnotationStatusViewModel != null )
                {
                    this.AnnotationStatusViewModel = null;
                }

                if ( this._workPaneViewModel != null )
                {
                    this._workPaneViewModel = null;
                }

                if ( this._annotationPropertyViewModel != null )
                {
                    this._annotationPropertyViewModel = null;
                }

                this.m_disposed = true;
            }
        }

        #endregion

        #endregion

        #region お気に入りDD処理

        /// <summary>
        /// お気に入りドロップ実行
        /// </summary>
        /// <param name="i_parameter">CDtDragDropArgs</param>
        private void favoriteDragDropExcute( object i_parameter )
        {
            // Parameters that are not CDtDragDropArgs are ignored.
            CDtDragDropArgs dragDropArgs = i_parameter as CDtDragDropArgs;
            if ( dragDropArgs != null )
            {
                // The drop goes to the favorite data manager reached through the status view
                // model, which must still be set; after Dispose it is null.
                CDtFavoriteDragDropExecutor.Drop( AnnotationStatusViewModel.UserDataManager.FavoriteDataManager, dragDropArgs );
            }

        }

        /// <summary>
        /// お気に入りドロップ実行可能チェック
        /// </summary>
        /// <param name="i_parameter">CDtDragDropArgs</param>
        /// <returns>実行可能：true/実行不可能：false</returns>
        private bool canFavoriteDragDropExecute( object i_parameter )
        {
            bool result = false;

            CDtDragDropArgs dragDropArgs = i_parameter as CDtDragDropArgs;
            if ( dragDropArgs != null )
            {
                // Uses the same lookup as the drop itself; any parameter of another type gives
                // false.
                result = CDtFavoriteDragDropExecutor.CanDrop( AnnotationStatusViewModel.UserDataManager.FavoriteDataManager, dragDropArgs );
            }

            return result;
        }


        /// <summary>
        /// When a drag starts from a favorites list, collects the open ribbon drop-downs and the
        /// open quick access toolbar drop-downs as extra drop targets. It makes them behave like
        /// automatically opened drop-downs, then queues them to be opened.
        /// </summary>
        private void previewFavoriteDragStartedExcute( object i_parameter )
        {
            CDtDragDropArgs dragDropArgs = i_parameter as CDtDragDropArgs;
            if ( dragDropArgs != null )
            {

                List<UIElement> ddActivateElementList = new List<UIElement>();

                // The following lines require the drag source to be a ListView; the as cast gives
                // null for any other source.
                ListView favoriteListView = dragDropArgs.SourceObject as ListView;

                //お気に入りのドロップ先として他のリストビューもアクティベートさせる
                favoriteListView.AllowDrop = true;

                //開いているドロップダウンリストをドロップ先の対象にする
                ddActivateElementList.AddRange( CDtRibbonDropDownHelper.GetDropDownOpenedList( favoriteListView, AnnotationStatusViewModel.UI ) );

                //QATの開いているドロップダウンリストをドロップ先の対象にする
                ddActivateElementList.AddRange( CDtRibbonDropDownHelper.GetQATDropDownOpenedList( favoriteListView ) );

                // リボンのドロップダウンオブジェクトを、手動で開いたドロップダウンを
                // 自動で開いたドロップダウンのように振る舞わせる
                CDtRibbonDropDownHelper.ReflectGalleryDropDownAutomaticallyOpen( favoriteListView, ddActivateElementList );

                // Queued on the list view's dispatcher at Render priority rather than called
                // directly, so the drop-downs open asynchronously after this handler returns. The
                // collected list is passed as the single argument to OpenDropDown.
                favoriteListView.Dispatcher.BeginInvoke( new Action<List<UIElement>>( CDtRibbonDropDownHelper.OpenDropDown ), DispatcherPriority.Render, ddActivateElementList );
            }
        }

        private bool canPreviewFavoriteDragStartedExecute( object parameter )
        {
            // Always reports true; the execute method itself filters on the parameter type.
            return true;
        }

        #endregion
    }
}
