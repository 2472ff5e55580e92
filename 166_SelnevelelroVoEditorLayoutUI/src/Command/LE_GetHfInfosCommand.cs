/*
 * Wraps a PDF model for header and footer detection. ScanHfInfos runs the block interface's scan
 * for one page on the model task scheduler and returns its bool result. HeaderObjects and
 * FooterObjects return arrays of object-type and rectangle pairs from the same block interface.
 * The constructor stores the model once, and all three methods share it. The two getters do not
 * scan themselves and do not go through the scheduler; they call the block interface directly on
 * the caller's thread, without the LE_Exception wrapping the other members use.
 */
using System;
using System.Windows;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    internal class LE_GetHfInfosCommand
    {
        #region 定数

        /// <summary>
        /// クラス固有のID
        /// </summary>
        private const int CLASS_ID = (int)ClassID.LE_GetHfInfosCommand;

        /// <summary>
        /// メソッドID
        /// </summary>
        private enum Method_ID : int
        {
            LE_GetHfInfosCommand,
            ScanHfInfos
        }

        #endregion

        #region メンバ変数

        /// <summary>
        /// Set only by the constructor and used by every method. A null here is not noticed until a
        /// method dereferences it.
        /// </summary>
        private CDtPDFModel pdfModel;


        #endregion

        #region Constructor

        //-----------------------------------------------------
        /// <summary>
        /// constructor
        /// get the pdf model
        /// </summary>
        //-----------------------------------------------------
        public LE_GetHfInfosCommand(CDtPDFModel pdfModel)
        {
            try
            {
                // A plain assignment; the model is not validated here.
                this.pdfModel = pdfModel;
            }
            catch (Exception exc)
            {
                throw new LE_Exception(CLASS_ID, (int)Method_ID.LE_GetHfInfosCommand, exc, Editor.Integrate.Common.CDtCommonDefines.DlgMessageBoxButtonExceptionOccurrence);
            }
        }

        #endregion

        #region method

        //-----------------------------------------------------
        /// <summary>
        /// Scan the page for possible header and footer objects.
        /// </summary>
        //-----------------------------------------------------
        public bool ScanHfInfos(int pageIdx, CDtHFSettings hfSettings,
                                CDtModelTaskScheduler taskScheduler)
        {
            try
            {
                bool result = false;
                Action scanHfInfosAction = () =>
                    {
                        // pageIdx and hfSettings are passed through unchanged, and the bool from
                        // GetPossibleHFObjects becomes the return value.
                        result = this.pdfModel.GetPdfBlockIF().GetPossibleHFObjects(pageIdx, hfSettings);
                    };
                CDtModelTaskFactory.RunNew(taskScheduler, scanHfInfosAction);
                return result;
            }
            catch (Exception exc)
            {
                throw new LE_Exception(CLASS_ID, (int)Method_ID.ScanHfInfos, exc, Editor.Integrate.Common.CDtCommonDefines.DlgMessageBoxButtonExceptionOccurrence);
            }
        }
        #endregion


        #region other method
        //-----------------------------------------------------
        /// <summary>
        /// Get the HeaderObjects
        /// </summary>
        //-----------------------------------------------------
        public Tuple<CDtHFObjectType, Rect>[] HeaderObjects()
        {
            // No scan is done here; the array is whatever GetHeaderObjects returns at the time of
            // the call.
            return this.pdfModel.GetPdfBlockIF().GetHeaderObjects();
        }
        //------------------------------------------------------
        /// <summary>
        /// Get the FooterObjects
        /// </summary>
        //------------------------------------------------------
        public Tuple<CDtHFObjectType, Rect>[] FooterObjects()
        {
            // As in HeaderObjects, any exception propagates unwrapped.
            return this.pdfModel.GetPdfBlockIF().GetFooterObjects();
        }
        #endregion
    }
}
