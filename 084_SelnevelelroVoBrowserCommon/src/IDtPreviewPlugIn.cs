namespace Selnevel.elroVo.Browser.Common
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// プレビューのプラグイン (ファイル形式ごとのビューア) が実装するインタフェイスです。
    /// </summary>
    public interface IDtPreviewPlugIn
    {
        /// <summary>
        /// 対象ファイルを開く
        /// </summary>
        /// <param name="i_path">ファイルパス</param>
        void InitializeOperation(string i_path);

        /// <summary>
        /// 対象ファイルを閉じる
        /// </summary>
        void FinalizeOperation();

        /// <summary>
        /// ページ数を取得する
        /// </summary>
        /// <returns>ページ数</returns>
        int GetFilePageNum();

        /// <summary>
        /// ページの画像を取得する
        /// </summary>
        /// <param name="i_pageNum">ページ番号</param>
        /// <param name="i_value">倍率</param>
        /// <returns>ページの画像</returns>
        BitmapSource GetFrame(int i_pageNum, int i_value);

        /// <summary>
        /// 全ページのサイズを取得する
        /// </summary>
        /// <param name="i_value">倍率</param>
        /// <returns>ページサイズのリスト</returns>
        IList<Size> GetAllPageSize(int i_value);
    }
}
