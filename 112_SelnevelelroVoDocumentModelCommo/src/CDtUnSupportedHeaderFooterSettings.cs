/*
 * Collects header and footer entries whose vertical text could not be restored, kept in four
 * lists: per page or per document, each split into header and footer. Each list is created on its
 * first Add call, so the matching property returns null until then and afterwards returns a
 * read-only view of the live list. Entries are nested CDtHeaderFooter objects. Each one holds a
 * CDtRange locating the vertical string, a flag and name for a vertical font that was not found,
 * and flags for page and chapter position elements. Outside code can only append entries, never
 * remove or replace them.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;

using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;

// ReSharper disable once CheckNamespace
namespace Selnevel.elroVo.DocumentModel.Common
{
    // ReSharper disable once InconsistentNaming
    /// <summary>
    /// 文書モデルにおいて未サポートの縦字情報を含んだヘッダ・フッタクラス
    /// </summary>
    public class CDtUnSupportedHeaderFooterSettings
    {
        #region プロパティ
        /// <summary>
        /// 縦字フォント置換情報リスト（ページ単位・ヘッダ）
        /// </summary>
        /// <value>縦字フォント置換情報リスト（ページ単位・ヘッダ）</value>
        public IList<CDtHeaderFooter> LayoutedPageHeader
        {
            get
            {
                // Null is returned, not an empty list, when nothing has been added, so callers
                // must check for null before enumerating.
                IList<CDtHeaderFooter> ret = null;
                if (this._layoutedPageHeader != null)
                {
                    // AsReadOnly wraps the same list without copying it. Entries added later
                    // through AddLayoutedPageHeaderInformation therefore show through a view
                    // obtained earlier, while the view itself rejects modification.
                    ret = this._layoutedPageHeader.AsReadOnly();
                }

                return ret;
            }
        }

        /// <summary>
        /// 縦字フォント置換情報リスト（ページ単位・フッタ）
        /// </summary>
        /// <value>縦字フォント置換情報リスト（ページ単位・フッタ）</value>
        public IList<CDtHeaderFooter> LayoutedPageFooter
        {
            get
            {
                // Same pattern as the page header: null until the first
                // AddLayoutedPageFooterInformation call.
                IList<CDtHeaderFooter> ret = null;
                if (this._layoutedPageFooter != null)
                {
                    ret = this._layoutedPageFooter.AsReadOnly();
                }

                return ret;
            }
        }

        /// <summary>
        /// 縦字フォント置換情報リスト（文書単位・ヘッダ）
        /// </summary>
        /// <value>縦字フォント置換情報リスト（文書単位・ヘッダ）</value>
        public IList<CDtHeaderFooter> DocumentPageHeader
        {
            get
            {
                // Null until AddDocumentPageHeaderInformation has been called at least once.
                IList<CDtHeaderFooter> ret = null;
                if (this._documentPageHeader != null)
                {
                    ret = this._documentPageHeader.AsReadOnly();
                }

                return ret;
            }
        }

        /// <summary>
        /// 縦字フォント置換情報リスト（文書単位・フッタ）
        /// </summary>
        /// <value>縦字フォント置換情報リスト（文書単位・フッタ）</value>
        public IList<CDtHeaderFooter> DocumentPageFooter
        {
            get
            {
                // Null until AddDocumentPageFooterInformation has been called at least once.
                IList<CDtHeaderFooter> ret = null;
                if (this._documentPageFooter != null)
                {
                    ret = this._documentPageFooter.AsReadOnly();
                }

                return ret;
            }
        }

        #endregion

        #region フィールド

        /// <summary>
        /// 文書モデルに置いて未サポートの縦字情報を含んだヘッダ情報(ページ単位)
        /// </summary>
        private List<CDtHeaderFooter> _layoutedPageHeader;

        /// <summary>
        /// 文書モデルに置いて未サポートの縦字情報を含んだフッタ情報(ページ単位)
        /// </summary>
        private List<CDtHeaderFooter> _layoutedPageFooter;

        /// <summary>
        /// 文書モデルに置いて未サポートの縦字情報を含んだヘッダ情報(文書単位)
        /// </summary>
        private List<CDtHeaderFooter> _documentPageHeader;

        /// <summary>
        /// 文書モデルに置いて未サポートの縦字情報を含んだフッタ情報(文書単位)
        /// </summary>
        private List<CDtHeaderFooter> _documentPageFooter;

        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtUnSupportedHeaderFooterSettings()
        {
            // All four lists start null. The Add methods create them on demand, which is why every
            // getter has a null branch.
            this._layoutedPageHeader = null;
            this._layoutedPageFooter = null;
            this._documentPageHeader = null;
            this._documentPageFooter = null;
        }

        #endregion

        #region モジュール

        /// <summary>
        /// ヘッダのフォント置換情報（ページ単位）を追加する
        /// </summary>
        /// <param name="i_layoutedPageHeader">縦字フォント置換情報（ページ単位）</param>
        public void AddLayoutedPageHeaderInformation(CDtHeaderFooter i_layoutedPageHeader)
        {
            // The list is created on first use. Every call appends, so adding the same entry twice
            // keeps both copies.
            if (this._layoutedPageHeader == null)
            {
                this._layoutedPageHeader = new List<CDtHeaderFooter>();
            }

            // A null argument is appended as a null element, because List<T> does not reject it.
            this._layoutedPageHeader.Add(i_layoutedPageHeader);
        }

        /// <summary>
        /// フッタのフォント置換情報（ページ単位）を追加する
        /// </summary>
        /// <param name="i_layoutedPageFooter">縦字フォント置換情報（ページ単位）</param>
        public void AddLayoutedPageFooterInformation(CDtHeaderFooter i_layoutedPageFooter)
        {
            // Created on first use, like the page header list; duplicates and nulls are kept.
            if (this._layoutedPageFooter == null)
            {
                this._layoutedPageFooter = new List<CDtHeaderFooter>();
            }

            this._layoutedPageFooter.Add(i_layoutedPageFooter);
        }

        /// <summary>
        /// ヘッダのフォント置換情報（文書単位）を追加する
        /// </summary>
        /// <param name="i_documentPageHeader">縦字フォント置換情報（文書単位）</param>
        public void AddDocumentPageHeaderInformation(CDtHeaderFooter i_documentPageHeader)
        {
            // Created on first use; after that, each call appends to the end.
            if (this._documentPageHeader == null)
            {
                this._documentPageHeader = new List<CDtHeaderFooter>();
            }

            this._documentPageHeader.Add(i_documentPageHeader);
        }

        /// <summary>
        /// フッタのフォント置換情報（文書単位）を追加する
        /// </summary>
        /// <param name="i_documentPageFooter">縦字フォント置換情報（文書単位）</param>
        public void AddDocumentPageFooterInformation(CDtHeaderFooter i_documentPageFooter)
        {
            // Created on first use; after that, each call appends to the end.
            if (this._documentPageFooter == null)
            {
                this._documentPageFooter = new List<CDtHeaderFooter>();
            }

            this._documentPageFooter.Add(i_documentPageFooter);
        }

        #endregion

        /// <summary>
        /// 範囲
        /// </summary>
        public class CDtRange
        {
            #region プロパティ

            /// <summary>
            /// 開始位置
            /// </summary>
            public int Start
            {
                // No ordering is enforced: End may be smaller than Start.
                get;
                set;
            }

            /// <summary>
            /// 終了位置
            /// </summary>
            public int End
            {
                get;
                set;
            }
            #endregion

            #region コンストラクタ

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public CDtRange()
            {
                // Both bounds start at -1, a negative value that an unfilled range keeps until
                // assigned.
                this.Start = -1;
                this.End = -1;
            }
            #endregion

            #region オブジェクトオーバライド
            /// <summary>
            /// 文字列変換
            /// </summary>
            /// <returns>文字列</returns>
            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();

                // Uses CurrentCulture and comma separators, unlike CDtHeaderFooter.ToString, which
                // uses InvariantCulture and spaces.
                sb.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
                sb.AppendFormat(CultureInfo.CurrentCulture, ", Start: {0}", this.Start);
                sb.AppendFormat(CultureInfo.CurrentCulture, ", End: {0}", this.End);

                return sb.ToString();
            }
            #endregion
        }

        /// <summary>
        /// ヘッダフッタ情報
        /// </summary>
        public class CDtHeaderFooter
        {
            #region プロパティ

            /// <summary>
            /// 縦字文字列の存在する範囲
            /// </summary>
            public CDtRange HeaderFooterRange
            {
                // Null by default rather than a CDtRange with -1 bounds.
                get;
                set;
            }

            /// <summary>
            /// 置換する縦字フォントが見つからなかった
            /// </summary>
            public bool IsLostVerticalFont
            {
                get;
                // Paired with LostVerticalFontName by convention only; the class does not require
                // the name to be non-empty when this is true.
                set;
            }

            /// <summary>
            /// 見つからなかった縦字フォント名
            /// </summary>
            public string LostVerticalFontName
            {
                get;
                set;
            }

            /// <summary>
            /// 開始ページ
            /// </summary>
            public bool IsStartPage
            {
                get;
                set;
            }

            /// <summary>
            /// 開始ページ番号
            /// </summary>
            public bool IsStartPageNumber
            {
                get;
                set;
            }

            /// <summary>
            /// 開始チャプタ
            /// </summary>
            public bool IsStartChapter
            {
                get;
                set;
            }

            /// <summary>
            /// 開始チャプタ番号
            /// </summary>
            public bool IsStartChapterNumber
            {
                get;
                set;
            }

            /// <summary>
            /// チャプタ内ページ番号
            /// </summary>
            public bool IsInnerChapterPageNumber
            {
                get;
                set;
            }
            #endregion

            #region コンストラクタ

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public CDtHeaderFooter()
            {
                // Because the range starts null, code reading HeaderFooterRange must check it
                // before touching Start or End.
                this.HeaderFooterRange = null;
                this.IsLostVerticalFont = false;
                this.LostVerticalFontName = string.Empty;
                this.IsStartPage = false;
                this.IsStartPageNumber = false;
                this.IsStartChapter = false;
                this.IsStartChapterNumber = false;
                this.IsInnerChapterPageNumber = false;
            }
            #endregion

            #region オブジェクトオーバライド
            /// <summary>
            /// 文字列変換
            /// </summary>
            /// <returns>文字列</returns>
            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();

                // Uses InvariantCulture and space separators, so this output differs in layout
                // from the other ToString methods in this namespace.
                sb.AppendFormat(CultureInfo.InvariantCulture, "Base: {0}", base.ToString());
                // A null range formats as empty text; otherwise the nested range's own ToString,
                // which uses the current culture, is inserted.
                sb.AppendFormat(CultureInfo.InvariantCulture, " HeaderFooterRange: {0}", this.HeaderFooterRange);
                sb.AppendFormat(CultureInfo.InvariantCulture, " IsLostVerticalFont: {0}", this.IsLostVerticalFont);
                sb.AppendFormat(CultureInfo.InvariantCulture, " LostVerticalFontName: {0}", this.LostVerticalFontName);
                sb.AppendFormat(CultureInfo.InvariantCulture, " IsStartPage: {0}", this.IsStartPage);
                sb.AppendFormat(CultureInfo.InvariantCulture, " IsStartPageNumber: {0}", this.IsStartPageNumber);
                sb.AppendFormat(CultureInfo.InvariantCulture, " IsStartChapter: {0}", this.IsStartChapter);
                sb.AppendFormat(CultureInfo.InvariantCulture, " IsStartChapterNumber: {0}", this.IsStartChapterNumber);
                sb.AppendFormat(CultureInfo.InvariantCulture, " IsInnerChapterPageNumber: {0}", this.IsInnerChapterPageNumber);

                return sb.ToString();
            }
            #endregion
        }
    }
}
