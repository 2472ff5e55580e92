using System;

namespace Selnevel.elroVo.Common.PaperUtility
{
    #region Enumrations

    /// <summary>
    /// Custom Paper Mode.
    /// </summary>
    [CLSCompliant(false)]
    public enum DtCustomPaperMode
    {
        ///<summary>Custom Paper Not Use.</summary>
        NotUse = 0,

        ///<summary>Custom Paper Use.</summary>
        Use
    }
    #endregion Enumerations
}
