namespace Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.Common
{
    /// <summary>
    /// 共通定数定義。
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "Current specifications")]
    internal static class CDtAnnotationDef
    {
        /// <summary> 画像化解像度 MIN値 </summary>
        public const int MIN_RESOLUTION_OF_SNIPPED_PAGE_IMAGE = 72;
        /// <summary> 画像化解像度 MAX値 </summary>
        public const int MAX_RESOLUTION_OF_SNIPPED_PAGE_IMAGE = 600;
        /// <summary> 画像化解像度 既定値 </summary>
        public const int DEFAULT_RESOLUTION_OF_SNIPPED_PAGE_IMAGE = 96;
        /// <summary> 作成者既定値 </summary>
        public const DtAuthorMode DEFAULT_AUTHOR_MODE = DtAuthorMode.LogonName;
        /// <summary> 封印サイズ固定固定既定値 </summary>
        public const bool DEFAULT_FIXED_SEAL_SIZE = false;
        /// <summary> 作成者名既定値 </summary>
        public const string DEFAULT_AUTHOR_NAME = "";
        /// <summary> 「既定値（システム設定）.xml」。既定値の書かれているファイル名 </summary>
        public const string DEFAULT_SYSTEM_SETTING_DATA_FILENAME = "DefaultSystemSettings.xml";
        /// <summary> 「ユーザ（システム設定）.xml」。システム設定の書かれているファイル名 </summary>
        public const string USER_SYSTEM_SETTING_DATA_FILENAME = "UserSystemSettings.xml";
        /// <summary> プロファイルアクセス排他制御用Mutex名</summary>
        public const string USERANNOTATION_MUTEX_NAME = "elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.SystemSettings.xml";
        /// <summary>システム設定_インポート・エクスポートにおいて、格納先に作成するフォルダ名</summary>
        public const string IMPORT_EXPORT_ANNOTATION_WORK_FOLDER_NAME = "Annotation";
    }
}
