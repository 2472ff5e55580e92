/*
 * Forwards the toolbar find, find-previous and find-next commands to the search executor held in
 * the common status view model's internal properties. Each Can method returns false when the
 * editor parameter, the status view model or the search executor is missing, and otherwise asks
 * the executor. Each Execute method logs around its call and checks the executor's own can-method
 * again before acting.
 */
namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor
{
    #region Using

    using iW.Common.Library.Log;
    using elroVo.Editor.Integrate.Common;
    using elroVo.Editor.Integrate.Editor.Common;
    using System.Reflection;

    #endregion

    /// <summary>
    /// 検索Executorクラス
    /// </summary>
    internal class CDtSearchCommandExecutor
    {
        /// <summary>
        /// Poolから取得したParameter
        /// </summary>
        private CDtEditorParameter m_editorParameter;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="editorParameter">エディタパラメータ</param>
        internal CDtSearchCommandExecutor(CDtEditorParameter editorParameter)
        {
            // The search executor is not cached here; every call looks it up again, so a replaced
            // executor takes effect at once.
            m_editorParameter = editorParameter;
        }

        /// <summary>
        /// ツールバーの検索を行う処理を実施する。
        /// </summary>
        /// <param name="i_parameter">i_parameter</param>
        internal void FindExecute(object i_parameter)
        {
            try {
                // The finally block pairs this start entry with an end entry even if the search
                // throws.
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);
                var searchExecutor = this.m_editorParameter.CommonStatusViewModel.InternalProperty.SearchExecutor;
                // A missing executor or a false CanFind makes this call do nothing.
                if (searchExecutor != null && searchExecutor.CanFind())
                {
                    searchExecutor.Find();
                }
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ツールバーの検索を行う処理を実施可能かどうか判断する。
        /// </summary>
        /// <param name="i_parameter">i_parameter</param>
        /// <returns>処理実施可能かどうかを判断する結果</returns>
        internal bool CanFindExecute(object i_parameter)
        {
            bool result = false;

            // The parameter argument is unused; the result depends only on the executor's state
            // and defaults to false when any link in the chain is null.
            if (this.m_editorParameter != null && this.m_editorParameter.CommonStatusViewModel != null)
            {
                var searchExecutor = this.m_editorParameter.CommonStatusViewModel.InternalProperty.SearchExecutor;
                if (searchExecutor != null)
                {
                    result = searchExecutor.CanFind();
                }
            }
            return result;
        }

        /// <summary>
        /// 前を検索を行う処理を実施する。
        /// </summary>
        /// <param name="i_parameter">i_parameter</param>
        internal void SearchPreviousExecute(object i_parameter)
        {
            try {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);
                var searchExecutor = this.m_editorParameter.CommonStatusViewModel.InternalProperty.SearchExecutor;
                // The executor's own check is repeated when the command runs, so the search
                // happens only if the executor still allows it at that moment.
                if (searchExecutor.CanSearchPrevious())
                {
                    searchExecutor.SearchPrevious();
                }
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 前を検索を行う処理を実施可能かどうか判断する。
        /// </summary>
        /// <param name="i_parameter">i_parameter</param>
        /// <returns>処理実施可能かどうかを判断する結果</returns>
        internal bool CanSearchPreviousExecute(object i_parameter)
        {
            bool ret = false;
            // Same null-guarded chain as CanFindExecute, asking CanSearchPrevious instead.
            if (this.m_editorParameter != null && this.m_editorParameter.CommonStatusViewModel != null)
            {
                var searchExecutor = this.m_editorParameter.CommonStatusViewModel.InternalProperty.SearchExecutor;
                if (searchExecutor != null)
                {
                    ret = searchExecutor.CanSearchPrevious();
                }
            }

            return ret;
        }

        /// <summary>
        /// 次を検索を行う処理を実施する。
        /// </summary>
        /// <param name="i_parameter">i_parameter</param>
        internal void SearchNextExecute(object i_parameter)
        {
            try {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);
                var searchExecutor = this.m_editorParameter.CommonStatusViewModel.InternalProperty.SearchExecutor;
                // As with the previous search, the executor's check at run time decides whether
                // the next match is searched.
                if (searchExecutor.CanSearchNext())
                {
                    searchExecutor.SearchNext();
                }
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 次を検索を行う処理を実施可能かどうか判断する。
        /// </summary>
        /// <param name="i_parameter">i_parameter</param>
        /// <returns>処理実施可能かどうかを判断する結果</returns>
        internal bool CanSearchNextExecute(object i_parameter)
        {
            bool ret = false;
            // Same guarded chain, returning the executor's CanSearchNext result, or false.
            if (this.m_editorParameter != null && this.m_editorParameter.CommonStatusViewModel != null)
            {
                var searchExecutor = this.m_editorParameter.CommonStatusViewModel.InternalProperty.SearchExecutor;
                if (searchExecutor != null)
                {
                    ret = searchExecutor.CanSearchNext();
                }
            }

            return ret;
        }
    }
}
