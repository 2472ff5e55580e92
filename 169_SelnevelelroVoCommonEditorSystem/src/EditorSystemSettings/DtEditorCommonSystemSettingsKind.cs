namespace Selnevel.elroVo.Common.EditorSystemSettingsPlugin.EditorSystemSettings
{
	/// <summary>
	/// elroVo give editor common system settings kind
	/// </summary>
    public enum DtEditorCommonSystemSettingsKind
    {
        /// <summary>
        /// システム設定[IWB範囲の情報のみを持つPDFに関するメッセージを表示しない] キー
        /// </summary>
        IsIgnoreMsgPdfHasInfoOfOnlyIwbScope,

        /// <summary>
        /// システム設定[ ライブラリ保存先を表示する ]
        /// </summary>
        IsVisibleLibraryDestination,

        /// <summary>
        /// システム設定[ Windowsフォルダー保存先を表示する ]
        /// </summary>
        IsVisibleWindowsFolderDestination,

        /// <summary>
        /// システム設定[ Therefore保存先を表示する ]
        /// </summary>
        IsVisibleThereforeDestination
    }
}
