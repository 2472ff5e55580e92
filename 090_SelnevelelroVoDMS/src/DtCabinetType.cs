namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// ライブラリの種別 (<see cref="CDtLibraryData.LibraryType"/> に保持する値)。
    /// </summary>
    /// <remarks>
    /// LibraryType は LibraryManager の設定ファイルに数値で書かれ、アクセス情報プラグインが登録時に設定します
    /// (属性がなければ 3)。キャビネット (3) とサイト (4) は DtItemType の LIBRARY と SITE の値です。
    /// 残りの 2 つ (外部サービスのライブラリ) を登録するプラグインはこのツリーにはなく、その値は
    /// DtItemType のどの値 (0～17) とも重ならないように置いています。
    /// </remarks>
    public static class DtCabinetType
    {
        /// <summary>
        /// キャビネット (1 つのライブラリ、CDtCabinet として表示する)
        /// </summary>
        public const int Cabinet = 3;

        /// <summary>
        /// 複数のライブラリをまとめたサイト (CDtSite として表示する)
        /// </summary>
        public const int MultiplexGroup = 4;

        /// <summary>
        /// 外部サービスのライブラリ (ブラウザが接続したら編集プロセス側の接続を切る)
        /// </summary>
        public const int SmartBox = 18;

        /// <summary>
        /// 外部サービスのキャビネット (ブラウザが接続したら編集プロセス側の接続を切る)
        /// </summary>
        public const int DocuWorksCabinet = 19;
    }
}
