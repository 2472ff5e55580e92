using System;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ダイアログ用の独自IoCコンテナのインターフェース (CDtDialogHelper が保持し、既定の実装は CDtDialogImple)。
    /// </summary>
    public interface IDialogDIContainer
    {
        /// <summary>
        /// ダイアログ情報CDtDialogDataを受け取って新規にダイアログベースクラスのインスタンスを生成
        /// </summary>
        /// <param name="i_dialogType">Type</param>
        /// <param name="i_dialogData">ダイアログ情報クラス</param>
        /// <returns>CDtDialogBase</returns>
        CDtDialogBase CreateDialogBaseInstance(Type i_dialogType, CDtDialogData i_dialogData);

        /// <summary>
        /// 要求されたタイプのオブジェクトインスタンスを現在のシステム コンテキストで作成
        /// </summary>
        /// <param name="i_dialogType">Type</param>
        /// <param name="i_args">オブジェクトを呼び出すときに呼び出し側が使用するパラメータ</param>
        /// <returns>作成されたオブジェクト</returns>
        object CreateDialogInstance(Type i_dialogType, object[] i_args);
    }
}
