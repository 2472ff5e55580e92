namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Globalization;
    using Selnevel.iW.Wrapper.CPDFL.Common;

    public partial class CIwQuadInfo
    {
        #region Data Members

        /// <summary>
        /// Flags that specifies whether highlight effect of DQuad or fonts.
        /// </summary>
        protected uint _Flags;
        /// <summary>
        /// Font size.
        /// </summary>
        protected IW_DALVINIA_FIXED _FontSize;
        /// <summary>
        /// Data for DQuad.
        /// </summary>
        protected CIwDQuad _DQuad;
        #endregion

        #region Properties
        /// <summary>
        /// Flags that specifies whether highlight effect of DQuad or fonts.
        /// </summary>
        /// <remarks>
        /// To show them, add "kIwSHOW_HIGHTLIGHT_DQUAD" to "kIwSHOW_HILIGHT_TEXT".
        /// </remarks>
        public uint Flags
        {
            // Flags is a raw uint bit set. The highlight bits are combined with bitwise OR.
            get { return this._Flags; }
            set { this._Flags = value; }
        }

        /// <summary>
        /// Font size.
        /// </summary>
        public IW_DALVINIA_FIXED FontSize
        {
            // FontSize is fixed-point and is kept exactly as read from the native structure.
            get { return this._FontSize; }
            set { this._FontSize = value; }
        }

        /// <summary>
        /// Data for DQuad.
        /// </summary>
        public CIwDQuad DQuad
        {
            get { return this._DQuad; }
            set { this._DQuad = value; }
        }
        #endregion

        /// <summary>
        /// Constructor for the class with unmanaged structures.
        /// </summary>
        /// <param name="i_unmanagedQuadInfo">unmanaged quad information</param>
        public unsafe CIwQuadInfo(IW_QUAD_INFO* i_unmanagedQuadInfo)
        {
            // The pointer must reference a valid IW_QUAD_INFO. The fields are protected, so
            // derived classes can read them directly.
            this.FromUnmanaged(i_unmanagedQuadInfo);
        }

        /// <summary>
        /// Ovverride the ToString Method.
        /// </summary>
        public override string ToString()
        {
            // Flags prints as an unsigned number. DQuad prints through its own ToString, or as
            // empty text when null.
            string result = String.Format(CultureInfo.CurrentCulture, "Flags: {0} FontSize: {1} DQuad: {2}", this._Flags, this._FontSize, this._DQuad);

            return result;
        }
    }
}
