/*
 * Holds the description of one toolbar button: its name, kind, texts, command, bindings, context
 * menu, list box wiring and split-menu action, all as plain settable properties. The header image
 * is loaded lazily from BitmapFileName through the ribbon image utility and cached in a private
 * field. Because the image getter and its visibility are virtual, a subclass can take images from
 * another source and hide them. In the base class the image is always visible.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Xml.XPath;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ツールバーボタン情報クラス
    /// </summary>
    public class CDtToolBarButtonInfo : IDtToolBarButtonInfoInterface
    {
        #region プロパティ
        /// <summary>
        /// ツールバーボタンタグ要素
        /// </summary>
        public IXPathNavigable ToolBarElement
        {
            get;
            set;
        }

        /// <summary>
        /// コンポーネント名称
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// ボタン要素の種類（ButtonToggle or ButtonPush）
        /// </summary>
        public string ButtonKind
        {
            get;
            set;
        }

        /// <summary>
        /// ツールチップ文字列
        /// </summary>
        public string ToolTipText
        {
            get;
            set;
        }

        /// <summary>
        /// ボタンテキストの文字列設定します。
        /// </summary>
        public string ButtonText
        {
            get;
            set;
        }

        /// <summary>
        /// コマンドインターフェイス
        /// </summary>
        public ICommand Command
        {
            get;
            set;
        }

        /// <summary>
        /// コマンドID
        /// </summary>
        public string CommandId
        {
            get;
            set;
        }

        /// <summary>
        /// ボタン テキストを表示するかどうか
        /// </summary>
        public Visibility LabelVisibility
        {
            get;
            set;
        }

        /// <summary>
        /// ツールボタンViewModel
        /// </summary>
        public object ToolButtonViewModel
        {
            get;
            set;
        }

        /// <summary>
        /// BitmapImageイメージを取得・設定する
        /// </summary>
        public virtual BitmapImage HeaderBitmapImage
        {
            get
            {
                // The image is created on the first read that finds no cached image and a
                // non-empty file name. If the utility returns something that is not a BitmapImage,
                // the as-cast yields null, so the load is retried on each later read.
                if ((m_headerBitmapImage == null) && !string.IsNullOrEmpty(BitmapFileName))
                {
                    m_headerBitmapImage = CDtBrowserImageUtility.CreateRibbonImageSource(BitmapFileName) as BitmapImage;
                }

                return m_headerBitmapImage;
            }

            set
            {
                // An assigned image replaces the cache. Assigning null makes the next read load
                // from BitmapFileName again, when that is set.
                m_headerBitmapImage = value;
            }
        }

        /// <summary>
        /// ボタン表示可否状態を取得する
        /// </summary>
        public virtual Visibility HeaderBitmapImageVisibility
        {
            get
            {
                // Always Visible here, even when BitmapFileName is empty and the image is null.
                return Visibility.Visible;
            }
        }

        /// <summary>
        /// ボタンを識別するＩＤ
        /// </summary>
        public int Id
        {
            get;
            set;
        }

        /// <summary>
        /// ビットマップファイル名
        /// </summary>
        public string BitmapFileName
        {
            // Changing the file name after the image has been loaded does not reload it. The
            // cached image stays until the setter replaces it or sets it to null.
            get;
            set;
        }

        /// <summary>
        /// IsChecked
        /// </summary>
        public Binding IsCheckedBinding
        {
            get;
            set;
        }

        /// <summary>
        /// IsEnabled
        /// </summary>
        public Binding IsEnabledBinding
        {
            get;
            set;
        }

        /// <summary>
        /// ImageSource
        /// </summary>
        public Binding ImageSourceBinding
        {
            get;
            set;
        }

        /// <summary>
        /// ContextMenu
        /// </summary>
        public ContextMenu ContextMenu
        {
            get;
            set;
        }

        /// <summary>
        /// ListBox ItemsSourceBinding
        /// </summary>
        public Binding ListBoxItemsBinding
        {
            get;
            set;
        }

        /// <summary>
        /// ListBox Command
        /// </summary>
        public ICommand ListBoxItemCommand
        {
            get;
            set;
        }

        /// <summary>
        /// スプリットメニューを開く
        /// </summary>
        public Action OpenSplitMenu
        {
            get;
            set;
        }
        #endregion プロパティ

        #region メンバ変数宣言
        /// <summary>
        /// タイトルバーのイメージ
        /// </summary>
        private BitmapImage m_headerBitmapImage;
        #endregion メンバ変数宣言
    }
}
