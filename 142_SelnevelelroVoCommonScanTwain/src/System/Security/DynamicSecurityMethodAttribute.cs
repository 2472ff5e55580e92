/*
 * Declares an internal marker attribute for methods that carries no data or behaviour.
 */
namespace System.Security
{
    /// <summary>
    /// One method may carry it more than once, and overriding methods do not inherit it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = false)]
    internal sealed class DynamicSecurityMethodAttribute : Attribute
    {
        public DynamicSecurityMethodAttribute()
        {
        }
    }
}
