using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.DocumentModel.ImageModel.Internal.Command
{
    /// <summary>
    /// 編集コマンド
    /// </summary>
    internal interface IDtImageCommand
    {
        /// <summary>
        /// 実行します。
        /// </summary>
        /// <returns>変更イベント引数</returns>
        CDtChangeEventArgs Do();

        /// <summary>
        /// 元に戻します。
        /// </summary>
        /// <returns>変更イベント引数</returns>
        CDtChangeEventArgs Undo();

        /// <summary>
        /// 再実行します。
        /// </summary>
        /// <returns>変更イベント引数</returns>
        CDtChangeEventArgs Redo();
    }
}
