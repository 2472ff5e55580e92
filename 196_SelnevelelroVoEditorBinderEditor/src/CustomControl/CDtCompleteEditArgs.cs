/*
 * Event data for the end of an edit: it holds the edited text and the key that was pressed. The
 * constructor stores both, and the Text and PressKey properties can still change them afterwards.
 */
using System;
using System.Reflection;
using System.Windows.Input;

namespace Selnevel.elroVo.Editor.Binder.Editor.CustomControl
{
    /// <summary>
    /// 編集状態から通常状態への変移時に使用する引数クラス
    /// </summary>
    public class CDtCompleteEditArgs : EventArgs
    {
        /// <summary>
        /// 編集した文字列
        /// </summary>
        private string _text;
        /// <summary>
        /// 押したキー
        /// </summary>
        private Key _pressKey;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_text">編集が終った文字列</param>
        /// <param name="i_pressKey">押したキー</param>
        public CDtCompleteEditArgs(string i_text, Key i_pressKey)
        {
            // Entry is logged with both arguments before they are stored. Any exception is logged
            // and rethrown unchanged, and the finally block logs the exit on every path.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                                   "Argument1 = {0} : Argument2 = {1}",
                                                   i_text, i_pressKey);
                // Both values are stored as given: null text is kept, and no Key value is
                // rejected.
                _text = i_text;
                _pressKey = i_pressKey;
                return;
            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                // OutOfMemoryException has its own handler, but it is treated exactly like every
                // other exception: logged, then rethrown.
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 編集した文字列を取得[または]設定します。
        /// </summary>
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        /// <summary>
        /// 押したキーを取得[または]設定します
        /// </summary>
        public Key PressKey
        {
            get { return _pressKey; }
            set { _pressKey = value; }
        }
    }
}
