/*
 * Holds a popup note's position and size, its rich text body and three flags: read-only, visible
 * and last edited. The constructor creates a body typed as a text note and an empty rectangle, and
 * makes the note editable, hidden and marked as last edited. ToString builds one composite format
 * string from five labelled parts and fills it with string.Format.
 */
using Selnevel.iW.Common.Library;
using System.Windows;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// 付箋情報格納クラス
    /// </summary>
    public class CDtPDFPopupInfo
    {
        /// <summary>
        /// 表示デフォルトサイズ
        /// </summary>
        public const double DEFAULT_WIDTH = 300.0;

        /// <summary>
        /// 表示デフォルトサイズ
        /// </summary>
        public const double DEFAULT_HEIGHT = 200.0;

        /// <summary>
        /// 表示位置・サイズを取得・設定します。
        /// </summary>
        public Rect AnnotationRect { get; set; }

        /// <summary>
        /// 本文データを取得・設定します。
        /// </summary>
        public CDtPDFRichTextData RichTextData { get; set; }

        /// <summary>
        /// 最後に編集されたかどうかを取得・設定を行います。
        /// </summary>
        public bool IsLastEditedAnnotationEditor { get; set; }

        /// <summary>
        /// 編集の可否を取得・設定します。
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// 表示状態を取得・設定します。
        /// </summary>
        public bool IsVisible { get; set; }

        /// <summary>
        /// 付箋情報格納クラスコンストラクタ
        /// </summary>
        public CDtPDFPopupInfo()
        {
            // アノテーション情報
            RichTextData = new CDtPDFRichTextData();
            // The body is typed as a text note as soon as it is created, so a new popup carries
            // that type until a caller changes it.
            RichTextData.AnnotationType = AnnotationTypes.TextNote;
            // アノテーション表示領域
            AnnotationRect = new Rect();
            // 編集可否
            IsReadOnly = false;
            // 表示状態
            IsVisible = false;
            // Unlike the other two flags this one starts true, so a new popup counts as last
            // edited until told otherwise.
            IsLastEditedAnnotationEditor = true;
        }

        /// <summary>
        /// 情報を文字列に表現する
        /// </summary>
        /// <returns>情報</returns>
        public override string ToString()
        {
            // Each piece carries its own fixed placeholder index from {0} to {4}. The indexes, not
            // the Append order, decide which argument of the string.Format call fills each label.
            System.Text.StringBuilder value = new System.Text.StringBuilder();
#pragma warning disable S1312// Strict variable has too less structure
            const string AnnotationRectFmt = "AnnotationRect : {0} ";
#pragma warning restore S1312
#pragma warning disable S1312// Strict variable has too less structure
            const string RichTextDataFmt = "RichTextData : {1} ";
#pragma warning restore S1312
#pragma warning disable S1312// Strict variable has too less structure
            const string IsReadOnlyFmt = "IsReadOnly : {2} ";
#pragma warning restore S1312
#pragma warning disable S1312// Strict variable has too less structure
            const string IsVisibleFmt = "IsVisible : {3} ";
#pragma warning restore S1312
#pragma warning disable S1312// Strict variable has too less structure
            const string IsLastEditedAnnotationEditorFmt = "IsLastEditedAnnotationEditor : {4} ";
#pragma warning restore S1312
            value.Append(AnnotationRectFmt);
            value.Append(RichTextDataFmt);
            value.Append(IsReadOnlyFmt);
            value.Append(IsVisibleFmt);
            value.Append(IsLastEditedAnnotationEditorFmt);
            // The current culture is passed as the format provider, so numbers inside the Rect are
            // written with that culture's separators.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, value.ToString(), AnnotationRect, RichTextData, IsReadOnly, IsVisible, IsLastEditedAnnotationEditor);
        }
    }
}
