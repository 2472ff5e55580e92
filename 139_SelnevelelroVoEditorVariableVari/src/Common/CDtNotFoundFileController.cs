using System.Reflection;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.Common
{
    /// <summary>
    /// バリアブルエディタのファイル未検出時の制御クラスです。
    /// </summary>
    /// <remarks>
    /// Holds the asynchronous auto-save's state; the variable editor window reaches
    /// <see cref="CDtAsyncAutoSave"/> through a using static of this class.
    /// </remarks>
    internal static class CDtNotFoundFileController
    {
        /// <summary>
        /// 非同期の自動保存の呼び出し状態を管理するクラスです。
        /// </summary>
        internal static class CDtAsyncAutoSave
        {
            #region メンバ変数

            /// <summary>保存処理の呼び出しを最小化中の状態に切り替えているか (true: 最小化中)</summary>
            /// <remarks>volatile: the save procedure of the asynchronous auto-save runs off the UI thread.</remarks>
            private static volatile bool s_isSaveProcCallMinimized;

            #endregion

            #region メソッド

            /// <summary>
            /// 保存処理の呼び出しをウィンドウの状態に合わせて切り替えます。
            /// </summary>
            /// <param name="i_isMinimized">[I ] ウィンドウが最小化されているか (true: 最小化, false: 通常または最大化)</param>
            internal static void ChangeSaveProcCall(bool i_isMinimized)
            {
                try
                {
                    CDtVariableEditorDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                                                                     "Argument1 = {0}", i_isMinimized);

                    s_isSaveProcCallMinimized = i_isMinimized;
                }
                finally
                {
                    CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                }
            }

            #endregion
        }
    }
}
