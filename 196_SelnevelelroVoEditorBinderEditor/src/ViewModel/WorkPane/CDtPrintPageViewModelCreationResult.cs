/*
 * Bundles the result of building print page view models: the created CDtPrintPageViewModel
 * collection, plus two lists of integer indexes. One list marks entries whose preview is to be
 * updated, and the other marks entries whose cached images are to be cleared.
 */
namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.WorkPane
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;

    /// <summary>
    /// 印刷ページビューモデル生成結果を示します
    /// </summary>
    internal class CDtPrintPageViewModelCreationResult
    {
        /// <summary>
        /// プレビューを更新する対象のそーいんを取得または設定します
        /// </summary>
        internal List<int> ChangedIndexList
        {
            get;
            set;
        }

        /// <summary>
        /// 印刷ページビューモデルのコレクションを取得または設定します
        /// </summary>
        internal ObservableCollection<CDtPrintPageViewModel> CreatedCollection
        {
            get;
            set;
        }

        /// <summary>
        /// 画像キャッシュをクリア対象のそーいんを取得または設定します
        /// </summary>
        internal List<int> ClearCacheImageIndexList
        {
            get;
            set;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        internal CDtPrintPageViewModelCreationResult()
        {
            // All three start empty rather than null, so code that fills or reads a result can add
            // to them and iterate over them without null checks.
            ChangedIndexList = new List<int>();
            CreatedCollection =
                new ObservableCollection<CDtPrintPageViewModel>();
            ClearCacheImageIndexList = new List<int>();
        }

        /// <summary>
        /// 文字列化処理
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // List and ObservableCollection do not override ToString, so the formatted text shows
            // their type names rather than their elements.
            return string.Format(
                CultureInfo.CurrentCulture,
                "Base: {0} " +
                "ChangedIndexList: {1} " +
                "CreatedCollection: {2} " +
                "ClearCacheImageIndexList: {3}",
                base.ToString(),
                ChangedIndexList,
                CreatedCollection,
                ClearCacheImageIndexList);
        }
    }
}
