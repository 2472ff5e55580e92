#if !SILVERLIGHT
//
// Method attribute to mark methods with dynamic permissions demands
//

using System;
using System.Resources;

namespace System.Security {
[AttributeUsage (AttributeTargets.Method, AllowMultiple=true, Inherited=false)]
internal sealed class DynamicSecurityMethodAttribute : Attribute {

	public DynamicSecurityMethodAttribute () {}
}

}
#endif
