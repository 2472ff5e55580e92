namespace Selnevel.elroVo.Editor.Annotation.Editor.Common
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Ribbon;
    using Selnevel.elroVo.Editor.Annotation.DataConvert;
    using Selnevel.elroVo.Editor.Integrate.Editor;
    using Selnevel.elroVo.Editor.Integrate.Editor.Common;
    using Selnevel.elroVo.Editor.Integrate.Editor.View;
    using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
    using Selnevel.elroVo.DocumentModel.PDFModel;
    using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
    using Selnevel.elroVo.Editor.Annotation.Editor.View;
    

    #region デリゲート

    /// <summary>
    /// 画像アクセスエラー発生時の処理を行うデリゲート。
    /// </summary>
    internal delegate void ErrorActionHandler(Exception e, string sourceFile, AccessImageErrorModes errorMode);

    /// <summary>
    /// 指定ページの検索結果の数を取得するデリゲート。
    /// </summary>
    internal delegate int GetSearchCountHandler(int i_pageNumber, CDtSearchData i_searchData);

    /// <summary>
    /// 指定ページの検索結果の情報を取得するデリゲート。
    /// </summary>
    internal delegate object GetSearchInfoHandler(int i_pageNumber, int i_searchIndex);

    /// <summary>
    /// 検索終了を通知するデリゲート。
    /// </summary>
    internal delegate void SearchFinishedHandler(CDtSearchData i_searchData, DtSearchResults i_result, Exception i_exception);

    /// <summary>
    /// 検索対象が見つかったことを通知するデリゲート。
    /// </summary>
    internal delegate void SearchFoundHandler(CDtSearchData i_searchData, DtSearchTargets i_target, int i_pageNumber, object i_foundObject);

    /// <summary>
    /// 検索をキャンセルするかどうかを問い合わせるデリゲート。
    /// </summary>
    public delegate bool SearchManagerCancelHandler();

    /// <summary>
    /// 指定ページが検索対象かどうかを調べるデリゲート。
    /// </summary>
    internal delegate bool SearchPageCheckHandler(int i_pageNumber);

    /// <summary>
    /// 検索の進捗を通知するデリゲート。
    /// </summary>
    internal delegate void SearchProgressChangedHandler(CDtSearchData i_searchData, int i_progress, int i_pageNumber, int i_pageCount);

    /// <summary>
    /// 検索開始を通知するデリゲート。
    /// </summary>
    internal delegate void SearchStartedHandler(CDtSearchData i_searchData, bool i_isContinuousSearch);

    /// <summary>
    /// 画像が使用可能かどうかの確認結果を通知するデリゲート。
    /// </summary>
    public delegate void pCheckImageAvailableCallBackHandler(string szImagePath, bool bIsAvailable, Exception e);

    #endregion // デリゲート

    #region パブリック定義

    #region インタフェース

    /// <summary>
    /// インタラクション、アニメーション、スタイルなどWPFの各要素を操作するUIに関
    /// する操作を抽象化したインタフェースです。
    /// </summary>
    internal interface IDtCommonUIAccess
    {
        /// <summary>
        /// スレッド間操作のディスパッチャを提供。    
        /// </summary>
        System.Windows.Threading.Dispatcher Dispatcher { get; }

        #region KeyEvent関連

        /// <summary>
        /// ModifierキーのCtrlが押されているかどうかを調べます。
        /// </summary>
        bool IsModifiersCtrl();

        /// <summary>
        /// ModifierキーのShiftが押されているかどうかを調べます。
        /// </summary>
        /// <returns>ModifierキーのShiftが押されているかどうか。</returns>
        bool IsModifiersShift();

        /// <summary>
        /// ModifierキーのAltが押されているかどうかを調べます。
        /// </summary>
        /// <returns>ModifierキーのAltが押されているかどうか。</returns>
        bool IsModifiersAlt();

        /// <summary>
        /// 指定したルーティッドコマンドで発生したKeyDownイベントが、
        /// F2キーの押下かどうか。
        /// </summary>
        /// <param name="i_args">ルーティッドコマンドの引数</param>
        /// <returns>F2キー押下ならtrue。他はfalse。</returns>
        bool IsKeyDownF2(RoutedEventArgs i_args);

        /// <summary>
        /// 指定したルーティッドコマンドで発生したKeyDownイベントが、
        /// Enterキーの押下かどうか。
        /// </summary>
        /// <param name="i_args">ルーティッドコマンドの引数</param>
        /// <returns>Enterキー押下ならtrue。他はfalse。</returns>
        bool IsKeyDownEnter(RoutedEventArgs i_args);

        /// <summary>
        /// 指定したルーティッドコマンドで発生したKeyDownイベントが、
        /// Tabキーの押下かどうか。
        /// </summary>
        /// <param name="i_args">ルーティッドコマンドの引数</param>
        /// <returns>Tabキー押下ならtrue。他はfalse。</returns>
        bool IsKeyDownTab(RoutedEventArgs i_args);

        /// <summary>
        /// 指定したルーティッドコマンドで発生したKeyDownイベントが、
        /// Page Upキーの押下かどうか。
        /// </summary>
        /// <param name="i_args">ルーティッドコマンドの引数</param>
        /// <returns>Page Upキー押下ならtrue。他はfalse。</returns>
        bool IsKeyDownPageUp(RoutedEventArgs i_args);

        /// <summary>
        /// 指定したルーティッドコマンドで発生したKeyDownイベントが、
        /// Page Downキーの押下かどうか。
        /// </summary>
        /// <param name="i_args">ルーティッドコマンドの引数</param>
        /// <returns>Page Downキー押下ならtrue。他はfalse。</returns>
        bool IsKeyDownPageDown(RoutedEventArgs i_args);

        /// <summary>
        /// 指定したルーティッドコマンドで発生したKeyDownイベントが、
        /// ↑キーの押下かどうか。
        /// </summary>
        /// <param name="i_args">ルーティッドコマンドの引数</param>
        /// <returns>↑キー押下ならtrue。他はfalse。</returns>
        bool IsKeyDownUp(RoutedEventArgs i_args);

        /// <summary>
        /// 指定したルーティッドコマンドで発生したKeyDownイベントが、
        /// ↓キーの押下かどうか。
        /// </summary>
        /// <param name="i_args">ルーティッドコマンドの引数</param>
        /// <returns>↓キー押下ならtrue。他はfalse。</returns>
        bool IsKeyDownDown(RoutedEventArgs i_args);

        /// <summary>
        /// 指定したルーティッドコマンドで発生したKeyDownイベントが、
        /// ←キーの押下かどうか。
        /// </summary>
        /// <param name="i_args">ルーティッドコマンドの引数</param>
        /// <returns>←キー押下ならtrue。他はfalse。</returns>
        bool IsKeyDownLeft(RoutedEventArgs i_args);

        /// <summary>
        /// 指定したルーティッドコマンドで発生したKeyDownイベントが、
        /// →キーの押下かどうか。
        /// </summary>
        /// <param name="i_args">ルーティッドコマンドの引数</param>
        /// <returns>→キー押下ならtrue。他はfalse。</returns>
        bool IsKeyDownRight(RoutedEventArgs i_args);

        #endregion KeyEvent関連

        #region MouseEvent関連

        /// <summary>
        /// マウスキャプチャを解放します。
        /// </summary>
        void ReleaseCapture();

        /// <summary>
        /// 指定したイベント引数、イベント発行者から、マウスポインタ位置を取得します。
        /// </summary>
        /// <param name="i_args">イベント引数</param>
        /// <param name="i_relativeTo">イベント発行者</param>
        /// <returns>マウスポインタ位置</returns>
        Point GetPoint(EventArgs i_args, FrameworkElement i_relativeTo);

        /// <summary>
        /// 指定したイベント引数がマウス左ボタン押下状態かどうかを調べます。
        /// </summary>
        /// <param name="i_args">イベント引数</param>
        /// <returns>マウス左ボタンが押下状態ならtrue。他はfalse</returns>
        bool IsPressedLeftButton(EventArgs i_args);

        /// <summary>
        /// 指定した座標が画像の上にあるかどうか。
        /// </summary>
        /// <param name="i_point">確認先の座標</param>
        /// <param name="i_scrollViewer">対象を含むScrollViewer</param>
        /// <returns>画像の上にあるならtrue。それ以外はfalse。</returns>
        bool IsOverImage(Point i_point, FrameworkElement i_scrollViewer);

        /// <summary>
        /// 指定した座標がScroll Bar（垂直および水平すべて）の上にあるかどうか。
        /// </summary>
        /// <param name="i_point">確認先の座標</param>
        /// <param name="i_scrollViewer">対象を含むScrollViewer</param>
        /// <returns>Scroll Barの上にあるならtrue。それ以外はfalse。</returns>
        bool IsOverScrollBar(Point i_point, FrameworkElement i_scrollViewer);

        #endregion MouseEvent関連

        #region Cursor関連

        /// <summary>
        /// マウスカーソルを設定します。
        /// 各モードのOnDisabledでは、必ず、i_insertionTypeにDtAnnotationType.Noneを指定してください。
        /// </summary>
        /// <param name="i_cursorInfo">カーソル情報</param>
        /// <param name="i_insertionType">挿入アノテーション種類</param>
        void SetOverrideCursor(CDtOperatableCursorInfo i_cursorInfo, AnnotationTypes i_insertionType);

        /// <summary>
        /// 砂時計カーソルをマウスカーソルに設定し、終了時に元の状態に戻すIDisposableを返します。
        /// </summary>
        /// <param name="i_unsetAsyncPriority">元の状態に戻す非同期のDispatcher優先度。nullの場合は同期的に処理する</param>
        /// <returns>終了したときの処理を持った管理オブジェクト</returns>
        System.IDisposable SetOverrideCursorWait(System.Nullable<System.Windows.Threading.DispatcherPriority> i_unsetAsyncPriority = null);

        #endregion Cursor関連

        /// <summary>
        /// マウスが付箋を含むページ画像の上にあるかどうかを調べます。
        /// </summary>
        bool IsMouseOverIncludeStickyNotePageImage();

        /// <summary>
        /// WorkPaneにFocusを移動します。
        /// </summary>
        void FocusToWorkPane();

        /// <summary>
        /// 指定したElementの次のInteractionなElementにFocusを変更する。
        /// </summary>
        /// <param name="i_element">基準となるElement</param>
        void FocusToNext(FrameworkElement i_element);

        /// <summary>
        /// 指定したElementの前のInteractionなElementにFocusを変更する。
        /// </summary>
        /// <param name="i_element">基準となるElement</param>
        void FocusToPrevious(FrameworkElement i_element);

        /// <summary>
        /// 指定したElementに論理的なFocusを設定します。
        /// </summary>
        /// <param name="i_element">Focusを設定するElement</param>
        void LogicalFocus(FrameworkElement i_element);

        /// <summary>
        /// WorkPane内のFrameworkElementで、論理的にFocusがあるものを返します。
        /// WorkPane内にFocusがない場合は、nullを返します。
        /// </summary>
        System.Windows.IInputElement GetFocusedElementOnWorkPane();

        /// <summary>
        /// 指定されたRoutedEventArgsで発生したイベントが、ProppertyPane内の要素から発生したものかどうかを調べます。
        /// </summary>
        /// <param name="i_args">調べるイベントデータ</param>
        /// <returns>ProppertyPane内のFrameworkElementから発生したならtrue</returns>
        bool IsFocusWithinPropertyPane(RoutedEventArgs i_args);

        /// <summary>
        /// 指定されたオブジェクトが自身のFocusScope内に含まれるかどうかを調べます。
        /// </summary>
        /// <param name="i_checkObject">調べるオブジェクト</param>
        /// <returns>Manager内のFocusScopeならtrue</returns>
        bool IsSameFocusScope(DependencyObject i_checkObject);

        /// <summary>
        /// WorkPaneの表示領域の中央を取得します。
        /// </summary>
        System.Windows.Point GetWorkPaneVisualCenter();

        bool IsAdornerDecorator(object i_object);

        System.Windows.Controls.Primitives.Thumb FindThumbFromParent(object i_child);

        Annotation.Editor.View.Controls.CDtPopupCtrl FindPopupCtrlFromParent(object i_child);

        Canvas GetPageCanvas(DependencyObject i_neighbor);

        Canvas GetIconCanvas(DependencyObject i_neighbor);

        ScrollViewer GetScrollViewer(DependencyObject i_neighbor);

        RibbonTab GetSelectedRibbonTab();
    }

    /// <summary>
    /// 終了処理を行うアノテーションのビュー。
    /// </summary>
    public interface IDtTerminatableAnnotationView
    {
        /// <summary>
        /// 終了処理を行います。
        /// </summary>
        void Terminate();
    }

    #endregion インタフェース

    /// <summary>
    /// アノテーションの状態    
    /// </summary>
    public enum DtEditMode
    {
        /// <summary> なし </summary>
        None,
        /// <summary> アノテーション：選択モード </summary>
        SelectAnnotation,
        /// <summary> 原稿：選択モード </summary>
        SelectManuscript,
        /// <summary> アノテーション：検索モード </summary>
        SearchAnnotation,
        /// <summary>原稿：検索モード </summary>
        SearchManuscript,
        /// <summary> アノテーション：挿入モード </summary>
        InsertAnnotation,
        /// <summary> 原稿：挿入モード </summary>
        InsertManuscript,
        /// <summary> 署名：仮署名挿入モード </summary>
        InsertTemporarySignature,
        /// <summary> 署名：仮署名選択モード </summary>
        SelectTemporarySignature,
        /// <summary> 領域：編集モード </summary>
        SelectArea,
        /// <summary> Polygon：編集モード </summary>
        SelectVertex,
        /// <summary> Polygon挿入モード </summary>
        InsertBySelectingVertex,
        /// <summary> お気に入り：挿入モード </summary>
        InsertFavoriteAnnotation,
        /// <summary> Grabモード </summary>
        Grab,
    }

    /// <summary>
    /// WorkPaneのコンテキストメニューの種類
    /// </summary>
    public enum DtWorkPaneContextMenuTypes
    {
        /// <summary> なし </summary>
        None,
        /// <summary> WorkPane </summary>
        WorkPane,
        /// <summary> 原稿 </summary>
        Manuscript,
        /// <summary> アノテーション </summary>
        Annotation,
        /// <summary> 署名 </summary>
        Signature,
        /// <summary> 領域選択モード </summary>
        SelectAreaMode,
    }

    /// <summary>
    /// 設定の種類
    /// </summary>
    public enum SettingsKind
    {
        /// <summary> 既定 </summary>
        Default,
        /// <summary> 切り取ったページ画像の解像度 </summary>
        ResolutionOfSnippedPageImage,
        /// <summary> 作成者モード </summary>
        AuthorMode,
        /// <summary> 作成者名 </summary>
        AuthorName,
        /// <summary> 印鑑サイズ固定 </summary>
        FixedSealSize,
    }

    #endregion パブリック定義

    #region Internal定義

    /// <summary>
    /// アノテーションの追加ボタンの種類
    /// </summary>
    public enum DtAddButtonType
    {
        /// <summary> いずれでもない </summary>
        None,
        /// <summary> テキスト </summary>
        Text,
        /// <summary> スタンプ </summary>
        Stamp,
        /// <summary> 日付スタンプ </summary>
        DateStamp,
        /// <summary> マーカー </summary>
        Marker,
        /// <summary> 四角形 </summary>
        RectAngle,
        /// <summary> 画像 </summary>
        Image,
        /// <summary> マスク楕円 </summary>
        MaskEllipse,
        /// <summary> マスク四角形 </summary>
        MaskRectAngle,
        /// <summary> 直線 </summary>
        Line,
        /// <summary> 楕円 </summary>
        Ellipse,
        /// <summary> テキストボックス </summary>
        TextBox,
        /// <summary> テキストメモ </summary>
        TextMemo,
        /// <summary> 署名 </summary>
        Signature,
        /// <summary> ハイライト </summary>
        Highlight,
        /// <summary> 下線 </summary>
        Underline,
        /// <summary> 取消線 </summary>
        Strikethrough,
        /// <summary> TextNote </summary>
        TextNote,
        /// <summary> Polygon </summary>
        Polygon,
        /// <summary> Polyline </summary>
        Polyline,
        /// <summary> Ink </summary>
        Ink,
        /// <summary> StickyNoteL </summary>
        StickyNoteL,
        /// <summary> StickyNoteM </summary>
        StickyNoteM,
        /// <summary> お気に入り </summary>
        FavoriteAnnotation,
    }

    /// <summary>
    /// ナビゲーションで詳細を展開できる項目を定義する。
    /// </summary>
    internal interface IDtNavigationExpandableItem
    {
        /// <summary>
        /// IsDetailExpanded can be set from outside, while CanDetailExpand is read-only, so only
        /// the item decides whether it can expand.
        /// </summary>
        bool IsDetailExpanded { get; set; }

        bool CanDetailExpand { get; }
    }

    /// <summary>
    /// 操作タイプ
    /// </summary>
    internal enum DtOperatingType
    {
        /// <summary> なし </summary>
        None,
        /// <summary> カーソルキー移動 </summary>
        CursorKeyMoving,
        /// <summary> ドラッグによる移動 </summary>
        DragMoving,
        /// <summary> ドラッグによるリサイズ </summary>
        DragResizing,
    }


    /// <summary>
    /// Values follow member order from None = 0. Inserting a member shifts every value after it,
    /// which matters wherever these values are stored or compared as numbers.
    /// </summary>
    internal enum DtAnnotationPropertyTypes
    {
        None,

        FontName,

        FontSize,

        IsBold,

        IsItalic,

        IsUnderline,

        IsStrikethrough,

        FontColor,

        LineColor,

        LineType,

        LineThickness,

        FillColor,

        LineStartType,

        LineEndType,

        BaseColor,

        ColorTransparent,

        // --- ポップアップ用 ---

        PopupFontName,

        /// <summary>
        /// PopupFontName through PopupFontColor repeat the font settings above as separate values
        /// for the popup, not as aliases of them.
        /// </summary>
        PopupFontSize,

        IsPopupBold,

        IsPopupItalic,

        IsPopupUnderline,

        IsPopupStrikethrough,

        PopupFontColor,

        // --- 日付スタンプ専用 ---

        DateData,

        // --- テキストスタンプ専用 ---

        TextStampSettings,

        // --- テキスト ---

        Text,

        // --- アノテーション作者 ---

        Author,

        // --- 署名 ---

        SignatureSettings,

        ImageStampReset,

        VerticesPosition,

        LineHeight,

        TextAlignment,

        PopupLineHeight,

        PopupTextAlignment
    }

    /// <summary>
    /// アノテーション選択変更の操作
    /// </summary>
    internal enum DtAnnotationSelectionChangedAction
    {
        /// <summary> 追加 </summary>
        Add,
        /// <summary> 削除 </summary>
        Remove,
        /// <summary> リセット </summary>
        Reset,
    }

    /// <summary>
    /// アノテーション設定の状態
    /// </summary>
    internal enum DtAnnotationSettingsState
    {
        /// <summary> なし </summary>
        None,
        /// <summary> 初期化済み </summary>
        Initialized,
        /// <summary> 読み込み済み </summary>
        Loaded,
    }

    /// <summary>
    /// These are powers of two built by shifting: Annotation 1, Group 2, ManuscriptText 4. Targets
    /// can therefore be combined, for example Annotation | Group = 3.
    /// </summary>
    [Flags]
    internal enum DtBringIntoViewTargets
    {
        None = 0x000,

        Annotation = 0x001,

        Group = Annotation << 1,

        ManuscriptText = Group << 1
    }

    internal enum DtBringIntoViewTrigger
    {
        /// <summary>
        /// UserSelect is 0, so a field of this type that was never assigned reads as UserSelect.
        /// </summary>
        UserSelect,
        Create,
        Edit
    }

    /// <summary>
    /// None is 0 and WorkPane is 1, so HasFlag(None) is always true and cannot test for "no type".
    /// </summary>
    [Flags]
    internal enum DtBringIntoViewTypes
    {
        None = 0x000,

        WorkPane = 0x001,

        /// <summary>
        /// All is defined as WorkPane alone. A new type is not covered by All until it is OR'ed in
        /// here.
        /// </summary>
        All = WorkPane,
    }

    internal enum DtBringIntoViewSearchMethod
    {
        /// <summary>
        /// None is 0, so an unassigned search method reads as None.
        /// </summary>
        None,

        ID,
    }

    /// <summary>
    /// 選択変更イベントの呼び出し方法
    /// </summary>
    internal enum DtChangeSelectedEventCallRequest
    {
        /// <summary> なし </summary>
        None,
        /// <summary> 同期 </summary>
        Synchronous,
        /// <summary> 非同期 </summary>
        Asynchronous,
        /// <summary> Thumb用の同期 </summary>
        SynchronousForThumb,
        /// <summary> Thumb用の非同期 </summary>
        AsynchronousForThumb,
    }

    /// <summary>
    /// 扱うデータ形式
    /// </summary>
    internal enum DtHandlingDataFormats
    {
        /// <summary> なし </summary>
        None,
        /// <summary> コピーしたアノテーションの形式 </summary>
        CopiedAnnotationDataFormat,
        /// <summary> テキストアノテーションの形式 </summary>
        TextAnnotationFormat,
        /// <summary> 画像アノテーションの形式 </summary>
        ImageAnnotationFormat,
    }

    /// <summary>
    /// Values are fixed explicitly and jump from 0 to 4, with 1 to 3 unused. Adding members without
    /// explicit values would continue from 13.
    /// </summary>
    internal enum AccessImageErrorModes
    {
        /// <summary>
        /// 000 is the decimal literal 0, because C# has no octal literals.
        /// </summary>
        None = 000,

        // 拡張子エラー
        NotSupportExtension = 4,

        // フォーマットエラー
        NotSupportFormat = 5,

        // サポートされていない操作
        NotSupportedException = 6,

        // 無効な操作
        InvalidOperationException = 7,

        // フォルダが見つからない
        DirectoryNotFoundException = 8,

        // ファイルが見つからない
        FileNotFoundException = 9,

        // ファイル形式が不正
        FileFormatException = 10,

        // 引数が不正
        ArgumentException = 11,

        // アクセス権限がない
        UnauthorizedAccessException = 12,


    }

    /// <summary>
    /// アノテーションの状態。
    /// </summary>
    internal enum DtAnnotationEditLimitState
    {
        /// <summary>
        /// None is 0 and is the value of an unassigned field.
        /// </summary>
        None,

        CannotResize,

        CannotEdit,
    }

    /// <summary>
    /// Actionの状態。
    /// </summary>
    internal enum ActionState
    {
        /// <summary>
        /// None is 0, so a state that was never set reads as None, not Opening.
        /// </summary>
        None,

        /// <summary> 開いている </summary>
        Opening,
        /// <summary> 保存（別名保存・上書き保存）している </summary>
        Saving,
        /// <summary> 閉じている </summary>
        Closing,
        /// <summary> 署名一覧使用中 </summary>
        AddSignature,
        /// <summary> 署名一覧使用中にスタンプダイアログ </summary>
        AddSignatureWith,
        /// <summary> 編集中 </summary>
        Editing,
        /// <summary> 印刷を開く </summary>
        PrintOpening,

        /// <summary> スタンプダイアログから別の画面に飛ぶ</summary>
        StampDialog,
        /// <summary> 署名ダイアログから別の画面に飛ぶ</summary>
        SigunatureDialog,
    }

    /// <summary>
    /// 検索方向
    /// </summary>
    internal enum DtSearchDirection
    {
        /// <summary> なし </summary>
        None,
        /// <summary> 次へ </summary>
        Next,
        /// <summary> 前へ </summary>
        Previous,
    }

    /// <summary>
    /// 検索結果
    /// </summary>
    internal enum DtSearchResults
    {
        /// <summary> なし </summary>
        None,
        /// <summary> 見つかった </summary>
        Found,
        /// <summary> 見つからない </summary>
        NotFound,
        /// <summary> 完了 </summary>
        Completed,
        /// <summary> キャンセル </summary>
        Cancel,
        /// <summary> エラー </summary>
        Error,
    }

    internal enum DtSearchTargets
    {
        /// <summary>
        /// None is 0 and is the value of an unassigned field.
        /// </summary>
        None,

        Manuscript,

        Annotation
    }

    /// <summary>
    /// 選択のきっかけ
    /// </summary>
    internal enum DtSelectionTrigger
    {
        /// <summary> WorkPane </summary>
        WorkPane,
        /// <summary> アノテーション一覧 </summary>
        AnnotationList,
        /// <summary> 署名一覧 </summary>
        SignatureList,
    }

    /// <summary>
    /// Values are 0, 1, 2 and 4, but without the Flags attribute ToString does not name combined
    /// values such as 3.
    /// </summary>
    internal enum DtSettledSignatureResult
    {
        /// <summary>
        /// 000, 001, 002 and 004 are plain decimal literals.
        /// </summary>
        None = 000,

        Success = 001,

        Cancel = 002,

        Ingore = 004
    }

    /// <summary>
    /// 対象の種類
    /// </summary>
    [Flags]
    internal enum DtTargetType
    {
        /// <summary> なし </summary>
        None = 0,
        /// <summary> アノテーション </summary>
        Annotation = 1,
        /// <summary> グループ </summary>
        Group = 1 << 1,
    }

    /// <summary>
    /// 選択更新のキー
    /// </summary>
    internal enum DtUpdateSelecionKey
    {
        /// <summary> なし </summary>
        None,
        /// <summary> ID </summary>
        ID,
        /// <summary> ZIndex </summary>
        ZIndex,
    }

    internal enum DtAnnotationAlignment
    {
        /// <summary>
        /// None is 0, so an unassigned alignment reads as None and not Left.
        /// </summary>
        None,

        /// <summary> 左 </summary>
        Left,

        /// <summary> 右 </summary>
        Right,

        /// <summary> 上 </summary>
        Top,

        /// <summary> 下 </summary>
        Bottom,

        /// <summary> 水平中央 </summary>
        HorizontalCenter,

        /// <summary> 垂直中央 </summary>
        VerticalCenter
    }

    /// <summary>
    /// アノテーションが持つ能力。
    /// </summary>
    [Flags]
    internal enum DtAnnotationCapabilities
    {
        /// <summary> なし。 </summary>
        None = 0,

        /// <summary> 移動可能。 </summary>
        Move = 1,

        /// <summary> サイズ変更可能。 </summary>
        Resize = 1 << 1,

        /// <summary> 削除可能。 </summary>
        Delete = 1 << 2,

        /// <summary> COPY可能。 </summary>
        Copy = 1 << 3,

        /// <summary> CUT可能。 </summary>
        Cut = Copy | Delete,

        /// <summary> DUPLICATE可能。 </summary>
        Duplicate = Copy | Move,

        /// <summary> Zオーダー変更可能 </summary>
        ChangeZOrder = 1 << 4,

        /// <summary> グループ作成可能 </summary>
        CreateGroup = 1 << 5,

        /// <summary> グループ解除可能 </summary>
        CancelGroup = 1 << 6,
    }

    /// <summary>
    /// アノテーションに関する定数定義。
    /// </summary>
    internal static class CDtAnnotationDef
    {
        /// <summary> スクロールオフセットの余白 </summary>
        public const double SCROLL_OFFSET_MARGIN_VALUE = 30;

        /// <summary> スクロールオフセットの変化量 </summary>
        public const double SCROLL_OFFSET_CHANGE_VALUE = 1;

        /// <summary> 作成時のアノテーション最小サイズ </summary>
        public const double CREATION_ANNOTATION_MINIMUM_SIZE = 2;

        /// <summary> 作成時のアノテーション既定サイズ </summary>
        public const double CREATION_ANNOTATION_DEFAULT_SIZE = 16;

        /// <summary> アノテーション最小サイズ </summary>
        public const double ANNOTATION_MINIMUM_SIZE = 2;

        /// <summary> スタンプの許容誤差 </summary>
        public const double STAMP_TOLERANCE = 0.1;

        /// <summary> 付箋（大）の幅 </summary>
        public const double STICKY_NOTE_LARGE_WIDTH = 283.46456692913387;

        /// <summary> 付箋（大）の高さ </summary>
        public const double STICKY_NOTE_LARGE_HEIGHT = 283.46456692913387;

        /// <summary> 付箋（中）の幅 </summary>
        public const double STICKY_NOTE_MEDIUM_WIDTH = 283.46456692913387;

        /// <summary> 付箋（中）の高さ </summary>
        public const double STICKY_NOTE_MEDIUM_HEIGHT = 94.48818897637796;
    }

    #endregion // Internal定義
}

