namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Controls {
	using System;
	using System.Globalization;
	using System.Diagnostics.CodeAnalysis;
	using System.Reflection;
	using System.ComponentModel;
	using System.Xml.Serialization;
	using System.Windows;
	using DocumentModel = Selnevel.elroVo.DocumentModel;
	using CommonUI.Controls;
	using Controls = Selnevel.elroVo.CommonUI.Controls;
	using Documents = Selnevel.elroVo.DocumentModel;
	using editor = Selnevel.elroVo.Editor;

	/// <summary>
	/// Custom ComboBox Item data
	/// </summary>
	public class CDtCustomComboBoxItemData : INotifyPropertyChanged {

		/// <summary>
		/// ID
		/// </summary>
		private object _id;

		/// <summary>
		/// Label
		/// </summary>
		private string _label;

		/// <summary>
		/// Occurs when a property value changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Notifies the property changed.
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		protected void NotifyPropertyChanged(string propertyName) {
			// Copying the handler to a local first means an unsubscribe between the check and the
			// call cannot cause a null invoke.
			var handler = PropertyChanged;
			if (handler != null) {
				handler.Invoke(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Update Property notify.
		/// </summary>
		/// <param name="i_propertyName">Update property name</param>
		public void UpdatePropertyNotify(string i_propertyName) {
			try {
				CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_propertyName);

				// The name is not checked against real properties. A null or empty name tells WPF
				// bindings that all properties changed.
				this.NotifyPropertyChanged(i_propertyName);
			} finally {
				CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// ID
		/// </summary>
		public object ID {
			get {
				return _id;
			}
			set {
				// object.Equals handles null on either side and compares boxed value types by
				// value, so assigning an equal ID raises no notice.
				if (false == object.Equals(_id, value)) {
					_id = value;
					this.NotifyPropertyChanged("ID");
				}
			}
		} // ID

		/// <summary>
		/// Label
		/// </summary>
		[Bindable(true)]
		public string Label {
			get {
				return _label;
			}
			set {
				// The comparison is ordinal and case-sensitive, so changing "pt" to "Pt" raises a
				// notice. Null and empty count as different values.
				if (!System.String.Equals(_label, value, StringComparison.Ordinal)) {
					_label = value;
					this.NotifyPropertyChanged("Label");
				}
			}
		} // Label

		/// <summary>
		/// constructor
		/// </summary>
		public CDtCustomComboBoxItemData() {
		}

		/// <summary>
		/// Label constructor
		/// </summary>
		/// <param name="i_label"></param>
		public CDtCustomComboBoxItemData(string i_label) : this() {
			Label = i_label;
		}

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="i_id">id</param>
		/// <param name="i_label">label</param>
		public CDtCustomComboBoxItemData(object i_id, string i_label) : this(i_label) {
			// The chained constructor sets Label before ID. No handler can be attached yet, so
			// these sets notify no one.
			ID = i_id;
		} // CDtCustomComboBoxItemData()

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>string that represents the current object.</returns>
		public override string ToString() {
			// Reads the fields directly. A null ID or label prints as blank.
			return string.Format(CultureInfo.CurrentCulture, "[ID: {0}, Label: {1}]", this._id, this._label);
		} // ToString()

	}
}
