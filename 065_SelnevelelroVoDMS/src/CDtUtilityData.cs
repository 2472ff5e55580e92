/*
 * Enums shared by the protocol handler and access-info interfaces. IDtProtocolHandler takes
 * DtVersionType, DtRecycleBinOperation and DtFileSystemWatcherOption directly, while the DMS-only
 * handler passes the version and recycle-bin kind as plain int. Enums marked [Flags] give one bit
 * per member, so values combine with | and are tested with &. The other enums are exclusive
 * choices. Members without explicit values, as in DtVersionType, number from 0 in declaration
 * order.
 */
using System;

namespace Selnevel.elroVo.DMS
{

    /// <summary>
    /// サムネイルサイズ（DI互換用データ）
    /// </summary>
    public enum DtThumbnailSize : int
    {
        /// <summary>
        /// サムネイル無し
        /// </summary>
        None = 0,

        /// <summary>
        /// 大きめ(256)
        /// </summary>
        LARGE_THUMBNAIL_SIZE = 256,

        /// <summary>
        /// 中(96)
        /// </summary>
        MEDIUM_THUMBNAIL_SIZE = 96,

        /// <summary>
        /// 小(48)
        /// </summary>
        SMALL_THUMBNAIL_SIZE = 48,
    }

    /// <summary>
    /// バージョンアップ指定（DI互換用データ）
    /// </summary>
    public enum DtVersionType : int
    {
        /// <summary>
        /// マイナーバージョンアップ
        /// </summary>
        MINOR_UP,

        /// <summary>
        /// メジャーバージョンアップ
        /// </summary>
        MAJOR_UP,

        /// <summary>
        /// 上書き
        /// </summary>
        OVERWRITE,
    }

    /// <summary>
    /// 属性値のアクセス可否
    /// </summary>
    [Flags]
    public enum DtAccessibility : int
    {
        /// <summary>
        /// None is 0, so HasFlag(None) is true for every value; test a flag with (value &amp;
        /// Gettable) != 0 instead. Gettable|Settable gives 3.
        /// </summary>
        None = 0,
        Gettable = 1,
        Settable = 2,
    }

    /// <summary>
    /// コピー・移動の可否
    /// </summary>
    [Flags]
    public enum DtCopyMoveCapability : int
    {
        None = 0,
        InnerCopy = 1,
        /// <summary>
        /// InnerCopy|InnerMove gives 3, meaning both are allowed.
        /// </summary>
        InnerMove = 2,
    }

    /// <summary>
    /// 削除の可否
    /// </summary>
    [Flags]
    public enum DtDeleteCapability : int
    {
        /// <summary>
        /// Bits combine, so NormalDelete|FolderDelete is 1|8 = 9.
        /// </summary>
        None = 0,
        NormalDelete = 1,
        MoveDelete = 2,
        FileDelete = 4,
        FolderDelete = 8,
    }

    /// <summary>
    /// 編集の可否
    /// </summary>
    public enum DtEditCapability : int
    {
        /// <summary>
        /// This enum is not [Flags], so EditableButReadonly (3) is a value of its own, even though
        /// it equals Normal|Readonly numerically.
        /// </summary>
        None = 0,
        Normal = 1,
        Readonly = 2,
        EditableButReadonly = 3,
    }

    /// <summary>
    /// FAXクロール種別
    /// </summary>
    public enum DtFaxCrawlType : int
    {
        None = 0,
        New = 1,
        Diff = 2,
        DiffSpot = 3,
        Update = 4,
    }

    /// <summary>
    /// ファイルシステムの機能
    /// </summary>
    [Flags]
    public enum DtFileSystemFeature : int
    {
        /// <summary>
        /// Each value is a single bit, with a gap between 128 and 32768. No member is 0, so an
        /// empty set has no name.
        /// </summary>
        CaseSensitiveSearch = 1,
        CasePreservedNames = 2,
        UnicodeOnDisk = 4,
        PersistentACLS = 8,
        FileCompression = 16,
        VolumeQuotas = 32,
        SupportsSparseFiles = 64,
        SupportsReparsePoints = 128,
        VolumeIsCompressed = 32768,
        SupportsObjectIDs = 65536,
        SupportsEncryption = 131072,
        NamedStreams = 262144,
        ReadOnlyVolume = 524288,
        SequentialWriteOnce = 1048576,
        SupportsTransactions = 2097152,
    }

    /// <summary>
    /// ファイルシステムイベント登録オプション
    /// </summary>
    public enum DtFileSystemWatcherOption : int
    {
        /// <summary>
        /// None is the only member, so an option passed to AddFileSystemWatcher can only be 0 by
        /// name.
        /// </summary>
        None = 0,
    }

    /// <summary>
    /// メモ検索の可否
    /// </summary>
    public enum DtHasMemoSearchCapability : int
    {
        None = 0,
        Local = 1,
        NewDM = 2,
    }

    /// <summary>
    /// 履歴管理種別
    /// </summary>
    public enum DtHistoryManagementType : int
    {
        NONE = 0,
        MAJOR_ONLY = 1,
        MAJOR_AND_MINOR = 2,
        OTHER = 3,
    }

    /// <summary>
    /// ホスト連携変換状態
    /// </summary>
    public enum DtHostConvertStatus : int
    {
        None = 0,
        Success = 1,
        Failed = 2,
        TryAgain = 3,
        Timeout = 4,
    }

    /// <summary>
    /// 属性セット
    /// </summary>
    public enum DtPropertySet : int
    {
        None = 0,
        Local = 1,
        NewDM = 2,
        CCab = 3,
    }

    /// <summary>
    /// ゴミ箱操作種別
    /// </summary>
    public enum DtRecycleBinOperation : int
    {
        None = 0,
        User = 1,
        Admin = 2,
    }

    /// <summary>
    /// ダイアログ非表示指定
    /// </summary>
    [Flags]
    public enum DtSilentMode : int
    {
        /// <summary>
        /// Bits combine to suppress several dialogs at once;
        /// DisablePasswordDialog|DisableErrorDialog is 1|4 = 5.
        /// </summary>
        None = 0,
        DisablePasswordDialog = 1,
        DisableInformationDialog = 2,
        DisableErrorDialog = 4,
    }

    /// <summary>
    /// アップロード・ダウンロードの可否
    /// </summary>
    [Flags]
    public enum DtUploadDownloadCapability : int
    {
        /// <summary>
        /// Upload|Download gives 3, meaning both directions are allowed.
        /// </summary>
        None = 0,
        Upload = 1,
        Download = 2,
    }

    /// <summary>
    /// 監視する変更種別
    /// </summary>
    [Flags]
    public enum DtWatcherChangeTypes : int
    {
        Created = 1,
        Deleted = 2,
        Changed = 4,
        Renamed = 8,
        /// <summary>
        /// All is 1|2|4|8 = 15 and covers Created through Renamed; Unknown (16) and Moved (32) lie
        /// outside it.
        /// </summary>
        All = 15,
        Unknown = 16,
        Moved = 32,
    }

}
