/*
 * Resolves page-level print settings against the fixed document-level settings, one page at a
 * time. InitializeResolveConflict captures the document's after-settings and the page's before and
 * after settings, marks them read-only, and clones the page's before-settings into a writable
 * working result. The base class's resolve methods then call the overridden hooks here. Those
 * hooks hand the working result by ref to round commands, with the document settings as the
 * trigger. Call InitializeResolveConflict first, then the resolve methods, then
 * InitializeFinished, which unlocks and drops every captured settings object.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Threading;

using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Conflict.Command;
using Selnevel.elroVo.Binder.Device;
using Selnevel.elroVo.Common.PaperUtility;

namespace Selnevel.elroVo.Binder.Conflict
{
	/// ***************************************************************************
	/// <summary>
	/// ページ集合の解決管理クラス (略称 : Conflict=競合)
	/// 端末に依存する属性の解決処理は保持しない.
	/// </summary>
	[SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Conflictは(競合)を示す標準略語です" )]
	internal class CDtResolveConflictPage : CDtResolveConflictBase
	{
		#region - 宣言 -

		/// <summary>クラス名</summary>
		private const string LOG_CLASS_NAME = "CDtResolveConflictPage";
		/// <summary>コンフリクト別名XML定義ファイル名</summary>
		private const string ALTERNATIVE_XML_FILENAME = "ConflictPageFromDocument.xml";

		/// <summary>ドキュメント解決値</summary>
		private IDtPrintSettings m_documentPrintSettings = null;
		/// <summary>ページ解決前の印刷設定</summary>
		private IDtPrintSettings m_changedBeforePagePrintSettings = null;
		/// <summary>ページ解決後の印刷設定</summary>
		private IDtPrintSettings m_changedAfterPagePrintSettings = null;
		/// <summary>ページ集合に対しての解決結果の印刷設定</summary>
		private IDtPrintSettings m_conflictResutPrintSettings = null;

		/// <summary>
		/// ページコンフリクト別名処理クラス
		/// </summary>
		private CDtAttributeAlternativePage PageAlternative
		{
			get
			{
				// The instance is created on first use and kept for the life of this resolver; the
				// check is not guarded by a lock.
				if( null == _pageAlternative )
				{
					_pageAlternative = new CDtAttributeAlternativePage( DefaultSettings );
				}
				return _pageAlternative;
			}
		}
		/// <summary> ページコンフリクト別名処理クラス </summary>
		private CDtAttributeAlternativePage _pageAlternative = null;

		#endregion

		#region - 構築・消滅 -

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_defaultPrintSettings">デフォルト属性値</param>
		/// <param name="i_defaultSettings">運用全機能共通のデフォルト属性値</param>
		/// <param name="i_device">プリンター情報</param>
		/// <param name="i_unmaskAttributes">運用全機能共通のマスク属性解除セット</param>
		public CDtResolveConflictPage
		(
			CDtPrintSettings i_defaultPrintSettings,
			CDtDefaultSettings i_defaultSettings,
			CDtDevice i_device,
			DtCustomUnmaskAttributes i_unmaskAttributes
		)
			: base( i_defaultPrintSettings, i_defaultSettings, i_device, DtAttributeTarget.Page, ALTERNATIVE_XML_FILENAME, i_unmaskAttributes )
		{
		}

		#endregion

		#region - 公開メソッド -

		/// <summary>
		/// 解決対象をセットする
		/// </summary>
		/// <param name="i_customPaperMode">カスタム用紙モード</param>
		/// <param name="i_printMode">プリントモードを</param>
		/// <param name="i_conflictMode">解決モード(分冊⇔ページ集合用)</param>
		/// <param name="i_documentStructure">ドキュメントセット</param>
		/// <param name="i_pageStructure">ページセット</param>
		/// <param name="i_cancelToken">キャンセル</param>
		public void InitializeResolveConflict
		(
			DtCustomPaperMode i_customPaperMode,
			DtPrintMode i_printMode,
			DtConflictMode i_conflictMode,
			CDtStructure i_documentStructure,
			CDtStructure i_pageStructure,
			CancellationToken i_cancelToken
		)
		{
			// The token is stored before it is checked, so a token that is already cancelled
			// throws here before any field of this resolver changes.
			m_cancelToken = i_cancelToken;
			ThrowExceptionIfCancelTokenOn();

			// Nullable page size taken from the page structure; every round command created later
			// receives this value as FirstPageSize.
			m_firstPageSize = i_pageStructure.PaperSize;
			m_customPaperMode = i_customPaperMode;
			m_conflictMode = i_conflictMode;

			// These are the structures' own objects, not copies; marking them read-only keeps the
			// resolution from writing to the caller's settings until InitializeFinished unlocks
			// them.
			m_documentPrintSettings = i_documentStructure.ChangedAfterPrintSettings;
			m_documentPrintSettings.IsReadOnly = true;
			m_changedBeforePagePrintSettings = i_pageStructure.ChangedBeforePrintSettings;
			m_changedBeforePagePrintSettings.IsReadOnly = true;
			m_changedAfterPagePrintSettings = i_pageStructure.ChangedAfterPrintSettings;
			m_changedAfterPagePrintSettings.IsReadOnly = true;

			// The working result starts as a writable copy of the page's before-settings, and
			// every rounding and update step writes into it by ref rather than into the caller's
			// objects.
			m_conflictResutPrintSettings = i_pageStructure.ChangedBeforePrintSettings.Clone();
			m_conflictResutPrintSettings.IsReadOnly = false;

			PrintMode = i_printMode;
		}

		/// <summary>
		/// 解決の初期化完了を通知する
		/// </summary>
		public void InitializeFinished()
		{
			// If the token is cancelled this throws first, leaving the settings still read-only
			// and still referenced.
			ThrowExceptionIfCancelTokenOn();

			// The captured objects belong to the caller's structures, so they are unlocked before
			// the references are dropped; once the fields are null the unlock could no longer
			// reach them.
			m_documentPrintSettings.IsReadOnly = false;
			m_changedBeforePagePrintSettings.IsReadOnly = false;
			m_changedAfterPagePrintSettings.IsReadOnly = false;
			m_conflictResutPrintSettings.IsReadOnly = false;

			// After this, no resolution hook may run, because every hook dereferences these
			// fields.
			m_documentPrintSettings = null;
			m_changedBeforePagePrintSettings = null;
			m_changedAfterPagePrintSettings = null;
			m_conflictResutPrintSettings = null;
		}

		public override CDtConflictResultSet.CDtPrintSettingsConflictResult ResolveConflictAllSettings()
		{
			// An empty result is created up front so that the end log in the finally block always
			// has a value, even when the base call throws.
			CDtConflictResultSet.CDtPrintSettingsConflictResult ls_result = new CDtConflictResultSet.CDtPrintSettingsConflictResult();
			try
			{
				CDtDefines.LOGGER.LogFunctionStart( "CDtResolveConflictPage.ResolveConflictAllSettings" );

				// The base class drives the full resolution and reaches this class only through
				// the overridden hooks below.
				ls_result = base.ResolveConflictAllSettings();
			}
			finally
			{
                // Runs on both success and exception; on exception it logs the empty result
                // created above.
                CDtDefines.LOGGER.LogFunctionEnd( "CDtResolveConflictPage.ResolveConflictAllSettings", "Return = {0}", ls_result );
			}
			return ls_result;
		}

		public override CDtConflictResultSet.CDtPrintSettingsConflictResult ResolveConflictOnlyChangedSettings(CDtBeforeAfterAttributeValue i_changedValue)
		{
			CDtConflictResultSet.CDtPrintSettingsConflictResult ls_result = new CDtConflictResultSet.CDtPrintSettingsConflictResult();
			try
			{
                CDtDefines.LOGGER.LogFunctionStart( "CDtResolveConflictPage.ResolveConflictOnlyChangedSettings", "Argument1 = {0}", (object)i_changedValue );

				// Same wrapper as ResolveConflictAllSettings, but the base resolves only what
				// follows from the given changed value.
				ls_result = base.ResolveConflictOnlyChangedSettings( i_changedValue );
			}
			finally
			{
                CDtDefines.LOGGER.LogFunctionEnd( "CDtResolveConflictPage.ResolveConflictOnlyChangedSettings", "Return = {0}", ls_result );
			}
			return ls_result;
		}

		#endregion

		#region - Objectオーバーライド -

		/// <summary>
		/// フォーマット文字列への変換のオーバーライド
		/// </summary>
		/// <returns>フォーマット文字列</returns>
		public override String ToString()
		{
            return String.Format( CultureInfo.CurrentCulture, "Base: {0}", base.ToString() );
		}

		#endregion

		#region - コンフリクト処理をサブクラスに強制するメソッドのオーバーライド -

		/// <summary>
		/// 変更対象の属性の値を解決後の値にリセットする
		/// </summary>
		protected override void ApplyChangedAfterPrintSettings()
		{
			ThrowExceptionIfCancelTokenOn();
			// The working result and the before-settings become two separate clones of the
			// after-settings, so later edits to the result do not alter the before state the base
			// compares against.
			m_conflictResutPrintSettings = m_changedAfterPagePrintSettings.Clone();
			m_changedBeforePagePrintSettings = m_changedAfterPagePrintSettings.Clone();
		}

		/// <summary>
		///  変更トリガーの属性値を設定する実装ではないため処理なし
		/// </summary>
		/// <param name="i_changedValue">変更属性</param>
		protected override void SetChangedValue( CDtBeforeAfterAttributeValue i_changedValue )
		{
		}

		/// <summary>
		/// 解決済みの印刷設定をリターンする
		/// </summary>
		/// <returns>解決済みの印刷設定</returns>
		protected override IDtPrintSettings GetPrintSettingsWithConflictResult()
		{
			// Returns the working object itself, not a copy, so the caller sees every later change
			// made to it.
			return m_conflictResutPrintSettings;
		}

		/// <summary>
		/// 影響を与える印刷設定の取得
		/// </summary>
		/// <returns>ドキュメントとページの印刷設定を合成した印刷設定</returns>
		protected override IDtPrintSettings GetInfluencePrintSettings()
		{
			ThrowExceptionIfCancelTokenOn();
            // The cancellation check comes before the merge, which combines the page's working
            // result with the document settings into the view used to judge influence.
            return CDtConflictUtility.MergePrintSettings( m_conflictResutPrintSettings, m_documentPrintSettings );
		}

		/// <summary>
		/// 現属性値を、トリガーの属性値の取得リターンする
		/// (ドキュメントの印刷設定の値が、変更前と変更後になる)
		/// </summary>
		/// <param name="i_attributeKey">属性キー</param>
		/// <returns>トリガーの変更前後の属性値</returns>
		protected override CDtBeforeAfterAttributeValue GetTriggerChangedValue( DtAttribute i_attributeKey )
		{
			// The document settings do not change during page resolution, so the before and after
			// values are the same document value; for example, if the document holds value X for
			// the key, this returns (key, X, X).
			object ls_documentAttribute = m_documentPrintSettings.GetValue( i_attributeKey );
			return new CDtBeforeAfterAttributeValue( i_attributeKey, ls_documentAttribute, ls_documentAttribute );
		}

		/// <summary>
		/// トリガーにする印刷設定の取得
		/// </summary>
		/// <returns>トリガーの印刷設定</returns>
		protected override IDtPrintSettings GetTriggerPrintSettings()
		{
			// The trigger and the document settings are the same object, so page resolution is
			// always driven by the document values.
			return m_documentPrintSettings;
		}

		/// <summary>
		/// ドキュメントの印刷設定の取得
		/// </summary>
		/// <returns>ドキュメントの印刷設定</returns>
		protected override IDtPrintSettings GetDocumentPrintSettings()
		{
			return m_documentPrintSettings;
		}
		/// <summary>
		/// 変更前の印刷設定の取得
		/// </summary>
		/// <returns>変更前の印刷設定</returns>
		protected override IDtPrintSettings GetChangedBeforePrintSettings()
		{
			// After ApplyChangedAfterPrintSettings has run, this is the clone of the
			// after-settings rather than the caller's object.
			return m_changedBeforePagePrintSettings;
		}

		/// <summary>
		/// 指定の属性の値の丸め処理を実行する
		/// </summary>
		/// <param name="i_roundArguments">丸め処理の引数</param>
		[SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes" )]
		protected override void RoundAttributeValue( CDtRoundArguments i_roundArguments )
		{
			try
			{
				// A null command means the attribute has no page rounding rule, and the method
				// then does nothing.
				CDtRoundCommand ls_roundCommand = GetRoundCommand( i_roundArguments.TargetAttributeID );
				if( null != ls_roundCommand )
				{
					// The command is set up from this resolver's state before each call, so it
					// rounds with the current page size, change history and modes.
					ls_roundCommand.FirstPageSize = m_firstPageSize;
					ls_roundCommand.ChangedHistory = i_roundArguments.ChangedAttributeHistory;
					ls_roundCommand.PrintMode = PrintMode;
					ls_roundCommand.CustomPaperMode = m_customPaperMode;
					ls_roundCommand.ConflictMode = m_conflictMode;

					// Cancellation is checked after setup and before anything is written to the
					// working result.
					ThrowExceptionIfCancelTokenOn();

					try
					{
						// The working result is passed by ref, so if the command replaces the
						// object the field holds the new one afterwards.
						ls_roundCommand.RoundPageValueByDocuemntAttributeModification( i_roundArguments.TriggerAttributeData, m_documentPrintSettings, ref m_conflictResutPrintSettings );
					}
					catch( System.Exception )
					{
						// ラウンド処理の過程でエラーが発生した場合に詳細な情報を記録する。
                        CDtDefines.LOGGER.LogError("CDtResolveConflictPage.RoundAttributeValueメソッドでエラーが発生しました。パラメータ:{0}", i_roundArguments);
                        // The failure is logged with the full round arguments first, then rethrown
                        // with its stack intact so the base resolution stops.
                        throw;
					}
				}
			}
			finally
			{
			}
		}

		/// <summary>
		/// 指定の属性の値が、端末の機能に従うように、丸め処理を実行する
		/// </summary>
		/// <param name="i_attribute">端末の機能に従わせる属性</param>
		[SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes" )]
		protected override void RoundAttributeValueDeviceCapablity( DtAttribute i_attribute )
		{
			try
			{
				// Same pattern as RoundAttributeValue, but no change history is set, because this
				// rounding depends only on device capability.
				CDtRoundCommand ls_roundCommand = GetRoundCommand( i_attribute );
				if( null != ls_roundCommand )
				{
					ls_roundCommand.FirstPageSize = m_firstPageSize;
					ls_roundCommand.PrintMode = PrintMode;
					ls_roundCommand.CustomPaperMode = m_customPaperMode;
					ls_roundCommand.ConflictMode = m_conflictMode;

					ThrowExceptionIfCancelTokenOn();
					try
					{
						// The page alternative list is created on first use here and is the only
						// place this resolver passes it to a command.
						ls_roundCommand.RoundPageValueByNonDeviceCapability( PageAlternative, m_documentPrintSettings, ref m_conflictResutPrintSettings );
					}
					catch( System.Exception )
					{
						// ラウンド処理の過程でエラーが発生した場合に詳細な情報を記録する。
						CDtDefines.LOGGER.LogError( "CDtResolveConflictPage.RoundAttributeValueDeviceCapablityメソッドでエラーが発生しました。属性:{0}", i_attribute );
						// The attribute is logged before the rethrow, so the failing attribute can
						// be identified.
						throw;
					}
				}
			}
			finally
			{
			}
		}

		/// <summary>
		/// ページ集合の印刷設定の値を、ドキュメント印刷設定の値に更新する
		/// </summary>
		/// <param name="i_attribute">対象の属性</param>
		[SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes" )]
		protected override void UpdateAttributeValue( DtAttribute i_attribute )
		{
			try
			{
				// A null command means there is no update rule for this attribute, and the page
				// value is left as it is.
				CDtRoundCommand ls_roundCommand = GetRoundCommand( i_attribute );
				if( null != ls_roundCommand )
				{
					ls_roundCommand.FirstPageSize = m_firstPageSize;
					ls_roundCommand.PrintMode = PrintMode;
					ls_roundCommand.CustomPaperMode = m_customPaperMode;
					ls_roundCommand.ConflictMode = m_conflictMode;

					ThrowExceptionIfCancelTokenOn();
					try
					{
						// The command brings the page value in line with the document settings and
						// may replace the working result through the ref parameter.
						ls_roundCommand.UpdatePageValue( m_documentPrintSettings, ref m_conflictResutPrintSettings );
					}
					catch( System.Exception )
					{
						// ラウンド処理の過程でエラーが発生した場合に詳細な情報を記録する。
						CDtDefines.LOGGER.LogError( "CDtResolveConflictPage.UpdateAttributeValueメソッドでエラーが発生しました。属性:{0}", i_attribute );
						throw;
					}
				}
			}
			finally
			{
			}
		}

		/// <summary>
		/// アトリビュートがページに対して有効かチェックする
		/// </summary>
		/// <param name="i_attribute">対象のアトリビュート</param>
		/// <returns>ページに対してのアトリビュートならtrue、それ以外はfalse</returns>
		protected override bool IsValidAttribute( DtAttribute i_attribute )
		{
			// Returning true for every attribute means the base never filters any attribute out of
			// page resolution.
			return true;	// ページコンフリクトは全てのアトリビュートを処理対象とする
		}

		#endregion
	}
}
