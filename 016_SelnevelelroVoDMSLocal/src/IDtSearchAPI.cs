using System.Collections.Generic;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.DMS.Local
{
    /// <summary>
    /// IDtSearchAPI
    /// </summary>
    internal interface IDtSearchAPI
    {
        /// <summary>
        /// CabinetEnvironment
        /// </summary>
        CDtCabinetEnvironment CabinetEnvironment { get; set; }

        /// <summary>
        /// Attribute Search
        /// </summary>
        /// <param name="i_searchCondition">Search condition</param>
        /// <param name="i_folder">Target folder</param>
        /// <param name="i_requestingProperties">Requesting Properties</param>
        /// <param name="i_thumbnailsRequest">Thumbnails Request</param>
        /// <param name="i_maxCount">Maximum count</param>
        /// <param name="io_pagingKey">Paging key</param>
        /// <returns>Search result of CDtItem</returns>
        IList<CDtItem> AttributeSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey);

        /// <summary>
        /// Attribute Search (directly)
        /// </summary>
        /// <param name="i_searchCondition">Search condition</param>
        /// <param name="i_folder">Target folder</param>
        /// <param name="i_requestingProperties">Requesting Properties</param>
        /// <param name="i_thumbnailsRequest">Thumbnails Request</param>
        /// <param name="i_maxCount">Maximum count</param>
        /// <param name="io_pagingKey">Paging key</param>
        /// <param name="io_cancel">Cancel Flag</param>
        /// <returns>Search result of CDtItem</returns>
        IList<CDtItem> AttributeSearchDirectly(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel);

        /// <summary>
        /// FullText Search
        /// </summary>
        /// <param name="i_searchCondition">Search condition</param>
        /// <param name="i_folder">Target folder</param>
        /// <param name="i_requestingProperties">Requesting Properties</param>
        /// <param name="i_thumbnailsRequest">Thumbnails Request</param>
        /// <param name="i_maxCount">Maximum count</param>
        /// <param name="io_pagingKey">Paging key</param>
        /// <returns>Search result of CDtItem</returns>
        IList<CDtItem> FullTextSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey);

        /// <summary>
        /// Simple Search
        /// </summary>
        /// <param name="i_searchCondition">Search condition</param>
        /// <param name="i_folder">Target folder</param>
        /// <param name="i_requestingProperties">Requesting Properties</param>
        /// <param name="i_thumbnailsRequest">Thumbnails Request</param>
        /// <param name="i_maxCount">Maximum count</param>
        /// <param name="io_pagingKey">Paging key</param>
        /// <param name="io_cancel">Cancel Flag</param>
        /// <returns>Search result of CDtItem</returns>
        IList<CDtItem> SimpleSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel);

        /// <summary>
        /// Get search ability
        /// </summary>
        /// <returns>Serialized xml.</returns>
        CDtXmlSerializableDictionary GetSearchCapability();
    }
}
