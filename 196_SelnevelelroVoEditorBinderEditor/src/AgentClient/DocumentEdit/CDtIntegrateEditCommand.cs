/*
 * Pairs an undoable page command with the argument to be passed to it, so that a whole-binder edit
 * can be carried as one object; it runs nothing itself. Subclasses fill Command and Parameter, as
 * CDtRotatePagesCommand does in its constructor.
 */
using System.Text;
using System.Globalization;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;

namespace Selnevel.elroVo.Editor.Binder.Editor.AgentClient.DocumentEdit
{
    /// <summary>
    /// バインダー全体を編集するインターフェースを共通化するための、
    /// 編集コマンドの基底クラスです。
    /// </summary>
    abstract class CDtIntegrateEditCommand
    {
        // ------------------------------
        // パブリック プロパティ
        // ------------------------------

        #region パブリック プロパティ

        /// <summary>
        /// 実行する処理を保持するインスタンス
        /// </summary>
        internal CDtUndoRedoEditPageCommand Command { get; set; }

        /// <summary>
        /// 実行前に渡されるパラメータ
        /// </summary>
        internal object Parameter { get; set; }
        
        #endregion

        #region コンストラクタ
        
        /// <summary>
        ///     インスタンス内のデータを初期化する。
        /// </summary>
        internal CDtIntegrateEditCommand()
        {
            // Both properties start null and stay so until a subclass or caller sets them.
            return;
        }
        
        #endregion

        // --------------------
        // その他
        // --------------------

        /// <summary>
        ///     ToString メソッド。
        /// </summary>
        /// <returns>文字列情報</returns>
        public override string ToString()
        {
            // A null Command or Parameter shows as empty text, because composite formatting writes
            // null arguments as empty strings.
            StringBuilder l_string = new StringBuilder();
            l_string.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            l_string.AppendFormat(CultureInfo.CurrentCulture, ", Command: {0}", this.Command);
            l_string.AppendFormat(CultureInfo.CurrentCulture, ", Parameter: {0}", this.Parameter);
            return l_string.ToString();
        }
    }
}
