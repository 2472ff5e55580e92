/*
 * A local file item that passes the basic and extended property lists to the base item and records
 * the location and item type. A null location is stored as an empty string.
 */
using System.Collections.Generic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.DMS.Local
{
    internal class CDtFileItemLocal : CDtFileItem
    {

        #region コンストラクタ

        /// <summary>初期化</summary>
        public CDtFileItemLocal(
            IList<CDtItemProperty> i_basics,
            IList<CDtItemProperty> i_extensions,
            string i_location, DtItemType type) :
            base(i_basics, i_extensions)
        {
            this.Location = (i_location == null) ? "" : i_location;
            this.FileType = type;
            return;
        }
        #endregion

    }
}
