using System;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.DocumentModel.ImageModel.Internal.ImageSource
{
    /// <summary>
    /// 編集対象の画像操作を制御するためのIF。
    /// 本制御はPDFに関することは考慮しない。
    /// </summary>
    internal interface IDtImageSource
    {
        /// <summary>
        /// 画像ページの総数を返す。
        /// </summary>
        /// <returns>ページ数</returns>
        int GetPageCount();

        /// <summary>
        /// 指定されたページ番号の画像が存在するかどうかを返す。
        /// </summary>
        /// <param name="i_pageNumber">ページ番号</param>
        /// <returns>存在する：true 存在しない：false</returns>
        bool IsImagePage(int i_pageNumber);

        /// <summary>
        /// ページインデックスをページ番号に変換する。
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>ページ番号</returns>
        int ConvertToPageNumber(int i_pageIndex);

        /// <summary>
        /// ページ番号をページインデックスに変換する。
        /// </summary>
        /// <param name="i_pageNumber">ページ番号</param>
        /// <returns>ページインデックス</returns>
        int ConvertToPageIndex(int i_pageNumber);

        /// <summary>
        /// 画像の向きを取得する。
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>角度</returns>
        int GetImageRotate(int i_pageIndex);

        /// <summary>
        /// 画像形式を返す
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>画像形式</returns>
        DtImageFormat GetImageFormat(int i_pageIndex);

        /// <summary>
        /// 指定ページの解像度を取得する。
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>解像度</returns>
        CDtImageResolution GetImageResolution(int i_pageIndex);

        /// <summary>
        /// ページの画像資源を取得する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>画像資源</returns>
        byte[] GetImageResource(int i_pageIndex);

        /// <summary>
        /// 置き換える画像資源を登録する。
        /// </summary>
        /// <param name="i_pageNumber">置き換え対象のページ</param>
        /// <param name="i_imageSorce">置き換える画像資源</param>
        /// <param name="i_imageLength">置き換える画像資源の長さ</param>
        /// <param name="i_imageFormat">置き換える画像資源のフォーマット形式</param>
        /// <param name="i_rotateAngle">置き換える画像の回転角度</param>
        void SetImageResource(int i_pageNumber, IntPtr i_imageSorce, int i_imageLength, DtImageFormat i_imageFormat, int i_rotateAngle);

        /// <summary>
        /// 置き換えで格納する画像を変換します。
        /// </summary>
        /// <param name="i_sourceImage">置き換え対象の画像</param>
        /// <param name="i_imageFormat">置き換え対象の画像フォーマット</param>
        /// <param name="i_originalPageRotateAngle">元のページの回転角度</param>
        /// <param name="i_correctRotateAngle">補正時の回転角度</param>
        /// <returns>画像データ</returns>
        byte[] ConvertReplaceImage(byte[] i_sourceImage, DtImageFormat i_imageFormat, int i_originalPageRotateAngle, int i_correctRotateAngle);

        /// <summary>
        /// ページ画像のバックアップを行います
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>バックアップ画像ID</returns>
        int BackupImage(int i_pageIndex);

        /// <summary>
        /// 対象ページの画像を、登録済みの別のイメージで上書きする
        /// </summary>
        /// <param name="i_pageIndex">上書き対象のページインデックス</param>
        /// <param name="i_replacePageNumber">登録済みの別のイメージ ページ番号</param>
        void ReplacePage(int i_pageIndex, int i_replacePageNumber);

        /// <summary>
        /// 現在保持しているイメージを破棄する
        /// </summary>
        /// <param name="i_pageNumber">対象のページ</param>
        void DeleteImage(int i_pageNumber);

        /// <summary>
        /// 画像補正が可能かどうかを判定する。
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>補正可能かどうか</returns>
        bool IsCorrectable(int i_pageIndex);
    }
}
