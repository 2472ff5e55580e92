using System;

namespace Selnevel.elroVo.Browser.Common
{
	/// <summary>
	///  送信ボタンウィンドウのプロパティの内容を保持します。
	/// </summary>
	public class CDtSBSettingSendButtonData
	{
		/// <summary>
		/// 初期化
		/// </summary>
		public CDtSBSettingSendButtonData()
		{
			//===================================
			// 基本情報
			//===================================
			this.m_isCreate = true;

			// This is kept as the string "0", not a number. String settings not assigned in this
			// constructor start as null: paths, device details, button name and comment,
			// credentials, IP and FQDN text.
			this.m_destinationFolderType = "0";

			// 読み取り先
			this.m_deviceType = CDtSBSettingSendDataConstants.DEVICE_TYPE_LIST;

			//===================================
			// 動作タブ
			//===================================
			// 送信先フォルダ種類
			this.m_sendFolderType = CDtSBSettingSendDataConstants.SEND_FOLDER_TYPE_LOCAL;

			// 送信先形式
			this.m_sendFormatType = CDtSBSettingSendDataConstants.SEND_FORMAT_TYPE_IP;

			//===================================
			// システム固有の情報タブ
			//===================================
			// 押下時動作
			this.m_pushedMovement = -1;

			// カラーモード
			this.m_colorSetting = -1;

			// 解像度
			this.m_resolution = -1;


			// File format. Like the other integer settings here it starts at -1, while EndPageNum
			// and OcrLanguage are left at 0.
			this.m_fileFormat = -1;

			// 1ページごとで送信ファイルを分割
			this.m_devideEveryPage = false;

			// 高圧縮機能を無効にする
			this.m_highCompression = false;

			// 全文検索用文字列作成(PDFのみ有効)
			this.m_ocr = false;

			// アウトライン作成(PDFのみ有効)
			this.m_outline = false;

			// Adobe Readerの拡張機能を使用可能にする(PDFのみ有効)
			this.m_readerExtensions = false;

			// 印刷用記録形式
			this.m_printStyle = -1;

			// 記録密度
			this.m_density = -1;

			// 原稿の面
			this.m_manuscriptKind = -1;

			//監視の状態
			this.m_watchStatus = CDtHotFolderConstants.VALID_WATCH_STATUS;
		}

		//===================================
		// 基本情報
		//===================================

		/// <summary>
		/// ボタンUUID
		/// </summary>
		public string InputButtonUuid
		{
			get { return m_inputButtonUuid; }
			set { m_inputButtonUuid = value; }
		}

		/// <summary>
		/// 作成か？
		/// </summary>
		public bool IsCreate
		{
			get { return m_isCreate; }
			set { m_isCreate = value; }
		}

		/// <summary>
		/// 終了ページ数
		/// </summary>
		public Int32 EndPageNum
		{
			// The constructor leaves this at 0, unlike the integer settings that start at -1.
			get { return this.m_endPageNum; }
			set { this.m_endPageNum = value; }
		}

		/// <summary>
		/// 死活監視の状態
		/// </summary>
		public string WatchStatus
		{
			// Starts as VALID_WATCH_STATUS from the constants class, not null.
			get { return this.m_watchStatus; }
			set { this.m_watchStatus = value; }
		}

		//===================================
		// 動作タブ
		//===================================
		/// <summary>
		/// 送信先フォルダの種類
		/// </summary>
		public string DestinationFolderType
		{
			get { return this.m_destinationFolderType; }
			set { this.m_destinationFolderType = value;}
		}

		/// <summary>
		/// 保存先のパス
		/// </summary>
		public string DestinatonPath
		{
			get { return this.m_destinationPath; }
			set { this.m_destinationPath = value; }
		}

		/// <summary>
		/// 読み取り先の機器
		/// </summary>
		public string DeviceType
		{
			// Starts as DEVICE_TYPE_LIST from the constants class, not null.
			get { return this.m_deviceType; }
			set { this.m_deviceType = value; }
		}

		/// <summary>
		/// 読み取り先の機器が監視フォルダだった時のパス
		/// 監視フォルダより下へさがったパスを返す
		/// </summary>
		public string SourcePath
		{
			get { return this.m_sourcePath; }
			set { this.m_sourcePath = value; }
		}

		/// <summary>
		/// 読み取り先機器名
		/// </summary>
		public string DeviceName
		{
			get { return this.m_deviceName; }
			set { this.m_deviceName = value; }
		}

