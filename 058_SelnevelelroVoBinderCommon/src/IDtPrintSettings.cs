/*
 * Print settings kept as values keyed by DtAttribute; attributes can be checked, listed, counted,
 * removed or cleared, and Clone returns another IDtPrintSettings instance.
 */
using System.Collections.Generic;

namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// DtPrintSettingsのIF
    /// </summary>
    public interface IDtPrintSettings
    {
        bool IsReadOnly { get; set; }
        void SetValue(DtAttribute i_id, object i_value);
        /// <summary>
        /// Values are typed as object, so callers must cast the result to the type that was stored.
        /// </summary>
        object GetValue(DtAttribute i_id);
        void RemoveAttribute(DtAttribute i_id);
        bool IsExistAttribute(DtAttribute i_id);
        IList<DtAttribute> GetAttributeList();
        int GetAttributeCount();
        void ClearAttributes();
        IDtPrintSettings Clone();
        string ToString();
    }
}
