/*
 * Sets the PDF model's default font name by running the setter as an action on the given model
 * task scheduler. It returns nothing, and any caught failure is rethrown as an LE_Exception with
 * this class ID and method ID.
 */
using System;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.PDFModel;

namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    internal class LE_SetDefaultFontCommand
    {

        #region 定数

        /// <summary>
        /// クラス固有のID
        /// </summary>
        private const int CLASS_ID = (int)ClassID.LE_SetDefaultFontCommand;

        /// <summary>
        /// メソッドID
        /// </summary>
        private enum Method_ID : int
        {
            LE_SetDefaultFontCommand
        }

        #endregion

        #region インターフェイスメソッド

        //--------------------------------------------------------
        /// <summary>
        /// Set default font
        /// </summary>
        //---------------------------------------------------------
        public static void SetDefaultFontCommand(string fontName,CDtPDFModel pdfModel, CDtModelTaskScheduler taskScheduler)
        {
            try
            {
                Action setDefaultFont = () =>
                {
                   // Passes true as the first argument, the same flag LE_GetDefaultFontCommand
                   // uses with GetDefaultFontName. fontName is passed through without checks.
                   pdfModel.GetPdfBasicIF().SetDefaultFontName(true,fontName);
                };
                // No result is read back, so the caller learns nothing about the outcome except
                // through an exception.
                CDtModelTaskFactory.RunNew(taskScheduler, setDefaultFont);
            }
            catch (Exception exc)
            {
                throw new LE_Exception(CLASS_ID, (int)Method_ID.LE_SetDefaultFontCommand, exc, Editor.Integrate.Common.CDtCommonDefines.DlgMessageBoxButtonExceptionOccurrence);
            }
        }
        #endregion
    }
}
