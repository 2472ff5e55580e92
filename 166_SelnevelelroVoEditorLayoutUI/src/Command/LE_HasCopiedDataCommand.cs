/*
 * Reports whether the PDF model currently holds copied data in the page-object state, reading the
 * copy state on the given model task scheduler. A null model short-circuits to false, and no
 * action is scheduled. Other caught failures are rethrown as an LE_Exception with this class ID
 * and method ID.
 */
using System;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.PDFModel;

namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    internal static class LE_HasCopiedDataCommand
    {
        #region CONST

        /// <summary>
        /// クラス固有のID
        /// </summary>
        private const int CLASS_ID = (int)ClassID.LE_HasCopiedDataCommand;

        /// <summary>
        /// メソッドID
        /// </summary>
        private enum Method_ID : int
        {
            HasCopiedData
        }

        #endregion

        #region インターフェイスメソッド
        //-------------------------------------------------------
        /// <summary>
        /// Search for copied data
        /// </summary>
        /// <param name="i_pdfModel">pdf Model</param>
        /// <param name="i_taskScheduler">task scheduler</param>
        /// <returns>has copied data</returns>
        public static bool HasCopiedData(CDtPDFModel i_pdfModel, CDtModelTaskScheduler i_taskScheduler)
        {
            try
            {
                // Default answer. It stays false for a null model and for every copy state other
                // than Object.
                bool hasCopiedData = false;
                // The null check comes before scheduling, so no action is queued for a missing
                // model. The scheduler itself is not checked.
                if (null != i_pdfModel)
                {
                    Action searchForCopiedData = () =>
                    {
                        // Only copied page objects (the Object state) count as copied data.
                        if (i_pdfModel.GetPdfCommonIF().GetPdfCopyDataState() == DtPdfCopiedDataState.Object)
                        {
                            hasCopiedData = true;
                        }
                    };
                    // hasCopiedData is read straight after this call returns.
                    CDtModelTaskFactory.RunNew(i_taskScheduler, searchForCopiedData);
                }
                return hasCopiedData;
            }
            catch (Exception exc)
            {
                throw new LE_Exception(CLASS_ID, (int)Method_ID.HasCopiedData, exc, Editor.Integrate.Common.CDtCommonDefines.DlgMessageBoxButtonExceptionOccurrence);
            }

        }
        #endregion



    }
}
