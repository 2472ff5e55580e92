/*
 * Holds the page, identity, authoring and rendering state shared by the annotation kinds, and
 * subclasses pass their kind to the protected constructor and add their own shape data on top. The
 * constructor gives each base field a neutral value. ToString builds one diagnostic line from most
 * of those fields. Clone makes a memberwise copy, so every reference-typed member of the copy,
 * whether declared in the base or in a subclass, points at the same object as the source.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// CDtAbstractAnnotationInfo.
    /// </summary>
    /// <remarks>
    /// PDFTools DLLネーミングルール : DT_extract_source_[dest_]container_packet_presentaion
    /// PDFEditorAPI DLLネーミングルール : DT_model_merge_op_format ;DT_[source_][dest_]container_packet_presentaion 
    /// </remarks>
    public abstract class CDtAbstractAnnotationInfo : System.ICloneable
    {
        #region Public

        /// <summary>
        /// アノテーションID
        /// </summary>
        [CLSCompliant(false)]
        public UInt32 AnnotationID { get; set; }

        /// <summary>
        /// 表示順序
        /// </summary>
        /// <remarks>
        /// 1以上の整数で指定。
        /// 1 以上を指定された場合は、その値で処理し、
        /// 0 が指定されている場合は、ほかのアノテーションに付けられた ZIndex を参照して最大値 + 1 の値を採用する。
        /// 0 が指定されて、このアノテーションの ZIndex が最大であった場合は、1 を利用する。
        /// </remarks>
        [CLSCompliant(false)]
        public UInt32 ZIndex { get; set; }

        /// <summary>
        /// アノテーション種別
        /// </summary>
        public AnnotationTypes AppAnnotationType { get; set; }

        /// <summary>
        /// アノテーションが付与されているページ番号
        /// </summary>
        public Int32 PageNumber { get; set; }

        /// <summary>
        /// 作成日
        /// </summary>
        public DateTime CreationDate { get; set; }

        /// <summary>
        /// 作成者
        /// </summary>
        public string Author { get; set; }

        /// <summary>
        /// 件名
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 編集日
        /// </summary>
        public DateTime EditDate { get; set; }

        /// <summary>
        /// 接触範囲(コメント)を取得、設定します。
        /// </summary>
        public virtual Rect ExternalRect { get; set; }

        /// <summary>
        /// ドキュメント座標系での描画回転角度(度)を取得、設定します。
        /// </summary>
        public double DrawRotateAngle { get; set; }

        /// <summary>
        /// ドキュメント座標系での描画オフセットを取得、設定します。
        /// </summary>
        public Point RenderingOffset { get; set; }

        /// <summary>
        /// 描画倍率を取得、設定します。
        /// </summary>
        public double ZoomRate { get; set; }

        /// <summary>
        /// ポップアップ情報を取得、設定します。
        /// </summary>
        public CDtPDFPopupInfo PopupInfo { get; set; }

        /// <summary>
        /// プライベートデータを取得、設定します。
        /// </summary>
        public CDtPDFPrivateData PrivateData { get; set; }

        /// <summary>
        /// グループ情報を取得、設定します。
        /// </summary>
        public CDtPDFGroupInfo GroupInfo { get; set; }
        #endregion
        #region コンストラクタ / デストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_appAnnotationType">アノテーション種別</param>
        protected CDtAbstractAnnotationInfo(AnnotationTypes i_appAnnotationType)
        {
            // The kind comes from the subclass constructor argument, and the callout and free-text
            // subclasses also copy it into their RichTextData.AnnotationType.
            this.AppAnnotationType = i_appAnnotationType;
            this.AnnotationID = 0;
            // Starting at 0 puts a new annotation in the automatic-ordering case described in the
            // ZIndex remark until a caller assigns a positive value.
            this.ZIndex = 0;
            this.PageNumber = 0;
            // new DateTime() is default(DateTime), the minimum DateTime value and not the current
            // time, so callers must assign real creation and edit times themselves.
            this.CreationDate = new DateTime();
            this.Author = string.Empty;
            this.Title = string.Empty;
            this.EditDate = new DateTime();
            // Zero offset, zoom 1.0 and angle 0 leave drawing untransformed until a caller sets
            // them. ExternalRect is not assigned here, so it keeps default(Rect), a zero-sized
            // rectangle at the origin, rather than Rect.Empty.
            this.RenderingOffset = new Point(0, 0);
            this.ZoomRate = 1.0d;
            this.DrawRotateAngle = 0.0d;

            // The popup, private data and group objects start null and are only filled in by
            // callers, so any code reading them has to allow for null.
            this.PopupInfo = null;
            this.PrivateData = null;
            this.GroupInfo = null;
        }

        #endregion
        #region Method（Public）

        /// <summary>
        /// ToString() オーバーライド
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // Builds a composite format string whose placeholders {0} to {10} line up by position
            // with the arguments given to string.Format below. Adding a field means adding a
            // placeholder and an argument in the same position.
            StringBuilder content = new StringBuilder();

            content.Append("AnnotationID : {0} ");
            content.Append("AppAnnotationType : {1} ");
            content.Append("PageNumber : {2} ");
            content.Append("CreationDate : {3} ");
            content.Append("Author : {4} ");
            content.Append("Title : {5} ");
            content.Append("EditDate : {6} ");
            content.Append("ExternalRect : {7} ");
            content.Append("DrawRotateAngle : {8} ");

            content.Append("PopupInfo : {9} ");
            content.Append("PrivateData : {10} ");

            // GroupInfo's text is spliced into the format string itself rather than passed as an
            // argument, so it must contain no braces; CDtPDFGroupInfo.ToString produces none. A
            // null GroupInfo appends nothing after the label.
            content.Append("GroupInfo : ").Append(GroupInfo);

            // Formatting uses the current culture, so dates and doubles follow the user's locale,
            // and a null PopupInfo or PrivateData formats as an empty string.
            return string.Format(
                                CultureInfo.CurrentCulture,
                                content.ToString(),
                                this.AnnotationID,
                                this.AppAnnotationType,
                                PageNumber,
                                this.CreationDate,
                                string.Empty,
                                this.Title,
                                this.EditDate,
                                this.ExternalRect,
                                this.DrawRotateAngle,
                                this.PopupInfo,
                                this.PrivateData);
        }

        /// <summary>
        /// シャローコピーを行います。
        /// </summary>
        /// <returns>クローン</returns>
        public virtual object Clone()
        {
            // MemberwiseClone copies every field of the runtime type, subclass fields included. A
            // cloned callout therefore shares its line object, figure object and RichTextData with
            // the source, and a change made through either one shows in both. The as cast cannot
            // yield null because the object is always of this type.
            return this.MemberwiseClone() as CDtAbstractAnnotationInfo;
        }

        #endregion
    }
}
