/*
 * Turns the editor's command-line arguments into a CDtStartupInformation that describes what to do
 * at launch. ParseCommandLine reads the first argument to choose the main command, which sets
 * CommandType and the file, printer or import paths. It then passes the whole array to
 * parseCommandLineSubOption, which pulls out "/switch value" pairs through getOptionParameter, and
 * to parseCommandLineSubOptionCheck, which sets flag switches. Finally it derives LaunchType from
 * CommandType and copies CommandType into OriginalCommandType. Both sub-option passes do nothing
 * when CommandType is Unknown. The "/t4" and "/jump" forms hand the object to parseT4CommandLine
 * or to a caller-supplied delegate, which may return a different instance.
 */
namespace Selnevel.elroVo.Editor.Integrate.Common
{
	using System;
	using System.Collections.ObjectModel;
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using System.Reflection;
	using System.Xml;
	using Selnevel.iW.Common.Library.Log;
	using Selnevel.elroVo.Common.Data;
	using Selnevel.elroVo.Common.Therefore;

	/// <summary>
	/// アプリケーションの起動に必要な情報です
	/// </summary>
	[Serializable()]
	public class CDtStartupInformation
	{
		/// <summary>常駐状態が必要かどうか</summary>
		public bool NeedStandBy { get; set; }

		/// <summary>起動タイプ</summary>
		/// <value>起動タイプ</value>
		public DtLaunchType LaunchType { get; set; }

		/// <summary>起動種別</summary>
		/// <value>起動種別</value>
		public DtCommandType CommandType { get; set; }

		/// <summary>オリジナルの起動種別</summary>
		/// <value>オリジナルの起動種別</value>
		/// <remarks>トラブルやクラッシュの時からの復帰の場合を除いて、通常は起動種別と同じ値が設定されている</remarks>
		public DtCommandType OriginalCommandType { get; set; }

		/// <summary>スプラッシュ表示の有無</summary>
		/// <value>スプラッシュ表示の有無</value>
		public bool ShowSplash { get; set; }

		/// <summary>編集モードの開始モード</summary>
		public string StartModeKey { get; set; }

		/// <summary>オープン用ファイルパス</summary>
		public string OpenFilePath { get; set; }

		/// <summary>インポートファイル群</summary>
		public Collection<string> ImportFilePathList { get; private set; }

		/// <summary>印刷テンプレート名</summary>
		public string PrintTemplateName { get; set; }

		/// <summary>プリンタ名</summary>
		public string PrinterName { get; set; }

		/// <summary>デフォルトの送信先アドレス帳ファイルパス</summary>
		public string DefaultFaxAddressFilePath { get; set; }

		/// <summary>送信先アドレス帳ファイルパス</summary>
		public string FaxAddressFilePath { get; set; }

		/// <summary>デバイスモードファイル</summary>
		public string DevmodeFilePath { get; set; }

		/// <summary>新規ファイル作成時の章名</summary>
		public string NewChapterName { get; set; }

		/// <summary>DMSのファイル情報</summary>
		public CDtDMSFileData DMSFileData { get; set; }

		/// <summary>Therefore上で編集処理実行対象のファイルが格納されているフォルダを指し示すパス</summary>
		public string T4ImportRootFolderPath { get; set; }

		/// <summary>ジョブ名</summary>
		public string JobName { get; set; }

		/// <summary>印刷部数</summary>
		public int Copies { get; set; }

		/// <summary>ライセンス認証判定結果を無視してよいか</summary>
		public bool CanIgnoreLicenceCertificationResult { get; set; }

		/// <summary>インポートファイルを削除するか</summary>
		public bool IsDeleteImportFiles { get; set; }

		/// <summary>アノテーション付き印刷を印刷しないか</summary>
		public bool UnPrintAnnotation { get; set; }

		/// <summary>サイレント印刷か</summary>
		public bool IsSilentPrint { get; set; }

		/// <summary>サイレント印刷キャンセルイベント名</summary>
		/// <remarks>Noneの場合はキャンセルイベントが利用不可を表す</remarks>
		public string SilentPrintCancelEventName { get; set; }

