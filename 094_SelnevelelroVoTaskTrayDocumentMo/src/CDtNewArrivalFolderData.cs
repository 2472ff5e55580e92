/*
 * Represents a folder node in the new-arrival tree, holding child entries, counts, the icon type
 * and display text. The constructor derives the display path and name for monitor targets with
 * search conditions, picks the icon type, restores the saved expanded state, and subscribes to its
 * own Children so that the folder collapses when it becomes empty. m_isSetEvent records whether
 * that subscription is active, so SetChildrenCollectionChangedEventHandler and
 * UnsetChildrenCollectionChangedEventHandler each act at most once per state. Changes to
 * expansion, selection and counts raise PropertyChanged for binding.
 */
using Selnevel.elroVo.Common.SystemSettings;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.Common;
using Selnevel.elroVo.TaskTray.Utility;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor {
	/// <summary>
	/// 新着管理情報(フォルダ)
	/// 
	/// </summary>
	internal class CDtNewArrivalFolderData : IDtNewArrivalData, INotifyPropertyChanged {
		/// <summary>
		/// フォルダの種類
		/// </summary>
		private DtNewArrivalFolderTypes m_folderType;

		/// <summary>
		/// フォルダのアイコン
		/// </summary>
		private DtNewArrivalFolderIconTypes m_folderIconType;

		/// <summary>
		/// フォルダ名
		/// </summary>
		private string m_name;

		/// <summary>
		/// 子要素コンテナ
		/// </summary>
		private CDtNewArrivalDataObservableCollection m_children = new CDtNewArrivalDataObservableCollection();

		/// <summary>
		/// 展開状態
		/// </summary>
		private bool m_isExpanded;

		/// <summary>
		/// 選択状態
		/// </summary>
		private bool m_isSelected;

		/// <summary>
		/// 通知文書数
		/// </summary>
		private int m_numberOfNotificationDocuments;

		/// <summary>
		/// 累計文書数
		/// </summary>
		private int m_numberOfTotalDocuments;

		/// <summary>
		/// 表示用フォルダパス
		/// </summary>
		private string m_displayFolderPath;


		/// <summary>
		/// 総ページ数
		/// 検索フォルダでない場合は0
		/// 検索フォルダの場合は検索結果が0件の場合0を表示する
		/// </summary>
		private long m_numberOfTotalPages = -1;

		/// <summary>
		/// 検索結果がある場合、総ページ数を文字列にして表示する。
		/// </summary>
		private string m_totalPages = string.Empty;

		/// <summary>
		/// The raw path as passed to the constructor; it keys the saved expanded state and the icon
		/// type lookup.
		/// </summary>
		private string m_folderPath;

		/// <summary>
		/// True while childrenCollectionChangedEventHandler is attached to Children.
		/// </summary>
		private bool m_isSetEvent;

		/// <summary>
		/// Hide default constructor
		/// </summary>
		private CDtNewArrivalFolderData() {
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="i_name"></param>
		/// <param name="i_folderType"></param>
		/// <param name="i_folderPath"></param>
		public CDtNewArrivalFolderData(string i_name, DtNewArrivalFolderTypes i_folderType, string i_folderPath) {
			m_displayFolderPath = i_folderPath;
			//MyTray以外は、必ず検索条件付きパスで来るからそれを解析してフォルダ名表示とする
			try {
				// The path is passed as both arguments. For a search-condition target, the display
				// path comes from GetFolderPath(path, false) and the name becomes its last
				// segment. Any exception is logged, and the original name and path are kept.
				CDtMonitorTarget mt = CDtMoniTargetHandlerManager.Instance.GetMonitorTarget(i_folderPath, i_folderPath);
				if (mt != null && mt.IsSearchConditionSetting) {
					m_displayFolderPath = Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager.CDtDefines.GetFolderPath(i_folderPath, false);
					i_name = System.IO.Path.GetFileName(m_displayFolderPath);
				}
			}
			catch (Exception ex) {
				CDtDefines.Logger.LogErrorException(ex);
			}

			m_name = i_name;
			m_folderType = i_folderType;

			m_folderIconType = GetFolderIconType(i_folderType, i_folderPath);
			m_folderPath = i_folderPath;

			//前回アプリ終了時の展開状態
			bool? isExpanded = CDtSettigInfoHandler.TaskTrayUISetting.IsExpanded(m_folderPath);
			// When no state was saved for this path, the folder starts expanded.
			if (isExpanded.HasValue) {
				m_isExpanded = isExpanded.Value;
			}
			else {
				m_isExpanded = true;
			}

			Children.CollectionChanged += new NotifyCollectionChangedEventHandler(childrenCollectionChangedEventHandler);
			m_isSetEvent = true;
		}

		/// <summary>
		/// Delegates with the same target and method compare equal, so this removes the handler
		/// that the constructor added.
		/// </summary>
		~CDtNewArrivalFolderData() {
			Children.CollectionChanged -= new NotifyCollectionChangedEventHandler(childrenCollectionChangedEventHandler);
			m_isSetEvent = false;
		}

		/// <summary>
		/// Children CollectionChanged Handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void childrenCollectionChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e) {
			// Any change that leaves Children empty collapses the folder through the property,
			// which raises an IsExpanded change.
			if ((sender as CDtNewArrivalDataObservableCollection).Count == 0) {
				IsExpanded = false;
			}
		}

		/// <summary>
		/// イベントハンドラを再設定する
		/// </summary>
		internal void SetChildrenCollectionChangedEventHandler() {
			// The guard prevents a second subscription, which would run the handler twice per
			// change.
			if (!m_isSetEvent) {
				Children.CollectionChanged += new NotifyCollectionChangedEventHandler(childrenCollectionChangedEventHandler);
				m_isSetEvent = true;
			}
		}

		/// <summary>
		/// イベントハンドラを外す
		/// </summary>
		internal void UnsetChildrenCollectionChangedEventHandler() {
			if (m_isSetEvent) {
				Children.CollectionChanged -= new NotifyCollectionChangedEventHandler(childrenCollectionChangedEventHandler);
				m_isSetEvent = false;
			}
		}


		/// <summary>
		/// フォルダに適用されるアイコンを取得する
		/// 
		/// 取得条件を変更した場合は、CDtNewArrivalFolderIconTree.GetIconに対しても同様の修正を入れてください。
		/// </summary>
		/// <param name="i_folderType"></param>
		/// <param name="i_folderPath"></param>
		/// <returns></returns>
		internal static DtNewArrivalFolderIconTypes GetFolderIconType(DtNewArrivalFolderTypes i_folderType, string i_folderPath) {
			//設定されているアイコンの種類を取得する
			DtNewArrivalFolderIconTypes iconType = DtNewArrivalFolderIconTypes.None;
			// None and MyTray map directly. Every other type starts as NormalSettingFolder and is
			// refined from its monitor target. Any exception, including one from a target that was
			// not found, is swallowed and leaves NormalSettingFolder.
			if (i_folderType.Equals(DtNewArrivalFolderTypes.None)) {
				iconType = DtNewArrivalFolderIconTypes.None;
			}
			else if (i_folderType.Equals(DtNewArrivalFolderTypes.MyTray)) {
				iconType = DtNewArrivalFolderIconTypes.MyTray;
			}
			else {
				iconType = DtNewArrivalFolderIconTypes.NormalSettingFolder;
				try {
					CDtMonitorTarget target = CDtMoniTargetHandlerManager.Instance.TargetList.GetMonitorTarget(i_folderPath);
					// The FAX monitoring flag is checked first, so it wins over either category
					// search type.
					if (target.IsSeitonFaxMonitoring) {
						//整文FAX監視設定フォルダ
						iconType = DtNewArrivalFolderIconTypes.SeitonFaxMonitoringFolder;
					}
					else if (target.MonitorTargetType.Equals(DtMonitorTargetType.CategoryGlobalSearchCondition)) {
						//分類_全体検索条件
						iconType = DtNewArrivalFolderIconTypes.CategoryGlobalSearchCondition;
					}
					else if (target.MonitorTargetType.Equals(DtMonitorTargetType.CategoryLocalSearchCondition)) {
						//分類_個別検索条件
						iconType = DtNewArrivalFolderIconTypes.CategoryLocalSearchCondition;
					}
				}
				catch (Exception) {
				}
			}

			return iconType;
		}

		#region IDtNewArrivalData メンバー

		/// <summary>
		/// データの種類
		/// </summary>
		public DtNewArrivalDataTypes DataType {
			get { return DtNewArrivalDataTypes.Folder; }
		}

		/// <summary>
		/// 文書の種類
		/// </summary>
		public DtNewArrivalDocumentTypes DocumentType {
			// Folders report no document type; writes are ignored.
			get { return DtNewArrivalDocumentTypes.None; }
			set { }
		}


		/// <summary>
		/// フォルダの種類
		/// </summary>
		public DtNewArrivalFolderTypes FolderType {
			get { return m_folderType; }
		}

		/// <summary>
		/// フォルダのアイコン
		/// </summary>
		public DtNewArrivalFolderIconTypes FolderIconType {
			get {
				return m_folderIconType;
			}
			set {
				// The icon type changes silently; no PropertyChanged is raised.
				if (value != m_folderIconType) {
					m_folderIconType = value;
				}
			}
		}

		/// <summary>
		/// フォルダ名
		/// </summary>
		public string Name {
			get { return m_name; }

			set { m_name = value; }
		}

		/// <summary>
		/// アイコンイメージ
		/// </summary>
		public ImageSource IconImageSource {
			// Folders supply neither an icon nor a thumbnail, and thumbnail writes are ignored.
			get { return null; }
		}

		/// <summary>
		/// サムネールイメージ
		/// </summary>
		public ImageSource ThumbnailImageSource {
			get { return null; }
			set { }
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
			get { return m_isExpanded; }
			set {
				m_isExpanded = value;
				if (PropertyChanged != null) {
					PropertyChanged(this, new PropertyChangedEventArgs("IsExpanded"));
				}
			}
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
		/// 通知文書数
		/// </summary>
		public int NumberOfNotificationDocuments {
			get { return m_numberOfNotificationDocuments; }
			set {
				m_numberOfNotificationDocuments = value;
				if (PropertyChanged != null) {
					// Both count setters raise the change for NumberOfDocuments, because that
					// string is built from the counts.
					PropertyChanged(this, new PropertyChangedEventArgs("NumberOfDocuments"));
				}
			}
		}

		/// <summary>
		/// 累計文書数
		/// </summary>
		public int NumberOfTotalDocuments {
			get { return m_numberOfTotalDocuments; }
			set {
				m_numberOfTotalDocuments = value;
				if (PropertyChanged != null) {
					PropertyChanged(this, new PropertyChangedEventArgs("NumberOfDocuments"));
				}
			}
		}

		/// <summary>
		/// 表示文書数
		/// </summary>
		public string NumberOfDocuments {
			get {
				// MyTray shows only the total. A monitoring folder shows the notification count
				// and the total, for example 3 and 10, in its resource format. Other folder types
				// show an empty string.
				if (m_folderType.Equals(DtNewArrivalFolderTypes.MyTray)) {
					return string.Format(CultureInfo.CurrentCulture, Application.Current.FindResource("GL_TDM_0006_0009") as string, m_numberOfTotalDocuments);
				}
				else if (m_folderType.Equals(DtNewArrivalFolderTypes.MonitoringFolder)) {
					return string.Format(CultureInfo.CurrentCulture, Application.Current.FindResource("GL_TDM_0006_0008") as string, m_numberOfNotificationDocuments, m_numberOfTotalDocuments);
				}

				return string.Empty;
			}

		}

		/// <summary>
		/// フォルダパス
		/// </summary>
		public string FolderPath {
			get { return m_folderPath; }
		}

		/// <summary>
		/// 表示用フォルダパス
		/// </summary>
		public string DisplayFolderPath {
			get { return m_displayFolderPath; }

		}

		/// <summary>
		/// 表示用フォルダ名
		/// 
		/// </summary>
		public string DisplayName {
			get { return Name; }
		}

		/// <summary>
		/// 総ページ数
		/// </summary>
		public long NumberOfTotalPages {
			// Nothing in this class assigns the page fields after initialisation, so this returns
			// -1 and TotalPages returns an empty string.
			get { return m_numberOfTotalPages; }
		}

		/// <summary>
		/// 総ページ数　表示用（文字列・"xx頁"）
		/// </summary>
		public string TotalPages {
			get { 
				return m_totalPages;
			}
		}


		/// <summary>
		/// プロパティ変更イベント
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;


		#endregion
	}
}
