using System;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel
{
	/// <summary>
	/// ビュー更新用ドキュメント情報クラス.
	/// </summary>
	internal class CDtViewUpdateDocumentInformation : IDtBinderDocumentInformation
	{
		/// <summary>
		/// ビュー更新用の情報.
		/// </summary>
		private CDtViewUpdateInformation m_viewUpdateInformation;

		/// <summary>
		/// デフォルトコンストラクタを非公開.
		/// </summary>
		private CDtViewUpdateDocumentInformation()
		{
		}

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="i_viewUpdateInformation">ビュー更新用ドキュメント情報</param>
		public CDtViewUpdateDocumentInformation(CDtViewUpdateInformation i_viewUpdateInformation)
		{
			// Null is rejected here so every forwarding member below can use the wrapped object
			// without checks.
			if (i_viewUpdateInformation == null)
			{
				throw new ArgumentNullException("i_viewUpdateInformation");
			}

			this.m_viewUpdateInformation = i_viewUpdateInformation;
		}

		/// <summary>
		/// 印刷モードの取得.
		/// </summary>
		/// <returns>印刷モード</returns>
		public DtPrintMode GetPrintMode()
		{
			// All members forward unchanged to the wrapped object, and its exceptions pass through
			// as they are.
			return this.m_viewUpdateInformation.GetPrintMode();
		}

		/// <summary>
		/// 指定した属性のオブジェクトを取得.
		/// </summary>
		/// <param name="i_attributeKey">属性</param>
		/// <returns>属性値</returns>
		/// <exception cref="System.InvalidCastException">
		/// i_attributeKeyに対応した値が取得できない場合。
		/// </exception>
		/// <exception cref="System.ArgumentException">
		/// i_attributeKeyが無効な属性値の場合。
		/// </exception>
		public object GetDocumentValue(DtAttribute i_attributeKey)
		{
			return this.m_viewUpdateInformation.GetDocumentValue(i_attributeKey);
		}

		/// <summary>
		/// 読み方綴じの取得.
		/// </summary>
		/// <param name="o_bookOpening">冊子形式が「読み方綴じ」の場合の
		/// ドキュメントの読み方綴じ属性値</param>
		/// <returns>
		/// 冊子形式が「読み方綴じ」の場合 - true<br/>
		/// 冊子形式が「読み方綴じ以外」の場合 - false<br/>
		/// </returns>
		public bool TryGetBookOpening(out DtBookOpening o_bookOpening)
		{
			bool retValue = false;

			// Oriental is only a placeholder when the style is not a booklet. Callers must check
			// the return value before using it.
			o_bookOpening = DtBookOpening.OPENING_RIGHT;

			// The boxed value is unboxed to DtPrintStyle, so a value of another type throws
			// InvalidCastException.
			if (((DtPrintStyle)this.m_viewUpdateInformation.GetDocumentValue(DtAttribute.PrintStyle))
				.Equals(DtPrintStyle.Booklet))
			{
				// BookOpening is read only for the booklet style; other styles never query it.
				o_bookOpening =
					(DtBookOpening)this.m_viewUpdateInformation.GetDocumentValue(DtAttribute.BookOpening);

				retValue = true;
			}

			return retValue;
		}

		/// <summary>
		/// 指定インデックスの章設定の有無を取得.
		/// </summary>
		/// <param name="i_chapterIndex">章のインデックス</param>
		/// <returns>指定した章が存在する場合はtrue。逆に存在しない場合はfalse。</returns>
		/// <exception cref="System.IndexOutOfRangeException">
		/// 指定したインデックスがパーツ登録総数を超えた値だった場合</exception>
		public bool IsExistChapterSettings(int i_chapterIndex)
		{
			return this.m_viewUpdateInformation.IsExistChapterSettings(i_chapterIndex);
		}

		/// <summary>
		/// 章設定の属性取得.
		/// </summary>
		/// <param name="i_chapterIndex">章のインデックス</param>
		/// <param name="i_attributeKey">属性</param>
		/// <returns>属性値</returns>
		/// <exception cref="System.ArgumentException">
		/// i_attributeKeyが無効な属性値の場合。</exception>
		/// <exception cref="System.IndexOutOfRangeException">
		/// 指定したインデックスの章設定が無かった場合</exception>
		/// <exception cref="System.InvalidCastException">
		/// i_attributeKeyに対応した値が取得できない場合。</exception>
		/// <remarks>
		/// 章設定が0個の場合でも、グローバルを取得できるようにするためにboundary値のインデックスは11となる
		/// </remarks>
		public object GetChapterValue(int i_chapterIndex, DtAttribute i_attributeKey)
		{
			return this.m_viewUpdateInformation.GetChapterValue(i_chapterIndex, i_attributeKey);
		}

		/// <summary>
		/// 指定インデックスの章の名称を取得.
		/// </summary>
		/// <param name="i_chapterIndex">名称取得対象の章設定が格納されたインデックス</param>
		/// <returns>章の名称</returns>
		/// <exception cref="System.IndexOutOfRangeException">
		/// 指定したインデックスがパーツ登録総数を超えた値だった場合</exception>
		public string GetChapterName(int i_chapterIndex)
		{
			return this.m_viewUpdateInformation.GetChapterName(i_chapterIndex);
		}

		/// <summary>
		/// 指定インデックスの章IDを取得.
		/// </summary>
		/// <param name="i_chapterIndex">章設定が格納されたインデックス</param>
		/// <returns>章ID</returns>
		/// <exception cref="System.IndexOutOfRangeException">
		/// 指定したインデックスがパーツ登録総数を超えた値だった場合</exception>
		public uint ConvertToChapterIDFromChapterIndex(int i_chapterIndex)
		{
			return this.m_viewUpdateInformation.ConvertToChapterIDFromChapterIndex(i_chapterIndex);
		}

		/// <summary>
		/// 章設定の目次章設定か否か
		/// </summary>
		/// <param name="i_chapterIndex">章のインデックス</param>
		/// <returns>指定された章が目次章or目次章設定の場合、true</returns>
		/// <exception cref="System.IndexOutOfRangeException">
		/// 指定したインデックスが章の総数を超えた値だった場合</exception>
		public bool IsContentsChapter(int i_chapterIndex)
		{
			return this.m_viewUpdateInformation.IsContentsChapter(i_chapterIndex);
		}

		/// <summary>
		/// 指定インデックスのページ設定の有無を取得.
		/// </summary>
		/// <param name="i_pageIndex">ページのインデックス</param>
		/// <returns>指定したページ設定がある場合はtrue</returns>
		/// <remarks>
		/// 章設定が0個の場合でも、グローバルを取得できるようにするためにboundary値のインデックスは11となる
		/// </remarks>
		public bool IsExistPageSettings(int i_pageIndex)
		{
			return this.m_viewUpdateInformation.IsExistPageSettings(i_pageIndex);
		}

		/// <summary>
		/// ページ設定の属性取得.
		/// </summary>
		/// <param name="i_pageIndex">ページのインデックス</param>
		/// <param name="i_attributeKey">属性</param>
		/// <returns>属性値</returns>
		/// <exception cref="System.ArgumentException">
		/// i_attributeKeyが無効な属性値の場合。</exception>
		/// <exception cref="System.IndexOutOfRangeException">
		/// 指定したインデックスの章設定が無かった場合</exception>
		/// <exception cref="System.InvalidCastException">
		/// i_attributeKeyに対応した値が取得できない場合。</exception>
		/// <remarks>
		/// ページ設定が0個の場合でも、グローバルを取得できるようにするためにboundary値のインデックスは11となる
		/// </remarks>
		public object GetPageValue(int i_pageIndex, DtAttribute i_attributeKey)
		{
			return this.m_viewUpdateInformation.GetPageValue(i_pageIndex, i_attributeKey);
		}

		/// <summary>
		/// 目次ページ設定か否か.
		/// </summary>
		/// <param name="i_pageIndex">ページのインデックス</param>
		/// <returns>指定されたページが目次章に属する、または目次設定の場合はtrue</returns>
		/// <exception cref="System.IndexOutOfRangeException">
		/// 指定したインデックスがページのインデックスの総数を超えた値だった場合</exception>
		public bool IsContentsPage(int i_pageIndex)
		{
			return this.m_viewUpdateInformation.IsContentsPage(i_pageIndex);
		}
	}
} // namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel
