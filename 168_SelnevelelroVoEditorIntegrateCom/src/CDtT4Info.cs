/*
 * Pairs optional Therefore file data with an import root folder path; both start null and are set
 * directly through the properties.
 */
namespace Selnevel.elroVo.Editor.Integrate.Common
{
	using System;

	/// <summary>
	/// Therefore起動情報クラスです
	/// </summary>
	[Serializable]
	public class CDtT4Info
	{
		/// <summary>Therefore起動情報</summary>
		public CDtT4FileData T4FileData { get; set; }

		/// <summary>Therefore上で編集処理実行対象のファイルが格納されているフォルダを指し示すパス</summary>
		public string T4ImportRootFolderPath { get; set; }

		/// <summary>
		/// <see cref="CDtT4Info"/>クラスのコンストラクタです
		/// </summary>
		public CDtT4Info()
		{
			// Null means neither Open nor Import information has been supplied yet.
			this.T4FileData = null;
			this.T4ImportRootFolderPath = null;
		}
	}
}
