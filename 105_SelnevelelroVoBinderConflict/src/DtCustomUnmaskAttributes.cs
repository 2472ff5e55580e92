using System;

namespace Selnevel.elroVo.Binder.Conflict
{
    /// <summary>
    /// 印刷制約解除属性 (運用全機能共通のマスク属性解除セット)
    /// </summary>
    [Flags]
    public enum DtCustomUnmaskAttributes
    {
        /// <summary>
        /// 解除する属性なし
        /// </summary>
        None = 0,
    }
}
