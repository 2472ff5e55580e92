/*
 * Keeps the status bar's output paper size text and output copy count, plus an enabled flag for
 * each, in step with the binder document. IsUpdateNecessary filters change events by flag bits,
 * Update picks whether to force the refresh, and both Update and InitializeData go through
 * updateAll. Each refresh reads from the facade access agent of the shared binder status view
 * model, skips reading while an import runs unless forced, and disables the values in protection
 * mode. The size name comes from a static resource-key table for mixed paper IDs, from the
 * print-settings paper size choices, or, for match-original size, from the paper IDs the document
 * uses.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Common.PaperUtility;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel
{
	/// <summary>
	/// ステータスバーViewModelクラス.
	/// </summary>
	internal class CDtStatusbarViewModel : CDtChangedNotifyHandleViewModel
	{
		/// <summary>ログ出力用クラス名.</summary>
		private const string LOG_CLASS_NAME = "CDtStatusbarViewModel";

		/// <summary>出力用紙サイズが格納される属性のフラグ.</summary>
		private const int OUTPUT_PAPER_SIZE_ATTRIBUTE_FLAGS = 31;

		/// <summary>出力用紙サイズを格納する変数.</summary>
		private string _outputPaperSize;

		/// <summary>有効フラグ用変数(Size).</summary>
		private bool _isEnabledOutputPaperSize = true;

		/// <summary>有効フラグ用変数(Count).</summary>
		private bool _isEnabledOutputPaperCount = true;

		/// <summary>
		/// 用紙サイズ名称取得用キー：混載用紙.
		/// </summary>
		private static SortedList<int, string> s_mixedPaperResourceKeys = null;

		/// <summary>ロックオブジェクト.</summary>
		private static object s_lockObject = new object();

		/// <summary>
		/// 出力用紙サイズ情報を取得または設定.
		/// </summary>
		public string OutputPaperSize
		{
			get
			{
				return this._outputPaperSize;
			}

			set
			{
				// Ordinal string comparison, so the change notification fires only when the text
				// really differs; null and empty count as different values.
				if (!string.Equals(this._outputPaperSize, value))
				{
					this._outputPaperSize = value;
					this.NotifyPropertyChanged("OutputPaperSize");
				}
			}
		}

		/// <summary>
		/// 出力用紙サイズ情報の有効フラグを取得または設定.
		/// </summary>
		public bool IsEnabledOutputPaperSize
		{
			get
			{
				return this._isEnabledOutputPaperSize;
			}

			set
			{
				// Only a real change raises the notification, so repeated refreshes with the same
				// state stay silent for bindings.
				if (!object.Equals(this._isEnabledOutputPaperSize, value))
				{
					this._isEnabledOutputPaperSize = value;

					this.NotifyPropertyChanged("IsEnabledOutputPaperSize");
				}
			}
		}

		/// <summary>出力部数を格納する変数</summary>
		private int _outputPaperCount;

		/// <summary>出力部数情報を取得または設定.</summary>
		public int OutputPaperCount
		{
			get
			{
				return this._outputPaperCount;
			}

			set
			{
				// Same guard as the other setters: an unchanged count raises no notification.
				if (this._outputPaperCount != value)
				{
					this._outputPaperCount = value;
					this.NotifyPropertyChanged("OutputPaperCount");
				}
			}
		}

		/// <summary>出力部数情報の有効フラグを取得、設定を行います。</summary>
		public bool IsEnabledOutputPaperCount
		{
			get
			{
				return this._isEnabledOutputPaperCount;
			}

			set
			{
				if (!object.Equals(this._isEnabledOutputPaperCount, value))
				{
					this._isEnabledOutputPaperCount = value;

					this.NotifyPropertyChanged("IsEnabledOutputPaperCount");
				}
			}
		}

		/// <summary>
		/// デフォルトコンストラクタを非公開化.
		/// </summary>
		private CDtStatusbarViewModel()
			: this(null)
		{
		}

		/// <summary>
		/// コンストラクタ.
		/// ステータスバー情報を初期化します。
		/// </summary>
		/// <param name="i_binderStatusViewModel">ステータスビューモデル管理クラス</param>
		public CDtStatusbarViewModel(CDtBinderStatusViewModel i_binderStatusViewModel)
			: base(i_binderStatusViewModel)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(
					"CDtStatusbarViewModel.CDtStatusbarViewModel",
					"Argument1 = {0}",
					i_binderStatusViewModel);
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd("CDtStatusbarViewModel.CDtStatusbarViewModel");
			}
		}



		/// <summary>
		/// 文字列表現を取得.
		/// </summary>
		/// <returns>オブジェクトの文字列表現</returns>
		public override string ToString()
		{
			var ret = new System.Text.StringBuilder();
			ret.Append("Base: ").Append(base.ToString());
			ret.Append(" OutputPaperSize: ").Append(this.OutputPaperSize);
			ret.Append(" OutputPaperCount: ").Append(this.OutputPaperCount);
			return ret.ToString();
		}

		/// <summary>
		/// 更新が必要.
		/// 判定:CDtChangeEventArgs.ChangedSettingFlagsの中身に
		///      出力用紙サイズが格納される属性が含まれる場合,true
		/// </summary>
		/// <param name="i_args">変更イベント引数</param>
		/// <returns>更新が必要な場合、true</returns>
		protected override bool IsUpdateNecessary(CDtBinderChangeEventArgs i_args)
		{
			bool ret = false;
			// Any shared bit between the event flags and the constant counts as relevant. For
			// example, flags 4 give 31 & 4 = 4, so the method returns true; flags 32 give 0, so it
			// returns false. A null argument also yields false.
			if ((i_args != null)
				&& (OUTPUT_PAPER_SIZE_ATTRIBUTE_FLAGS & (int)i_args.ChangedSettingFlags) != 0)
			{
				ret = true;
			}

			return ret;
		}

		/// <summary>
		/// 用紙サイズの表示を更新.
		/// </summary>
		/// <param name="i_args">変更イベント引数</param>
		protected override void Update(CDtBinderChangeEventArgs i_args)
		{
			bool forcedUpdateFlag = false;
			// Any import mode other than None forces the refresh, which makes the update methods
			// read values even while the import processor reports that it is importing.
			if (i_args != null && i_args.ImportMode != DtImportMode.None)
			{
				forcedUpdateFlag = true;
			}

			// Both the forced and the normal path refresh size and count together; this method has
			// no separate path for either value.
			updateAll(forcedUpdateFlag);
		}

		/// <summary>
		/// データを初期化.
		/// </summary>
		protected override void InitializeData()
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtStatusbarViewModel.InitializeData");
				// The base data is set up first so the facade access agent and the status view
				// model are ready before updateAll reads from them.
				base.InitializeData();
				updateAll(false);
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtStatusbarViewModel.InitializeData");
			}
		}

		/// <summary>
		/// 全ての更新を呼び出す
		/// </summary>
		/// <param name="i_isForcedUpdate">強制更新フラグ</param>
		private void updateAll(bool i_isForcedUpdate)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(
					"CDtStatusbarViewModel.updateAll",
					"Argument1 = {0}",
					i_isForcedUpdate);

				// Size runs before count. If getOutputPaperSizeName throws because no name was
				// found, the exception leaves updateAll and the count update does not run.
				updateOutputPaperSize(i_isForcedUpdate);
				updateOutputPaperCount(i_isForcedUpdate);
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtStatusbarViewModel.updateAll");
			}
		}

		/// <summary>
		/// 出力部数を更新.
		/// </summary>
		/// <param name="i_isForcedUpdate">強制更新フラグ</param>
		private void updateOutputPaperCount(bool i_isForcedUpdate)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(
					"CDtStatusbarViewModel.updateOutputPaperCount",
					"Argument1 = {0}",
					i_isForcedUpdate);

				// While an import runs and the call is not forced, the count and its enabled flag
				// keep their last values; unlike the size, the count is not cleared.
				if (i_isForcedUpdate ||
					!this.BinderStatusViewModel.CommonStatusViewModel.ImportProcessor.IsImporting)
				{
					// 出力用紙部数の取得
					this.OutputPaperCount = this.BinderStatusViewModel.GetFacadeAccessAgent().GetOutputPaperCount();

					// プロテクションモード
					if (!this.BinderStatusViewModel.ProtectionMode)
					{
						// The enabled flag is the inverse of ProtectionMode, so in protection mode
						// the count stays visible but disabled.
						this.IsEnabledOutputPaperCount = true;
					}
					else
					{
						this.IsEnabledOutputPaperCount = false;
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtStatusbarViewModel.updateOutputPaperCount");
			}
		}

		/// <summary>
		/// 出力用紙サイズを更新.
		/// </summary>
		/// <param name="i_isForcedUpdate">強制更新フラグ</param>
		private void updateOutputPaperSize(bool i_isForcedUpdate)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(
					"CDtStatusbarViewModel.updateOutputPaperSize",
					"Argument1 = {0}",
					i_isForcedUpdate);
				// Same import guard as the count. When it blocks, the else branch blanks the size
				// text instead of leaving the old name.
				if (i_isForcedUpdate ||
					!this.BinderStatusViewModel.CommonStatusViewModel.ImportProcessor.IsImporting)
				{
					// 出力用紙サイズの取得
					this.OutputPaperSize = this.getOutputPaperSizeName();

					// プロテクションモード
					if (!this.BinderStatusViewModel.ProtectionMode)
					{
						this.IsEnabledOutputPaperSize = true;
					}
					else
					{
						this.IsEnabledOutputPaperSize = false;
					}
				}
				else
				{
					// Blanking the size text during an import keeps the bar from showing a name
					// for the document being replaced.
					this.OutputPaperSize = string.Empty;
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtStatusbarViewModel.updateOutputPaperSize");
			}
		}

		/// <summary>
		/// 出力用紙サイズの名称を取得.
		/// 取得できない場合、例外.
		/// </summary>
		/// <returns>出力用紙サイズ名</returns>
		public string getOutputPaperSizeName()
		{
			string ret = string.Empty;
			try
			{
				CDtDefines.Logger.LogFunctionStart("CDtStatusbarViewModel.getOutputpaperSizeName");

				// The PaperSize document attribute is read as an int; its value decides whether
				// the name comes from the fixed-size path or the match-original path.
				int paperSizeID = (int)this.BinderStatusViewModel.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.PaperSize);
				// Any ID other than MatchOriginalSize, including the negative mixed-paper IDs,
				// goes down the fixed-size path.
				if (paperSizeID != (int)DtPaperSize.MatchOriginalSize)
				{
					ret = getFixedFromSizePaperName(paperSizeID);
				}
				else
				{
					ret = getMatchOriginalSizePaperName();
				}

				// 正しく名称が取得できなかった場合、例外
				if (string.IsNullOrEmpty(ret))
				{
					// Both helpers return an empty string on failure instead of throwing, so this
					// is the single point that turns a missing name into an exception for
					// updateAll.
					throw new InvalidOperationException("用紙サイズ名称の取得に失敗しました.");
				}
			}
			finally
			{
				// Sits in finally, so the return value is logged even when the exception above is
				// thrown; in that case it logs the empty string.
				CDtDefines.Logger.LogFunctionEnd("CDtStatusbarViewModel.getOutputpaperSizeName", "Return = {0}", ret);
			}

			return ret;
		}

		/// <summary>
		/// 用紙サイズ：固定サイズの際の用紙名称を取得.
		/// </summary>
		/// <param name="i_paperSizeID">用紙サイズID</param>
		/// <returns>用紙名称</returns>
		private string getFixedFromSizePaperName(int i_paperSizeID)
		{
			string ret = string.Empty;

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(
					"CDtStatusbarViewModel.getFixedFromSizePaperName",
					"Argument1 = {0}",
					i_paperSizeID);

				// Mixed paper IDs are named through the static key table. All other IDs are looked
				// up among the paper size choices from the print settings.
				if (CDtMixedPaperInformation.IsMixedPaper(i_paperSizeID))
				{
					// The table is built lazily on the first mixed-paper lookup and then shared by
					// every instance.
					initializeMixedPaperResourceKeys();

					// An ID that IsMixedPaper accepts but the table lacks yields an empty name and
					// a warning, and the caller then throws.
					if (s_mixedPaperResourceKeys.ContainsKey(i_paperSizeID))
					{
						// 混載用紙名を解決
						string key = s_mixedPaperResourceKeys[i_paperSizeID];
						// The resource text is the display name; the key only maps the mixed-paper
						// ID to an entry in the resource manager.
						ret = this.BinderStatusViewModel.ResourceManager.FindResource(key).ToString();
					}
					else
					{
						// 用紙IDが混載用紙名の管理リストに含まれない場合、空文字を返す
						CDtDefines.Logger.LogWarning(
							"混載用紙リソースキー一覧に存在しない用紙IDが指定された.");
						ret = string.Empty;
					}
				}
				else
				{
					// On failure the helper has already set ret to empty; the assignment below
					// makes that explicit after logging the warning.
					if (!tryGetPaperNameFromPaperSizeAlternativeItems(i_paperSizeID, out ret))
					{
						// 用紙IDが用紙サイズ選択肢に含まれない場合、空文字を返す
						CDtDefines.Logger.LogWarning("用紙サイズ選択肢に存在しない用紙IDが指定された.");
						ret = string.Empty;
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(
					"CDtStatusbarViewModel.getFixedFromSizePaperName", "Return = {0}", ret);
			}

			return ret;
		}

		/// <summary>
		/// 用紙サイズ：原寸の際の用紙名称を取得.
		/// </summary>
		/// <returns>用紙名称</returns>
		private string getMatchOriginalSizePaperName()
		{
			string ret = string.Empty;

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(
					"CDtStatusbarViewModel.getMatchOriginalSizePaperName");

				// ドキュメントで使用されている用紙IDリストを取得
				ReadOnlyCollection<int> paperIDList =
					this.BinderStatusViewModel.GetFacadeAccessAgent().GetDocumentOutputPaperIDList();

				// 用紙数取得結果が0件ならば原寸の名称を取得
				// 1件以上ならば、用紙IDに対応した用紙サイズ名称を取得し、
				// 複数件ならば「{0}を含む混載指定」(例:A5を含む混載指定)の名称を取得する
				if (0 < paperIDList.Count)
				{
					// paperName holds the first name that resolves; a failed try call resets it to
					// empty, so only a successful lookup or the auto paper leaves it set.
					string paperName = string.Empty;
					// The IDs are walked in list order and the first one that resolves wins. For
					// the list 7, 0, for example, a failed lookup of 7 moves on to 0, which takes
					// the auto-paper branch and ends the loop.
					foreach (int paperID in paperIDList)
					{
						// ID 0 means no output paper is set. It ends the loop whether or not
						// GetPaper returns a paper, so IDs after it are never looked at.
						if (paperID == 0)
						{
							// 出力用紙IDが未設定の場合は、自動用紙を取得し、ループを中断する
							CDtPaper autopaper = CDtOutputPaperMatchingManager.GetPaper(paperID);
							// With a null paper the loop ends with paperName still empty, which
							// falls through to the warning and an empty result.
							if (autopaper == null)
							{
								CDtDefines.Logger.LogWarning(
									"CDtOutputPaperMatchingManager.GetPaperの戻り値がnull.");
								break;
							}

							paperName = autopaper.PaperName;
							break;
						}
						else
						{
							// Stops at the first non-zero ID found among the paper size choices;
							// IDs that are not found leave paperName empty and the loop goes on.
							if (tryGetPaperNameFromPaperSizeAlternativeItems(paperID, out paperName))
							{
								break;
							}
						}
					}

					// The count check below uses the whole list, not just the resolved ID. Two IDs
					// where only the second resolves still produce the mixed wording.
					if (!string.IsNullOrEmpty(paperName))
					{
						// With more than one paper ID in use, the name is placed as {0} in the
						// format string from the resource; with exactly one, the name is shown as
						// is.
						if (1 < paperIDList.Count)
						{
							// The resource text must contain a {0} placeholder; it is formatted
							// with the invariant culture.
							string format =
								this.BinderStatusViewModel.ResourceManager.FindResource(
									"GL_BND_0029_0018").ToString();
							ret =
								string.Format(
									CultureInfo.InvariantCulture,
									format,
									paperName);
						}
						else
						{
							ret = paperName;
						}
					}
					else
					{
						CDtDefines.Logger.LogWarning("用紙サイズ名称が取得できなかった.");
						ret = string.Empty;
					}
				}
				else
				{
					// An empty ID list means the document uses no particular paper, so the name
					// comes from the resource for match-original size.
					ret =
						this.BinderStatusViewModel.ResourceManager.FindResource(
							"PAPERSIZE_MACTCHORIGINALSIZE").ToString();
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(
					"CDtStatusbarViewModel.getMatchOriginalSizePaperName", "Return = {0}", ret);
			}

			return ret;
		}

		/// <summary>
		/// 指定用紙IDから取得可能な用紙名を、用紙サイズを取得
		/// 用紙IDが用紙サイズ選択肢に存在した場合にのみ用紙名を返す
		/// </summary>
		/// <param name="i_paperSizeID">用紙ID</param>
		/// <param name="o_paperName">用紙名</param>
		/// <returns>用紙IDが存在したかどうか</returns>
		private bool tryGetPaperNameFromPaperSizeAlternativeItems(int i_paperSizeID, out string o_paperName)
		{
			bool ret = false;

			// The out value is set to empty first, so callers get an empty string on every failure
			// path, including exceptions.
			o_paperName = string.Empty;

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(
					"CDtStatusbarViewModel.tryGetPaperNameFromPaperSizeAlternativeItems",
					"Argument1 = {0}",
					i_paperSizeID);

				// Gets the paper size choices from the print settings and keeps only those whose
				// ID equals the requested one; several matches are allowed, but only the first is
				// used.
				List<IDtAlternativeItem> alternativeItems =
					this.BinderStatusViewModel.GetFacadeAccessAgent().GetPrintSettingsAlternative(
						DtAlternativeKind.PaperSize).Where((p) => p.ID == i_paperSizeID).ToList();

				// No match leaves the result false and the name empty.
				if (0 < alternativeItems.Count)
				{
					string paperName = alternativeItems[0].Name;

					// A match with a null or empty name counts as not found, so callers never get
					// true together with an empty name.
					if (!string.IsNullOrEmpty(paperName))
					{
						o_paperName = paperName;
						ret = true;
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(
					"CDtStatusbarViewModel.tryGetPaperNameFromPaperSizeAlternativeItems",
					"Return = {0} : Result1 = {1}",
					ret,
					o_paperName);
			}

			return ret;
		}

		/// <summary>
		/// 混載用紙名を解決するリソースキーをリストから初期化.
		/// </summary>
		private static void initializeMixedPaperResourceKeys()
		{
			// The lock keeps concurrent first calls from building the table twice; readers look it
			// up after the lock is released.
			lock (s_lockObject)
			{
				if (s_mixedPaperResourceKeys == null)
				{
					// The keys are the negative mixed-paper IDs that getFixedFromSizePaperName
					// resolves through the resource manager; the table is never changed after it
					// is built.
					s_mixedPaperResourceKeys = new SortedList<int, string>
					{
						{ -1, "PAPERSIZE_MIXEDPAPER_A4A3" },
						{ -2, "PAPERSIZE_MIXEDPAPER_B5B4" },
						{ -3, "PAPERSIZE_MIXEDPAPER_LTR1117" },
						{ -4, "PAPERSIZE_MIXEDPAPER_LTRLGL" }
					};
				}
			}
		}
	}
}
