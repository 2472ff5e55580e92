namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Controls {
	using System.Globalization;
	using System.Diagnostics.CodeAnalysis;
	using System.ComponentModel;
	using System.Xml.Serialization;
	using System.Windows;
	using DocumentModel = Selnevel.elroVo.DocumentModel;
	using CommonUI.Controls;
	using Controls = Selnevel.elroVo.CommonUI.Controls;
	using Documents = Selnevel.elroVo.DocumentModel;
	using editor = Selnevel.elroVo.Editor;
	using PDFModel = Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

	/// <summary>
	/// LineType ComboBox Item data
	/// </summary>
	public class CDtLineTypeData : CDtCustomComboBoxItemData {

		/// <summary>
		/// lineType
		/// </summary>
		private PDFModel.LineTypes _lineType;

		/// <summary>
		/// LineType
		/// </summary>
		[Bindable(true)]
		public PDFModel.LineTypes LineType {
			get {
				return this._lineType;
			}
			set {
				// Enum values are compared by value, so assigning the current line type raises
				// nothing.
				if (this._lineType != value) {
					this._lineType = value;
					this.NotifyPropertyChanged("LineType");
				}
			}
		} // LineType

		/// <summary>
		/// constructor
		/// </summary>
		public CDtLineTypeData() {
		}

        /// <summary>
        /// LineType constructor
        /// </summary>
        /// <param name="i_lineType"></param>
        /// <param name="i_label"></param>
        public CDtLineTypeData(PDFModel.LineTypes i_lineType, string i_label) : base(i_label) { 
            // The base constructor sets Label first. The parameterless constructor leaves LineType
            // at the enum's zero value.
            LineType = i_lineType;
        }
        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>string that represents the current object.</returns>
        public override string ToString() {
			// Nests the base text inside this one, giving "[base: [ID: .., Label: ..], LineType:
			// ..]", with the line type printed by its enum name.
			return string.Format(CultureInfo.CurrentCulture, "[base: {0}, LineType: {1}]", base.ToString(), this._lineType);
		} // ToString()

	}
}
