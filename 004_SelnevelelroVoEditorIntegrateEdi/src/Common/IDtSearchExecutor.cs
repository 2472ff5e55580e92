namespace Selnevel.elroVo.Editor.Integrate.Editor.Common
{
    /// <summary>
    /// 検索(検索・次を検索・前を検索)を実行する編集モード側のインターフェース
    /// </summary>
    public interface IDtSearchExecutor
    {
        /// <summary>検索できるかどうか</summary>
        /// <returns>検索できる場合 true</returns>
        bool CanFind();

        /// <summary>検索する</summary>
        void Find();

        /// <summary>次を検索できるかどうか</summary>
        /// <returns>次を検索できる場合 true</returns>
        bool CanSearchNext();

        /// <summary>次を検索する</summary>
        void SearchNext();

        /// <summary>前を検索できるかどうか</summary>
        /// <returns>前を検索できる場合 true</returns>
        bool CanSearchPrevious();

        /// <summary>前を検索する</summary>
        void SearchPrevious();
    }
}
