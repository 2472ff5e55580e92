/*
 * Plain serializable exception with message and inner exception, constructible only inside this
 * assembly.
 */
using System;

namespace Selnevel.elroVo.DMS.SMB
{
	[Serializable]
	public class CDtLocalIgnoreableException : System.Exception
	{
		internal CDtLocalIgnoreableException(string message, System.Exception inner) : base(message, inner) {}
	}
}
