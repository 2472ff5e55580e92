/*
 * Holds the values read from a seiton FAX settings file and turns them into the dated folder paths
 * to watch. ReadSeitonFaxConfigFile in CDtSeitonFaxUtility fills it through the full constructor.
 * Every property has a private setter, so the class itself never changes an instance after
 * construction. CreateMonitorTargetList combines FolderRule with the seiton FAX limit read from
 * CDtMoniTargetHandlerManager.Instance to decide how many paths to build and how to name them.
 */
using System;
using System.Collections;
using System.Globalization;

namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager
{
	/// <summary>
	/// 製本FAX用の情報をあつめたクラス
	/// </summary>
	[Serializable]
	public class CDtSeitonConfigData
	{
		#region プロパティ

		/// <summary> 設定アプリケーションのバージョン</summary>
		public string AppVersion { get; private set; }

		/// <summary> 製本FAX設定ファイルのバージョン</summary>
		public Version FileVersion { get; private set; }

		/// <summary>
		/// フォルダ作成ルール
		/// </summary>
		public string FolderRule { get; private set; }

		/// <summary>
		/// 製本ルール。製本対象ファイルの検出に使用される。
		/// </summary>
		public string FileNameRule { get; private set; }

		/// <summary>
		/// フォーマットで出力される製本ファイルの生成先フォルダのパス。
		/// </summary>
		public string CreatePath { get; private set; }

		/// <summary>
		/// 生成先フォルダが変更された際に遷移する代替フォルダのパス。
		/// </summary>
		public string ChangedPath { get; private set; }


		/// <summary>
		/// Set by the reader to SeitonFax for a dated folder rule or to SeitonFaxWithoutFolderRule
		/// for an empty one. Only SeitonFax produces paths below.
		/// </summary>
		public DtMonitorTargetType MonitorTargetType { get; private set; }


		/// <summary>
		/// デフォルトコンストラクタ。ファイルからのデータの読み込みを考慮して用意する。
		/// </summary>
		public CDtSeitonConfigData()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_appVersion">設定アプリケーションのバージョン</param>
		/// <param name="i_fileVersion">設定ファイルのバージョン</param>
		/// <param name="i_folderRule">生成先フォルダ作成ルール</param>
		/// <param name="i_fileNameRule">製本ルール</param>
		/// <param name="i_createPath">生成先フォルダのパス</param>
		/// <param name="i_changedPath">変更時の遷移フォルダのパス</param>
		/// <param name="i_monitorTargetType">監視対象種別</param>
		public CDtSeitonConfigData(string i_appVersion, Version i_fileVersion, string i_folderRule, string i_fileNameRule, string i_createPath, string i_changedPath, DtMonitorTargetType i_monitorTargetType)
		{
			AppVersion = i_appVersion;
			FileVersion = i_fileVersion;

			FolderRule = i_folderRule;

			FileNameRule = i_fileNameRule;
			CreatePath = i_createPath;
			ChangedPath = i_changedPath;
			MonitorTargetType = i_monitorTargetType;
		}
		#endregion

		#region メソッド

		/// <summary> フォルダを含む監視対象パスの作成に使用される。 </summary>
		public ArrayList CreateMonitorTargetList(string i_folderLocation)
		{
			ArrayList monitorTargetList = new ArrayList();
			
			try
			{
				// Any other type returns an empty list, because there are no dated subfolders to
				// watch.
				if (MonitorTargetType.Equals(DtMonitorTargetType.SeitonFax))
				{
					DateTime today = DateTime.Today;
					// Offset from today, counted downward as 0, -1, -2 and so on. It is applied in
					// months for the month rule and in days for the other two rules.
					int addDays = 0;

					// The limit is read again through the singleton on every pass; if it is zero
					// or less, the list comes back empty. Example with a limit of 3 and the date
					// rule: offsets 0, -1 and -2 each prepend a path, giving today-2, today-1,
					// today in that order.
					while(monitorTargetList.Count < CDtMoniTargetHandlerManager.Instance.MaximumSeitonFaxMonitorTargets)
					{
						string addDateString = string.Empty;
						if (CDtSeitonFaxUtility.FAX_RECEIVE_MONTH.Equals(FolderRule))
						{
							// Formatting uses InvariantCulture, so the folder names do not depend
							// on the culture settings of the machine.
							addDateString = today.AddMonths(addDays).ToString(CDtSeitonFaxUtility.DATE_TIME_FORMAT_FAX_RECEIVE_MONTH, System.Globalization.CultureInfo.InvariantCulture);
						}
						else if (CDtSeitonFaxUtility.FAX_RECEIVE_DATE.Equals(FolderRule))
						{
							addDateString = today.AddDays(addDays).ToString(CDtSeitonFaxUtility.DATE_TIME_FORMAT_FAX_RECEIVE_DATE, System.Globalization.CultureInfo.InvariantCulture);
						}
						else if (CDtSeitonFaxUtility.FAX_RECEIVE_MONTH_SEPARATOR_FAX_RECEIVE_DATE.Equals(FolderRule))
						{
							DateTime targetDate = today.AddDays(addDays);
							// Both parts come from the same date, joined with a forward slash. A
							// day is therefore placed under its own month's folder even as the
							// offset crosses a month boundary.
							addDateString = targetDate.ToString(CDtSeitonFaxUtility.DATE_TIME_FORMAT_FAX_RECEIVE_MONTH, System.Globalization.CultureInfo.InvariantCulture) + "/" +  targetDate.ToString(CDtSeitonFaxUtility.DATE_TIME_FORMAT_FAX_RECEIVE_DATE, System.Globalization.CultureInfo.InvariantCulture);
						}

						// If FolderRule matches none of the three rules, addDateString stays empty
						// and the entry is the location alone.
						string folderpath = CDtDefines.ConcatSeparator(i_folderLocation) + addDateString;

						// Inserting at the front keeps the list ordered oldest first and newest
						// last.
						monitorTargetList.Insert(0, folderpath);

						addDays--;
					}
				}
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				// Any failure, including one while reading the limit, is logged and reported as
				// null instead of a partial list. Callers must therefore check for null as well as
				// for an empty list.
				monitorTargetList = null;
			}

			return monitorTargetList;
		}
		#endregion
	}
}
