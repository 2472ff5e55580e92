/*
 * Holds where a drop would insert: the target page view model, a direction with a before or after
 * flag, and the rectangle for the insert mark. The class has no logic of its own, and all four
 * values keep their defaults until a caller sets them.
 */
using System.Globalization;
using System.Windows;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.WorkPane
{
	/// <summary>
	/// ドロップ挿入先情報.
	/// </summary>
	internal class CDtDropTargetData
	{
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		internal CDtDropTargetData()
		{
		}

		/// <summary>
		/// ドロップ挿入先ページビューモデル.
		/// </summary>
		internal CDtPageViewModel TargetPage
		{
			get;
			set;
		}

		/// <summary>
		/// ドロップ挿入先の挿入先方向.
		/// </summary>
		internal DtDirection Direction
		{
			get;
			set;
		}

		/// <summary>
		/// ドロップ挿入先の挿入先方向前後.
		/// </summary>
		internal bool IsBefore
		{
			get;
			set;
		}

		/// <summary>
		/// ドロップ挿入先の挿入マーク位置.
		/// </summary>
		internal Rect InsertMarkArea
		{
			get;
			set;
		}

		/// <summary>
		/// オブジェクトを表す文字列.
		/// </summary>
		/// <returns>オブジェクトを表す文字列</returns>
		public override string ToString()
		{
			// Concatenates one culture-formatted part per property for logging; a null TargetPage
			// appears as an empty value.
			return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString()) +
				string.Format(CultureInfo.CurrentCulture, " TargetPage: {0}", this.TargetPage) +
				string.Format(CultureInfo.CurrentCulture, " Direction: {0}", this.Direction) +
				string.Format(CultureInfo.CurrentCulture, " IsBefore: {0}", this.IsBefore) +
				string.Format(CultureInfo.CurrentCulture, " InsertMarkArea: {0}", this.InsertMarkArea);
		}
	}
}
