using System;

namespace Selnevel.elroVo.Binder.Device
{
    #region CDtZFoldMixedPaperCondition

    /// <summary>
    /// Z Fold Mixed Paper conditions
    /// </summary>
    [Serializable()]
    internal class CDtZFoldMixedPaperCondition : CDtFoldingConditionBase
    {
        #region Construction/Destruction

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtZFoldMixedPaperCondition()
            : base()
        {
        }

        #endregion Construction/Destruction
    }

    #endregion CDtZFoldMixedPaperCondition
}
