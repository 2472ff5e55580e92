/*
 * Gives a preview a read-only view of one update: it carries the image update result and the print
 * mode, and answers document, chapter and page questions by forwarding each call to the document
 * structure editor passed in. Only code in this assembly can build an instance, through the
 * constructor that rejects null arguments and logs its start and end. Every query goes straight to
 * the editor with no caching, so answers reflect the editor's state at the time of the call, not
 * at construction.
 */
using System;
using System.Globalization;

using Selnevel.elroVo.Binder;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler
{
    /// <summary>
    /// プレビューに渡す更新する情報を保持するクラスです。
    /// </summary>
    public class CDtViewUpdateInformation
	{
		/// <summary>
		/// Prefixes the method names passed to the logger.
		/// </summary>
		private const String LOG_CLASS_NAME = "CDtViewUpdateInformation";

        private CDtImageUpdateInformation _imageUpdateInformation;

        /// <summary>
        /// Target of every document, chapter and page query in this class.
        /// </summary>
        private CDtDocumentStructureEditor m_editDocument;

        /// <summary>
        /// Private so that an instance is only made through the internal constructor, which sets
        /// both references.
        /// </summary>
        private CDtViewUpdateInformation()
        {
        }

		/// <summary>
		/// 指定の引数を持つ CDtViewUpdateInformation クラスの新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="i_imageUpdateInformation">差分配置取得結果</param>
		/// <param name="i_editDocument">Binder編集操作クラスのインスタンス</param>
		/// <param name="i_printMode">印刷モード</param>
		/// <exception cref="ArgumentNullException">取得結果にnullが指定された場合</exception>
		internal CDtViewUpdateInformation(CDtImageUpdateInformation i_imageUpdateInformation, CDtDocumentStructureEditor i_editDocument, DtPrintMode i_printMode)
        {
            // The finally block logs the end of the constructor even when an argument check
            // throws.
            try
            {
				// Logs all three arguments before they are checked, so a null argument still shows
				// up in the log.
				CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CDtViewUpdateInformation", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", new Object[] { i_imageUpdateInformation, i_editDocument, i_printMode });

				if (i_imageUpdateInformation == null)
				{
					throw new ArgumentNullException("i_imageUpdateInformation");
				}
				if (i_editDocument == null)
				{
					throw new ArgumentNullException("i_editDocument");
				}
                this._imageUpdateInformation = i_imageUpdateInformation;
                this.m_editDocument = i_editDocument;
                // The print mode is stored without checks, replacing the field's initial value of
                // None.
                this.m_printMode = i_printMode;
            }
            finally
            {
				CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtViewUpdateInformation");
            }
		}

        /// <summary>
        /// 差分配置情報を取得します。
        /// </summary>
		public CDtImageUpdateInformation ImageUpdateInformation
        {
            get
            {
				// Returns the stored object itself, so callers work on the same instance the
				// constructor received.
				return this._imageUpdateInformation;
            }
        }

        /// <summary>
        /// 印刷モードを取得・設定します。
        /// </summary>
        private DtPrintMode m_printMode = DtPrintMode.None;

        /// <summary>
        /// 外装印刷モードを取得します。
        /// </summary>
        /// <returns>外装印刷モード</returns>
        public DtPrintMode GetPrintMode()
        {
            return m_printMode;
        }

        /// <summary>
        /// ドキュメント情報取得操作です。
        /// </summary>
        /// <param name="i_attributeKey">属性キー</param>
        /// <returns>ドキュメント情報</returns>
        public Object GetDocumentValue(DtAttribute i_attributeKey)
        {
            // Passes the key through unchanged and returns whatever object the editor gives for
            // it.
            return this.m_editDocument.GetDocumentValue(i_attributeKey);
        }

        /// <summary>
        /// 章インデックスから章IDを取得します。
        /// </summary>
        /// <param name="i_chapterIndex">章インデックス(0～章個数-1)</param>
        /// <returns>章ID</returns>
        [CLSCompliant(false)]
        public uint ConvertToChapterIDFromChapterIndex(int i_chapterIndex)
        {
            // Looks up the chapter at the index and returns its ID; handling of an out-of-range
            // index is left to the editor.
            return this.m_editDocument.GetChapter(i_chapterIndex).ID;
        }

        /// <summary>
        /// 指定した章に設定があるかを判定します。
        /// </summary>
        /// <param name="i_chapterIndex">章インデックス(0～章個数)</param>
        /// <returns>true：存在する、false：存在しない</returns>
        public bool IsExistChapterSettings(int i_chapterIndex)
        {
            // A count of 0 or less gives false; any attribute at all counts as a setting.
            if (0 >= this.m_editDocument.GetChapterAttributeList(i_chapterIndex).Count)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 章情報取得操作です。
        /// </summary>
        /// <param name="i_chapterIndex">章インデックス</param>
        /// <param name="i_attributeKey">属性キー</param>
        /// <returns>章情報</returns>
        public Object GetChapterValue(int i_chapterIndex, DtAttribute i_attributeKey)
        {
            return this.m_editDocument.GetChapterValue(i_chapterIndex, i_attributeKey);
        }

        /// <summary>
        /// 章に属するページの数を取得します。
        /// </summary>
        /// <param name="i_chapterIndex">章インデックス</param>
        /// <returns>ページの数</returns>
        public int GetChapterPageCount(int i_chapterIndex)
        {
            return this.m_editDocument.GetPageCountInChapter(i_chapterIndex);
        }

        /// <summary>
        /// 章情報取得操作です。
        /// </summary>
        /// <param name="i_chapterIndex">章インデックス</param>
        /// <returns>章名称属性に設定された情報</returns>
        public String GetChapterName(int i_chapterIndex)
        {
            // String.Copy hands back a new string instance with the chapter's name and throws
            // ArgumentNullException if that name is null.
            return String.Copy(this.m_editDocument.GetChapter(i_chapterIndex).Name);
        }

        /// <summary>
        /// 指定した章が目次章かどうかを判定します。
        /// </summary>
        /// <param name="i_chapterIndex">章インデックス</param>
        /// <returns>true:目次章である、false:目次章ではない</returns>
        public bool IsContentsChapter(int i_chapterIndex)
        {
            return this.m_editDocument.IsContentsChapter(i_chapterIndex);
        }

        /// <summary>
        /// 配置位置からページインデックスを取得します。
        /// </summary>
        /// <param name="i_position">配置位置</param>
        /// <returns>ページインデックス</returns>
        public int GetPageIndex(CDtCompositionPlace i_position)
        {
            // Converts a placement position into a page index through the editor.
            return this.m_editDocument.GetPageIndex(i_position);
        }

        /// <summary>
        /// 指定したページに設定があるかを判定します。
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>true：存在する、false：存在しない</returns>
        public bool IsExistPageSettings(int i_pageIndex)
        {
            // Same rule as IsExistChapterSettings, applied to the page's attribute list.
            if (0 >= this.m_editDocument.GetPageAttributeList(i_pageIndex).Count)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// ページ情報取得操作です。
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_attributeKey">属性キー</param>
        /// <returns>ページ情報</returns>
        public Object GetPageValue(int i_pageIndex, DtAttribute i_attributeKey)
        {
            return this.m_editDocument.GetPageValue(i_pageIndex, i_attributeKey);
        }

        /// <summary>
        /// 指定したページが目次ページかどうかを判定します。
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>true:目次ページである、false:目次ページではない</returns>
        public bool IsContentsPage(int i_pageIndex)
        {
            return this.m_editDocument.IsContentsPage(i_pageIndex);
        }

        /// <summary>
        /// オーバーライドされた ToString。
        /// </summary>
        /// <returns>オブジェクトを表す文字列。</returns>
        public override String ToString()
        {
			// Only the image update result is shown; the editor and the print mode are left out.
			return String.Format(CultureInfo.CurrentCulture, "ImageUpdateInformation: {0}", this.ImageUpdateInformation);
		}
	}
}
