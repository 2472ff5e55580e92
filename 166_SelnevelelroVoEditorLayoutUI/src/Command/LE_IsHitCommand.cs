/*
 * Hit-tests a point against one object on one page of a PDF model. It runs the object interface's
 * IsHit on the given task scheduler and returns the bool result. The private constructor stops
 * instances, so Execute is the single entry point, and caught failures are rethrown as an
 * LE_Exception tagged with this class ID and the Execute ID.
 */
using System;
using System.Windows;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.PDFModel;
using C = Selnevel.elroVo.Editor.Integrate.Common.CDtCommonDefines;

namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    public sealed class LE_IsHitCommand
    {

        /// <summary>
        /// class id
        /// </summary>
        private const int CLASS_ID = (int)ClassID.LE_IsHitCommand;

        /// <summary>
        /// Method id
        /// </summary>
        private enum Method_ID
        {
            Execute
        }

        private LE_IsHitCommand()
        {
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Execute the command
        /// </summary>
        //----------------------------------------------------------------------
        public static bool Execute(int i_pageIndex, int i_objectIndex ,
                CDtPDFModel i_pdfModel,  System.Threading.Tasks.TaskScheduler taskScheduler , Point i_pointPosition)
        {
            try
            {
                // Stays false unless the action assigns the hit result. It is read straight after
                // RunNew returns.
                bool isHit = false;

                Action action = () => {
                    isHit = i_pdfModel.GetPdfObjectIF().IsHit(i_pageIndex, i_objectIndex, i_pointPosition);
                };

                CDtModelTaskFactory.RunNew(taskScheduler, action);

                return isHit;
            }
            catch (Exception exc)
            {
                 // The wrapped exception is built into a local and thrown. Unlike in
                 // LE_RemoveNestedGroupsCommand, nothing is logged first.
                 var wExc = new LE_Exception(CLASS_ID, (int)Method_ID.Execute, exc,
                    C.DlgMessageBoxButtonExceptionOccurrence);
                throw wExc;
            }
        }

    }
}
