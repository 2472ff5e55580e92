/*
 * Asks a desktop document model, on a caller-supplied task scheduler, whether redaction can be
 * applied through its blackout interface, and returns that answer as a bool. The private
 * constructor stops instances, so the static method is the only entry point. Any caught failure is
 * rethrown as an LE_Exception tagged with this class ID and method ID.
 */
using System;
using System.Threading.Tasks;
using C = Selnevel.elroVo.Editor.Integrate.Common.CDtCommonDefines;

using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;

namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
   public sealed  class LE_CanLaunchBlackoutCommand
    {
        private const int CLASS_ID = (int)ClassID.LE_CanLaunchBlackoutCommand;

        private enum Method_ID
        {
            CanLaunchBlackOut
        }

        private LE_CanLaunchBlackoutCommand()
        {
        }

        //----------------------------------------------------------------
        /// <summary>
        /// can apply redaction by the blackout interface
        /// </summary>
        //----------------------------------------------------------------
        public static bool CanLaunchBlackout(CDtDesktopDocumentModel documentModel , TaskScheduler taskScheduler)
        {
            try
            {
                // Starts false and is changed only inside the action. It is read straight after
                // RunNew returns.
                bool result = false;

                Action canLaunchBlackoutAction = () =>
                    {
                        result = documentModel.GetBlackOutInferface().CanApplyRedaction();
                    };

                CDtModelTaskFactory.RunNew(taskScheduler, canLaunchBlackoutAction);

                return result;
            }
            catch (Exception exc)
            {
                throw new LE_Exception(CLASS_ID, (int)Method_ID.CanLaunchBlackOut, exc, C.DlgMessageBoxButtonExceptionOccurrence);
            }
        }

    }
}
