/*
 * Carries what a focus request names: a view type and a pair of selected item type and index. Both
 * properties are plain auto-properties, so they start at default values until the raiser sets
 * them.
 */
using System;
using System.Text;

using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Selection;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel
{
	/// <summary>
	/// ビュークラスにフォーカスが要求されたイベントの引数.
	/// </summary>
	internal class CDtFocusRequestedEventArgs : EventArgs
	{
		/// <summary>
		/// ログ表示用クラス名称.
		/// </summary>
		private const string LOG_CLASS_NAME = "CDtFocusRequestedEventArgs";

		/// <summary>
		/// ビュータイプを取得または設定.
		/// </summary>
		internal DtViewType ViewType
		{
			get;
			set;
		}

		/// <summary>
		/// フォーカスが要求された選択アイテムの種類とIndexの組を取得または設定.
		/// </summary>
		internal CDtItemTypeIndexPair TypeIndexPair
		{
			get;
			set;
		}

		/// <summary>
		/// コンストラクタ.
		/// <see cref="CDtFocusRequestedEventArgs"/>クラスの新しいインスタンスを作成します。
		/// </summary>
		public CDtFocusRequestedEventArgs()
		{
			// The body only logs start and end; finally writes the end entry even if the start
			// logging throws.
			try
			{
				CDtDefines.Logger.LogFunctionStart("CDtFocusRequestedEventArgs.CDtFocusRequestedEventArgs");
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd("CDtFocusRequestedEventArgs.CDtFocusRequestedEventArgs");
			}
		}

		/// <summary>
		/// 文字列を取得.
		/// </summary>
		/// <returns>オブジェクトを表す文字列</returns>
		public override string ToString()
		{
			// Builds a one-line debug string with the base text, ViewType and TypeIndexPair,
			// formatted with the current culture; a null TypeIndexPair shows as an empty value.
			var ret = new StringBuilder();
			ret.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
			ret.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", ViewType: {0}", this.ViewType);
			ret.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", TypeIndexPair: {0}", this.TypeIndexPair);
			return ret.ToString();
		}
	}
}
