using System.Collections.Generic;
using System.Windows;
using Selnevel.elroVo.Editor.Annotation.FileControl.Favorite;

namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
    /// <summary>
    /// お気に入り注釈ファイル (FavoriteAnnotation.xml と Favorite フォルダ) の操作。<br/>
    /// The user's favourite annotations (implemented by CDtFavoriteAnnotationControl).
    /// </summary>
    public interface IDtFavoriteAnnotationControl
    {
        /// <summary>お気に入りボタンの大きさ。</summary>
        Size FavoriteButtonSize { get; }

        /// <summary>お気に入りボタン画像のファイル名。</summary>
        /// <returns>ファイル名</returns>
        string GetFavoriteAnnotationButtonImageFileName();

        /// <summary>お気に入りファイルを準備する。</summary>
        void Initialize();

        /// <summary>お気に入りファイルの破損を調べる。</summary>
        void CheckDamagedFile();

        /// <summary>お気に入りファイルの基本情報 (バージョン、ボタンの大きさ) を読む。</summary>
        void ReadFavoriteAnnotationBaseData();

        /// <summary>お気に入りを書き込む。</summary>
        /// <param name="i_favoriteAnnotationDataList">お気に入り</param>
        void SetFavoriteAnnotationData(IList<CDtFavoriteAnnotationData> i_favoriteAnnotationDataList);

        /// <summary>お気に入りの索引が使えるかを調べる。</summary>
        /// <param name="i_favoriteAnnotationIDList">お気に入りID</param>
        /// <param name="i_favoriteDirectoryCheckOption">フォルダも調べる</param>
        /// <returns>使える場合 true</returns>
        bool IsFavoriteIndexDataAvailable(IList<string> i_favoriteAnnotationIDList, bool i_favoriteDirectoryCheckOption);

        /// <summary>お気に入りの索引を読む。</summary>
        /// <param name="i_favoriteAnnotationIDList">お気に入りID (null はすべて)</param>
        /// <returns>索引</returns>
        IList<CDtFavoriteAnnotationData> GetFavoriteAnnotationIndex(IList<string> i_favoriteAnnotationIDList);

        /// <summary>お気に入りを読む。</summary>
        /// <param name="i_favoriteAnnotationIDList">お気に入りID (null はすべて)</param>
        /// <returns>お気に入り</returns>
        IList<CDtFavoriteAnnotationData> GetFavoriteAnnotationData(IList<string> i_favoriteAnnotationIDList);

        /// <summary>お気に入りを登録する。</summary>
        /// <param name="i_favoriteAnnotationDataList">お気に入り</param>
        void RegisterFavoriteAnnotation(IList<CDtFavoriteAnnotationData> i_favoriteAnnotationDataList);

        /// <summary>お気に入りを削除する。</summary>
        /// <param name="i_favoriteAnnotationIDList">お気に入りID</param>
        void UnregisterFavoriteAnnotation(IList<string> i_favoriteAnnotationIDList);

        /// <summary>お気に入りの索引を削除する。</summary>
        /// <param name="i_favoriteAnnotationIDList">お気に入りID</param>
        void UnregisterFavoriteAnnotationIndex(IList<string> i_favoriteAnnotationIDList);

        /// <summary>お気に入りの並びを移動する。</summary>
        /// <param name="i_fromIndex">移動元</param>
        /// <param name="i_toIndex">移動先</param>
        void MoveFavoriteIndexData(int i_fromIndex, int i_toIndex);

        /// <summary>お気に入りの名前を変える。</summary>
        /// <param name="i_favoriteAnnotationID">お気に入りID</param>
        /// <param name="i_newFavoriteName">新しい名前</param>
        /// <param name="i_newFavoriteID">新しいお気に入りID</param>
        void SetFavoriteAnnotationName(string i_favoriteAnnotationID, string i_newFavoriteName, string i_newFavoriteID);

        /// <summary>お気に入りの挿入方法を変える。</summary>
        /// <param name="i_favoriteAnnotationID">お気に入りID</param>
        /// <param name="i_isFreeInsert">自由挿入</param>
        /// <param name="i_newFavoriteID">新しいお気に入りID</param>
        void SetFavoriteInsertStyle(string i_favoriteAnnotationID, bool i_isFreeInsert, string i_newFavoriteID);
    }
}
