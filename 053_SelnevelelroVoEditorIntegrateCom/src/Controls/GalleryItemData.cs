	namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Controls {
	using System.Diagnostics.CodeAnalysis;
	using System.ComponentModel;

	/// <summary>
	/// Gallery item data
	/// </summary>
	public class GalleryItemData : CDtControlData {

		/// <summary>
		/// constructor
		/// </summary>
		public GalleryItemData(){
		}
	}
}
