using System;

namespace Selnevel.iW.Marvel.Library.UI.Library.SelnevelUtility
{
    /// <summary>
    /// 値が null にならないことを示す属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Method)]
    public sealed class NotNullAttribute : Attribute
    {
    }
}
