/*
 * Draws sticky-note images for a set of pages on a canvas and keeps them in step with a bound
 * collection of page data. Each page's notes become Image children keyed by annotation ID. The
 * nested layout calculator places them from the canvas size, the page size and Zoom, and
 * updateZorder stacks them around CurrentIndex. A private copy of the page list mirrors
 * StickyNotePages so collection events can be applied one page at a time, while DataUpdating lets
 * a caller batch edits and have everything rebuilt once it is cleared. Clicking a note runs
 * JumpCommand with that note's data.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

using Selnevel.elroVo.Editor.Integrate.CommonUI.StickyNote;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Controls
{
    using Image = System.Windows.Controls.Image;
    /// <summary>付箋注釈キャンバスコントローラ</summary>
    public class CDtStickyNoteCanvas : Canvas
    {
        #region DependencyProperty

        /// <summary>有効フラグ</summary>
        public static readonly DependencyProperty IsEffectiveProperty =
            DependencyProperty.Register(
                "IsEffective",
                typeof(bool),
                typeof(CDtStickyNoteCanvas),
                new FrameworkPropertyMetadata( true,new PropertyChangedCallback(isEffectivePropertyChanged) )
            );

        /// <summary>有効フラグを取得、設定します</summary>
        public bool IsEffective
        {
            // Defaults to true. Switching to false unhooks the handlers and removes every image,
            // and switching back to true hooks them again and rebuilds; both happen only while
            // StickyNotePages is set.
            get { return (bool)GetValue(IsEffectiveProperty); }
            set { SetValue(IsEffectiveProperty, value); }
        }

        /// <summary>ページ付箋アノテーション情報</summary>
        public static readonly DependencyProperty StickyNotePagesProperty =
            DependencyProperty.Register(
                "StickyNotePages",
                typeof(ObservableCollection<CDtStickyNotePageData>),
                typeof(CDtStickyNoteCanvas),
                new FrameworkPropertyMetadata( null, new PropertyChangedCallback(stickyNoteImagesPropertyChanged) ) );

        /// <summary>ページ付箋アノテーション情報を取得、設定します</summary>
        public ObservableCollection<CDtStickyNotePageData> StickyNotePages
        {
            // Defaults to null. Assigning a new collection unhooks the old one and clears its
            // images, then hooks the new one and builds its images; assigning null just clears.
            get { return (ObservableCollection<CDtStickyNotePageData>)GetValue(StickyNotePagesProperty); }
            set { SetValue(StickyNotePagesProperty, value); }
        }

        /// <summary>倍率</summary>
        public static readonly DependencyProperty ZoomProperty =
            DependencyProperty.Register(
                "Zoom",
                typeof(double),
                typeof(CDtStickyNoteCanvas),
                new FrameworkPropertyMetadata( 1.0, new PropertyChangedCallback(zoomPropertyChanged) ) );

        /// <summary>倍率を取得、設定します</summary>
        public double Zoom
        {
            // Defaults to 1.0 and is used as a divisor of the canvas size in layout, so it must
            // not be zero. A change moves and resizes the existing images without recreating them.
            get { return (double)GetValue(ZoomProperty); }
            set { SetValue(ZoomProperty, value); }
        }

        /// <summary>ページインデックス</summary>
        public static readonly DependencyProperty CurrentIndexProperty =
            DependencyProperty.Register(
                "CurrentIndex",
                typeof(int),
                typeof(CDtStickyNoteCanvas),
                new FrameworkPropertyMetadata( -1, new PropertyChangedCallback(currentIndexPropertyChanged) ) );

        /// <summary>ページインデックスを取得、設定します</summary>
        public int CurrentIndex
        {
            // Defaults to -1, which puts every page with a non-negative PageIndex in the later
            // group of updateZorder. A change only restacks the images.
            get { return (int)GetValue(CurrentIndexProperty); }
            set { SetValue(CurrentIndexProperty, value); }
        }

        /// <summary>データ更新中フラグ</summary>
        public static readonly DependencyProperty DataUpdatingProperty =
            DependencyProperty.Register(
                "DataUpdating",
                typeof(bool),
                typeof(CDtStickyNoteCanvas),
                new FrameworkPropertyMetadata( false, new PropertyChangedCallback(dataUpdatingPropertyChanged) )
            );

        /// <summary>データ更新中フラグを取得、設定します</summary>
        public bool DataUpdating
        {
            get { return (bool)GetValue(DataUpdatingProperty); }
            set { SetValue(DataUpdatingProperty, value); }
        }

        /// <summary>ジャンプコマンド</summary>
        public static readonly DependencyProperty JumpCommandProperty =
            DependencyProperty.Register("JumpCommand", typeof(ICommand), typeof(CDtStickyNoteCanvas) );

        /// <summary>ジャンプコマンドを取得、設定します</summary>
        public ICommand JumpCommand
        {
            // Runs with the clicked image's DataContext, which is its note data; when null, clicks
            // do nothing.
            get { return (ICommand)GetValue(JumpCommandProperty); }
            set { SetValue(JumpCommandProperty, value); }
        }
        #endregion

        #region Private Members

        /// <summary>
        /// Copy of StickyNotePages in the same order, kept so a Remove event can still find the
        /// removed page by its old index after the collection has dropped it.
        /// </summary>
        private List<CDtStickyNotePageData> m_pageInfoList;                         //!< ページ付箋アノテーション情報
        /// <summary>
        /// Maps each annotation ID to the Image showing it, so it holds at most one image per ID.
        /// </summary>
        private Dictionary<UInt32, Image> m_imageControlList;                       //!< コントロール情報

        #endregion

        #region DependencyProperty変更時の処理

        /// <summary>有効フラグ変更時の処理</summary>
        /// <param name="d">依存関係オブジェクト</param>
        /// <param name="e">プロパティの変更情報</param>
        private static void isEffectivePropertyChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            CDtStickyNoteCanvas canvas = d as CDtStickyNoteCanvas;
            if (canvas != null)
            {
                // Without a collection there are no handlers or images to change, so nothing
                // happens.
                if (canvas.StickyNotePages != null)
                {
                    if ((bool)(e.NewValue))
                    {
                        canvas.initialize();
                    }
                    else
                    {
                        // Passes the current collection because that is the one holding this
                        // canvas's CollectionChanged handler.
                        canvas.terminate(canvas.StickyNotePages);
                    }
                }
            }
        }

        /// <summary>付箋接着剤リソース変更時の処理</summary>
        /// <param name="d">依存関係オブジェクト</param>
        /// <param name="e">プロパティの変更情報</param>
        private static void stickyNoteImagesPropertyChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            CDtStickyNoteCanvas canvas = d as CDtStickyNoteCanvas;
            if (e.OldValue != null)
            {
                // The handler was attached to the old collection, which StickyNotePages no longer
                // returns, so it is unhooked through OldValue.
                canvas.terminate((ObservableCollection<CDtStickyNotePageData>)e.OldValue);
            }

            if (e.NewValue != null)
            {
                // This rebuild runs whatever value IsEffective holds.
                canvas.initialize();
            }
        }

        /// <summary>倍率変更時の処理</summary>
        /// <param name="d">依存関係オブジェクト</param>
        /// <param name="e">プロパティの変更情報</param>
        public static void zoomPropertyChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            // updateLayout reads Zoom itself, so the new value is already in effect here.
            CDtStickyNoteCanvas canvas = d as CDtStickyNoteCanvas;

            //レイアウトの更新状態の更新
            canvas.updateLayout();
        }

        /// <summary>ページインデックス変更時の処理</summary>
        /// <param name="d">依存関係オブジェクト</param>
        /// <param name="e">プロパティの変更情報</param>
        public static void currentIndexPropertyChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            // Only ZIndex values change; images are neither added nor moved.
            CDtStickyNoteCanvas canvas = d as CDtStickyNoteCanvas;

            //部品のZOrder更新
            canvas.updateZorder();
        }

        /// <summary>データ更新中フラグ変更時の処理</summary>
        /// <param name="d">依存関係オブジェクト</param>
        /// <param name="e">プロパティの変更情報</param>
        private static void dataUpdatingPropertyChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            CDtStickyNoteCanvas canvas = d as CDtStickyNoteCanvas;
            // While DataUpdating is true, collection change events are ignored, and going to true
            // does nothing here. Going back to false while IsEffective rebuilds every image from
            // StickyNotePages in one pass, so StickyNotePages must not be null at that moment.
            if ( !(Boolean)(e.NewValue) && canvas.IsEffective )
            {
                //コントロールのクリア
                canvas.clearControl();

                //データ取得
                canvas.m_pageInfoList = new List<CDtStickyNotePageData>( canvas.StickyNotePages );

                //コントロールの再構築
                canvas.createControl();
            }
        }
        #endregion

        #region Constructor

        /// <summary>コンストラクタ</summary>
        public CDtStickyNoteCanvas()
            :base()
        {
            //私有データ初期化
            m_imageControlList = new Dictionary<uint, Image>();
            // Both collections start empty, so terminate, clearControl and updateLayout work
            // before any data is bound.
            m_pageInfoList = new List<CDtStickyNotePageData>();
        }
        #endregion

        #region Private Method

        /// <summary>初期化</summary>
        private void initialize()
        {
            //イベントハンドラの削除
            this.SizeChanged -= new SizeChangedEventHandler(canvasSizeChanged);
            // Removing before adding keeps repeated calls from subscribing the same handler twice;
            // removing a handler that is not attached does nothing.
            this.StickyNotePages.CollectionChanged -= new NotifyCollectionChangedEventHandler(stickyNoteImagesCollectionChanged);

            //イベントハンドラの付与
            this.SizeChanged += new SizeChangedEventHandler(canvasSizeChanged);
            // SizeChanged re-lays out the images, and CollectionChanged applies page additions and
            // removals one event at a time.
            this.StickyNotePages.CollectionChanged += new NotifyCollectionChangedEventHandler(stickyNoteImagesCollectionChanged);

            //データ取得
            m_pageInfoList = new List<CDtStickyNotePageData>( this.StickyNotePages );

            //コントロールの作成
            this.createControl();
        }

        /// <summary>終端処理</summary>
        /// <param name="i_stickyNotePages">ハンドラを付与した付箋接着剤リソース</param>
        private void terminate(ObservableCollection<CDtStickyNotePageData> i_stickyNotePages)
        {
            //イベントハンドラの削除
            this.SizeChanged -= new SizeChangedEventHandler(canvasSizeChanged);
            // Unhooks from the collection passed in rather than from StickyNotePages, because on a
            // property change the handler still sits on the old value.
            i_stickyNotePages.CollectionChanged -= new NotifyCollectionChangedEventHandler(stickyNoteImagesCollectionChanged);

            //コントロールのクリア
            this.clearControl();
            // Emptying the mirror as well keeps a later updateLayout from walking pages that no
            // longer have images.
            m_pageInfoList.Clear();
        }

        /// <summary>キャンパスサイズ変更時の処理</summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">サイズ変更イベントデータ</param>
        private void canvasSizeChanged( object sender, SizeChangedEventArgs e )
        {
            //レイアウトの更新
            this.updateLayout();
        }

        /// <summary>付箋接着剤リソース変更時の処理</summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">変更イベントデータ</param>
        private void stickyNoteImagesCollectionChanged( object sender, NotifyCollectionChangedEventArgs e )
        {
            //付箋接着状態更新フラグがfalseならば
            if ( !this.DataUpdating )
            {
                // 操作ごとに実施
                switch(e.Action)
                {
                    // Added pages are appended to the mirror whatever e.NewStartingIndex is, so
                    // its order matches StickyNotePages while additions go to the end.
                    case NotifyCollectionChangedAction.Add:
                        foreach ( var o in e.NewItems )
                        {
                            var pageInfo = o as CDtStickyNotePageData;

                            //追加
                            this.addPage(pageInfo);

                            //私有情報の更新
                            m_pageInfoList.Add(pageInfo);
                        }
                        //部品のZOrder更新
                        this.updateZorder();
                        // Restacks before returning so the new images get ZIndex values in line
                        // with the rest.
                        return;

                    case NotifyCollectionChangedAction.Remove:
                        {
                            // Looks the page up in the mirror because the collection has already
                            // removed it; this relies on the mirror having the same order. No
                            // restack follows, since removing images leaves the others' ZIndex
                            // values as they were.
                            var pageInfo = m_pageInfoList[e.OldStartingIndex];

                            //削除
                            this.removePage(pageInfo);
                            
                            //私有情報の更新
                            m_pageInfoList.Remove(pageInfo);
                        }
                        return;

                    // Move and Replace leave both the images and the mirror as they are.
                    case NotifyCollectionChangedAction.Move:
                        // 何もしない
                        break;

                    case NotifyCollectionChangedAction.Replace:
                        // 何もしない
                        break;

                    // ObservableCollection raises Reset on Clear; every image is removed and the
                    // mirror emptied without a rebuild.
                    case NotifyCollectionChangedAction.Reset:
                        // コントロールのクリア
                        this.clearControl();
                        m_pageInfoList.Clear();
                        break;
                }
            }
        }

        /// <summary>コントロールの作成</summary>
        private void createControl()
        {
            //ドキュメント内のイメージを部品に変換
            m_imageControlList = new Dictionary<uint, Image>();
            // Builds images page by page from the mirror into the fresh dictionary, then stacks
            // them all in one updateZorder pass.
            foreach ( var pi in m_pageInfoList )
            {
                this.addPage(pi);
            }

            //部品のZOrder更新
            this.updateZorder();
        }

        /// <summary>部品のクリア</summary>
        private void clearControl()
        {
            //コントロールが存在する場合は
            if ( 0 < m_imageControlList.Count )
            {
                //マウス押下イベントのデタッチ
                foreach ( var i in m_imageControlList.Values )
                {
                    // Detaching the click handler before dropping the images keeps removed images
                    // from still invoking JumpCommand.
                    i.MouseLeftButtonDown -= new MouseButtonEventHandler(imageMouseLeftButtonDown);
                }

                //配下のコントロールを削除
                this.Children.Clear();
            }
            // Cleared in every case so the dictionary and Children end up empty together;
            // Children.Clear also removes any other child of the canvas.
            m_imageControlList.Clear();
        }

        /// <summary>レイアウトの更新</summary>
        private void updateLayout()
        {
            // Uses the set Width and Height, not the rendered size, divided by Zoom to get
            // unzoomed units. For example, Width 800 at Zoom 2 gives a base width of 400, and the
            // calculator scales back up by 2.
            var scale  = Zoom;
            var baseSize = new Size( this.Width / scale, this.Height / scale);
            foreach ( var pageInfo in m_pageInfoList )
            {
                //レイアウト計算クラスの作成
                var calculation = new CDtImageLayoutCalculation(baseSize, pageInfo.PageSize, scale);
                // Each page gets its own calculator because its page size sets the ratios; notes
                // without a tracked image are skipped.
                foreach ( var item in pageInfo.StickyNoteList )
                {
                    Image imageControl = null;
                    if ( m_imageControlList.TryGetValue(item.AnnotationID, out imageControl) )
                    {
                        // Only position and size change; the Image objects and their ZIndex stay.
                        CDtStickyNoteCanvas.layoutImageControl(imageControl, item, calculation);
                    }
                }
            }
        }

        /// <summary>イメージの部品のレイアウト</summary>
        /// <param name="i_image">対象部品</param>
        /// <param name="i_data">付箋アノテーション情報</param>
        /// <param name="i_calculation">レイアウト計算クラスのインスタンス</param> 
        private static void layoutImageControl(Image i_image, CDtStickyNoteAnnotationData i_data, CDtImageLayoutCalculation i_calculation)
        {
            // The note's Location and Size are in page units; the calculator returns canvas units
            // already multiplied by Zoom.
            var calculatedBounds = i_calculation.GetLayoutBounds(i_data.PointOfContact, new Rect(i_data.Location, i_data.Size));
            i_image.Width = calculatedBounds.Width;
            i_image.Height = calculatedBounds.Height;
            // Canvas.Left and Canvas.Top place the image relative to this canvas's origin.
            Canvas.SetLeft(i_image, calculatedBounds.X);
            Canvas.SetTop(i_image, calculatedBounds.Y);
        }

        /// <summary>付箋アノテーションイメージ追加処理</summary>
        /// <param name="i_addPage">追加イメージ</param>
        private void addPage( CDtStickyNotePageData i_addPage )
        {
            try
            {
                // Uses the same base size as updateLayout so fresh images land where a later
                // relayout would put them.
                var scale = Zoom;
                var baseSize = new Size(this.Width / scale, this.Height / scale);
                var calculation = new CDtImageLayoutCalculation(baseSize, i_addPage.PageSize, scale);
                foreach ( var item in i_addPage.StickyNoteList )
                {
                    //イベントハンドラ付きのイメージ作成
                    var image = new Image();
                    // DataContext carries the note to JumpCommand on click, and Stretch.Fill makes
                    // the bitmap fill the computed width and height even when that changes its
                    // aspect ratio.
                    image.Source = item.Image;
                    image.DataContext = item;
                    image.Stretch = Stretch.Fill;
                    image.MouseLeftButtonDown += new MouseButtonEventHandler(imageMouseLeftButtonDown);
                    layoutImageControl(image, item, calculation);

                    //キーが重複する付箋アノテーションコントロールが存在する場合は
                    if (m_imageControlList.ContainsKey(item.AnnotationID))
                    {
                        // A note whose ID is already shown loses its old image first, so the
                        // dictionary Add below cannot fail on a duplicate key and the newest image
                        // wins.
                        var removeControl = m_imageControlList[item.AnnotationID];

                        //マウス押下イベントのデタッチ
                        removeControl.MouseLeftButtonDown -= new MouseButtonEventHandler(imageMouseLeftButtonDown);

                        //削除
                        this.Children.Remove(removeControl);
                        m_imageControlList.Remove(item.AnnotationID);
                        CDtDefines.Logger.LogComment(1, "重複した付箋注釈イメージが存在したため削除しました。（ID:{0}）", item.AnnotationID);
                    }

                    //キャンパスに追加
                    this.Children.Add(image);

                    //情報の追加
                    m_imageControlList.Add(item.AnnotationID, image);
                }
            }
            catch ( Exception ex )
            {
                // Any other failure is logged and swallowed, which leaves the images already added
                // for this page in place and the rest of the page unshown; OutOfMemoryException
                // still propagates.
                CDtDefines.Logger.LogErrorException(ex);
                if ( ex is OutOfMemoryException )
                {
                    throw;
                }
            }
        }

        /// <summary>付箋アノテーションイメージ削除処理</summary>
        /// <param name="i_removePage">削除イメージ</param>
        private void removePage( CDtStickyNotePageData i_removePage )
        {
            try
            {
                //ページの付箋アノテーション情報を列挙
                foreach ( var stickyNoteData in i_removePage.StickyNoteList )
                {
                    // Notes are matched by ID, so an ID with no tracked image is simply skipped.
                    var stickyNoteId = stickyNoteData.AnnotationID;
                    Image stickyNoteImage = null;
                    if ( m_imageControlList.TryGetValue(stickyNoteId, out stickyNoteImage) )
                    {
                        //マウス押下イベントのデタッチ
                        stickyNoteImage.MouseLeftButtonDown -= new MouseButtonEventHandler(imageMouseLeftButtonDown);

                        //削除
                        this.Children.Remove(stickyNoteImage);
                        m_imageControlList.Remove(stickyNoteId);
                    }
                }
            }
            catch ( Exception ex )
            {
                // Same policy as addPage: log and continue, and rethrow only OutOfMemoryException.
                CDtDefines.Logger.LogErrorException(ex);
                if ( ex is OutOfMemoryException )
                {
                    throw;
                }
            }
        }

        ///<summary>マウスの左ボタンが押されたときに発生する処理</summary>
        ///<param name="sender">送信元オブジェクト</param>
        ///<param name="e">イベントハンドラ</param>
        void imageMouseLeftButtonDown( object sender, MouseButtonEventArgs e )
        {
            // Only a single press acts, so the second press of a double-click (ClickCount 2) does
            // not run the command again; CanExecute is not consulted.
            var image = sender as Image;

            //送信元がイメージかつ、ボタンがプレスならば
            if (image != null && 
                e.ButtonState == MouseButtonState.Pressed &&
                e.ClickCount == 1)
            {
                if ( this.JumpCommand != null )
                {
                    this.JumpCommand.Execute(image.DataContext);
                }
            }
        }

        /// <summary>部品のZOrder更新</summary>
        private void updateZorder()
        {
            try
            {
                // The counter is shared across all pages and advances only for notes that have an
                // image, so the ZIndex values run densely from 0.
                var zorder = 0;
                //前ページ群、後ページ群に分割
                var prevPageInfoList  = this.StickyNotePages.ToList().Where(x => this.CurrentIndex >  x.PageIndex).OrderByDescending(x => x.PageIndex);
                var nextPageInfoList  = this.StickyNotePages.ToList().Where(x => this.CurrentIndex <  x.PageIndex).OrderByDescending(x => x.PageIndex);

                // Example with CurrentIndex 3 and pages 0 to 5: the order is 2, 1, 0, then 5, 4,
                // so the notes of page 4 end up on top and those of page 2 at the bottom.
                var orderedPageInfoList = new List<CDtStickyNotePageData>();
                // 前ページ、後ページの順にリストへ追加する。
                if ( prevPageInfoList.Any() )
                {
                    orderedPageInfoList.AddRange(prevPageInfoList);
                }
                if ( nextPageInfoList.Any() )
                {
                    orderedPageInfoList.AddRange(nextPageInfoList);
                }
                // 前ページ、後ページの順で付箋注釈を順序付けする。
                foreach ( var pageInfo in orderedPageInfoList )
                {
                    // ページ毎に付箋注釈を順序付けして、Zオーダーを更新する。
                    var stickyNoteList = pageInfo.StickyNoteList.OrderBy(x => x.ZOrder);
                    // Within a page, a lower ZOrder gets a lower ZIndex, so the note with the
                    // highest ZOrder is drawn over that page's other notes.
                    foreach ( var item in stickyNoteList )
                    {
                        Image imageControl = null;
                        if ( m_imageControlList.TryGetValue(item.AnnotationID, out imageControl) )
                        {
                            Panel.SetZIndex(imageControl, zorder);
                            zorder++;
                        }
                    }
                }
            }
            catch ( Exception ex )
            {
                // Errors are logged, and only OutOfMemoryException propagates.
                CDtDefines.Logger.LogErrorException(ex);
                if ( ex is OutOfMemoryException )
                {
                    throw;
                }
            }
        }

        #endregion

        #region サブクラス

        /// <summary>イメージのレイアウト計算クラス</summary>
        private class CDtImageLayoutCalculation
        {
            /// <summary>画像サイズの倍率の上限値(実画像サイズの100%以下)</summary>
            private const double SIZEMAX_RATIO = 1.0;

            /// <summary>オーバーラップする長さ(余白の半分)</summary>
            private const double OVERLAP = 0.5;

            /// <summary>倍率</summary>
            private double m_zoom;

            /// <summary>画像の水平方向の表示倍率</summary>
            private double m_horizonratioRatio;

            /// <summary>画像の垂直方向の表示倍率</summary>
            private double m_verticalRatio;

            /// <summary>配置基準領域</summary>
            private Rect m_placementBaseBounds;

            /// <summary>コンストラクタ</summary>
            /// <param name="i_placementBaseSize">配置基準領域サイズ</param>
            /// <param name="i_imagePlacedSize">配置コンテンツ実サイズ</param>
            /// <param name="i_zoom">倍率</param>
            public CDtImageLayoutCalculation( Size i_placementBaseSize, Size i_imagePlacedSize, double i_zoom)
            {
                // The ratios map page units to unzoomed canvas units per axis, and the base bounds
                // are the canvas area in zoomed units anchored at 0,0. For example, a base size of
                // 400 by 300 and a page of 800 by 1200 give ratios 0.5 and 0.25, and at Zoom 2
                // bounds of 800 by 600.
                m_zoom = i_zoom;
                m_horizonratioRatio = i_placementBaseSize.Width / i_imagePlacedSize.Width;
                m_verticalRatio = i_placementBaseSize.Height / i_imagePlacedSize.Height;
                m_placementBaseBounds = new Rect( new Size( i_placementBaseSize.Width * i_zoom, i_placementBaseSize.Height * i_zoom) );
            }

            /// <summary>配置領域計算を行います</summary>
            /// <param name="i_pointOfContact">接着する位置</param>
            /// <param name="i_targetBounds">付箋の配置領域</param>
            /// <returns>計算結果</returns>
            public Rect GetLayoutBounds( DtStickyNotePointOfContact i_pointOfContact, Rect i_targetBounds)
            {
                Rect result = new Rect();

                // 付箋接着剤の高さ、幅計算時の倍率を基にしてレイアウトする。
                double imageZoom = 1.0;
                // A note with no Top or Bottom flag, including one with no flags at all, scales by
                // the vertical ratio. One with Top or Bottom but no Left or Right uses the
                // horizontal ratio, and one with both kinds uses the smaller ratio.
                if ((i_pointOfContact & (DtStickyNotePointOfContact.Top | DtStickyNotePointOfContact.Bottom)) == 0)
                {
                    imageZoom = m_verticalRatio;
                }
                else if ((i_pointOfContact & (DtStickyNotePointOfContact.Left | DtStickyNotePointOfContact.Right)) == 0)
                {
                    imageZoom = m_horizonratioRatio;
                }
                else
                {
                    imageZoom = Math.Min(m_horizonratioRatio, m_verticalRatio);
                }

                // The scale is capped at 1, so a note is never drawn larger than its stored size
                // before Zoom is applied.
                double ratio = Math.Min(SIZEMAX_RATIO, imageZoom);

                // 付箋保貼容領域と表示位置を計算
                double calculatedWidth = i_targetBounds.Width * ratio;
                double calculatedHeight = i_targetBounds.Height * ratio;

                // Each margin is half the gap between the note's size at the full axis ratio and
                // its capped size, which centres the shrunken note in the area it would have
                // covered. Example with ratios 0.5 and 0.25 and a Left note at (100, 40) sized 80
                // by 60: ratio 0.25 gives 20 by 15, margins 20 - 10 = 10 and 7.5 - 7.5 = 0, and
                // position 50, 10. At Zoom 2 the result is (120, 20, 40, 30).
                double calculatedMarginX = i_targetBounds.Width * m_horizonratioRatio * OVERLAP - calculatedWidth * OVERLAP;
                double calculatedMarginY = i_targetBounds.Height * m_verticalRatio * OVERLAP - calculatedHeight * OVERLAP;

                double calculatedLeft = i_targetBounds.Location.X * m_horizonratioRatio;
                double calculatedTop = i_targetBounds.Location.Y * m_verticalRatio;

                // 画像サイズに基づいて表示位置・サイズを計算し、計算結果を格納
                result.X = (calculatedLeft + calculatedMarginX) * m_zoom;
                result.Y = (calculatedTop + calculatedMarginY) * m_zoom;
                result.Width = calculatedWidth * m_zoom;
                result.Height = calculatedHeight * m_zoom;

                // 移設が必要な場合
                if (!m_placementBaseBounds.IntersectsWith(result))
                {
                    // When the note lies wholly outside the canvas area, it is pulled back along
                    // its attached sides until it overlaps the edge by OVERLAP, 0.5 unit. Example:
                    // a Left note whose right edge is at -30 shifts by 30.5, so its right edge
                    // lands at 0.5. An axis with no attached side beyond the area gets no shift.
                    double correctedOffsetX = 0;
                    double correctedOffsetY = 0;

                    // 左に接着している場合
                    if (i_pointOfContact.HasFlag(DtStickyNotePointOfContact.Left) 
                        && result.Right < m_placementBaseBounds.Left)
                    {
                        // 右にずらす
                        correctedOffsetX = m_placementBaseBounds.Left - result.Right + OVERLAP; // 少しめり込ませる
                    }
                    // 上に接着している場合
                    if (i_pointOfContact.HasFlag(DtStickyNotePointOfContact.Top) 
                        && result.Bottom < m_placementBaseBounds.Top)
                    {
                        // 下にずらす
                        correctedOffsetY = m_placementBaseBounds.Top - result.Bottom + OVERLAP; // 少しめり込ませる
                    }
                    // 右に接着している場合
                    if (i_pointOfContact.HasFlag(DtStickyNotePointOfContact.Right) 
                        && m_placementBaseBounds.Right < result.Left)
                    {
                        // 左にし少しめり込ませる
                        correctedOffsetX = m_placementBaseBounds.Right - result.Left - OVERLAP; 
                    }
                    // 下に接着している場合
                    if (i_pointOfContact.HasFlag(DtStickyNotePointOfContact.Bottom) 
                        && m_placementBaseBounds.Bottom < result.Top)
                    {
                        // 上にずらす
                        correctedOffsetY = m_placementBaseBounds.Bottom - result.Top - OVERLAP; // 少しめり込ませる
                    }
                    // 付箋を移動
                    result.Offset(correctedOffsetX, correctedOffsetY);
                }

                // A note that already intersects the canvas area is returned unmoved.
                return result;
            }
        }
        #endregion
    }
}
