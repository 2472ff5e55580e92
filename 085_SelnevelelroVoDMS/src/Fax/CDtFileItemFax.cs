using System.Collections.Generic;
using Selnevel.elroVo.Common.Data;


namespace Selnevel.elroVo.DMS.Fax
{
    /////////////////////////////////////////////////
    ///<summary>
    /// <p>CDtFileItemFax class is the final implementation
	/// that inherited CDtFileItem class in DMS's API Library.</p>
    ///<p nosyncnote="noninherit">This class is inner class, and not thread-safe.</p>
    /// </summary>
    internal class CDtFileItemFax : CDtFileItem
    {


        /// <summary>
        /// Same construction as CDtItemFax: a null location is stored as an empty string and the
        /// item type is taken as given, after the base receives the property lists.
        /// </summary>
        public CDtFileItemFax(IList<CDtItemProperty> i_basics,
                                         IList<CDtItemProperty> i_extensions,
                                         string i_location,
                                         DtItemType type)
            : base(i_basics, i_extensions)
        {
            this.Location = (i_location == null) ? "" : i_location;
            this.FileType = type;
        }
    } // END class CDtFileItemFax
}