namespace Selnevel.elroVo.Editor.Annotation.Editor
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using Selnevel.elroVo.Editor.Integrate.Editor;
    using Selnevel.elroVo.Editor.Integrate.Editor.Common;
    using Selnevel.elroVo.Editor.Integrate.Editor.View;
    using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

    /// <summary>
    /// アプリケーションの共通状態を定義する。
    /// </summary>
    [System.CLSCompliant(false)]
    public interface IDtCommonStatusAccess : INotifyPropertyChanged
    {
        #region イベント

        /// <summary>
        /// Zoom値が変更されたときに発生します。
        /// </summary>
        event EventHandler ZoomChanged;

        /// <summary>
        /// 現在のPageが変更されたときに発生します。
        /// </summary>
        event EventHandler CurrentPageChanged;

        /// <summary>
        /// 現在のPageIndexが変更されたときに発生します。
        /// </summary>
        event EventHandler CurrentPageIndexChanged;

        /// <summary>
        /// 現在のPage回転角度が変更されたときに発生します。
        /// </summary>
        event EventHandler CurrentPageAngleChanged;

        /// <summary>
        /// シングルページ編集画面のアクティブ状態が変更されたときに発生します。
        /// </summary>
        event EventHandler IsMainWindowActiveChanged;

        /// <summary>
        /// 付箋を表示モードが変更されたときに発生します。
        /// </summary>
        event EventHandler DisplayAnnotationChanged;

        /// <summary>
        /// 全画面モードが変更されたときに発生します。
        /// </summary>
        event EventHandler IsFullScreenModeChanged;

        /// <summary>
        /// 指定したIDAnnotationからJump先の付箋を表示する。
        /// </summary>
        event EventHandler<CDtJumpStickyNoteEventArgs> JumpStickyNote;

        #endregion イベント

        /// <summary>
        /// 動作が可能な状態かどうかを調べます。
        /// </summary>
        bool IsValid { get; }
        /// <summary>
        /// Sync中でないかどうか、書類が開かれている状態かどうか
        /// </summary>
        bool IsOpened { get; }

        /// <summary>
        /// シングルページ編集画面がアクティブ状態であるかどうかを取得します。
        /// </summary>
        bool IsMainWindowActive { get; }

        /// <summary>
        /// ナビゲーションPaneが展開状態かどうか。
        /// </summary>
        bool IsNavigationPaneVisible { get; set; }

        /// <summary>
        /// PropertyPaneが展開状態かどうか。
        /// </summary>
        bool IsPropertyPaneVisible { get; set; }

        /// <summary>
        /// Ribbonが最小化されているかどうか。
        /// </summary>
        bool IsRibbonMinimized { get; }

        /// <summary>
        /// 起動処理中かどうか。
        /// </summary>
        bool IsStarting { get; }

        /// <summary>
        /// 終了処理中かどうか。
        /// </summary>
        bool IsEnding { get; }

        /// <summary>
        /// 起動処理が全て完了し、書類が画面に正しく表示されている状態かどうか。
        /// </summary>
        bool IsFinishedLaunch { get; }

        /// <summary>
        /// 現在Save or Sendの途中(保存開始をしてから保存後の通知を受け取るまでの間)かどうかを調べます。
        /// </summary>
        bool IsDuringSaveAndSend { get; }

        /// <summary>
        /// Undo/Redoの操作が行われている途中かどうかを調べます。
        /// </summary>
        bool IsDuringUndoRedo { get; }

        /// <summary>
        /// 現ページのZoom値。
        /// </summary>
        double Zoom { get; }

        /// <summary>
        /// 現在、フォーカスのあるPaneの列挙値を調べます。
        /// </summary>
        DtPane CurrentFocusedPane { get; }

        /// <summary>
        /// Paneのロックの状態を保持します。
        /// </summary>
        bool GuardingPane { get; set; }

        /// <summary>
        /// アノテーションが表示されているかどうか。
        /// </summary>
        bool DisplayedAnnotation { get; set; }

        /// <summary>
        /// 書類の編集が可能な状態かどうか
        /// </summary>
        bool CanEdit { get; }

        /// <summary>
        /// 起動時の動作が完了
        /// </summary>
        bool LaunchDisplayFinished { get; }

        /// <summary>
        /// モードの状態管理を提供します。
        /// </summary>
        [System.CLSCompliant(false)]
        CDtEditingModeManager EditingModeManager { get; }

        double OriginalPageWidth { get; }
        double OriginalPageHeight { get; }

        /// <summary>
        /// 垂直スクロールを固定するかどうか。
        /// </summary>
        bool CanVerticallyScroll { get; set; }

        DtExtendMode ExtendMode { get; set; }

        /// <summary>
        /// ページグラブドラッグの移動中かどうか。
        /// </summary>
        bool IsGrabDragStart { get; }

        /// <summary>
        /// カレントページ変更中かどうか
        /// </summary>
        bool IsChangingCurrentAndSelectedPages { get; }

        int PageCount { get; }

        int CurrentPageIndex { get; }

        CDtPageViewModel CurrentPage { get; }


        /// <summary>
        /// 書類が編集可能な状態か。
        /// </summary>
        bool IsEditableDocument { get; }

        /// <summary>
        /// セキュリティにより禁止処理が入っている場合にtrue.
        /// </summary>
        bool IsProtectionMode { get; }
        /// <summary>
        /// 現在インポートが実行中かどうか
        /// </summary>
        bool IsImporting { get; }

        /// <summary>
        /// 書類を編集可能かどうか。
        /// </summary>
        bool CanEditDocument { get; }

        System.String TemporaryPath { get; }
        /// <summary>
        /// 指定したmodeKeyが現在編集中のモードかどうかを調べます。
        /// </summary>
        bool IsCurrentEditMode(string i_modeKey);
        /// <summary>
        /// マウスポインタ位置のページ上での位置を取得します。
        /// </summary>
        Point GetFullScaleMousePositionToPage();
        Rect GetManuscriptWorkPaneGetViewportArea();
        Rect GetManuscriptWorkPaneScrollableArea();
        Point GetPositionToScreen(Point i_scrollViewerPoint);
        Point GetDIPPositionToScreen(Point i_scrollViewerPoint);
        void ScrollForCenteringObject(FrameworkElement i_frameworkElement);
        void OnLaunchFinishedHandler();


        /// <summary>
        /// Undo/Redo以外で強制的に書類を編集された状態に変更する。
        /// </summary>
        void ModifiedExceptUndoRedo();

        /// <summary>
        /// モードの状態によらずページを編集可能かどうかを調べます。
        /// </summary>
        bool CanEditPageWithoutModeStatus();

        /// <summary>
        /// 現在のページが表示されるようにスクロール位置を調整する必要がある時に呼ばれます。
        /// </summary>
        void BringIntoViewCurrentPage();
        void SetManuscriptWorkPaneContextMenu(ContextMenu i_contextMenu);
        /// <summary>
        /// The argument is a page index, the same kind of value as CurrentPageIndex, not a page
        /// number.
        /// </summary>
        void SetCurrentPageWithSelectPage(int i_pageIndex);
        void OnCanEditHandler();
        void CancelGrabDragMove();
        /// <summary>
        /// SelectArea以外を使用可能かどうか？
        /// API呼び出し前に事前のチェックに使用する。
        /// </summary>
        bool CanExecuteExceptProtectionMode();
    }
}
