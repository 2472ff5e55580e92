/*
 * A static facade that sends dialog creation to a replaceable IDialogDIContainer, lazily
 * defaulting to CDtDialogImple. Assigning DialogContainer swaps the implementation for every later
 * call, which lets callers plug in their own construction logic.
 */
using System;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 各種ダイアログ表示を行うヘルパークラス
    /// </summary>
    public static class CDtDialogHelper
    {
        /// <summary>
        /// ダイアログ用の独自IoCコンテナを取得、又は登録したIoCコンテナを取得。
        /// </summary>
        public static IDialogDIContainer DialogContainer
        {
            get
            {
                // Created on first access; assigning null resets it, so the next read creates a
                // new CDtDialogImple.
                if (s_dialogContainer == null)
                {
                    s_dialogContainer = new CDtDialogImple();
                }
                return s_dialogContainer;
            }
            set
            {
                s_dialogContainer = value;
            }
        }


        /// <summary>
        /// ダイアログ情報CDtDialogDataを受け取って新規にダイアログベースクラスのインスタンスを生成
        /// </summary>
        /// <param name="i_dialogType">Type</param>
        /// <param name="i_dialogData">ダイアログ情報クラス</param>
        /// <returns>CDtDialogBase</returns>
        public static CDtDialogBase CreateDialogBaseInstance(Type i_dialogType, CDtDialogData i_dialogData)
        {
            // Reads DialogContainer on each call, so a container assigned later takes effect
            // immediately.
            return DialogContainer.CreateDialogBaseInstance(i_dialogType, i_dialogData);
        }

        /// <summary>
        /// 要求されたタイプのオブジェクトインスタンスを現在のシステム コンテキストで作成
        /// </summary>
        /// <param name="i_dialogType">Type</param>
        /// <param name="i_args">オブジェクトを呼び出すときに呼び出し側が使用するパラメータ</param>
        /// <returns>作成されたオブジェクト</returns>
        public static object CreateDialogInstance(Type i_dialogType, object[] i_args)
        {
            return DialogContainer.CreateDialogInstance(i_dialogType, i_args);
        }

        // ----------------以下、共通部分フィールド等---------------
        /// <summary>
        /// ダイアログ用の独自IoCコンテナ
        /// </summary>
        private static IDialogDIContainer s_dialogContainer = null;
    }
}
