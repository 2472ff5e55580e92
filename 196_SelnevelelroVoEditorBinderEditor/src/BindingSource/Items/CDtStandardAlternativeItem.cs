using System;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;

namespace Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items
{
	/// <summary>選択肢ダイアログ用の標準的なデータにアクセス可能にするためのアイテムクラスです。</summary>
	public class CDtStandardAlternativeItem : IDtAlternativeItem
	{
		#region Fields

		/// <summary>ID を取得・設定します。</summary>
		public int ID { get; set; }
		/// <summary>名前を取得・設定します。</summary>
		public string Name { get; set; }
		/// <summary>名前の文字数が多い場合に使われます。</summary>
		public string ShortName { get; set; }
		/// <summary>名前の文字数が少ない場合に使われます。</summary>
		public string LongName { get; set; }
		/// <summary>名前は本クラス内で登録した物を使用するか デバイスで登録した物を使用するか判別をするのに使用します。</summary>
		public bool IsNameFromDevice { get; set; }
		/// <summary>アイコン画像を取得・設定します。</summary>
		[XmlIgnore]
		public BitmapImage IconSource{ get; set; }
		/// <summary>アイコン画像(32X32)を取得・設定します。</summary>
		[XmlIgnore]
		public BitmapImage IconSource32{ get; set; }
		/// <summary>アイコン画像(16X16)を取得・設定します。</summary>
		[XmlIgnore]
		public BitmapImage IconSource16 { get; set; }

		#endregion
	}

	/// <summary>
	/// ヘッダーフッター用の選択肢の項目を表すクラスです。
	/// </summary>
	public class CDtHeaderFooterAlternativeItem : CDtStandardAlternativeItem
	{
		#region Properties

		/// <summary>
		/// 左のヘッダーフッターのテキストを取得、設定します。
		/// </summary>
		public string LeftText { get; set; }

		/// <summary>
		/// 中央のヘッダーフッターのテキストを取得、設定します。
		/// </summary>
		public string CenterText { get; set; }

		/// <summary>
		/// 右のヘッダーフッターのテキストを取得、設定します。
		/// </summary>
		public string RightText { get; set; }

		/// <summary>
		/// 左のヘッダーフッターの描画タイプを取得、設定します。
		/// </summary>
		public Selnevel.elroVo.Binder.Common.CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType LeftHeaderFooterDrawingType { get; set; }

		/// <summary>
		/// 中央のヘッダーフッターの描画タイプを取得、設定します。
		/// </summary>
		public Selnevel.elroVo.Binder.Common.CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType CenterHeaderFooterDrawingType { get; set; }

		/// <summary>
		/// 右のヘッダーフッターの描画タイプを取得、設定します。
		/// </summary>
		public Selnevel.elroVo.Binder.Common.CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType RightHeaderFooterDrawingType { get; set; }

		/// <summary>
		/// 左のヘッダーフッターの画像IDを取得、設定します。
		/// </summary>
		public Guid LeftImageID { get; set; }

		/// <summary>
		/// 中央のヘッダーフッターの画像IDを取得、設定します。
		/// </summary>
		public Guid CenterImageID { get; set; }

		/// <summary>
		/// 右のヘッダーフッターの画像IDを取得、設定します。
		/// </summary>
		public Guid RightImageID { get; set; }

		/// <summary>
		/// 左のヘッダーフッターの画像ファイルパスを取得、設定します。
		/// </summary>
		public string LeftImageFilePath { get; set; }

		/// <summary>
		/// 中央のヘッダーフッターの画像ファイルパスを取得、設定します。
		/// </summary>
		public string CenterImageFilePath { get; set; }

		/// <summary>
		/// 右のヘッダーフッターの画像ファイルパスを取得、設定します。
		/// </summary>
		public string RightImageFilePath { get; set; }

		/// <summary>
		/// 左のヘッダーフッターの画像スケーリングタイプを取得、設定します。
		/// </summary>
		public Selnevel.elroVo.Binder.Common.CDtHeaderFooterPosition.DtHeaderFooterImageScalingType LeftImageScalingType { get; set; }

		/// <summary>
		/// 中央のヘッダーフッターの画像スケーリングタイプを取得、設定します。
		/// </summary>
		public Selnevel.elroVo.Binder.Common.CDtHeaderFooterPosition.DtHeaderFooterImageScalingType CenterImageScalingType { get; set; }

		/// <summary>
		/// 右のヘッダーフッターの画像スケーリングタイプを取得、設定します。
		/// </summary>
		public Selnevel.elroVo.Binder.Common.CDtHeaderFooterPosition.DtHeaderFooterImageScalingType RightImageScalingType { get; set; }

		/// <summary>
		/// 左のヘッダーフッターの画像倍率を取得、設定します。
		/// </summary>
		public int LeftImageScale { get; set; }

		/// <summary>
		/// 中央のヘッダーフッターの画像倍率を取得、設定します。
		/// </summary>
		public int CenterImageScale { get; set; }

		/// <summary>
		/// 右のヘッダーフッターの画像倍率を取得、設定します。
		/// </summary>
		public int RightImageScale { get; set; }

		/// <summary>
		/// ヘッダーフッター項目の種類を取得、設定します。
		/// </summary>
		public Selnevel.elroVo.Binder.Common.DtHeaderFooterSelectItem ItemKind { get; set; }

		/// <summary>
		/// ヘッダーフッター表示設定を取得、設定します。
		/// </summary>
		public Selnevel.elroVo.Binder.Common.DtHeaderFooterSettingType HeaderFooterSettingType { get; set; }

        /// <summary>
        /// ユーザーIDを取得、設定します。
        /// </summary>
        public string UserID { get; set; }

		#endregion
	}

	/// <summary>
	/// スタンプ用の選択肢の項目を表すクラスです。
	/// </summary>
	public class CDtStampAlternativeItem : CDtStandardAlternativeItem
	{
		#region Properties
		/// <summary>
		/// メニューバインディングのStringPanelで指定するImage,Textをスタンプの内容で置き換えるために使用するキー名を取得、設定します。
		/// </summary>
		public string StampKey { get; set; }
		/// <summary>
		/// スタンプの内容を取得、設定します。
		/// </summary>
		public Selnevel.elroVo.Binder.Common.CDtStampData Stamp { get; set; }
		/// <summary>
		/// スタンプの種類を取得、設定します。
		/// </summary>
		public int StampKind { get; set; }

		#endregion
	}

	/// <summary>
	/// タブ形状用の選択肢の項目を表すクラスです。
	/// </summary>
	public class CDtTabFormatAlternativeItem : CDtStandardAlternativeItem
	{
		#region Properties

		/// <summary>
		/// カスタムタブ形状データIDを取得、設定します。
		/// </summary>
		public Guid CustomTabDataId{get;set;}
		/// <summary>
		/// タブ形状ボタンのセパレータかどうかを取得、設定します。
		/// </summary>
		public bool IsSeparator{get;set;}
		/// <summary>
		/// タブ形状ボタンの使用可否を取得、設定します。
		/// </summary>
		public bool IsEnabled{get;set;}
		/// <summary>
		/// CDtTabCustomDataを取得、設定します。
		/// </summary>
		public Selnevel.elroVo.Binder.Common.CDtTabCustomData TabCustomData { get; set; }

		#endregion
	}
}
