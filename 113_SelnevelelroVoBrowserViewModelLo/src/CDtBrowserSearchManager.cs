/*
 * Provides the search manager used by the browser. It derives from CDtSearchManagerBase and
 * overrides only SearchProcessType, and callers get it through CreateInstance because the
 * constructor is private.
 */
using System.Windows;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// ブラウザー用の検索処理を管理するクラス
    /// </summary>
    public class CDtBrowserSearchManager : CDtSearchManagerBase
    {
        /// <summary>
        /// 検索処理の種別
        /// </summary>
        protected override DtSearchManagerTypes SearchProcessType
        {
            get
            {
                // Each instance reports the browser search kind as its search process type.
                return DtSearchManagerTypes.BrowserSearchManager;
            }
        }

        /// <summary>
        /// コンストラクター
        /// </summary>
        private CDtBrowserSearchManager()
        {
        }

        /// <summary>
        /// インスタンスを生成する
        /// </summary>
        /// <returns>生成したインスタンスを返却する</returns>
        public static CDtBrowserSearchManager CreateInstance()
        {
            // Each call builds a new instance; nothing is cached here.
            return new CDtBrowserSearchManager();
        }
    }
}