		/// <summary>インポート情報ファイルパス</summary>
		public string ImportInformationFilePath { get; set; }

		/// <summary>起動時に開くページ</summary>
		/// <value>コマンドライン引数の値</value>
		public int PageIndex { get; set; }

		/// <summary>読み取り専用</summary>
		public bool ReadOnly { get; set; }

		/// <summary>ページ内文字列検索ワード</summary>
		public string SearchWord { get; set; }

		/// <summary>サイレント起動か</summary>
		public bool IsSilentLaunch { get; set; }

		/// <summary>エラー種別</summary>
		public DtStartupInformationErrorType ErrorType { get; set; } = DtStartupInformationErrorType.None;

		/// <summary>アプリケーションの起動に必要な情報を初期化を行います</summary>
		public CDtStartupInformation()
		{
			// The collection is created here because its setter is private. Outside this
			// constructor, only parseT4CommandLine replaces it.
			this.ImportFilePathList = new Collection<string>();
			// A copy count of 1 stays in effect unless "/printnum" is given.
			this.Copies = 1;
			this.CanIgnoreLicenceCertificationResult = false;
			this.IsDeleteImportFiles = false;
			this.UnPrintAnnotation = false;
			this.ReadOnly = false;
			// No parse step in this class writes PageIndex or SearchWord, so a parsed object keeps
			// -1 and null unless a caller sets them.
			this.PageIndex = -1;
			// "Binder" is the starting mode. It becomes "Annotation" only through "/mode
			// annotation", a PDF opened with "/pdfopen" or "/open", or a Therefore Open of a .pdf.
			this.StartModeKey = "Binder";
			this.IsSilentLaunch = false;
		}

		/// <summary>オブジェクトの文字列表現を取得します</summary>
		/// <returns>オブジェクトの文字列表現</returns>
		public override string ToString()
		{
			return CIwToStringFormatter.Format(
				CultureInfo.CurrentCulture,
				"NeedStandBy", this.NeedStandBy,
				"LaunchType", this.LaunchType,
				"CommandType", this.CommandType,
				"OriginalCommandType", this.OriginalCommandType,
				"ShowSplash", this.ShowSplash,
				"StartModeKey", this.StartModeKey,
				"OpenFilePath", this.OpenFilePath,
				"ImportFilePathList", this.ImportFilePathList,
				"PrintTemplateName", this.PrintTemplateName,
				"PrinterName", this.PrinterName,
				"DevmodeFilePath", this.DevmodeFilePath,
				"DefaultFaxAddressFilePath", this.DefaultFaxAddressFilePath,
				"FaxAddressFilePath", this.FaxAddressFilePath,
				"NewChapterName", this.NewChapterName,
				"DMSFileData", this.DMSFileData,
				"T4ImportRootFolderPath", this.T4ImportRootFolderPath,
				"JobName", this.JobName,
				"Copies", this.Copies,
				"CanIgnoreLicenceCertificationResult", this.CanIgnoreLicenceCertificationResult,
				"IsDeleteImportFiles", this.IsDeleteImportFiles,
				"UnPrintAnnotation", this.UnPrintAnnotation,
				"IsSilentPrint", this.IsSilentPrint,
				"SilentPrintCancelEventName", this.SilentPrintCancelEventName,
				"ImportInformationFilePath", this.ImportInformationFilePath,
				"PageIndex", this.PageIndex,
				"ReadOnly", this.ReadOnly,
				"SearchWord", this.SearchWord,
				"IsSilentLaunch", this.IsSilentLaunch,
				"ErrorType", this.ErrorType);
		}

		/// <summary>新規作成の起動情報を作成して返します</summary>
		/// <returns>起動コマンド解析結果</returns>
		public static CDtStartupInformation CreateNewStartupInformation()
		{
			CDtStartupInformation startupInfo = new CDtStartupInformation();
			// An empty string is set rather than null, so consumers can read OpenFilePath without
			// a null check.
			startupInfo.OpenFilePath = string.Empty;
			startupInfo.LaunchType = DtLaunchType.EditorLaunch;
			startupInfo.CommandType = DtCommandType.New;
			return startupInfo;
		}

