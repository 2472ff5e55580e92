/*
 * Represents one document entry in the task tray's new-arrival tree and loads its thumbnail
 * lazily. The ThumbnailImageSource getter returns the cached image, or on first read queues this
 * instance on a shared static acquirer and caches a placeholder image. The acquirer is built with
 * GetBitmap, SetBitmap and CancelBitmap as its callbacks. GetBitmap reads an import document's
 * thumbnail straight from its metadata path. For other documents it finds the monitor target's
 * cabinet path for the containing folder, reuses or opens a protocol handler connection for that
 * cabinet, and asks it for the item. ClearThumbQ and Shutdown act on the shared acquirer, and
 * after Shutdown no item is queued again.
 */
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.SystemSettings;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.Common;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor {
	/// <summary>
	/// 新着管理情報(文書)
	/// </summary>
	internal class CDtNewArrivalDocumentData : IDtNewArrivalData, INotifyPropertyChanged {
		#region Static method...接続済みプロトコルハンドラを取得して、文書情報を取得し、サムネールを抽出する

		/// <summary>
		/// 接続済みプロトコルハンドラを取得して、文書情報を取得し、サムネールを抽出する
		/// </summary>
		/// <param name="i_data"></param>
		/// <param name="i_logicViewModel">使わない(タスクトレイにはロジックビューモデルがない)</param>
		/// <returns></returns>
		private static BitmapSource GetBitmap(CDtNewArrivalDocumentData i_data, CDtLogicViewModel i_logicViewModel) {
			// Holds the wrapper found or created for the document's cabinet; it is never used on
			// the import-document branch.
			CDtProtocolHandlerWrapper protocolWrapper = null;

			DtNewArrivalDocumentTypes docType = i_data.DocumentType;

			// Import documents skip protocol handlers entirely; their thumbnail is read from the
			// metadata path.
			if (docType.Equals(DtNewArrivalDocumentTypes.ImportDocument)) {
				CDtWorkingFolderItem wfi = null;

				//取得する
				wfi = CDtProtocolHandlerWrapper.GetThumbnailWithoutProtocolHandler(i_data.m_metaDataPath);
				if (wfi == null) {
					return CDtThumbnailImagesUtility.GetFailureImage();
				}

				BitmapSource bs = null;

				// The large thumbnail is preferred and the medium one is the fallback; the as cast
				// gives null when the stored thumbnail is not a BitmapSource.
				if (wfi.ThumbnailL.Thumbnail != null) {
                    bs = wfi.ThumbnailL.Thumbnail as BitmapSource;
				}
				else if (wfi.ThumbnailM.Thumbnail != null) {
                    bs = wfi.ThumbnailM.Thumbnail as BitmapSource;
				}
				else {
					//全ての解像度のビットマップを取得できなかった場合は、「NoThumbnail」を返却する
					bs = CDtThumbnailImagesUtility.GetFailureImage();
				}

				return bs;
			}
			else {
				CDtItem item = null;

				// A path with no "/" at all, or with one only at index 0 (for example "/doc.pdf"),
				// has no folder part, so the failure image is returned.
				if (i_data.m_filePath.LastIndexOf("/", StringComparison.OrdinalIgnoreCase) <= 0) {
					//取得できなかった時
					return CDtThumbnailImagesUtility.GetFailureImage();
				}

				//検索条件で定義された場所、全文検索(文書タイプ:拡張文書、登録文書)で定義された場所、登録文書の場所を抽出する
				string folderPath = null;
				// Paths recognised by IsThererfore resolve to their category search condition
				// location; other paths use everything before the last slash, so
				// "cab/folder/doc.pdf" gives "cab/folder".
				if(CDtCommonDataUtility.IsThererfore(i_data.m_filePath)) {
					folderPath = CDtCommonDataUtility.GetCategorySearchConditionFullLocation(i_data.m_filePath);
				}
				else{
					folderPath = i_data.m_filePath.Substring(0, i_data.m_filePath.LastIndexOf("/", StringComparison.OrdinalIgnoreCase));
				}

				//監視対象管理情報を見て、監視対象がそこにないか確認する
				string cabinetPath = string.Empty;
				// The first monitor target whose FolderPath matches case-insensitively supplies
				// the cabinet path; if none matches, cabinetPath stays empty and the failure image
				// follows.
				foreach (CDtMonitorTarget target in CDtMoniTargetHandlerManager.Instance.TargetList.TargetList) {
					if (target.FolderPath.Equals(folderPath, StringComparison.OrdinalIgnoreCase)) {
						cabinetPath = target.CabinetPath;
						break;
					}
				}

				if (string.IsNullOrEmpty(cabinetPath)) {
					//取ってこれなかった時
					return CDtThumbnailImagesUtility.GetFailureImage();
				}

				//接続済みプロトコルハンドラから、キャビネットパスが同じものを抽出する
				lock (CDtProtocolHandlerManager.LockObject) {
					// The wrapper list is shared, so the scan, the removal and the addition all
					// happen under LockObject. This cabinet path comparison is ordinal and
					// case-sensitive, unlike the folder match above.
					foreach (CDtProtocolHandlerWrapper hn in CDtProtocolHandlerManager.GetProtocolHandlerWrapperList()) {
						if (hn.CabinetPath.Equals(cabinetPath)) {
							//見つかった
							protocolWrapper = hn;
							break;
						}
					}

					// A wrapper whose browser has disconnected is taken out of the shared list and
					// disposed, so the block below replaces it with a fresh connection.
					if (protocolWrapper != null && protocolWrapper.DisconnectedBrowser) {
						//切断されている場合、削除する
						CDtProtocolHandlerManager.GetProtocolHandlerWrapperList().Remove(protocolWrapper);

						//コネクション解放
						protocolWrapper.Dispose();
						protocolWrapper = null;
					}

					if (protocolWrapper == null) {
						//見つからなかった時、ハンドラを作って、新規接続を行い、登録する
						protocolWrapper = new CDtProtocolHandlerWrapper();
						// Connect returning null means login failed. The new wrapper is then never
						// added to the list, and returning here releases the lock.
						if (protocolWrapper.Connect(cabinetPath) == null) {
							//ログインできなかった場合は、失敗画像を返却する
							return CDtThumbnailImagesUtility.GetFailureImage();
						}

						CDtProtocolHandlerManager.GetProtocolHandlerWrapperList().Add(protocolWrapper);
					}
				}

				// Runs outside the lock. A listed wrapper that is no longer Connected is
				// reconnected once, and a failed reconnect returns the failure image.
				if (protocolWrapper != null) {
					//接続チェックを行う
					if (!protocolWrapper.Connected) {
						if (protocolWrapper.Connect(cabinetPath) == null) {
							return CDtThumbnailImagesUtility.GetFailureImage();
						}
					}

					//取得する
					CDtCabinetCapability cc = protocolWrapper.GetCabinetCapability(cabinetPath, folderPath);
					if (cc != null) {
						// Masking with Gettable and then comparing tests only the Gettable flag of
						// ThumbnailManagement. A null capability or a missing flag leaves item
						// null.
						DtAccessibility av = cc.ThumbnailManagement & DtAccessibility.Gettable;
						if (av.Equals(DtAccessibility.Gettable)) {
							item = protocolWrapper.GetFileItemForThumbnail(i_data.m_filePath);
						}
					}
				}

				if(item == null) {
					//対象がサムネールをサポートしていないか、文書リンクが見つからなかったので、「NoThumbnail」を返却する
					return CDtThumbnailImagesUtility.GetFailureImage();
				}

				BitmapSource bmpImage = null;
				if (item.ThumbnailL.Thumbnail != null) {
					bmpImage = item.ThumbnailL.Thumbnail as BitmapSource;
				}
				else if (item.ThumbnailM.Thumbnail != null) {
					bmpImage = item.ThumbnailM.Thumbnail as BitmapSource;
				}
				else {
					//全ての解像度のビットマップを取得できなかった場合は、「NoThumbnail」を返却する
					bmpImage = CDtThumbnailImagesUtility.GetFailureImage();
				}

				return bmpImage;
			}
		}
		#endregion

		#region Static method...ビットマップを設定する

		/// <summary>
		/// ビットマップを設定する
		/// </summary>
		/// <param name="item"></param>
		/// <param name="bmp"></param>
		private static void SetBitmap(CDtNewArrivalDocumentData item, BitmapSource bmp) {
			// Assigns through the property rather than the field, so PropertyChanged fires when
			// thumbnails are enabled and bmp is not null.
			item.ThumbnailImageSource = bmp;
		}
		#endregion

		#region Static method...サムネール取得一時停止
		private static void CancelBitmap(CDtNewArrivalDocumentData item) {
			if (item != null) {
				// Writes the field directly, so no change notification is raised. The next read of
				// ThumbnailImageSource sees null and queues the item again.
				item.m_thumbnailImageSource = null;
			}
		}
		#endregion

		/// <summary>
		/// サムネールの取得を行う
		/// </summary>
		private static CDtFileItemAcquire<CDtNewArrivalDocumentData, BitmapSource> s_thumbAquire = new CDtFileItemAcquire<CDtNewArrivalDocumentData, BitmapSource>(GetBitmap, SetBitmap, CancelBitmap);

		/// <summary>
		/// 文書の種類
		/// </summary>
		private DtNewArrivalDocumentTypes m_documentType;

		/// <summary>
		/// 書類名
		/// </summary>
		private string m_name;

		/// <summary>
		/// 子要素
		/// </summary>
		private CDtNewArrivalDataObservableCollection m_children = new CDtNewArrivalDataObservableCollection();

		/// <summary>
		/// 選択状態
		/// </summary>
		private bool m_isSelected;

		/// <summary>
		/// サムネールイメージデータ
		/// </summary>
		public ImageSource m_thumbnailImageSource;

		/// <summary>
		/// ローカルロケーション
		/// </summary>
		private string m_localLocation = string.Empty;

		/// <summary>
		/// メタデータのパス
		/// </summary>
		private string m_metaDataPath;

		/// <summary>
		/// 対象となるパス
		/// (Ex) 登録文書
		/// </summary>
		private string m_filePath;

		/// <summary>
		/// 総ページ数
		/// </summary>
		private long m_numberOfTotalPages = -1;

		/// <summary>
		/// 概要
		/// </summary>
		private string m_summary = string.Empty;

        /// <summary>
        /// 注釈
        /// </summary>
        private string m_comment;

		/// <summary>
		/// Default constructor
		/// </summary>
		private CDtNewArrivalDocumentData() {
		}


		/// <summary>
		/// Constructor(インポート文書)
		/// </summary>
		/// <param name="i_name"></param>
		/// <param name="i_comment"></param>
		/// <param name="i_metaDataPath"></param>
		/// <param name="i_objectPath"></param>
		public CDtNewArrivalDocumentData(string i_name, string i_comment, string i_metaDataPath, string i_objectPath, long i_totalPages) {
			// For import documents the object path serves as both the file path and the local
			// location used for the icon. The empty summary makes DisplayName fall back on Name.
			m_name = i_name;
			m_documentType = DtNewArrivalDocumentTypes.ImportDocument;
			m_comment = i_comment;
			m_metaDataPath = i_metaDataPath;
			m_filePath = i_objectPath;
			m_localLocation = i_objectPath;
			m_numberOfTotalPages = i_totalPages;
			m_summary = string.Empty;
		}

		/// <summary>
		/// Constructor(検索文書もしくは、全文検索(文書タイプ:拡張文書、登録文書))
		/// </summary>
		/// <param name="i_name"></param>
		/// <param name="i_documentType"></param>
		/// <param name="i_filePath"></param>
		/// <param name="i_totalPages"></param>
		/// <param name="i_summary"></param>
		public CDtNewArrivalDocumentData(string i_name, DtNewArrivalDocumentTypes i_documentType, string i_filePath, long i_totalPages, string i_summary) {
			// The file path also becomes the local location. A non-empty summary takes precedence
			// over the name in DisplayName and DisplayToolTipName.
			m_name = i_name;
			m_filePath = i_filePath;
			m_documentType = i_documentType;
			m_filePath = i_filePath;
			m_localLocation = i_filePath;
			m_numberOfTotalPages = i_totalPages;
			m_summary = i_summary;
		}


		#region IDtNewArrivalData メンバー

		/// <summary>
		/// データの種類
		/// </summary>
		public DtNewArrivalDataTypes DataType {
			get { return DtNewArrivalDataTypes.Document; }
		}

		/// <summary>
		/// 文書の種類
		/// </summary>
		public DtNewArrivalDocumentTypes DocumentType {
			get { return m_documentType; }
			set { m_documentType = value; }
		}


		/// <summary>
		/// フォルダの種類
		/// </summary>
		public DtNewArrivalFolderTypes FolderType {
			get { return DtNewArrivalFolderTypes.None; }
		}

		/// <summary>
		/// 文書名
		/// </summary>
		public string Name {
			get { return m_name; }

			set { m_name = value; }
		}

		/// <summary>
		/// アイコンイメージ
		/// </summary>
		public ImageSource IconImageSource {
			get {
                try {
					ImageSource src;
					//m_localLocationにパスが入っていた場合はそれを参照する
                    if (!string.IsNullOrEmpty(m_localLocation)) {
                        // The local location is preferred, and the name is used when it is empty,
                        // for example after SetLocalLocation(""). Access and IO exceptions return
                        // no icon.
                        src = CDtIconManager.Instance.GetSmallIconFromFilePath(m_localLocation, null);
                    }
                    else {
                        src = CDtIconManager.Instance.GetSmallIconFromFilePath(m_name, null);
                    }
					return src;
				}
				catch (System.UnauthorizedAccessException ) {
					return null;
				}
				catch (System.IO.IOException ) {
					return null;
				}
			}
		}

		/// <summary>
		/// サムネールイメージ
		/// </summary>
		public ImageSource ThumbnailImageSource {
			get {
				//サムネイル表示設定確認
				if(!CDtSettigInfoHandler.TaskTraySetting.IsDisplayThumbnail) {
					return null;
				}

				if (m_thumbnailImageSource != null) {
					return m_thumbnailImageSource;
				}

				//初期化
				if (s_thumbAquire != null) {
					// After Shutdown the acquirer is null, so nothing is queued and the
					// placeholder stays in place.
					s_thumbAquire.PushQ(this);
				}

				// The placeholder is cached so that further reads do not queue the item again
				// while its bitmap is still pending.
				m_thumbnailImageSource = CDtThumbnailImagesUtility.GetInitialImage();
				return m_thumbnailImageSource;
			}
			set {
				//サムネイル表示設定確認
				if (!CDtSettigInfoHandler.TaskTraySetting.IsDisplayThumbnail) {
					return;
				}

				m_thumbnailImageSource = value;
				// A null value is stored but raises no notification, so bound views keep showing
				// the previous image.
				if (PropertyChanged != null && m_thumbnailImageSource != null) {
					PropertyChanged(this, new PropertyChangedEventArgs("ThumbnailImageSource"));
				}
			}
		}

		/// <summary>
		/// 子要素コンテナ
		/// </summary>
		public CDtNewArrivalDataObservableCollection Children {
			get { return m_children; }
		}

		/// <summary>
		/// 展開状態
		/// </summary>
		public bool IsExpanded {
			// Documents never expand; writes are discarded.
			get { return false; }
			set { }
		}

		/// <summary>
		/// 選択状態
		/// </summary>
		public bool IsSelected {
			get { return m_isSelected; }
			set {
				m_isSelected = value;
				if (PropertyChanged != null) {
					PropertyChanged(this, new PropertyChangedEventArgs("IsSelected"));
				}
			}
		}

		/// <summary>
		/// 表示文書数(文書の場合は空)
		/// </summary>
		public string NumberOfDocuments {
			get { return string.Empty; }
		}

		/// <summary>
		/// 注釈
		/// </summary>
		public string Comment {
			get { return m_comment; }
			set { m_comment = value; }
		}

		/// <summary>
		/// メタデータのパス
		/// </summary>
		public string MetaDataPath {
			get {
				return m_metaDataPath;
			}
		}

		/// <summary>
		/// 文書があるパス
		/// </summary>
		public string FilePath {
			get {
				return m_filePath;
			}
		}

		/// <summary>
		/// 表示名
		/// タイトル(登録文書の場合。拡張文書の場合は常にnull)
		/// </summary>
		public string DisplayName {
			get {
				// The summary wins when it is present. With extensions hidden, "report.pdf" gives
				// ".pdf" at index 6 and returns "report"; a name such as ".pdf" finds the
				// extension at index 0, which is not greater than 0, so it is returned unchanged.
				if (string.IsNullOrEmpty(m_summary)) {
					string documentName = Name;
					if (!CDtBrowserCooperationData.Instance.IsExtensionForNewArrival && !string.IsNullOrEmpty(documentName)) {
						//拡張子を表示しない設定の場合は、拡張子を除いた名称を返却する
						string ext = System.IO.Path.GetExtension(documentName);
						if (!string.IsNullOrEmpty(ext)) {
							int inx = documentName.LastIndexOf(ext, StringComparison.OrdinalIgnoreCase);
							if (inx > 0) {
								return documentName.Substring(0, inx);
							}
						}
					}
					return documentName;
				}

				return m_summary;
			}
		}

		/// <summary>
		///  ToolTip用の表示名
		/// 概要(登録文書の場合。拡張文書の場合は常にnull)
		/// </summary>
		public string DisplayToolTipName {
			get {
				if (string.IsNullOrEmpty(m_summary)) {
					return m_name;
				}

				return m_summary;
			}
		}

		/// <summary>
		/// 総ページ数
		/// </summary>
		public long NumberOfTotalPages {
			get { return m_numberOfTotalPages; }
			set { m_numberOfTotalPages = value; }
		}

		/// <summary>
		/// 総ページ数　表示用（文字列・"xx頁"）
		/// </summary>
		public string TotalPages {
			get {
                try {
					// Zero pages and the default -1 give an empty string. Exactly 1 page uses one
					// resource format and larger counts use the other, each formatted with the
					// count. A missing-resource InvalidOperationException also yields an empty
					// string.
					if (NumberOfTotalPages > 0) {
						if (NumberOfTotalPages == 1) {
							return string.Format(CultureInfo.CurrentCulture, Application.Current.FindResource("GL_TDM_0006_0011") as string, NumberOfTotalPages);
						}
						else {
							return string.Format(CultureInfo.CurrentCulture, Application.Current.FindResource("GL_TDM_0006_0012") as string, NumberOfTotalPages);
						}
					}
				}
				catch (System.InvalidOperationException){ }

				return string.Empty;
			}
		}

		/// <summary>
		/// 概要(拡張文書は常にnull)
		/// </summary>
		public string Summary {
			get { return m_summary; }
			set { m_summary = value; }
		}

		/// <summary>
		/// プロパティ変更イベント
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;


		#endregion

		/// <summary>
		/// リソースを解放する
		/// サムネールの取得キューをクリアする
		/// </summary>
		public static void ClearThumbQ() {
			// Empties the queue shared by every document instance.
			if (s_thumbAquire != null) {
				s_thumbAquire.ClearQ();
			}

		}

		/// <summary>
		/// リソースを解放する
		/// サムネールの取得を終了する
		/// </summary>
		public static void Shutdown() {
			if (s_thumbAquire != null) {
				// Disposes the acquirer and clears the reference, so later getter reads no longer
				// queue and ClearThumbQ becomes a no-op.
				s_thumbAquire.Dispose();
				s_thumbAquire = null;
			}
		}

		/// <summary>
		/// ローカルロケーションを設定する
		/// </summary>
		/// <param name="i_localLocation"></param>
		public void SetLocalLocation(string i_localLocation) {
            // Changes only the path used for icon lookup; thumbnail retrieval still uses the file
            // path.
            m_localLocation = i_localLocation;
		}
	}
}
