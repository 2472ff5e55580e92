/*
 * Carries the change result set from a model operation back to the caller. The set is fixed at
 * construction, and ToString formats it for logging.
 */
using System.Text;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent.Facade
{
    /// <summary>
    /// モデル操作の結果としてファサードが返すメッセージ設定情報
    /// （モデルが返した変更結果セットをそのまま保持する）
    /// </summary>
    public class CDtModelMessage
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_changeResultSet">モデルの変更結果セット（モデルが返さなかった場合は null）</param>
        public CDtModelMessage(CDtChangeResultSet i_changeResultSet)
        {
            // Stored as given, including null when the model returned no result set.
            this.ChangeResultSet = i_changeResultSet;
        }

        /// <summary>
        /// モデルの変更結果セット
        /// </summary>
        public CDtChangeResultSet ChangeResultSet { get; private set; }

        /// <summary>
        /// 文字列表現を取得
        /// </summary>
        /// <returns>出力文字列</returns>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            // Uses the current culture. With a null set this gives "Base: <full type name>,
            // ChangeResultSet: ".
            builder.AppendFormat("Base: {0}", base.ToString());
            builder.AppendFormat(", ChangeResultSet: {0}", this.ChangeResultSet);
            return builder.ToString();
        }
    }
}
