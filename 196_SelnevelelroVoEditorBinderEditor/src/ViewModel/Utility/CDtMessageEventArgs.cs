/*
 * Event data for a raised message, pairing the CDtMessage with the callback that the receiver can
 * invoke to answer the sender.
 */
namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility
{
    using System;
    using System.Text;

    /// <summary>
    /// CDtMessageの情報を保持するクラス
    /// </summary>
    public class CDtMessageEventArgs : EventArgs
    {
        /// <summary>
        /// メッセージを取得します。
        /// </summary>
        public CDtMessage Message { get; private set; }

        /// <summary>
        /// コールバック関数を取得します。
        /// </summary>
        public Action<CDtMessage> Callback { get; private set; }

        /// <summary>
        /// <see cref="CDtMessageEventArgs"/>クラスの新しいインスタンスを既定値で初期化します。
        /// </summary>
        private CDtMessageEventArgs()
        {
        }

        /// <summary>
        /// <see cref="CDtMessageEventArgs"/>クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_message">メッセージ</param>
        /// <param name="i_callback">コールバック関数</param>
        public CDtMessageEventArgs(CDtMessage i_message, Action<CDtMessage> i_callback)
        {
            // The private parameterless constructor leaves this constructor as the only way to
            // build the arguments. Both values are stored as given, without null checks.
            this.Message = i_message;
            this.Callback = i_callback;
        }

        /// <summary>
        /// オブジェクトのデバッグ情報を表す文字列を返します。
        /// </summary>
        /// <returns>オブジェクトのデバッグ情報を表す文字列</returns>
        public override string ToString()
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.Append("Base: ").Append(base.ToString());
            stringBuilder.Append(", Message: ").Append(this.Message);
            // A delegate prints its type name here, not the target method.
            stringBuilder.Append(", Callback: ").Append(this.Callback);

            return stringBuilder.ToString();
        }
    }
}
