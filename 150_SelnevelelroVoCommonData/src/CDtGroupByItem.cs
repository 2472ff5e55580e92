/*
 * Holds one grouping result: a display name and count set by the caller, plus a name-to-value
 * dictionary. The dictionary is created empty in the constructor and exposed by reference, so
 * callers fill it in place.
 */
using System;
using System.Collections.Generic;

namespace Selnevel.elroVo.Common.Data
{
	/// <summary>
	/// <para>CDtGroupByItemのプロパティ情報のクラスです。
	/// </para>
	/// </summary>
	[Serializable]
	public class CDtGroupByItem
	{
		private System.Collections.Generic.IDictionary<string, object> m_nameValueList;

		public CDtGroupByItem()
			: base()
		{
			this.m_nameValueList = new System.Collections.Generic.Dictionary<string, object>();
		}

		public string DisplayName
		{
			get;
			set;
		}

		public System.Collections.Generic.IDictionary<string, object> NameValueList
		{
			get
			{
				return this.m_nameValueList;
			}
		}

		public int Count
		{
			get;
			set;
		}
	}
}
