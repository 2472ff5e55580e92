/*
 * Holds a creation target and derives imposition options from it. Setting the target to ForOutput
 * overrides the stored clipping mode with None, turns on dividing the prepress by color mode, and
 * turns off software centering of the booklet. Any other target reports the stored clipping mode,
 * no color division and software centering. The target defaults to Normal and the clipping mode to
 * None.
 */
using System;
using System.Globalization;
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Prepress
{
    #region Internal
    internal class CDtCreationMode
    {
        private Selnevel.elroVo.Binder.Common.DtClippingMode m_clippingMode = Selnevel.elroVo.Binder.Common.DtClippingMode.None;

        public CDtCreationMode()
        {
            this.Target = DtCreationTarget.Normal;
        }

        /// <summary>
        /// クリッピング モード を指定します。
        /// </summary>
        /// <param name="i_clippingMode"></param>
        public void SetClippingMode(DtClippingMode i_clippingMode)
        {
            // Stored unconditionally. The value is reported through ClippingMode only while the
            // target is not ForOutput, and it reappears if the target changes back.
            this.m_clippingMode = i_clippingMode;
        }


        public override string ToString()
        {
            return String.Format(CultureInfo.CurrentCulture
                                , "Target: {0}ClippingMode: {1}IsDividePrepressByColorMode: {2}IsBookletCenterMarginlessBySoftware: {3}"
                                , this.Target, this.ClippingMode, this.IsDividePrepressByColorMode, this.IsBookletMoveToCenterBySoftware);
        }

        public DtCreationTarget Target { get; set; }

        public DtClippingMode ClippingMode
        {
            get
            {
                DtClippingMode mode = Selnevel.elroVo.Binder.Common.DtClippingMode.None;
                // With target ForOutput, this returns None whatever SetClippingMode stored.
                if (this.Target != DtCreationTarget.ForOutput)
                {
                    mode = this.m_clippingMode;
                }

                return mode;
            }
        }

        public bool IsDividePrepressByColorMode
        {
            get
            {
                bool bRet;
                // True only for ForOutput, the exact inverse of IsBookletMoveToCenterBySoftware.
                if (this.Target == DtCreationTarget.ForOutput)
                {
                    bRet = true;
                }
                else
                {
                    bRet = false;
                }

                return bRet;
            }
        }


        public bool IsBookletMoveToCenterBySoftware
        {
            get
            {
                // False only for ForOutput; every other target, including the default Normal,
                // yields true.
                return !(this.Target == DtCreationTarget.ForOutput);
            }
        }



    }
    #endregion
}
