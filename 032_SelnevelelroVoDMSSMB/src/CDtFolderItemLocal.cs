/*
 * Builds a folder item from basic and extension property lists, a location and a type; a null
 * location is stored as an empty string, so Location is never null after construction.
 */
using System.Collections.Generic;
using System.Security;
using System.Security.Principal;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS;

namespace Selnevel.elroVo.DMS.SMB
{	
	internal class CDtFolderItemLocal : CDtFolderItem
	{
		public CDtFolderItemLocal(IList<CDtItemProperty> i_basics,
			IList<CDtItemProperty> i_extensions,
			string i_location, Common.Data.DtItemType type)
			: base(i_basics, i_extensions)
		{
			this.Location = (i_location == null) ? string.Empty : i_location;
			this.FileType = type;
		}
	}
}
