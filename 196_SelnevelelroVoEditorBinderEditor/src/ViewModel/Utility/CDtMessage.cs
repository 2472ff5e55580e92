/*
 * Carries one message between a view and its view model: a body set at construction, a response
 * that the receiver can fill in, and the owner window for any dialog it shows.
 */
namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility
{
    using System.Text;
    using System.Windows;

    /// <summary>
    /// ビューとビューモデルの間でメッセージの通信を行うメッセージクラス
    /// </summary>
    public class CDtMessage
    {
        #region プロパティ

        /// <summary>
        /// 通知メッセージを取得します。
        /// </summary>
        public object Body
        {
            get;
            // The setter is private, so the body can only be given through the constructor; the
            // default constructor leaves it null.
            private set;
        }

        /// <summary>
        /// 通知メッセージへの返答を取得／設定します。
        /// </summary>
        public object Response
        {
            get;
            // The setter is public so that the receiving side can write a reply, which the sender
            // reads back, for example in the callback passed with the message.
            set;
        }

        /// <summary>
        /// オーナーウィンドウを取得／設定します。
        /// </summary>
        public Window OwnerWindow
        {
            get;
            set;
        }
        #endregion

        #region .Ctr

        /// <summary>
        /// <see cref="CDtMessage"/>クラスの新しいインスタンスを既定値で初期化します。
        /// </summary>
        public CDtMessage()
        {
        }

        /// <summary>
        /// <see cref="CDtMessage"/>クラスの新しいインスタンスを指定した通知メッセージで初期化します。
        /// </summary>
        /// <param name="i_body">通知メッセージ</param>
        public CDtMessage(object i_body)
        {
            this.Body = i_body;
        }
        #endregion

        #region メソッド

        /// <summary>
        /// オブジェクトのデバッグ情報を表す文字列を返します。
        /// </summary>
        /// <returns>オブジェクトのデバッグ情報を表す文字列</returns>
        public override string ToString()
        {
            var stringBuilder = new StringBuilder();
            // Each member's ToString result is appended, and null members print as empty text.
            stringBuilder.Append("Body: ").Append(this.Body);
            stringBuilder.Append(", Response: ").Append(this.Response);
            stringBuilder.Append(", OwnerWindow: ").Append(this.OwnerWindow);

            return stringBuilder.ToString();
        }
        #endregion
    }
}