		/// <summary>コマンドラインを解析できるように引数をパースします</summary>
		/// <param name="i_args">起動コマンド</param>
		/// <returns>起動コマンド解析結果</returns>
		/// <exception cref="System.ArgumentNullException">引数が null です。</exception>
		public static CDtStartupInformation ParseCommandLine(string[] i_args)
		{
			// With no delegate, the "/jump" branch leaves the object as it is, so only the
			// sub-option passes can change it.
			return ParseCommandLine(i_args, null);
		}

		/// <summary>コマンドラインを解析できるように引数をパースします</summary>
		/// <param name="i_args">起動コマンド</param>
		/// <param name="parseJumpListCommandLineFunc">ジャンプリスト用起動コマンドを解析する為のデリゲート</param>
		/// <returns>起動コマンド解析結果</returns>
		/// <exception cref="System.ArgumentNullException">引数が null です。</exception>
		public static CDtStartupInformation ParseCommandLine(string[] i_args, Func<CDtStartupInformation, string, CDtStartupInformation> parseJumpListCommandLineFunc)
		{
			CDtStartupInformation startupInfo = null;
			try
			{
				// The whole argument array is passed to the start log.
				CDtDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_args);

				// This throw is inside the try, so the generic catch logs it and rethrows it. The
				// finally block then logs a fresh default object because startupInfo is still
				// null.
				if (i_args == null)
				{
					throw new ArgumentNullException("i_args");
				}

				startupInfo = new CDtStartupInformation();

				// 起動コマンドを解析します
				startupInfo.LaunchType = DtLaunchType.Unknown;
				startupInfo.NeedStandBy = false;

				// Becomes true only when "/pt" has at least three arguments, whatever the file
				// extension. The sub-option pass uses it to decide whether "/template" lifts the
				// licence check.
				bool isPrintToCommnad = false;

				// No arguments means New. The sub-option passes find nothing, and the switch maps
				// New to EditorLaunch.
				if (i_args.Length == 0)
				{
					startupInfo.CommandType = DtCommandType.New;
				}
				else
				{
					// 常駐状態かどうかを取得
					if (i_args[0] == "/standby")
					{
						// "/standby" returns before the sub-option passes and the LaunchType
						// switch. LaunchType stays Unknown and OriginalCommandType is never
						// copied, but the finally block still logs.
						startupInfo.NeedStandBy = true;
						startupInfo.IsSilentLaunch = true;
						startupInfo.CommandType = DtCommandType.New;
						return startupInfo;
					}

					// Editorから起動する場合
					if (i_args[0] == "/ni")
					{
						startupInfo.LaunchType = DtLaunchType.EditorLaunch;
						startupInfo.CommandType = DtCommandType.Unknown;       // とりあえず起動種別は不明で設定しておく

						// "/ni" needs a second argument, the import information file. A bare "/ni"
						// stays Unknown, so both sub-option passes are skipped and LaunchType ends
						// as None.
						if (i_args.Length > 1)
						{
							startupInfo.ImportInformationFilePath = i_args[1];
							startupInfo.CommandType = DtCommandType.Import;
						}
					}
					else if (i_args[0] == "/nw")
					{
						startupInfo.LaunchType = DtLaunchType.EditorLaunch;
						startupInfo.CommandType = DtCommandType.Unknown;       // とりあえず起動種別は不明で設定しておく

						// "/nw" needs both the file to import and the new chapter name; with fewer
						// arguments it stays Unknown.
						if (i_args.Length > 2)
						{
							startupInfo.CommandType = DtCommandType.Writer;
							startupInfo.ImportFilePathList.Add(i_args[1]);
							startupInfo.NewChapterName = i_args[2];
						}
					}
					else if (i_args[0] == "/p")
					{
						startupInfo.LaunchType = DtLaunchType.Output;
						startupInfo.CommandType = DtCommandType.Unknown;       // とりあえず起動種別は不明で設定しておく

						if (i_args.Length > 1)
						{
							// Only .iwb or .pdf targets become Print. For example, "/p a.txt"
							// stays Unknown and ends with LaunchType None.
							if (isMatchExtension(i_args[1], ".iwb") || isMatchExtension(i_args[1], ".pdf"))
							{
								startupInfo.CommandType = DtCommandType.Print;
								startupInfo.OpenFilePath = i_args[1];
							}
						}
					}
					else if (i_args[0] == "/pt")
					{
						startupInfo.LaunchType = DtLaunchType.Output;
						startupInfo.CommandType = DtCommandType.Unknown;       // とりあえず起動種別は不明で設定しておく

						if (i_args.Length > 2)
						{
							isPrintToCommnad = true;

							// Example: "/pt jobs.xml P1" fails the .iwb/.pdf test, takes the .xml
							// branch, and yields ImportAndPrint with PrinterName P1 and JobName
							// read from jobs.xml.
							if (isMatchExtension(i_args[1], ".iwb") || isMatchExtension(i_args[1], ".pdf"))
							{
								startupInfo.CommandType = DtCommandType.PrintTo;
								startupInfo.OpenFilePath = i_args[1];
								startupInfo.PrinterName = i_args[2];
							}
							else if (isMatchExtension(i_args[1], ".xml"))
							{
								startupInfo.ImportInformationFilePath = i_args[1];
								startupInfo.CommandType = DtCommandType.ImportAndPrint;
								startupInfo.PrinterName = i_args[2];
								startupInfo.JobName = getJobName(i_args[1]);
							}
						}
					}
					else if (i_args[0] == "/fax")
					{
						startupInfo.LaunchType = DtLaunchType.Output;
						// The licence flag is set as soon as "/fax" is seen, even if the remaining
						// arguments do not form a valid fax command.
						startupInfo.CanIgnoreLicenceCertificationResult = true;
						startupInfo.CommandType = DtCommandType.Unknown;       // とりあえず起動種別は不明で設定しておく

						// "/fax" needs three more arguments: the XML import information file, the
						// printer name and the devmode file path.
						if (i_args.Length > 3)
						{
							if (isMatchExtension(i_args[1], ".xml"))
							{
								startupInfo.ImportInformationFilePath = i_args[1];
								startupInfo.CommandType = DtCommandType.ImportAndFax;
								startupInfo.PrinterName = i_args[2];
								startupInfo.DevmodeFilePath = i_args[3];
								startupInfo.JobName = getJobName(i_args[1]);
							}
						}
					}
					else if (i_args[0] == "/t4")
					{
						// Theferoeからの起動を解析し、起動情報を構築し直します
						// これは新しいコマンド仕様に対応していない昔のTheforeに対するワークアラウンドです
						startupInfo = parseT4CommandLine(startupInfo, i_args);
					}
					else if (i_args[0] == "/jump")
					{
						// ジャップリストから起動
						if (parseJumpListCommandLineFunc != null)
						{
							// The delegate gets the object built so far plus the second argument,
							// and its return value replaces startupInfo.
							if (i_args.Length > 1)
							{
								startupInfo = parseJumpListCommandLineFunc(startupInfo, i_args[1]);
							}
						}
					}
					else
					{
						// オプションの付いていないファイル一式はImport起動とする
						List<string> files = new List<string>();
						// Files are collected only up to the first argument starting with "/".
						// Everything from there on is left to the sub-option passes.
						foreach (var file in i_args)
						{
							if (file.StartsWith("/", StringComparison.CurrentCulture))
							{
								break;
							}

							files.Add(file);
						}

						startupInfo.LaunchType = DtLaunchType.EditorLaunch;
						// This happens when the first argument is an unrecognised switch such as
						// "/foo": no files are collected, so the command is New.
						if (files.Count == 0)
						{
							startupInfo.CommandType = DtCommandType.New;
						}
						else if (files.Count == 1)
						{
							// 拡張子でスイッチ
							if (isMatchExtension(i_args[0], ".iwb"))
							{
								startupInfo.CommandType = DtCommandType.Open;
								startupInfo.OpenFilePath = i_args[0];
							}
							else if (isMatchExtension(i_args[0], ".iwd"))
							{
								startupInfo.CommandType = DtCommandType.ConvertIwd;
								startupInfo.OpenFilePath = i_args[0];
							}
							else
							{
								// Any other single file, including a .pdf, is treated as an
								// Import. "/pdfopen" or "/open" can later turn a lone .pdf into
								// Open.
								startupInfo.CommandType = DtCommandType.Import;
								startupInfo.ImportFilePathList.Add(i_args[0]);
							}
						}
						else
						{
							startupInfo.CommandType = DtCommandType.Import;
							foreach (var file in files)
							{
								startupInfo.ImportFilePathList.Add(file);
							}
						}
					}
				}

				// サブコマンドオプションを解析し、起動情報に詰める
				parseCommandLineSubOption(i_args, isPrintToCommnad, startupInfo);

				// サブコマンドオプション解析後に、起動情報にサポートされていないオプションを指示していないかを確認する
				parseCommandLineSubOptionCheck(i_args, startupInfo);

				// Whatever each branch set earlier, LaunchType is decided only by the final
				// CommandType. Unknown and any unlisted value give None.
				switch (startupInfo.CommandType)
				{
					case DtCommandType.New:
					case DtCommandType.Open:
					case DtCommandType.ConvertIwd:
					case DtCommandType.Import:
					case DtCommandType.Writer:
						startupInfo.LaunchType = DtLaunchType.EditorLaunch;
						break;
					case DtCommandType.Print:
					case DtCommandType.PrintTo:
					case DtCommandType.ImportAndFax:
					case DtCommandType.ImportAndPrint:
						startupInfo.LaunchType = DtLaunchType.Output;
						break;
					default:
						startupInfo.LaunchType = DtLaunchType.None;
						break;
				}

				// Copied last so it reflects changes made by the sub-option pass, such as Import
				// becoming Open for a PDF.
				startupInfo.OriginalCommandType = startupInfo.CommandType;
			}
			catch (OutOfMemoryException e)
			{
				CDtDefines.Logger.LogErrorException(e);

				if (startupInfo == null)
				{
					startupInfo = new CDtStartupInformation();
				}

				// Setting Unknown before rethrowing means the finally log records a failed parse.
				// The caller receives only the exception.
				startupInfo.CommandType = DtCommandType.Unknown;
				throw;
			}
			catch (Exception e)
			{
				CDtDefines.Logger.LogErrorException(e);

				if (startupInfo == null)
				{
					startupInfo = new CDtStartupInformation();
				}

				startupInfo.CommandType = DtCommandType.Unknown;
				throw;
			}
			finally
			{
				// On the success path startupInfo is never null. This guards the logging below
				// when an exception was thrown before the object was created.
				startupInfo = startupInfo ?? new CDtStartupInformation();

				CDtDefines.Logger.LogCommand(
					"CDtStartupInformation." + CIwLogger.GetMethodName("ParseCommandLine"),
					"{0},{1}",
					startupInfo.LaunchType,
					startupInfo.CommandType);

				CDtDefines.Logger.LogFunctionEnd(
					MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
					"Result1 = {0} : Result2 = {1} : Result3 = {2}",
					startupInfo.LaunchType.ToString(),
					startupInfo.OpenFilePath,
					startupInfo.CommandType);
			}

