/*
 * Holds one shared set of default restriction rules: folder name, file name, document title,
 * version comment, document index and search-condition name. The instance is created eagerly by a
 * static readonly initializer when the type is first used, and Instance only returns it. Static
 * initializers run in textual order, so s_logger is assigned before s_instance is built. Its
 * constructor logs through s_logger and would fail if the two fields were swapped. Every rule
 * object is built with the invariant culture, so none of them varies with the user's locale.
 */
using System.Globalization;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Common.Utility
{
	/// <summary>
	/// デフォルトの制限事項を保持します。
	/// </summary>
	public sealed class CDtDefaultRestrictDataManager
	{
		/// <summary>
		/// アーカイブされたデフォルトの制限を保存するXMLファイルの名前
		/// </summary>
		public const string DEFAULT_RESTRICT_XML_FILE_NAME = "CabinetDefaultRestrictions.xml";

		/// <summary>
		/// ロガーを取得
		/// </summary>
		private static CIwLogger s_logger = CIwLogManager.GetLogger("Utilities.Restrict");

		/// <summary>
		/// 唯一インスタンス
		/// </summary>
		private static readonly CDtDefaultRestrictDataManager s_instance = new CDtDefaultRestrictDataManager();

		/// <summary>
		/// ロケーション許容最大長
		/// </summary>
		private int m_locationMaxLength = 0;

		// 制限情報
		/// <summary>
		/// フォルダ名の制限事項
		/// </summary>
		private CDtPropertyRules m_folderNameRules = null;

		/// <summary>
		/// ファイル名の制限事項
		/// </summary>
		private CDtPropertyRules m_fileNameRules = null;

		/// <summary>
		/// 文書名の制限事項
		/// </summary>
		private CDtPropertyRules m_documentTitleRules = null;

		/// <summary>
		/// バージョンコメントの制限事項
		/// </summary>
		private CDtPropertyRules m_documentVersionCommentRules = null;

		/// <summary>
		/// 文書属性の制限事項
		/// </summary>
		private CDtIndexPropertyRules m_documentIndexRules = null;

		/// <summary>
		/// 検索条件名の制限事項
		/// </summary>
		private CDtPropertyRules m_searchConditionNameRules = null;

		/// <summary>
		/// 初期化します。
		/// </summary>
		public CDtDefaultRestrictDataManager()
		{
			try
			{
				// Logs the start of construction; the matching end entry is written in the finally
				// block.
				s_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));

				// The first argument is true for folder names, file names and search-condition
				// names. It is false for document titles and version comments.
				this.m_folderNameRules = new CDtPropertyRules(true, CultureInfo.InvariantCulture);

				this.m_fileNameRules = new CDtPropertyRules(true, CultureInfo.InvariantCulture);

				this.m_documentTitleRules = new CDtPropertyRules(false, CultureInfo.InvariantCulture);

				this.m_documentVersionCommentRules = new CDtPropertyRules(false, CultureInfo.InvariantCulture);

				// The index rules take only the culture, unlike the other rule objects.
				this.m_documentIndexRules = new CDtIndexPropertyRules(CultureInfo.InvariantCulture);

				this.m_searchConditionNameRules = new CDtPropertyRules(true, CultureInfo.InvariantCulture);
			}
			finally
			{
				// Runs even if a rule constructor throws, so every start entry gets an end entry.
				s_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
			}
		}

		/// <summary>
		/// 唯一インスタンス
		/// </summary>
		public static CDtDefaultRestrictDataManager Instance
		{
			get
			{
				// No locking or null check is needed, since the runtime builds s_instance once
				// during type initialization.
				return s_instance;
			}
		}


		/// <summary>
		/// ロケーション許容最大長
		/// </summary>
		public int LocationMaxLength
		{
			get
			{
				return this.m_locationMaxLength;
			}
		}

		/// <summary>
		/// フォルダ名制限事項
		/// </summary>
		public CDtPropertyRules FolderNameRules
		{
			get
			{
				return this.m_folderNameRules;
			}
		}

		/// <summary>
		/// ファイル名制限事項
		/// </summary>
		public CDtPropertyRules FileNameRules
		{
			get
			{
				return this.m_fileNameRules;
			}
		}

		/// <summary>
		/// 検索条件名制限事項
		/// </summary>
		public CDtPropertyRules SearchConditionNameRules
		{
			get
			{
				return this.m_searchConditionNameRules;
			}
		}

		/// <summary>
		/// 文書名制限事項
		/// </summary>
		public CDtPropertyRules DocumentTitleRules
		{
			get
			{
				return this.m_documentTitleRules;
			}
		}

		/// <summary>
		/// バージョンコメント制限事項
		/// </summary>
		public CDtPropertyRules DocumentVersionCommentRules
		{
			get
			{
				return this.m_documentVersionCommentRules;
			}
		}

		/// <summary>
		/// 文書属性制限事項
		/// </summary>
		public CDtIndexPropertyRules DocumentIndexRules
		{
			get
			{
				return this.m_documentIndexRules;
			}
		}
	}
}
