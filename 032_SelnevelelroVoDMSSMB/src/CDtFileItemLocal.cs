/*
 * Builds a file item from property lists, a location and a type, storing a null location as an
 * empty string so Location is not null after construction.
 */
using System.Collections.Generic;
using System.Security;
using System.Security.Principal;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.DMS.SMB
{
	internal class CDtFileItemLocal : CDtFileItem
	{
		public CDtFileItemLocal(IList<CDtItemProperty> i_basics,
			IList<CDtItemProperty> i_extensions,
			string i_location,Common.Data.DtItemType type)
			: base(i_basics, i_extensions)
		{
			this.Location = (i_location == null) ? string.Empty : i_location;
			this.FileType = type;
		}
	}
}