			return startupInfo;
		}

		/// <summary>コマンドラインのサブオプションを解析する</summary>
		/// <param name="i_args">起動コマンド</param>
		/// <param name="i_isPrintToCommnad">PrintToコマンド</param>
		/// <param name="io_startupInformation">アプリケーションの起動に必要な情報</param>
		private static void parseCommandLineSubOption(string[] i_args, bool i_isPrintToCommnad, CDtStartupInformation io_startupInformation)
		{
			// Unknown commands skip every sub-option, so "/printer" and similar switches have no
			// effect on an unparsed command.
			if (io_startupInformation.CommandType == DtCommandType.Unknown)
			{
				return;
			}

			string optionParameter = string.Empty;

			// サブオプションを解析します
			// プリンタ指定
			optionParameter = getOptionParameter("/printer", i_args);
			if (optionParameter != null)
			{
				// This overrides any printer already taken from the "/pt" or "/fax" positional
				// arguments.
				io_startupInformation.PrinterName = optionParameter;
			}

			// テンプレート名
			optionParameter = getOptionParameter("/template", i_args);
			if (optionParameter != null)
			{
				io_startupInformation.PrintTemplateName = optionParameter;

				// Only a "/pt" command with at least three arguments, combined with "/template",
				// lifts the licence check.
				if (i_isPrintToCommnad == true)
				{
					// PrintTo起動の際にテンプレート名が指定されている場合は
					// Directカメラ起動のみとし、他はBinderで開くシーケンスのみのため
					// ライセンス認証される前にショートカットに対する印刷機能を実行するためにライセンス認証の判定結果を無視してもらう
					io_startupInformation.CanIgnoreLicenceCertificationResult = true;
				}
			}

			// 送信先アドレス帳ファイルパス（デフォルト）
			optionParameter = getOptionParameter("/defaultfaxaddress", i_args);
			if (optionParameter != null)
			{
				io_startupInformation.DefaultFaxAddressFilePath = optionParameter;
			}

			// 送信先アドレス帳ファイルパス
			optionParameter = getOptionParameter("/faxaddress", i_args);
			if (optionParameter != null)
			{
				io_startupInformation.FaxAddressFilePath = optionParameter;
			}

			// ライブラリ位置
			optionParameter = getOptionParameter("/librarypath", i_args);
			if (optionParameter != null)
			{
				var libraryFileData = new CDtLibraryFileData();
				libraryFileData.Locations.Add(optionParameter);
				// Example: "/librarypath X" wraps X as the single location in a library file data
				// object and replaces any DMSFileData already set.
				io_startupInformation.DMSFileData = CDtDMSFileData.CreateInstance(libraryFileData);
			}

			// ジョブ名
			optionParameter = getOptionParameter("/jobname", i_args);
			if (optionParameter != null)
			{
				io_startupInformation.JobName = optionParameter;
			}

			// 印刷部数
			optionParameter = getOptionParameter("/printnum", i_args);
			if (optionParameter != null)
			{
				// A non-numeric value makes Convert.ToInt32 throw a FormatException, which reaches
				// ParseCommandLine's catch, is logged and rethrown.
				io_startupInformation.Copies = Convert.ToInt32(optionParameter, CultureInfo.InvariantCulture);
			}

			// A string array implements IList<string>, so IndexOf finds the exact switch text with
			// case-sensitive matching.
			IList<string> options = i_args;
			// 読み取り専用
			int index = options.IndexOf("/r");
			if (index != -1)
			{
				io_startupInformation.ReadOnly = true;
			}

			// モード
			index = options.IndexOf("/mode");
			if (index != -1)
			{
				optionParameter = getOptionParameter("/mode", i_args);
				// Only the lowercase words "binder" and "annotation" are recognised. Any other
				// value leaves StartModeKey unchanged.
				if (optionParameter.Equals("binder"))
				{
					io_startupInformation.StartModeKey = "Binder";
				}
				else if (optionParameter.Equals("annotation"))
				{
					io_startupInformation.StartModeKey = "Annotation";
				}
			}

			// pdf ファイルのオープン
			index = options.IndexOf("/pdfopen");
			// "/pdfopen" and "/open" have the same effect.
			if (index != -1 || options.IndexOf("/open") != -1)
			{
				// pdf ファイルの Import の場合は、Open に変更する
				if (io_startupInformation.CommandType == DtCommandType.Import)
				{
					// The conversion applies only to a single-file Import of a .pdf. That file
					// moves from the import list to OpenFilePath and opens in Annotation mode.
					if (io_startupInformation.ImportFilePathList.Count == 1)
					{
						string opeFile = io_startupInformation.ImportFilePathList[0];
						if (isMatchExtension(opeFile, ".pdf"))
						{
							io_startupInformation.CommandType = DtCommandType.Open;
							io_startupInformation.OpenFilePath = opeFile;
							io_startupInformation.ImportFilePathList.Clear();
							io_startupInformation.StartModeKey = "Annotation";
						}
					}
				}
			}

			// ImportAndPrint の場合のサイレント印刷
			if (io_startupInformation.CommandType == DtCommandType.ImportAndPrint)
			{
				// The cancel event name is the argument after "/silentprint", or null if
				// "/silentprint" is the last argument.
				if (i_args.Contains("/silentprint"))
				{
					io_startupInformation.IsSilentPrint = true;
					io_startupInformation.SilentPrintCancelEventName = getOptionParameter("/silentprint", i_args);
				}
			}
		}

