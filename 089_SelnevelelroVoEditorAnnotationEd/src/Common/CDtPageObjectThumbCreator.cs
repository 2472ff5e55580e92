/*
 * Builds the WPF thumb views that the annotation editor places on a page, from a sequence of
 * page-object view models. CreateViews checks its arguments and turns the optional caller
 * factories into one shared binding-maker delegate. It then sends each view model to a builder:
 * margin memos go to createTextMemoAnnotationView, which makes two thumbs; other annotations go to
 * createAnnotationView; groups are built inline. Every builder creates a thumb, gives it the pane
 * data, its view model as DataContext and a Style from the application resources. It then calls
 * the set*Command helpers, which add CommandBindings made by the shared delegate and store the
 * routed commands on the thumb. CreateViews is an iterator, so none of this, not even the argument
 * checks, runs until the result is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common
{
    /// <summary>
    ///     PageObjectのView要素製作クラス
    /// </summary>
    internal static class CDtPageObjectThumbCreator
    {
        //--------------------------------- 定数 ---------------------------------//

        /// <summary>
        ///     ログレイヤクラス名。
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtPageObjectThumbCreator";

        //--------------------------------- デリゲート定義 -----------------------------------//

        /// <summary>
        ///     CommandBinding作成デリゲート
        /// </summary>
        /// <param name="i_command">
        ///     CommandBindingに登録するコマンド
        /// </param>
        /// <returns>
        ///     生成したCommandBinding
        /// </returns>
        private delegate CommandBinding MakeCommandBinding(ICommand i_command);

        //------------------------------------ メソッド ------------------------------------//

        /// <summary>
        ///     PageObject ViewModelからPageObject Viewを作成する
        /// </summary>
        /// <param name="i_viewModels">
        ///     PageObject ViewModel
        /// </param>
        /// <param name="i_paneData">
        ///     画面データパック
        /// </param>
        /// <param name="i_clipboardData">
        ///     クリップボードデータ
        /// </param>
        /// <param name="i_bindingMakers">
        ///     CommandBindingの作成デリゲート
        /// </param>
        /// <returns>
        ///     生成されたView
        /// </returns>
        internal static IEnumerable<CDtAbstractThumb> CreateViews(IEnumerable<CDtAbstractViewModel> i_viewModels,
            CDtPaneData i_paneData, CDtClipboardData i_clipboardData,
            params Func<ICommand, CommandBinding>[] i_bindingMakers)
        {
            // Because the method contains yield return, this try/finally runs lazily. The finally
            // runs when enumeration finishes, when it throws, or when a consumer disposes the
            // enumerator early by leaving a foreach. If the result is never enumerated, neither
            // the start nor the end is logged.
            try
            {
                // Logs the view models, pane data and binding makers; the clipboard data is not
                // part of this message.
                CDtDefines.LOGGER.LogFunctionStart("CDtPageObjectThumbCreator.CreateViews", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_viewModels, i_paneData, i_bindingMakers);

                // 引数チェック
                if (i_viewModels == null)
                {
                    // This and the pane-data check throw on the first MoveNext of the returned
                    // sequence, not when CreateViews is called. Each exception is logged before it
                    // is thrown.
                    ArgumentNullException exception = new ArgumentNullException("i_viewModels");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
                // i_clipboardData is not checked and is passed as given to the text and text-box
                // thumb constructors.
                if (i_paneData == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_paneData");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // CommandBinging作成メソッド
                MakeCommandBinding bindingMaker = (_) => new CommandBinding(_);
                // The default maker wraps the command in a plain CommandBinding with no handlers.
                // When makers are supplied, each call tries them in order and keeps the first
                // non-null binding; Select and FirstOrDefault are lazy, so later makers are not
                // called. Example: makers [A→null, B→b1, C] give b1 and C never runs; if all
                // return null, a plain binding is used. With params, passing no makers gives an
                // empty array, not null, so this branch is taken and always falls back. A null
                // element in the array would throw NullReferenceException when invoked.
                if (i_bindingMakers != null)
                {
                    bindingMaker = (_) =>
                        i_bindingMakers.Select(m => m(_)).FirstOrDefault(b => b != null)
                        ?? new CommandBinding(_);
                }

                // ViewModelを走査
                foreach (CDtAbstractViewModel viewModel in i_viewModels)
                {
                    // 矩形系アノテーション
                    CDtAbstractAnnotationViewModel annotationViewModel = viewModel as CDtAbstractAnnotationViewModel;
                    // A view model that is neither an annotation nor a group, including a null
                    // element, matches no branch and yields no view.
                    if (annotationViewModel != null)
                    {
                        // Margin memos go to a separate builder because one memo needs two thumbs.
                        // createAnnotationView has no case for TextMemo and would return null for
                        // it.
                        if (annotationViewModel.AnnotationType == AnnotationTypes.TextMemo)
                        {
                            // 余白メモ
                            IList<CDtAbstractAnnotationThumb> memoThumbs = createTextMemoAnnotationView(annotationViewModel, i_paneData, bindingMaker, i_clipboardData);
                            // The memo builder returns a new list or throws, so this check only
                            // guards the loop.
                            if (memoThumbs != null)
                            {
                                foreach (CDtAbstractAnnotationThumb thumb in memoThumbs)
                                {
                                    // The line thumb is yielded first and the text-box thumb
                                    // second, in the order the memo builder added them.
                                    yield return thumb;
                                }
                            }
                        }
                        else
                        {
                            // その他のアノテーション
                            CDtAbstractAnnotationThumb thumb = createAnnotationView(annotationViewModel, i_paneData, bindingMaker, i_clipboardData);
                            // createAnnotationView returns null for an annotation type that has no
                            // case in its switch, and such a view model is silently skipped.
                            if (thumb != null)
                            {
                                yield return thumb;
                            }
                        }
                    }
                    // アノテーショングループ
                    else if (viewModel is CDtAnnotationGroupViewModel)
                    {
                        // A group thumb gets the pane data, DataContext and Style like the
                        // annotation thumbs, but only the move commands: no resize, edit-text or
                        // popup bindings.
                        CDtAnnotationGroupThumb thumb = new CDtAnnotationGroupThumb();
                        // 継承先のプロパティ設定処理メソッドをここでコール
                        thumb.SetAdornerDataContext(i_paneData);
                        thumb.DataContext = viewModel;
                        // FindResource throws if the key is missing from the application
                        // resources. The "as Style" cast instead gives a null Style when the
                        // resource exists but is not a Style. Both need Application.Current to be
                        // set.
                        thumb.Style = Application.Current.FindResource("AnnotationGroupThumbBindingStyle") as Style;
                        setMoveCommand(thumb, bindingMaker);
                        yield return thumb;
                    }
                }
            }
            finally
            {
                // Logged only once the iterator is finished or disposed, which may be long after
                // CreateViews returned the sequence.
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPageObjectThumbCreator.CreateViews");
            }
        }

        /// <summary>
        ///     ViewModelからViewを作成する
        /// </summary>
        /// <param name="i_annotationViewModel">アノテーション ViewModel</param>
        /// <param name="i_paneData">画面データパック</param>
        /// <param name="i_bindingMaker">CommandBindingの作成デリゲート</param>
        /// <param name="i_clipboardData">クリップボードデータ</param>
        /// <returns>生成されたView</returns>
        private static CDtAbstractAnnotationThumb createAnnotationView(
            CDtAbstractAnnotationViewModel i_annotationViewModel,
            CDtPaneData i_paneData, MakeCommandBinding i_bindingMaker, CDtClipboardData i_clipboardData)
        {
            // The switch has no default, so thumb stays null for any type with no case below. That
            // null is what CreateViews checks for.
            CDtAbstractAnnotationThumb thumb = null;
            // i_annotationViewModel must not be null; CreateViews only passes results of a
            // successful cast. Each case below follows the same sequence: create the thumb,
            // SetAdornerDataContext, DataContext, Style, then the command helpers.
            switch (i_annotationViewModel.AnnotationType)
            {
                #region 円, 四角, 線, 多角形, インク
                // These five types share one thumb class and one style key. Masks and markers are
                // treated exactly like plain ellipses and rectangles here.
                case AnnotationTypes.Ellipse:
                case AnnotationTypes.RectAngle:
                case AnnotationTypes.Marker:
                case AnnotationTypes.MaskEllipse:
                case AnnotationTypes.MaskRectAngle:
                    {
                        CDtShapeAnnotationThumb shapeThumb = new CDtShapeAnnotationThumb();
                        // 継承先のプロパティ設定処理メソッドをここでコール
                        shapeThumb.SetAdornerDataContext(i_paneData);
                        shapeThumb.DataContext = i_annotationViewModel;
                        shapeThumb.Style = Application.Current.FindResource("ShapeAnnotationThumbBindingStyle") as Style;
                        setMoveCommand(shapeThumb, i_bindingMaker);
                        setAnnotationResizeCommand(shapeThumb, i_bindingMaker);
                        thumb = shapeThumb;
                    }
                    break;
                case AnnotationTypes.Polygon:
                    {
                        // The polygon has its own thumb class and style but gets the same move and
                        // resize commands as the shapes above.
                        CDtPolygonAnnotationThumb polyThumb = new CDtPolygonAnnotationThumb(true, true);
                        // 継承先のプロパティ設定処理メソッドをここでコール
                        polyThumb.SetAdornerDataContext(i_paneData);
                        polyThumb.DataContext = i_annotationViewModel;
                        polyThumb.Style = Application.Current.FindResource("PolygonAnnotationThumbBindingStyle") as Style;
                        setMoveCommand(polyThumb, i_bindingMaker);
                        setAnnotationResizeCommand(polyThumb, i_bindingMaker);
                        thumb = polyThumb;
                    }
                    break;
                case AnnotationTypes.Ink:
                    {
                        CDtInkAnnotationThumb inkThumb = new CDtInkAnnotationThumb();
                        inkThumb.SetAdornerDataContext(i_paneData);
                        inkThumb.DataContext = i_annotationViewModel;
                        // The resource key is looked up by exact string, so it must match the
                        // resource dictionary entry as spelled here.
                        inkThumb.Style = Application.Current.FindResource("InknAnnotationThumbBindingStyle") as Style;
                        setMoveCommand(inkThumb, i_bindingMaker);
                        setAnnotationResizeCommand(inkThumb, i_bindingMaker);
                        thumb = inkThumb;
                    }
                    break;
                #endregion
                #region テキスト
                case AnnotationTypes.Text:                  // 付箋
                case AnnotationTypes.TextBox:
                case AnnotationTypes.StickyNoteM:
                case AnnotationTypes.StickyNoteL:
                    {
                        // The four text types require the text view model subclass. Any other
                        // class throws ArgumentException before a thumb is created, and the error
                        // is logged first.
                        CDtTextAnnotationViewModel textViewModel = i_annotationViewModel as CDtTextAnnotationViewModel;
                        if (textViewModel == null)
                        {
                            ArgumentException exception = new ArgumentException("ViewModelが不正です。", "i_annotationViewModel");
                            CDtDefines.LOGGER.LogError("{0}", exception.Message);
                            throw exception;
                        }
                        // Equals on the enum gives the same result as ==; only Text takes this
                        // branch.
                        if (textViewModel.AnnotationType.Equals(AnnotationTypes.Text))
                        {
                            // The clipboard data reaches only the text and text-box thumbs,
                            // through their constructors.
                            CDtTextAnnotationThumb textThumb = new CDtTextAnnotationThumb(i_clipboardData);
                            textThumb.SetAdornerDataContext(i_paneData);
                            textThumb.DataContext = textViewModel;
                            // Only the sticky note subscribes its view model to the thumb's
                            // size-change request; the subscription keeps a reference to the view
                            // model from the thumb. The other text kinds use the text box thumb
                            // without this.
                            textThumb.ThumbSizeChangeRequest += textViewModel.ChangeAnnotationSize;
                            textThumb.Style = Application.Current.FindResource("TextAnnotationThumbBindingStyle") as Style;
                            setMoveCommand(textThumb, i_bindingMaker);
                            setAnnotationResizeCommand(textThumb, i_bindingMaker);
                            // Only text-capable thumbs get the edit-text commands.
                            // setAnnotationEditTextCommand takes a CDtTextAnnotationThumb, and the
                            // text-box thumb below is also accepted there.
                            setAnnotationEditTextCommand(textThumb, i_bindingMaker);
                            thumb = textThumb;
                        }
                        else
                        {
                            // The text box and both sticky note sizes use the text box thumb rather than the
                            // sticky-note thumb, but get the same move, resize and edit-text
                            // commands.
                            CDtTextBoxAnnotationThumb textThumb = new CDtTextBoxAnnotationThumb(i_clipboardData);
                            textThumb.SetAdornerDataContext(i_paneData);
                            textThumb.DataContext = textViewModel;
                            textThumb.Style = Application.Current.FindResource("TextBoxAnnotationThumbBindingStyle") as Style;
                            setMoveCommand(textThumb, i_bindingMaker);
                            setAnnotationResizeCommand(textThumb, i_bindingMaker);
                            setAnnotationEditTextCommand(textThumb, i_bindingMaker);
                            thumb = textThumb;
                        }
                    }
                    break;
                #endregion
                #region スタンプ
                case AnnotationTypes.DateStamp:
                case AnnotationTypes.HorizontalTextStampV410:
                case AnnotationTypes.VerticalTextStampV410:
                    {
                        // The date stamp always keeps the aspect ratio; only the two text
                        // stamps take the setting from the view model.
                        bool isResizeFixingAspectRatioOnly = true;                  // サイズ変更時の縦横比固定(初期値=true)
                        // The cast below throws InvalidCastException if the view model of a
                        // text stamp is not a CDtTextStampAnnotationViewModel.
                        if ((i_annotationViewModel.AnnotationType == AnnotationTypes.HorizontalTextStampV410) ||
                            (i_annotationViewModel.AnnotationType == AnnotationTypes.VerticalTextStampV410))
                        {
                            // スタンプであればIsResizeFixingAspectRatioOnlyを参照
                            isResizeFixingAspectRatioOnly = ((CDtTextStampAnnotationViewModel)i_annotationViewModel).IsResizeFixingAspectRatioOnly;
                        }
                        // Traced values: DateStamp gives true; HorizontalTextStampV410 whose view
                        // model has IsResizeFixingAspectRatioOnly false gives false.
                        CDtStampAnnotationThumb stampThumb = new CDtStampAnnotationThumb(isResizeFixingAspectRatioOnly);
                        stampThumb.SetAdornerDataContext(i_paneData);
                        stampThumb.DataContext = i_annotationViewModel;
                        stampThumb.Style = Application.Current.FindResource("StampAnnotationThumbBindingStyle") as Style;
                        setMoveCommand(stampThumb, i_bindingMaker);
                        setAnnotationResizeCommand(stampThumb, i_bindingMaker);
                        thumb = stampThumb;
                    }
                    break;
                #endregion
                #region 直線, 折れ線
                case AnnotationTypes.Line:
                case AnnotationTypes.Polyline:
                    {
                        bool keepProportion = false;    // 縦横比を常に固定するかどうか(初期値=false)
                        // Line gives keepProportion false and Polyline gives true. Both pass true
                        // as the second constructor argument, while the margin memo's line thumb
                        // passes false.
                        if (i_annotationViewModel.AnnotationType == AnnotationTypes.Polyline)
                        {
                            keepProportion = true;      // 折れ線は縦横比固定
                        }

                        // 直線, 折れ線
                        CDtLineAnnotationThumb fileThumb = new CDtLineAnnotationThumb(keepProportion, true);
                        fileThumb.SetAdornerDataContext(i_paneData);
                        fileThumb.DataContext = i_annotationViewModel;
                        fileThumb.Style = Application.Current.FindResource("LineAnnotationThumbBindingStyle") as Style;
                        setMoveCommand(fileThumb, i_bindingMaker);
                        setAnnotationResizeCommand(fileThumb, i_bindingMaker);
                        thumb = fileThumb;
                    }
                    break;
                #endregion
                #region 画像
                case AnnotationTypes.Image:
                case AnnotationTypes.ImageStamp:
                    {
                        // Image and ImageStamp share one thumb class and style, with move and
                        // resize.
                        CDtImageAnnotationThumb imageThumb = new CDtImageAnnotationThumb();
                        imageThumb.SetAdornerDataContext(i_paneData);
                        imageThumb.DataContext = i_annotationViewModel;
                        imageThumb.Style = Application.Current.FindResource("ImageAnnotationThumbBindingStyle") as Style;
                        setMoveCommand(imageThumb, i_bindingMaker);
                        setAnnotationResizeCommand(imageThumb, i_bindingMaker);
                        thumb = imageThumb;
                    }
                    break;
                #endregion
                #region 署名
                case AnnotationTypes.ESeal:
                case AnnotationTypes.Signature:
                    {
                        // ESeal and Signature share one thumb class and style, with move and
                        // resize.
                        CDtSignatureAnnotationThumb signatureThumb = new CDtSignatureAnnotationThumb();
                        signatureThumb.SetAdornerDataContext(i_paneData);
                        signatureThumb.DataContext = i_annotationViewModel;
                        signatureThumb.Style = Application.Current.FindResource("SignatureAnnotationThumbBindingStyle") as Style;
                        setMoveCommand(signatureThumb, i_bindingMaker);
                        setAnnotationResizeCommand(signatureThumb, i_bindingMaker);
                        thumb = signatureThumb;
                    }
                    break;
                #endregion
                #region 手書きテキスト
                case AnnotationTypes.Highlight:
                case AnnotationTypes.Underline:
                case AnnotationTypes.Strikethrough:
                    {
                        // Highlight, Underline and Strikethrough get no move or resize commands.
                        // Their thumb only has InitializeRenderBinding called, after DataContext
                        // and Style are set.
                        CDtManuscriptTextAnnotationThumb manuscriptTextThumb = new CDtManuscriptTextAnnotationThumb();
                        manuscriptTextThumb.SetAdornerDataContext(i_paneData);
                        manuscriptTextThumb.DataContext = i_annotationViewModel;
                        manuscriptTextThumb.Style = Application.Current.FindResource("ManuscriptTextAnnotationThumbBindingStyle") as Style;
                        // 描画用Bindingを初期化する
                        manuscriptTextThumb.InitializeRenderBinding();
                        thumb = manuscriptTextThumb;
                    }
                    break;
                // TextNote builds the same thumb as the text markup types above. It also gets the
                // popup command, and it is the only type in this method that does.
                case AnnotationTypes.TextNote:
                    {
                        CDtManuscriptTextAnnotationThumb manuscriptTextThumb = new CDtManuscriptTextAnnotationThumb();
                        manuscriptTextThumb.SetAdornerDataContext(i_paneData);
                        manuscriptTextThumb.DataContext = i_annotationViewModel;
                        manuscriptTextThumb.Style = Application.Current.FindResource("ManuscriptTextAnnotationThumbBindingStyle") as Style;
                        // 描画用Bindingを初期化する
                        manuscriptTextThumb.InitializeRenderBinding();
                        // ポップアップ表示コマンドをバインディング
                        setShowPopupCommand(manuscriptTextThumb, i_bindingMaker);
                        thumb = manuscriptTextThumb;
                    }
                    break;
                #endregion
                #region その他
                // サポート外アノテーション
                case AnnotationTypes.Unknown:
                    {
                        // An unsupported annotation still gets a thumb with move and resize
                        // commands, rather than being skipped like types with no case.
                        CDtUnknownAnnotationThumb unknownThumb = new CDtUnknownAnnotationThumb();
                        unknownThumb.SetAdornerDataContext(i_paneData);
                        unknownThumb.DataContext = i_annotationViewModel;
                        unknownThumb.Style = Application.Current.FindResource("UnknownAnnotationThumbBindingStyle") as Style;
                        setMoveCommand(unknownThumb, i_bindingMaker);
                        setAnnotationResizeCommand(unknownThumb, i_bindingMaker);
                        thumb = unknownThumb;
                    }
                    break;
                #endregion
            }
            // Null here means the type had no case, for example TextMemo.
            return thumb;
        }

        /// <summary>
        ///     余白メモアノテーションからViewを作成
        /// </summary>
        /// <param name="i_annotationViewModel">アノテーションViewModel</param>
        /// <param name="i_paneData">画面データパック</param>
        /// <param name="i_bindingMaker">CommandBindingの作成デリゲート</param>
        /// <param name="i_clipboardData">クリップボードデータ</param>
        /// <returns>生成されたView</returns>
        private static IList<CDtAbstractAnnotationThumb> createTextMemoAnnotationView(
            CDtAbstractAnnotationViewModel i_annotationViewModel,
            CDtPaneData i_paneData, MakeCommandBinding i_bindingMaker, CDtClipboardData i_clipboardData)
        {
            IList<CDtAbstractAnnotationThumb> ret = new List<CDtAbstractAnnotationThumb>();
            // Two separate checks: the type must be TextMemo, and the object must be the memo view
            // model subclass. Either failure logs and throws ArgumentException, so a type mismatch
            // is reported before a class mismatch.
            if (i_annotationViewModel.AnnotationType != AnnotationTypes.TextMemo)
            {
                ArgumentException exception = new ArgumentException("AnnotationTypeが不正です。", "i_annotationViewModel");
                CDtDefines.LOGGER.LogError("{0}", exception.Message);
                throw exception;
            }
            CDtTextMemoAnnotationViewModel memoViewModel = i_annotationViewModel as CDtTextMemoAnnotationViewModel;
            if (memoViewModel == null)
            {
                ArgumentException exception = new ArgumentException("ViewModelが不正です。", "i_annotationViewModel");
                CDtDefines.LOGGER.LogError("{0}", exception.Message);
                throw exception;
            }

            // Lineアノテーション作成
            CDtLineAnnotationThumb lineThumb = new CDtLineAnnotationThumb(true, false);
            // The line thumb and the text-box thumb both use the same memo view model as
            // DataContext, so their bindings work on one object. Each uses its own memo-specific
            // style key.
            lineThumb.SetAdornerDataContext(i_paneData);
            lineThumb.DataContext = memoViewModel;
            lineThumb.Style = Application.Current.FindResource("TextMemoLineAnnotationThumbBindingStyle") as Style;

            // TextBoxアノテーション作成
            CDtTextBoxAnnotationThumb textBoxThumb = new CDtTextBoxAnnotationThumb(i_clipboardData);
            textBoxThumb.SetAdornerDataContext(i_paneData);
            textBoxThumb.DataContext = memoViewModel;
            textBoxThumb.Style = Application.Current.FindResource("TextMemoTextBoxAnnotationThumbBindingStyle") as Style;

            // Both thumbs get move commands. Only the text box gets edit-text commands, and resize
            // binds for both because TextMemo is listed in setAnnotationResizeCommand's switch.
            setMoveCommand(lineThumb, i_bindingMaker);
            setMoveCommand(textBoxThumb, i_bindingMaker);
            setAnnotationResizeCommand(lineThumb, i_bindingMaker);
            setAnnotationResizeCommand(textBoxThumb, i_bindingMaker);
            setAnnotationEditTextCommand(textBoxThumb, i_bindingMaker);

            // This order, line then text box, is the order in which CreateViews yields them.
            ret.Add(lineThumb);
            ret.Add(textBoxThumb);

            // 適切な順序で返す
            return ret;
        }

        /// <summary>
        ///     テキスト編集関連のコマンドのセット
        /// </summary>
        /// <param name="i_thumb">
        ///     テキスト編集系アノテーションのView
        /// </param>
        /// <param name="i_bindingMaker">
        ///     CommandBinding作成デリゲート
        /// </param>
        private static void setAnnotationEditTextCommand(CDtTextAnnotationThumb i_thumb,
            MakeCommandBinding i_bindingMaker)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtPageObjectThumbCreator.setAnnotationEditTextCommand", "Argument1 = {0} : Argument2 = {1}", i_thumb, i_bindingMaker);
                // A null thumb leaves the method with nothing bound; only the start and end are
                // logged.
                if (i_thumb != null)
                {
                    // コマンド設定

                    // 編集確定後テキスト
                    CommandBinding textEditCompletedCommand = i_bindingMaker(CDtPageObjectCommands.TextEditCompletedCommand);
                    // Each command below follows the same pattern. The binding from the maker is
                    // added to the thumb's CommandBindings, and the same static command is stored
                    // in the matching thumb property.
                    i_thumb.CommandBindings.Add(textEditCompletedCommand);
                    i_thumb.TextEditCompletedCommand = CDtPageObjectCommands.TextEditCompletedCommand;

                    // 編集確定後テキストに選択文字列のプロパティを適用
                    CommandBinding selectionProperChangedCommand = i_bindingMaker(CDtPageObjectCommands.SelectionTextPropertyChangedCommand);
                    i_thumb.CommandBindings.Add(selectionProperChangedCommand);
                    i_thumb.SelectionTextPropertyChangedCommand = CDtPageObjectCommands.SelectionTextPropertyChangedCommand;

                    // テキストコントロールのフォント変更
                    CommandBinding textFontPropertyChangeCommand = i_bindingMaker(CDtPageObjectCommands.TextFontPropertyChangeCommand);
                    i_thumb.CommandBindings.Add(textFontPropertyChangeCommand);
                    i_thumb.TextFontPropertyChangeCommand = CDtPageObjectCommands.TextFontPropertyChangeCommand;

                    // フォント選択ダイアログ入力
                    CommandBinding enableFunctionFontSettingCommnad = i_bindingMaker(CDtPageObjectCommands.EnableFunctionFontSettingCommnad);
                    i_thumb.CommandBindings.Add(enableFunctionFontSettingCommnad);
                    i_thumb.EnableFunctionFontSettingCommnad = CDtPageObjectCommands.EnableFunctionFontSettingCommnad;

                    // Only these five text types get the edit-fix command.
                    // InitializeTextEditFixCommand receives the command itself, not a binding, so
                    // the caller's makers are never consulted for it. Other types match no case
                    // and get nothing further.
                    switch (i_thumb.AnnotationType)
                    {
                        case AnnotationTypes.Text:                  // 付箋
                        case AnnotationTypes.TextMemo:              // 余白メモ
                        case AnnotationTypes.TextBox:
                        case AnnotationTypes.StickyNoteM:
                        case AnnotationTypes.StickyNoteL:
                            {
                                // 編集確定
                                i_thumb.InitializeTextEditFixCommand(CDtPageObjectCommands.TextEditFixCommand);
                            }
                            break;
                    }
                }
            }
            finally
            {
                // Logged on every exit, including after an exception from a maker or from
                // CommandBindings.Add.
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPageObjectThumbCreator.setAnnotationEditTextCommand");
            }
        }

        /// <summary>
        ///     移動関連コマンドのセット
        /// </summary>
        /// <param name="i_thumb">
        ///     移動対象のView
        /// </param>
        /// <param name="i_bindingMaker">
        ///     CommandBinding作成デリゲート
        /// </param>
        private static void setMoveCommand(CDtAbstractThumb i_thumb, MakeCommandBinding i_bindingMaker)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtPageObjectThumbCreator.setMoveCommand", "Argument1 = {0} : Argument2 = {1}", i_thumb, i_bindingMaker);
                // Binds five pointer-drag commands (preparing, started, moving, completed, cancel)
                // and then four cursor-key commands. A null thumb is skipped.
                if (i_thumb != null)
                {
                    CommandBinding moveStartingCommand = i_bindingMaker(CDtPageObjectCommands.MovePreparingCommand);
                    i_thumb.CommandBindings.Add(moveStartingCommand);
                    i_thumb.MovePreparingCommand = CDtPageObjectCommands.MovePreparingCommand;

                    CommandBinding moveStartedCommand = i_bindingMaker(CDtPageObjectCommands.MoveStartedCommand);
                    i_thumb.CommandBindings.Add(moveStartedCommand);
                    i_thumb.MoveStartedCommand = CDtPageObjectCommands.MoveStartedCommand;

                    CommandBinding movingCommand = i_bindingMaker(CDtPageObjectCommands.MovingCommand);
                    i_thumb.CommandBindings.Add(movingCommand);
                    i_thumb.MovingCommand = CDtPageObjectCommands.MovingCommand;

                    CommandBinding moveCompletedCommand = i_bindingMaker(CDtPageObjectCommands.MoveCompletedCommand);
                    i_thumb.CommandBindings.Add(moveCompletedCommand);
                    i_thumb.MoveCompletedCommand = CDtPageObjectCommands.MoveCompletedCommand;

                    CommandBinding moveCancelCommand = i_bindingMaker(CDtPageObjectCommands.MoveCancelCommand);
                    i_thumb.CommandBindings.Add(moveCancelCommand);
                    i_thumb.MoveCancelCommand = CDtPageObjectCommands.MoveCancelCommand;

                    // キーボード入力による移動対応
                    CommandBinding cursorKeyMoveStartedCommand = i_bindingMaker(CDtPageObjectCommands.CursorKeyMoveStartedCommand);
                    i_thumb.CommandBindings.Add(cursorKeyMoveStartedCommand);
                    i_thumb.CursorKeyMoveStartedCommand = CDtPageObjectCommands.CursorKeyMoveStartedCommand;

                    CommandBinding cursorKeyMovingCommand = i_bindingMaker(CDtPageObjectCommands.CursorKeyMovingCommand);
                    i_thumb.CommandBindings.Add(cursorKeyMovingCommand);
                    i_thumb.CursorKeyMovingCommand = CDtPageObjectCommands.CursorKeyMovingCommand;

                    CommandBinding cursorKeyMoveCompletedCommand = i_bindingMaker(CDtPageObjectCommands.CursorKeyMoveCompletedCommand);
                    i_thumb.CommandBindings.Add(cursorKeyMoveCompletedCommand);
                    i_thumb.CursorKeyMoveCompletedCommand = CDtPageObjectCommands.CursorKeyMoveCompletedCommand;

                    CommandBinding cursorKeyMoveCancelCommand = i_bindingMaker(CDtPageObjectCommands.CursorKeyMoveCancelCommand);
                    i_thumb.CommandBindings.Add(cursorKeyMoveCancelCommand);
                    i_thumb.CursorKeyMoveCancelCommand = CDtPageObjectCommands.CursorKeyMoveCancelCommand;

                    // The cursor-key fix command is passed directly to the thumb, not through the
                    // maker. Like the text edit-fix command, it therefore ignores caller-supplied
                    // bindings.
                    i_thumb.InitializeMoveCommandBinding(CDtPageObjectCommands.CursorKeyMoveFixCommand);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPageObjectThumbCreator.setMoveCommand");
            }
        }

        /// <summary>
        ///     ポップアップコマンドのセット
        /// </summary>
        /// <param name="i_thumb">
        ///     ポップアップを使うView
        /// </param>
        /// <param name="i_bindingMaker">
        ///     CommandBinding作成デリゲート
        /// </param>
        private static void setShowPopupCommand(CDtAbstractThumb i_thumb, MakeCommandBinding i_bindingMaker)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtPageObjectThumbCreator.setShowPopupCommand", "Argument1 = {0} : Argument2 = {1}", i_thumb, i_bindingMaker);
                // The parameter type is the general thumb, but PopupViewCommand exists only on
                // annotation thumbs. Any other thumb, or null, returns here with nothing bound;
                // the finally still logs the end.
                CDtAbstractAnnotationThumb thumb = i_thumb as CDtAbstractAnnotationThumb;
                if (thumb == null)
                {
                    return;
                }

                CommandBinding popupViewCommand = i_bindingMaker(CDtPageObjectCommands.ShowPopupCommand);
                thumb.CommandBindings.Add(popupViewCommand);
                // Unlike the move and edit helpers, this sets the command on PopupViewCommand,
                // whose name differs from the ShowPopupCommand it receives.
                thumb.PopupViewCommand = CDtPageObjectCommands.ShowPopupCommand;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPageObjectThumbCreator.setShowPopupCommand");
            }
        }

        /// <summary>
        ///     リサイズ関連のコマンドのセット
        /// </summary>
        /// <param name="i_thumb">
        ///     リサイズ対象のView
        /// </param>
        /// <param name="i_makeBinding">
        ///     CommandBinding作成デリゲート
        /// </param>
        private static void setAnnotationResizeCommand(CDtAbstractAnnotationThumb i_thumb, MakeCommandBinding i_makeBinding)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtPageObjectThumbCreator.setAnnotationResizeCommand", "Argument1 = {0} : Argument2 = {1}", i_thumb, i_makeBinding);
                // A null thumb is skipped.
                if (i_thumb != null)
                {
                    // The switch works as a whitelist: an annotation type left out of it gets no
                    // resize bindings. A new resizable type must be added here as well as in
                    // createAnnotationView. Highlight, Underline, Strikethrough and TextNote are
                    // not listed.
                    switch (i_thumb.AnnotationType)
                    {
                        // 以下の場合にサイズ変更コマンドをバインディングする
                        case AnnotationTypes.Text: //付箋
                        case AnnotationTypes.RectAngle:
                        case AnnotationTypes.Line:
                        case AnnotationTypes.Polyline:
                        case AnnotationTypes.Image:
                        case AnnotationTypes.ImageStamp:
                        case AnnotationTypes.Ellipse:
                        case AnnotationTypes.TextMemo: //余白メモ
                        case AnnotationTypes.Marker:
                        case AnnotationTypes.MaskRectAngle:
                        case AnnotationTypes.MaskEllipse:
                        case AnnotationTypes.DateStamp:
                        case AnnotationTypes.HorizontalTextStampV410:
                        case AnnotationTypes.VerticalTextStampV410:
                        case AnnotationTypes.Polygon: //多角形
                        case AnnotationTypes.Ink: //インク
                        case AnnotationTypes.TextBox:
                        case AnnotationTypes.StickyNoteM:
                        case AnnotationTypes.StickyNoteL:
                        case AnnotationTypes.ESeal:
                        case AnnotationTypes.Signature:
                        case AnnotationTypes.Unknown:
                            {
                                // The five bindings are made in argument order, which C# evaluates
                                // left to right: preparing, started, resizing, completed, cancel.
                                // A custom maker therefore sees AnnotationResizePreparingCommand
                                // first. Unlike setMoveCommand, no command properties are set
                                // here; the thumb receives the bindings themselves.
                                i_thumb.InitializeResizeCommandBinding(
                                    i_makeBinding(CDtPageObjectCommands.AnnotationResizePreparingCommand),
                                    i_makeBinding(CDtPageObjectCommands.AnnotationResizeStartedCommand),
                                    i_makeBinding(CDtPageObjectCommands.AnnotationResizingCommand),
                                    i_makeBinding(CDtPageObjectCommands.AnnotationResizeCompletedCommand),
                                    i_makeBinding(CDtPageObjectCommands.AnnotationResizeCancelCommand));
                            }
                            break;
                        // 上記以外はサイズ変更をバインディングしない
                        default:
                            {
                            }
                            break;
                    }
                }
            }
            finally
            {
                // Logged on every exit, including when the thumb's type matched no case.
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPageObjectThumbCreator.setAnnotationResizeCommand");
            }
        }
    }
}
