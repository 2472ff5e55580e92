using System;

namespace Selnevel.elroVo.CommonUI.FileSortDialog
{
	/// <summary>
	/// データ取り込みヘルパーの生成クラス
	/// </summary>
	/// <remarks>
	/// Create makes the import helper an import job works with, and DataImportHelperInstance gives
	/// the last one made, whose dialog is open. The file sort dialog helper picks files from the
	/// libraries and downloads them; the Browser library provides it, and one instance serves all
	/// callers, since a download it starts is looked up again later. Where that class is not in
	/// the build, there is no such helper and the callers go without it.
	/// </remarks>
	public sealed class CDtDataImportHelperCreator
	{
		#region 定数
		/// <summary>
		/// Browserのファイル整理ダイアログヘルパーのクラス名
		/// </summary>
		private const string BROWSER_FILE_SORT_DIALOG_HELPER = "Selnevel.elroVo.Browser.BrowserLib.CDtBrowserFileSortDialogHelper";
		#endregion

		#region フィールド
		/// <summary>
		/// インスタンス
		/// </summary>
		private static readonly CDtDataImportHelperCreator s_instance = new CDtDataImportHelperCreator();

		/// <summary>
		/// 最後に生成したデータ取り込みヘルパー
		/// </summary>
		private IDtDataImportHelper m_dataImportHelper;

		/// <summary>
		/// ファイル整理ダイアログヘルパー
		/// </summary>
		private IDtFileSortDialogHelper m_fileSortDialogHelper;
		#endregion

		#region コンストラクタ
		/// <summary>
		/// コンストラクタ
		/// </summary>
		private CDtDataImportHelperCreator()
		{
		}
		#endregion

		#region プロパティ
		/// <summary>
		/// インスタンスを取得します。
		/// </summary>
		public static CDtDataImportHelperCreator Instance
		{
			get { return s_instance; }
		}
		#endregion

		#region メソッド
		/// <summary>
		/// データ取り込みヘルパーを生成します。
		/// </summary>
		/// <returns>データ取り込みヘルパー</returns>
		public IDtDataImportHelper Create()
		{
			this.m_dataImportHelper = new CDtDataImportHelperBase();
			return this.m_dataImportHelper;
		}

		/// <summary>
		/// 最後に生成したデータ取り込みヘルパーを取得します。
		/// </summary>
		/// <returns>データ取り込みヘルパー。未生成の場合はnull</returns>
		public IDtDataImportHelper DataImportHelperInstance()
		{
			return this.m_dataImportHelper;
		}

		/// <summary>
		/// ファイル整理ダイアログヘルパーを取得します。
		/// </summary>
		/// <returns>ファイル整理ダイアログヘルパー。無い場合はnull</returns>
		public IDtFileSortDialogHelper CreateFileSortDialogHelper()
		{
			if (this.m_fileSortDialogHelper == null)
			{
				Type helperType = typeof(CDtDataImportHelperCreator).Assembly.GetType(BROWSER_FILE_SORT_DIALOG_HELPER);
				if (helperType != null)
				{
					this.m_fileSortDialogHelper = (IDtFileSortDialogHelper)Activator.CreateInstance(helperType);
				}
			}
			return this.m_fileSortDialogHelper;
		}
		#endregion
	}
}
