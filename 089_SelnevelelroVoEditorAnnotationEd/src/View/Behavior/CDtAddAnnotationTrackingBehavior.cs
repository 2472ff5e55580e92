/*
 * Attaches to a Canvas and keeps at most one annotation-adding tracker adorner on it. The tracker
 * is chosen from EditMode, AnnotationSettings and FavoriteAnnotationData whenever one of those
 * three properties changes. On such a change, the static callback either hands new settings to the
 * live tracker or tears it down with abolishTracker and builds a replacement through
 * createAddAnnotationTracker and establishTracker. While a tracker is established, press handlers
 * on the enclosing ScrollViewer's scroll bars and on the annotation list, signature list and
 * property view stop clicks that would move focus, and appraiseFocusableElement decides which
 * focus moves keep tracking alive. Tracker events are relayed to the TrackingChanged and
 * TrackingFinished commands, and trackers that are still finishing when replaced are parked until
 * they report their sequence complete.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Controls.Ribbon;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;

using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Tracker;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
using Selnevel.elroVo.Editor.Annotation.FileControl.Favorite;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Dialog;
using Selnevel.elroVo.Editor.Integrate.Editor.Resources;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Behavior
{
    /// <summary>
    /// 注釈追加トラッキング動作クラスです。
    /// </summary>
    public class CDtAddAnnotationTrackingBehavior : System.Windows.Interactivity.Behavior<Canvas>
    {
        #region 依存プロパティ

        // 依存プロパティの宣言
        public static readonly DependencyProperty EditModeProperty = DependencyProperty.RegisterAttached("EditMode", typeof(DtEditMode), typeof(CDtAddAnnotationTrackingBehavior), new FrameworkPropertyMetadata(DtEditMode.None, FrameworkPropertyMetadataOptions.None, adornerDependPropertyChangedCallbackHandler));

        /// <summary>
        /// Shares its change callback with EditMode and FavoriteAnnotationData. When the annotation
        /// type stays the same, the live tracker only receives the new settings instead of being
        /// rebuilt.
        /// </summary>
        public static readonly DependencyProperty AnnotationSettingsProperty = DependencyProperty.RegisterAttached("AnnotationSettings", typeof(CDtAbstractAnnotationSettings), typeof(CDtAddAnnotationTrackingBehavior), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None, adornerDependPropertyChangedCallbackHandler));

        /// <summary>
        /// Has no change callback because establishTracker binds the tracker's own ViewScale to
        /// this one way, so later changes reach the tracker through that binding; the default scale
        /// is 1.0.
        /// </summary>
        public static readonly DependencyProperty ViewScaleProperty = DependencyProperty.RegisterAttached("ViewScale", typeof(double), typeof(CDtAddAnnotationTrackingBehavior), new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.None));

        /// <summary>
        /// Unlike the three tracker-selecting properties, a change here never rebuilds anything;
        /// its callback only forwards the new flag to whichever tracker exists at that moment.
        /// </summary>
        public static readonly DependencyProperty IsSuppressPreviewProperty = DependencyProperty.RegisterAttached("IsSuppressPreview", typeof(bool), typeof(CDtAddAnnotationTrackingBehavior), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.None, isSuppressPreviewPropertyChangedCallbackHandler));

        /// <summary>
        /// Forwarded to each established tracker by a one-way binding, in the same way as
        /// ViewScale.
        /// </summary>
        public static readonly DependencyProperty IsMainWindowActiveProperty = DependencyProperty.RegisterAttached("IsMainWindowActive", typeof(bool), typeof(CDtAddAnnotationTrackingBehavior), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.None));

        /// <summary>
        /// Executed with the tracker as the parameter each time the tracker raises TrackingChanged,
        /// provided CanExecute accepts that tracker.
        /// </summary>
        public static readonly DependencyProperty TrackingChangedProperty = DependencyProperty.RegisterAttached("TrackingChanged", typeof(ICommand), typeof(CDtAddAnnotationTrackingBehavior), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None));

        /// <summary>
        /// Executed with the tracker as the parameter when the tracker raises TrackingFinished,
        /// after the same CanExecute check.
        /// </summary>
        public static readonly DependencyProperty TrackingFinishedProperty = DependencyProperty.RegisterAttached("TrackingFinished", typeof(ICommand), typeof(CDtAddAnnotationTrackingBehavior), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None));

        /// <summary>
        /// Only consulted when EditMode is InsertFavoriteAnnotation and AnnotationSettings is null;
        /// in any other combination the value here does not affect which tracker is made.
        /// </summary>
        public static readonly DependencyProperty FavoriteAnnotationDataProperty = DependencyProperty.RegisterAttached("FavoriteAnnotationData", typeof(CDtFavoriteAnnotationData), typeof(CDtAddAnnotationTrackingBehavior), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None, adornerDependPropertyChangedCallbackHandler));

        /// <summary>
        /// 编辑模式属性。
        /// </summary>
        public DtEditMode EditMode
        {
            get
            {
                return (DtEditMode)GetValue(EditModeProperty);
            }
            set
            {
                SetValue(EditModeProperty, value);
            }
        }

        /// <summary>
        /// 获取或设置正在追加的注释追加设定属性。
        /// </summary>
        [CLSCompliant(false)]
        public CDtAbstractAnnotationSettings AnnotationSettings
        {
            get
            {
                return (CDtAbstractAnnotationSettings)GetValue(AnnotationSettingsProperty);
            }
            set
            {
                SetValue(AnnotationSettingsProperty, value);
            }
        }

        /// <summary>
        /// 画面缩放比属性。
        /// </summary>
        public double ViewScale
        {
            get
            {
                return (double)GetValue(ViewScaleProperty);
            }
            set
            {
                SetValue(ViewScaleProperty, value);
            }
        }

        /// <summary>
        /// 预见抑制属性。
        /// </summary>
        public bool IsSuppressPreview
        {
            get
            {
                return (bool)GetValue(IsSuppressPreviewProperty);
            }
            set
            {
                SetValue(IsSuppressPreviewProperty, value);
            }
        }

        /// <summary>
        /// 应用窗口前端显示管理属性。
        /// </summary>
        public bool IsMainWindowActive
        {
            get
            {
                return (bool)GetValue(IsMainWindowActiveProperty);
            }
            set
            {
                SetValue(IsMainWindowActiveProperty, value);
            }
        }

        /// <summary>
        /// 追加状態変化通知コマンド属性。
        /// </summary>
        public ICommand TrackingChanged
        {
            get
            {
                return (ICommand)GetValue(TrackingChangedProperty);
            }
            set
            {
                SetValue(TrackingChangedProperty, value);
            }
        }

        /// <summary>
        /// 追加完了通知コマンド属性。
        /// </summary>
        public ICommand TrackingFinished
        {
            get
            {
                return (ICommand)GetValue(TrackingFinishedProperty);
            }
            set
            {
                SetValue(TrackingFinishedProperty, value);
            }
        }

        /// <summary>
        /// 获取或设置登记到收藏的注释追加设定属性。
        /// </summary>
        [CLSCompliant(false)]
        public CDtFavoriteAnnotationData FavoriteAnnotationData
        {
            get
            {
                return (CDtFavoriteAnnotationData)GetValue(FavoriteAnnotationDataProperty);
            }
            set
            {
                SetValue(FavoriteAnnotationDataProperty, value);
            }
        }

        #endregion

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public CDtAddAnnotationTrackingBehavior()
        {
            // メンバ変数の初期化
            m_tracker = null;
            // Holds trackers that were still finishing when they were replaced; they stay
            // subscribed until their own TrackingSequenceCompleted arrives and removes them.
            m_disusedtrackerList = new List<CDtAbstractTracker>();
            // Each handler becomes a delegate once and is kept in a field, so the same instance is
            // used when subscribing and later unsubscribing to tracker events and routed events.
            m_trackingChangedEventHandler = distributeTrackingChangedEventHandler;
            m_trackingFinishedEventHandler = distributeTrackingFinishedEventHandler;
            m_trackingSequenceCompletedEventHandler = trackingSequenceCompletedEventHandler;
            m_scrollbarPreviewMouseLeftButtonDownEventHandler = scrollbarPreviewMouseLeftButtonDownEventHandler;
            m_restrictFocusingPreviewMouseDownEventHandler = restrictFocusingPreviewMouseDownEventHandler;
        }

        /// <summary>
        /// インスタンス情報を文字列に変換します。
        /// </summary>
        /// <returns>変換後の文字列。</returns>
        public override String ToString()
        {
            // Formats with the invariant culture so values such as ViewScale print the same on
            // every locale; null properties appear as empty text.
            return new StringBuilder()
                .AppendFormat(CultureInfo.InvariantCulture, "base: {0}", base.ToString())
                .AppendFormat(CultureInfo.InvariantCulture, ", EditMode: {0}", EditMode)
                .AppendFormat(CultureInfo.InvariantCulture, ", AnnotationSettings: {0}", AnnotationSettings)
                .AppendFormat(CultureInfo.InvariantCulture, ", ViewScale: {0}", ViewScale)
                .AppendFormat(CultureInfo.InvariantCulture, ", IsMainWindowActive: {0}", IsMainWindowActive)
                .AppendFormat(CultureInfo.InvariantCulture, ", IsSuppressPreview: {0}", IsSuppressPreview)
                .AppendFormat(CultureInfo.InvariantCulture, ", TrackingChanged: {0}", TrackingChanged)
                .AppendFormat(CultureInfo.InvariantCulture, ", TrackingFinished: {0}", TrackingFinished)
                .AppendFormat(CultureInfo.InvariantCulture, ", FavoriteAnnotationData: {0}", FavoriteAnnotationData)
                .ToString();
        }

        #region プロパティ変動通知ハンドラ

        /// <summary>
        /// ビヘイビアに設定されている依存プロパティの状態が変わった時に呼ばれる通知ハンドラです。
        /// </summary>
        /// <param name="i_object">依存プロパティの状態が変わった時に呼ばれるメソッドをフックさせたオブジェクト。</param>
        /// <param name="i_args">依存プロパティの状態が変わった時に呼ばれるメソッドをフックさせたオブジェクトの情報。</param>
        private static void adornerDependPropertyChangedCallbackHandler(DependencyObject i_object, DependencyPropertyChangedEventArgs i_args)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAddAnnotationTrackingBehavior.adornerDependPropertyChangedCallbackHandler", "Argument1 = {0} : Argument2 = {1}", i_object, i_args);

                // 自身がこのメソッドを持つ依存プロパティを持つビヘイビアか判定し、それ以外なら何もしない
                CDtAddAnnotationTrackingBehavior addAnnotationTrackingBehavior = i_object as CDtAddAnnotationTrackingBehavior;
                // The callback can run while the behavior is not attached to a canvas; with no
                // AssociatedObject there is nothing to adorn, so the change is ignored.
                if ((addAnnotationTrackingBehavior != null) && (addAnnotationTrackingBehavior.AssociatedObject != null))
                {
                    bool isSettingsApplied = false;

                    // 注釈設定が変更され、注釈種別が変わらない場合は、追跡器に設定を適用する
                    if ((addAnnotationTrackingBehavior.m_tracker != null) && AnnotationSettingsProperty.Equals(i_args.Property))
                    {
                        // 追跡器が注釈描画インターフェースを持つなら、設定を適用する
                        IDtAddAnnotationTracker addAnnotationTracker = addAnnotationTrackingBehavior.m_tracker as IDtAddAnnotationTracker;
                        CDtAbstractAnnotationSettings oldSettings = i_args.OldValue as CDtAbstractAnnotationSettings;
                        CDtAbstractAnnotationSettings newSettings = i_args.NewValue as CDtAbstractAnnotationSettings;
                        // Example: old settings Line and new settings Line, for instance with
                        // another colour, go to SetDrawerSettings. Old Line and new Ink, old null,
                        // or a tracker without IDtAddAnnotationTracker fall through to a rebuild.
                        if ((addAnnotationTracker != null) && (oldSettings != null) && (newSettings != null) && oldSettings.AnnotationType == newSettings.AnnotationType)
                        {
                            addAnnotationTracker.SetDrawerSettings(newSettings);
                            isSettingsApplied = true;
                        }
                    }

                    // m_isAbolishing is true only inside abolishTracker, so a property change that
                    // arrives during teardown does not start another rebuild.
                    if (!isSettingsApplied && !addAnnotationTrackingBehavior.m_isAbolishing)
                    {
                        // お気に入り挿入モードでは注釈設定がnullの場合のみ追跡器を作り直す
                        if ((addAnnotationTrackingBehavior.EditMode != DtEditMode.InsertFavoriteAnnotation) || (addAnnotationTrackingBehavior.AnnotationSettings == null))
                        {
                            // 追跡器が確立されているなら、一旦破棄する
                            if (addAnnotationTrackingBehavior.m_tracker != null)
                            {
                                // The old tracker has to go first, because establishTracker throws
                                // InvalidOperationException while m_tracker is still set.
                                addAnnotationTrackingBehavior.abolishTracker();
                            }

                            // 新規追跡器を作成し、作成できた場合は確立する
                            CDtAbstractTracker createdTracker = createAddAnnotationTracker(addAnnotationTrackingBehavior.EditMode, addAnnotationTrackingBehavior.AnnotationSettings, addAnnotationTrackingBehavior.AssociatedObject, addAnnotationTrackingBehavior.FavoriteAnnotationData);
                            if (createdTracker != null)
                            {
                                addAnnotationTrackingBehavior.establishTracker(createdTracker);
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAddAnnotationTrackingBehavior.adornerDependPropertyChangedCallbackHandler");
            }
        }

        /// <summary>
        /// プレビュー抑制フラグ情報に変更があったことを追跡器に通知します。
        /// </summary>
        /// <param name="i_object">注釈追加追跡ビヘイビアオブジェクト。</param>
        /// <param name="i_args">プロパティが変更されたことの情報。</param>
        private static void isSuppressPreviewPropertyChangedCallbackHandler(DependencyObject i_object, DependencyPropertyChangedEventArgs i_args)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAddAnnotationTrackingBehavior.isSuppressPreviewPropertyChangedCallbackHandler", "Argument1 = {0} : Argument2 = {1}", i_object, i_args);

                // 自身がこのメソッドを持つ依存プロパティを持つビヘイビアか判定し、それ以外なら何もしない
                CDtAddAnnotationTrackingBehavior addAnnotationTrackingBehavior = i_object as CDtAddAnnotationTrackingBehavior;
                if ((addAnnotationTrackingBehavior != null) && (addAnnotationTrackingBehavior.m_tracker != null))
                {
                    // Only the tracker present now is told. The value is passed as read from the
                    // property, which the change has already updated.
                    addAnnotationTrackingBehavior.m_tracker.SurpressPreviewDrawing(addAnnotationTrackingBehavior.IsSuppressPreview);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAddAnnotationTrackingBehavior.isSuppressPreviewPropertyChangedCallbackHandler");
            }
        }

        #endregion

        #region イベントハンドラ

        /// <summary>
        /// 追跡器トラッキング変更イベントディスパッチハンドラです。
        /// </summary>
        /// <param name="i_sender">追跡器。</param>
        /// <param name="i_args">空情報。</param>
        private void distributeTrackingChangedEventHandler(Object i_sender, EventArgs i_args)
        {
            // 通知先コマンドが存在すれば実行する
            ICommand command = TrackingChanged;
            // A missing command or one whose CanExecute rejects the tracker is skipped without any
            // notification.
            if ((command != null) && command.CanExecute(i_sender))
            {
                command.Execute(i_sender);
            }
        }

        /// <summary>
        /// 追跡器トラッキング終了イベントディスパッチハンドラです。
        /// </summary>
        /// <param name="i_sender">追跡器。</param>
        /// <param name="i_args">空情報。</param>
        private void distributeTrackingFinishedEventHandler(Object i_sender, EventArgs i_args)
        {
            // 通知先コマンドが存在すれば実行する
            ICommand command = TrackingFinished;
            // Same relay as for TrackingChanged, feeding the TrackingFinished command.
            if ((command != null) && command.CanExecute(i_sender))
            {
                command.Execute(i_sender);
            }
        }

        /// <summary>
        /// トラッキング完全終了通知ハンドラです。
        /// </summary>
        /// <param name="i_sender">送信元オブジェクト。</param>
        /// <param name="i_args">イベント情報。</param>
        private void trackingSequenceCompletedEventHandler(Object i_sender, EventArgs i_args)
        {
            CDtAbstractTracker tracker = i_sender as CDtAbstractTracker;
            // Only trackers parked by abolishTracker are handled here; a completion raised by the
            // active tracker is ignored, and that tracker keeps its subscriptions.
            if ((tracker != null) && m_disusedtrackerList.Contains(tracker))
            {
                tracker.TrackingChanged -= m_trackingChangedEventHandler;
                tracker.TrackingFinished -= m_trackingFinishedEventHandler;
                tracker.TrackingSequenceCompleted -= m_trackingSequenceCompletedEventHandler;
                // After this removal nothing in the behavior refers to the tracker any more.
                m_disusedtrackerList.Remove(tracker);
            }
        }

        /// <summary>
        /// スクロールバーのクリックイベントハンドラです。
        /// </summary>
        /// <param name="i_sender">送信元オブジェクト。</param>
        /// <param name="i_args">イベント情報。</param>
        private void scrollbarPreviewMouseLeftButtonDownEventHandler(Object i_sender, MouseButtonEventArgs i_args)
        {
            // 参照フォーカスを取得できる追跡器なら対処する
            if ((i_args != null) && (m_tracker is IDtAppraisableFocusingTracker) && m_tracker.IsTracking)
            {
                FrameworkElement originalSource = i_args.OriginalSource as FrameworkElement;
                ScrollBar scrollbar = i_sender as ScrollBar;
                // Only presses whose original source lies inside the thumb are marked handled, so
                // the thumb cannot be dragged, while arrow buttons and track clicks still scroll.
                // Because this is a tunnelling preview event registered on the scroll bar, the
                // mark is set before the thumb sees the press.
                if ((originalSource != null) && (scrollbar != null) && (scrollbar.Track != null) && scrollbar.Track.Thumb.IsAncestorOf(originalSource))
                {
                    // つまみならばイベントルーティングを打ち切る
                    i_args.Handled = true;
                }
            }
        }

        /// <summary>
        /// フォーカス制限対象のクリックイベントハンドラです。
        /// </summary>
        /// <param name="i_sender">送信元オブジェクト。</param>
        /// <param name="i_args">イベント情報。</param>
        private void restrictFocusingPreviewMouseDownEventHandler(Object i_sender, MouseButtonEventArgs i_args)
        {
            if (i_args != null)
            {
                // 参照フォーカスを取得できる追跡器なら対処する
                IDtAppraisableFocusingTracker appraisableFocusingTracker = m_tracker as IDtAppraisableFocusingTracker;
                // Outside active tracking, or with a tracker that cannot appraise focus, presses
                // in the restricted views go through untouched.
                if ((appraisableFocusingTracker != null) && m_tracker.IsTracking)
                {
                    DependencyObject originalSource = i_args.OriginalSource as DependencyObject;
                    // The ancestor search also steps back through item containers. Presses on a
                    // ScrollBar inside the annotation list, signature list or property view
                    // therefore pass through, and those views stay scrollable.
                    ScrollBar parentScrollBar = findAncestorElement<ScrollBar>(originalSource, true);
                    if (parentScrollBar == null)
                    {
                        // イベントルーティングを打ち切る
                        i_args.Handled = true;

                        // クリックされたオブジェクトに対するフォーカス喪失エミュレーションを遅延実行する
                        Dispatcher.BeginInvoke(new Action<IInputElement>(appraisableFocusingTracker.EmulateFocusLost), originalSource);
                    }
                }
            }
        }

        #endregion

        #region 内部メソッド

        /// <summary>
        /// 編集モードプロパティに応じた追跡器を作成します。
        /// </summary>
        /// <param name="i_editMode">編集モードプロパティ。</param>
        /// <param name="i_settings">注釈追加設定プロパティ。</param>
        /// <param name="i_adornedElement">追跡器で装飾する要素。</param>
        /// <param name="i_favoriteAnnotationData">お気に入り注釈情報プロパティ。</param>
        /// <returns>インスタンス化した追跡器。</returns>
        private static CDtAbstractTracker createAddAnnotationTracker(DtEditMode i_editMode, CDtAbstractAnnotationSettings i_settings, UIElement i_adornedElement, CDtFavoriteAnnotationData i_favoriteAnnotationData)
        {
            CDtAbstractTracker tracker = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAddAnnotationTrackingBehavior.createAddAnnotationTracker", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_editMode, i_settings, i_adornedElement);

                // Checked before anything else so that no tracker is ever built without an element
                // to adorn; the exception propagates after the end log in finally.
                if (i_adornedElement == null)
                {
                    CDtDefines.LOGGER.LogError("i_adornedElementがnullです");
                    throw new ArgumentNullException("i_adornedElement");
                }

                // With settings present, the edit mode and the annotation type together pick the
                // tracker, and any pair not listed below leaves the result null.
                if (i_settings != null)
                {
                    // Text-like types, shapes, stamps, ink and point types each get their own
                    // tracker class in this mode.
                    if (i_editMode == DtEditMode.InsertAnnotation)
                    {
                        // 注釈挿入編集モードなら、注釈設定から追跡器を取り出す
                        switch (i_settings.AnnotationType)
                        {
                            case AnnotationTypes.FreeText:
                            case AnnotationTypes.Text:
                            case AnnotationTypes.TextBox:
                                tracker = new CDtAddAnnotationTracker(i_adornedElement, i_settings);
                                break;

                            case AnnotationTypes.Line:
                            case AnnotationTypes.RectAngle:
                            case AnnotationTypes.Polygon:
                            case AnnotationTypes.Polyline:
                            case AnnotationTypes.Ellipse:
                            case AnnotationTypes.Circle:
                            case AnnotationTypes.Arrow:
                                tracker = new CDtAddShapeAnnotationTracker(i_adornedElement, i_settings);
                                break;

                            case AnnotationTypes.Stamp:
                            case AnnotationTypes.DateStamp:
                            case AnnotationTypes.HorizontalTextStampV410:
                            case AnnotationTypes.ImageStamp:
                                // Ordinary stamps pass false for the last argument, while
                                // Signature and temporary-signature mode pass true to the same
                                // tracker class.
                                tracker = new CDtAddStampAnnotationTracker(i_adornedElement, i_settings, false);
                                break;

                            case AnnotationTypes.Signature:
                                tracker = new CDtAddStampAnnotationTracker(i_adornedElement, i_settings, true);
                                break;

                            case AnnotationTypes.Ink:
                                tracker = new CDtAddInkAnnotationTracker(i_adornedElement, i_settings);
                                break;

                            case AnnotationTypes.Link:
                            case AnnotationTypes.FileAttachment:
                                tracker = new CDtAddPointAnnotationTracker(i_adornedElement, i_settings);
                                break;

                            default:
                                break;
                        }
                    }
                    else if (i_editMode == DtEditMode.InsertManuscript)
                    {
                        // 手書き挿入編集モードなら、注釈設定から追跡器を取り出す
                        switch (i_settings.AnnotationType)
                        {
                            case AnnotationTypes.Highlight:
                            case AnnotationTypes.Underline:
                            case AnnotationTypes.Strikethrough:
                            case AnnotationTypes.Squiggly:
                                tracker = new CDtAddManuscriptAnnotationTracker(i_adornedElement, i_settings);
                                break;

                            default:
                                break;
                        }
                    }
                    else if (i_editMode == DtEditMode.InsertBySelectingVertex)
                    {
                        // 始点と終点の指定から挿入編集モードなら、注釈設定から追跡器を取り出す
                        switch (i_settings.AnnotationType)
                        {
                            case AnnotationTypes.FreehandLine:
                            case AnnotationTypes.Squiggly:
                                tracker = new CDtAddPathAnnotationTracker(i_adornedElement, i_settings);
                                break;

                            default:
                                break;
                        }
                    }
                    else if (i_editMode == DtEditMode.InsertTemporarySignature)
                    {
                        // 一時挿入編集モードは署名型スタンプが作成される
                        tracker = new CDtAddStampAnnotationTracker(i_adornedElement, i_settings, true);
                    }
                }
                else if ((i_editMode == DtEditMode.InsertFavoriteAnnotation) && (i_favoriteAnnotationData != null))
                {
                    // お気に入り挿入編集モードで注釈設定情報(null)も登録設定情報(null以外)もあるなら、登録設定から追跡器を取り出す
                    tracker = new CDtAddFavoriteAnnotationTracker(i_adornedElement, i_favoriteAnnotationData);
                }
            }
            finally
            {
                // The end log sits in finally, so it is written even when the null-element
                // exception escapes; Return is logged as null then.
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAddAnnotationTrackingBehavior.createAddAnnotationTracker", "Return = {0}", tracker);
            }
            return tracker;
        }

        /// <summary>
        /// 引数の追跡器を確立します。
        /// </summary>
        /// <param name="i_tracker">追跡器。</param>
        private void establishTracker(CDtAbstractTracker i_tracker)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAddAnnotationTrackingBehavior.establishTracker", "Argument1 = {0}", i_tracker);

                if (i_tracker == null)
                {
                    CDtDefines.LOGGER.LogError("i_trackerがnullです");
                    throw new ArgumentNullException("i_tracker");
                }

                // Only one tracker may be established at a time, and callers must abolish the
                // previous one first.
                if (m_tracker != null)
                {
                    CDtDefines.LOGGER.LogError("m_trackerがnullではありません");
                    throw new InvalidOperationException();
                }

                // GetAdornerLayer returns null when no adorner layer lies above the canvas. In
                // that case nothing is registered and m_tracker stays null without an error.
                AdornerLayer layer = AdornerLayer.GetAdornerLayer(AssociatedObject);
                if (layer != null)
                {
                    try
                    {
                        // 装飾アダナーを追加する準備
                        restrictScrollBarDrag(true);
                        restrictFocusing(true);

                        // 追跡器の通知を聴取する
                        i_tracker.TrackingChanged += m_trackingChangedEventHandler;
                        i_tracker.TrackingFinished += m_trackingFinishedEventHandler;
                        i_tracker.TrackingSequenceCompleted += m_trackingSequenceCompletedEventHandler;

                        // フォーカス移動手段が使用できる場合は、それを追跡器に提供する
                        IDtAppraisableFocusingTracker appraisableFocusingTracker = i_tracker as IDtAppraisableFocusingTracker;
                        if (appraisableFocusingTracker != null)
                        {
                            // The behavior's own appraiseFocusableElement is handed over as the
                            // tracker's focus judge; abolishTracker clears it again with null.
                            appraisableFocusingTracker.SetAppraiseFocusableElement(appraiseFocusableElement);
                        }

                        // ビヘイビアに設定されている依存プロパティは追跡器に転送する
                        Binding binding = new Binding("ViewScale") { Source = this, Mode = BindingMode.OneWay };
                        i_tracker.SetBinding(CDtAbstractTracker.ViewScaleProperty, binding);
                        binding = new Binding("IsMainWindowActive") { Source = this, Mode = BindingMode.OneWay };
                        i_tracker.SetBinding(CDtAbstractTracker.IsMainWindowActiveProperty, binding);

                        // アダナー装飾追跡器の確立
                        layer.Add(i_tracker);
                        Cursor cursor = null;
                        // The favorite tracker gets the cross cursor directly. In that mode
                        // AnnotationSettings is null, so its AnnotationType cannot be read.
                        if (i_tracker is CDtAddFavoriteAnnotationTracker)
                        {
                            cursor = CDtBitmapUriSources.CROSS_SHAPE_CURSOR;
                        }
                        else
                        {
                            // For all other trackers the settings are non-null, because
                            // createAddAnnotationTracker builds them only from settings. Types
                            // without an entry in the cursor factory give a null cursor.
                            cursor = CDtAddCursorFactory.GetAddCursor(this.EditMode, this.AnnotationSettings.AnnotationType, layer);
                        }

                        i_tracker.InitializeTracker(cursor);
                        // Assigned last, so a non-null m_tracker means every step above completed;
                        // the finally block relies on this.
                        m_tracker = i_tracker;
                    }
                    finally
                    {
                        // 追加できていない(アダナーが追加できなかった)場合には装飾状態を止める
                        if (m_tracker == null)
                        {
                            restrictScrollBarDrag(false);
                            restrictFocusing(false);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAddAnnotationTrackingBehavior.establishTracker");
            }
        }

        /// <summary>
        /// マウストラッキングを破棄します。
        /// </summary>
        private void abolishTracker()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAddAnnotationTrackingBehavior.abolishTracker");

                // Callers must only abolish an existing tracker; the property callback checks
                // m_tracker before calling.
                if (m_tracker == null)
                {
                    CDtDefines.LOGGER.LogError("m_trackerがnullです");
                    throw new InvalidOperationException();
                }

                AdornerLayer layer = AdornerLayer.GetAdornerLayer(AssociatedObject);
                if (layer != null)
                {
                    // Reset in the outer finally, so the flag is cleared even if a step below
                    // throws.
                    m_isAbolishing = true;

                    // 装飾アダナーを削除する準備
                    restrictScrollBarDrag(false);
                    restrictFocusing(false);

                    // 追跡器の終了
                    bool restoreState = m_tracker.IsTracking;
                    m_tracker.FinishTracking(!restoreState);

                    // アダナー装飾追跡器の引き剥がし
                    if (m_tracker != null)
                    {
                        // フォーカス移動手段が使用できる場合は、解除しておく
                        IDtAppraisableFocusingTracker appraisableFocusingTracker = m_tracker as IDtAppraisableFocusingTracker;
                        if (appraisableFocusingTracker != null)
                        {
                            // The focus judge is detached before the tracker leaves, so a
                            // finishing tracker no longer calls back into this behavior for focus
                            // decisions.
                            appraisableFocusingTracker.SetAppraiseFocusableElement(null);
                        }

                        // 追跡器が終了処理中なら廃棄待機リストに登録し、聴取の解除はトラッキング完全終了通知で行う
                        if (m_tracker.IsFinishing)
                        {
                            m_disusedtrackerList.Add(m_tracker);
                        }
                        else
                        {
                            m_tracker.TrackingChanged -= m_trackingChangedEventHandler;
                            m_tracker.TrackingFinished -= m_trackingFinishedEventHandler;
                            m_tracker.TrackingSequenceCompleted -= m_trackingSequenceCompletedEventHandler;
                        }

                        // Removal from the layer and TerminateTracker happen in both cases;
                        // clearing m_tracker lets establishTracker accept the replacement.
                        layer.Remove(m_tracker);
                        m_tracker.TerminateTracker();
                        m_tracker = null;
                    }
                }
            }
            finally
            {
                m_isAbolishing = false;
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAddAnnotationTrackingBehavior.abolishTracker");
            }
        }

        /// <summary>
        /// スクロールバーのドラッグを制限します。
        /// </summary>
        /// <param name="i_isEntry">登録か解除かのフラグ。</param>
        /// <remarks>
        /// 本メソッドはスクロールバーのドラッグを制限する機能です。ドラッグ制限条件は、次の通りです。
        ///     (1) スクロールバーのマウスクリック。
        /// </remarks>
        private void restrictScrollBarDrag(bool i_isEntry)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAddAnnotationTrackingBehavior.restrictScrollBarDrag", "Argument1 = {0}", i_isEntry);

                // 関連付け要素からスクロールビュワーを得て、垂直方向と水平方向のスクロールバーのクリック対処の登録をする
                ScrollViewer foundScrollViewer = findAncestorElement<ScrollViewer>(AssociatedObject, false);
                if (foundScrollViewer != null)
                {
                    // The scroll bars are located by their template part names. Either can be
                    // missing, and entryRoutedEvent skips null entries.
                    IList<UIElement> elements = new List<UIElement>()
                    {
                        findDescendantElement<ScrollBar>(foundScrollViewer, "PART_VerticalScrollBar"),
                        findDescendantElement<ScrollBar>(foundScrollViewer, "PART_HorizontalScrollBar"),
                    };
                    // The same method registers and unregisters. establishTracker passes true,
                    // while abolishTracker and a failed establishTracker pass false.
                    entryRoutedEvent(i_isEntry, UIElement.PreviewMouseLeftButtonDownEvent, m_scrollbarPreviewMouseLeftButtonDownEventHandler, elements);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAddAnnotationTrackingBehavior.restrictScrollBarDrag");
            }
        }

        /// <summary>
        /// 参照フォーカスを制限します。
        /// </summary>
        /// <param name="i_isEntry">登録か解除かのフラグ。</param>
        /// <remarks>
        /// 本メソッドは参照フォーカスを制限する機能です。フォーカス制限対象は、次の通りです。
        ///     (1) 注釈一覧。
        ///     (2) 署名一覧。
        ///     (3) 注釈プロパティビュー。
        /// </remarks>
        private void restrictFocusing(bool i_isEntry)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAddAnnotationTrackingBehavior.restrictFocusing", "Argument1 = {0}", i_isEntry);

                // Searches the whole window of the current thread. Any of the three views that is
                // absent comes back null and is skipped.
                Window window = CDtUIUtility.GetCurrentThreadWindow();
                if (window != null)
                {
                    IList<UIElement> elements = new List<UIElement>()
                    {
                        findDescendantElement<CDtNavigationAnnotationList>(window, null),
                        findDescendantElement<CDtNavigationSignatureList>(window, null),
                        findDescendantElement<CDtAnnotationPropertyView>(window, null),
                    };
                    entryRoutedEvent(i_isEntry, UIElement.PreviewMouseLeftButtonDownEvent, m_restrictFocusingPreviewMouseDownEventHandler, elements);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAddAnnotationTrackingBehavior.restrictFocusing");
            }
        }

        /// <summary>
        /// 参照フォーカスを移動して良いかを査定します。
        /// </summary>
        /// <param name="i_currentFocus">現在のフォーカス。</param>
        /// <param name="i_nextFocus">変更予定のフォーカス。</param>
        /// <returns>査定結果。現在の追跡状態を維持したい場合は true を返却。</returns>
        private bool appraiseFocusableElement(IInputElement i_currentFocus, IInputElement i_nextFocus)
        {
            // false means focus may move. true asks the tracker to keep its current tracking
            // state.
            bool isHold = false;
            FrameworkElement nextFocusElement = i_nextFocus as FrameworkElement;
            if (nextFocusElement != null)
            {
                // (1) スクロールバーのコンテキストメニューならば、固定
                // (2) その他のコンテキストメニューならば、配置対象の要素で判定
                ContextMenu parentContextMenu = findAncestorElement<ContextMenu>(nextFocusElement, true);
                if (parentContextMenu != null)
                {
                    if (parentContextMenu.PlacementTarget is ScrollBar)
                    {
                        isHold = true;
                    }
                    else
                    {
                        // Example: focus moving to an item of a context menu opened on a text box
                        // is judged by the remaining rules as if focus went to that text box.
                        nextFocusElement = parentContextMenu.PlacementTarget as FrameworkElement;
                    }
                }

                // (3) Splitter ならば、固定
                if (!isHold && (findAncestorElement<GridSplitter>(nextFocusElement, true) != null))
                {
                    isHold = true;
                }

                // (4) ステータスバー内ならば、固定
                if (!isHold && (findAncestorElement<StatusBar>(nextFocusElement, true) != null))
                {
                    isHold = true;
                }

                // (5) オブジェクトパレットにフォーカスが移っている時は、オブジェクトパレットで固定
                if (!isHold && findAncestorElement<CDtObjectPallet>(nextFocusElement, true) != null)
                {
                    isHold = true;
                }

                // (6) リボンコントロール関連にフォーカスが移った時は、固定
                if (!isHold && RibbonControlService.GetRibbon(nextFocusElement) != null)
                {
                    isHold = true;
                    // Ribbon elements reached through a context menu always hold; the exemption
                    // list applies only to direct focus moves.
                    if (parentContextMenu == null)
                    {
                        // (6-1) 注釈の書式を編集するツールバー項目ならば、固定しない
                        switch (RibbonControlService.GetQuickAccessToolBarId(nextFocusElement) as String)
                        {
                            case "Annotation_FONT_TYPE":
                            case "Annotation_FONT_SIZE":
                            case "Annotation_FONT_BOLD":
                            case "Annotation_FONT_ITALIC":
                            case "Annotation_FONT_UNDERLINE":
                            case "Annotation_FONT_STRIKETHROUGH":
                            case "Annotation_FONT_COLOR":
                            case "Annotation_LINE_TYPE":
                            case "Annotation_LINE_COLOR":
                            case "Annotation_LINE_THICKNESS":
                            case "Annotation_LINE_START_TYPE":
                            case "Annotation_LINE_END_TYPE":
                            case "Annotation_SHAPE_FILL_COLOR":
                            case "Annotation_TRANSPARENCY":
                            case "Annotation_STAMP_EDIT":
                            case "Annotation_DATETIME_EDIT":
                            case "Annotation_RESET_OBJECT":
                                isHold = false;
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            else if (i_currentFocus != null)
            {
                // 編集ウィンドウが所有するウィンドウにズーム設定ダイアログがあれば、固定
                Window window = CDtUIUtility.GetCurrentThreadWindow();
                foreach (Window derivate in window.OwnedWindows)
                {
                    if (derivate is CDtZoomSettingDialog)
                    {
                        isHold = true;
                        break;
                    }
                }
            }

            // If none of the rules matched, isHold stays false and focus may move.
            return isHold;
        }

        /// <summary>
        /// オブジェクトの祖先を辿って終端の GUI 要素を探します。
        /// </summary>
        /// <typeparam name="T">要素型。</typeparam>
        /// <param name="i_testObject">探索開始オブジェクト。</param>
        /// <param name="i_isRecursiveContainer">探索オブジェクトがItemContainer の場合に Item コントロールにまで戻って探索するか。</param>
        /// <returns>要素。見つからなかった場合は null 。</returns>
        private static T findAncestorElement<T>(DependencyObject i_testObject, bool i_isRecursiveContainer) where T : FrameworkElement
        {
            T originalValue = null;

            // オブジェクトの祖先を辿って終端要素を得る
            FrameworkElement element = CDtAnnotationUIUtility.FindFrameworkElement(i_testObject);
            if (element != null)
            {
                originalValue = CDtCommonUIControlsUtility.FindDependencyObjectFromParent<T>(element);
            }

            // 指定オブジェクトから見つからず再帰探索指示がある場合は、itemコントロールまで戻って再帰探索される
            if (originalValue == null && i_isRecursiveContainer)
            {
                element = ItemsControl.ItemsControlFromItemContainer(i_testObject);
                if (element != null)
                {
                    originalValue = findAncestorElement<T>(element, i_isRecursiveContainer);
                }
            }
            return originalValue;
        }

        /// <summary>
        /// 導出オブジェクトに埋め込まれた GUI 要素を探します。
        /// </summary>
        /// <typeparam name="T">要素型。</typeparam>
        /// <param name="i_testObject">探索開始オブジェクト。</param>
        /// <param name="i_name">探索要素名称。</param>
        /// <returns>要素。見つからなかった場合は null 。</returns>
        private static T findDescendantElement<T>(DependencyObject i_testObject, String i_name) where T : FrameworkElement
        {
            T originalValue = null;

            // 導出オブジェクトから終端要素を得る。名称が指定されていれば名称一致判定を行う
            FrameworkElement element = i_testObject as FrameworkElement;
            if (element != null)
            {
                // A null or empty name finds the first descendant of type T; a given name requires
                // both the type and the name to match.
                if (String.IsNullOrEmpty(i_name))
                {
                    originalValue = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<T>(element);
                }
                else
                {
                    originalValue = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<T>(element, i_name);
                }
            }

            return originalValue;
        }

        /// <summary>
        /// 指定ルーティングイベント(トンネルイベント)を登録または解除を行います。
        /// </summary>
        /// <param name="i_isEntry">登録か解除かのフラグ。</param>
        /// <param name="i_routedEvent">ルーティングイベント(トンネルイベント)。</param>
        /// <param name="i_handler">処理ハンドラ。</param>
        /// <param name="i_targetElements">処理対象の要素リスト。</param>
        private static void entryRoutedEvent(bool i_isEntry, RoutedEvent i_routedEvent, Delegate i_handler, IEnumerable<UIElement> i_targetElements)
        {
            // Null entries stand for elements that were not found and are skipped in both
            // directions.
            foreach (UIElement element in i_targetElements)
            {
                if (element != null)
                {
                    if (i_isEntry)
                    {
                        // AddHandler is used without handledEventsToo, so the handler does not run
                        // for a press that an ancestor has already marked handled.
                        element.AddHandler(i_routedEvent, i_handler);
                    }
                    else
                    {
                        element.RemoveHandler(i_routedEvent, i_handler);
                    }
                }
            }
        }

        #endregion

        #region CDtAddCursorFactory インナークラス

        /// <summary>
        /// トラッキング追加用カーソルのファクトリクラスです。
        /// </summary>
        private static class CDtAddCursorFactory
        {
            /// <summary>
            /// トラッキング追加用のカーソルを作成します。
            /// </summary>
            /// <param name="i_currentEditMode">編集モードプロパティ。</param>
            /// <param name="i_currentAnnotationType">追加する注釈の情報。</param>
            /// <param name="i_element">マウス追跡する FrameworkElement 。</param>
            /// <returns>カーソル。</returns>
            internal static Cursor GetAddCursor(DtEditMode i_currentEditMode, AnnotationTypes i_currentAnnotationType, FrameworkElement i_element)
            {
                Cursor cursor = null;
                // Vertex-selection mode shares the insert-annotation cursor table, so FreehandLine
                // and Squiggly get the cross cursor there.
                if (i_currentEditMode == DtEditMode.InsertAnnotation ||
                    i_currentEditMode == DtEditMode.InsertBySelectingVertex)
                {
                    cursor = getInsertAnnotationModeCursor(i_currentAnnotationType, i_element);
                }
                else if (i_currentEditMode == DtEditMode.InsertManuscript)
                {
                    cursor = getInsertManuscriptModeCursor(i_currentAnnotationType, i_element);
                }
                else if (i_currentEditMode == DtEditMode.InsertTemporarySignature)
                {
                    // Temporary signature always uses the cross cursor. Other modes, including
                    // favorite insertion, return null here, and establishTracker handles the
                    // favorite case itself.
                    cursor = CDtBitmapUriSources.CROSS_SHAPE_CURSOR;
                }

                return cursor;
            }

            /// <summary>
            /// 注釈挿入編集モードでの追加追跡カーソルを取得します。
            /// </summary>
            /// <param name="i_currentAnnotationType">追加する注釈の情報。</param>
            /// <param name="i_element">マウス追跡する FrameworkElement 。</param>
            /// <returns>カーソル。</returns>
            private static Cursor getInsertAnnotationModeCursor(AnnotationTypes i_currentAnnotationType, FrameworkElement i_element)
            {
                switch (i_currentAnnotationType)
                {
                    // FreeText gets the vertical I-beam, every listed type gets the cross cursor,
                    // and any type not listed, such as Stamp or Highlight, gets null.
                    case AnnotationTypes.FreeText:
                        return CDtBitmapUriSources.IBEAM_VERTICAL_CURSOR;

                    case AnnotationTypes.Text:
                    case AnnotationTypes.TextBox:
                    case AnnotationTypes.Line:
                    case AnnotationTypes.RectAngle:
                    case AnnotationTypes.Polygon:
                    case AnnotationTypes.Polyline:
                    case AnnotationTypes.Ellipse:
                    case AnnotationTypes.Circle:
                    case AnnotationTypes.DateStamp:
                    case AnnotationTypes.HorizontalTextStampV410:
                    case AnnotationTypes.ImageStamp:
                    case AnnotationTypes.Signature:
                    case AnnotationTypes.Arrow:
                    case AnnotationTypes.Ink:
                    case AnnotationTypes.FreehandLine:
                    case AnnotationTypes.Squiggly:
                    case AnnotationTypes.Link:
                    case AnnotationTypes.FileAttachment:
                        return CDtBitmapUriSources.CROSS_SHAPE_CURSOR;

                    default:
                        return null;
                }
            }

            /// <summary>
            /// 手書き挿入編集モードでの追加追跡カーソルを取得します。
            /// </summary>
            /// <param name="i_currentAnnotationType">追加する注釈の情報。</param>
            /// <param name="i_element">マウス追跡する FrameworkElement 。</param>
            /// <returns>カーソル。</returns>
            private static Cursor getInsertManuscriptModeCursor(AnnotationTypes i_currentAnnotationType, FrameworkElement i_element)
            {
                switch (i_currentAnnotationType)
                {
                    // The four text-markup types share the text-selection cursor; anything else in
                    // manuscript mode gets null.
                    case AnnotationTypes.Highlight:
                    case AnnotationTypes.Underline:
                    case AnnotationTypes.Strikethrough:
                    case AnnotationTypes.Squiggly:
                        return CDtBitmapUriSources.SELECTION_TEXT_CURSOR;

                    default:
                        return null;
                }
            }
        }

        #endregion

        #region メンバ変数

        /// <summary>トラッキング状態変更通知ハンドラをメンバ変数に格納したものです。</summary>
        private EventHandler m_trackingChangedEventHandler;
        /// <summary>トラッキング終了通知ハンドラをメンバ変数に格納したものです。</summary>
        private EventHandler m_trackingFinishedEventHandler;
        /// <summary>トラッキング完全終了ハンドラをメンバ変数に格納したものです。</summary>
        private EventHandler m_trackingSequenceCompletedEventHandler;
        /// <summary>スクロールバークリック制限ハンドラをメンバ変数に格納したものです。</summary>
        private MouseButtonEventHandler m_scrollbarPreviewMouseLeftButtonDownEventHandler;
        /// <summary>フォーカス制限の為のハンドラをメンバ変数に格納したものです。</summary>
        private MouseButtonEventHandler m_restrictFocusingPreviewMouseDownEventHandler;
        /// <summary>ビヘイビア内で作成している追跡器を格納したものです。</summary>
        private CDtAbstractTracker m_tracker;
        /// <summary>追跡器の破棄中かを示すフラグです。</summary>
        private bool m_isAbolishing;
        /// <summary>廃棄待機リストです。</summary>
        private IList<CDtAbstractTracker> m_disusedtrackerList;

        #endregion
    }
}
