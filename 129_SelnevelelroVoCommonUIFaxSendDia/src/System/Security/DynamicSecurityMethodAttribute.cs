using System;

namespace System.Security
{
	/// <summary>
	/// DynamicSecurityMethod Attribute
	/// DynamicSecurityMethodAttribute?????????????????
	/// </summary>
	[AttributeUsage(AttributeTargets.Method,
	AllowMultiple=true,
	Inherited=false)]
	internal sealed class DynamicSecurityMethodAttribute : Attribute
	{
		/// <summary>
		/// construstor
		/// </summary>
		public DynamicSecurityMethodAttribute()
		{
		}
	}
}
