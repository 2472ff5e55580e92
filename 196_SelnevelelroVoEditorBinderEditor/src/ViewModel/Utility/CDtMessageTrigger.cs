/*
 * An EventTrigger for XAML behaviours that fires its actions when the source object raises an
 * event named "Raised", the event that CDtMessenger declares.
 */
namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility
{
    using System.Text;
    using System.Windows.Interactivity;

    /// <summary>
    /// 画面から投げられたメッセージをバインドしたイベントに通知するためトリガ
    /// </summary>
    public class CDtMessageTrigger : EventTrigger
    {
        #region 定数
        /// <summary>イベント名</summary>
        private const string EVENT_NAME = "Raised";
        #endregion

        /// <summary>
        /// <see cref="CDtMessageTrigger"/>クラスの新しいインスタンスを初期化します。
        /// </summary>
        public CDtMessageTrigger()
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
        /// イベントのバインドを行う
        /// </summary>
        /// <returns>イベント名</returns>
        protected override string GetEventName()
        {
            // EventTrigger subscribes to the event with this name on its source object, so the
            // constant has to match the messenger's event name for the trigger to fire.
            return EVENT_NAME;
        }
    }
}
