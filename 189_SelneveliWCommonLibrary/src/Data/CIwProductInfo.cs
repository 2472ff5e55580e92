using System.Globalization;

namespace Selnevel.iW.Common.Library.Data
{
	/// <summary>
	/// 検図アプリケーション(製品)情報を扱うクラス
	/// </summary>
	/// <remarks>
	/// CIwAppEnvironment.GetProductInfoが製品情報のキー毎に値を設定します。
	/// 読み取れなかった数値は0、文字列はnullのままです。
	/// </remarks>
	public class CIwProductInfo
	{
		/// <summary>
		/// マイナーバージョンを取得設定
		/// </summary>
		public int MinorVersion { get; set; }
		/// <summary>
		/// メジャーバージョンを取得設定
		/// </summary>
		public int MajorVersion { get; set; }
		/// <summary>
		/// リビジョンバージョンを取得設定
		/// </summary>
		public int Revision { get; set; }
		/// <summary>
		/// ビルド番号を取得設定
		/// </summary>
		public int BuildNumber { get; set; }
		/// <summary>
		/// 製品名を取得設定
		/// </summary>
		public string ProductName { get; set; }
		/// <summary>
		/// エディション名を取得設定
		/// </summary>
		public string ProductEditionName { get; set; }
		/// <summary>
		/// パッケージ名を取得設定
		/// </summary>
		public string PackageName { get; set; }
		/// <summary>
		/// パッケージエディション名を取得設定
		/// </summary>
		public string PackageEditionName { get; set; }
		/// <summary>
		/// 現在ロケールIDを取得設定
		/// </summary>
		public string LocaleID { get; set; }
		/// <summary>
		/// 現在ロケール文字列を取得設定
		/// </summary>
		public string LocaleString { get; set; }
		/// <summary>
		/// オリジナルロケール文字列を取得設定
		/// </summary>
		public string OriginalLocaleString { get; set; }
		/// <summary>
		/// オリジナルロケールIDを取得設定
		/// </summary>
		public string OriginalLocaleId { get; set; }
		/// <summary>
		/// 選択言語文字列を取得設定
		/// </summary>
		public string SelectedLanguageString { get; set; }
		/// <summary>
		/// 選択言語IDを取得設定
		/// </summary>
		public string SelectedLanguageId { get; set; }

		/// <summary>
		/// ログ出力用に全項目を文字列にする
		/// </summary>
		/// <returns>"名前=値" をセミコロンで区切った文字列</returns>
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture,
				"Version={0}.{1}.{2}.{3};ProductName={4};ProductEditionName={5};PackageName={6};PackageEditionName={7};"
				+ "LocaleID={8};LocaleString={9};OriginalLocaleId={10};OriginalLocaleString={11};SelectedLanguageId={12};SelectedLanguageString={13}",
				MajorVersion, MinorVersion, Revision, BuildNumber, ProductName, ProductEditionName, PackageName, PackageEditionName,
				LocaleID, LocaleString, OriginalLocaleId, OriginalLocaleString, SelectedLanguageId, SelectedLanguageString);
		}
	}
}
