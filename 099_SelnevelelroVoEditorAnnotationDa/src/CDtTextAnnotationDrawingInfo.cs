/*
 * Holds the editing and drawing state of a text annotation on top of the shared annotation base:
 * the content size before editing, the rich text data, and where the user last hit the text edit
 * area. The displayed string is not stored here but read through RichTextInfo. RichTextInfo must
 * therefore be assigned before Text or ToString is used; otherwise both throw
 * NullReferenceException.
 */
using System;
using System.Text;
using System.Windows;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Annotation.DataConvert
{
    /// <summary>
    /// テキストアノテーションの描画情報クラス。
    /// アノテーションの描画情報(Model)部を扱う。
    /// </summary>
    public sealed class CDtTextAnnotationDrawingInfo : CDtAbstractAnnotationDrawingInfo, IDtTextEditableAnnotationDrawingInfo
    {
        /// <summary>アノテーションの編集前の座標系でのコンテンツ幅</summary>
        private double _originalWidth;

        /// <summary>アノテーションの編集前の座標系でのコンテンツ高さ</summary>
        private double _originalHeight;

        /// <summary>文字列の見た目に関する情報</summary>
        private CDtRichTextInfo _richTextInfo;

        /// <summary>
        /// 文字列
        /// </summary>
        public string Text { get { return RichTextInfo.Text; } }

        /// <summary>
        /// アノテーションの編集前の座標系でのコンテンツ幅
        /// </summary>
        public double OriginalWidth
        {
            get
            {
                return this._originalWidth;
            }

            set
            {
                this._originalWidth = value;
            }
        }

        /// <summary>
        /// アノテーションの編集前の座標系でのコンテンツ高さ
        /// </summary>
        public double OriginalHeight
        {
            get
            {
                return this._originalHeight;
            }

            set
            {
                this._originalHeight = value;
            }
        }

        /// <summary>
        /// テキスト編集エリア内で選択されたか否か
        /// </summary>
        public bool IsHitTextEditArea { get; set; }

        /// <summary>
        /// カレット位置
        /// </summary>
        public int IsHitCaretIndex { get; set; }

        /// <summary>
        /// 選択位置(-1は未選択)
        /// </summary>
        public int IsHitSelectionStartIndex { get; set; }

        /// <summary>
        /// どのプロパティ値が不正であるか表すフラグ
        /// </summary>
        public DtInvalidTextPropertyFlags InvalidTextPropertyFlags { get; set; }

        /// <summary>
        /// このクラスのインスタンスが、最後にテキスト編集したアノテーションであることを示すフラグ
        /// </summary>
        public bool IsLastEditedAnnotationEditor { get; set; }

        /// <summary>
        /// 文字列の見た目に関する情報
        /// </summary>
        public CDtRichTextInfo RichTextInfo
        {
            get
            {
                return this._richTextInfo;
            }

            set
            {
                // Replaces the rich text object by reference. Text reflects the new object at once
                // because this class keeps no copy of the string.
                this._richTextInfo = value;
            }
        }

        /// <summary>
        /// このクラスの初期化を行う非公開コンストラクタです。
        /// </summary>
        private CDtTextAnnotationDrawingInfo()
        {
        }

        /// <summary>
        /// このクラスの初期化を行うコンストラクタです。
        /// </summary>
        /// <param name="i_annotationType">アノテーションの種類</param>
        /// <param name="i_ID">アノテーションの一意のID</param>
        [CLSCompliant(false)]
        public CDtTextAnnotationDrawingInfo(AnnotationTypes i_annotationType, uint i_ID)
            : base(i_annotationType, i_ID)
        {
            // Sizes start at 0 and the selection start at -1, meaning no selection. The caret
            // index, hit flag and invalid-property flags keep their type defaults (0, false and
            // the enum's zero value), and RichTextInfo stays null until a caller sets it.
            this.OriginalWidth = 0;
            this.OriginalHeight = 0;
            this.IsHitSelectionStartIndex = -1;
        }

        /// <summary>
        /// 各プロパティの値をログ出力する際の文字列に変換して返す
        /// </summary>
        /// <returns>Log出力時に出力する文字列</returns>
        public override string ToString()
        {
            // Reads Text, which goes through RichTextInfo, so logging an instance whose
            // RichTextInfo is still null throws instead of printing.
            return new StringBuilder().Append("Base:{").Append(base.ToString()).Append("}")
                .Append("; Text:").Append(this.Text)
                .Append("; OriginalWidth:").Append(this.OriginalWidth)
                .Append("; OriginalHeight:").Append(this.OriginalHeight)
                .Append("; IsHitTextEditArea:").Append(this.IsHitTextEditArea)
                .Append("; IsHitCaretIndex:").Append(this.IsHitCaretIndex)
                .Append("; IsHitSelectionStartIndex:").Append(this.IsHitSelectionStartIndex)
                .Append("; InvalidTextPropertyFlags:").Append(this.InvalidTextPropertyFlags)
                .Append("; RichTextInfo:").Append(this.RichTextInfo).ToString();
        }
    } // クラスの終了
}
