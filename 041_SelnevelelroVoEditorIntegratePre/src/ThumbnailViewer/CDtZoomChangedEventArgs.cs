#if DEBUG
#define WITH_LOG
#endif // DEBUG

using System;

namespace Selnevel.elroVo.Editor.Integrate.Preview.ThumbnailViewer
{
    /// <summary>Arguments for ZoomChangedEvent</summary>
    public class CDtZoomChangedEventArgs : EventArgs
    {
        #region Private Field
        /// <summary>Zoom</summary>
        private int _zoom;
        #endregion Private Field

        #region Public Method

        /// <summary>Constructor.</summary>
        /// <remarks>Perform initialization of CDtZoomChangedEventArgs.</remarks>
        public CDtZoomChangedEventArgs()
        {
        }

        /// <summary>Constructor.</summary>
        /// <remarks>Perform initialization of CDtZoomChangedEventArgs.</remarks>
        /// <param name="i_zoom">Zoom</param>
        public CDtZoomChangedEventArgs(int i_zoom)
        {
#if WITH_LOG
            CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), "Argument1 = {0}", i_zoom);
#endif // WITH_LOG
            try
            {
                /////////////////
                // Process :
                /////////////////
                this._zoom = i_zoom;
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
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0} Zoom: {1}", base.ToString(), this._zoom);
        }
        #endregion // Public Method

        #region Public Properties

        /// <summary>Gets, sets Zoom</summary>
        public int Zoom
        {
            get { return this._zoom; }
            set { this._zoom = value; }
        }
        #endregion Public Properties
    }
}
