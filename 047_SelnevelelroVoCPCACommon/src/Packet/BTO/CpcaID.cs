/*
 * Groups the protocol's numeric code sets as nested enums in one holder class, reached as
 * CpcaID.StatusCode.OK and the like. Each enum's underlying type fixes its range: byte for
 * optional parameter types and readiness, ushort for endpoint and status codes, and int for object
 * handles. CpcaGet2 stores OptionalParameterType as a raw byte in its request. Ready uses the same
 * 1 and 2 as the byte constants in CpcaStructObjectSupport.
 */
namespace Selnevel.elroVo.CPCA.Common.Packet.BTO {
	public class CpcaID {
		/// <summary>
		/// Values run from 1 to 25 without gaps and then jump to 101 for SSL. Casting any ushort to
		/// this enum succeeds, so a received number outside the list converts without error but
		/// equals no named member; Enum.IsDefined is the way to tell.
		/// </summary>
		public enum EndpointFamily : ushort {
			TCPIP = 1,
			UDPIP = 2,
			IPX = 3,
			SPX = 4,
			SPXII = 5,
			DOT4 = 6,
			APPLETALK = 7,
			NETBIOS = 8,
			IPV6 = 9,
			FUNCTION = 10,
			INTERNAL = 11,
			MESSAGE = 12,
			UNKNOWN = 13,
			LPR = 14,
			DOR4_USB = 15,
			FIREWIRE_STREAM_TEMPORARY = 16,    // 未使用
			FIREWIRE_DATAGRAM_TEMPORARY = 17,    // 未使用
			MEAP = 18,
			TCP_IPV6 = 19,
			UDP_IPV6 = 20,
			TCP_IPV4_SENDER = 21,
			UDP_IPV4_SENDER = 22,
			TCP_IPV6_SENDER = 23,
			UDP_IPV6_SENDER = 24,
			USB = 25,
			SSL = 101,
		}

		public enum EndpointUsbType : ushort {
			LEGACY_PORT = 1,
			ADDRESS_ENDPOINT = 2
		}

		/// <summary>
		/// Values are not in numeric order: JOB_INTERRUPT is 6 but sits between 2 and 3, and 5 has
		/// no member. Neither declaration order nor consecutive numbering can be assumed.
		/// </summary>
		public enum EndpointFamilyInterface : ushort {
			SUPERVISOR = 1,                 // スーパバイザインタフェース
			JOB = 2,                 // ジョブインタフェース
			JOB_INTERRUPT = 6,                 // ジョブ中断インタフェース
			RESOURCE = 3,                 // リソースインタフェース
			EVENT_NOTIFICATION = 4                  // イベント通知インタフェース
		}
		/// <summary>
		/// CpcaGet2 writes this value into its request data as a raw byte. When NONE is chosen, it
		/// also replaces the optional parameter with an empty array.
		/// </summary>
		public enum OptionalParameterType : byte {
			NONE = 0,
			FILE_BOX_PASSWORD = 1,
			USER_ID = 2,
			SPECIFIED_ID = 3,                  // 指定ＩＤによる共有ファイルボックスオープン時の10桁連想ＩＤ
		}

