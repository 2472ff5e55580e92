using System;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Windows.Forms;
using System.Security.Permissions;
using Therefore.API;
using Selnevel.elroVo.Common.AddIn.Therefore.ThereforeException;

namespace Selnevel.elroVo.Common.AddIn.Therefore
{
    /*--------------------------------------------------
      * <summary>T4 Main class</summary>
      * <item>Program ID : ELROVO_T4_AdIn</item>
      * <item>Return     : int</item>
      *--------------------------------------------------
      */
    /// <summary>
    /// This class is the Add-In of a Therefore client.
    /// </summary>
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [GuidAttribute("A1799B21-E46A-437B-9915-9378B8AC052D")]
    [ComVisibleAttribute(true)]
    public class CDtThereforeAddInMain : ITheAddIn
    {
        /// <summary>
        /// Resource Utility.
        /// </summary>
        private CDtResource m_resourceUtility;

        /// <summary>
        /// Static variable, you do Therefore's version check only the first.
        /// </summary>
        private static bool s_isThereforeVersionChecked = false;
        #region implementation interface ITheAddin
        /*-----------------------------------------------
          * <summary>Handled event set method</summary>
          * <item>arg1    : TheClientType_enum nClient</item>
          * <item>arg2    : TheEventSet         pEventSet</item>
          * <item>Return  : None(void)</item>
          *-----------------------------------------------
          */
        /// <summary>
        /// This API defines the events what ever needs to be passed on to the add-in.
        /// This enables add-in developers to react upon certain event actions, happening only in the client.
        /// </summary>
        /// <param name="nClient">Currently executed client.</param>
        /// <param name="pEventSet">Defines the set of events to which the client must subscribe.</param>
        public void GetHandledEvents(TheClientType nClient, TheEventSet pEventSet)
        {
            // The end entry is written in finally, so it is logged even when registration throws.
            try
            {
                CDtThereforeAddInDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                                                                 + MethodBase.GetCurrentMethod().Name);

                // Events are subscribed only for the Navigator client. Other client types register
                // nothing here.
                if (nClient == TheClientType.NavigatorClient)
                {
                    if (pEventSet == null)
                    {
                        CDtThereforeAddInDefines.Logger.LogError("ErrorCode is a {0}. TheEventSet is null.",
                                                                 "MAT0000001");
                    }

                    // Both the main menu and the context menu get an init event and a click event.
                    // These four are the only types HandleEvent handles without returning -1.
                    pEventSet.Add(TheEventType.InitContextMenu);
                    pEventSet.Add(TheEventType.ContextMenuClick);
                    pEventSet.Add(TheEventType.InitMenu);
                    pEventSet.Add(TheEventType.MenuClick);
                }
            }
            finally
            {
                CDtThereforeAddInDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                                                               + MethodBase.GetCurrentMethod().Name);
            }
        }

        /*-----------------------------------------------
          * <summary>Event handling method</summary>
          * <item>arg1    :TheEvent pEvent</item>
          * <item>Return  : int</item>
          *-----------------------------------------------
          */
        /// <summary>
        /// Event handling method.
        /// This method is only called from the Therefore clients.
        /// </summary>
        /// <param name="pEvent">Event object with the current event.</param>
        /// <returns>On success, zero is returned. On error, -1 is returned.</returns>
        [EnvironmentPermissionAttribute(SecurityAction.LinkDemand, Unrestricted = true)]
        public int HandleEvent(TheEvent pEvent)
        {
            // These are declared outside the try so the catch and finally blocks can reach them.
            // t4Model is still null if the failure comes before it is built.
            CDtThereforeEventModel t4Model = null;
            CDtEditorProcessLauncher processLauncher = null;

            try
            {
                CDtThereforeAddInDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                                                             + MethodBase.GetCurrentMethod().Name);

                // This is not an add-in exception, so it takes the generic catch and shows
                // MAT0000001. It never reaches terminateAddinException with a null model.
                if (pEvent == null)
                {
                    throw new ArgumentNullException("pEvent", "Parameter is Null.");
                }

                //insert instance in  CDtThereforeEventModel
                t4Model = new CDtThereforeEventModel(pEvent, this);

                // Menus are built on the Init events. initializeAddin must run first because
                // CreateMenu and CreateContextMenu take m_resourceUtility, which stays null until
                // then.
                switch (pEvent.EventType)
                {
                    case TheEventType.InitMenu:
                        initializeAddin();
                        t4Model.CreateMenu(m_resourceUtility);
                        break;

                    case TheEventType.MenuClick:
                        // Only a click on the entry with MENU_ID starts processing. Other IDs fall
                        // through and still return 0.
                        if (pEvent.Menu.ID == CDtThereforeEventModel.MENU_ID)
                        {
                            executeAddinProcessing(t4Model, processLauncher);
                        }
                        break;

                    case TheEventType.InitContextMenu:
                        initializeAddin();
                        t4Model.CreateContextMenu(m_resourceUtility);
                        break;

                    case TheEventType.ContextMenuClick:
                        if (pEvent.Menu.ID == CDtThereforeEventModel.MENU_ID)
                        {
                            executeAddinProcessing(t4Model, processLauncher);
                        }
                        break;

                    // Event types not listed above return -1 at once. Every handled path,
                    // including those that caught an error, returns 0.
                    default:
                        return -1;
                }
            }
            catch (CDtThereforeAddInExceptionBase ex)
            {
                // Add-in exceptions carry an error code, so they go on to cleanup and a message
                // chosen by that code.
                CDtThereforeAddInDefines.Logger.LogErrorException(ex);
                terminateAddinException(t4Model, ex);
            }
            catch (Exception e)
            {
                // Any other exception has no code of its own, so the generic MAT0000001 is logged
                // and shown.
                CDtThereforeAddInDefines.Logger.LogErrorException(e);
                CDtThereforeAddInDefines.Logger.LogError("ErrorCode is a {0}", "MAT0000001");
                CDtMessageBoxUtility.ShowMessageBox("MAT0000001", MessageBoxIcon.Error);
            }
            finally
            {
                t4Model = null;
                processLauncher = null;

                CDtThereforeAddInDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                                                             + MethodBase.GetCurrentMethod().Name);
            }
            // Errors are reported through message boxes and swallowed here, so the client gets 0
            // even after a failure.
            return 0;
        }

        /*-----------------------------------------------
          * <summary>Check if a dialog should be shown before executing a MenuClick action method</summary>
          * <item>arg1    : string errorCode</item>
          * <item>Return  : bool</item>
          *-----------------------------------------------
          */
        public bool IsConfirmationResult(string i_errorCode)
        {
            // This returns the user's answer to a confirmation box for the given code, shown with
            // the Exclamation icon.
            return CDtMessageBoxUtility.ShowConfirmationMessageBox(i_errorCode, MessageBoxIcon.Exclamation);
        }
        #endregion implementation interface ITheAddin

        #region private method

        /*-----------------------------------------------
          * <summary>Initializing add-in method</summary>
          *-----------------------------------------------
          */
        private void initializeAddin()
        {
            try
            {
                CDtThereforeAddInDefines.Logger.LogLocalFunctionStart(
                   MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The resource is loaded once per instance. Both Init events call this method, and
                // later calls reuse the loaded resource.
                if (m_resourceUtility == null)
                {
                    m_resourceUtility = new CDtResource();
                    m_resourceUtility.LoadGlossaryMessageResource("iwdtt4addin.ini");
                    // Message boxes for coded errors are given this resource here.
                    CDtMessageBoxUtility.Resource = m_resourceUtility; //register the resource to MessageBoxUtility
                }
            }
            finally
            {
                CDtThereforeAddInDefines.Logger.LogLocalFunctionEnd(
                   MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /*-----------------------------------------------
          * <summary>Add-In processing execution method</summary>
          * <item>arg1    : CDtThereforeEventModel t4EventModel</item>
          * <item>arg2    : CDtEditorProcessLauncher i_processLauncher</item>
          *-----------------------------------------------
          */
        private static void executeAddinProcessing(CDtThereforeEventModel i_t4EventModel,
                                                   CDtEditorProcessLauncher i_processLauncher)
        {
            try
            {
                CDtThereforeAddInDefines.Logger.LogLocalFunctionStart(
                   MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                //Cursor setting (wait cursor)
                Cursor.Current = Cursors.WaitCursor;

                // The flag is static, so one successful check covers every instance in the
                // process. It is set only after the check passes, so a failed check runs again on
                // the next click.
                if (!s_isThereforeVersionChecked)
                {
                    CDtThereforeAddInValidator.CheckThereforeVersion();
                    s_isThereforeVersionChecked = true;
                }

                // The wait cursor stays up while documents are prepared. If this throws, the
                // finally block restores the cursor.
                i_t4EventModel.PrepareDocuments();

                //Cursor setting (default cursor)
                Cursor.Current = Cursors.Default;

                //Executing an external editor
                i_processLauncher = new CDtEditorProcessLauncher(i_t4EventModel);
                i_processLauncher.LaunchEditorProcess();
            }
            finally
            {
                // This reset only matters when an exception skipped the earlier switch to Default.
                // On the success path the cursor is already Default before the editor launches.
                if ( Cursor.Current == Cursors.WaitCursor )
                {
                    Cursor.Current = Cursors.Default;
                }                
                CDtThereforeAddInDefines.Logger.LogLocalFunctionEnd(
                   MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /*-----------------------------------------------
          * <summary>Add-In processing termination method with exception</summary>
          * <item>arg1    : CDtThereforeEventModel t4EventModel</item>
          * <item>arg2    : CDtThereforeAddInExceptionBase ex</item>
          *-----------------------------------------------
          */
        private static void terminateAddinException(CDtThereforeEventModel i_t4EventModel,
                                                    CDtThereforeAddInExceptionBase i_ex)
        {
            string errorMessage;
            try
            {
                CDtThereforeAddInDefines.Logger.LogLocalFunctionStart(
                   MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                //The processing of an information message type
                //Note.
                //When this error is equal to "MAT0306110",it Show an information message to the user.
                //Because this error is information that the native editor must operate on the graphic. 
                //Therefore,Launching of an external native editor was stopped. 
                if (string.Compare(i_ex.GetAddInErrorCode(), "MAT0306110", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // The information case returns before the trigger directory is deleted and
                    // before any check-out is undone.
                    CDtThereforeAddInDefines.Logger.LogInformation("Information Code is a {0}", i_ex.GetAddInErrorCode());
                    CDtMessageBoxUtility.ShowMessageBox(i_ex.GetAddInErrorCode(), MessageBoxIcon.Information);
                    return;
                }

                //Outputs an error level log.
                CDtThereforeAddInDefines.Logger.LogError("ErrorCode is a {0}", i_ex.GetAddInErrorCode());

                // Failures while deleting the trigger directory are only logged, so the original
                // error is still reported below.
                try
                {
                    //Delete a trigger directory.
                    i_t4EventModel.DeleteTriggerDirectory();
                }
                catch (CDtThereforeAddInExceptionBase tfx)
                {
                    CDtThereforeAddInDefines.Logger.LogErrorException(tfx);
                    CDtThereforeAddInDefines.Logger.LogError("ErrorCode is a {0}", tfx.GetAddInErrorCode());
                }
                catch (Exception ex)
                {
                    CDtThereforeAddInDefines.Logger.LogErrorException(ex);
                    CDtThereforeAddInDefines.Logger.LogError("Fail to delete a trigger directory.");
                }

                //Save a general error message to errorMessage.
                errorMessage = CDtMessageBoxUtility.GetErrorMessage(i_ex.GetAddInErrorCode());

                // A check-out is undone only when the code maps to message MG_MAT_0005 and the
                // model reports a check-out. All other errors leave the check-out state as it is.
                if (string.Compare(errorMessage, "MG_MAT_0005", StringComparison.OrdinalIgnoreCase) == 0 
                    && i_t4EventModel.CheckOutState)
                {
                    //Cancel CheckOut.
                    try
                    {
                        // After a successful undo the original error is shown. If the undo itself
                        // fails, the undo's own code or MAT0000001 is shown in place of the
                        // original.
                        i_t4EventModel.UndoCheckOut();
                        CDtMessageBoxUtility.ShowMessageBox(i_ex.GetAddInErrorCode(), MessageBoxIcon.Error);
                        return;
                    }
                    catch (CDtThereforeAddInExceptionBase fx)
                    {
                        CDtThereforeAddInDefines.Logger.LogErrorException(fx);
                        CDtMessageBoxUtility.ShowMessageBox(fx.GetAddInErrorCode(), MessageBoxIcon.Error);
                    }
                    catch (Exception ex)
                    {
                        CDtThereforeAddInDefines.Logger.LogErrorException(ex);
                        CDtMessageBoxUtility.ShowMessageBox("MAT0000001",
                                                                MessageBoxIcon.Error);
                    }
                }
                else
                {
                    //The following error do not a message display.
                    if (string.Compare(i_ex.GetAddInErrorCode(), "MAT030402001",
                                       StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // This code has already been logged and the trigger directory cleaned up;
                        // only the message box is skipped.
                        return;
                    }
                    CDtMessageBoxUtility.ShowMessageBox(i_ex.GetAddInErrorCode(), MessageBoxIcon.Error);
                }
            }
            finally
            {
                CDtThereforeAddInDefines.Logger.LogLocalFunctionEnd(
                   MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion private method

        #region Destructor method
        /// <summary>
        /// The finalizer runs on the GC finalizer thread at a time that cannot be predicted. It
        /// shuts the library down when this instance is collected.
        /// </summary>
        ~CDtThereforeAddInMain()
        {
            CDtThereforeAddInDefines.CIwLibShutDown();
        }
        #endregion Destructor method
    }
}
