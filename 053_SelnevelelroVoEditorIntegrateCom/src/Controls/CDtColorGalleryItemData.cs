	namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Controls {
	using System;
	using System.Windows.Media;

	/// <summary>
	/// Gallery item data
	/// </summary>
	public class CDtColorGalleryItemData : GalleryItemData {

		/// <summary>
		/// ItemColorBrush
		/// </summary>
		private Brush _itemColorBrush = null;

		/// <summary>
		/// Gets or sets ItemColorBrush
		/// </summary>
		public Brush ItemColorBrush {
			get {
				return this._itemColorBrush;
			}
			set {
				// object.Equals handles null on either side. Assigning an equal brush raises no
				// notice.
				if (!object.Equals(this._itemColorBrush, value)) {
					this._itemColorBrush = value;
					this.NotifyPropertyChanged("ItemColorBrush");
				}
			}
		} // ItemColorBrush;

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="i_itemColorBrush">color</param>
		/// <param name="i_toolTip">tip string</param>
		public CDtColorGalleryItemData (Brush i_itemColorBrush, string i_toolTip)  {
			// Values go through the setters, but no handler can be attached yet during
			// construction.
			this.ItemColorBrush = i_itemColorBrush;
			this.ToolTipTitle = i_toolTip;
		}
	}
}
