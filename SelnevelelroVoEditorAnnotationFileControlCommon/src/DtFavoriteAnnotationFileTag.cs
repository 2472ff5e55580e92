namespace Selnevel.elroVo.Editor.Annotation.FileControl.Common
{
    /// <summary>
    /// お気に入り注釈ファイル (FavoriteAnnotation.xml) の構成要素名。<br/>
    /// The structural element names of the favourites file: its version and button size, the index
    /// list and the data list.
    /// </summary>
    public enum DtFavoriteAnnotationFileTag
    {
        /// <summary>elroVoFavoriteAnnotation 要素</summary>
        elroVoFavoriteAnnotation,

        /// <summary>Version 要素</summary>
        Version,

        /// <summary>ButtonSize 要素</summary>
        ButtonSize,

        /// <summary>Width 要素</summary>
        Width,

        /// <summary>Height 要素</summary>
        Height,

        /// <summary>IndexList 要素</summary>
        IndexList,

        /// <summary>IndexData 要素</summary>
        IndexData,

        /// <summary>FavoriteAnnotationIndex 要素</summary>
        FavoriteAnnotationIndex,

        /// <summary>FavoriteIndexID 要素</summary>
        FavoriteIndexID,

        /// <summary>FavoriteName 要素</summary>
        FavoriteName,

        /// <summary>IsFreeInsert 要素</summary>
        IsFreeInsert,

        /// <summary>FavoriteAnnotationList 要素</summary>
        FavoriteAnnotationList,

        /// <summary>FavoriteAnnotationData 要素</summary>
        FavoriteAnnotationData,

        /// <summary>FavoriteDataID 要素</summary>
        FavoriteDataID,

        /// <summary>CaretMode 要素</summary>
        CaretMode,

        /// <summary>FavoriteAnnotationChildData 要素</summary>
        FavoriteAnnotationChildData,

        /// <summary>AnnotationType 要素</summary>
        AnnotationType,
    }
}
