/*
 * Holds a display Name paired with a DtFaxFilterType Id for one list entry.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.Dialog
{
	internal class ListBoxData
	{
		public string Name
		{
			get;
			set;
		}

		public DtFaxFilterType Id
		{
			get;
			set;
		}

		public ListBoxData()
		{
		}
	}
}
