/*
 * Removes nested groups on one page of the view model's PDF by queuing a parameterless action on
 * the view model's task scheduler. Invoke first copies the page index and view model into static
 * fields, because taskAction takes no arguments and reads its inputs from them. Every call shares
 * these fields, so when the action runs it uses the values from the most recent Invoke. Failures
 * are logged and then rethrown as an LE_Exception.
 */
using System;
using C = Selnevel.elroVo.Editor.Integrate.Common.CDtCommonDefines;

using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.Editor.Layout.UI.ViewModel;
using Selnevel.elroVo.DocumentModel.PDFModel;
using System.Diagnostics.CodeAnalysis;

namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    public sealed class LE_RemoveNestedGroupsCommand
    {
        private LE_RemoveNestedGroupsCommand()
        {
        }

        private const int CLASS_ID = (int)ClassID.LE_RemoveNestedGroupsCommand;

        /// <summary>
        /// Static input slot for taskAction, holding the page index from the latest Invoke.
        /// </summary>
        private static int pageIdx;

        /// <summary>
        /// Static input slot for taskAction. The action reaches the PDF model through this view
        /// model.
        /// </summary>
        private static LE_CommonViewModel modelAccessorInTaskScheduler;

        private enum Method_ID
        {
            Invoke
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// remove nested group of SelectionObject.
        /// </summary>
        /// <param name="pageIdx">current page index</param>
        /// <param name="commonViewModel">Common view model.</param>
        //----------------------------------------------------------------------
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId="1")]
        public static void Invoke(int pageIdx, LE_CommonViewModel commonViewModel)
        {
            try
            {
                LE_RemoveNestedGroupsCommand.pageIdx = pageIdx;
                // Both static fields must be set before RunNew, because taskAction reads them
                // instead of taking arguments.
                modelAccessorInTaskScheduler = commonViewModel;

                // A null commonViewModel fails here when TaskScheduler is read, and the catch
                // below wraps that error.
                CDtModelTaskFactory.RunNew(commonViewModel.TaskScheduler, taskAction);
            }
            catch (Exception exc)
            {
                var wExc = new LE_Exception(CLASS_ID, (int)Method_ID.Invoke, exc,
                    C.DlgMessageBoxButtonExceptionOccurrence);
                // Unlike most of the other commands here, this one logs the wrapped exception
                // before rethrowing it.
                LE_Defines.LogErrorException(wExc);
                throw wExc;
            }
            finally
            {
            }
        }

        private static void taskAction()
        {
            // Passes the stored page index with true to RemoveNestedGroup.
            modelAccessorInTaskScheduler.PDFModel.GetPdfBlockIF().RemoveNestedGroup(pageIdx, true);
        }
    }
}
