using System;
using System.Globalization;
using Selnevel.elroVo.Editor.Integrate.Editor.Executor;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Common
{
//#####################################
// CDtCallbackParameter Class
//#####################################

/// <summary>
/// CDtCallbackParameter Class
/// </summary>
	internal class CDtCallbackParameter
	{
        /// <summary>Launch callback</summary>
        public Action LaunchedCallback { get; private set; }

        /// <summary>End callback</summary>
        public OnClosed ClosedCallback { get; private set; }

        /// <summary>Save call back</summary>
        public OnSaved FileSavedCallback { get; private set; }

        /// <summary>
        /// Callback to end supervision and control of the file
        /// </summary>
        public EndFileLockControlCallback EndFileLockControlCallback { get; private set; }

        /// <summary>
        /// Callback to make a request of the creation of a parent window
        /// </summary>
        public RequestCreateWindowCallback RequestCreateWindowCallback { get; private set; }

        /// <summary>
        /// Callback to make a request of data exchange between the apps
        /// </summary>
        public RequestCommunicationEditor RequestCommunicationEditor { get; private set; }

        /// <summary>
        /// Callback to notify an update of a printer
        /// </summary>
        public RequestUpdatePrintersCallback RequestUpdatePrintersCallback { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_launchedCallback" type="System.Action">Seed initialization ends in the integrated application</param>
        /// <param name="i_closedCallback" type="elroVo.Editor.Integrate.Editor.Executor.OnClosed">End the event handler of the integrated application</param>
        /// <param name="i_fileSavedCallback" type="elroVo.Editor.Integrate.Editor.Executor.OnSaved">When the save ends, the integrated application is notified</param>
        /// <param name="i_endFileLockControlCallback" type="EndFileLockControlCallback">Callback to end file supervision and control in the integrated application</param>
        /// <param name="i_requestCreateWindowCallback" type="RequestCreateWindowCallback">Callback to make a request for the creation of a parent window</param>
        /// <param name="i_requestCommunicationEditor" type="RequestCommunicationEditor">Callback to make a request of data exchange between app</param>
        /// <param name="i_requestUpdatePrintersCallback" type="RequestUpdatePrintersCallback">Callback to make a request for the change of printer setting</param>
        public CDtCallbackParameter( Action i_launchedCallback, OnClosed i_closedCallback, OnSaved i_fileSavedCallback, EndFileLockControlCallback i_endFileLockControlCallback,
                                     RequestCreateWindowCallback i_requestCreateWindowCallback, RequestCommunicationEditor i_requestCommunicationEditor, RequestUpdatePrintersCallback i_requestUpdatePrintersCallback )
        {
            // Holds the callbacks handed in by the integrated application. The private setters
            // mean they are fixed once the constructor has run. None of them is checked for null
            // here, so a caller must check a callback before invoking it. The parameters are
            // stored in the same order as they are declared.
            this.LaunchedCallback = i_launchedCallback;
            this.ClosedCallback = i_closedCallback;
            this.FileSavedCallback = i_fileSavedCallback;
            this.EndFileLockControlCallback = i_endFileLockControlCallback;
            this.RequestCreateWindowCallback = i_requestCreateWindowCallback;
            this.RequestCommunicationEditor = i_requestCommunicationEditor;
            this.RequestUpdatePrintersCallback = i_requestUpdatePrintersCallback;
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns>(string)</returns>
        public override string ToString()
        {
            // Only the base object text, the type name, is reported. The callbacks are not listed,
            // so logging this instance reveals nothing about which callbacks were supplied.
            return string.Format( CultureInfo.CurrentCulture, "Base: {0}", base.ToString() );
        }
	}
}
