namespace Selnevel.elroVo.Editor.Layout.UI.ViewModel
{
    /// <summary>
    /// Method ids of the detail status view model's text box and font display jobs, passed to LE_Exception as the
    /// method part of the error code. They follow LE_ErrorMessageID (200 and up), so no id of that class repeats.
    /// </summary>
    internal enum LayoutEditorClassMethodId
    {
        /// <summary>DetermineTextObjectBound</summary>
        DetermineTextObjectBound = 230,
        /// <summary>RotateTextBox</summary>
        RotateTextBox = 231,
        /// <summary>SetEditTextBoxPosition</summary>
        SetEditTextBoxPosition = 232,
        /// <summary>SetPerpendicularTextBoxMaxWidth</summary>
        SetPerpendicularTextBoxMaxWidth = 233,
        /// <summary>UpdateEditTextStyle</summary>
        UpdateEditTextStyle = 234,
        /// <summary>UpdateFontNameDisplay</summary>
        UpdateFontNameDisplay = 235,
        /// <summary>UpdateFontSettings</summary>
        UpdateFontSettings = 236,
        /// <summary>UpdateTextFontColor</summary>
        UpdateTextFontColor = 237,
        /// <summary>UpdateTextFontName</summary>
        UpdateTextFontName = 238,
        /// <summary>UpdateTextFontSize</summary>
        UpdateTextFontSize = 239,
        /// <summary>UpdateTextFontStyle</summary>
        UpdateTextFontStyle = 240,
        /// <summary>UpdateTextFontWeight</summary>
        UpdateTextFontWeight = 241,
    }
}
