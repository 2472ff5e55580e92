namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Controls {
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Data;

	/// <summary>
	/// To be used when refactoring FileOutputMenuButton.During this operation it only
	/// supports simple requirements like PDF Export button.It does not support any complex
	/// functionality which required custom button control like Page Dimension Button.
	/// </summary>
	public class CDtDropDownMenuButton : ToggleButton {

		/// <summary>
		/// DropDownContextMenu Dependency Property
		/// </summary>
		public static readonly DependencyProperty DropDownContextMenuProperty =
			DependencyProperty.Register(
			"DropDownContextMenu",
			typeof(ContextMenu),
			typeof(CDtDropDownMenuButton),
			new UIPropertyMetadata(null)
			);

		/// <summary>
		/// constractor
		/// </summary>
		public CDtDropDownMenuButton() {
			// IsChecked follows the menu's IsOpen through this binding. The button therefore shows
			// as released whenever the menu closes by any route, such as a click elsewhere. With
			// no menu set, the path does not resolve.
			Binding binding = new Binding("DropDownContextMenu.IsOpen");
			binding.Source = this;
			this.SetBinding(ToggleButton.IsCheckedProperty, binding);
		}

		/// <summary>
		/// Gets or sets DropDownContextMenu value
		/// </summary>
		public ContextMenu DropDownContextMenu {
			get {
				return this.GetValue(DropDownContextMenuProperty) as ContextMenu;
			}
			set {
				this.SetValue(DropDownContextMenuProperty, value);
			}
		} // DropDownContextMenu

		/// <summary>
		/// OnClick event override
		/// </summary>
		protected override void OnClick() {
			// Base OnClick is never called. No toggle, Click event or Command runs, and the
			// checked state comes only from the binding.
			if (this.DropDownContextMenu == null) {
				return;
			}

			// Placement is reapplied on every click, so the menu opens below this button even if
			// the same menu was placed elsewhere before.
			this.DropDownContextMenu.PlacementTarget = this;
			this.DropDownContextMenu.Placement = PlacementMode.Bottom;

			this.DropDownContextMenu.IsOpen = !this.DropDownContextMenu.IsOpen;
		} // OnClick()
	}
}
