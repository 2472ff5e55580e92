/*
 * Clears the selected item of a WPF Selector every time its selection changes, so items can never
 * stay selected by mouse. The handler is subscribed in OnAttached and removed in OnDetaching
 * before the base detach runs, while AssociatedObject is still set.
 */
using System.Windows.Controls.Primitives;
using System.Windows.Interactivity;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Behavior
{
	/// <summary>
	/// マウス選択選択を解除するイベントを制御するビヘイビア。
	/// </summary>
	public class CDtCancelSelectedBehavior : Behavior<Selector>
	{
		private const string LOG_CLASS_NAME = "CDtCancelSelectedBehavior";

		/// <summary>
		/// インスタンスを初期化する。
		/// </summary>
		public CDtCancelSelectedBehavior()
		{
		}
		/// <summary>
		/// インスタンスの文字列表現を返します。
		/// </summary>
		/// <returns>インスタンスの文字列表現</returns>
		public override string ToString()
		{
			string log = string.Empty;
			try
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();

				sb.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());

				log = sb.ToString();
			}
			catch (System.Exception)
			{
				log = string.Empty;
				// The exception is rethrown, so callers never receive the empty string from this
				// path.
				throw;
			}
			return log;
		}

		/// <summary>
		/// 添付対象となった場合に処理を行う。
		/// </summary>
		protected override void OnAttached()
		{
			base.OnAttached();
			// From here on, every SelectionChanged on the attached Selector reaches the handler
			// below.
			base.AssociatedObject.SelectionChanged += this.selectionChangedEventHandler;
		}
		/// <summary>
		/// 添付対象から離れた場合に処理を行う。
		/// </summary>
		protected override void OnDetaching()
		{
			base.AssociatedObject.SelectionChanged -= this.selectionChangedEventHandler;
			base.OnDetaching();
		}
		/// <summary>
		/// Setting SelectedItem to null raises SelectionChanged once more; that second call finds
		/// nothing selected, so the recursion stops there.
		/// </summary>
		private void selectionChangedEventHandler(object i_sender, System.Windows.Controls.SelectionChangedEventArgs i_e)
		{
			//選択を解除
			base.AssociatedObject.SelectedItem = null;
		}
	}
}
