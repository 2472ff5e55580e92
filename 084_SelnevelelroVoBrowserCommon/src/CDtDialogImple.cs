/*
 * The default dialog container, which builds dialogs by reflection through the Type-based
 * CDtAssemblyHelper.CreateInstance, so failures are logged and raised as
 * CDtCreateInstanceException.
 */
using System;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 各種ダイアログを管理する実装クラス
    /// </summary>
    public class CDtDialogImple : IDialogDIContainer
    {
        #region メソッド

        /// <summary>
        /// ダイアログ情報CDtDialogDataを受け取って新規にダイアログベースクラスのインスタンスを生成
        /// </summary>
        /// <param name="i_dialogType">Type</param>
        /// <param name="i_dialogData">ダイアログ情報クラス</param>
        /// <returns>CDtDialogBase</returns>
        public CDtDialogBase CreateDialogBaseInstance(Type i_dialogType, CDtDialogData i_dialogData)
        {
            // The data is passed as the only constructor argument, so the dialog type needs a
            // constructor that takes a CDtDialogData.
            object[] args = new object[1] { i_dialogData };
            // Returns null if the created object is not a CDtDialogBase, or if the type is null.
            return CDtAssemblyHelper.CreateInstance(i_dialogType, args) as CDtDialogBase;
        }

        /// <summary>
        /// 要求されたタイプのオブジェクトインスタンスを現在のシステム コンテキストで作成
        /// </summary>
        /// <param name="i_dialogType">Type</param>
        /// <param name="i_args">オブジェクトを呼び出すときに呼び出し側が使用するパラメータ</param>
        /// <returns>作成されたオブジェクト</returns>
        public object CreateDialogInstance(Type i_dialogType, object[] i_args)
        {
            return CDtAssemblyHelper.CreateInstance(i_dialogType, i_args);
        }
        #endregion メソッド
    }

}