		/// <summary>
		/// 読み取り先機種名
		/// </summary>
		public string ProductName
		{
			get { return this.m_productName; }
			set { this.m_productName = value; }
		}

		/// <summary>
		/// 設置場所
		/// </summary>
		public string InstallationSide
		{
			get { return this.m_installationSide; }
			set { this.m_installationSide = value; }
		}

		/// <summary>
		/// 読み取り先機器IP
		/// </summary>
		public string DeviceIPAddress
		{
			get { return this.m_deviceIPAddress; }
			set { this.m_deviceIPAddress = value; }
		}

		/// <summary>
		/// マイボタン名
		/// </summary>
		public string MyButtonName
		{
			get { return this.m_myButtonName; }
			set { this.m_myButtonName = value; }
		}

		/// <summary>
		/// マイボタンコメント
		/// </summary>
		public string MyButtonComment
		{
			get { return this.m_myButtonComment; }
			set { this.m_myButtonComment = value; }
		}

		//===================================
		// システム固有の情報タブ
		//===================================
		/// <summary>
		/// 押下時動作
		/// </summary>
		public Int32 PushedMovement
		{
			get { return this.m_pushedMovement; }
			set { this.m_pushedMovement = value; }
		}

		/// <summary>
		/// カラーモード
		/// </summary>
		public Int32 ColorSetting
		{
			get { return this.m_colorSetting; }
			set { this.m_colorSetting = value; }
		}

		/// <summary>
		/// 解像度
		/// </summary>
		public Int32 Resolution
		{
			get { return this.m_resolution; }
			set { this.m_resolution = value; }
		}

		/// <summary>
		/// ファイル形式
		/// </summary>
		public Int32 FileFormat
		{
			get { return this.m_fileFormat; }
			set { this.m_fileFormat = value; }
		}

		/// <summary>
		/// 1ページごとで送信ファイルを分割
		/// </summary>
		public bool DevideEveryPage
		{
			get { return this.m_devideEveryPage;}
			set { this.m_devideEveryPage = value; }
		}

		/// <summary>
		/// 高圧縮機能を無効にする
		/// </summary>
		public bool HighCompression
		{
			get { return this.m_highCompression; }
			set { this.m_highCompression = value; }
		}

		/// <summary>
		/// 文章検索用文字列作成(PDFのみ有効)
		/// </summary>
		public bool Ocr
		{
			get { return this.m_ocr; }
			set { this.m_ocr = value; }
		}

		/// <summary>
		/// アウトラインをつける(PDFのみ有効)
		/// </summary>
		public bool Outline
		{
			get { return this.m_outline; }
			set { this.m_outline = value; }
		}

		/// <summary>
		/// Adobe Readerの拡張機能を使用可能にする(PDFのみ有効)
		/// </summary>
		public bool ReaderExtensions
		{
			get { return this.m_readerExtensions; }
			set { this.m_readerExtensions = value; }
		}


		/// <summary>
		/// 印刷用記録形式
		/// </summary>
		public Int32 PrintStyle
		{
			get { return this.m_printStyle; }
			set { this.m_printStyle = value; }
		}


		/// <summary>
		/// 記録密度
		/// </summary>
		public Int32 Density
		{
			get { return this.m_density; }
			set { this.m_density = value; }
		}

		/// <summary>
		/// 原稿の面
		/// </summary>
		public Int32 ManuscriptKind
		{
			get { return this.m_manuscriptKind; }
			set { this.m_manuscriptKind = value; }
		}

		/// <summary>
		/// 夜間OCR認識言語
		/// </summary>
		public Int32 OcrLanguage
		{
			// Not set in the constructor and not copied by SetOriginal. A fresh snapshot holds 0
			// here whatever this object holds.
			get { return this.m_ocrLanguage; }
			set { this.m_ocrLanguage = value; }
		}


		/// <summary>
		/// 送信先フォルダ種類
		/// </summary>
		public string SendFolderType
		{
			// Starts as SEND_FOLDER_TYPE_LOCAL from the constants class, not null.
			get { return this.m_sendFolderType; }
			set { this.m_sendFolderType = value; }
		}

		/// <summary>
		/// ローカルパス
		/// </summary>
		public string LocalFolderPath
		{
			get { return this.m_localFolderPath;}
			set { this.m_localFolderPath = value; }
		}

		/// <summary>
		/// サーバパス
		/// </summary>
		public string ServerFolderPath
		{
			get { return this.m_serverFolderPath; }
			set { this.m_serverFolderPath = value; }
		}

