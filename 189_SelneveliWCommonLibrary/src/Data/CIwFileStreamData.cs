using System.IO;

namespace Selnevel.iW.Common.Library.Data
{
	/// <summary>
	/// ファイルストリームデータを扱うクラス
	/// </summary>
	public class CIwFileStreamData
	{
		/// <summary>
		/// イニシャライズ
		/// </summary>
		public CIwFileStreamData()
		{
			// Name starts empty rather than null, and no stream is attached.
			Name = string.Empty;
			FileStream = null;
		}

		/// <summary>
		/// ファイル名を取得設定
		/// </summary>
		public string Name { get; set; }
		/// <summary>
		/// ファイルストリーム情報を取得設定
		/// </summary>
		public FileStream FileStream { get; set; }
	}
}
