/*
 * Carries the outcome of setting one property: the pending value, a callback that reports a change
 * by property name, and flags that decide whether the value stands and whether a change is
 * reported. The caller builds it with the candidate value and callback, may replace the value with
 * SubstituteValue, names the property with DesireToNotifyPropertyChange, sets CanChenge, CanNotify
 * or Exception, and finally calls SettleChanging, which applies the value and schedules a rollback
 * when changing is not allowed.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows.Threading;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common
{
	/// <summary>
	/// プロパティ設定データを纏めるのに使用する値を保持します
	/// </summary>
	internal sealed class CDtSetPropertyDataResult
	{
		#region メンバー変数
		/// <summary>
		/// 変更された時に発生するメソッドを保持する
		/// </summary>
		private readonly Action<string> m_notifyAction;
		/// <summary>
		/// Notifyさせるプロパティの名称、nullまたはEmptyだとNotify不成立
		/// </summary>
		private string m_propertyName;
		/// <summary>
		/// 反映させる新しい値
		/// </summary>
		private object m_newValue;
		/// <summary>
		/// 内部の変更可能状態キャッシュ用
		/// </summary>
		private bool _canChenge;
        #endregion メンバー変数

		#region プロパティ
		/// <summary>
		/// 通知を送出させてよいか
		/// </summary>
		public bool CanNotify { get; set; }
		/// <summary>
		/// 値を反映させてよいかどうかのフラグ
		/// </summary>
		/// <remarks>例外情報が設定されている場合は常に False を返します。</remarks>
		public bool CanChenge
		{
			get
			{
				// A recorded exception overrides the cached flag, so setting Exception alone makes
				// CanChenge read false.
				bool ret = false;
				if (Exception == null) {
					ret = _canChenge;
				}
				return ret;
			}
			set
			{
				_canChenge = value;
			}
		}
		/// <summary>
		/// 発生したエラーを凝縮した例外情報
		/// </summary>
		public Exception Exception {get; set;}
		#endregion プロパティ

		#region 公開メソッド
		/// <summary>
		/// 内部情報を全て吐き出させる
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Reads CanChenge through its getter, so the printed value already reflects the
			// Exception override.
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat(CultureInfo.InvariantCulture, "CanNotify : {0}", CanNotify);
			sb.AppendFormat(CultureInfo.InvariantCulture, ", CanChenge : {0}", CanChenge);
			sb.AppendFormat(CultureInfo.InvariantCulture, ", Exception : {0}", Exception);
			return sb.ToString();
		}
		/// <summary>
		/// 変更されたプロパティの名称をセットする
		/// </summary>
		/// <param name="i_propertyName">PropertyChangedEventArgsにセットする文字列</param>
		public void DesireToNotifyPropertyChange(string i_propertyName)
		{
			// Only stored here; SettleChanging reads it, so it must be set before that call for
			// any notification to go out.
			this.m_propertyName = i_propertyName;
		}
		/// <summary>
		/// 修正を解決させる
		/// </summary>
		/// <param name="i_settleAction">入力値に対する処理デリゲート</param>
		/// <param name="i_fallbackValue">エラーの場合に戻したい値</param>
		public void SettleChanging<TValue>(Action<TValue> i_settleAction, TValue i_fallbackValue)
		{
			TValue fallbackValue = i_fallbackValue;
			// 精算用処理
			Action<TValue> settleChangeAction = delegate(TValue newValue) {
				if (i_settleAction != null) {
					i_settleAction(newValue);
				}
				if (CanNotify) {
					if (m_notifyAction != null) {
						if (!string.IsNullOrEmpty(m_propertyName)) {
							m_notifyAction(m_propertyName);
						}
					}
				}
			};
			// うち込み処理の実施
			settleChangeAction((TValue)this.m_newValue);

			// エラー具合を確認
			if (!CanChenge) {
				// The new value has already been applied and notified; when CanChenge is false,
				// the rollback re-applies the fallback value through the same delegate, which
				// sends a second notification, and then rethrows any stored exception.
				Action fallbackAction = delegate{
					// 値を戻す処理
					settleChangeAction(fallbackValue);
					// エラーの発生
					if (Exception != null) {
						throw Exception;
					}
				};
				// With a dispatcher the rollback is queued at DataBind priority and runs after
				// this call returns; without one it runs at once and the exception reaches the
				// SettleChanging caller.
				Dispatcher dispatcher = CDtUIUtility.GetDispatcher();
				if (dispatcher != null) {
					dispatcher.BeginInvoke(fallbackAction, System.Windows.Threading.DispatcherPriority.DataBind);
				} else {
					fallbackAction();
				}
			}
		}

		/// <summary>
		/// 値置き換え
		/// </summary>
		/// <param name="i_value">埋め込ませたい値</param>
		internal void SubstituteValue(object i_value)
		{
			// Replaces the constructor's value; this is what SettleChanging applies first.
			m_newValue = i_value;
		}
		#endregion 公開メソッド

		#region 非公開コンストラクタ
		/// <summary>
		/// 非公開デフォルト
		/// </summary>
		private CDtSetPropertyDataResult() { }
		#endregion 非公開コンストラクタ

		#region 公開コンストラクタ
		/// <summary>
		/// このコンストラクタが戻ったときに、新しく初期化された新しいインスタンスが初期化されます。
		/// </summary>
		/// <param name="i_newValue">デフォルト値</param>
		/// <param name="i_notifyAction">成功時に訴求させるPropertyChangedEventHandler</param>
		public CDtSetPropertyDataResult(object i_newValue, Action<string> i_notifyAction)
		{
			// 通知processのdelegate
			m_notifyAction = i_notifyAction;
			// 通知先のプロパティ目標文字列
			m_propertyName = null;
			// 新しい値
			m_newValue = i_newValue;
			// Notifyは適用可能
			CanNotify = true;
			// 値の反映は適用可能
			CanChenge = true;
            // Exception情報はなし
            Exception = null;
		}
        #endregion 公開コンストラクタ
	}
}