		/// <summary>コマンドラインのサブオプション判定を行います。</summary>
		/// <param name="i_args">起動コマンド</param>
		/// <param name="io_startupInformation">アプリケーションの起動に必要な情報</param>
		private static void parseCommandLineSubOptionCheck(string[] i_args, CDtStartupInformation io_startupInformation)
		{
			if (io_startupInformation.CommandType == DtCommandType.Unknown)
			{
				return;
			}

			// インポートファイルを削除するか
			if (i_args.Contains("/deleteimportfiles"))
			{
				// "/deleteimportfiles" counts only for the three import commands. For Open, Print
				// and the others it is ignored.
				if (io_startupInformation.CommandType == DtCommandType.Import
					|| io_startupInformation.CommandType == DtCommandType.ImportAndPrint
					|| io_startupInformation.CommandType == DtCommandType.ImportAndFax)
				{
					io_startupInformation.IsDeleteImportFiles = true;
				}
			}

			// アノテーション付き印刷を印刷しないか
			if (i_args.Contains("/unprintannotation"))
			{
				// Unlike the delete flag, this applies to any command that is not Unknown.
				io_startupInformation.UnPrintAnnotation = true;
			}
		}

		/// <summary>公文書管理システムからの解析</summary>
		/// <param name="startupInformation">アプリケーションの起動に必要な情報</param>
		/// <param name="i_args">起動コマンド</param>
		/// <returns>アプリケーションの起動に必要な情報</returns>
		private static CDtStartupInformation parseT4CommandLine(CDtStartupInformation startupInformation, string[] i_args)
		{
			// The second argument is passed to the Therefore settings manager. A bare "/t4" makes
			// i_args[1] throw, and ParseCommandLine logs and rethrows that exception.
			var t4SettingsManager = new CDtThereforeSettingsManager(i_args[1]);
			if (t4SettingsManager.LaunchType == DtT4LaunchType.Open)
			{
				startupInformation.CommandType = DtCommandType.Open;
				startupInformation.OpenFilePath = t4SettingsManager.OpenInfo.OpenFilePath;
				// The Therefore document, category and root folder are kept as DMS file data so
				// they travel with the file being opened.
				startupInformation.DMSFileData = CDtDMSFileData.CreateInstance(
					new CDtT4FileData(
						t4SettingsManager.OpenInfo.DocumentID,                                    // ドキュメントID
						t4SettingsManager.OpenInfo.OpenFilePath,                                  // 編集対象ファイルのパス
						t4SettingsManager.OpenInfo.CategoryID,                                    // カテゴリーID
						t4SettingsManager.OpenInfo.CategoryName,                                  // カテゴリー名
						t4SettingsManager.RootFolderPath));                                       // ルートフォルダパス
				startupInformation.ReadOnly = t4SettingsManager.OpenInfo.ReadOnly;
				// A PDF opened from Therefore starts in Annotation mode, matching the "/pdfopen"
				// handling.
				if (startupInformation.OpenFilePath.IsMatchExtension(".pdf"))
				{
					startupInformation.StartModeKey = "Annotation";
				}
			}
			else
			{
				startupInformation.CommandType = DtCommandType.Import;
				// The Therefore import path always deletes its import files, with or without
				// "/deleteimportfiles".
				startupInformation.IsDeleteImportFiles = true;
				startupInformation.T4ImportRootFolderPath = t4SettingsManager.RootFolderPath;
				// The list is replaced instead of appended to, so it holds only the files the
				// settings manager reports.
				startupInformation.ImportFilePathList = new Collection<string>(t4SettingsManager.ImportFilePathList);
			}

			return startupInformation;
		}