		/// <summary>
		/// 共有設定名
		/// </summary>
		public string ShareSettingName
		{
			get { return this.m_shareSettingName; }
			set { this.m_shareSettingName = value; }
		}

		/// <summary>
		/// 送信先形式
		/// </summary>
		public string SendFormatType
		{
			// Starts as SEND_FORMAT_TYPE_IP from the constants class, not null.
			get { return this.m_sendFormatType; }
			set { this.m_sendFormatType = value; }
		}


		/// <summary>
		/// IPアドレス
		/// </summary>
		public string IpAddressText
		{
			// Not copied by SetOriginal, so a fresh snapshot holds null here.
			get { return this.m_ipAddressText; }
			set { this.m_ipAddressText = value; }
		}

		/// <summary>
		/// FQDN
		/// </summary>
		public string FqdnText
		{
			// Not copied by SetOriginal, so a fresh snapshot holds null here.
			get { return this.m_fqdnText; }
			set { this.m_fqdnText = value; }
		}

		/// <summary>
		/// ユーザーID
		/// </summary>
		public string SendFolderUID
		{
			get { return this.m_sendFolderUID; }
			set { this.m_sendFolderUID = value; }
		}

		/// <summary>
		/// パスワード
		/// </summary>
		public string SendFolderPass
		{
			get { return this.m_sendFolderPass; }
			set { this.m_sendFolderPass = value; }
		}

		/// <summary>
		/// ボタン情報インポート用クラス
		/// </summary>
		public CDtSBSettingSendButtonData OriginalSendButtonData
		{
			// This is null until SetOriginal runs or a caller sets it. Each SetOriginal call
			// replaces it with a new object.
			get { return this.m_originalSendButtonData; }
			set { this.m_originalSendButtonData = value; }
		}

		/// <summary>
		/// Stores the current settings in a new instance, so the values as they were stay available
		/// after later edits to this object. Only the properties assigned below are copied.
		/// OcrLanguage, IpAddressText and FqdnText keep their constructor defaults (0, null, null)
		/// in the snapshot, and the snapshot's own OriginalSendButtonData is null.
		/// </summary>
		public void SetOriginal()
		{
			// A new object is created on each call, so a snapshot already handed out is not
			// changed by a later call.
			this.m_originalSendButtonData = new CDtSBSettingSendButtonData();
			// Every copied member is a string, bool or Int32. Because strings are immutable, later
			// edits to this object's text settings do not reach the snapshot.
			this.m_originalSendButtonData.InputButtonUuid = this.InputButtonUuid;
			// These assignments overwrite the snapshot's constructor defaults (true, -1 and the
			// constants), so the snapshot holds this object's current values.
			this.m_originalSendButtonData.IsCreate = this.IsCreate;
			this.m_originalSendButtonData.EndPageNum = this.EndPageNum;
			this.m_originalSendButtonData.WatchStatus = this.WatchStatus;
			this.m_originalSendButtonData.DestinationFolderType = this.DestinationFolderType;
			this.m_originalSendButtonData.DestinatonPath = this.DestinatonPath;
			this.m_originalSendButtonData.DeviceType = this.DeviceType;
			this.m_originalSendButtonData.SourcePath = this.SourcePath;
			this.m_originalSendButtonData.DeviceName = this.DeviceName;
			this.m_originalSendButtonData.ProductName = this.ProductName;
			this.m_originalSendButtonData.InstallationSide = this.InstallationSide;
			this.m_originalSendButtonData.DeviceIPAddress = this.DeviceIPAddress;
			this.m_originalSendButtonData.MyButtonName = this.MyButtonName;
			this.m_originalSendButtonData.MyButtonComment = this.MyButtonComment;
			this.m_originalSendButtonData.PushedMovement = this.PushedMovement;
			this.m_originalSendButtonData.ColorSetting = this.ColorSetting;
			this.m_originalSendButtonData.Resolution = this.Resolution;
			this.m_originalSendButtonData.FileFormat = this.FileFormat;
			this.m_originalSendButtonData.DevideEveryPage = this.DevideEveryPage;
			this.m_originalSendButtonData.HighCompression = this.HighCompression;
			this.m_originalSendButtonData.Ocr = this.Ocr;
			this.m_originalSendButtonData.Outline = this.Outline;
			this.m_originalSendButtonData.ReaderExtensions = this.ReaderExtensions;
			this.m_originalSendButtonData.PrintStyle = this.PrintStyle;
			this.m_originalSendButtonData.Density = this.Density;
			this.m_originalSendButtonData.ManuscriptKind = this.ManuscriptKind;
			this.m_originalSendButtonData.SendFolderType = this.SendFolderType;
			this.m_originalSendButtonData.LocalFolderPath = this.LocalFolderPath;
			this.m_originalSendButtonData.ServerFolderPath = this.ServerFolderPath;
			this.m_originalSendButtonData.ShareSettingName = this.ShareSettingName;
			this.m_originalSendButtonData.SendFormatType = this.SendFormatType;
			this.m_originalSendButtonData.SendFolderUID = this.SendFolderUID;
			this.m_originalSendButtonData.SendFolderPass = this.SendFolderPass;
		}

