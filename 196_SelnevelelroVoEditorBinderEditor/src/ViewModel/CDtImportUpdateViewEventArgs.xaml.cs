using System;
using Selnevel.elroVo.DocumentModel.Common.Import;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel {
	/// <summary>
	/// 取込み反映イベントクラス。
	/// </summary>
	public class CDtImportUpdateViewEventArgs : EventArgs {
		/// <summary>
		/// Import Update View Information.
		/// </summary>
		public CDtImportUpdateViewInformation UpdateViewInformation {
			get;
			set;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtImportUpdateViewEventArgs() {
			// Starts as null, so handlers must check UpdateViewInformation before using it.
			this.UpdateViewInformation = null;
		}

		/// <summary>
		/// 文字列に変換
		/// </summary>
		/// <returns> 本クラスの文字列表現 </returns>
		public override string ToString() {
			// A null UpdateViewInformation is formatted as an empty string.
			return string.Format(System.Globalization.CultureInfo.CurrentCulture,
				"Base: {0}, UpdateViewInformation: {1}",
				base.ToString(),
				this.UpdateViewInformation);
		}
	}
}
