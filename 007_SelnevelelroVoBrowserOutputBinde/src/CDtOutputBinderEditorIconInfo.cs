/*
 * Icon information for the binder editor output icon: the constructor fixes the function name,
 * IsOpen always reports true, and cloning creates a fresh instance.
 */
namespace Selnevel.elroVo.Browser.Output.BinderEditor {

	/// <classcode>CDtOutputBinderEditorIconInfo</classcode>
	/// <summary>OutputBarBinderEditorアイコンのアイコン情報です。</summary>
	/// <datespan>2013</datespan>
	public class CDtOutputBinderEditorIconInfo : Selnevel.elroVo.Browser.Common.CDtOutputIconInfo {

		#region コンストラクタ

		/// <summary>
		/// BinderEditorアイコンアイテム情報クラスのコンストラクタです。
		/// </summary>
		public CDtOutputBinderEditorIconInfo() {
			this.FunctionName = "BinderEditor";
		}

		#endregion
		#region プロパティ

		/// <summary>
		/// プロパティ『OutputBarBinderEditorIconInfo.IsOpen』です。
		/// </summary>
		public override bool IsOpen {
			get {
				// 常にtrueを返します。
				return true;
			}
		}

		/// <summary>
		/// プロパティ『OutputBarBinderEditorIconInfo.CloneInstance』です。
		/// </summary>
		protected override Selnevel.elroVo.Browser.Common.CDtOutputIconInfo CloneInstance {
			get {
				// This returns a new instance that has only the constructor's defaults and copies
				// no field of this instance.
				return new CDtOutputBinderEditorIconInfo();
			}
		}

		#endregion
	}
}
