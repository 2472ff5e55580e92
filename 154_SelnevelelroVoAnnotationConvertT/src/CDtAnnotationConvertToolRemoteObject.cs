using System;
using System.Windows;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.AnnotationConvertTool
{
    /// <summary>
    /// Remote object that the running annotation convert tool publishes on its IPC server
    /// channel (AnnotationConvertToolIpcServerChannelPortName). A second start of the tool
    /// asks it to bring the running tool's window to the front.
    /// </summary>
    public class CDtAnnotationConvertToolRemoteObject : MarshalByRefObject
    {
        #region Private properties

        /// <summary>
        /// Annotation convert tool application.
        /// </summary>
        private static CDtAnnotationConvertToolMain AnnotationConvertToolMain
        {
            get { return Application.Current as CDtAnnotationConvertToolMain; }
        }

        #endregion Private properties

        #region Public methods

        /// <summary>
        /// Checks that the annotation convert tool is running in this process.
        /// </summary>
        /// <returns>true: running / false: no annotation convert tool application</returns>
        public bool PingAnnotationConvertTool()
        {
            bool result = true;

            if (AnnotationConvertToolMain == null)
            {
                result = false;
                CDtDefines.Logger.LogComment(15u, "CDtAnnotationConvertToolMain is null.");
            }

            return result;
        }

        /// <summary>
        /// Restores and activates the main window of the running tool.
        /// </summary>
        public void ActivateMainWindow()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                CDtAnnotationConvertToolMain application = AnnotationConvertToolMain;
                // The call arrives on a remoting thread: the window is handled on its dispatcher.
                application.Dispatcher.Invoke(new Action(delegate()
                {
                    CDtBrowserUtility.SetCurrentWindowActiveAndTopMostAndNormal(application.MainWindow);
                }));
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// The remote object lives as long as the process.
        /// </summary>
        /// <returns>null (no lease limit)</returns>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        #endregion Public methods
    }
}
