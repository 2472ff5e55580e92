using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.IO;
using System.Threading;
using System.Security;

using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;
using MonitorTargetManager = Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;
using AutoExecutionTargetManager = Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;

using System.Reflection;
using System.Drawing;

using System.Diagnostics.CodeAnalysis;

namespace Selnevel.elroVo.Browser.ViewModel.Logic {
    /**
    * @~english
    * @brief View to manipulate the data of the folder.
    * @~japanese
    * @brief フォルダのデータを操作するビュー
    */
    public class CDtFolderItemWrapper : CDtAbstractItemWrapper, IDtMonitorTargetViewItem, IDtAutoExecutionTargetViewItem {
        /// <summary>
        /// @~english
        /// Monitoring target type 
        /// @~japanese
        /// 監視タイプ
        /// </summary>
        private MonitorTargetManager.DtMonitorTargetType m_monitorTargetType;
        /// <summary>
        /// @~english
        /// Auto-execution target type 
        /// @~japanese
        /// 自動実行タイプ
        /// </summary>
        private AutoExecutionTargetManager.DtAutoExecutionType m_autoExecutionTargetType;
        /// <summary>
        /// @~english
        /// Whether the auto-execution is suspended
        /// @~japanese
        /// 自動実行が中断しているか
        /// </summary>
        private bool m_autoExecutionIsSuspended;

