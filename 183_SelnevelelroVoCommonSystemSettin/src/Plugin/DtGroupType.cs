/*
 * Group kinds for plugins, with explicit values None = 0 and Editor = 1.
 */
using Selnevel.elroVo.Common.SystemSettings.Common;

namespace Selnevel.elroVo.Common.SystemSettings.Plugin
{
	public enum DtGroupType
	{
		None = 0,
		Editor = 1,
	}
}
