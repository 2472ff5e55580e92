/*
 * Wraps a CDtOutputIconInfo as a ribbon control view model. Display name, colour, id and shortcut
 * are read straight from the info, while the large, small and sub images are loaded from disk and
 * cached. Assigning BaseIconInfo reloads the images, then raises change notifications.
 * Status-related notifications go through NotifyStatusUpdated only when CanStatusVisibled is true.
 * Image loading prefers the user image file and falls back to the default files under
 * IMAGE_DATA_FOLDER_PATH, marking the info as IsDefaultImage when it does so. Many members are
 * virtual defaults (no status image, no sub image, no right drop) for subclasses to override. The
 * generic subclass only adds a typed view of the same info.
 */
using System;
using System.IO;
using System.Drawing;
using System.Security;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;
using System.Collections.Generic;
using Selnevel.elroVo.Browser.Common;
using System.Windows.Controls;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Automation;
using System.Windows.Automation.Peers;

namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    #region CDtOutputIconViewModel

    /// <summary>
    /// DtBrowserExLib.dllにとってのIconViewモデルクラス
    /// </summary>
    [CLSCompliant(false)]
    public class CDtOutputIconViewModel : CDtRibbonDynamicControlViewModelBase, IDtOutputIcon, IDtCommandArgs, IDisposable
    {

        #region 定数

        /// <summary> ToolTip空文字列 </summary>
        protected const string TOOLTIP_BLANK = " ";

        #endregion

        #region 宣言

        /// <summary>Iconイメージ情報</summary>
        private CDtOutputIconInfo m_iconInfo = null;

        /// <summary>
        /// CachedImageSource
        /// </summary>
        private ImageSource m_cachedImageSource = null;

        /// <summary>
        /// CachedSmallImageSource
        /// </summary>
        private ImageSource m_cachedSmallImageSource = null;

        /// <summary>
        /// キャッシュしてすぐにアクセスできるImageSource（オーバー、ダウン、アクティブ・Large）
        /// </summary>
        private ImageSource m_cachedSubImageSource = null;

        #endregion

        #region プロパティ

        /// <summary> IconInfo </summary>
        public CDtOutputIconInfo BaseIconInfo
        {
            get { return m_iconInfo; }
            set
            {
                // BaseIconInfo and the three image properties are always notified. DisplayName,
                // Color and ShortcutKeyText are added only when both the old and new info are
                // non-null and that value differs. Replacing a null info, or assigning null,
                // therefore skips those three names.
                var result = new Collection<string>()
                {
                    "BaseIconInfo",
                    "IconImageSource",
                    "IconSmallImageSource",
                    "IconSubImageSource"
                };

                if (null != m_iconInfo && null != value)
                {
                    if (m_iconInfo.DisplayName != value.DisplayName) result.Add("DisplayName");
                    if (m_iconInfo.Color != value.Color) result.Add( "Color");
                    if (m_iconInfo.ShortcutKeyText != value.ShortcutKeyText) result.Add("ShortcutKeyText");
                }

                // The new info must be stored before the image loaders run, because they read
                // BaseIconInfo to choose the files.
                m_iconInfo = value;

                // The caches are refreshed eagerly here. The getters return a non-null cache
                // without reloading, so without this step the notifications below would show the
                // old images. Large runs first, so a fallback to default images also applies to
                // the small image.
                GetImageSource();
                GetSmallImageSource();
                GetSubImageSource();

                foreach (string i_propertyName in result)
                {
                    NotifyPropertyChanged(i_propertyName);
                }

                // Status-capable icons refresh the tooltip through NotifyStatusUpdated, which also
                // notifies StatusImageSource. Other icons get the three tooltip notifications
                // directly.
                if (true == CanStatusVisibled)
                {
                    NotifyStatusUpdated();
                }
                else
                {
                    NotifyPropertyChanged("ToolTipContents");
                    NotifyPropertyChanged("ToolTipImageSource");
                    NotifyPropertyChanged("Description");
                }
            }
        }

        /// <summary> IconImageSource </summary>
        public override ImageSource IconImageSource
        {
            get
            {
                // The cache is filled by GetImageSource. If every load failed it stays null, and
                // each later read tries the load again.
                if (null != CachedImageSource)
                {
                    return CachedImageSource;
                }
                else
                {
                    // 初期化してないと
                    // 起動直後に表示されてない
                    return GetImageSource();
                }
            }
        }

        /// <summary> CachedImageSource </summary>
        protected ImageSource CachedImageSource
        {
            get { return m_cachedImageSource; }
            set { m_cachedImageSource = value; }
        }

        /// <summary> IconSmallImageSource </summary>
        public override ImageSource IconSmallImageSource
        {
            get
            {
                if (null != CachedSmallImageSource)
                {
                    return CachedSmallImageSource;
                }
                else
                {
                    // The small-image getter follows the same rule: a null cache triggers a fresh
                    // load on every read.
                    return GetSmallImageSource();
                }
            }
        }

        /// <summary> CachedSmallImageSource </summary>
        protected ImageSource CachedSmallImageSource
        {
            get { return m_cachedSmallImageSource; }
            set { m_cachedSmallImageSource = value; }
        }

        /// <summary> IconSubImageSource </summary>
        public ImageSource IconSubImageSource
        {
            get
            {
                if (null != CachedSubImageSource)
                {
                    return CachedSubImageSource;
                }
                else
                {
                    // The base GetSubImageSource returns null, so without an override this getter
                    // calls it on every read.
                    return GetSubImageSource();
                }
            }
        }

        /// <summary> CachedSubImageSource </summary>
        protected ImageSource CachedSubImageSource
        {
            get { return m_cachedSubImageSource; }
            set { m_cachedSubImageSource = value; }
        }

        /// <summary> StatusImageSource </summary>
        public virtual ImageSource StatusImageSource
        {
            get
            {
                return null;
            }
        }

        /// <summary>コンテキストメニュー用コマンドIDリスト</summary>
        private IList<CDtIconContextInfo> m_iconContextList;

        /// <summary>コンテキストメニュー用コマンドIDリスト</summary>
        public IList<CDtIconContextInfo> IconContextList
        {
            get
            {
                if (null == m_iconContextList)
                {
                    m_iconContextList = new Collection<CDtIconContextInfo>();
                }
                return m_iconContextList;
            }
        }

        /// <summary>右クリックコンテキストメニュー用コマンドIDリスト</summary>
        private IList<CDtIconContextInfo> m_rightDropContextList;

        /// <summary>右クリックコンテキストメニュー用コマンドIDリスト</summary>
        public IList<CDtIconContextInfo> RightDropContextList
        {
            get
            {
                if (null == m_rightDropContextList)
                {
                    m_rightDropContextList = new Collection<CDtIconContextInfo>();
                }
                return m_rightDropContextList;
            }
        }

        /// <summary> ToolTipContents </summary>
        public virtual Object ToolTipContents
        {
            get
            {
                // The tooltip is built from the current display name, together with the tooltip
                // and sub images cached by the loaders. BaseIconInfo must be set before this is
                // read.
                return CreateToolTipContents(
                    new object[] {
                        BaseIconInfo.DisplayName
                    }
                );
            }
        }

        /// <summary> Description </summary>
        public override string Description
        {
            get
            {
                // The description is always empty, and assignments are discarded.
                return string.Empty;
            }
            set
            {

            }
        }

        /// <summary>ToolTipのイメージのImageSourceを保持したプロパティ</summary>
        private ImageSource m_toolTipImageSource = null;

        /// <summary>ToolTipのイメージのImageSource</summary> 
        public override ImageSource ToolTipImageSource
        {
            get
            {
                return m_toolTipImageSource;
            }
            set
            {
                m_toolTipImageSource = value;
            }
        }

        /// <summary>ToolTip表示可否</summary>
        private Visibility m_toolTipVisibility = Visibility.Visible;

        /// <summary>ToolTip表示可否</summary>
        public Visibility ToolTipVisibility
        {
            get { return m_toolTipVisibility; }
            set 
            { 
                m_toolTipVisibility = value; 

                // Every assignment raises a notification, even when the value does not change.
                NotifyPropertyChanged("ToolTipVisibility");
            }
        }

        /// <summary> ShortcutKey </summary>
        public override KeyGesture ShortcutKey
        {
            // ShortcutKey and ShortcutKeyText read the info field directly, so they need the info
            // to be set.
            get { return m_iconInfo.ShortcutKey; }
        }

        /// <summary> ShortcutKeyText </summary>
        public override string ShortcutKeyText
        {
            get { return m_iconInfo.ShortcutKeyText; }
        }

        /// <summary> IsSelected </summary>
        private bool m_isSelected = false;

        /// <summary> IsSelected </summary>
        public bool IsSelected
        {
            get { return m_isSelected; }
            set 
            { 
                m_isSelected = value;

                // As with ToolTipVisibility, IsSelected notifies on every assignment regardless of
                // the previous value.
                NotifyPropertyChanged("IsSelected");
            }
        }

        /// <summary>選択解除か</summary>
        public bool IsSelectedCancel { get; set; }

        /// <summary>終了済みか</summary>
        public bool IsClosed { get; set; }

        /// <summary>ステータス表示可否取得</summary>
        public virtual bool CanStatusVisibled
        {
            get { return false; }
        }

        /// <summary>ナビゲーション項目実行可否取得</summary>
        public virtual bool CanExecuteNavigationItem
        {
            get { return false; }
        }

        /// <summary>動的機能か</summary>
        public virtual bool IsDynamicFunc
        {
            get { return true; }
        }

        /// <summary>DropEffect</summary>
        public virtual DragDropEffects DropEffects
        {
            get { return DragDropEffects.Copy; }
        }

        /// <summary>PageDropEffect（テキスト化のための定義）</summary>
        public virtual DragDropEffects PageDropEffects
        {
            get { return DragDropEffects.None; }
        }

        /// <summary>右クリック可否</summary>
        public virtual bool EnabledRightDrop
        {
            get 
            {
                return false;
            }
        }

        /// <summary>外部テーブルビューモデル</summary>
        private CDtOuterOutputIconData m_outerIconData;

        /// <summary>外部テーブルビューモデル</summary>
        public CDtOuterOutputIconData OuterIconData
        {
            get { return m_outerIconData; }
            set { m_outerIconData = value; }
        }

        /// <summary> 表示名 </summary>
        public override string DisplayName
        {
            // DisplayName, Color and Id ignore assignments; their values come only from
            // BaseIconInfo.
            get { return BaseIconInfo.DisplayName; }
            set { }
        }

        /// <summary> 色 </summary>
        public override System.Drawing.Color Color
        {
            get { return BaseIconInfo.Color; }
            set { }
        }

        /// <summary> Id </summary>
        public override string Id
        {
            get { return BaseIconInfo.Id; }
            set { }
        }

        /// <summary>コンテキストメニュー用コンテキストリソースリスト</summary>
        private IList<string> m_contextResourceList;

        /// <summary>コンテキストメニュー用コンテキストリソースリスト</summary>
        public override IList<string> ContextResourceList
        {
            get
            {
                if (null == m_contextResourceList)
                {
                    // The resource list is created on first read and filled only while it is
                    // empty. Entries added to IconContextList after the first fill are not picked
                    // up, and an empty IconContextList is rechecked on every read.
                    m_contextResourceList = new Collection<string>();
                }
                if (m_contextResourceList.Count == 0)
                {
                    foreach (CDtIconContextInfo info in IconContextList)
                    {
                        // DTSCENARIOPPTDLGSETTING entries are left out. For example, a separator,
                        // an EDIT entry and a PPTDLGSETTING entry give [MENU_SEPARATOR,
                        // MENU_EDIT].
                        if (DtCommandId.DTSCENARIOPPTDLGSETTING != info.CommandId)
                        {
                            m_contextResourceList.Add(createOutputSubMenuResouceId(info));
                        }
                    }
                }
                return m_contextResourceList;
            }
        }

        /// <summary>出力バーのコンテキストメニューリソースID作成</summary>
        /// <param name="i_menuInfo">メニュー情報</param>
        private static string createOutputSubMenuResouceId(CDtIconContextInfo i_menuInfo)
        {
            // The separator test comes first, so a separator's CommandId is never examined.
            if (i_menuInfo.IsSeparator)
            {
                return "OUTPUT_RIBBONTAB_MENU_SEPARATOR";
            }
            else if (DtCommandId.DTSCENARIOEDIT == i_menuInfo.CommandId)
            {
                return "OUTPUT_RIBBONTAB_MENU_EDIT";
            }
            else if (DtCommandId.DTSCENARIOREMOTEUIDLGSETTING == i_menuInfo.CommandId)
            {
                return "OUTPUT_RIBBONTAB_MENU_REMOTEUI";
            }
            else if (DtCommandId.OPENOUTPUTDIRECTORY == i_menuInfo.CommandId)
            {
                return "OUTPUT_RIBBONTAB_MENU_OPENFOLDER";
            }
            else if (DtCommandId.DTSCENARIOCOLORSETTING == i_menuInfo.CommandId)
            {
                return "OUTPUT_RIBBONTAB_MENU_COLOREDIT";
            }
            else
            {
                // Unmatched command ids map to null, and that null is still added to
                // ContextResourceList.
                return null;
            }
        }

        /// <summary>ローデッドコマンド</summary>
        private ICommand m_loadedCommand;

        /// <summary>ローデッドコマンド</summary>
        public ICommand LoadedCommand
        {
            get
            {
                if (null == m_loadedCommand)
                {
                    // The relay command is created once, on first read, and reused for every
                    // binding.
                    m_loadedCommand = new CDtRelayCommand(executeLoaded);
                }
                return m_loadedCommand;
            }
        }

        /// <summary>ローデッドコマンド</summary>
        /// <param name="param">パラメータ</param>
        private void executeLoaded(object param)
        {
            // When the view loads, the status refresh runs. The base UpdateStatus does nothing;
            // subclasses override it.
            UpdateStatus();
        }

        /// <summary>ステータス監視開始コマンド</summary>
        private ICommand m_startMonitorStatusCommand;

        /// <summary>ステータス監視開始コマンド</summary>
        public ICommand StartMonitorStatusCommand
        {
            get
            {
                if (null == m_startMonitorStatusCommand)
                {
                    m_startMonitorStatusCommand = new CDtRelayCommand(executeStartMonitorStatus);
                }
                return m_startMonitorStatusCommand;
            }
        }

        /// <summary>ステータス監視開始コマンド</summary>
        /// <param name="param">パラメータ</param>
        private void executeStartMonitorStatus(object param)
        {
            // The base StartMonitorStatus does nothing, so this command only has an effect in
            // subclasses that override it.
            StartMonitorStatus();
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// 引数付コンストラクタ
        /// </summary>
        /// <param name="i_iconInfo">導出元アイコンからコピーされたIconInfo</param>
        public CDtOutputIconViewModel(CDtOutputIconInfo i_iconInfo)
            : base()
        {
            // The constructor stores the info without loading images; the image getters load them
            // on first read.
            m_iconInfo = i_iconInfo;
            IsClosed = false;
            IsSelectedCancel = false;
        }

        #endregion

        #region 公開メソッド

        /// <summary>
        /// ViewItemのキャンセル処理
        /// </summary>
        public virtual void Cancel()
        {
            // 基本はワーカーの抑止なのでここでは何もしない
        }

        #endregion

        #region logクラスメソッド

        /// <summary>ログ出力用文字列</summary>
        public string ToCommandLogString()
        {
            // Null-conditional access lets the log string work even when no info is set, giving
            // empty fields.
            return string.Format(CultureInfo.InvariantCulture, 
                "FunctionName:{0} ID:{1}", BaseIconInfo?.FunctionName, BaseIconInfo?.Id);
        }

        #endregion

        #region small private テンプレートドリブンメソッド

        /// <summary>
        ///  ToolTip表示文字列を作る
        /// </summary>
        /// <param name="displayContents"></param>
        /// <returns></returns>
        protected object CreateToolTipContents(object[] displayContents)
        {
            // The sub image comes from the cache, which stays null unless a subclass's
            // GetSubImageSource fills it.
            return CDtOutputBarCommon.CreateToolTipContent(displayContents, ToolTipImageSource, CachedSubImageSource);
        }

        /// <summary> 画像ファイルパス取得 </summary>
        protected virtual string GetImageSourcePath()
        {
            // GetImageSourcePath uses the same user-then-default choice as GetImageSource, but it
            // does not load the file and does not change IsDefaultImage.
            if (BaseIconInfo.IsDefaultImage)
            {
                return
                    CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + BaseIconInfo.DefaultImageFile;
            }
            else
            {
                if (System.IO.File.Exists(BaseIconInfo.UserImagePath))
                {
                    return BaseIconInfo.UserImagePath;
                }
                else
                {
                    return
                    CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + BaseIconInfo.DefaultImageFile;
                }
            }


        }

        /// <summary> GetImageSource </summary>
        protected virtual ImageSource GetImageSource()
        {            
            try
            {
                // For default icons, the icon and the tooltip come from two separate default
                // files.
                if (BaseIconInfo.IsDefaultImage)
                {
                    CachedImageSource = 
                        CDtOutputBarCommon.CreateBitmapImage(
                                CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + BaseIconInfo.DefaultImageFile
                        );
                    ToolTipImageSource =
                        CDtOutputBarCommon.CreateBitmapImage(
                                CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + BaseIconInfo.DefaultToolTipImageFile
                        );

                    return CachedImageSource;
                }
                else
                {
                    // A user file is tried only if it exists. A missing file falls through to the
                    // defaults without throwing.
                    if (System.IO.File.Exists(BaseIconInfo.UserImagePath))
                    {
                        try
                        {
                            // The same user file supplies both sizes: Large for the icon and
                            // Medium for the tooltip.
                            CachedImageSource = CDtOutputBarCommon.CreateBitmapImage(
                                    BaseIconInfo.UserImagePath , DtIconSize.Large
                            );
                            // The same user file supplies both sizes: Large for the icon and
                            // Medium for the tooltip.
                            ToolTipImageSource = CDtOutputBarCommon.CreateBitmapImage(BaseIconInfo.UserImagePath, DtIconSize.Medium);                     

                            return CachedImageSource;
                        }
                        catch (CDtOutputBarException)
                        {
                            // 外部ファイルが読めない場合はデフォルト画像を使う
                        }
                    }

                    // Execution reaches here when the user file was missing or failed to load.
                    // IsDefaultImage is set so that GetSmallImageSource, and later calls, go
                    // straight to the defaults.
                    BaseIconInfo.IsDefaultImage = true;

                    CachedImageSource = 
                        CDtOutputBarCommon.CreateBitmapImage (
                                CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + BaseIconInfo.DefaultImageFile
                        );
                    ToolTipImageSource = 
                        CDtOutputBarCommon.CreateBitmapImage (
                                CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + BaseIconInfo.DefaultToolTipImageFile
                        );

                    return CachedImageSource;
                }
            }
            catch (CDtOutputBarException)
            {
                // The default files failed as well. Both caches are cleared, so the getters retry
                // on their next read.
                CachedImageSource = null;
                ToolTipImageSource = null;
                return CachedImageSource;
            }
        }

        /// <summary> GetSmallImageSource </summary>
        protected virtual ImageSource GetSmallImageSource()
        {
            try
            {
                // The small image follows the same order as the large one: default, user file at
                // Small size, then default with IsDefaultImage set.
                if (BaseIconInfo.IsDefaultImage)
                {
                    CachedSmallImageSource = CDtOutputBarCommon.CreateBitmapImage(
                                CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + BaseIconInfo.DefaultSmallImageFile);
                }
                else
                {
                    if (System.IO.File.Exists(BaseIconInfo.UserImagePath))
                    {
                        try
                        {
                            CachedSmallImageSource = CDtOutputBarCommon.CreateBitmapImage(BaseIconInfo.UserImagePath, DtIconSize.Small);
                            return CachedSmallImageSource;
                        }
                        catch (CDtOutputBarException)
                        {
                            // 読めてなかったらフォールバックする
                        }
                    }

                    BaseIconInfo.IsDefaultImage = true;
                    CachedSmallImageSource = CDtOutputBarCommon.CreateBitmapImage(
                                        CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + BaseIconInfo.DefaultSmallImageFile);
                }
                return CachedSmallImageSource;
            }
            catch (CDtOutputBarException)
            {
                // A failure while loading the small default image leaves the small cache null.
                CachedSmallImageSource = null;
                return CachedSmallImageSource;
            }
        }

        /// <summary> GetSubImageSource </summary>
        [SecurityCritical]
        protected virtual ImageSource GetSubImageSource()
        {
            // The base class has no sub image. Subclasses that override this method should fill
            // CachedSubImageSource so that tooltips can use it.
            return null;
        }

        /// <summary>
        /// ステータス更新通知
        /// </summary>
        protected void NotifyStatusUpdated()
        {
            // The guard makes calls from subclasses harmless for icons that do not show a status.
            if (true == CanStatusVisibled)
            {
                NotifyPropertyChanged("StatusImageSource");
                NotifyPropertyChanged("ToolTipContents");
                NotifyPropertyChanged("ToolTipImageSource");
                NotifyPropertyChanged("Description");
            }
        }

        /// <summary>
        /// ステータス監視開始
        /// </summary>
        protected virtual void StartMonitorStatus()
        {
            // 実装無し
        }

        /// <summary>ステータスを更新する</summary>
        protected virtual void UpdateStatus()
        {
            // 実装無し
        }

        /// <summary>Disposeの本体</summary>
        protected virtual void Dispose(bool disposing)
        {
            // Disposing only marks the icon as closed; no other resources are released here.
            if (disposing)
            {
                IsClosed = true;
            }
        }

        /// <summary>GC外部からの強制通知処理</summary>
        /// <remarks>
        /// GCの対象にさせたくないものも通知が必要な場合がある
        /// </remarks>
        public void Dispose()
        {
            Dispose(true);
            // Finalization is suppressed once Dispose has run, so IsClosed is not set a second
            // time by the finalizer.
            GC.SuppressFinalize(this);
        }

        /// <summary>Destructor</summary>
        ~CDtOutputIconViewModel()
        {
            // If Dispose was never called, the finalizer still marks the icon closed.
            Dispose(true);
        }

        #endregion
    }

    #endregion

    #region CDtOutputIconViewModel<TIconSettingInfo>

    /// <summary>
    /// ジェネリック化
    /// </summary>
    /// <typeparam name="TIconInfo"></typeparam>
    /// <remarks>正直このクラスを作って、XAMLは正規化を維持してるのみ。</remarks>
    [CLSCompliant(false)]
    public class CDtOutputIconViewModel<TIconInfo> : CDtOutputIconViewModel where TIconInfo : CDtOutputIconInfo
    {
        // 実装情報をもってくる、CDtImageOutputItemViewModelとか
        public CDtOutputIconViewModel(TIconInfo i_iconInfo) 
            : base (i_iconInfo)
        {

        }

        /// <summary>
        /// The getter casts BaseIconInfo back to TIconInfo, so the info must be of that type. The
        /// setter goes through BaseIconInfo, so images and notifications refresh just as they do
        /// for the base property.
        /// </summary>
        public TIconInfo IconInfo
        {
            get { return (TIconInfo)BaseIconInfo; }
            set { BaseIconInfo = value; }
        }
    }
    #endregion
}