		/// <summary>
		/// The base type is int so that SCAN_JOB_SERVICE_SEND_SCAN, 200001, fits, since ushort
		/// stops at 65535. Several names share a value; for example, PRINT_JOB_SERVICE_FIRST and
		/// PRINT_JOB_SERVICE_PDL_PRINT are both 501. Such aliases compare equal, and turning the
		/// value back into text with ToString may yield either name.
		/// </summary>
		public enum ObjectHandle : int {
			NULL = 0,                  // ヌル
			SUPERVISOR = 101,                // 機器オブジェクト単位のログ属性など、機器全体として単独で動作するイベント
			BINDER_ALL = 300,                // バインダオブジェクト　以降動作のオートシート属性など、バインダオブジェクトが単独で動作するイベント
			DOCUMENT_ALL = 400,                // 原稿オブジェクト 原稿でオンジョブ属性 と 用紙でオンジョブ属性など、原稿オブジェクトが単独で動作するイベント
			PRINT_JOB_SERVICE_FIRST = 501,                // PDL_Print		はじめの印刷ジョブサービスオブジェクト
			PRINT_JOB_SERVICE_PDL_PRINT = 501,                // PDLプリント 印刷ジョブサービスオブジェクト
			SCAN_JOB_SERVICE_FIRST = 502,                // Local_Scan はじめのスキャンジョブサービスオブジェクト
			SCAN_JOB_SERVICE_LOCAL_SCAN = 502,                // ローカルスキャン サービスオブジェクト
			FAX_SEND_JOB_SERVICE_FIRST = 503,                // はじめのFax発信ジョブサービスオブジェクト
			FAX_RECEIVE_JOB_SERVICE_FIRST = 504,                // はじめのFax受信ジョブサービスオブジェクト
			SCAN_TO_PRINT_JOB_SERVICE_FIRST = 505,                // はじめのスキャン印刷ジョブサービスオブジェクト
			SCAN_TO_PRINT_JOB_SERVICE_LOCAL_COPY = 505,                // ローカルコピースキャン印刷ジョブサービスオブジェクト
			SCAN_TO_FAX_SEND_JOB_SERVICE_FIRST = 506,                // はじめのスキャンFax送信ジョブサービスオブジェクト
			FAX_RECEIVE_TO_PRINT_JOB_SERVICE_FIRST = 507,                // UIなしのFax受信 印刷ジョブサービスオブジェクト
			/// <summary>
			/// Job service handles are sparse: there is no 508 or 515, so stepping from one handle
			/// to the next by adding one does not work.
			/// </summary>
			PRINT_JOB_SERVICE_LOCAL_PRINT = 509,                // ローカルプリント サービスオブジェクト
			PRINT_JOB_SERVICE_RECEIVE_PRINT = 510,                // 受信プリント サービスオブジェクト
			PRINT_JOB_SERVICE_REMOTE_COPY_PRINT = 511,                // リモートコピー印刷ジョブサービスオブジェクト
			PRINT_JOB_SERVICE_REMOTE_PRINT = 512,                // リモートプリント サービスオブジェクト
			PRINT_JOB_SERVICE_REPORT_PRINT = 513,                // リモートコピー印刷ジョブサービスオブジェクトリポート印刷
			SCAN_JOB_SERVICE_REMOTE_SCAN = 514,                // リモートスキャン サービスオブジェクト
			SCAN_JOB_SERVICE_FAX_SCAN = 516,                // Faxスキャン サービスオブジェクト
			PRINT_JOB_SERVICE_LOCAL_PRINT_2 = 517,                // ローカルプリント オブジェクト
			PRINT_JOB_SERVICE_LOCAL_PRINT_3 = 518,
			PRINT_JOB_SERVICE_JDF_PRINT = 519,
			PRINT_JOB_SERVICE_PDL_PRINT_2 = 520,
			PRINTER_FIRST = 601,                // はじめのプリンタオブジェクト
			SCANNER_FIRST = 602,                // はじめのスキャナオブジェクト
			FAX_FIRST = 603,                // はじめのFaxオブジェクト
			/// <summary>
			/// Numbering jumps from 603 to 610, after which FAX_2 to FAX_8 run consecutively up to
			/// 616.
			/// </summary>
			FAX_2 = 610,                // Fax
			FAX_3 = 611,
			FAX_4 = 612,
			FAX_5 = 613,
			FAX_6 = 614,
			FAX_7 = 615,
			FAX_8 = 616,
			/// <summary>
			/// Resource handles start at 2002 and are sparse, with gaps such as 2004 to 2005 and
			/// 2007 to 2011. File box handles follow in the 4033 to 4090 range.
			/// </summary>
			FILE_BOX_RESOURCE_SERVICE_FIRST = 2002,             // ファイルボックスリソースオブジェクト
			FONT_RESOURCE_SERVICE_FIRST = 2003,             // フォントリソースオブジェクト
			DITHER_PATTERN_RESOURCE_SERVICE_FIRST = 2006,             // ディザパターンリソースオブジェクト
			LOG_RESOURCE_SERVICE_FIRST = 2012,             // ログリソースオブジェクト
			CALIBRATION_RESOURCE_SERVICE_FIRST = 2013,             // キャリブレーションリソースオブジェクト
			FILE_RESOURCE_SERVICE_FIRST = 2014,             // ファイルリソースオブジェクト
			FOLDER_RESOURCE_SERVICE_FIRST = 2015,             // フォルダリソースオブジェクト
			COLOR_LOOK_UP_TABLE_RESOURCE_SERVICE_FIRST = 2021,             // カラールックアップテーブルリソースオブジェクト
			PDL_FILE_RESOURCE_SERVICE_FIRST = 2022,             // PDLファイルリソースオブジェクト
			ICC_PROFILE_RESOURCE_SERVICE_FIRST = 2023,             // ICCプロファイルリソースオブジェクト
			SPECIFICATION_RESOURCE_SERVICE_FIRST = 2024,             // 仕様リソースオブジェクト
			COUNTER_RESOURCE_SERVICE_FIRST = 2025,             // カウンタリソースオブジェクト
			DEBUG_LOG_RESOURCE_SERVICE_FIRST = 2026,             // デバグログリソースオブジェクト
			FILE_BOX_ROOT = 4033,             // ファイルボックスルートディレクトリ
			FILE_BOX_FOR_SCAN = 4035,             // スキャン用共有ファイルボックス
			FILE_BOX_FOR_FAX = 4036,             // Ｆａｘ用共有ファイルボックス
			FILE_BOX_FOR_FORM = 4037,             // フォーム用共有ファイルボックス
			FILE_BOX_FOR_SCAN_2 = 4038,             // スキャン用共有ファイルボックス　参照，属性の読み出し専用モードのファイルボックスのオープン OnPageScanの場合
			FILE_BOX_FOR_MEAP = 4039,             // ＭＥＡＰ用共有ファイルボックス         LocalScan用
			FILE_BOX_FOR_SYSTEM = 4040,             // システム用共有ファイルボックス
			FILE_BOX_FOR_HELD = 4041,             // 保留用共有ファイルボックス
			FILE_BOX_FOR_FORM_2 = 4042,             // フォーム用共有ファイルボックス
			FILE_BOX_FOR_SUPER_BOX_PREVIEW = 4043,             // ローカルスキャンPreview
			FILE_BOX_FOR_USER_ALL = 4090,             // ユーザ用共有ファイルボックス
			/// <summary>
			/// This is the only member above 65535. CpcaGet2.AddObjectHandle takes a UInt32, so
			/// this value needs an explicit cast, which keeps 200001 unchanged because it is
			/// positive.
			/// </summary>
			SCAN_JOB_SERVICE_SEND_SCAN = 200001             // Send_Scan 短縮送信スキャンジョブサービスオブジェクト
		}

