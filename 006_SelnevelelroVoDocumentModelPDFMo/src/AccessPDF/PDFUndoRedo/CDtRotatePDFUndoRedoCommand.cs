/*
 * Undoes and redoes a rotation added to a set of PDF pages. Both directions call rotatePages,
 * which adds an angle to every stored page through AddRotatePage and reports each page as updated
 * in place. Redo adds the stored angle again, and Undo adds that angle's complement to a full
 * turn. Example: a 90-degree rotation is undone by adding 270, for 360 in total.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.UndoRedo;

namespace Selnevel.elroVo.DocumentModel.PDFModel.AccessPDF.PDFUndoRedo
{
    /// <summary>
    /// ページ回転のページ編集のUNDO・REDOコマンドを管理するクラス
    /// </summary>
    internal class CDtRotatePDFUndoRedoCommand : IDtEditUndoRedoCommand
    {
        #region メンバ変数

        /// <summary>
        /// 回転したページのインデックスリスト
        /// </summary>
        private List<int> m_pageIndexList;

        /// <summary>
        /// 加えた回転角度
        /// </summary>
        private int m_rotate;

        /// <summary>
        /// PDFへのアクセスモデル
        /// </summary>
        private CDtAccessPDF m_accessPDF;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_pageIndexList">回転したページのインデックスリスト</param>
        /// <param name="i_rotate">加えた回転角度</param>
        /// <param name="i_accessPDF">PDFへのアクセスモデル</param>
        internal CDtRotatePDFUndoRedoCommand(IList<int> i_pageIndexList, int i_rotate, CDtAccessPDF i_accessPDF)
        {
            if (null == i_pageIndexList)
            {
                throw new ArgumentNullException("i_pageIndexList");
            }
            if (null == i_accessPDF)
            {
                throw new ArgumentNullException("i_accessPDF");
            }

            // The index list is copied, so later edits to the caller's list do not change which
            // pages are rotated.
            m_pageIndexList = new List<int>(i_pageIndexList);
            m_rotate = i_rotate;
            m_accessPDF = i_accessPDF;
        }

        #endregion

        #region IDtEditUndoRedoCommand メンバ

        /// <summary>
        /// Undoを実行する
        /// </summary>
        /// <returns>変更通知クラス</returns>
        public CDtChangeEventArgs Undo()
        {
            // 360 - 角度を加えると元の回転に戻る（AddRotatePageが360で割った余りを設定する）
            return this.rotatePages(360 - m_rotate);
        }

        /// <summary>
        /// Redoを実行する
        /// </summary>
        /// <returns>変更通知クラス</returns>
        public CDtChangeEventArgs Redo()
        {
            return this.rotatePages(m_rotate);
        }

        #endregion

        #region 内部処理

        /// <summary>
        /// ページに回転を加える（失敗時はAddRotatePageが元に戻す）
        /// </summary>
        /// <param name="i_angle">加える角度</param>
        /// <returns>変更通知クラス</returns>
        private CDtChangeEventArgs rotatePages(int i_angle)
        {
            // The whole list goes to AddRotatePage in one call, and the change notification is
            // built only after that call returns.
            m_accessPDF.AddRotatePage(m_pageIndexList, i_angle);

            CDtChangeEventArgs result = new CDtChangeEventArgs();
            result.PageSettingsList = new List<CDtPageChangeSettings>();
            foreach (int pageIndex in m_pageIndexList)
            {
                CDtPageChangeSettings setting = new CDtPageChangeSettings();
                // Rotation does not move pages, so each entry is an Update whose old and new index
                // are the same page index.
                setting.Kind = CDtPageChangeSettings.DtKind.Update;
                setting.NewPageIndex = pageIndex;
                setting.OldPageIndex = pageIndex;
                result.PageSettingsList.Add(setting);
            }
            return result;
        }

        #endregion
    }
}