        /**
         * @~english
         * @brief Icon image for the base.
         * @~english
         * Retrieve the image source of the base icon.
         * @return Base image.
         * @~japanese
         * @brief ベース用のアイコン画像です。
         * @~japanese
         * ベースのアイコンのイメージソースを取得します。
         * @return ベース用の画像です。
         */
        public override ImageSource IconImageSource {
            get {
                string imageFileName = "";
                // Color.Equals also compares how a colour was made, so only colours built from
                // ARGB values match these branches. A named colour such as Color.White does not
                // equal FromArgb(255, 255, 255) and falls through to the final else. Empty is
                // tested first because FolderColor uses it to mark a colour that could not be
                // read.
                if (FolderColor.Equals(System.Drawing.Color.Empty)) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_folder_unknown.png";
                } else if (FolderColor.Equals(System.Drawing.Color.FromArgb(255, 255, 255))) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_FFFFFF_SICON_NAME;
                } else if (FolderColor.Equals(System.Drawing.Color.FromArgb(204, 204, 204))) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_CCCCCC_SICON_NAME;
                } else if (FolderColor.Equals(System.Drawing.Color.FromArgb(255, 204, 204))) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_FFCCCC_SICON_NAME;
                } else if (FolderColor.Equals(System.Drawing.Color.FromArgb(255, 255, 153))) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_FFFF99_SICON_NAME;
                } else if (FolderColor.Equals(System.Drawing.Color.FromArgb(204, 255, 204))) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_CCFFCC_SICON_NAME;
                } else if (FolderColor.Equals(System.Drawing.Color.FromArgb(204, 255, 255))) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_CCFFFF_SICON_NAME;
                } else if (FolderColor.Equals(System.Drawing.Color.FromArgb(204, 204, 255))) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_CCCCFF_SICON_NAME;
                } else if (FolderColor.Equals(System.Drawing.Color.FromArgb(255, 204, 255))) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_FFCCFF_SICON_NAME;
                } else {
                    // Any colour outside the eight listed uses the same yellow image as (255, 255,
                    // 153), which is also the default FolderColor returns.
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_FFFF99_SICON_NAME;
                }

				// Only access and I/O failures are caught. In those cases the getter returns null
				// and the bound image shows nothing; any other exception propagates to the caller.
				try {
					return CDtIconManager.Instance.GetFolderIcon(imageFileName);
				} catch (UnauthorizedAccessException ex) {
					Logger.LogErrorException(ex);
					return null;
				} catch (IOException ex) {
					Logger.LogErrorException(ex);
					return null;
				}
            }            
        }

        /**
        * @~english
        * @brief Base image for large icon.
        * @~english
        * Retrieve the image source of the large icon.
        * @return Large icon image.
        * @~japanese
        * @brief 大サイズアイコン用のベースの画像です。
        * @~japanese
        * 大サイズのアイコンのイメージソースを取得します。
        * @return 大サイズアイコンのイメージです。
        */
        public override ImageSource LargeThumbnailImageSource {
            // This is the same colour-to-image mapping as IconImageSource, with the extra-large
            // file names. Keep the eight colours in step across all five image getters, or a
            // folder shows a different colour when the view size changes.
            get {
                string imageFileName = "";
                if (FolderColor.Equals(System.Drawing.Color.Empty)) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_folder_unknown_xl.png";
                } else if (FolderColor.Equals(System.Drawing.Color.FromArgb(255, 255, 255))) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_FFFFFF_XLICON_NAME;
                } else if (FolderColor.Equals(System.Drawing.Color.FromArgb(204, 204, 204))) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_CCCCCC_XLICON_NAME;
                } else if (FolderColor.Equals(System.Drawing.Color.FromArgb(255, 204, 204))) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_FFCCCC_XLICON_NAME;
                } else if (FolderColor.Equals(System.Drawing.Color.FromArgb(255, 255, 153))) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_FFFF99_XLICON_NAME;
                } else if (FolderColor.Equals(System.Drawing.Color.FromArgb(204, 255, 204))) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_CCFFCC_XLICON_NAME;
                } else if (FolderColor.Equals(System.Drawing.Color.FromArgb(204, 255, 255))) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_CCFFFF_XLICON_NAME;
                } else if (FolderColor.Equals(System.Drawing.Color.FromArgb(204, 204, 255))) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_CCCCFF_XLICON_NAME;
                } else if (FolderColor.Equals(System.Drawing.Color.FromArgb(255, 204, 255))) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_FFCCFF_XLICON_NAME;
                } else {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_FFFF99_XLICON_NAME;
                }

				try {
					return CDtIconManager.Instance.GetFolderIcon(imageFileName);
				} catch (UnauthorizedAccessException ex) {
					Logger.LogErrorException(ex);
					return null;
				} catch (IOException ex) {
					Logger.LogErrorException(ex);
					return null;
				}
            }
            // The setter discards its value and the image is always recomputed from FolderColor.
            // To change the icon, change the colour and raise this property's name.
            set { }
        }

        /**
        * @~english
        * @brief Base image for middle icon.
        * @~english
        * Retrieve the image source of the middle icon.
        * @return middle icon image.
        * @~japanese
        * @brief 中サイズアイコン用のベースの画像です。
        * @~japanese
        * 中サイズのアイコンのイメージソースを取得します。
        * @return 中サイズアイコンのイメージです。
        */
        public override ImageSource MiddleThumbnailImageSource {
            // The middle size reads the LICON files and the small size reads the MICON files. Keep
            // this pairing when adding a colour.
            get {
                string imageFileName = "";
                if (FolderColor.Equals(System.Drawing.Color.Empty)) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_folder_unknown_l.png";
                } else if (FolderColor.Equals(System.Drawing.Color.FromArgb(255, 255, 255))) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_FFFFFF_LICON_NAME;
                } else if (FolderColor.Equals(System.Drawing.Color.FromArgb(204, 204, 204))) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_CCCCCC_LICON_NAME;
                } else if (FolderColor.Equals(System.Drawing.Color.FromArgb(255, 204, 204))) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_FFCCCC_LICON_NAME;
                } else if (FolderColor.Equals(System.Drawing.Color.FromArgb(255, 255, 153))) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_FFFF99_LICON_NAME;
                } else if (FolderColor.Equals(System.Drawing.Color.FromArgb(204, 255, 204))) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_CCFFCC_LICON_NAME;
                } else if (FolderColor.Equals(System.Drawing.Color.FromArgb(204, 255, 255))) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_CCFFFF_LICON_NAME;
                } else if (FolderColor.Equals(System.Drawing.Color.FromArgb(204, 204, 255))) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_CCCCFF_LICON_NAME;
                } else if (FolderColor.Equals(System.Drawing.Color.FromArgb(255, 204, 255))) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_FFCCFF_LICON_NAME;
                } else {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_FFFF99_LICON_NAME;
                }
				try {
					return CDtIconManager.Instance.GetFolderIcon(imageFileName);
				} catch (UnauthorizedAccessException ex) {
					Logger.LogErrorException(ex);
					return null;
				} catch (IOException ex) {
					Logger.LogErrorException(ex);
					return null;
				}
            }
            // The value is ignored, as in LargeThumbnailImageSource.
            set { }
        }

        /**
        * @~english
        * @brief Base image for small icon.
        * @~english
        * Retrieve the image source of the small icon.
        * @return small icon image.
        * @~japanese
        * @brief 小サイズアイコン用のベースの画像です。
        * @~japanese
        * 小サイズのアイコンのイメージソースを取得します。
        * @return 小サイズアイコンのイメージです。
        */
        public override ImageSource SmallThumbnailImageSource {
            get {
                string imageFileName = "";
                if (FolderColor.Equals(System.Drawing.Color.Empty)) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_folder_unknown_m.png";
                } else if (FolderColor.Equals(System.Drawing.Color.FromArgb(255, 255, 255))) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_FFFFFF_MICON_NAME;
                } else if (FolderColor.Equals(System.Drawing.Color.FromArgb(204, 204, 204))) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_CCCCCC_MICON_NAME;
                } else if (FolderColor.Equals(System.Drawing.Color.FromArgb(255, 204, 204))) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_FFCCCC_MICON_NAME;
                } else if (FolderColor.Equals(System.Drawing.Color.FromArgb(255, 255, 153))) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_FFFF99_MICON_NAME;
                } else if (FolderColor.Equals(System.Drawing.Color.FromArgb(204, 255, 204))) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_CCFFCC_MICON_NAME;
                } else if (FolderColor.Equals(System.Drawing.Color.FromArgb(204, 255, 255))) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_CCFFFF_MICON_NAME;
                } else if (FolderColor.Equals(System.Drawing.Color.FromArgb(204, 204, 255))) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_CCCCFF_MICON_NAME;
                } else if (FolderColor.Equals(System.Drawing.Color.FromArgb(255, 204, 255))) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_FFCCFF_MICON_NAME;
                } else {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_FFFF99_MICON_NAME;
                }

				try {
					return CDtIconManager.Instance.GetFolderIcon(imageFileName);
				} catch (UnauthorizedAccessException ex) {
					Logger.LogErrorException(ex);
					return null;
				} catch (IOException ex) {
					Logger.LogErrorException(ex);
					return null;
				}
            }
            // The value is ignored, as in LargeThumbnailImageSource.
            set { }
        }

		/**
		* @~english
		* @brief Expanded icon image for the navigation pane.
		* @~english
		* Retrieve the expanded icon image for the navigation pane.
		* @return Expanded icon image for the navigation pane.
		* @~japanese
		* @brief ナビゲーションペイン向けの展開アイコン画像です。
		* @~japanese
		* ナビゲーションペイン向けの展開アイコン画像を取得します。
		* @return ナビゲーションペイン向けの展開アイコン画像です。
		*/
		public override ImageSource NavigationExpandedIconImageSource {
			// This is the open-folder variant of the same colour mapping, with its own unknown
			// image for Color.Empty.
			get {
				string imageFileName = "";
                if (FolderColor.Equals(System.Drawing.Color.Empty)) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_folder_unknown_opened.png";
                } else if (FolderColor.Equals(System.Drawing.Color.FromArgb(255, 255, 255))) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_FFFFFF_OPEND_ICON_NAME;
                } else if (FolderColor.Equals(System.Drawing.Color.FromArgb(204, 204, 204))) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_CCCCCC_OPEND_ICON_NAME;
                } else if (FolderColor.Equals(System.Drawing.Color.FromArgb(255, 204, 204))) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_FFCCCC_OPEND_ICON_NAME;
                } else if (FolderColor.Equals(System.Drawing.Color.FromArgb(255, 255, 153))) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_FFFF99_OPEND_ICON_NAME;
                } else if (FolderColor.Equals(System.Drawing.Color.FromArgb(204, 255, 204))) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_CCFFCC_OPEND_ICON_NAME;
                } else if (FolderColor.Equals(System.Drawing.Color.FromArgb(204, 255, 255))) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_CCFFFF_OPEND_ICON_NAME;
                } else if (FolderColor.Equals(System.Drawing.Color.FromArgb(204, 204, 255))) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_CCCCFF_OPEND_ICON_NAME;
                } else if (FolderColor.Equals(System.Drawing.Color.FromArgb(255, 204, 255))) {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_FFCCFF_OPEND_ICON_NAME;
                } else {
                    imageFileName = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_FFFF99_OPEND_ICON_NAME;
				}

				try {
					return CDtIconManager.Instance.GetFolderIcon(imageFileName);
				} catch (UnauthorizedAccessException ex) {
					Logger.LogErrorException(ex);
					return null;
				} catch (IOException ex) {
					Logger.LogErrorException(ex);
					return null;
				}
			}
        }

        /**
        * @~english
        * @brief Icon image for the navigation pane.
        * @~english
        * Retrieve the icon image for the navigation pane.
        * @return Icon image for the navigation pane.
        * @~japanese
        * @brief ナビゲーションペイン向けのアイコン画像です。
        * @~japanese
        * ナビゲーションペイン向けのアイコン画像を取得します。
        * @return ナビゲーションペイン向けのアイコン画像です。
        */
        public override ImageSource NavigationCollapsedIconImageSource {
            get {
                // The collapsed navigation node shares the plain folder icon, so it follows the
                // same colour rules.
                return IconImageSource;
            }
        }

        /**
        * @~english
        * @brief Image for the icon when the cabinet is disconnected.
        * @~english
        * Retrieve the image for the icon when the cabinet is disconnected.
        * @return Image for the icon when the cabinet is disconnected.
        * @~japanese
        * @brief キャビネットが切断しているときのアイコン用の画像です。
        * @~japanese
        * キャビネットが切断しているときのアイコン用の画像を取得します。
        * @return キャビネットが切断しているときのアイコン用の画像です。
        */
        public override ImageSource NavigationDisconnectIconImageSource {
            get {
                // A disconnected cabinet shows the same icon as a connected one; no separate image
                // is chosen here.
                return IconImageSource;
            }
        }

		/**
		* @~english
		* @brief Image for monitoring for an auto-execution folder.
		* @~english
		* Retrieve the image for monitoring for an auto-execution folder.
		* @return Image for monitoring for an auto-execution folder.
		* @~japanese
		* @brief 自動実行フォルダのタイプによる監視状態用のアイコン画像です。
		* @~japanese
		* 自動実行フォルダのタイプによる監視状態用のアイコン画像を取得します。
		* @return 自動実行フォルダのタイプによる監視状態用のアイコン画像です。
		*/
		public override ImageSource AutoExecutionMonitoringFolderIconImageSource {
            get {
                try {
				    // This is called for every folder, including folders with neither flag set.
				    // The icon manager decides the image for each flag pair.
				    return CDtIconManager.Instance.GetAutoExecutionMonitoringFolderItemIcon(IsAutoExecutionFolder, IsMonitoringFolder);
				} catch (UnauthorizedAccessException ex) {
					Logger.LogErrorException(ex);
					return null;
				} catch (IOException ex) {
					Logger.LogErrorException(ex);
					return null;
                }
            }
        }

		/**
		* @~english
		* @brief Thumbnail image of the icon for an auto-execution folder.
		* @~english
		* Retrieve the thumbnail image of the icon for an auto-execution folder.
		* @return Image of the icon for an auto-execution folder.
		* @~japanese
		* @brief 実行フォルダタイプのサムネイルアイコンのイメージです。
		* @~japanese
		* 自動実行フォルダタイプのサムネイルアイコンのイメージを取得します。
		* @return 自動実行フォルダタイプのアイコンのイメージです。
		*/
		public override ImageSource AutoExecutionFolderThumbnailIconImageSource {
            get {
                // The suspended flag only affects auto-execution folders; every other folder gets
                // null whatever IsSuspended holds.
                if (IsAutoExecutionFolder) {
                    try {
                        return CDtIconManager.Instance.GetAutoExecutionFolderThumbnailIcon(this.IsSuspended);
				    } catch (UnauthorizedAccessException ex) {
					    Logger.LogErrorException(ex);
					    return null;
				    } catch (IOException ex) {
					    Logger.LogErrorException(ex);
					    return null;
                    }
                }
				return null;
			}
		}
        /**
        * @~english
        * @brief Thumbnail image of the icon for the descending folder in an auto-execution folder.
        * @~english
        * Retrieve the thumbnail image of the icon for the descending folder in an auto-execution folder.
        * @return Icon image for the descending folder in the auto-execution folder.
        * @~japanese
        * @brief 実行フォルダ内の下位フォルダのサムネイルアイコンのイメージです。
        * @~japanese
        * 実行フォルダ内の下位フォルダのサムネイルアイコンのイメージを取得します。
        * @return 実行フォルダ内の下位フォルダのアイコンのイメージです。
        */
        public override ImageSource MonitoringThumbnailIconImageSource {
            get {
                if (IsMonitoringFolder) {
                    try {
                        return CDtIconManager.Instance.GetThumbnailMonitoringIcon();
                    } catch (UnauthorizedAccessException ex) {
                        Logger.LogErrorException(ex);
                        return null;
                    } catch (IOException ex) {
                        Logger.LogErrorException(ex);
                        return null;
                    }
                }
                return null;
            }
        }
        /**
        * @~english
        * @brief Image for monitoring
        * @~english
        * Retrieve the image for monitoring.
        * @return Image for monitoring.
        * @~japanese
        * @brief 監視の状態のイメージです。
        * @~japanese
        * 監視の状態のイメージを取得します。
        * @return 監視の状態のイメージです。
        */
        public override ImageSource SeitonMonitoringIconImageSource {
            get {
                // Seiton roots get null here because SeitonFax is not a
                // sub-folder type.
                if (IsSeitonSubFolder) {
                    try {
                        // Both Seiton sub-folder types are also monitoring types, so the second
                        // argument matches what IsMonitoringFolder would pass. Only the
                        // auto-execution flag varies here.
                        return CDtIconManager.Instance.GetAutoExecutionMonitoringFolderItemIcon(IsAutoExecutionFolder, IsSeitonSubFolder);
                    } catch (UnauthorizedAccessException ex) {
                        Logger.LogErrorException(ex);
                        return null;
                    } catch (IOException ex) {
                        Logger.LogErrorException(ex);
                        return null;
                    }
                }
                return null;
            }
        }
        /**
        * @~english
        * @brief Image of the icon for a Seiton folder
        * @~english
        * Retrieve the image of the icon for a Seiton folder
        * @return Seiton folder icon image
        * @~japanese
        * @brief 整文フォルダアイコン画像です。
        * @~japanese
        * 整文フォルダに対するアイコンの画像を取得します。
        * @return 整文フォルダに対するアイコン画像です。
        */
        public override ImageSource SeitonIconImageSource {
            get {
				try {
                    // IsSeitonFolder and IsSeitonSubFolder test disjoint types and never both
                    // hold, so the order of these checks does not matter. This is the only getter
                    // that gives the root a distinct image.
                    if (IsSeitonFolder) {
                        return CDtIconManager.Instance.GetSeitonFolderIcon(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_folder_seiton_root.png");
                    } else if (IsSeitonSubFolder) {
                        return CDtIconManager.Instance.GetSeitonFolderIcon(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_folder_seitonfax.png");
                    } else {
                        return null;
                    }
				} catch (UnauthorizedAccessException ex) {
					Logger.LogErrorException(ex);
					return null;
				} catch (IOException ex) {
					Logger.LogErrorException(ex);
					return null;
                }
            }
        }
        /**
        * @~english
        * @brief Large icon image of a seiton folder
        * @~english
        * Retrieve the large icon image of a seiton folder.
        * @return Large icon image of the seiton folder.
        * @~japanese
        * @brief 整文フォルダの大アイコン画像です。
        * @~japanese
        * 整文フォルダの大アイコンのイメージを取得します。
        * @return 整文フォルダの大アイコン画像です。
        */
        public override ImageSource SeitonLargeThumbnailIconImageSource {
            get {
                // Roots and sub-folders share the same extra-large image; only
                // SeitonIconImageSource tells them apart.
                if (IsSeitonFolder || IsSeitonSubFolder) {
                        try {
                            return CDtIconManager.Instance.GetSeitonFolderIcon(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_folder_seitonfax-xl.png");
                        } catch (UnauthorizedAccessException ex) {
                            Logger.LogErrorException(ex);
                            return null;
                        } catch (IOException ex) {
                            Logger.LogErrorException(ex);
                            return null;
                        }
                }
                return null;
            }
        }
        /**
        * @~english
        * @brief Medium icon image of a seiton folder
        * @~english
        * Retrieve the medium icon image of a seiton folder.
        * @return Medium icon image of the seiton folder.
        * @~japanese
        * @brief 整文フォルダの中アイコン画像です。
        * @~japanese
        * 整文フォルダの中アイコンのイメージを取得します。
        * @return 整文フォルダの中アイコン画像です。
        */
        public override ImageSource SeitonMediumThumbnailIconImageSource {
            get {
                // Roots and sub-folders share this image as well.
                if (IsSeitonFolder || IsSeitonSubFolder) {
                        try {
                            return CDtIconManager.Instance.GetSeitonFolderIcon(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_folder_seitonfax-l.png");
                        } catch (UnauthorizedAccessException ex) {
                            Logger.LogErrorException(ex);
                            return null;
                        } catch (IOException ex) {
                            Logger.LogErrorException(ex);
                            return null;
                        }
                }
                return null;
            }
        }
        /**
        * @~english
        * @brief Small icon image of a seiton folder
        * @~english
        * Retrieve the small icon image of a seiton folder.
        * @return Small icon image of the seiton folder.
        * @~japanese
        * @brief 整文フォルダの小アイコン画像です。
        * @~japanese
        * 整文フォルダの小アイコンのイメージを取得します。
        * @return 整文フォルダの小アイコン画像です。
        */
        public override ImageSource SeitonSmallThumbnailIconImageSource {
            get {
                // Roots and sub-folders share this image as well.
                if (IsSeitonFolder || IsSeitonSubFolder) {
                        try {
                            return CDtIconManager.Instance.GetSeitonFolderIcon(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_folder_seitonfax-m.png");
                        } catch (UnauthorizedAccessException ex) {
                            Logger.LogErrorException(ex);
                            return null;
                        } catch (IOException ex) {
                            Logger.LogErrorException(ex);
                            return null;
                        }
                }
                return null;
            }
        }

        /**
        * @~english
        * @brief Testing whether the item is active.
        * @~english
        * If the item is active, this method will true, otherwise false.
        * @return If the item is active true, otherwise false.
        * @~japanese
        * @brief アイテムがアクティブかどうかを判定します。
        * @~japanese
        * アイテムがアクティブならばtrue、そうでなければfalseとなります。
        * @return アイテムがアクティブならばtrue、そうでなければfalse。
        */
        public override bool IsActive {
            get {
                return true;
            }
        }

        /**
        * @~english
        * @brief Retrieve the object of the folder item.
        * @~english
        * Retrieve the @ref CDtFolderItem object.
        * @return CDtFolderItem object is returned
        * @~japanese
        * @brief フォルダアイテムのオブジェクトを取得します。
        * @~japanese
        * @ref CDtFolderItem オブジェクトを取得します。
        * @return @ref CDtFolderItem オブジェクトが返されます。
        */
        [SuppressMessage( "Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "the return object is a reference, not an instance." )]
        [CLSCompliant(false)]
        public CDtFolderItem FolderItem {
            // The as-cast gives null when m_item is not a CDtFolderItem, for example after
            // UpdateExtendProperties stored another CDtItem type.
            get { return m_item as CDtFolderItem; }
        }

        /**
        * @~english
        * @brief View property for the specified Item value.
        * @~english
        * Retrieve the property value of the folder.
        * @return Returns the property.
        * @~japanese
        * フォルダ用のアイテムに対するビュー用のプロパティです。
        * @~japanese
        * フォルダのプロパティを取得します。
        * @return プロパティが返されます。
        */
        public override DtFileType ViewItemType {
            get { return DtFileType.Folder; }
        }

        /**
        * @~english
        * @brief Whether the folder can be expanded in the navigation pane.
        * @~english
        * Retrieve whether the folder can be expanded in the navigation pane.
        * @return true If the folder can be expanded in the navigation pane, false otherwise.
        * @~japanese
        * @brief ナビゲーションペインにおいて拡張可能なフォルダかどうか
        * @~japanese
        * ナビゲーションペインに拡張可能なフォルダかどうかを取得します。
        * @return ナビゲーションペインに拡張可能なフォルダならばtrue、そうでなければfalse
        */
        public override bool CanExpand {
            get {
                return true;
            }
        }

        /**
        * @~english
        * @brief If viewer can output the folder.
        * @~english
        * Indicate if the viewer can output the folder.
        * @return Always true.
        * @~japanese
        * @brief ビューアがフォルダを出力可能かどうか
        * @~japanese
        * ビューアがフォルダを出力可能かどうかを判定する。
        * @return 常に真を返します。
        */
        public override bool CanOutput {
            get {
                return true;
            }
        }

        /**
        * @~english
        * @brief If the viewer can perform the @ref CanMultiOutput "multiple output".
        * @~english
        * Retrieve if the viewer can perform the @ref CanMultiOutput "multiple output".
        * @return Always true.
        * @~japanese
        * @brief ビューアが @ref CanMultiOutput による 複数出力できるかどうか
        * @~japanese
        * ビューアが@ref CanMultiOutput による複数出力できるかどうかを取得します。
        * @return 常に真を取得します。
        */
        public override bool CanMultiOutput {
            get {
                return true;
            }
        }

        /**
        * @~english
        * @brief Retrieve whether the item can be shortcut.
        * @~english
        * Retrieve whether the file can be shortcut.
        * @return true if the item can be shortcutted, false otherwise.
        * @~japanese
        * @brief ショートカットが作成できるファイルかどうかを取得する
        * @~japanese
        * ファイルのショートカットが作れるかどうかを取得する
        * @return ショートカットが作れるファイルならばtrue、そうでなければfalse
        */
        public override bool CanShortcut {
            get {
                return true;
            }
        }

        /**
        * @~english
        * @brief Retrieving whether to send a hot folder is available.
        * @~english
        * Retrieving whether to send a hot folder is available.
        * @return Returns true available sending abailable, in which case otherwise false.
        * @~japanese
        * @brief ホットフォルダ送信が可能かどうかを取得します。
        * @~japanese
        * ホットフォルダ送信が可能かどうかを取得します。
        * @return 送信可能であればtrue、そうでない場合は false を返します。
        */
        public override bool CanHotFolderSend {
            get {
                bool isSendHotFolder = false;
                // Hot-folder sending needs a cabinet that allows upload, so wrappers built without
                // a cabinet always return false.
                if ((m_cabinet != null) &&
                    (m_cabinet.CanUpload == true)) {
                    isSendHotFolder = true;
                }
                return isSendHotFolder;
            }
        }

        /**
        * @~english
        * @brief Retrieve the file type string.
        * @~english
        * Retrieve the file type string.
        * @return File type string.
        * @~japanese
        * @brief ファイル種別文字列を取得します。
        * @~japanese
        * ファイル種別文字列を取得します。
        * @return ファイル種別文字列を返します。
        */
        public override string TypeName {
            get {
                // TypeName and the static Extension read the same localized key, so they always
                // show the same text.
                return CDtBrowserLocalizeData.Instance.GetProperty( "GL_FLV_0012_0013" );
            }
        }

        /**
        * @~english
        * @brief Retrieve the extension name "Folder"
        * @~english
        * Retrieve the extension name "Folder"
        * @return Always "Folder".
        * @~japanese
        * @brief "Folder"という拡張子名を取得します。
        * @~japanese
        * "Folder"という拡張子名を取得します。
        * @return 常にフォルダ。
        */
        public static string Extension {
            get { return CDtBrowserLocalizeData.Instance.GetProperty( "GL_FLV_0012_0013" ); }
        }

        /**
        * @~english
        * @brief This method retrieves whether the folder is a monitoring target.
        * @~english
        * The file is compared with monitoring target type, then determines whether it matches an monitoring target.
        * If it matches, %true is returned.
        * @return IsMonitoringFolder %false The file is not a target of monitoring %true The file is a monitoring target
        * @~japanese
        * @brief フォルダが監視対象かどうかを取得するメソッドです。
        * @~japanese
        * ファイルが監視対象タイプと比較し、監視対象と一致するか判定し一致すればtrueを返します。
        * @return IsMonitoringFolder falseの場合ファイルは監視対象ではない trueの場合ファイルは監視対象
        */
        public override Boolean IsMonitorSettingFolder {
            get {
                Boolean isMonitorSettingFolder = false;
                // The four type predicates map as follows. Normal is a
                // setting folder and a monitoring folder. SeitonFax is a setting
                // folder and a Seiton root, but not a monitoring folder.
                // SeitonFaxSubFolder is a monitoring folder and a Seiton sub-folder.
                // SeitonFaxWithoutFolderRule is a setting folder, a monitoring
                // folder and a Seiton sub-folder. Any other type, None included, makes
                // all four false.
                if (((this.m_monitorTargetType.Equals( MonitorTargetManager.DtMonitorTargetType.Normal ) ||
                                 this.m_monitorTargetType.Equals( MonitorTargetManager.DtMonitorTargetType.SeitonFax ) ||
                                 this.m_monitorTargetType.Equals( MonitorTargetManager.DtMonitorTargetType.SeitonFaxWithoutFolderRule )))) {
                    isMonitorSettingFolder = true;
                }
                return isMonitorSettingFolder;
            }
        }

        /**
        * @~english
        * @brief This method determines if the folder is a monitoring targets.
        * @~english
        * The file is compared with monitoring target types, then determines whether it matches an monitoring target.
        * If it is matched, %true is returned. When % true is returned for any file index, the header monitoring menus or buttons will be displayed.
        * @return IsMonitoringFolder %false The file is not a target of monitoring %true The file is a monitoring target
        * @~japanese
        * @brief フォルダが監視対象フォルダかどうか判定するメソッドです。
        * @~japanese
        * ファイルが監視対象タイプと比較し、監視対象フォルダかどうかを判定する処理です。
        * @return IsMonitoringFolder falseの場合ファイルは監視対象ではない trueの場合ファイルは監視対象
        */
        public override Boolean IsMonitoringFolder {
            get {
                Boolean isMonitoringFolder = false;
                // This differs from IsMonitorSettingFolder only by using
                // SeitonFaxSubFolder in place of SeitonFax.
                if (((this.m_monitorTargetType.Equals( MonitorTargetManager.DtMonitorTargetType.Normal ) ||
                                 this.m_monitorTargetType.Equals( MonitorTargetManager.DtMonitorTargetType.SeitonFaxSubFolder ) ||
                                 this.m_monitorTargetType.Equals( MonitorTargetManager.DtMonitorTargetType.SeitonFaxWithoutFolderRule )))) {
                    isMonitoringFolder = true;
                }
                return isMonitoringFolder;
            }
        }

        /**
        * @~english
        * @brief This method determines if the folder monitoring target folder is enabled.
        * @~english
        * Compared to the file monitoring target type, if the file is a monitoring target, monitoring is started if it is enabled, even if it is disabled.
        * @return IsEnabledMonitoringFolder %false The file is not a target of monitoring %true The file is a monitoring target
        * @~japanese
        * @brief フォルダが監視対象フォルダかどうか判定し、監視対象フォルダであれば有効かどうかを判定するメソッドです。
        * @~japanese
        * ファイルが監視対象フォルダかどうかを判定し、監視対象フォルダであれば有効かどうかを判定する処理です。
        * @return IsEnabledMonitoringFolder falseの場合ファイルは監視対象ではない trueの場合ファイルは監視対象
        */
        public override Boolean IsEnabledMonitoringFolder {
            get {
                // No separate enabled state is read, so this always equals IsMonitoringFolder.
                Boolean isMonitoringFolder = this.IsMonitoringFolder;
                return  isMonitoringFolder;
            }
        }

        /**
        * @~english
        * @brief This method determines if the folder is a seiton folder.
        * @~english
        * The file is compared with monitoring target types, then determines whether it matches a seiton
        * folder. If it is matched, %true is returned.
        * @return IsSeitonFolder %false The file is not a target of seiton folder %true The file is a seiton folder
        * @~japanese
        * @brief フォルダが整文フォルダかどうか判定するメソッドです。
        * @~japanese
        * ファイルが監視対象タイプと比較し、整文フォルダかどうかを判定する処理です。
        * @return IsMonitoringFolder falseの場合ファイルは監視対象ではない trueの場合ファイルは整文フォルダ
        */
        public Boolean IsSeitonFolder {
            get {
                Boolean isSeitonFolder = false;
                // When this is true, IsMonitorSettingFolder is also true and IsMonitoringFolder is
                // false.
                if (this.m_monitorTargetType.Equals( MonitorTargetManager.DtMonitorTargetType.SeitonFax )) {
                    isSeitonFolder = true;
                }
                return isSeitonFolder;
            }
        }

        /**
        * @~english
        * @brief This method determines if the folder is a seiton sub folder.
        * @~english
        * The file is compared with monitoring target types, then determines whether it matches a seiton subfolder.
        * If it is matched, %true is returned.
        * @return IsSeitonSubFolder %false The file is not seiton sub folder target %true The file is a seiton subfolder
        * @~japanese
        * @brief フォルダが整文フォルダ配下かどうか判定するメソッドです。
        * @~japanese
        * ファイルが監視対象タイプと比較し、整文フォルダ配下かどうかを判定する処理です。
        * @return IsSeitonSubFolder falseの場合ファイルは監視対象ではない trueの場合ファイルは整文フォルダ配下
        */
        public Boolean IsSeitonSubFolder {
            get {
                Boolean isSeitonSubFolder = false;
                if (((this.m_monitorTargetType.Equals( MonitorTargetManager.DtMonitorTargetType.SeitonFaxSubFolder ) ||
                    this.m_monitorTargetType.Equals( MonitorTargetManager.DtMonitorTargetType.SeitonFaxWithoutFolderRule )))) {
                    isSeitonSubFolder = true;
                }
                return isSeitonSubFolder;
            }
        }

        /**
        * @~english
        * @brief Getting/setting object count in directory
        * @~english
        * Get/set the number of object in a directory
        * @~japanese
        * @brief ディレクトリ内オブジェクト数の取得/設定
        * @~japanese
        * ディレクトリ内のオブジェクト数を取得/設定する
        */
        /// ディレクトリ内の個数
        private int m_itemCount = -1;
        /// <summary>
        /// -1 is the value before any count has been assigned. The setter raises ItemCount only
        /// when the value actually changes.
        /// </summary>
        public override int ItemCount { 
            get {
                return m_itemCount;
            }
            set {
                if (m_itemCount != value) {
                    m_itemCount = value;
                    onNotifyPropertyChanged("ItemCount");
                }
            }
        }

        /// <summary>
        /// @~english<br/>
        /// Get the acquirable status of the child folder list.(The folder can contain colors.)<br/>
        /// Override this property so that the child list will not be searched.<br/>
        /// @~japanese<br/>
        /// 子フォルダリストの取得可能状態を取得する。（フォルダは色を含んでいるため。）<br/>
        /// こちらのプロパティをオーバーライドして子リストを検索しないようにする。<br/>
        /// </summary>
        public override bool IsVisibleExpandIconDependentItem {
            get {
                return false;
            }
        }


        /// <summary>
        /// The expand icon is hidden for every folder, even though CanExpand is always true.
        /// </summary>
        public override bool IsVisibleExpandIcon {
            get {
                        return false;
            }
        }

		public override DtViewItemInfoType ViewItemInfoType {
			get { return DtViewItemInfoType.Folder; }
		}
   
        /// <summary>
        /// @~english
		/// Folder size
        /// @~japanese
        /// フォルダサイズ
        /// </summary>
        public static String FolderSizeB {
            // Folders show an empty size and no checkout user. These are static, so every folder
            // gets the same values.
            get { return ""; }
        }

        /// <summary>
        /// @~english
        /// Checked out user
        /// @~japanese
        /// チェックアウトユーザー
        /// </summary>
        public static String CheckoutUser {
            get { return ""; }
        }

        /// <summary>
        /// @~english
        /// CheckOutしているかどうか
        /// @~japanese
        /// CheckOutしているかどうか
        /// </summary>
        public static Visibility CheckOutIconVisibility {
            // Checkout and annotation icons stay collapsed for every folder.
            get { return Visibility.Collapsed; }
        }

        /// <summary>
        /// @~english
        /// Whether the annotation exists
        /// @~japanese
        /// 注釈があるかどうか
        /// </summary>
        public static Visibility AnnotationIconVisibility {
            get { return Visibility.Collapsed; }
        }

        /// <summary>
        /// @~english
        /// Getting whether or not to display the icon during monitoring/Whether or not being a monitoring target folder
        /// @~japanese
        /// 監視用アイコン表示取得/監視対象フォルダかどうか
        /// </summary>
        public Visibility MonitoringIconVisibility {
            get {
                // This follows IsMonitoringFolder, so Seiton roots show no monitoring icon.
                if (IsMonitoringFolder) {
                    return Visibility.Visible;
                } else {
                    return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// @~english
        /// Folder color
        /// If there is no extended attribute, return an empty color. If the getting operation fails, return an empty color too.
        /// @~japanese
        /// フォルダカラー
        /// 拡張属性が存在しない場合は Empty を返却する。取得処理が失敗した場合も Empty を返却する。
        /// </summary>
        public System.Drawing.Color FolderColor {
            // When a cabinet exists and does not manage folder colours, the fixed pale yellow
            // (255, 255, 153) is returned without reading the item. Otherwise a missing or empty
            // extended-property list gives Color.Empty, and so does a failed lookup.
            get {
                System.Drawing.Color folderColor = System.Drawing.Color.FromArgb( 255, 255, 153 );
                // A null m_cabinet counts as colour-managed, so wrappers built without a cabinet
                // always read the extended property.
                if (m_cabinet == null || m_cabinet.FolderColorManagement) {
                    try {
                        if (this.m_item.ExtendProperties != null && this.m_item.ExtendProperties.Count > 0) {
                            // Single throws InvalidOperationException when no property, or more
                            // than one property, carries this key. The catch below turns both
                            // cases into Color.Empty, which selects the "unknown" folder images.
                            CDtItemProperty tmp = this.m_item.ExtendProperties.Single( x => x.Item == "Selnevel.elroVo.FolderColor" );
                            // A property that exists but holds null keeps the pale yellow default
                            // rather than Empty, so it shows the ordinary yellow icon, not the
                            // unknown one.
                            if (tmp != null && tmp.Value != null) {
                                folderColor = (System.Drawing.Color) tmp.Value;
                            }
                        } else {
                            folderColor = System.Drawing.Color.Empty;
                        }
                    } catch (InvalidOperationException) {
                        folderColor = System.Drawing.Color.Empty;
                    }
                }
                return folderColor;
            }
            set {
                try {
                    // The colour is only written into an existing property. When the property is
                    // absent or duplicated, Single throws, the error is logged and the item is
                    // left as it was. Callers that need the icons to refresh must raise the
                    // notifications themselves, as UpdateExtendProperties does.
                    this.m_item.ExtendProperties.Single(x => x.Item == "Selnevel.elroVo.FolderColor").Value = value;
                } catch (InvalidOperationException ex) {
					Logger.LogErrorException(ex);
                }
            }
        }

        /**
        * @~english
        * @brief Getting/setting monitoring target types
        * @~english 
        * Get/set monitoring target types
        * @~japanese
        * @brief 監視対象種別の取得/設定
        * @~japanese
        * 監視対象種別を取得/設定する
        */
        /// <summary>
        /// @~english
        /// Monitoring folder type(Muted color getting value)
        /// @~japanese
        /// 監視フォルダタイプ(ミュートカラー取得値)
        /// </summary>
        public MonitorTargetManager.DtMonitorTargetType MonitorTargetType {
            get { return m_monitorTargetType; }
            set {
                // setMonitoringFolderStatus repeats this check; the outer check only avoids the
                // call.
                if (m_monitorTargetType != value) {
                    setMonitoringFolderStatus(value);
                }
            }
        }

        /// <summary>
        /// @~english
        /// Monitoring folders location
        /// @~japanese
        /// 監視対象フォルダの場所
        /// </summary>
        public string MonitorTargetLocation {
            // Both location properties read Location, so they follow changes made by
            // UpdateItemLocation.
            get { return this.Location; }
        }

        /// <summary>
        /// @~english
        /// Use the new item information to update the thumbnail itself.
        /// @param i_data New thumbnail information
        /// @~japanese
        /// 新しいアイテム情報を使用して、サムネイル自身を更新します。
        /// @param i_data 新しいサムネイル情報
        /// </summary>
        public void UpdateData(IDtMonitorTargetViewItem i_data) {
            // An argument that is not also an IDtViewItemInfo becomes null, which the other
            // overload ignores.
            this.UpdateData(i_data as IDtViewItemInfo);
        }

        /**
        * @~english
        * @brief Getting/setting auto-execution types
        * @~english
        * Get/set auto-execution types
        * @~japanese
        * @brief 自動実行種別の取得/設定
        * @~japanese
        * 自動実行種別を取得/設定する
        */
        /// <summary>
        /// @~english
        /// Auto-execution type
        /// @~japanese
        /// 自動実行フォルダタイプ
        /// </summary>
        public AutoExecutionTargetManager.DtAutoExecutionType AutoExecutionType {
            get { return m_autoExecutionTargetType; }
            set {
                if (m_autoExecutionTargetType != value) {
                    setAutoExecutionType(value);
                }
            }
        }

        private void setAutoExecutionType(AutoExecutionTargetManager.DtAutoExecutionType i_value) {
            if (i_value != m_autoExecutionTargetType) {
                // Add the name of any further property derived from the auto-execution type here,
                // or bound views keep its old value.
                m_autoExecutionTargetType = i_value;
                onNotifyPropertyChanged("AutoExecutionMonitoringFolderIconImageSource");
                onNotifyPropertyChanged("IsAutoExecutionFolder");
                onNotifyPropertyChanged("AutoExecutionFolderThumbnailIconImageSource");
                onNotifyPropertyChanged("SeitonMonitoringIconImageSource");
            }
        }

        /**
        * @~english
        * @brief This method determines if the folder is a auto-execution target folder.
        * A file will be compared to auto-execution target types, and whether it matches the auto-execution
        * target or not is determined. If it is matched, %true is returned.
        * @return IsAutoExecutionFolder %false The file is not a target of auto-execution %true The file is an auto-execution target
        * @~japanese
        * @brief フォルダが自動実行ターゲットのフォルダかどうか判定するメソッドです。
        * @~japanese
        * ファイルが自動実行ターゲットタイプと比較し、自動実行ターゲットかどうかを判定する処理です。
        * @return IsAutoExecutionFolder falseの場合ファイルは自動実行対象ではない trueの場合ファイルは自動実行対象フォルダ
        */
        public override Boolean IsAutoExecutionFolder {
            get {
                Boolean isAutoExecutionFolderFolder = false;
                if (((this.m_autoExecutionTargetType.Equals(
                                                   AutoExecutionTargetManager.DtAutoExecutionType.Print ) ||
                                 this.m_autoExecutionTargetType.Equals(
                                                   AutoExecutionTargetManager.DtAutoExecutionType.ConvertPdf )) )) {
                    isAutoExecutionFolderFolder = true;
                }
                return isAutoExecutionFolderFolder;
            }
        }

        /**
        * @~english
        * @brief Auto-execution branch flag
        * Auto-execution state
        * @~japanese
        * @brief 自動実行中断フラグ
        * 自動実行状態
        */
        public override bool IsSuspended {
            get { return m_autoExecutionIsSuspended; }
            set {
                if (m_autoExecutionIsSuspended != value) {
                    m_autoExecutionIsSuspended = value;
                    // AutoExecutionFolderThumbnailIconImageSource is the getter here that reads
                    // IsSuspended, hence the second notification.
                    onNotifyPropertyChanged("IsSuspended");
                    onNotifyPropertyChanged("AutoExecutionFolderThumbnailIconImageSource");
                }
            }
        }

        /// <summary>
        /// @~english
        /// Auto-execution folder location
        /// @~japanese
        /// 自動実行フォルダの場所
        /// </summary>
        public string AutoExecutionFolderLocation {
            get { return this.Location; }
        }
        /// <summary>
        /// @~english
        /// Create a folder item in the initial state.
        /// @~japanese
        /// 初期状態のフォルダアイテムを作成する。
        /// </summary>
        protected CDtFolderItemWrapper() {
        }

        /**
        * @~english
        * @brief Constructor with the settings for the folder item.
        * Call the default constructor, and then set the monitoring target to off, while setting the target
        * type to none.
        * @param i_folderItem Folder item
        * @~japanese
        * @brief フォルダアイテムに設定する引数付きのコンストラクタです。
        * デフォルトコンストラクタのコンストラクタを呼んだ後に、監視対象を OFF に設定し、対象タイプを「なし」に設定して下さい。
        * @param i_folderItem フォルダアイテム
        */
        [CLSCompliant(false)]
        protected CDtFolderItemWrapper(CDtFolderItem i_folderItem, CDtThumbnailsRequest i_thumbnailsRequest)
            : this() {
            
            // A null item is replaced by an empty placeholder folder item, so m_item is never null
            // after construction.
            if (i_folderItem == null) {
                i_folderItem = CDtCommonDataUtility.CreateFolderItem("");
            }
            // This constructor sets no cabinet. CanHotFolderSend is therefore false, and
            // FolderColor always reads the extended property.
            m_item = i_folderItem;
            // setMonitoringFolderStatus only writes when the value differs. If None is
            // the enum's default, the field already holds it and no notifications are raised.
            setMonitoringFolderStatus(DtMonitorTargetType.None);
            ThumbnailsRequest = i_thumbnailsRequest;
        }

        /**
        * @~english
        * @brief Constructor with the settings for the folder item and cabinet.
        * Call the default constructor, and then set the monitoring target to off, while setting the target
        * type to none.
        * @param i_cabinet Cabinet
        * @param i_folderItem Folder item
        * @~japanese
        * @brief フォルダアイテムに設定する引数付きのコンストラクタです。
        * デフォルトコンストラクタのコンストラクタを呼んだ後に、監視対象を OFF に設定し、対象タイプを「なし」に設定して下さい。
        * @param i_cabinet キャビネット
        * @param i_folderItem フォルダアイテム
        */
        [CLSCompliant(false)]
        protected CDtFolderItemWrapper(CDtCabinet i_cabinet, CDtFolderItem i_folderItem, CDtThumbnailsRequest i_thumbnailsRequest)
            : this() {

            if (i_folderItem == null) {
                i_folderItem = CDtCommonDataUtility.CreateFolderItem("");
            }
            m_item = i_folderItem;
            setMonitoringFolderStatus(DtMonitorTargetType.None);
            ThumbnailsRequest = i_thumbnailsRequest;
            // With a cabinet, FolderColorManagement decides whether the colour is read, and
            // CanUpload decides CanHotFolderSend.
            m_cabinet = i_cabinet;
        }

        /// <summary>
        /// @~english
		/// Constructor. (Setting all properties from the specified original IDtViewItemInfo)
        /// If the i_originalItemInfo is null or the internal type of i_originalItemInfo is not a folder then it set the general-purpose property to the folder information parameter.Only the name in the property information is updated to the name of i_folderItem.
		/// @~japanese
		/// コンストラクタ。（指定された元の IDtViewItemInfo から全ての不足プロパティを設定します。)
        /// i_originalItemInfo が null の場合、又は i_originalItemInfo の内部タイプがフォルダでない場合は、フォルダ情報引数に汎用的なプロパティを設定し、プロパティ情報の内の名前はi_folderItem の名前に更新のみ行う
		/// </summary>
        /// <param name="i_cabinet">@~english cabinet @~japanese キャビネット</param>
        /// <param name="i_folderItem">@~english Folder item @~japanese 	Folderアイテム</param>
        /// <param name="i_thumbnailsRequest">@~english Thumbnails request @~japanese イメージ依頼</param>
        /// <param name="i_originalItemInfo">@~english Item info @~japanese アイテム情報</param>
        [CLSCompliant(false)]
        protected CDtFolderItemWrapper(CDtCabinet i_cabinet, CDtFolderItem i_folderItem, CDtThumbnailsRequest i_thumbnailsRequest, IDtViewItemInfo i_originalItemInfo)
            : this() {

            CDtFolderItem createFolderItem;
            // There are three cases. No item gives an empty directory placeholder. An item plus
            // original info gives a newly built item. An item without original info is used as
            // passed.
            if (i_folderItem == null) {
                createFolderItem = CDtCommonDataUtility.CreateFolderItem( "" );
                createFolderItem.FileType = DtItemType.FOLDER;
            } else if (i_originalItemInfo != null) {
                CDtFolderItemWrapper folderItemInfo = i_originalItemInfo as CDtFolderItemWrapper;
                if (folderItemInfo != null) {
                    // Basic properties come from the passed item. Extended properties, including
                    // the folder colour, and the three timestamps come from the original wrapper.
                    createFolderItem = CDtCommonDataUtility.CreateFolderItem(i_folderItem.BasicProperties, folderItemInfo.ExtendProperties);
                    createFolderItem.LastModified = folderItemInfo.FolderItem.LastModified;
                    createFolderItem.Modified = folderItemInfo.FolderItem.Modified;
                    createFolderItem.Created = folderItemInfo.FolderItem.Created;
                } else {
                    // An original that is not a folder wrapper supplies no extended properties.
                    // FolderColor then returns Color.Empty, and the unknown icon appears when
                    // colours are managed.
                    createFolderItem = CDtCommonDataUtility.CreateFolderItem(i_folderItem.BasicProperties, new List<CDtItemProperty>());
                }
                // FileType is forced to Directory whenever a new item is built here; a passed item
                // used as is keeps its own type.
                createFolderItem.FileType = DtItemType.FOLDER;
            } else {
                createFolderItem = i_folderItem;
            }
            m_item = createFolderItem;
            setMonitoringFolderStatus(DtMonitorTargetType.None);
            ThumbnailsRequest = i_thumbnailsRequest;
            m_cabinet = i_cabinet;
        }

        /**
        * @~english
        * @brief Create an instance of the Folder Item ViewItem.
        * @param i_folderItem Folder Item
        * @~japanese
        * @brief Folder Item用のViewItemのインスタンスを生成します。
        * @param i_folderItem Folder Item
        */
        [CLSCompliant(false)]
        [SecurityCritical]
        public static CDtFolderItemWrapper CreateInstance(CDtFolderItem i_folderItem) {
            // The object initializer runs after the constructor, so the flag is set on a fully
            // built wrapper. These two overloads do not call updateMemberVariable, so setFileSize
            // has not run for them.
            return new CDtFolderItemWrapper( i_folderItem, CDtProtocolHandlerHelper.NoneThumbnailRequest )
            {  IsExtensionPropertyCompletedAcquisition = true};
        }

        /**
        * @~english
        * @brief Create an instance of the Folder Item ViewItem.
        * @param i_folderItem File item
        * @param i_thumbnailsRequest Thumbnail request
        * @~japanese
        * @brief Folder Item用のViewItemのインスタンスを生成します。
        * @param i_folderItem Folder Item
        * @param i_thumbnailsRequest サムネイル取得依頼
        */
        [CLSCompliant(false)]
        [SecurityCritical]
        public static CDtFolderItemWrapper CreateInstance(CDtFolderItem i_folderItem, CDtThumbnailsRequest i_thumbnailsRequest) {
            return new CDtFolderItemWrapper(i_folderItem, i_thumbnailsRequest){IsExtensionPropertyCompletedAcquisition = true};
        }

        /**
        * @~english
        * @brief Create an instance of the Folder Item ViewItem.
        * @param i_cabinet Cabinet
        * @param i_folderItem Folder Item
        * @param i_thumbnailsRequest Thumbnail request
        * @~japanese
        * @brief Folder Item用のViewItemのインスタンスを生成します。
        * @param i_cabinet キャビネット
        * @param i_folderItem Folder Item
        * @param i_thumbnailsRequest サムネイル取得依頼
        */
        [CLSCompliant(false)]
        [SecurityCritical]
        public static CDtFolderItemWrapper CreateInstance(CDtFolderItem i_folderItem, CDtThumbnailsRequest i_thumbnailsRequest, CDtCabinet i_cabinet) {
            CDtFolderItemWrapper createObj = new CDtFolderItemWrapper(i_cabinet, i_folderItem, i_thumbnailsRequest);
            // The size string is computed before the acquisition flag is set.
            createObj.updateMemberVariable();
            createObj.IsExtensionPropertyCompletedAcquisition = true;
            return createObj;
        }
        /// <summary>
        /// @~english
		/// Create an instance of the Folder Item ViewItem.
        /// @param i_cabinet cabinet
        /// @param i_folderItem  Folder Item
        /// @param i_thumbnailsRequest  Thumbnail request
        /// @param i_originalItemInfo  Original item information
        /// @~japanese
		/// Folder Item用のViewItemのインスタンスを生成します。
        /// @param i_cabinet キャビネット
        /// @param i_folderItem  Folder Item
        /// @param i_thumbnailsRequest  サムネイル取得依頼
        /// @param i_originalItemInfo  オリジナルアイテム情報 
		/// </summary>
        [CLSCompliant(false)]
        [SecurityCritical]
        public static CDtFolderItemWrapper CreateInstance(CDtFolderItem i_folderItem, CDtThumbnailsRequest i_thumbnailsRequest, CDtCabinet i_cabinet, IDtViewItemInfo i_originalItemInfo) {
            // i_originalItemInfo is used only when there is a cabinet. Without one, this falls
            // back to the three-argument constructor with a null cabinet, and the original info is
            // ignored.
            if ((i_cabinet != null)) {
                CDtFolderItemWrapper createFolderItem = new CDtFolderItemWrapper(i_cabinet, i_folderItem, i_thumbnailsRequest, i_originalItemInfo);
                createFolderItem.updateMemberVariable();
                createFolderItem.IsExtensionPropertyCompletedAcquisition = true;
                return createFolderItem;
            }

            CDtFolderItemWrapper createObj = new CDtFolderItemWrapper(i_cabinet, i_folderItem, i_thumbnailsRequest);
            createObj.updateMemberVariable();
            createObj.IsExtensionPropertyCompletedAcquisition = true;
            return createObj;
        }
        /**
        * @~english
        * @brief Class data copy method.
        * @param i_data Copied information
        * @return instance
        * @~japanese
        * @brief クラスデータコピーメソッドです。
        * @param i_data Copy元情報
        * @return インスタンス
        */
        [SecurityCritical]
        public override void UpdateData(IDtViewItemInfo i_data) {
            // Input that is not a folder wrapper, including null, is ignored without error.
            CDtFolderItemWrapper tmpInfo = i_data as CDtFolderItemWrapper;
            if (tmpInfo != null) {
                // m_item now refers to the source's item, while m_cabinet and IsSuspended keep
                // this instance's values.
                m_item = tmpInfo.Item;
                ThumbnailsRequest = tmpInfo.ThumbnailsRequest;
                // Type changes go through the set methods so that their specific notifications
                // fire before the general one.
                if (MonitorTargetType != tmpInfo.MonitorTargetType) {
                    setMonitoringFolderStatus(tmpInfo.MonitorTargetType);
                }
                if (AutoExecutionType != tmpInfo.AutoExecutionType) {
                    setAutoExecutionType(tmpInfo.AutoExecutionType);
                }
                if (!IsExtensionPropertyCompletedAcquisition) {
                    IsExtensionPropertyCompletedAcquisition = true;
                }
                // This runs after m_item is replaced so that the size string reflects the new
                // item.
                updateMemberVariable();
                // This writes the field directly and skips the setter's notification; the null
                // notification on the next line covers it.
                m_itemCount = tmpInfo.ItemCount;
                // A null property name tells WPF bindings that every property changed, so all
                // icons, flags and the count are re-read at once.
                onNotifyPropertyChanged(null);
            }
        }

        /**
        * @~english
        * @brief Update folder information
        * @_param i_data New folder information
        * @~japanese
        * @brief 拡張情報を反映する
        * @_param i_data 新しいフォルダ情報
        */
        [CLSCompliant(false)]
        public override void UpdateExtendProperties(CDtItem data) {
            if (data != null && data.ExtendProperties != null) {
                // Any CDtItem is accepted here; if it is not a CDtFolderItem, FolderItem then
                // returns null. A null item or null ExtendProperties changes nothing.
                m_item = data;
                // Only these names are raised. updateMemberVariable is not called, so the size
                // string is not recomputed.
                onNotifyPropertyChanged("PropertiesDataDictionary");
                onNotifyPropertyChanged("ExtendProperties");
                onNotifyPropertyChanged("FolderColor");
                onNotifyPropertyChanged("IconImageSource");
                onNotifyPropertyChanged("NavigationImageSource");
                onNotifyPropertyChanged("SmallThumbnailImageSource");
                onNotifyPropertyChanged("LargeThumbnailImageSource");
                onNotifyPropertyChanged("MiddleThumbnailImageSource");
            }
        }

        /// <summary>@~english
		/// Update the item location.
        /// Change the item location for copying or moving
        /// @param i_oldParentItemLocation  Old parent item store location
        /// @param i_newParentItemLocaiton  Move/copy destination parent item store location
        /// @~japanese
		/// アイテムの場所を更新する。
        /// コピー及び移動の為に、アイテムの場所を変更します。
        /// @param i_oldParentItemLocation  旧親アイテム格納場所
        /// @param i_newParentItemLocaiton  移動・コピー先の親アイテム格納場所 
		/// </summary>
        public void UpdateItemLocation(string i_oldParentItemLocation, string i_newParentItemLocaiton) {
            if (i_oldParentItemLocation == null) {
                i_oldParentItemLocation =
                    CDtBrowserUtility.ValidateArgument<string>(i_oldParentItemLocation, "i_oldParentItemLocation");
            }
            i_oldParentItemLocation = CDtBrowserPathUtility.ConcatSeparator(i_oldParentItemLocation);
            i_newParentItemLocaiton = CDtBrowserPathUtility.ConcatSeparator(i_newParentItemLocaiton);

            // The prefix comparison ignores case. For example, old parent "A\B", new parent "C"
            // and Address "A\B\D" give the Location "C\D". When Address does not start with the
            // old parent, Location is unchanged, but the size string and bindings are still
            // refreshed.
            if (this.Address.StartsWith(i_oldParentItemLocation, StringComparison.OrdinalIgnoreCase)) {
                this.m_item.Location = i_newParentItemLocaiton + this.Address.Substring(i_oldParentItemLocation.Length);
            }

            updateMemberVariable();

            onNotifyPropertyChanged(null);
        }

        /// <summary>
        /// @~english
		/// Call it when item information is updated
        /// @~japanese
		/// アイテム情報を更新するときは必ずコールする
        /// </summary>
        private void updateMemberVariable() {
            // UpdateData and UpdateItemLocation call this after m_item changes, because the size
            // string is derived from FileSize.
            setFileSize();
            updateThumbnailInformation();
        }

        /// <summary>
        /// @~english
        /// Get the number of files displayed on the view for each Item's update.
        /// @~japanese
        /// Item の更新毎にVIEW上に表示するファイルの数を取得する。
        /// </summary>
        [SecurityCritical]
        private static void updateThumbnailInformation() {
        }

        /// <summary>
        /// @~english
        /// Set file size
        /// @~japanese
        /// ファイルサイズの設定
        /// </summary>
        private void setFileSize() {
            // "N" groups the digits and takes the decimal count from the format info. With comma
            // grouping and two decimals, 1234567 becomes "1,234,567.00".
            m_fileSizeB = String.Format(
                            Thread.CurrentThread.CurrentCulture,
                            CDtBrowserLocalizeData.Instance.GetProperty( "GL_PTY_0001_0029",
                            this.FileSize.ToString( "N", CDtBrowserUtility.GetNumberFormatInfo() )));
        }

        /**
        * @~english
        * @brief Sets the settings and prerequisite relationships for the monitoring file type.
        * Monitoring files have several prerequisite items depending on their file types. This method sets
        * multiple properties and their reflection states together when they are inter-related.
        * @param i_value Monitoring file type
        * @~japanese
        * @brief 監視ファイルタイプの設定および、前提情報の関連付けを行います。
        * 監視ファイルはファイルタイプに応じて前提条件が関連付けられています。
        * このメソッドは、複数のプロパティが関連付けられている場合にまとめて、プロパティの設定を行い、反映状態を確認します。
        * @param i_value 監視ファイルタイプ
        */
        private void setMonitoringFolderStatus(DtMonitorTargetType i_value) {
            // Every property that reads m_monitorTargetType needs its name raised here. A derived
            // property left out of this list keeps its old value in bound views.
            if (i_value != m_monitorTargetType) {
                m_monitorTargetType = i_value;
                onNotifyPropertyChanged("AutoExecutionMonitoringFolderIconImageSource");
                onNotifyPropertyChanged("MonitoringThumbnailIconImageSource");
                onNotifyPropertyChanged("SeitonMonitoringIconImageSource");
                onNotifyPropertyChanged("SeitonIconImageSource");
                onNotifyPropertyChanged("SeitonLargeThumbnailIconImageSource");
                onNotifyPropertyChanged("SeitonMediumThumbnailIconImageSource");
                onNotifyPropertyChanged("SeitonSmallThumbnailIconImageSource");
                onNotifyPropertyChanged("IsMonitorSettingFolder");
                onNotifyPropertyChanged("IsMonitoringFolder");
                onNotifyPropertyChanged("IsSeitonFolder");
                onNotifyPropertyChanged("IsSeitonSubFolder");
                onNotifyPropertyChanged("MonitoringIconVisibility");
            }
        }
    }
}
