#if DEBUG
#define WITH_LOG
#endif // DEBUG

using System;

namespace Selnevel.elroVo.Editor.Integrate.Preview.ThumbnailViewer
{
    using DtZoomMode = Selnevel.elroVo.Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common.DtZoomMode;
    /// <summary>Arguments for ZoomModeChangedEvent</summary>
    public class CDtZoomModeChangedEventArgs : EventArgs
    {
        #region Private Field

        /// <summary>Zoom mode</summary>
        private DtZoomMode _zoomMode;
        #endregion Private Field

        #region Public Method

        /// <summary>Constructor.</summary>
        /// <remarks>Perform initialization of CDtZoomModeChangedEventArgs.</remarks>
        public CDtZoomModeChangedEventArgs()
        {
        }

        /// <summary>Constructor.</summary>
        /// <remarks>Perform initialization of CDtZoomModeChangedEventArgs.</remarks>
        /// <param name="i_zoomMode">Zoom mode</param>
        public CDtZoomModeChangedEventArgs(DtZoomMode i_zoomMode)
        {
#if WITH_LOG
            CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), "Argument1 = {0}", i_zoomMode);
#endif // WITH_LOG
            try
            {
                /////////////////
                // Process :
                /////////////////
                this._zoomMode = i_zoomMode;
            }
            finally
            {
#if WITH_LOG
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
#endif // WITH_LOG
            }
        }

        /// <summary>Character string information conversion function.</summary>
        /// <returns>Character string in which the information of this object is represented.</returns> 
        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0} ZoomMode: {1}", base.ToString(), this._zoomMode);
        }
        #endregion // Public Method

        #region Public Properties

        /// <summary>Gets, sets Zoom Mode</summary>
        public DtZoomMode ZoomMode
        {
            get { return this._zoomMode; }
            set { this._zoomMode = value; }
        }
        #endregion Public Properties
    }
}