		/// <summary>
		/// Uses the same numbers as the READY and NOT_READY constants in CpcaStructObjectSupport.
		/// Its Support property treats only 1 as true and any other byte, including 0, as false.
		/// </summary>
		public enum Ready : byte {
			READY = 1,
			NOT_READY = 2,
		}

		/// <summary>
		/// Ordinary codes run consecutively from 0x0000 to 0x0025. Besides OK, several members
		/// carry an OK_ prefix, for example OK_JOB_QUEUEING at 0x0018, so a comparison with OK
		/// alone does not match them.
		/// </summary>
		public enum StatusCode : ushort {
			NULL = 0x0000,              // ヌル
			OK = 0x0001,              // 正常終了
			UNAVAILABLE = 0x0002,              // コマンド実行不可
			ACCESS_DENIED = 0x0003,              // アクセス権エラー
			OVERFLOW = 0x0004,              // オーバフロー
			UNDERFLOW = 0x0005,              // アンダフロー
			UNKNOWN_ERROR = 0x0006,              // 未知のエラー
			UNKNOWN_OPERATION = 0x0007,              // 未知のオペレーションID
			UNKNOWN_OBJECT = 0x0008,              // 未知のオブジェクトハンドル
			UNKNOWN_ATTRIBUTE = 0x0009,              // 未知の属性ID
			UNKNOWN_IDENTIFICATION = 0x000A,              // 未知の識別ID
			UNKNOWN_PARAMETER = 0x000B,              // 未知のパラメータID
			UNKNOWN_HEADER = 0x000C,              // 未知のパケットヘッダ
			UNKNOWN_CLASS = 0x000D,              // 未知のクラスID
			UNKNOWN_METHOD = 0x000E,              // 未知のメソッドID
			READ_ONLY = 0x000F,              // 書き込み可能属性への書き込み
			OK_SCRIPT_RECEIVED = 0x0010,              // スクリプト受信完了
			MISMATCH_START_END = 0x0011,              // Start/End不一致
			OK_BIND_REQUEST = 0x0012,              // バインド承認パケット
			UNKNOWN_END_POINT = 0x0013,              // 未知のエンドポイント
			TIMEOUT = 0x0014,              // エンドポイント通信タイムアウト
			END_POINT_DISCONNECTED = 0x0015,              // すでに切断されているエンドポイント
			AUTHENTICATION_FAILED = 0x0016,              // ユーザ認証失敗
			UNAVAILABLE_ATTRIBUTE = 0x0017,              // 属性取得不可
			OK_JOB_QUEUEING = 0x0018,              // ジョブ待機中
			OK_JOB_EXECUTING = 0x0019,              // ジョブ実行中
			OK_REPLY_OVERFLOW = 0x001A,              // レスポンスオーバーフロー（リクエストは成功し、無視されるべき余分の受信データ有り）
			REPLY_OVERFLOW = 0x001B,              // レスポンスオーバーフロー（リクエストは失敗し、全受信データは無視されるべき）
			SCRIPT_CANCELLED = 0x001C,              // スクリプトキャンセル
			OK_WITH_CONTINUE = 0x001D,              // 処理 OK (致命的ではないエラー発生)
			FILE_ACCESS_DENIED = 0x001E,              // Fileイベント処理の読み取り失敗とアクセス権エラー
			FILE_OVER = 0x001F,              // File終端到達
			ACCOUNT_FULL = 0x0020,              // アカウント記録領域フル
			OK_IMPERFECT = 0x0021,              // 不完全成功。バインド後に処理中断（Job以外を指定したバインド後，不正エンドポイント切断があって処理中断）
			OK_RETRIEVABLE = 0x0022,              // 成功（再試行）
			UNAVAILABLE_ACCOUNTING_JOB_EXECUTION = 0x0023,              // 課金ジョブ実行失敗
			OVERFLOW_UNLIMITED_INSTANCE = 0x0024,              // 最大制限数にOwn機能のインスタンス数を含んだオーバーフローエラー
			OVERFLOW_RETRY_ENABLED = 0x0025,              // オーバーフローエラー発生。大きくなった応答パケットのオブジェクトを再取得することで解決
			/// <summary>
			/// 0xFFF0 plus n is UNKNOWN_ERRORn for n from 0 to 15. For example, 0xFFFA is
			/// UNKNOWN_ERROR10, and 0xFFFF, the largest ushort, is UNKNOWN_ERROR15.
			/// </summary>
			UNKNOWN_ERROR0 = 0xFFF0,              // 未知のエラー0
			UNKNOWN_ERROR1 = 0xFFF1,              // 未知のエラー1
			UNKNOWN_ERROR2 = 0xFFF2,              // 未知のエラー2
			UNKNOWN_ERROR3 = 0xFFF3,              // 未知のエラー3
			UNKNOWN_ERROR4 = 0xFFF4,              // 未知のエラー4
			UNKNOWN_ERROR5 = 0xFFF5,              // 未知のエラー5
			UNKNOWN_ERROR6 = 0xFFF6,              // 未知のエラー6
			UNKNOWN_ERROR7 = 0xFFF7,              // 未知のエラー7
			UNKNOWN_ERROR8 = 0xFFF8,              // 未知のエラー8
			UNKNOWN_ERROR9 = 0xFFF9,              // 未知のエラー9
			UNKNOWN_ERROR10 = 0xFFFA,              // 未知のエラー10
			UNKNOWN_ERROR11 = 0xFFFB,              // 未知のエラー11
			UNKNOWN_ERROR12 = 0xFFFC,              // 未知のエラー12
			UNKNOWN_ERROR13 = 0xFFFD,              // 未知のエラー13
			UNKNOWN_ERROR14 = 0xFFFE,              // 未知のエラー14
			UNKNOWN_ERROR15 = 0xFFFF               // 未知のエラー15
		}
	};
}
