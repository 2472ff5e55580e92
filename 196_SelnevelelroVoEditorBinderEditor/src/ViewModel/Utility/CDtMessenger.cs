/*
 * Lets a view model send a CDtMessage to the view by raising the Raised event, which a
 * CDtMessageTrigger bound in the view listens for. The sender passes a callback, which the
 * receiving action can call with the message to report back.
 */
namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility
{
    using System;
    using System.Text;

    /// <summary>
    /// ビューとビューモデルの間でメッセージの通信を行う
    /// Messengerクラス。
    /// イベントトリガーに外部イベントを登録しビュー内のボタンクリック
    /// などに反応してイベントを実行する。
    /// </summary>
    public class CDtMessenger
    {
        #region イベント

        /// <summary>
        /// メッセージが送信されたことを通知
        /// </summary>
        public event EventHandler<CDtMessageEventArgs> Raised;
        #endregion

        /// <summary>
        ///  <see cref="CDtMessenger"/>クラスの新しいインスタンスを初期化します。
        /// </summary>
        public CDtMessenger()
        {
        }

        /// <summary>
        /// オブジェクトのデバッグ情報を表す文字列を返します。
        /// </summary>
        /// <returns>オブジェクトのデバッグ情報を表す文字列</returns>
        public override string ToString()
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.Append("Base: ").Append(base.ToString());

            return stringBuilder.ToString();
        }

        /// <summary>
        /// メッセージの送信を行う
        /// </summary>
        /// <param name="i_message">送信メッセージデータ</param>
        /// <param name="i_callback">メッセージ送信先からリクエストされる通知メソッド</param>
        public void Send(CDtMessage i_message, Action<CDtMessage> i_callback)
        {
            // 外部イベントが登録されていれば実行
            if (this.Raised != null)
            {
                // Handlers run synchronously on the caller's thread before Send returns. With no
                // subscriber the message is dropped and the callback is never invoked.
                this.Raised(this, new CDtMessageEventArgs(i_message, i_callback));
            }
        }
    }
}
