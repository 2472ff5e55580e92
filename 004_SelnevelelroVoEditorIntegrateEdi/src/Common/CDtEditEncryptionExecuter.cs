using Selnevel.elroVo.DocumentModel.PDFModel;
using System;
using System.Threading.Tasks;

using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Common
{
//#####################################
// CDtEditEncryptionExecuter Class
//#####################################

/// <summary>
/// CDtEditEncryptionExecuter Class
/// </summary>
	public static class CDtEditEncryptionExecuter
    {
        private const string LOG_CLASS_NAME = "CDtEditEncryptionExecuter";

        /// <summary>
        /// Remove encryption
        /// </summary>
        /// <param name="i_commonStatusViewModel">Common model view</param>
        /// <param name="i_saveManager">Save manager</param>
        public static void RemoveEncryption( CDtCommonStatusViewModel i_commonStatusViewModel, CDtSaveManager i_saveManager )
        {
            // Argument error
            if ( i_commonStatusViewModel == null )
            {
                throw new ArgumentNullException( "i_commonStatusViewModel" );
            }
            if ( i_saveManager == null )
            {
                throw new ArgumentNullException( "i_saveManager" );
            }

            // Encryption cancellation possibility check
            DtCanEncryptState result = DtCanEncryptState.CANNOT_ENCRYPT;
            // The result is captured by the closure. The initial NoCopyRight is not Successed, so
            // if the action never assigns it, removal is refused.
            Action action = new Action( () =>
            {
                result = i_commonStatusViewModel.DocumentViewModel.DocumentModel.CanEncryptOperation;
            } );

            // The result is read right after this call, which relies on RunNew finishing the
            // action on the model's scheduler before it returns.
            CDtModelTaskFactory.RunNew( i_commonStatusViewModel.DocumentViewModel.DocumentModel.TaskScheduler, action );

            // Check DRM and signature before executing encryption cancellation
            if ( result == DtCanEncryptState.NOT_COMPATIBLE )
            {
                // DRM error
                string strCode = CDtMessageBox.FormatWarningCode( "ITE", 142 );
                // DRM gets its own message and fixed code 142, and the method returns without
                // asking the user.
                CDtMessageBox.ShowMessageBox( "MG_ITE_0142", strCode );
                return;
            }
            else if ( result != DtCanEncryptState.CAN_ENCRYPT )
            {
                // Non-DRM, signed error
                string errorcode = CDtDefines.GetCommonErrorCode( ( int )result, DtErrorCode.RemoveEncryptionError );
                // Any other state that is not Successed is mapped to an error code from its
                // numeric enum value.
                CDtMessageBox.ShowMessageBox( "MG_ITE_0144", errorcode );
                return;
            }

            // Processing confirmation dialog
            if ( CDtMessageBox.ShowMessageBox( "MG_ITE_0143", "ITE0143" ) == DtMessageResult.Yes )
            {
                // The user confirms before anything changes. Any answer other than Yes leaves the
                // document untouched.
                Action removeAction = new Action( () =>
                {
                    // Discard encryption information
                    i_commonStatusViewModel.DocumentViewModel.DocumentModel.RemoveEncryption();
                    // HasPassword is refreshed from the model rather than forced to false. If the
                    // encryption is still present, the save state below is left unchanged.
                    i_commonStatusViewModel.DocumentViewModel.HasPassword = i_commonStatusViewModel.DocumentViewModel.DocumentModel.IsEncryptionDocument;

                    if ( !i_commonStatusViewModel.DocumentViewModel.HasPassword )
                    {
                        // Encryption cancellation was confirmed, but saving is deferred until a save function is executed. Change the file save state to savable (Modified Excepted Fnctions only for Undo/Redo).
                        // Even if we attempt to erase the flag of this state with the save completion of the other editors, this function is not confirmed to be processed by the other functions, so it is processed with additional movement.
                        i_saveManager.ModifiedExceptUndoRedo();
                    }
                } );

                // Runs on the same model scheduler as the check above.
                CDtModelTaskFactory.RunNew( i_commonStatusViewModel.DocumentViewModel.DocumentModel.TaskScheduler, removeAction );
            }
        }

        /// <summary>
        /// Can encryption be removed
        /// </summary>
        /// <param name="i_commonStatusViewModel">Common model view</param>
        /// <returns> True: Can be removed, False: Cannot be removed</returns>
        public static bool CanRemoveEncryption( CDtCommonStatusViewModel i_commonStatusViewModel )
        {
            bool canRemoveEncryption = false;

            // Argument error
            if ( i_commonStatusViewModel == null )
            {
                throw new ArgumentNullException( "i_commonStatusViewModel" );
            }

            // The document must be editable and password protected
            if ( i_commonStatusViewModel.CanEditProperty.CanEditDocument &&
                 i_commonStatusViewModel.DocumentViewModel.HasPassword == true )
            {
                // Removal needs both an editable document and a password.
                canRemoveEncryption = true;
            }

            // Change the output conditions
            if ( canRemoveEncryption )
            {
                // You cannot remove the encryption if you are editing or importing a file
                if ( i_commonStatusViewModel.IsEditing || i_commonStatusViewModel.ImportProcessor.IsImporting )
                {
                    // An edit or import in progress overrides the check above, whatever the
                    // document state.
                    canRemoveEncryption = false;
                }
            }

            return canRemoveEncryption;
        }
    }
}
