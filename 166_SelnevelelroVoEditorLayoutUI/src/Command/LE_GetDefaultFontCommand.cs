/*
 * Reads the PDF model's default font name by running the lookup as an action on the given model
 * task scheduler, then returns the string the action captured.
 */
using System;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.PDFModel;

namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    internal class LE_GetDefaultFontCommand
    {
        #region 定数

        /// <summary>
        /// クラス固有のID
        /// </summary>
        private const int CLASS_ID = (int)ClassID.LE_GetDefaultFontCommand;

        /// <summary>
        /// メソッドID
        /// </summary>
        private enum Method_ID : int
        {
            GetDefaultFontCommand
        }

        #endregion

        #region インターフェイスメソッド

        //--------------------------------------------------------
        /// <summary>
        /// Get the default font name
        /// </summary>
        //---------------------------------------------------------
        public static string GetDefaultFontCommand(CDtPDFModel pdfModel, CDtModelTaskScheduler taskScheduler)
        {
            try
            {
                // Stays null unless the action assigns it. It is read straight after RunNew
                // returns.
                string defaultFont = null;
                Action getdefaultFont = () =>
                {
                    // Passes true as the first argument, the same flag LE_SetDefaultFontCommand
                    // passes to SetDefaultFontName.
                    defaultFont = pdfModel.GetPdfBasicIF().GetDefaultFontName(true);
                };
                CDtModelTaskFactory.RunNew(taskScheduler, getdefaultFont);
                return defaultFont;
            }
            catch (Exception exc)
            {
                // Any exception caught here is rethrown as an LE_Exception that carries this class
                // ID and method ID and wraps the original.
                throw new LE_Exception(CLASS_ID, (int)Method_ID.GetDefaultFontCommand, exc, Editor.Integrate.Common.CDtCommonDefines.DlgMessageBoxButtonExceptionOccurrence);
            }
        }

        #endregion

    }
}
