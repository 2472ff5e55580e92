/*
 * Gathers the outcome of an iwd conversion. It holds the overall result code, the annotation
 * conversion result, and records of the document, chapter, page, header/footer and image-stamp
 * content that could not be reproduced, along with vertical font names that were not found and the
 * printer name actually used. Every property has a public setter, so the converter fills in only
 * the parts it produced and the rest keep the constructor defaults. Object and list properties may
 * therefore be null, while the two string properties default to empty. ToString joins all values
 * for logging.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;

using Selnevel.elroVo.DocumentModel.Common.AnnotationConvert;

// ReSharper disable once CheckNamespace

namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// iwdコンバート結果
    /// </summary>
    public class CDtIwdConvertResult
    {
        #region property

        /// <summary>
        /// Iwd変換結果
        /// </summary>
        public DtOpenIwdResult Result
        {
            get;
            // Stays DtOpenIwdResult.None until the converter assigns a result.
            set;
        }

        /// <summary>
        /// アノテーション変換結果
        /// </summary>
        public CDtIwdAnnotationConvertResult AnnotationConvertResult
        {
            get;
            // Null until assigned, so readers must check before dereferencing.
            set;
        }

        /// <summary>
        /// ドキュメントの未サポート設定一覧
        /// </summary>
        /// <value>ドキュメントの未サポート設定一覧</value>
        public CDtUnSupportedDocumentSettings UnSupportedDocumentSettings
        {
            get;
            set;
        }

        /// <summary>
        /// チャプターの未サポート設定一覧
        /// </summary>
        /// <value>チャプターの未サポート設定一覧</value>
        public IList<CDtUnSupportedChapterSettings> UnSupportedChapterSettingsList
        {
            get;
            // The list is stored by reference, so whoever assigned it and this object see the same
            // entries. It is null unless set.
            set;
        }

        /// <summary>
        /// ページの未サポート設定一覧
        /// </summary>
        /// <value>ページの未サポート設定一覧</value>
        public IList<CDtUnSupportedPageSettings> UnSupportedPageSettingsList
        {
            get;
            // The entries are CDtUnSupportedPageSettings objects, each carrying its own ChapterNo
            // and PageNo. The list is stored by reference and is null unless set.
            set;
        }

        /// <summary>
        /// ヘッダフッタ描画処理(縦字復元できなかった)内容
        /// </summary>
        public CDtUnSupportedHeaderFooterSettings UnSupportedHeaderFooterSettings
        {
            get;
            set;
        }

        /// <summary>
        /// 画像スタンプの復元できなかった内容
        /// </summary>
        public IList<string> UnSupportedImageStampList
        {
            get;
            set;
        }

        /// <summary>
        /// タブ文字列描画処理(縦字復元できなかった)内容
        /// </summary>
        public string LostTabStringVerticalFontName
        {
            get;
            // A single font name, unlike the text-stamp and annotation counterparts below, which
            // hold lists.
            set;
        }

        /// <summary>
        /// テキストスタンプ描画処理(縦字復元できなかった)内容
        /// </summary>
        public IList<string> LostTextStampVerticalFontName
        {
            get;
            set;
        }

        /// <summary>
        /// 注釈文字列描画処理(縦字復元できなかった)内容
        /// </summary>
        public IList<string> LostAnnotationStringVerticalFontName
        {
            get;
            set;
        }

        /// <summary>
        /// 実際に印刷に使用されたプリンタ名
        /// </summary>
        /// <value>プリンタ名</value>
        public string SelectPrinterName
        {
            get;
            set;
        }
        #endregion

        #region constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtIwdConvertResult()
        {
            // The result starts at None, so a freshly built object cannot be mistaken for a
            // completed conversion.
            this.Result = DtOpenIwdResult.None;

            this.AnnotationConvertResult = null;

            this.UnSupportedDocumentSettings = null;
            this.UnSupportedChapterSettingsList = null;
            this.UnSupportedPageSettingsList = null;
            this.UnSupportedHeaderFooterSettings = null;
            this.UnSupportedImageStampList = null;
            // The two strings start empty while the object and list properties start null.
            // Emptiness checks therefore differ: string.IsNullOrEmpty for these two, null checks
            // for the rest.
            this.LostTabStringVerticalFontName = string.Empty;
            this.LostTextStampVerticalFontName = null;
            this.LostAnnotationStringVerticalFontName = null;
            this.SelectPrinterName = string.Empty;
        }
        #endregion

        #region object override

        /// <summary>
        /// 文字列返却
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            sb.AppendFormat(CultureInfo.CurrentCulture, ", Result: {0}", this.Result);
            // Null properties appear as empty text in AppendFormat; objects and collections are
            // formatted through their own ToString.
            sb.AppendFormat(CultureInfo.CurrentCulture, ", AnnotationConvertResult: {0}", this.AnnotationConvertResult);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", UnSupportedDocumentSettings: {0}", this.UnSupportedDocumentSettings);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", UnSupportedChapterSettingsList: {0}", this.UnSupportedChapterSettingsList);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", UnSupportedPageSettingsList: {0}", this.UnSupportedPageSettingsList);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", UnSupportedHeaderFooterSettings: {0}", this.UnSupportedHeaderFooterSettings);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", UnSupportedImageStampList: {0}", this.UnSupportedImageStampList);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", LostTabStringVerticalFontName: {0}", this.LostTabStringVerticalFontName);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", LostTextStampVerticalFontName: {0}", this.LostTextStampVerticalFontName);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", LostAnnotationStringVerticalFontName: {0}", this.LostAnnotationStringVerticalFontName);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", SelectPrinterName: {0}", this.SelectPrinterName);

            return sb.ToString();
        }
        #endregion
    }
}
