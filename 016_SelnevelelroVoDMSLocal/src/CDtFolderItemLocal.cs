/*
 * A local folder item built the same way as the local file item: both property lists go to the
 * base, and location and type are stored. A null location is stored as an empty string, so
 * Location is never null after construction.
 */
using System.Collections.Generic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.DMS.Local {
    /// <summary>
    /// Local用フォルダアイテムクラス<br />
    /// </summary>
    internal class CDtFolderItemLocal : CDtFolderItem {

        #region コンストラクタ

        /// <summary>初期化</summary>
        public CDtFolderItemLocal(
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
