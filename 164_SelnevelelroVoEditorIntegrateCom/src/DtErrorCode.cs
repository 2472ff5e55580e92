namespace Selnevel.elroVo.Editor.Integrate.CommonProcessor
{
        #region DtErrorCode Enum

        /// <summary>
        /// Error code of DocumentControl
        /// </summary>
        internal enum DtErrorCode
        {
            /// <summary>
            /// Cannot open the file.
            /// </summary>
            OpenError = 1,
        }

        #endregion //DtErrorCode Enum
}
