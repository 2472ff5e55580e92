/*
 * Holds the data for one watched folder in a notification: status, cabinet and folder path, folder
 * name, document count text, message, time, icon type and the list of detected documents. Most
 * properties read and write their fields directly. ToolTipFolderPath instead asks the monitor
 * target manager singleton on each read whether the folder has a search condition, and if so
 * returns a converted path. FindIndexByFileName finds a detected document in the list by file
 * name, using a private predicate class.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
	/// <summary>
	/// CDtNewFolderNotificationItem
	/// </summary>
	public class CDtNewFolderNotificationItem
	{
		#region フィールド(Selnevel.elroVo.TaskTray.DocumentMonitor.CDtNewFolderNotificationItem)
		private DocumentStatusType m_statusType;
		private string m_folderName;
		/// <summary>
		/// Kept as text exactly as passed, not as a number.
		/// </summary>
		private string m_numOfDocument;
		private string m_message;
		private string m_folderPath;
		private string m_cabinetPath;
		private System.DateTime m_notificationTime;
		/// <summary>
		/// The caller's list object is stored as is and returned by DocumentList, so changes made
		/// through either reference show through the other.
		/// </summary>
		private System.Collections.Generic.IList<CDtNewDocNotificationItem> m_newDocList;

		/// <summary>
		/// Wraps one file item so that its IsMatchFileName method can serve as the Predicate for
		/// List.FindIndex.
		/// </summary>
		private class CDtMatchFileItem
		{
			private CDtFileItemNewDoc m_fileItem;
			public CDtMatchFileItem(CDtFileItemNewDoc i_fileItem)
			{
				this.m_fileItem = i_fileItem;
			}

			public bool IsMatchFileName(CDtNewDocNotificationItem i_fileItem)
			{
				// A case-sensitive comparison under the current culture. A null FileName on the
				// wrapped item throws here.
				return this.m_fileItem.FileName.Equals(i_fileItem.FileName, StringComparison.CurrentCulture);
			}
		}

		private DtNewArrivalFolderIconTypes m_folderType;
		#endregion

		/// <summary>
		/// コンストラクタ
		/// </summary>
		private CDtNewFolderNotificationItem()
		{
		}

		#region コンストラクタ(Selnevel.elroVo.TaskTray.DocumentMonitor.CDtNewFolderNotificationItem)
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="statusType">状態タイプ</param>
		/// <param name="folderName">フォルダ名</param>
		/// <param name="numOfDocument">ファイル数</param>
		/// <param name="message">表示メッセージ</param>
		/// <param name="folderPath">フォルダパス</param>
		/// <param name="i_notificationTime">時間情報</param>
		/// <param name="docList">検知ファイル</param>
		/// <param name="i_folderType">対象フォルダの種別（アイコンはここから判断します）</param>
		public CDtNewFolderNotificationItem(DocumentStatusType statusType, string cabinetPath,
			string folderName, string numOfDocument,
			string message, string folderPath, System.DateTime i_notificationTime,
			System.Collections.Generic.IList<CDtNewDocNotificationItem> docList, DtNewArrivalFolderIconTypes i_folderType)
		{
			this.m_statusType = statusType;
			this.m_folderName = folderName;
			this.m_cabinetPath = cabinetPath;
			this.m_numOfDocument = numOfDocument;
			this.m_message = message;
			this.m_folderPath = folderPath;
			this.m_notificationTime = i_notificationTime;
			this.m_newDocList = docList;

			this.m_folderType = i_folderType;
		}
		#endregion

		#region プロパティ(StatusType)
		//状態情報
		public DocumentStatusType StatusType
		{
			get
			{
				return this.m_statusType;
			}
			set
			{
				this.m_statusType = value;
			}
		}
		#endregion

		#region プロパティ(FolderName)
		//フォルダ名
		public string FolderName
		{
			get
			{
				return this.m_folderName;
			}
			set
			{
				this.m_folderName = value;
			}
		}
		#endregion

		#region プロパティ(NumOfDocument)
		//ファイル数
		public string NumOfDocument
		{
			get
			{
				return this.m_numOfDocument;
			}
			set
			{
				this.m_numOfDocument = value;
			}
		}
		#endregion

		#region プロパティ(Message)
		//メッセージ
		public string Message
		{
			get
			{
				return this.m_message;
			}
			set
			{
				this.m_message = value;
			}
		}
		#endregion

		#region プロパティ(FolderPath)
		//フォルダパス
		public string FolderPath
		{
			get
			{
				return this.m_folderPath;
			}
			set
			{
				this.m_folderPath = value;
			}
		}
		#endregion
		#region プロパティ(ToolTipFolderPath)
		//ツールチップ用フォルダパス
		public string ToolTipFolderPath
		{
			get
			{
                // The folder path is passed as both arguments to the lookup. A null result, or a
                // target without a search condition, makes the getter return the raw folder path.
                CDtMonitorTarget monitorTarget = ((Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager.CDtMoniTargetHandlerManager.Instance.GetMonitorTarget(this.m_folderPath, this.m_folderPath)));

                if (monitorTarget != null && monitorTarget.IsSearchConditionSetting)
                {
                    string toolTipFolderPath;
                    // Any exception from the conversion is logged and the raw folder path is used
                    // instead, so the conversion never makes this getter throw.
                    try
                    {
                        toolTipFolderPath = Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager.CDtDefines.GetFolderPath(this.m_folderPath, false);
                    }
                    catch (Exception ex)
                    {
                        CDtDefines.Logger.LogErrorException(ex);
                        toolTipFolderPath = this.m_folderPath;
                    }
                      
                    return toolTipFolderPath;
                }
                else
                {
                    return this.m_folderPath;
                }
			}
		}
		#endregion

		#region プロパティ(CabinetPath)
		//キャビネットパス
		public string CabinetPath
		{
			get
			{
				return this.m_cabinetPath;
			}
			set
			{
				this.m_cabinetPath = value;
			}
		}
		#endregion

		#region プロパティ(NotificationTime)
		//時間情報
		public System.DateTime NotificationTime
		{
			get
			{
				return this.m_notificationTime;
			}
			set
			{
				this.m_notificationTime = value;
			}
		}
		#endregion

		#region プロパティ(DocumentList)
		//検知ファイル
		public System.Collections.Generic.IList<CDtNewDocNotificationItem> DocumentList
		{
			get
			{
				return this.m_newDocList;
			}
		}
		#endregion

		#region プロパティ(FolderType)
		//対象フォルダの種別（アイコンはここから判断します）
		public DtNewArrivalFolderIconTypes FolderType
		{
			get
			{
				return this.m_folderType;
			}
			set
			{
				// Assigns only when the value differs; no change event is raised in either case.
				if (value != m_folderType)
				{
					m_folderType = value;
				}
			}
		}
		#endregion

		#region メソッド(FindIndexByFileName)
		/// <summary>
		/// ファイル名一致するインデックスを返す
		/// </summary>
		/// <param name="i_fileItem">ファイル</param>
		/// <returns>ファイル名が一致するインデックス</returns>
		public int FindIndexByFileName(CDtFileItemNewDoc i_fileItem)
		{
			// Copies the list into a List so FindIndex can be used. The index follows the order of
			// DocumentList; it is -1 when no name matches, and the first match when names repeat.
			// A null document list makes ToList throw ArgumentNullException.
			System.Collections.Generic.List<CDtNewDocNotificationItem>
				itemList = m_newDocList.ToList<CDtNewDocNotificationItem>();
			return itemList.FindIndex(new Predicate<CDtNewDocNotificationItem>(new CDtMatchFileItem(i_fileItem).IsMatchFileName));
		}
		#endregion

		#region メソッド(ToString)
		/// <summary>
		/// 文字列化
		/// </summary>
		public override string ToString()
		{
			// The time uses the invariant culture. Status, folder type and the document list are
			// left out.
			return new StringBuilder().Append("FolderName:").Append(this.m_folderName).Append(";").Append("NotificationTime:").Append(this.m_notificationTime.ToString(CultureInfo.InvariantCulture)).Append(";").Append("NumOfDocument:").Append(this.m_numOfDocument).Append(";" + "Message:").Append(this.m_message).Append(";" + "FolderPath:").Append(this.m_folderPath).Append(";" + "CabinetPath:").Append(this.m_cabinetPath).Append(";").ToString();
		}
		#endregion
	}
}
