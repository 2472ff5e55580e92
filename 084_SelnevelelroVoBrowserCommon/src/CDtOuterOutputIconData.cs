/*
 * Base view model for output-bar icons on the ribbon. It wraps a CDtOutputIconInfo and exposes its
 * id, names, colour and shortcut, turning null strings into empty ones. Large and small images are
 * loaded on first read and then cached. When the info asks for default images, or the user image
 * file is missing or cannot be loaded, default files from the image folder are used and the info
 * is switched to default-image mode. Subclasses override SettingText, the default-image getters,
 * IsChangeData and CopyTo to add their own fields. The info-backed getters read m_iconInfo
 * directly, so it must be set before they are used.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 外部出力アイコンのデータを管理するクラス
    /// </summary>
    [System.CLSCompliant(false)]
    public class CDtOuterOutputIconData : CDtRibbonDynamicControlViewModelBase
    {
        #region フィールド
        /// <summary>
        /// アイコン情報
        /// </summary>
        private CDtOutputIconInfo m_iconInfo = null;

        /// <summary>
        /// 大アイコン画像
        /// </summary>
        private ImageSource m_cachedImageSource = null;

        /// <summary>
        /// 小アイコン画像
        /// </summary>
        private ImageSource m_cachedSmallImageSource = null;

        /// <summary>
        /// 説明
        /// </summary>
        private string m_description = string.Empty;

        /// <summary>
        /// ツールチップ画像
        /// </summary>
        private ImageSource _toolTipImageSource = null;

        /// <summary>
        /// コンテキスト済みリソース一覧
        /// </summary>
        private IList<string> m_contextResourceList;
        #endregion // フィールド

        #region コンストラクタ
        /// <summary>
        /// 初期化を行わないデフォルトコンストラクタ
        /// </summary>
        protected CDtOuterOutputIconData()
        {
        }

        /// <summary>
        /// 外部出力アイコンのデータを作成する。
        /// </summary>
        /// <param name="i_iconInfo">アイコン情報</param>
        protected CDtOuterOutputIconData(CDtOutputIconInfo i_iconInfo)
        {
            // The info object is kept by reference. Image loading may later set its IsDefaultImage
            // flag.
            m_iconInfo = i_iconInfo;
        }
        #endregion // コンストラクタ

        #region プロパティ
        /// <summary>
        /// アイコン情報を返す。
        /// </summary>
        protected CDtOutputIconInfo IconInfo
        {
            get
            {
                return m_iconInfo;
            }
            set
            {
                m_iconInfo = value;
            }
        }

        /// <summary>
        /// 機能名称を返す。
        /// </summary>
        public string FunctionName
        {
            get
            {
                // GetString maps a null or empty value in the info to an empty string, so these
                // getters never return null.
                return GetString(m_iconInfo.FunctionName);
            }
        }

        /// <summary>
        /// ユーザイメージパスを返す。
        /// </summary>
        public string UserImagePath
        {
            get
            {
                return GetString(m_iconInfo.UserImagePath);
            }
        }

        /// <summary>
        /// アイコンIDを返す。
        /// </summary>
        public override string Id
        {
            get
            {
                return GetString(m_iconInfo.Id);
            }
        }

        /// <summary>
        /// アイコンの背景色を返す。
        /// </summary>
        public override System.Drawing.Color Color
        {
            get
            {
                return m_iconInfo.Color;
            }
        }

        /// <summary>
        /// アイコンの表示名称。
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return GetString(m_iconInfo.DisplayName);
            }
        }

        /// <summary>
        /// キーボードショートカットを取得する。
        /// </summary>
        public override KeyGesture ShortcutKey
        {
            get
            {
                return m_iconInfo.ShortcutKey;
            }
        }

        /// <summary>
        /// キーボードショートカットのテキストを取得する。
        /// </summary>
        public override string ShortcutKeyText
        {
            get
            {
                return m_iconInfo.ShortcutKeyText;
            }
        }

        /// <summary>
        /// 説明を返す。
        /// </summary>
        public override string Description
        {
            get
            {
                return m_description;
            }
            set
            {
                // The notification is raised only when the text actually changes, using a
                // current-culture comparison.
                if (!string.Equals(m_description, value, StringComparison.CurrentCulture))
                {
                    m_description = value;

                    this.NotifyPropertyChanged("Description");
                }
            }
        }

        /// <summary>
        /// 大アイコン画像を返す。
        /// </summary>
        public override ImageSource IconImageSource
        {
            get
            {
                // Once a cached image exists it is returned without reloading. CopyTo replaces the
                // target's cache with the source's.
                if (null != CachedImageSource)
                {
                    return CachedImageSource;
                }

                // GetImageSource fills CachedImageSource and the tooltip image as a side effect,
                // so later reads take the cached path.
                return GetImageSource();
            }
        }

        /// <summary>
        /// 小アイコン画像を返す。
        /// </summary>
        public override ImageSource IconSmallImageSource
        {
            get
            {
                if (null != CachedSmallImageSource)
                {
                    return CachedSmallImageSource;
                }

                // GetSmallImageSource fills CachedSmallImageSource, and later reads use the cache.
                return GetSmallImageSource();
            }
        }

        /// <summary>
        /// ツールチップ画像を取得する。
        /// </summary>
        public override ImageSource ToolTipImageSource
        {
            get
            {
                return _toolTipImageSource;
            }
            set
            {
                // Setting an equal value raises no notification.
                if (!object.Equals(_toolTipImageSource, value))
                {
                    _toolTipImageSource = value;
                    NotifyPropertyChanged("ToolTipImageSource");
                }
            }
        }

        /// <summary>
        /// 設定用テキストを返す。
        /// </summary>
        public virtual string SettingText
        {
            get
            {
                // The base class has no setting text; subclasses override this.
                return string.Empty;
            }
        }

        /// <summary>
        /// コンテキスト済みリソース一覧を返す。
        /// </summary>
         public override IList<string> ContextResourceList
        {
            get
            {
                // Created on first read, so callers of this getter never see null. A null stored
                // by SetContextResourceList is also replaced here by a new empty list.
                if (null == m_contextResourceList)
                {
                    m_contextResourceList = new Collection<string>();
                }

                return m_contextResourceList;
            }
        }

        /// <summary>
        /// 大アイコン画像をキャッシュしたものを取得、設定する。<br />
        /// 編集画面でのアイコン設定変更処理を行う時に更新する。
        /// </summary>
        protected ImageSource CachedImageSource
        {
            get
            {
                return m_cachedImageSource;
            }
            set
            {
                m_cachedImageSource = value;
            }
        }

        /// <summary>
        /// 小アイコン画像をキャッシュしたものを取得、設定する。<br />
        /// 編集画面でのアイコン設定変更処理を行う時に更新する。
        /// </summary>
        protected ImageSource CachedSmallImageSource
        {
            get
            {
                return m_cachedSmallImageSource;
            }
            set
            {
                m_cachedSmallImageSource = value;
            }
        }

        /// <summary>
        /// アイコンの更新可否を示す値を返す
        /// </summary>
        /// <value>true 更新可能、false 更新むこう</value>
        public bool IsUpdate
        {
            get;
            set;
        }
       
        #endregion // プロパティ

        #region パブリックメソッド
        /// <summary>
        /// 設定情報が、この設定値と異なるかを返す。<br />
        /// this – I_IconData
        /// </summary>
        /// <param name="i_iconData">比較するアイコン設定値</param>
        /// <returns>設定が異なる場合はtrue、それ以外はfalse</returns>
        public virtual bool IsChangeData(CDtOuterOutputIconData i_iconData)
        {
            // A null comparand counts as no change.
            if (null == i_iconData)
            {
                return false;
            }

            // If either id is missing, the icons count as different even when both ids are empty.
            // For example, two new icons with empty ids compare as changed.
            if (string.IsNullOrEmpty(Id) || string.IsNullOrEmpty(i_iconData.Id))
            {
                return true;
            }
            else if (Id != i_iconData.Id)
            {
                return true;
            }

            // The string checks use ordinal, case-sensitive equality.
            if (FunctionName != i_iconData.FunctionName)
            {
                return true;
            }

            if (Color != i_iconData.Color)
            {
                return true;
            }

            if (DisplayName != i_iconData.DisplayName)
            {
                return true;
            }

            if (UserImagePath != i_iconData.UserImagePath)
            {
                return true;
            }

            // Shortcuts are compared by key and modifiers, as described in IsChangeShortcutKey.
            if (IsChangeShortcutKey(i_iconData.ShortcutKey))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// this – I_iconData
        /// </summary>
        /// <param name="i_iconData">比較するアイコン設定値</param>
        /// <returns>設定が異なる場合はtrue、それ以外はfalse</returns>
        public bool EqualsItem(CDtRibbonDynamicControlViewModelBase i_iconData)
        {
            if (null == i_iconData)
            {
                return false;
            }

            // Only the ids decide, and both must be non-empty and equal. Two icons with empty ids
            // are therefore never equal.
            if (!string.IsNullOrEmpty(Id) && !string.IsNullOrEmpty(i_iconData.Id))
            {
                if (Id == i_iconData.Id)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// この設定値を指定されたアイコンに設定値をコピーする。
        /// </summary>
        /// <param name="o_clone">設定値を受け取るアイコン</param>
        public virtual void CopyTo(CDtOuterOutputIconData o_clone)
        {
            // A null target leaves nothing to copy.
            if (null == o_clone)
            {
                return;
            }

            // プロパティをコピーする。
            o_clone.Id = Id;
            // The cached images are shared by reference, so the target does not reload them.
            o_clone.CachedImageSource = CachedImageSource;
            o_clone.CachedSmallImageSource = CachedSmallImageSource;
            o_clone.ToolTipImageSource = ToolTipImageSource;

            // NotifyPropertyChanged用に変更
            IList<string> changedProperty = new Collection<string>
            {
                "IconImageSource",
                "IconSmallImageSource",
                "ToolTipImageSource"
            };
            // Each check compares the target's old value before the info is copied.
            if (!string.Equals(o_clone.DisplayName, DisplayName, StringComparison.CurrentCulture))
            {
                changedProperty.Add("DisplayName");
            }
            if (o_clone.Color != Color)
            {
                changedProperty.Add("Color");
            }
            if (!string.Equals(o_clone.ShortcutKeyText, ShortcutKeyText, StringComparison.CurrentCulture))
            {
                changedProperty.Add("ShortcutKeyText");
            }

            // アイコン情報をコピーする。
            o_clone.m_iconInfo = m_iconInfo;
            // そのほかの情報をコピーする。
            o_clone.m_description = Description;

            // DataTriggerを適用させるため、
            // NotifyPropertyChangedを呼ぶ。
            foreach (string propertyName in changedProperty)
            {
                // Raised after the copy. The three image properties are always raised, and the
                // rest only when they changed.
                o_clone.NotifyPropertyChanged(propertyName);
            }
        }

        /// <summary>
        /// 文字列を返す。
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // Uses the invariant culture so the text does not depend on the current locale.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "OuterOutputIconData ID:{0} Function:{1} DisplayName:{2}", Id, FunctionName, DisplayName);
        }
        #endregion // パブリックメソッド

        #region プロテクトメソッド
        /// <summary>
        /// 大アイコン画像を返す。
        /// </summary>
        /// <returns>画像</returns>
        protected virtual ImageSource GetImageSource()
        {
            // The outer catch handles a failure to load the default images: the cache and tooltip
            // image are cleared and null is returned, so the next read of IconImageSource tries
            // loading again.
            try
            {
                // デフォルト画像を使用する設定だったら
                if (m_iconInfo.IsDefaultImage)
                {
                    // デフォルト固定画像を設定
                    CachedImageSource = getDefaultImageFile();

                    // ツールチップ用を設定
                    ToolTipImageSource = getDefaultToolTipImageFile();

                    // デフォルト画像を設定
                    return CachedImageSource;
                }

                // The user image is used only when the file exists. A load error from it is
                // swallowed, and the code falls through to the default image.
                if (System.IO.File.Exists(m_iconInfo.UserImagePath))
                {
                    try
                    {
                        CachedImageSource = CDtOutputBarCommon.CreateBitmapImage(m_iconInfo.UserImagePath, DtIconSize.Large);
                        // The tooltip image is loaded again from the same file at the large size,
                        // as a separate bitmap.
                        ToolTipImageSource = CDtOutputBarCommon.CreateBitmapImage(m_iconInfo.UserImagePath, DtIconSize.Large);
                        return CachedImageSource;
                    }
                    catch (CDtOutputBarException)
                    {
                    }
                }

                // ユーザ画像から上手く画像を取得できなかったので、
                // アイコンにデフォルト画像を使用している設定に変更し、
                // デフォルト固定画像を設定する。
                m_iconInfo.IsDefaultImage = true;
                // The info has just been switched to default mode. Because the info object is
                // shared, the small-image getter and any icon that received this info through
                // CopyTo also use defaults from now on.
                CachedImageSource = getDefaultImageFile();

                // ツールチップ用を設定
                ToolTipImageSource = getDefaultToolTipImageFile();

                return CachedImageSource;
            }
            catch (CDtOutputBarException)
            {
                CachedImageSource = null;

                // ツールチップ用を設定
                ToolTipImageSource = null;

                return CachedImageSource;
            }
        }

        /// <summary>
        /// 小アイコン画像を返す。
        /// </summary>
        /// <returns>画像</returns>
        protected virtual ImageSource GetSmallImageSource()
        {
            // Unlike GetImageSource, this method does not set the tooltip image.
            try
            {
                // デフォルト画像を使用する設定だったら
                if (m_iconInfo.IsDefaultImage)
                {
                    // デフォルト固定画像を設定
                    CachedSmallImageSource = getDefaultSmallImageFile();
                }
                else
                {
                    // The user image is used only when the file exists, with the same fallback to
                    // the default as for the large image.
                    if (System.IO.File.Exists(m_iconInfo.UserImagePath))
                    {
                        try
                        {
                            CachedSmallImageSource = CDtOutputBarCommon.CreateBitmapImage(m_iconInfo.UserImagePath, DtIconSize.Small);

                            return CachedSmallImageSource;
                        }
                        catch (CDtOutputBarException)
                        {
                        }
                    }

                    // ユーザ画像から上手く画像を取得できなかったので、
                    // アイコンにデフォルト画像を使用している設定に変更し、
                    // デフォルト固定画像を設定する。
                    m_iconInfo.IsDefaultImage = true;
                    CachedSmallImageSource = getDefaultSmallImageFile();
                }

                return CachedSmallImageSource;
            }
            catch (CDtOutputBarException)
            {
                // When the default cannot be loaded, the cache is cleared, so the next read tries
                // loading again.
                CachedSmallImageSource = null;

                return CachedSmallImageSource;
            }
        }

        /// <summary>
        /// デフォルト画像データを取得する。
        /// </summary>
        /// <returns>画像</returns>
        protected virtual BitmapSource getDefaultImageFile()
        {
            // The path is the folder constant followed directly by the file name. The subclass
            // overrides may substitute rename images.
            return CDtOutputBarCommon.CreateBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + m_iconInfo.DefaultImageFile);
        }

        /// <summary>
        /// デフォルト画像データを取得する。
        /// </summary>
        /// <returns>画像</returns>
        protected virtual BitmapSource getDefaultSmallImageFile()
        {
            return CDtOutputBarCommon.CreateBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + m_iconInfo.DefaultSmallImageFile);
        }

        /// <summary>
        /// ツールチップ用画像データを取得する。
        /// </summary>
        /// <returns>画像</returns>
        protected virtual BitmapSource getDefaultToolTipImageFile()
        {
            return CDtOutputBarCommon.CreateBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + m_iconInfo.DefaultToolTipImageFile);
        }
        #endregion プロテクトメソッド

        #region スタティックメソッド
        /// <summary>
        /// Stringメンバーのnull判定を行う。
        /// </summary>
        /// <param name="i_setValue">この値がnull判定を行う対象となります。</param>
        /// <returns>Stringメンバーのnull判定を行った結果を返す。</returns>
        protected static string GetString(string i_setValue)
        {
            // Null and empty input both give string.Empty, so callers never receive null.
            if (string.IsNullOrEmpty(i_setValue))
            {
                return string.Empty;
            }

            return i_setValue;
        } 
        #endregion // スタティックメソッド

        #region 内部メソッド
        /// <summary>
        /// ショートカットキー設定が異なるかを判定する。
        /// </summary>
        /// <param name="i_keyGesture">キーの組み合わせ情報</param>
        /// <returns>処理結果</returns>
        protected bool IsChangeShortcutKey(KeyGesture i_keyGesture)
        {
            // A shortcut on only one side counts as a change. Both null counts as equal, and two
            // shortcuts differ only by Key or Modifiers.
            if ((null != ShortcutKey) && (null == i_keyGesture))
            {
                return true;
            }
            else if ((null == ShortcutKey) && (null != i_keyGesture))
            {
                return true;
            }
            else if ((null != ShortcutKey) && (null != i_keyGesture))
            {
                if (ShortcutKey.Key != i_keyGesture.Key)
                {
                    return true;
                }

                if (ShortcutKey.Modifiers != i_keyGesture.Modifiers)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// コンテキスト済みリソース一覧を設定する。
        /// </summary>
        /// <param name="i_contextResourceList">コンテキスト済みリソース一覧</param>
        protected void SetContextResourceList(IList<string> i_contextResourceList)
        {
            // The reference is stored as given. A null is later replaced with an empty list by the
            // ContextResourceList getter.
            m_contextResourceList = i_contextResourceList;
        }  
        #endregion // 内部メソッド
    }
}
