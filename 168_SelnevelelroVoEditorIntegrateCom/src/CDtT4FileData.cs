/*
 * Holds what identifies a document opened from Therefore: document and category IDs, category
 * name, the local file path and the root folder path. parseT4CommandLine fills every field from
 * the settings manager and wraps the result as DMS file data. The shorter public constructor fills
 * only the IDs and name, leaving both paths empty.
 */
namespace Selnevel.elroVo.Editor.Integrate.Common
{
	using System;

	/// <summary>
	/// Therefore起動Openモードの時の情報を保持するクラスです
	/// </summary>
	[Serializable]
	public class CDtT4FileData
	{
		#region Constructor & Destructor

		/// <summary>
		/// デフォルトコンストラクタです。
		/// </summary>
		private CDtT4FileData()
		{
			// CategoryName is not set here, so it stays null while the other strings start empty.
			// This constructor is private, so only this class can use it.
			this.DocumentID = 0;
			this.OpenFilePath = string.Empty;
			this.CategoryID = 0;
			this.RootFolderPath = string.Empty;
		}

		/// <summary>
		/// <see cref="CDtT4FileData"/>クラスのコンストラクタです
		/// </summary>
		/// <param name="documentID">ドキュメントID</param>
		/// <param name="openFilePath">編集対象ファイルのパス</param>
		/// <param name="categoryID">カテゴリID</param>
		/// <param name="categoryName">カテゴリ名</param>
		/// <param name="rootFolderPath">Therefore上で編集処理実行対象のファイルが格納されているフォルダを指し示すパス</param>
		public CDtT4FileData(int documentID, string openFilePath, int categoryID, string categoryName, string rootFolderPath)
		{
			// Values are stored as given, with no null or range checks.
			this.DocumentID = documentID;
			this.OpenFilePath = openFilePath;
			this.CategoryID = categoryID;
			this.CategoryName = categoryName;
			this.RootFolderPath = rootFolderPath;
		}

		/// <summary>
		/// <see cref="CDtT4FileData"/>クラスのコンストラクタです
		/// </summary>
		/// <param name="documentID">ドキュメントID</param>
		/// <param name="categoryID">カテゴリID</param>
		/// <param name="categoryName">カテゴリ名</param>
		public CDtT4FileData(int documentID, int categoryID, string categoryName)
			: this(documentID, string.Empty, categoryID, categoryName, string.Empty)
		{
		}
		#endregion Constructor & Destructor

		#region Property

		/// <summary>ドキュメントID</summary>
		public int DocumentID { get; set; }

		/// <summary>編集対象ファイルのパス</summary>
		public string OpenFilePath { get; set; }

		/// <summary>カテゴリID</summary>
		public int CategoryID { get; set; }

		/// <summary>カテゴリ名</summary>
		public string CategoryName { get; set; }

		/// <summary>Therefore上で編集処理実行対象のファイルが格納されているフォルダを指し示すパス</summary>
		public string RootFolderPath { get; set; }

		#endregion Property
	}
}
