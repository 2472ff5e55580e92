/*
 * Puts a replaceable list of contents page indexes in front of a binder document information
 * object. While SetContentsPageIndexList holds a non-null list, IsContentsPage answers from that
 * list alone; otherwise it asks the wrapped object.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.WorkPane
{
	/// <summary>
	/// IDtBinderDocumentInformationオブジェクトのラッパー.
	/// </summary>
	internal class CDtBinderDocumentInformationWrapper
	{
		/// <summary>ログクラス名.</summary>
		private const string LOG_CLASS_NAME = "CDtBinderDocumentInformationWrapper";

		/// <summary>IDtBinderDocumentInformationオブジェクト.</summary>
		private IDtBinderDocumentInformation m_binderDocumentInformation;

		/// <summary>一時的な目次ページ設定のインデックスリスト.</summary>
		private IList<int> m_contentsPageIndexList = null;

		/// <summary>
		/// デフォルトコンストラクタを非公開.
		/// </summary>
		private CDtBinderDocumentInformationWrapper()
		{
		}

		/// <summary>
		/// コンストラクタ.
		/// <param name="i_binderDocumentInformation">IDtBinderDocumentInformationオブジェクト</param>
		/// </summary>
		internal CDtBinderDocumentInformationWrapper(IDtBinderDocumentInformation i_binderDocumentInformation)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(
					"CDtBinderDocumentInformationWrapper.CDtBinderDocumentInformationWrapper",
					"Argument1 = {0}",
					i_binderDocumentInformation);

				// The null check runs inside try, so the end-of-function log entry is still
				// written when the constructor throws.
				if (i_binderDocumentInformation == null)
				{
					throw new ArgumentNullException("i_binderDocumentInformation");
				}

				// The wrapped object is fixed here; nothing in the class replaces it later, so
				// IsContentsPage can call it without a null check.
				this.m_binderDocumentInformation = i_binderDocumentInformation;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(
					"CDtBinderDocumentInformationWrapper.CDtBinderDocumentInformationWrapper");
			}
		}

		/// <summary>
		/// 文字列の取得.
		/// </summary>
		/// <returns>オブジェクト文字列表現</returns>
		public override string ToString()
		{
			// Only the base string is shown; neither the wrapped object nor the temporary list
			// appears in the output.
			return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
		}

		/// <summary>
		/// 一時的な目次設定のインデックスリストを設定.
		/// </summary>
		/// <param name="i_contentsPageIndexList">一時的な目次設定のインデックスリスト</param>
		internal void SetContentsPageIndexList(IList<int> i_contentsPageIndexList)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(
					"CDtBinderDocumentInformationWrapper.SetContentsPageIndexList",
					"Argument1 = {0}",
					i_contentsPageIndexList);

				// The list is kept by reference, so later changes the caller makes to it show up
				// in IsContentsPage. Passing null switches back to asking the wrapped object.
				this.m_contentsPageIndexList = i_contentsPageIndexList;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(
					"CDtBinderDocumentInformationWrapper.SetContentsPageIndexList");
			}
		}

		/// <summary>
		/// 指定した範囲の値が、目次ページ設定か否か.
		/// </summary>
		/// <param name="i_pageIndex">ページのインデックス</param>
		/// <returns>true:目次設定ページ/false:目次設定ページでない</returns>
		internal bool IsContentsPage(int i_pageIndex)
		{
			bool ret = false;

			try
			{
				CDtDefines.Logger.LogFunctionStart(
					"CDtBinderDocumentInformationWrapper.IsContentsPage",
					"Argument1 = {0}",
					i_pageIndex);

				// A non-null list fully overrides the wrapped object. An empty list makes every
				// index false and does not fall back to it.
				if (m_contentsPageIndexList != null)
				{
					// Contains needs an exact match. For the list 2, 3, index 3 gives true and
					// index 4 gives false, whatever the document itself says about page 4.
					ret = this.m_contentsPageIndexList.Contains(i_pageIndex);
				}
				else
				{
					// Without a temporary list the wrapped object decides, so any exception it
					// throws for an index out of range reaches the caller.
					ret = this.m_binderDocumentInformation.IsContentsPage(i_pageIndex);
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(
					"CDtBinderDocumentInformationWrapper.IsContentsPage",
					"Return = {0}",
					ret);
			}

			return ret;
		}
	}
} // namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.WorkPane
