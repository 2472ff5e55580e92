/*
 * Holds the data for one detected document in a new-arrival notification: folder name and path,
 * file name and full path, work status, time, comment and metadata path. One constructor builds
 * the file path from the folder path and file name. The other constructor takes every value as
 * given. The properties read and write these fields directly, except FolderAndFileName, which is
 * rebuilt on every read. A static flag, shared by all instances, tells whether thumbnails are
 * displayed, and ToString gives a one-line text of the main fields.
 */
using System;
using System.Text;
using System.Globalization;
using System.ComponentModel;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{

	/// <summary>
	/// CDtNewDocNotificationItem
	/// </summary>
	public class CDtNewDocNotificationItem : INotifyPropertyChanged
	{
		#region PropertyChangedEvent
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Raises PropertyChanged for the given name only when at least one handler is attached;
		/// with no handler, the null check keeps the call from throwing.
		/// </summary>
		protected void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion

		private string m_folderPath;
		private string m_folderName;
		private string m_filePath;
		private string m_fileName;
		private string m_folderAndFileName;
		private string m_docStatus;
		private System.DateTime m_notificationTime;
		private string m_comment;
        private string m_metaDataPath;

        // サムネイル表示するかどうか
        private static bool s_isDisplayThumbnail = true;
        /// <summary>
        /// This is static, so a value set here applies to every item at once; it starts as true.
        /// </summary>
        public static bool IsDisplayThumbnails
        {
            get { return (s_isDisplayThumbnail); }
            set { s_isDisplayThumbnail = value; }
        }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		private CDtNewDocNotificationItem()
		{
		}

		#region コンストラクタ(Selnevel.elroVo.TaskTray.DocumentMonitor.CDtNewDocNotificationItem)
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_folderName">フォルダ名</param>
		/// <param name="i_folderPath">フォルダパス</param>
		/// <param name="i_fileName">ファイル名</param>
		/// <param name="i_status">作業状態</param>
		/// <param name="i_notificationTime">時間情報</param>
		public CDtNewDocNotificationItem(string i_folderName, string i_folderPath, string i_fileName, string i_status, System.DateTime i_notificationTime)
		{
			// This constructor leaves Comment and MetaDataPath null.
			this.m_folderPath = i_folderPath;
			this.m_folderName = i_folderName;
			this.m_fileName = i_fileName;
			this.m_docStatus = i_status;
			this.m_notificationTime = i_notificationTime;
            // Joins the folder path and file name with exactly one slash. For example,
            // "Inbox/Docs" and "a.pdf" give "Inbox/Docs/a.pdf", and "Inbox/Docs/" gives the same
            // result. The folder path must not be null, because EndsWith is called on it.
            StringBuilder filePath = new StringBuilder(m_folderPath);
            if (!m_folderPath.EndsWith("/", StringComparison.OrdinalIgnoreCase))
            {
                filePath.Append("/");
            }
            filePath.Append(m_fileName);
            m_filePath = filePath.ToString();
		}
		#endregion

		#region コンストラクタ(Selnevel.elroVo.TaskTray.DocumentMonitor.CDtNewDocNotificationItem)
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_folderName">フォルダ名</param>
		/// <param name="i_folderPath">フォルダパス</param>
		/// <param name="i_fileName">ファイル名</param>
		/// <param name="i_filePath">ファイルパス</param>
		/// <param name="i_metaDataPath">メタデータファイルパス</param>
		/// <param name="i_status">作業状態</param>
		/// <param name="i_comment">コメント</param>
		/// <param name="i_notificationTime">時間情報</param>
		public CDtNewDocNotificationItem(string i_folderName, string i_folderPath, string i_fileName, 
            string i_filePath, string i_metaDataPath, string i_status, string i_comment, System.DateTime i_notificationTime)
		{
			// Unlike the other constructor, this one takes the file path as given, so it need not
			// equal the folder path plus the file name.
			this.m_folderPath = i_folderPath;
			this.m_folderName = i_folderName;
			this.m_fileName = i_fileName;
			this.m_docStatus = i_status;
			this.m_notificationTime = i_notificationTime;
			this.m_filePath = i_filePath;
			this.m_comment = i_comment;
			this.m_metaDataPath = i_metaDataPath;
		}
		#endregion

		#region プロパティ(FolderPath)
		/// <summary>
		/// フォルダパス
		/// </summary>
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

		#region プロパティ(FolderName)
		/// <summary>
		/// フォルダ名
		/// </summary>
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

		#region プロパティ(FilePath)
		/// <summary>
		/// ファイルパス
		/// </summary>
		public string FilePath
		{
			get
			{
				return this.m_filePath;
			}
			set
			{
				this.m_filePath = value;
			}
		}
		#endregion

		#region プロパティ(FileName)
		/// <summary>
		/// ファイル名
		/// </summary>
		public string FileName
		{
			get
			{
				return this.m_fileName;
			}
			set
			{
				this.m_fileName = value;
			}
		}
		#endregion

		#region プロパティ(FolderAndFileName)
		/// <summary>
		/// フォルダ名＋ファイル名
		/// </summary>
		public string FolderAndFileName
		{
			get
			{
                // Built from the folder name (not the folder path) and the file name, always with
                // "/" between them: "Inbox" and "a.pdf" give "Inbox/a.pdf". The result overwrites
                // the backing field, so a value assigned through the setter is replaced on the
                // next read.
                StringBuilder folderAndFileName = new StringBuilder(m_folderName);
                folderAndFileName.Append("/");
                folderAndFileName.Append(m_fileName);
                m_folderAndFileName = folderAndFileName.ToString();
                return (m_folderAndFileName);
			}
			set
			{
				this.m_folderAndFileName = value;
			}
		}
		#endregion

		#region プロパティ(StatusType)
		/// <summary>
		/// 作業状態
		/// </summary>
		public string StatusType
		{
			get
			{
				return this.m_docStatus;
			}
			set
			{
				this.m_docStatus = value;
			}
		}
		#endregion

		#region プロパティ(NotificationTime)
		/// <summary>
		/// 時間情報
		/// </summary>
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

		#region プロパティ(Comment)
		/// <summary>
		/// コメント
		/// </summary>
		public string Comment
		{
			get
			{
				return this.m_comment;
			}
			set
			{
				this.m_comment = value;
			}
		}
		#endregion

		#region プロパティ(MetaDataPath)
		/// <summary>
		/// メタデータパス
		/// </summary>
		public string MetaDataPath
		{
			get
			{
				return this.m_metaDataPath;
			}
			set
			{
				this.m_metaDataPath = value;
			}
		}
		#endregion

		#region メソッド(ToString)
		/// <summary>
		/// 文字列化
		/// </summary>
		public override string ToString()
		{
			// The time is formatted with the invariant culture, so the text does not change with
			// the user's locale. Comment and MetaDataPath are not included.
			return new StringBuilder().Append("FileName:").Append(this.m_fileName).Append(";FilePath:").Append(this.m_filePath).Append(";" + "FolderName:").Append(this.m_folderName).Append(";").Append("FolderPath:").Append(this.m_folderPath).Append(";").Append("StatusType:").Append(this.m_docStatus).Append(";" + "NotificationTime:").Append(this.m_notificationTime.ToString(CultureInfo.InvariantCulture)).Append(";").ToString();
		}
		#endregion
	}

}