		/// <summary>拡張子マッチ判定の実装を別クラスに処理を依頼する</summary>
		/// <param name="i_filePath">ファイルパス</param>
		/// <param name="i_extension">拡張子</param>
		/// <returns>マッチすればtrue</returns>
		private static bool isMatchExtension(string i_filePath, string i_extension)
		{
			// 過去の互換性のために別クラスにて拡張メソッドで処理
			return CDtExtensions.IsMatchExtension(i_filePath, i_extension);
		}

		/// <summary>Xmlからジョブ名を取得する</summary>
		/// <param name="i_filePath">XMLファイルパス</param>
		/// <returns>ジョブ名</returns>
		private static string getJobName(string i_filePath)
		{
			string jobName = null;
			XmlTextReader xmlReader = null;

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_filePath);

				// A missing file is not an error: the method returns null and JobName stays null.
				if (File.Exists(i_filePath) == true)
				{
					xmlReader = new XmlTextReader(i_filePath);
					// With no resolver, the reader does not load external DTDs or entities that
					// the XML file refers to.
					xmlReader.XmlResolver = null;

					// The loop reads the whole document, so if several JobName elements exist the
					// last one wins.
					while (xmlReader.Read())
					{
						if (xmlReader.NodeType == XmlNodeType.Element)  // if node.
						{
							if (xmlReader.Name == CDtImportInfoFileDefines.JOB_NAME)
							{
								// ReadString returns the element's text content.
								jobName = xmlReader.ReadString();
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				// Read and parse errors are logged and rethrown. They reach ParseCommandLine,
				// which rethrows them as well.
				CDtDefines.Logger.LogErrorException(e);
				throw;
			}
			finally
			{
				if (xmlReader != null)
				{
					// The reader is closed on both success and failure, which releases the file
					// handle.
					xmlReader.Close();
				}

				CDtDefines.Logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "Return = {0}", jobName);
			}

			return jobName;
		}

		/// <summary>「/xxxx Parameter」形式の 「Parameter」を文字列配列から取得する</summary>
		/// <param name="i_optionSwitch">指定キー</param>
		/// <param name="i_parameterList">指定文字列配列</param>
		/// <returns>取得したパラメータ。見つからない場合は null が返る。</returns>
		private static string getOptionParameter(string i_optionSwitch, IList<string> i_parameterList)
		{
			string optionParameter = null;

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(
					"CDtFileProcessor." + MethodInfo.GetCurrentMethod().Name,
					"Argument1 = {0} : Argument2 = {1}",
					i_optionSwitch,
					i_parameterList);

				// The search uses an exact, case-sensitive match and stops at the first occurrence
				// of the switch.
				int index = i_parameterList.IndexOf(i_optionSwitch);

				if (index > -1)
				{
					// スイッチが見つかった。
					if ((index + 1) < i_parameterList.Count)
					{
						// 次パラメータが存在
						optionParameter = i_parameterList[index + 1];
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(
					"CDtFileProcessor." + MethodInfo.GetCurrentMethod().Name,
					"Return = {0}",
					optionParameter);
			}

			return optionParameter;
		}

		/// <summary>インポート情報ファイル内の定数</summary>
		private static class CDtImportInfoFileDefines
		{
			// インポートファイル用の要素
			#region Elements

			/// <summary>バインダ編集情報</summary>
			public const string BINDER_EDITOR = "BinderEditor";

			/// <summary>インポートファイルリスト</summary>
			public const string IMPORT_ITEM_LIST = "ImportItemList";

			/// <summary>インポート情報</summary>
			public const string ITEM = "Item";

			/// <summary>ジョブ名</summary>
			public const string JOB_NAME = "JobName";

			#endregion
		}
	}
}
