using System;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Executor;
using System.Windows;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    /// 他の編集画面から移動してきたページのイベントの引数
    /// </summary>
    public class CDtMovePageFromOtherEditorArgs : System.EventArgs
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_dataObject">ドラッグ・ドロップ対象のページ情報を含むデータオブジェクト</param>
        /// <param name="i_moveTo">ドロップした先のページ</param>
        public CDtMovePageFromOtherEditorArgs(IDataObject i_dataObject, int i_moveTo)
        {
            // MoveTo is the page the pages were dropped on. ChangeResultSet is set by neither
            // constructor and stays null until assigned.
            this.DataObject = i_dataObject;
            this.MoveTo = i_moveTo;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_dataObject">ドラッグ・ドロップ対象のページ情報を含むデータオブジェクト</param>
        /// <param name="i_moveTo">ドロップした先のページ</param>
        /// <param name="i_isCopy">複写モードの場合のみtrueです.</param>
        public CDtMovePageFromOtherEditorArgs(IDataObject i_dataObject, int i_moveTo, bool i_isCopy)
            : this(i_dataObject, i_moveTo)
        {
            // The two-argument constructor leaves IsCopy false, so the pages are moved rather than
            // copied.
            this.IsCopy = i_isCopy;
        }

        /// <summary>
        /// 移動先のページ
        /// </summary>
        public int MoveTo { get; set; }

        /// <summary>
        /// 複写かどうか
        /// </summary>
        public bool IsCopy { get; set; }

        /// <summary>
        /// ドラッグ・ドロップ対象のページ情報を含むデータオブジェクト
        /// </summary>
        public IDataObject DataObject { get; set; }

        /// <summary>
        /// ページ情報遷移変化
        /// </summary>
        public CDtChangeResultSet ChangeResultSet { get; set; }
    }
}
