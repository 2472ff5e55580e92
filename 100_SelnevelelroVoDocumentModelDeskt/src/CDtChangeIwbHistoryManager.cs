/*
 * Counts change events that touch document print settings, in addition to the change history kept
 * by the base manager. UpdateHistory first lets the base record the event. Then, only for
 * CDtChangeIwbEventArgs, it checks the event's print settings: if any of its three change lists is
 * non-empty, the counter goes up by one. The counter is read and written only under
 * ChangedCountLockObject. When it reaches ulong.MaxValue, it wraps to 0 with a warning instead of
 * overflowing.
 */
using Selnevel.elroVo.DocumentModel.Common;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler
{
	/// <summary>
	/// IWB変更履歴を操作するクラスです。
	/// </summary>
	internal class CDtChangeIwbHistoryManager : CDtChangeHistoryManager
	{
		#region 定数

		private const string LOG_CLASS_NAME = "CDtChangeIwbHistoryManager";

		#endregion

		#region フィールド

		/// <summary>
		/// Number of events whose print settings carried changes; starts at 0 and is guarded by
		/// ChangedCountLockObject.
		/// </summary>
		private ulong m_documentPrintSettingsChangedCount;

		#endregion

		#region コンストラクタ/デストラクタ

		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		private CDtChangeIwbHistoryManager()
		{
			return;
		}

		/// <summary>
		/// 引数を指定して、インスタンスを初期化します。
		/// </summary>
		/// <param name="i_changeHistoryManager">変更履歴を管理するクラスです。</param>
		/// <exception cref="ArgumentNullException">
		/// 引数i_changeHistoryManagerがnullのときにスローされます。
		/// </exception>
		public CDtChangeIwbHistoryManager(
			CDtChangeHistoryManager i_changeHistoryManager)
			: base(i_changeHistoryManager)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtChangeIwbHistoryManager.CDtChangeIwbHistoryManager", "Argument1 = {0}", i_changeHistoryManager);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtChangeIwbHistoryManager.CDtChangeIwbHistoryManager");
			}
		}

		#endregion

		#region IDtChangeHistoryManagerメソッドの実装

		/// <summary>
		/// 変更履歴を更新します。
		/// </summary>
		/// <param name="i_changeEventArgs">イベントの状態を格納した引数です。</param>
		/// <exception cref="ArgumentNullException">
		/// 引数i_changeEventArgsがnullのときにスローされます。
		/// </exception>
		public override void UpdateHistory(CDtChangeEventArgs i_changeEventArgs)
		{
			try
			{
				// The base history is updated before the print-settings count, so a failure in the
				// base leaves the counter unchanged; any exception is logged and rethrown as is.
				base.UpdateHistory(i_changeEventArgs);

				// Other event argument types update only the base history and leave the
				// print-settings counter untouched.
				CDtChangeIwbEventArgs event_args = i_changeEventArgs as CDtChangeIwbEventArgs;
				if (event_args != null)
				{
					setDocumentPrintSettingsChangedCount(event_args.DocumentPrintSettings);
				}
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}
		}

		#endregion

		#region メソッド

		/// <summary>
		/// ドキュメント印刷設定に関する変更カウントを返します。
		/// </summary>
		/// <returns>ドキュメント印刷設定に関する変更カウント数を返します。</returns>
		public ulong GetDocumentPrintSettingsChangedCount()
		{
			ulong documentPrintSettingsChangedCount = 0;

			// Reading under the same lock as the writer keeps the 64-bit value consistent even
			// where a ulong read is not atomic.
			lock (ChangedCountLockObject)
			{
				documentPrintSettingsChangedCount = this.m_documentPrintSettingsChangedCount;
			}

			return documentPrintSettingsChangedCount;
		}

		/// <summary>
		/// オブジェクトの文字列表記を返します。
		/// </summary>
		/// <returns>オブジェクトの文字列表記を返します。</returns>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Use CIwToStringFormatter.")]
		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder();
			// Only the base representation is written; the print-settings counter is not included.
			stringBuilder.Append("Base: ").Append(base.ToString());

			return stringBuilder.ToString();
		}

		/// <summary>
		/// ドキュメント印刷設定に関する変更カウントを更新します。
		/// </summary>
		/// <param name="i_documentPrintSettings">ドキュメント印刷設定。</param>
		private void setDocumentPrintSettingsChangedCount(CDtChangeIwbEventArgs.CDtPrintSettings i_documentPrintSettings)
		{
			// Null settings count as no change.
			if (i_documentPrintSettings != null)
			{
				bool isChanged = false;

				if (i_documentPrintSettings.UpdateAlternativeList != null
					&& i_documentPrintSettings.UpdateAlternativeList.Count > 0)
				{
					isChanged = true;
				}

				// Once one list is found non-empty, the later checks are skipped, so one event
				// adds at most 1 however many lists have entries.
				if (!isChanged
					&& i_documentPrintSettings.ChangedAttributeList != null
					&& i_documentPrintSettings.ChangedAttributeList.Count > 0)
				{
					isChanged = true;
				}

				if (!isChanged
					&& i_documentPrintSettings.IsValidAttributeList != null
					&& i_documentPrintSettings.IsValidAttributeList.Count > 0)
				{
					isChanged = true;
				}

				if (isChanged)
				{
					lock (ChangedCountLockObject)
					{
						// Wrapping before the increment keeps the checked block from ever
						// overflowing: a count of 18446744073709551615 becomes 0 rather than
						// throwing.
						if (this.m_documentPrintSettingsChangedCount == ulong.MaxValue)
						{
							CDtDefines.LOGGER.LogWarning("ドキュメント印刷設定の更新履歴が上限を超えました。");
							this.m_documentPrintSettingsChangedCount = 0;
							return;
						}

						checked
						{
							this.m_documentPrintSettingsChangedCount++;
						}
					}
				}
			}
		}

		#endregion
	}
}
