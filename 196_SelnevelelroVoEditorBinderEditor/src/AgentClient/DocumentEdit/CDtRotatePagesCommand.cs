/*
 * Bundles a page rotation as a CDtIntegrateEditCommand. Instead of calling the facade agent
 * itself, the constructor creates a CDtUndoRedoRotatePageCommand for the view model and a
 * CDtRotatePageArgs holding the page indexes and the angle. Running Command with Parameter is left
 * to whoever holds this object.
 */
using System.Text;
using System.Globalization;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using System.Collections.Generic;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;

namespace Selnevel.elroVo.Editor.Binder.Editor.AgentClient.DocumentEdit
{
    /// <summary>
    /// ページ回転を行うコマンドクラスです。
    /// </summary>
    class CDtRotatePagesCommand : CDtIntegrateEditCommand
    {
        /// <summary>
        /// コンストラクタを非公開にして、デフォルトでのインスタンス生成を抑止します。
        /// </summary>
        private CDtRotatePagesCommand()
        {
        }

        /// <summary>
        ///     コンストラクタです。
        /// </summary>
        /// <param name="i_documentViewModel">ドキュメントビューモデルクラスのインスタンス</param>
        /// <param name="i_rotatePageIndexList">Indexリスト</param>
        /// <param name="i_rotateAngle">回転角度</param>
        internal CDtRotatePagesCommand(
            CDtDocumentViewModel i_documentViewModel,
            IList<int> i_rotatePageIndexList,
            DtRotateAngle i_rotateAngle)
        {
            // The name "Binder" is the same one the document edit commands pass to their base.
            this.Command = new CDtUndoRedoRotatePageCommand("Binder", i_documentViewModel);
            // The index list and the angle are passed on without checks.
            this.Parameter = new CDtRotatePageArgs(i_rotatePageIndexList, i_rotateAngle);
        }

        /// <summary>
        ///     ToString メソッド。
        /// </summary>
        /// <returns>文字列情報</returns>
        public override string ToString()
        {
            // Command and Parameter still appear in the text, because the base ToString writes
            // both.
            StringBuilder l_string = new StringBuilder();
            l_string.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            return l_string.ToString();
        }
    }
}
