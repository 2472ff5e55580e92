namespace Selnevel.elroVo.DMS.DMConvert
{
    /// <summary>
    /// Indexing status .
    /// </summary>
    internal enum DtIndexingStatus
    {
        /// <summary>unset value</summary>
        None,
        /// <summary> Can be indexed</summary>
        OK,
        /// <summary>not permission in the directory</summary>
        NotIndexingLocation,
        /// <summary>Index service is not started</summary>
        ServiceUnready
    }

}
