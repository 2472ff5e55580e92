/*
 * Rotates a set of pages by 90, 180 or 270 degrees in the PDF buffer, then updates each page's
 * paper size in the document composition. It keeps the page data read before each update for undo
 * and for recovery after a failed commit. The constructor validates the indices and turns the
 * angle enum into degrees, and EditPdf applies the rotation and sets a flag. EditDocument reads
 * each page's size back from the PDF edit interface, so the stored size reflects the rotation only
 * when EditPdf has already run. RestoreException chooses between an undo and a PDF-only rollback
 * depending on how far these steps got.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.UndoRedo;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit.UndoRedo;


namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit
{
    /// <summary>
    /// ページ回転機能提供クラス
    /// クラスエディタ
    /// </summary>
    public class CDtRotatePagesEditor : CDtEditor
    {
        #region　定数定義
        /// <summary>ログ出力のクラス名称</summary>
        private const string LOG_CLASS_NAME = "CDtRotatePagesEditor";
        #endregion
        
        #region 内部変数定義
        //**引数情報保持変数
        private List<int> m_rotatePageIndexList; //回転対象のページインデックスリスト
        /// <summary>
        /// Holds 0 when the enum value is none of the three rotations handled in the constructor.
        /// </summary>
        private int m_angle; //回転角度（90度単位で角度指定：0以上270以下）

        //**確定依頼情報保持変数(Undo/Redo用変数)
        private List<CDtIndexPagePair> m_rotatePagePairList;

        //PdfEditでの作業が行われたかの判定フラグ
        private bool m_isPdfEditSuccess;
        #endregion
        
        #region 生成
        //デフォルトコンストラクタ生成禁止
        private CDtRotatePagesEditor() { }

        /// <summary>
        /// フィールドの初期化を行います。
        /// </summary>
        /// <param name="i_rotatePageIndexList">回転対象のページインデックスリスト</param>
        /// <param name="i_rotateAngle">回転角度（90度単位で角度指定）</param>
        /// <param name="i_documentDataAccessObject">ドキュメントデータアクセスオブジェクト</param>
        /// <param name="i_pdfEditIF">ドキュメントのPDF編集用IF</param>
        internal CDtRotatePagesEditor(
            IList<int> i_rotatePageIndexList,
            DtRotateAngle i_rotateAngle,
            IDtDocumentDataAccessObject i_documentDataAccessObject,
            CDtPdfPageEditIF i_pdfEditIF)
            : base(i_documentDataAccessObject, i_pdfEditIF)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CDtRotatePagesEditor", "Argument1 = {0} : Argument2 = {1}", i_rotatePageIndexList, i_rotateAngle);

                //**引数チェック
                CheckPageIndexRange(i_rotatePageIndexList);

                //回転角度から角度を作成
                int angle = 0;
                switch (i_rotateAngle)
                {
                    case DtRotateAngle.Rotate90: angle = 90; break;
                    case DtRotateAngle.Rotate180: angle = 180; break;
                    case DtRotateAngle.Rotate270: angle = 270; break;
                    // Any other enum value leaves the angle at 0.
                    default: break;
                }

                //**フィールドの初期化
                //回転対象のページ情報保持
                m_angle = angle;
                // Copying the list keeps later changes to the caller's list out of this editor.
                m_rotatePageIndexList = new List<int>(i_rotatePageIndexList);

                //PdfEditでの作業判断フラグ
                m_isPdfEditSuccess = false;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtRotatePagesEditor");
            }
        }
        #endregion
        
        #region 継承メソッド実装
        /// <summary>
        /// 編集前の初期化処理
        /// 今回は実装なし
        /// </summary>
        protected override void InitializeEdit() 
        {
            return;
        }
        /// <summary>
        /// PDFの編集
        /// </summary>
        protected override void EditPdf()
        {
            try
            {
                // The success flag is set only after RotatePages returns without throwing.
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".EditPdf");

                //**回転対象に回転を適用
                PdfEditIF.RotatePages(m_rotatePageIndexList, m_angle);
                //処理が成功した場合に、成功フラグをONにする
                m_isPdfEditSuccess = true;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".EditPdf");
            }
        }
        /// <summary>
        /// Document情報の編集
        /// </summary>
        protected override void EditDocument()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".EditDocument");

                //回転対象のページ情報を退避
                m_rotatePagePairList = new List<CDtIndexPagePair>();

                // Pages are processed in the caller's order; this list is never sorted.
                int count = m_rotatePageIndexList.Count;
                for (int i = 0; i < count; i++)
                {
                    // For each page, the data is read before UpdatePaperSize but recorded only
                    // after the update returns. If a page fails midway, the recorded pairs cover
                    // just the pages already updated.
                    int rotatePageIndex = m_rotatePageIndexList[i];
                    //回転対象のページ位置を取得する
                    var oldPagePosition = DocumentDataAccessObject.GetPositionFromPageIndex(rotatePageIndex);
                    //**退避
                    var page = DocumentDataAccessObject.GetPage(oldPagePosition);
                    //**回転後のページサイズを調べる
                    var newPageSize = PdfEditIF.GetPageSizeFixed(rotatePageIndex);
                    //**DocumentDataAccessObjectのUpdate
                    DocumentDataAccessObject.UpdatePaperSize(oldPagePosition, newPageSize);
                    //undo用に保存しておく
                    m_rotatePagePairList.Add(new CDtIndexPagePair(rotatePageIndex, page));
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".EditDocument");
            }
        }
        /// <summary>
        /// 戻す/やり直しコマンド生成メソッド
        /// </summary>
        /// <returns>取り消し/やり直しコマンド</returns>
        protected override IDtEditUndoRedoCommand CreateUndoRedoCommand()
        {
            IDtEditUndoRedoCommand command = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CreateUndoRedoCommand");

                command = new CDtRotatePageUndoRedoCommand(m_rotatePagePairList, PdfEditIF, DocumentDataAccessObject);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CreateUndoRedoCommand", "Return = {0}", command);
            }
            return command;
        }
        /// <summary>
        /// 変更情報作成メソッド
        /// </summary>
        /// <returns>変更情報</returns>
        protected override CDtChangeEventArgs GetChangeEventArgs()
        {
            CDtChangeEventArgs eventArgs = null;
            try
            {
                // The returned args carry no page or chapter settings, since rotation changes no
                // page or chapter index.
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetChangeEventArgs");

                //回転機能による変更情報は無し。
                eventArgs = new CDtChangeIwbEventArgs();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetChangeEventArgs", "Return = {0}", eventArgs);
            }
            return eventArgs;
        }
        /// <summary>
        /// コミット時の例外が発生した際のDocument情報とPDFバッファの復元処理
        /// </summary>
        public override void RestoreException()
        {
            try
            {
                // If any page's document data was updated, an undo command built from the recorded
                // pairs and PdfEditIF reverts those pages, and DeleteForwardAllBuffer then clears
                // the forward buffer entries. If no page was updated but the PDF was rotated,
                // Rollback is used instead. If neither step ran, nothing is done.
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".RestoreException");

                //途中までDocumentに反映している場合を考える
                if (m_rotatePagePairList != null && 0 < m_rotatePagePairList.Count)
                {
                    //DocumentDataAccessを元に戻す処理
                    var undoRedoCommand = new CDtRotatePageUndoRedoCommand(m_rotatePagePairList, PdfEditIF, DocumentDataAccessObject);
                    //元に戻す
                    undoRedoCommand.Undo();
                    //Resetを呼ばずにこのメソッドが呼ばれた場合は「やり直し」情報は削除されていないので削除
                    PdfEditIF.DeleteForwardAllBuffer();
                }
                else if (m_isPdfEditSuccess)
                {
                    //Document情報の変更が成功していない場合は、PDFの編集情報のみ
                    PdfEditIF.Rollback();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".RestoreException");
            }
        }
        #endregion
    }
}
