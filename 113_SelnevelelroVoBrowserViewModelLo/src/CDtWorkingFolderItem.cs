/*
 * Holds one working-folder entry for the browser view: its meta-data and document paths, transfer
 * type, dates, size, thumbnails and a list of extended properties. The memo text, memo colour,
 * memo flag and page count are read from that list. Most memo getters scan ExtendProperties by key
 * and fall back to private cached fields when the list is empty, and the setters write both the
 * matching property and the cache. The memo checks are computed lazily and cached behind flags
 * that UpdateData clears. UpdateData copies another item's state into this instance, rebuilds the
 * size text and thumbnails, then raises a change for every property.
 */
namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Security;
    using System.Threading;
    using System.Windows;
    using System.Windows.Media;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.DMS;
    using Selnevel.elroVo.Common.Data;

    /// <summary>
    /// ワーキングフォルダアイテム情報
    /// </summary>
    public class CDtWorkingFolderItem : CDtAbstractViewItemInfo, IDtRenameInfo
    {
        /// <summary>
        /// メモ文字
        /// </summary>
        private string m_memo = string.Empty;

        /// <summary>
        /// メタ情報ファイルの本体プロパティ
        /// </summary>
        private string m_plugInName;

        /// <summary>
        /// 大サイズサムネイル画像
        /// </summary>
        private ImageSource m_largeThumbnailImageSource;

        /// <summary>
        /// 中サイズサムネイル画像
        /// </summary>
        private ImageSource m_middleThumbnailImageSource;

        /// <summary>
        /// 小サイズサムネイル画像
        /// </summary>
        private ImageSource m_smallThumbnailImageSource;

        /// <summary>
        /// Memoアイコンタイプ
        /// </summary>
        private DtMemoIconType m_memoIconType;

        /// <summary>
        /// 付箋プロパティが存在するか
        /// </summary>
        private bool m_hasMemoProperties;

        /// <summary>
        /// 付箋プロパティが存在するか(付箋プロパティ存在チェックを実施したか)
        /// </summary>
        private bool m_isCheckedMemoProperties;

        /// <summary>
        /// 付箋編集可能か
        /// </summary>
        private bool m_canEditMemo;

        /// <summary>
        /// 付箋編集確認実施済みか
        /// </summary>
        private bool m_isCheckedCanEditMemo;

        /// <summary>
        /// メニュー付箋編集可能か
        /// </summary>
        private bool m_canEditMemoMenu;

        /// <summary>
        /// メニュー付箋編集チェック実行済みか
        /// </summary>
        private bool m_isCheckedCanEditMemoMenu;

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtWorkingFolderItem" /> class.
        /// </summary>
        public CDtWorkingFolderItem()
        {
            // Both lists start empty rather than null, so getters that test Count work on an item
            // built with this constructor.
            this.BasicProperties
                = new List<Selnevel.elroVo.Common.Data.CDtItemProperty>();
            this.ExtendProperties
                = new List<Selnevel.elroVo.Common.Data.CDtItemProperty>();
            // Add is the default transfer type; only Link makes CanRemove true and switches
            // TransferTypeForCulture to its other text.
            this.TransferType = DtTransferType.Add;
            this.m_plugInName = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtWorkingFolderItem" /> class.
        /// </summary>
        /// <param name="i_metaDataFilePath">メタ情報ファイルパス</param>
        /// <param name="i_documentFilePath">ドキュメントファイルパス</param>
        /// <param name="i_basicProperties">基本プロパティ情報</param>
        /// <param name="i_extendProperties">拡張プロパティ情報</param>
        /// <param name="i_transferType">ハンドリングモード</param>
        /// <param name="i_plugInName">メタ情報ファイルの本体プロパティ</param>
        /// <param name="i_documentFileRelativePath">ドキュメントファイル相対パス</param>
        [CLSCompliant(false)]
        public CDtWorkingFolderItem(
            string i_metaDataFilePath,
            string i_documentFilePath,
            IList<CDtItemProperty> i_basicProperties,
            IList<CDtItemProperty> i_extendProperties,
            DtTransferType i_transferType,
            string i_plugInName,
            string i_documentFileRelativePath)
            : this()
        {
            // Only the meta-data path is required, because Address and EqualsItem build on it; the
            // document paths are stored even when they are null.
            if (string.IsNullOrEmpty(i_metaDataFilePath))
            {
                throw new ArgumentException("i_metaDataFilePath is Null or Empty");
            }

            this.MetaDataFilePath = i_metaDataFilePath;
            this.DocumentFilePath = i_documentFilePath;
            this.DocumentFileRelativePath = i_documentFileRelativePath;
            // A null list keeps the empty list made by the parameterless constructor, so callers
            // may pass null for either property set.
            if (i_basicProperties != null)
            {
                this.BasicProperties = i_basicProperties;
            }

            if (i_extendProperties != null)
            {
                this.ExtendProperties = i_extendProperties;
            }

            this.TransferType = i_transferType;
            // A null or empty plug-in name keeps the empty string set by the parameterless
            // constructor, so PlugInName is never null after construction.
            if ((i_plugInName != null) && !string.IsNullOrEmpty(i_plugInName))
            {
                this.m_plugInName = i_plugInName;
            }
        }

        /// <summary>
        /// ビューアイテムコンテナ区分のプロパティを取得します。
        /// このプロパティは読み取り専用です。
        /// </summary>
        public override DtFileType ViewItemType
        {
            get
            {
                // Reported as a container, whatever the document's extension is.
                return DtFileType.Container;
            }
        }

        /// <summary>
        /// プラグイン名を取得します。
        /// このプロパティは読み取り専用です。
        /// </summary>
        public override string PlugInName
        {
            get
            {
                return this.m_plugInName;
            }
        }

        /// <summary>
        /// 場所を取得します。
        /// このプロパティは読み取り専用です。
        /// </summary>
        public override string Address
        {
            get
            {
                // The location is derived from the meta-data file path, not from the document
                // path.
                return CDtAbstractItemWrapperHelper.ConvertToLocation(this.MetaDataFilePath);
            }
        }

        /// <summary>
        /// Gets a value indicating whether CanOutput
        /// </summary>
        public override bool CanOutput
        {
            // Output is allowed for single and multiple selections, regardless of transfer type or
            // memo state.
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether CanMultiOutput
        /// </summary>
        public override bool CanMultiOutput
        {
            get { return true; }
        }

        /// <summary>
        /// アイコン表示用画像を取得します。
        /// </summary>
        public override ImageSource IconImageSource
        {
            get
            {
                // The document path and leaf name are read once, so the helper call below gets one
                // consistent pair.
                ImageSource iconImageSource = null;
                var originFilePath = this.DocumentFilePath;
                var originFileLeafName = this.FileLeafName;

                // Without a leaf name there is nothing to resolve, so no helper is called and
                // bindings get null.
                if (originFileLeafName == null)
                {
                    return null; // ファイル名がない場合は nullを返却する。
                }

                // サムネイルサイズ情報を取得
                DtThumbnailSize thumbnailSize = CDtAbstractItemWrapperHelper.getThumbnailSize(
                    this.ThumbnailsRequest);

                // プロパティ名
                const string PropertyName = "IconImageSource";

                if (thumbnailSize.Equals(DtThumbnailSize.LARGE_THUMBNAIL_SIZE))
                {
                    // Passing null as the cache means no stored image is given to the helper, so
                    // the result depends only on the size, the document path and the leaf name.
                    iconImageSource = CDtAbstractItemWrapperHelper.getThumbnailImageSource(
                        thumbnailSize,
                            originFilePath,
                            originFileLeafName,
                            "ico_folder_shortcut.png",
                            null, // キャッシュを使用しない
                            PropertyName,
                            this.onNotifyPropertyChanged);
                }
                else
                {
                    iconImageSource = CDtAbstractItemWrapperHelper.getThumbnailImageSource(
                        thumbnailSize,
                            originFilePath,
                            originFileLeafName,
                            "ico_folder_shortcut.png",
                            null, // キャッシュを使用しない
                            PropertyName,
                            this.onNotifyPropertyChanged);
                }

                return iconImageSource;
            }
        }

        /// <summary>
        /// 大サイズサムネイル画像（操作無）取得します。
        /// </summary>
        public override ImageSource LargeThumbnailIconImageSource
        {
            get
            {
                ImageSource ret = null;

                // プロパティ名
                const string PropertyName = "LargeThumbnailIconImageSource";

                // The icon variant is built only after a large thumbnail has been stored through
                // LargeThumbnailImageSource, and until then it returns null. The stored image
                // itself is not passed on: the helper gets only the size, path and leaf name.
                if (this.m_largeThumbnailImageSource != null)
                {
                    ret = CDtAbstractItemWrapperHelper.getImageSource(
                        DtThumbnailSize.LARGE_THUMBNAIL_SIZE,
                        this.DocumentFilePath,
                        this.FileLeafName,
                        PropertyName,
                        this.onNotifyPropertyChanged);
                }

                return ret;
            }

            // Assignments are ignored; the value changes through the LargeThumbnailImageSource
            // setter, which also raises the change for this property.
            set
            {
            }
        }

        /// <summary>
        /// 中サイズサムネイル画像（操作無）取得します。
        /// </summary>
        public override ImageSource MiddleThumbnailIconImageSource
        {
            get
            {
                ImageSource ret = null;

                // プロパティ名
                const string PropertyName = "MiddleThumbnailIconImageSource";

                // Same rule as the large variant: null until a medium thumbnail has been stored.
                if (this.m_middleThumbnailImageSource != null)
                {
                    ret = CDtAbstractItemWrapperHelper.getImageSource(
                        DtThumbnailSize.MEDIUM_THUMBNAIL_SIZE,
                        this.DocumentFilePath,
                        this.FileLeafName,
                        PropertyName,
                        this.onNotifyPropertyChanged);
                }

                return ret;
            }

            // Ignored like the large variant; the MiddleThumbnailImageSource setter raises this
            // property's change.
            set
            {
            }
        }

        /// <summary>
        /// 小サイズサムネイル画像（操作無）取得します。
        /// </summary>
        public override ImageSource SmallThumbnailIconImageSource
        {
            get
            {
                ImageSource ret = null;

                // プロパティ名
                const string PropertyName = "SmallThumbnailIconImageSource";

                // Null until a small thumbnail has been stored through SmallThumbnailImageSource.
                if (this.m_smallThumbnailImageSource != null)
                {
                    ret = CDtAbstractItemWrapperHelper.getImageSource(
                        DtThumbnailSize.SMALL_THUMBNAIL_SIZE,
                        this.DocumentFilePath,
                        this.FileLeafName,
                        PropertyName,
                        this.onNotifyPropertyChanged);
                }

                return ret;
            }

            set
            {
            }
        }

        /// <summary>
        /// 大サイズサムネイル画像取得します。
        /// </summary>
        public override ImageSource LargeThumbnailImageSource
        {
            get
            {
                // Passes the stored image as the cached value, together with a fallback icon name
                // specific to the large size.
                return CDtAbstractItemWrapperHelper.getThumbnailImageSource(
                    DtThumbnailSize.LARGE_THUMBNAIL_SIZE,
                    this.DocumentFilePath,
                    this.FileLeafName,
                    "ico_folder_shortcut_xl.png",
                    this.m_largeThumbnailImageSource,
                    "LargeThumbnailImageSource",
                    this.onNotifyPropertyChanged);
            }

            set
            {
                // Both notifications are needed: the second makes bindings re-read
                // LargeThumbnailIconImageSource, whose getter becomes non-null only once this
                // field is set.
                this.m_largeThumbnailImageSource = value;
                this.onNotifyPropertyChanged("LargeThumbnailImageSource");
                this.onNotifyPropertyChanged("LargeThumbnailIconImageSource");
            }
        }

        /// <summary>
        /// 中サイズサムネイル画像取得します。
        /// </summary>
        public override ImageSource MiddleThumbnailImageSource
        {
            get
            {
                return CDtAbstractItemWrapperHelper.getThumbnailImageSource(
                    DtThumbnailSize.MEDIUM_THUMBNAIL_SIZE,
                    this.DocumentFilePath,
                    this.FileLeafName,
                    "ico_folder_shortcut_l.png",
                    this.m_middleThumbnailImageSource,
                    "MiddleThumbnailImageSource",
                    this.onNotifyPropertyChanged);
            }

            set
            {
                // Storing a medium thumbnail also raises MiddleThumbnailIconImageSource, so that
                // getter is evaluated again against the new field.
                this.m_middleThumbnailImageSource = value;
                this.onNotifyPropertyChanged("MiddleThumbnailImageSource");
                this.onNotifyPropertyChanged("MiddleThumbnailIconImageSource");
            }
        }

        /// <summary>
        /// 小サイズサムネイル画像取得します。
        /// </summary>
        public override ImageSource SmallThumbnailImageSource
        {
            get
            {
                return CDtAbstractItemWrapperHelper.getThumbnailImageSource(
                    DtThumbnailSize.SMALL_THUMBNAIL_SIZE,
                    this.DocumentFilePath,
                    this.FileLeafName,
                    "ico_folder_shortcut_m.png",
                    this.m_smallThumbnailImageSource,
                    "SmallThumbnailImageSource",
                    this.onNotifyPropertyChanged);
            }

            set
            {
                // The small size uses the same pairing: both the image property and the icon
                // property are announced.
                this.m_smallThumbnailImageSource = value;
                this.onNotifyPropertyChanged("SmallThumbnailImageSource");
                this.onNotifyPropertyChanged("SmallThumbnailIconImageSource");
            }
        }

        /// <summary>
        /// 探索パネル展開形式アイコン表示用画像。
        /// </summary>
        public override ImageSource NavigationExpandedIconImageSource
        {
            // Working-folder items have no navigation, auto-execution or monitoring icons, so
            // these four getters return null.
            get { return null; }
        }

        /// <summary>
        /// 探索パネル折り畳み形式アイコン表示用画像。
        /// </summary>
        public override ImageSource NavigationCollapsedIconImageSource
        {
            get { return null; }
        }

        /// <summary>
        /// 自動実行監視フォルダ登録解除用の自動実行監視フォルダアイコン表示用画像
        /// </summary>
        public override ImageSource AutoExecutionMonitoringFolderIconImageSource
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the monitoring thumbnail icon image source.
        /// </summary>
        /// <value>The monitoring thumbnail icon image source.</value>
        public override ImageSource MonitoringThumbnailIconImageSource
        {
            get { return null; }
        }

        /// <summary>
        /// 検索結果であるか否か。
        /// </summary>
        public override bool IsSearchResult
        {
            get
            {
                return false;
            }

            // Assignments are discarded, so this item never reports itself as a search result.
            set
            {
                // nop
            }
        }

        /// <summary>
        /// 文書の種類の取得。
        /// </summary>
        public override string TypeName
        {
            get
            {
                // A null or empty extension maps to the localized text for key GL_FLV_0012_0014;
                // otherwise the file-type manager supplies the name for the extension.
                if (string.IsNullOrEmpty(this.FileExtension))
                {
                    return CDtBrowserLocalizeData.Instance.GetProperty(
                        "GL_FLV_0012_0014");
                }

                return CDtFileTypeManager.Instance.GetFileTypeName(this.FileExtension);
            }
        }

        /// <summary>
        /// 拡張子
        /// </summary>
        public string Extension
        {
            get
            {
                // Uses the same localized fallback as TypeName, so an item with no extension shows
                // that text instead of an empty string.
                if (string.IsNullOrEmpty(this.FileExtension))
                {
                    return CDtBrowserLocalizeData.Instance.GetProperty(
                        "GL_FLV_0012_0014");
                }

                return this.FileExtension;
            }
        }

        /// <summary>
        /// プロパティの辞書。このアイテムでは常に null を返す。
        /// </summary>
        public override CDtExceptionlessDictionary<string, object> PropertiesDataDictionary
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// 拡張プロパティ読み込み済みか否か。true = 読み込み済み、false = 未読み込み
        /// </summary>
        public override bool IsExtensionPropertyCompletedAcquisition
        {
            // Plain auto-property; UpdateData copies it from the source item and then forces it to
            // true.
            get;
            set;
        }

        /// <summary>
        /// 表示順序指定のタイプ
        /// </summary>
        public override DtViewItemInfoType ViewItemInfoType
        {
            get
            {
                return DtViewItemInfoType.WorkingFolder;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can rename.
        /// </summary>
        /// <value><c>true</c> if this instance can rename; otherwise, <c>false</c>.</value>
        public override bool CanRename
        {
            get
            {
                // Renaming is always allowed, regardless of transfer type.
                return true;
            }
        }

        /// <summary>
        /// ハンドリング処理タイプ
        /// </summary>
        [CLSCompliant(false)]
        public DtTransferType TransferType { get; private set; }

        /// <summary>
        /// ドキュメントファイルパス
        /// </summary>
        public string DocumentFilePath { get; private set; }

        /// <summary>
        /// ドキュメントファイル相対パス
        /// </summary>
        public string DocumentFileRelativePath { get; private set; }

        /// <summary>
        /// メタ情報ファイルパス
        /// </summary>
        public string MetaDataFilePath { get; private set; }

        /// <summary>
        /// ドキュメントファイルID
        /// </summary>
        public Guid DocumentID { get; set; }

        /// <summary>
        /// ドキュメントファイルタイプ
        /// </summary>
        [CLSCompliant(false)]
        public DtItemType FileType { get; set; }

        /// <summary>
        /// ドキュメントファイル作成日時
        /// </summary>
        public System.DateTime Created { get; set; }

        /// <summary>
        /// ドキュメントファイルサイズ
        /// </summary>
        public long FileSize { get; set; }

        /// <summary>
        /// ドキュメントファイル更新日時
        /// </summary>
        public System.DateTime Modified { get; set; }

        /// <summary>
        /// 基本プロパティ情報リスト
        /// </summary>
        [CLSCompliant(false)]
        public IList<CDtItemProperty> BasicProperties { get; private set; }

        /// <summary>
        /// 拡張プロパティ情報リスト
        /// </summary>
        [CLSCompliant(false)]
        public IList<CDtItemProperty> ExtendProperties { get; private set; }

        /// <summary>
        /// ドキュメントファイルのサイズ
        /// </summary>
        public string FileSizeB { get; set; }

        /// <summary>
        /// ハンドリングモードをロケール文字列に変換して返します。
        /// </summary>
        public string TransferTypeForCulture
        {
            get
            {
                // Only Link selects GL_PTY_0001_0051; Add and every other transfer type fall
                // through to GL_PTY_0001_0050.
                if (DtTransferType.Link.Equals(this.TransferType))
                {
                    return CDtBrowserLocalizeData.Instance.GetProperty(
                        "GL_PTY_0001_0051");
                }
                else
                {
                    return CDtBrowserLocalizeData.Instance.GetProperty(
                        "GL_PTY_0001_0050");
                }
            }
        }

        /// <summary>
        /// 削除可能か
        /// </summary>
        public bool CanRemove
        {
            get
            {
                bool ret = false;
                // Only Link items can be removed; an item left at the default Add gives false.
                if (DtTransferType.Link.Equals(this.TransferType))
                {
                    ret = true;
                }

                return ret;
            }
        }

        /// <summary>
        /// 登録日時
        /// </summary>
        public System.DateTime Imported { get; set; }

        /// <summary>
        /// ドキュメントファイル拡張子
        /// </summary>
        public string FileExtension { get; set; }

        /// <summary>
        /// 取込期限切れ日
        /// </summary>
        public System.DateTime TimeOutDate { get; set; }

        /// <summary>
        /// 付箋プロパティが存在するか
        /// </summary>
        public bool HasMemoProperties
        {
            get
            {
                // The result is computed on the first read and kept until UpdateData replaces the
                // extended properties.
                if (!this.m_isCheckedMemoProperties)
                {
                    // The flag is reset to false before the check, so a recomputation after
                    // UpdateData cannot keep a stale true.
                    this.m_hasMemoProperties = false;

                    // 付箋タグ、付箋色タグ、付箋あり属性が存在するか
                    // 付箋データがないアイテムで付箋色タグが追加されており、付箋色が残った状態になっているためチェック
                    if (this.ExtendProperties != null && this.ExtendProperties.Count >= 3)
                    {
                        // All three keys are required, and the count test before this line is a
                        // cheap lower bound ahead of the three Any scans. For example, a list that
                        // holds Memo and MemoColor but no HasMemo gives false.
                        this.m_hasMemoProperties = this.anyExtendProperties("Selnevel.elroVo.Memo") &&
                            this.anyExtendProperties("Selnevel.elroVo.MemoColor") &&
                            this.anyExtendProperties("Selnevel.elroVo.HasMemo");
                    }

                    // The check is marked done even when the list is null or short, so later reads
                    // return the cached false without scanning again.
                    this.m_isCheckedMemoProperties = true;
                }

                return this.m_hasMemoProperties;
            }
        }

        /// <summary>
        /// 付箋編集可能か
        /// </summary>
        public bool CanEditMemo
        {
            get
            {
                // Computed once and cached until UpdateData clears m_isCheckedCanEditMemo;
                // changing the memo keys through Memo or MemoIconType does not reset it.
                if (!this.m_isCheckedCanEditMemo)
                {
                    this.m_canEditMemo = false;

                    // 付箋プロパティ存在チェック
                    if (this.HasMemoProperties)
                    {
                        // 拡張プロパティ取得
                        var memoProperty = this.singleExtendProperties("Selnevel.elroVo.Memo");
                        // HasMemoProperties has shown that each key occurs at least once. Single
                        // still throws InvalidOperationException if a key occurs more than once,
                        // and this getter does not catch it.
                        var memoColorProperty = this.singleExtendProperties("Selnevel.elroVo.MemoColor");
                        var hasMemoProperty = this.singleExtendProperties("Selnevel.elroVo.HasMemo");

                        // 付箋編集可能かどうかチェック
                        if (CDtAbstractItemWrapperHelper.canMemoUserEditable(memoProperty, memoColorProperty, hasMemoProperty))
                        {
                            this.m_canEditMemo = true;
                        }
                    }

                    // The flag is set only after the work, so an exception from Single leaves the
                    // check unmarked and the next read tries again.
                    this.m_isCheckedCanEditMemo = true;
                }

                return this.m_canEditMemo;
            }
        }

        /// <summary>
        /// メニュー付箋編集可能か
        /// </summary>
        public bool CanEditMemoMenu
        {
            get
            {
                // Same caching rule as CanEditMemo but with its own flag, so the two results can
                // be read in either order.
                if (!this.m_isCheckedCanEditMemoMenu)
                {
                    this.m_canEditMemoMenu = false;
                    
                    // 付箋プロパティ存在チェック
                    if (this.HasMemoProperties)
                    {
                        // 拡張プロパティ取得
                        var memoProperty = this.singleExtendProperties("Selnevel.elroVo.Memo");
                        var memoColorProperty = this.singleExtendProperties("Selnevel.elroVo.MemoColor");
                        var hasMemoProperty = this.singleExtendProperties("Selnevel.elroVo.HasMemo");

                        // 付箋編集可能かどうかチェック
                        if (CDtAbstractItemWrapperHelper.canMemoUserEditable(memoProperty, memoColorProperty, hasMemoProperty))
                        {
                            this.m_canEditMemoMenu = true;
                        }
                        // 付箋あり属性の確認
                        else if (hasMemoProperty.Value != null && (bool)hasMemoProperty.Value == true)
                        {
                            // The menu entry is also enabled when the HasMemo value is true even
                            // though the user-edit check failed. For example, if
                            // canMemoUserEditable is false and HasMemo is true, this gives true
                            // while CanEditMemo stays false.
                            this.m_canEditMemoMenu = true;
                        }
                    }

                    this.m_isCheckedCanEditMemoMenu = true;
                }

                return this.m_canEditMemoMenu;
            }
        }

        /// <summary>
        /// メニュー付箋削除可能か
        /// </summary>
        public bool CanDeleteMemoMenu
        {
            get
            {
                // Menu deletion follows CanEditMemo, not CanEditMemoMenu, so in the HasMemo-only
                // case the menu allows editing but not deleting.
                return this.CanEditMemo;
            }
        }

        /// <summary>
        /// 付箋
        /// </summary>
        public string Memo
        {
            get
            {
                // 付箋は拡張プロパティから取得する
                // 拡張プロパティが存在しない場合はキャッシュデータから返す（各機能共通でここを通っているためキャッシュへ保存する必要はない）
                // 拡張プロパティが存在する場合はキャッシュデータを拡張プロパティから取得した値で設定する
                if (this.hasExtendProperties())
                {
                    // The first property named Selnevel.elroVo.Memo wins; a value that is not a
                    // string becomes null through the as cast and overwrites the cache.
                    foreach (var item in this.ExtendProperties)
                    {
                        if (item.Item == "Selnevel.elroVo.Memo")
                        {
                            this.m_memo = item.Value as string;
                            break;
                        }
                    }
                }

                // When the list is null or empty, the last cached memo is returned; a list without
                // the Memo key also leaves the cache unchanged.
                return this.m_memo;
            }

            set
            {
                // 付箋は拡張プロパティに保存する
                // 拡張プロパティが存在する場合は拡張プロパティの値を更新する
                // キャッシュデータも更新する
                if (this.hasExtendProperties())
                {
                    // Only an existing Memo property is updated. No property is added when the key
                    // is missing, so the value then lives only in m_memo.
                    foreach (var item in this.ExtendProperties)
                    {
                        if (item.Item == "Selnevel.elroVo.Memo")
                        {
                            item.Value = value;
                            break;
                        }
                    }
                }

                this.m_memo = value;
            }
        }

        /// <summary>
        /// 付箋ツールチップ表示
        /// </summary>
        public Visibility MemoToolTipVisibilty
        {
            get
            {
                // Hidden rather than Collapsed, so the tooltip keeps its layout space when the
                // memo is null or empty.
                return string.IsNullOrEmpty(this.Memo) ? Visibility.Hidden : Visibility.Visible;
            }
        }

        /// <summary>
        /// 付箋アイコン表示
        /// </summary>
        public Visibility MemoIconVisibility
        {
            get
            {
                // Collapsed removes the icon from layout. Visibility depends only on the HasMemo
                // property, not on whether any memo text exists.
                if (!this.isMemoIconVisible())
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }

        /// <summary>
        /// 付箋色タイプ
        /// </summary>
        public DtMemoIconType MemoIconType
        {
            get
            {
                // 拡張プロパティが存在しない場合はキャッシュデータから返す（各機能共通でここを通っているためキャッシュへ保存する必要はない）
                // 拡張プロパティが存在する場合はキャッシュデータを拡張プロパティから取得した値で設定する
                if (this.hasExtendProperties())
                {
                    foreach (var item in this.ExtendProperties)
                    {
                        if (item.Item == "Selnevel.elroVo.MemoColor")
                        {
                            // A null colour maps to None; any other value is cast to
                            // System.Drawing.Color before it is converted to an icon type.
                            if (item.Value != null)
                            {
                                this.m_memoIconType = CDtBrowserConvertUtility.MemoIconColorToType((System.Drawing.Color)item.Value);
                            }
                            else
                            {
                                this.m_memoIconType = DtMemoIconType.None;
                            }

                            break;
                        }
                    }
                }

                // With no extended properties, or no MemoColor key, the cached type is returned as
                // it was last set.
                return this.m_memoIconType;
            }

            set
            {
                // Calling the getter first re-syncs the cache from the property, so setting the
                // value that is already stored does nothing.
                if (!this.MemoIconType.Equals(value))
                {
                    // 拡張プロパティが存在する場合は拡張プロパティの値を更新する
                    if (this.hasExtendProperties())
                    {
                        foreach (var item in this.ExtendProperties)
                        {
                            if (item.Item == "Selnevel.elroVo.MemoColor")
                            {
                                // Unknown leaves the extended property untouched, but the cache
                                // below is still set to Unknown.
                                if (DtMemoIconType.Unknown.Equals(value))
                                {
                                    // 未定義の付箋色では処理しない
                                    break;
                                }
                                else if (DtMemoIconType.None.Equals(value))
                                {
                                    // None clears the stored colour to null, which the getter maps
                                    // back to None.
                                    item.Value = null;
                                }
                                else
                                {
                                    // Any other type is converted to a colour and stored; a later
                                    // read converts it back through MemoIconColorToType.
                                    item.Value = CDtBrowserConvertUtility.MemoIconTypeToColor(value);
                                }

                                break;
                            }
                        }
                    }

                    // 付箋色が拡張プロパティで存在しないデータが存在するのでキャッシュデータも更新を行う
                    this.m_memoIconType = value;
                }
            }
        }

        /// <summary>
        /// Memoアイコンソース
        /// </summary>
        public System.Windows.Media.ImageSource MemoIconSource
        {
            get
            {
                // Reading this property can change data. A hidden icon resets the colour to None,
                // and a visible icon with no colour is set to NoColor. Both changes go through the
                // MemoIconType setter, and so reach the extended property when the MemoColor key
                // exists.
                if (!this.isMemoIconVisible())
                {
                    // The switch to None happens only when the type differs, so a hidden icon that
                    // has no colour causes no write.
                    if (!this.MemoIconType.Equals(DtMemoIconType.None))
                    {
                        this.MemoIconType = DtMemoIconType.None;
                    }

                    return null;
                }
                else
                {
                    ImageSource iconSource = null;

                    // A visible memo with no colour is changed to NoColor before the icon lookup,
                    // so GetMemoIcon is never asked for None here.
                    if (this.MemoIconType.Equals(DtMemoIconType.None))
                    {
                        this.MemoIconType = DtMemoIconType.NoColor;
                    }

                    // Access or I/O failures while loading the icon are logged and give a null
                    // icon instead of reaching the binding.
                    try
                    {
                        // 付箋タイプに対応した付箋アイコンを返す
                        iconSource = CDtIconManager.Instance.GetMemoIcon(this.MemoIconType);
                    }
                    catch (UnauthorizedAccessException exception)
                    {
                        CDtAbstractViewItemInfo.Logger.LogErrorException(exception);
                        return null;
                    }
                    catch (IOException exception)
                    {
                        CDtAbstractViewItemInfo.Logger.LogErrorException(exception);
                        return null;
                    }

                    return iconSource;
                }
            }
        }

        /// <summary>
        /// 総ページ数
        /// </summary>
        public string TotalPages
        {
            get
            {
                // totalPages starts at -1, so every path that does not parse a positive count ends
                // with the empty string.
                long totalPages = -1;
                try
                {
                    if (this.hasExtendProperties())
                    {
                        // 拡張プロパティからキー項目を持つアイテムを取得する
                        CDtItemProperty totalPagesElement 
                            = this.singleOrDefaultExtendProperties("Selnevel.elroVo.TotalPages");

                        // SingleOrDefault throws InvalidOperationException when the TotalPages key
                        // occurs more than once, and the catch below turns that into an empty
                        // string too. The value is read through ToString, so both stored numbers
                        // and numeric strings parse.
                        if (totalPagesElement != null
                            && totalPagesElement.Value != null
                            && Int64.TryParse(totalPagesElement.Value.ToString(), out totalPages)
                            && totalPages > 0)
                        {
                            // ページ数が0以下の場合は空文字
                            // 1ページのみの場合は単数形、複数ページは複数形で表示する
                            if (totalPages == 1)
                            {
                                // For example, "1" parses to 1 and uses GL_FLV_0013_0003, and "12"
                                // parses to 12 and uses GL_FLV_0013_0004; "0", "-3" or "abc" use
                                // neither.
                                return CDtBrowserLocalizeData.Instance.GetProperty(
                                    "GL_FLV_0013_0003", totalPages);
                            }
                            else
                            {
                                return CDtBrowserLocalizeData.Instance.GetProperty(
                                    "GL_FLV_0013_0004", totalPages);
                            }
                        }
                    }
                }
                catch (System.InvalidOperationException)
                {
                }

                // Also reached when the list is empty or the key is absent.
                return string.Empty;
            }
        }

        /// <summary>
        /// 総ページ数。ツールチップ用。
        /// </summary>
        public string DisplayTotalPages
        {
            get
            {
                long totalPages = -1;
                try
                {
                    if (this.hasExtendProperties())
                    {
                        // 拡張プロパティからキー項目を持つアイテムを取得する
                        CDtItemProperty totalPagesElement =
                            this.singleOrDefaultExtendProperties("Selnevel.elroVo.TotalPages");

                        // Same lookup and rules as TotalPages, but the number is returned bare
                        // with invariant formatting; for example, a stored 1500 gives "1500" with
                        // no separators.
                        if (totalPagesElement != null
                            && totalPagesElement.Value != null
                            && Int64.TryParse(totalPagesElement.Value.ToString(), out totalPages)
                            && totalPages > 0)
                        {
                            // ページ数が0以下の場合は空文字
                            return totalPages.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                }
                catch (System.InvalidOperationException)
                {
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// 同一アイテムかどうかを比較する
        /// </summary>
        /// <param name="i_data">表示アイテム</param>
        /// <returns>比較結果</returns>
        public override bool EqualsItem(IDtViewItemInfo i_data)
        {
            bool ret = false;
            // Items of any other type, and null, compare as unequal.
            var viewItem = i_data as CDtWorkingFolderItem;

            if (viewItem != null)
            {
                // アイテムのメタファイル、ドキュメントファイルパスが一致している場合、同一のアイテムとみなす
                if (string.Equals(this.MetaDataFilePath, viewItem.MetaDataFilePath, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(this.DocumentFilePath, viewItem.DocumentFilePath, StringComparison.OrdinalIgnoreCase))
                {
                    // Both paths are compared ordinally with case ignored, so "Dir/A.txt" and
                    // "dir/a.TXT" match; two null document paths also compare as equal.
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// ビューアイテムを更新する
        /// </summary>
        /// <param name="i_data">ビューアイテム情報</param>
        public override void UpdateData(IDtViewItemInfo i_data)
        {
            var viewItem = i_data as CDtWorkingFolderItem;

            // Nothing happens when the source is not a CDtWorkingFolderItem, null included, and no
            // notification is raised.
            if (viewItem != null)
            {
                // ThumbnailsRequest is copied here; updateThumbnailInformation later uses it to
                // choose which size to refresh.
                this.ThumbnailsRequest = viewItem.ThumbnailsRequest; // サムネイルファイル取得状態情報
                // The lists are shared by reference with the source item, not copied, so later
                // Memo or MemoIconType writes on either item change the same property objects.
                this.BasicProperties = viewItem.BasicProperties; // 基本プロパティ情報リスト
                this.Created = viewItem.Created; // ドキュメントファイル作成日時
                this.DocumentFilePath = viewItem.DocumentFilePath; // ドキュメントファイルパス
                this.DocumentFileRelativePath = viewItem.DocumentFileRelativePath; // ドキュメントファイル相対パス
                this.DocumentID = viewItem.DocumentID; // ドキュメントファイルID
                this.Imported = viewItem.Imported; // 登録日時
                this.TimeOutDate = viewItem.TimeOutDate;  // 取込期限切れ日
                this.ExtendProperties = viewItem.ExtendProperties; // 拡張プロパティ情報リスト
                // The three memo caches are cleared as soon as ExtendProperties is replaced, so
                // HasMemoProperties, CanEditMemo and CanEditMemoMenu recompute from the new list
                // on their next read.
                this.m_isCheckedMemoProperties = false;
                this.m_isCheckedCanEditMemo = false;
                this.m_isCheckedCanEditMemoMenu = false;
                this.FileExtension = viewItem.FileExtension; // ドキュメントファイル拡張子
                this.FileLeafName = viewItem.FileLeafName; // ドキュメントファイル名
                // The meta-data and document paths are replaced as well, so after an update
                // EqualsItem compares against the source's paths.
                this.MetaDataFilePath = viewItem.MetaDataFilePath; // メタ情報ファイルパス
                this.IsExtensionPropertyCompletedAcquisition = viewItem.IsExtensionPropertyCompletedAcquisition; // 拡張プロパティ読み込み済みか否か
                this.IsCutItem = viewItem.IsCutItem; // 切り取りか否か
                this.Modified = viewItem.Modified; // ドキュメントファイル更新日時
                // The plug-in name comes from the source's PlugInName, which returns its private
                // field, so an empty name is copied as it is.
                this.m_plugInName = viewItem.PlugInName; // プラグイン名
                this.TransferType = viewItem.TransferType; // ハンドリング処理タイプ
                this.FileSize = viewItem.FileSize; // ドキュメントファイルサイズ
                // This copied text is overwritten by setFileSize during the member update below,
                // which rebuilds it from FileSize.
                this.FileSizeB = viewItem.FileSizeB; // ファイルサイズ（○○.○○ KBのような表示名表示用データを保持）
                this.FileType = viewItem.FileType; // ドキュメントファイルタイプ
                this.CircularComment = viewItem.CircularComment; // 回報文
                // The thumbnails must be copied before the member update, which reads ThumbnailL,
                // ThumbnailM or ThumbnailS to refresh the image properties.
                this.ThumbnailL = viewItem.ThumbnailL; // 大サイズサムネイル
                this.ThumbnailM = viewItem.ThumbnailM; // 中サイズサムネイル
                this.ThumbnailS = viewItem.ThumbnailS; // 小サイズサムネイル

                // 拡張プロパティはロードしている前提
                if (!this.IsExtensionPropertyCompletedAcquisition)
                {
                    // Forced to true whatever the source reported, because the extended properties
                    // have just been copied in.
                    this.IsExtensionPropertyCompletedAcquisition = true;
                }

                // メンバ変数の更新
                updateMemberVariable();

                // 全部のプロパティが変更されたことを通知する
                this.onNotifyPropertyChanged(null);
            }
        }

        /// <summary>
        /// Creates a copy of this instance.
        /// </summary>
        /// <returns>このアイテムでは複製を作成せず null を返す。</returns>
        public override object Clone()
        {
            return null;
        }

        /// <summary>
        /// 大サイズサムネイル。
        /// </summary>
        [CLSCompliant(false)]
        public CDtThumbnail ThumbnailL { get; set; }

        /// <summary>
        /// 中サイズサムネイル。
        /// </summary>
        [CLSCompliant(false)]
        public CDtThumbnail ThumbnailM { get; set; }

        /// <summary>
        /// 小サイズサムネイル。
        /// </summary>
        [CLSCompliant(false)]
        public CDtThumbnail ThumbnailS { get; set; }

        /// <summary>
        /// 回報文
        /// </summary>
        public string CircularComment { get; set; }

        /// <summary>
        /// 付箋アイコン表示チェック
        /// </summary>
        /// <returns>付箋アイコン表示</returns>
        private bool isMemoIconVisible()
        {
            bool ret = false;
            try
            {
                // A null or empty list, a missing HasMemo key and a null value all give false;
                // only the first HasMemo entry is read.
                if (this.hasExtendProperties())
                {
                    foreach (var item in this.ExtendProperties)
                    {
                        if (item.Item == "Selnevel.elroVo.HasMemo")
                        {
                            if (item.Value == null)
                            {
                                break;
                            }

                            // The value is unboxed as bool; an InvalidOperationException raised
                            // during the scan is caught below and also gives false.
                            ret = (bool)item.Value;
                            break;
                        }
                    }
                }
                else
                {
                    ret = false;
                }
            }
            catch (System.InvalidOperationException)
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// 拡張プロパティが存在するか
        /// </summary>
        /// <returns>存在チェック結果</returns>
        private bool hasExtendProperties()
        {
            // Null and empty lists are treated alike; the memo getters then fall back to their
            // cached fields.
            return this.ExtendProperties != null && this.ExtendProperties.Count > 0;
        }

        /// <summary>
        /// 付箋書式で使用する拡張プロパティがあるかチェックを行う
        /// </summary>
        /// <param name="i_extensionPropertyName">プロパティ名</param>
        /// <returns>trueは拡張プロパティがあることを意味する。falseは拡張プロパティがないことを意味する。</returns>
        private bool anyExtendProperties(string i_extensionPropertyName)
        {
            // ExtendProperties must not be null here; HasMemoProperties checks this before
            // calling.
            return this.ExtendProperties.Any(x => x.Item == i_extensionPropertyName);
        }

        /// <summary>
        /// 付箋書式で使用する拡張プロパティを取得を行う
        /// </summary>
        /// <param name="i_extensionPropertyName">プロパティ名</param>
        /// <returns>拡張プロパティ</returns>
        private Selnevel.elroVo.Common.Data.CDtItemProperty singleExtendProperties(string i_extensionPropertyName)
        {
            // Throws InvalidOperationException when no property, or more than one, has the name,
            // so callers first confirm the key exists with anyExtendProperties.
            return this.ExtendProperties.Single(x => x.Item == i_extensionPropertyName);
        }

        /// <summary>
        /// 拡張プロパティを取得を行う（存在しない場合は null）
        /// </summary>
        /// <param name="i_extensionPropertyName">プロパティ名</param>
        /// <returns>拡張プロパティ</returns>
        private Selnevel.elroVo.Common.Data.CDtItemProperty singleOrDefaultExtendProperties(string i_extensionPropertyName)
        {
            // Returns null when no property matches, but still throws InvalidOperationException on
            // duplicates, which the page-count getters catch.
            return this.ExtendProperties.SingleOrDefault(x => x.Item == i_extensionPropertyName);
        }

        /// <summary>
        /// メンバ変数を更新する
        /// </summary>
        private void updateMemberVariable()
        {
            // ドキュメントファイルサイズ
            this.setFileSize();

            // サムネイル更新
            this.updateThumbnailInformation();
        }

        /// <summary>
        /// ファイルサイズのセット
        /// </summary>
        private void setFileSize()
        {
            // The size is formatted with the "N" pattern and the browser's number format info, and
            // that text is placed into the localized size template, so FileSizeB matches FileSize
            // as of each update.
            this.FileSizeB = string.Format(Thread.CurrentThread.CurrentCulture,
                                CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0029",
                                    this.FileSize.ToString("N", CDtBrowserUtility.GetNumberFormatInfo())));
        }

        /// <summary>
        /// サムネイル情報変更時に呼び出されるハンドラ（UpdateData()内から呼び出される）。
        /// </summary>
        [SecurityCritical]
        private void updateThumbnailInformation()
        {
            // サムネイル取得が要求されている場合のみ、サムネイル画像を更新する
            if (this.ThumbnailsRequest != null)
            {
                // Nothing is refreshed when no thumbnails were requested, so earlier images stay
                // in place.
                DtThumbnailSize size = CDtAbstractItemWrapperHelper.getThumbnailSize(
                    this.ThumbnailsRequest); // サムネイルサイズ情報

                // Only the size currently requested is refreshed; any size other than large or
                // medium takes the small branch.
                if (size.Equals(DtThumbnailSize.LARGE_THUMBNAIL_SIZE))
                {
                    if (this.ThumbnailL != null
                        && this.ThumbnailL.Thumbnail != null)
                    {
                        // Going through the setter raises change notifications for both the image
                        // and the icon properties; a missing or empty thumbnail keeps the previous
                        // image.
                        this.LargeThumbnailImageSource = this.ThumbnailL.Thumbnail;
                    }
                }
                else if (size.Equals(DtThumbnailSize.MEDIUM_THUMBNAIL_SIZE))
                {
                    if (this.ThumbnailM != null
                        && this.ThumbnailM.Thumbnail != null)
                    {
                        this.MiddleThumbnailImageSource = this.ThumbnailM.Thumbnail;
                    }
                }
                else
                {
                    if (this.ThumbnailS != null
                        && this.ThumbnailS.Thumbnail != null)
                    {
                        this.SmallThumbnailImageSource = this.ThumbnailS.Thumbnail;
                    }
                }
            }
        }
    }
}
