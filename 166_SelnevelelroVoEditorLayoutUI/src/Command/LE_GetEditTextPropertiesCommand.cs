/*
 * Reads the editable properties of one text drawing object into a single PdfRichText. The static
 * method creates the result and fills its text, font name, size, style, rotation and colour with
 * six calls to the PDF object interface. All six calls run inside one action on the model's task
 * scheduler, and the method returns the object once RunNew returns.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    /// <summary>
    /// 編集対象テキスト描画オブジェクトのプロパティ情報を取得する処理
    /// </summary>
    internal class LE_GetEditTextPropertiesCommand
    {

        /// <summary>
        /// Class id used when failures are wrapped in LE_Exception.
        /// </summary>
        private const int CLASS_ID = 40;
        /// <summary>
        /// 編集用テキストボックスに描画する編集対象テキスト描画オブジェクトの各プロパティ情報を取得する
        /// </summary>
        /// <param name="pageIdx">編集対象テキスト描画オブジェクトのインデックス情報</param>
        /// <param name="textIdx">編集対象テキスト描画オブジェクトのページインデックス情報</param>
        /// <param name="pdfModel">PDFのデータモデル</param>
        /// <param name="taskScheduler">モデルのタスクスケジューラ</param>
        /// <returns>編集対象テキスト描画オブジェクトのプロパティ情報</returns>
        public static PdfRichText GetEditTextPropertiesCommand(int pageIdx, int textIdx, CDtPDFModel pdfModel, CDtModelTaskScheduler taskScheduler)
        {
            try
            {
                // Created outside the action so that the lambda can fill it and the method can
                // return it.
                PdfRichText result = new PdfRichText();
                Action action = () =>
                {
                    // Every call passes pageIdx as the page and textIdx as the object index, in
                    // that order.
                    result.Text = pdfModel.GetPdfObjectIF().GetEditTextString(pageIdx, textIdx);
                    result.FontName = pdfModel.GetPdfObjectIF().GetEditTextFontName(pageIdx, textIdx);
                    result.FontSize = pdfModel.GetPdfObjectIF().GetEditTextFontSize(pageIdx, textIdx);
                    result.FontStyle = pdfModel.GetPdfObjectIF().GetEditTextFontStyle(pageIdx, textIdx);
                    result.Rotate = pdfModel.GetPdfObjectIF().GetEditTextRotate(pageIdx, textIdx);
                    result.TextColor = pdfModel.GetPdfObjectIF().GetEditTextFontColor(pageIdx, textIdx);
                };
                CDtModelTaskFactory.RunNew(taskScheduler, action);
                return result;
            }
            catch (Exception excp)
            {
                // Unlike the command classes, this method wraps the failure in LE_Exception and
                // throws it without logging.
                throw new LE_Exception(CLASS_ID, (int)Method_ID.GetEditTextPropertiesCommand_1, excp, true);
            }
        }

        /// <summary>
        /// Method ids for LE_Exception, starting at 0.
        /// </summary>
        private enum Method_ID
        {
            GetEditTextPropertiesCommand_1,
            GetEditTextPropertiesCommand_2
        }
    }
}