		#region フィールド

		/// <summary>
		/// ボタンUUID
		/// </summary>
		private string m_inputButtonUuid;

		/// <summary>
		/// 作成か？
		/// </summary>
		private bool m_isCreate;

		/// <summary>
		/// 終了ページ数
		/// </summary>
		private Int32 m_endPageNum;

		/// <summary>
		/// 送信先フォルダの種類
		/// </summary>
		private string m_destinationFolderType;

		/// <summary>
		/// 送信先パス
		/// </summary>
		private string m_destinationPath;

		/// <summary>
		/// 読み取り先の機器
		/// </summary>
		private string m_deviceType;

		/// <summary>
		/// 読み取り先の機器が監視フォルダだった時のパス
		/// 監視フォルダより下へさがったパスを返す
		/// </summary>
		private string m_sourcePath;

		/// <summary>
		/// 読み取り先機器名
		/// </summary>
		private string m_deviceName;

		/// <summary>
		/// 読み取り先機器種類名
		/// </summary>
		private string m_productName;

		/// <summary>
		/// 設置場所
		/// </summary>
		private string m_installationSide;

		/// <summary>
		/// 読み取り先機器IP
		/// </summary>
		private string m_deviceIPAddress;

		/// <summary>
		/// マイボタン名
		/// </summary>
		private string m_myButtonName;

		/// <summary>
		/// マイボタンコメント
		/// </summary>
		private string m_myButtonComment;



		/// <summary>
		/// 押下時動作
		/// </summary>
		private Int32 m_pushedMovement;

		/// <summary>
		/// カラーモード
		/// </summary>
		private Int32 m_colorSetting;

		/// <summary>
		/// 解像度
		/// </summary>
		private Int32 m_resolution;

		/// <summary>
		/// ファイル形式
		/// </summary>
		private Int32 m_fileFormat;

		/// <summary>
		/// 1ページごとで送信ファイルを分割
		/// </summary>
		private bool m_devideEveryPage;

		/// <summary>
		/// 高圧縮機能を無効にする
		/// </summary>
		private bool m_highCompression;

		/// <summary>
		/// OCR
		/// </summary>
		private bool m_ocr;

		/// <summary>
		/// アウトライン
		/// </summary>
		private bool m_outline;

		/// <summary>
		/// Adobe Readerの拡張機能を使用可能にする
		/// </summary>
		private bool m_readerExtensions;

		/// <summary>
		/// 印刷用記録形式
		/// </summary>
		private Int32 m_printStyle;

		/// <summary>
		/// 記録密度
		/// </summary>
		private Int32 m_density;

		/// <summary>
		/// 原稿の面
		/// </summary>
		private Int32 m_manuscriptKind;

		/// <summary>
		/// 夜間OCR認識言語
		/// </summary>
		private Int32 m_ocrLanguage;


		/// <summary>
		/// 送信先フォルダ種類
		/// </summary>
		private string m_sendFolderType;

		/// <summary>
		/// ローカルパス
		/// </summary>
		private string m_localFolderPath;

		/// <summary>
		/// 共有設定名
		/// </summary>
		private string m_shareSettingName;

		/// <summary>
		/// サーバパス
		/// </summary>
		private string m_serverFolderPath;

		/// <summary>
		/// 送信先形式
		/// </summary>
		private string m_sendFormatType;

		/// <summary>
		/// IPアドレス
		/// </summary>
		private string m_ipAddressText;

		/// <summary>
		/// FQDN
		/// </summary>
		private string m_fqdnText;

		/// <summary>
		/// ユーザーID  
		/// </summary>
		private string m_sendFolderUID;

		/// <summary>
		/// パスワード 
		/// </summary>
		private string m_sendFolderPass;

		/// <summary>
		/// 死活監視の状態
		/// </summary>
		private string m_watchStatus;

		/// <summary>
		/// ボタン情報インポート用クラス
		/// </summary>
		private CDtSBSettingSendButtonData m_originalSendButtonData;

		#endregion

	}
}
