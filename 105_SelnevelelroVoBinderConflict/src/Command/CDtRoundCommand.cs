/*
 * Provides the shared base for commands that keep one print attribute, chosen by the subclass
 * through AttributeID, consistent with the device and with other attributes in document, chapter
 * and page print settings. A caller builds a CDtRoundCommandParameter holding the device, default
 * settings and default print settings, and passes it to a subclass constructor. The caller may
 * then set PrintMode, ConflictMode and the other public properties before calling the virtual
 * hooks. Every rounding and update hook does nothing here, so a subclass overrides only the levels
 * and triggers it handles and changes the settings it gets by ref. The protected helpers supply
 * the common steps: snapping a value to a list of alternatives, checking whether the attribute
 * applies under the current print mode and print style, deriving paper width and height or page
 * layout columns and rows, and mapping folding and staple values to device capabilities.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;
using Selnevel.elroVo.Common.PaperUtility;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
	using Convert = System.Convert;
	/// <summary>
	///  ラウンドルールの戻り値を制御する手続きです
	/// </summary>
	internal abstract class CDtRoundCommand
	{
		/// <summary>
		/// ログのクラス名
		/// </summary>
		private const string LOG_CLASS_NAME = "CDtRoundCommand";

		/// <summary>
		/// 属性ID
		/// </summary>
		protected abstract DtAttribute AttributeID { get; }

		/// <summary>
		/// ラウンドルールを実行するコマンドオブジェクトを初期化します
		/// </summary>
		/// <param name="i_parameter">
		/// ラウンドルールを実行するコマンドの共通パラメータ
		/// </param>
		public CDtRoundCommand( CDtRoundCommandParameter i_parameter )
		{
			// Only the device and the two default settings are copied from the parameter object.
			// Its UnmaskAttributesFlags is not kept by the command.
			this.CurrentDevice = i_parameter.CurrentDevice;
			this.DefaultSettings = i_parameter.DefaultSettings;
			this.DefaultPrintSettings = i_parameter.DefaultPrintSettings;
		}

		/// <summary>
		/// デフォルトの印刷設定
		/// </summary>
		public CDtPrintSettings DefaultPrintSettings { get; private set; }

		/// <summary>
		/// デフォルト設定
		/// </summary>
		public CDtDefaultSettings DefaultSettings { get; private set; }

		/// <summary>
		/// 現在のデバイス情報を格納する変数
		/// </summary>
		public CDtDevice CurrentDevice { get; private set; }

		/// <summary>
		/// ドキュメントの最初ページのサイズ情報
		/// </summary>
		public Size? FirstPageSize { get; set; }

		/// <summary>
		/// カスタム紙モード
		/// </summary>
		public DtCustomPaperMode CustomPaperMode { get; set; }

		/// <summary>
		/// 変更情報の履歴
		/// </summary>
		public IList<CDtBeforeAfterAttributeValue> ChangedHistory { get; set; }

		/// <summary>
		/// 印刷モード
		/// </summary>
		public DtPrintMode PrintMode { get; set; }

		/// <summary>
		/// コンフリクト時のモード
		/// </summary>
		public DtConflictMode ConflictMode { get; set; }

		/// <summary>
		/// ドキュメント属性のアラタネティブによるラウンド値を設定する
		/// </summary>
		/// <param name="i_documentAlternative">
		/// ドキュメント属性のアラタネティブ
		/// </param>
		/// <param name="io_documentPrintSettings">
		/// ドキュメント印刷設定
		/// </param>
		public virtual void RoundDocumentValueByNonDeviceCapability( CDtAttributeAlternativeDocument i_documentAlternative, ref IDtPrintSettings io_documentPrintSettings )
		{
		}

		/// <summary>
		/// 章属性のアラタネティブによるラウンド値を設定する
		/// </summary>
		/// <param name="i_chapterAlternative">
		/// 章属性のアラタネティブ
		/// </param>
		/// <param name="i_documentPrintSettings">
		/// ドキュメント印刷設定
		/// </param>
		/// <param name="io_chapterPrintSettings">
		/// 章印刷設定
		/// </param>
		public virtual void RoundChapterValueByNonDeviceCapability( CDtAttributeAlternativeChapter i_chapterAlternative, IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_chapterPrintSettings )
		{
		}

		/// <summary>
		/// ページ属性のアラタネティブによるラウンド値を設定する
		/// </summary>
		/// <param name="i_pageAlternative">
		/// ページ属性のアラタネティブ
		/// </param>
		/// <param name="i_documentPrintSettings">
		/// ドキュメント印刷設定
		/// </param>
		/// <param name="io_pagePrintSettings">
		/// ページ印刷設定
		/// </param>
		public virtual void RoundPageValueByNonDeviceCapability( CDtAttributeAlternativePage i_pageAlternative, IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_pagePrintSettings )
		{
		}

		/// <summary>
		/// 他属性による更新のドキュメント値を計算する
		/// </summary>
		/// <param name="i_documentAlternative">
		/// ドキュメント属性オルタネチィブ
		/// </param>
		/// <param name="i_changedAttribute">
		/// 変更された属性
		/// </param>
		/// <param name="io_documentPrintSettings">
		/// ドキュメント印刷設定
		/// </param>
		public virtual void RoundDocumentValueByOtherAttributeModification( CDtAttributeAlternativeDocument i_documentAlternative, CDtAttributeData i_changedAttribute, ref IDtPrintSettings io_documentPrintSettings )
		{
		}

		/// <summary>
		/// 他属性による更新の章値を計算する
		/// </summary>
		/// <param name="i_chapterAlternative">
		/// 章属性オルタネチィブ
		/// </param>
		/// <param name="i_changedAttribute">
		/// 変更された属性
		/// </param>
		/// <param name="i_documentPrintSettings">
		/// ドキュメント印刷設定
		/// </param>
		/// <param name="io_chapterPrintSettings">
		/// 章印刷設定
		/// </param>
		public virtual void RoundChapterValueByOtherAttributeModification( CDtAttributeAlternativeChapter i_chapterAlternative, CDtAttributeData i_changedAttribute, IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_chapterPrintSettings )
		{
		}

		/// <summary>
		/// 他属性による更新のページ値を計算する
		/// </summary>
		/// <param name="i_pageAlternative">
		/// ページ属性オルタネチィブ
		/// </param>
		/// <param name="i_changedAttribute">
		/// 変更された属性
		/// </param>
		/// <param name="i_documentPrintSettings">
		/// ドキュメント印刷設定
		/// </param>
		/// <param name="io_pagePrintSettings">
		/// ページ印刷設定
		/// </param>
		public virtual void RoundPageValueByOtherAttributeModification( CDtAttributeAlternativePage i_pageAlternative, CDtAttributeData i_changedAttribute, IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_pagePrintSettings )
		{
		}

		/// <summary>
		/// ドキュメント値によるによる更新の章値を計算する
		/// </summary>
		/// <param name="i_changedAttribute">
		/// 変更された属性
		/// </param>
		/// <param name="i_documentPrintSettings">
		/// ドキュメント印刷設定
		/// </param>
		/// <param name="io_chapterPrintSettings">
		/// 章印刷設定
		/// </param>
		public virtual void RoundChapterValueByDocuemntAttributeModification( CDtAttributeData i_changedAttribute, IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_chapterPrintSettings )
		{
		}

		/// <summary>
		/// ドキュメント値によるによる更新のページ値を計算する
		/// </summary>
		/// <param name="i_changedAttribute">
		/// 変更された属性
		/// </param>
		/// <param name="i_documentPrintSettings">
		/// ドキュメント印刷設定
		/// </param>
		/// <param name="io_pagePrintSettings">
		/// ページ印刷設定
		/// </param>
		public virtual void RoundPageValueByDocuemntAttributeModification( CDtAttributeData i_changedAttribute, IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_pagePrintSettings )
		{
		}

		/// <summary>
		/// ドキュメント値の変更による属性値を更新する
		/// </summary>
		/// <param name="io_documentPrintSettings">
		/// ドキュメント印刷設定
		/// </param>
		public virtual void UpdateDocumentValue( ref IDtPrintSettings io_documentPrintSettings )
		{
		}

		/// <summary>
		/// ドキュメント値の変更による属性値を更新する
		/// </summary>
		/// <param name="i_documentPrintSettings">
		/// ドキュメント印刷設定
		/// </param>
		/// <param name="io_chapterPrintSettings">
		/// 章印刷設定
		/// </param>
		public virtual void UpdateChapterValue( IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_chapterPrintSettings )
		{
		}

		/// <summary>
		/// ドキュメント値の変更による属性値を更新する
		/// </summary>
		/// <param name="i_documentPrintSettings">
		/// ドキュメント印刷設定
		/// </param>
		/// <param name="io_pagePrintSettings">
		/// ページ印刷設定
		/// </param>
		public virtual void UpdatePageValue( IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_pagePrintSettings )
		{
		}

		/// <summary>
		/// Reports whether the attribute applies at document level. The answer comes from
		/// IsValidAttribute, using the document's print style and this command's PrintMode. Any
		/// exception is logged together with the attribute and the settings, then rethrown.
		/// </summary>
		public virtual bool IsValidDocumentAttribute( IDtPrintSettings i_documentPrintSettings )
		{
			// メソッドの戻り値を示す変数
			Boolean returnValue = true;

			try
			{
				// With nothing overridden, the result is exactly the generic table check for the
				// Document target.
				returnValue = this.IsValidAttribute( DtAttributeTarget.Document, i_documentPrintSettings );
			}
			catch ( Exception )
			{
				CDtDefines.LOGGER.LogError( "CDtRoundCommand.IsValidDocumentAttributeメソッドでエラーが発生しました。属性: {0}, 印刷設定(ドキュメント): {1}", this.AttributeID, i_documentPrintSettings );

				// A bare throw rethrows the original exception with its stack trace, so the caller
				// still sees the failure after the log entry.
				throw;
			}

			return returnValue;
		}

		/// <summary>
		/// Chapter-level check built the same way as the document one. The decision reads the print
		/// style from the first argument, the document settings. The chapter settings appear only
		/// in the error log.
		/// </summary>
		public virtual bool IsValidChapterAttribute( IDtPrintSettings i_documentPrintSettings, IDtPrintSettings i_chapterPrintSettings )
		{
			// メソッドの戻り値を示す変数
			Boolean returnValue = true;

			try
			{
				// Only the target changes to Chapter; the settings passed in are the document
				// ones.
				returnValue = this.IsValidAttribute( DtAttributeTarget.Chapter, i_documentPrintSettings );
			}
			catch ( Exception )
			{
				CDtDefines.LOGGER.LogError( "CDtRoundCommand.IsValidChapterAttributeメソッドでエラーが発生しました。属性: {0}, 印刷設定(ドキュメント): {1}, 印刷設定(章): {2}", this.AttributeID, i_documentPrintSettings, i_chapterPrintSettings );

				throw;
			}

			return returnValue;
		}

		/// <summary>
		/// Page-level variant of the same check. Again only the document settings feed the
		/// decision, and the page settings are used only for logging.
		/// </summary>
		public virtual bool IsValidPageAttribute( IDtPrintSettings i_documentPrintSettings, IDtPrintSettings i_pagePrintSettings )
		{
			// メソッドの戻り値を示す変数
			Boolean returnValue = true;

			try
			{
				returnValue = this.IsValidAttribute( DtAttributeTarget.Page, i_documentPrintSettings );
			}
			catch ( Exception )
			{
				CDtDefines.LOGGER.LogError( "CDtRoundCommand.IsValidPageAttributeメソッドでエラーが発生しました。属性: {0}, 印刷設定(ドキュメント): {1}, 印刷設定(ページ): {2}", this.AttributeID, i_documentPrintSettings, i_pagePrintSettings );

				throw;
			}

			return returnValue;
		}

		/// <summary>
		/// 現在値が選択肢にない場合、最初の選択肢に丸める
		/// </summary>
		/// <param name="i_elements">
		/// 選択肢列
		/// </param>
		/// <param name="io_documentPrintSettings">
		/// ドキュメント印刷設定
		/// </param>
		protected void TryRoundFirstElementInElements( IList<CDtAlternativeItem> i_elements, ref IDtPrintSettings io_documentPrintSettings )
		{
			try
			{
				// Reads the attribute's current value as an Int32 with invariant culture, so that
				// it can be compared with the Int32 form of each alternative ID.
				Int32 currentValue = Convert.ToInt32( io_documentPrintSettings.GetValue( this.AttributeID ), CultureInfo.InvariantCulture );

				// The value is rounded only when no alternative carries this ID. For example, a
				// current value of 5 with alternatives 3 and 7 becomes 3, while a current value of
				// 7 is kept.
				Boolean isRound = !HasAlternativeItem( currentValue, i_elements );

				if ( isRound )
				{
					// An empty list still marks the value for rounding, because HasAlternativeItem
					// finds no match. With nothing to round to, the current value is left
					// unchanged.
					if ( i_elements != null && i_elements.Count > 0 )
					{
						io_documentPrintSettings.SetValue( this.AttributeID, i_elements.First().ID );
					}
				}
			}
			finally
			{
			}
		}

		/// <summary>
		/// 判型選択（大）の属性の有効判定
		/// </summary>
		/// <param name="i_documentPrintSettings">
		/// ドキュメント印刷設定
		/// </param>
		/// <returns>
		/// 有効かどうか
		/// </returns>
		protected Boolean IsValidLargePaperAttribute( IDtPrintSettings i_documentPrintSettings )
		{
			// メソッドの戻り値を示す変数
			Boolean returnValue = true;

			try
			{
				if ( returnValue )
				{
					// The first step is the generic print-mode and print-style check for the
					// Document target. If it fails, the paper size is never read.
					returnValue = this.IsValidAttribute( DtAttributeTarget.Document, i_documentPrintSettings );
				}

				if ( returnValue )
				{
					// The large paper attribute applies only when the document's paper size is a
					// mixed paper code.
					Int32 documentPaperValue = (Int32)i_documentPrintSettings.GetValue( DtAttribute.PaperSize );

					Boolean isMixedPaper = CDtMixedPaperInformation.IsMixedPaper( documentPaperValue );

					if ( !isMixedPaper )
					{
						// A single paper size makes the attribute invalid even though the generic
						// check passed.
						returnValue = false;
					}
				}
			}
			finally
			{
			}

			return returnValue;
		}

		/// <summary>
		/// 章の判型選択（小）の属性の有効判定
		/// </summary>
		/// <param name="i_documentPrintSettings">
		/// ドキュメント印刷設定
		/// </param>
		/// <returns>
		/// 有効かどうか
		/// </returns>
		protected Boolean IsValidChapterSmallPaperAttribute( IDtPrintSettings i_documentPrintSettings )
		{
			// メソッドの戻り値を示す変数
			Boolean returnValue = true;

			try
			{
				if ( returnValue )
				{
					// Starts from the generic check for the Chapter target, again driven by the
					// document's print style.
					returnValue = this.IsValidAttribute( DtAttributeTarget.Chapter, i_documentPrintSettings );
				}

				if ( returnValue )
				{
					// The extra restrictions below apply only in application mode. In any other
					// print mode, the generic check alone decides.
					if ( this.PrintMode == DtPrintMode.ApplicationMode )
					{
						Int32 documentPaperValue = (Int32)i_documentPrintSettings.GetValue( DtAttribute.PaperSize );

						Boolean isMixedPaper = CDtMixedPaperInformation.IsMixedPaper( documentPaperValue );

						// With a mixed paper code at document level, nothing further is checked
						// and the attribute stays valid. With a single paper size, it stays valid
						// only while the document is one-sided, staple, hole punch and folding are
						// off, and front cover, inserted sheet, tab paper and back cover are all
						// off.
						if ( !isMixedPaper )
						{
							if ( (DtPrintStyle)i_documentPrintSettings.GetValue( DtAttribute.PrintStyle ) != DtPrintStyle.OneSide )
							{
								// The else-if chain stops at the first setting that breaks the
								// rule, so the settings after it are never read.
								returnValue = false;
							}
							else if ( (DtStaple)i_documentPrintSettings.GetValue( DtAttribute.Staple ) != DtStaple.Off )
							{
								returnValue = false;
							}
							else if ( (DtHolePunch)i_documentPrintSettings.GetValue( DtAttribute.HolePunch ) != DtHolePunch.Off )
							{
								returnValue = false;
							}
							else if ( (DtFolding)i_documentPrintSettings.GetValue( DtAttribute.Folding ) != DtFolding.Off )
							{
								returnValue = false;
							}
							else if ( Convert.ToBoolean( i_documentPrintSettings.GetValue( DtAttribute.FrontCover ), CultureInfo.InvariantCulture ) )
							{
								returnValue = false;
							}
							else if ( Convert.ToBoolean( i_documentPrintSettings.GetValue( DtAttribute.InsertedSheet ), CultureInfo.InvariantCulture ) )
							{
								returnValue = false;
							}
							else if ( Convert.ToBoolean( i_documentPrintSettings.GetValue( DtAttribute.TabPaper ), CultureInfo.InvariantCulture ) )
							{
								returnValue = false;
							}
							else if ( Convert.ToBoolean( i_documentPrintSettings.GetValue( DtAttribute.BackCover ), CultureInfo.InvariantCulture ) )
							{
								returnValue = false;
							}
						}
					}
				}
			}
			finally
			{
			}

			return returnValue;
		}

		/// <summary>
		/// 属性の有効判定
		/// </summary>
		/// <param name="i_attributeTarget">
		/// 属性対象
		/// </param>
		/// <param name="i_documentPrintSettings">
		/// ドキュメント印刷設定
		/// </param>
		protected Boolean IsValidAttribute( DtAttributeTarget i_attributeTarget, IDtPrintSettings i_documentPrintSettings )
		{
			// メソッドの戻り値を示す変数
			Boolean returnValue = true;

			try
			{
				if ( returnValue )
				{
					// The print style is always read from the document settings, whichever target
					// is asked about. CDtAttributeInformation then decides from the target,
					// PrintMode, print style and this command's attribute.
					DtPrintStyle printStyle = (DtPrintStyle)i_documentPrintSettings.GetValue( DtAttribute.PrintStyle );
					returnValue = CDtAttributeInformation.IsValidAttribute( i_attributeTarget, this.PrintMode, printStyle, this.AttributeID );
				}
			}
			finally
			{
			}

			return returnValue;
		}

		/// <summary>
		/// 判型選択（大）の幅高さを更新する
		/// </summary>
		/// <param name="io_documentPrintSettings">
		/// ドキュメント印刷設定
		/// </param>
		protected void UpdateDocumentLargePaperWidthHeight( ref IDtPrintSettings io_documentPrintSettings )
		{
			try
			{
				// Only a mixed paper code carries a large paper. For any other paper size, the
				// large width or height is cleared to 0.
				Int32 documentPaperValue = (Int32)io_documentPrintSettings.GetValue( DtAttribute.PaperSize );

				Boolean isMixedPaper = CDtMixedPaperInformation.IsMixedPaper( documentPaperValue );

				if ( isMixedPaper )
				{
					// The large-paper part of the mixed code is first resolved to a fixed paper
					// ID. That ID is then looked up on the current device to get its dimensions.
					Int32 fixedPaperSizeId = CDtConflictUtility.GetFixedPaperSizeID( this.CurrentDevice, documentPaperValue, DtComponentMixedPaper.LargePaper );
					DT_PAPERSIZE? paperSize = this.CurrentDevice.GetMatchingPaperSize( fixedPaperSizeId );

					if ( paperSize != null )
					{
						// One helper serves both the LargePaperHeight and LargePaperWidth
						// commands. Any other AttributeID leaves the settings untouched when a
						// size is found.
						if ( this.AttributeID == DtAttribute.LargePaperHeight )
						{
							io_documentPrintSettings.SetValue( this.AttributeID, paperSize.Value.Height );
						}
						else if ( this.AttributeID == DtAttribute.LargePaperWidth )
						{
							io_documentPrintSettings.SetValue( this.AttributeID, paperSize.Value.Width );
						}
					}
					else
					{
						// If the device has no matching size, the value becomes 0 rather than a
						// default dimension.
						io_documentPrintSettings.SetValue( this.AttributeID, 0 );
					}
				}
				else
				{
					io_documentPrintSettings.SetValue( this.AttributeID, 0 );
				}
			}
			finally
			{
			}
		}

		/// <summary>
		/// 判型選択（小）の幅高さを更新する
		/// </summary>
		/// <param name="io_documentPrintSettings">
		/// ドキュメント印刷設定
		/// </param>
		protected void UpdateDocumentSmallPaperWidthHeight( ref IDtPrintSettings io_documentPrintSettings )
		{
			try
			{
				// Paper size 0 skips any lookup and clears the width or height to 0.
				Int32 documentPaperValue = (Int32)io_documentPrintSettings.GetValue( DtAttribute.PaperSize );

				if ( documentPaperValue != 0 )
				{
					Boolean isMixedPaper = CDtMixedPaperInformation.IsMixedPaper( documentPaperValue );
					Int32 paperValue = documentPaperValue;

					// For mixed paper, the small-paper part of the code is resolved and looked up.
					// A plain paper size is looked up directly.
					if ( isMixedPaper )
					{
						paperValue = CDtConflictUtility.GetFixedPaperSizeID( this.CurrentDevice, documentPaperValue, DtComponentMixedPaper.SmallPaper );
					}

					DT_PAPERSIZE? matchingPaperSize = this.CurrentDevice.GetMatchingPaperSize( paperValue );

					if ( this.AttributeID == DtAttribute.PaperHeight )
					{
						Int32 height = 0;

						// When the device knows no matching size, the default settings' paper
						// height is used. This differs from the large-paper helper, which writes 0
						// in that case.
						if ( matchingPaperSize != null )
						{
							height = matchingPaperSize.Value.Height;
						}
						else
						{
							height = this.DefaultSettings.PaperHeight;
						}

						io_documentPrintSettings.SetValue( this.AttributeID, height );
					}
					else if ( this.AttributeID == DtAttribute.PaperWidth )
					{
						Int32 width = 0;

						// Width follows the same rule: the device size when one is found,
						// otherwise the default settings' paper width.
						if ( matchingPaperSize != null )
						{
							width = matchingPaperSize.Value.Width;
						}
						else
						{
							width = this.DefaultSettings.PaperWidth;
						}

						io_documentPrintSettings.SetValue( this.AttributeID, width );
					}
				}
				else
				{
					io_documentPrintSettings.SetValue( this.AttributeID, 0 );
				}
			}
			finally
			{
			}
		}

		/// <summary>
		/// 判型選択（小）の幅高さを更新する
		/// </summary>
		/// <param name="io_chapterPrintSettings">
		/// 章印刷設定
		/// </param>
		protected void UpdateChapterSmallPaperWidthHeight( ref IDtPrintSettings io_chapterPrintSettings )
		{
			try
			{
				// A chapter that does not set its own paper size gets its width or height
				// attribute removed. A chapter that does set one gets the attribute written.
				if ( io_chapterPrintSettings.IsExistAttribute( DtAttribute.PaperSize ) )
				{
					Int32 chapterPaperValue = (Int32)io_chapterPrintSettings.GetValue( DtAttribute.PaperSize );

					if ( chapterPaperValue != 0 )
					{
						// Chapter paper sizes are looked up directly, with no mixed-paper
						// resolution. When the device knows no matching size, the default width or
						// height is used.
						DT_PAPERSIZE? matchingPaperSize = this.CurrentDevice.GetMatchingPaperSize( chapterPaperValue );

						if ( this.AttributeID == DtAttribute.PaperHeight )
						{
							Int32 height = 0;

							if ( matchingPaperSize != null )
							{
								height = matchingPaperSize.Value.Height;
							}
							else
							{
								height = this.DefaultSettings.PaperHeight;
							}

							io_chapterPrintSettings.SetValue( this.AttributeID, height );
						}
						else if ( this.AttributeID == DtAttribute.PaperWidth )
						{
							Int32 width = 0;

							if ( matchingPaperSize != null )
							{
								width = matchingPaperSize.Value.Width;
							}
							else
							{
								width = this.DefaultSettings.PaperWidth;
							}

							io_chapterPrintSettings.SetValue( this.AttributeID, width );
						}
					}
					else
					{
						// An explicit chapter paper size of 0 writes 0 instead of removing the
						// attribute.
						io_chapterPrintSettings.SetValue( this.AttributeID, 0 );
					}
				}
				else
				{
					io_chapterPrintSettings.RemoveAttribute( this.AttributeID );
				}
			}
			finally
			{
			}
		}

		/// <summary>
		/// ドキュメントのページレイアウトのColums/Rowsを更新する
		/// </summary>
		/// <param name="io_documentPrintSettings">
		/// ドキュメント印刷設定
		/// </param>
		protected void UpdateDocumentPageLayoutColumnsRows( ref IDtPrintSettings io_documentPrintSettings )
		{
			try
			{
				DtPageLayout pageLayoutValue = (DtPageLayout)io_documentPrintSettings.GetValue( DtAttribute.PageLayout );
				DtPaperOrient paperOrientValue = (DtPaperOrient)io_documentPrintSettings.GetValue( DtAttribute.PaperOrient );
				DtPrintStyle printStyleValue = (DtPrintStyle)io_documentPrintSettings.GetValue( DtAttribute.PrintStyle );
				// Columns and rows are derived together from print mode, print style, page layout
				// and orientation. The command stores only the half that matches its AttributeID.
				DT_PAGE_LAYOUT rowColumnValue = CDtConflictUtility.GetPageLayoutRowColumn( this.PrintMode, printStyleValue, pageLayoutValue, paperOrientValue );

				if ( this.AttributeID == DtAttribute.PageLayoutColumns )
				{
					io_documentPrintSettings.SetValue( this.AttributeID, rowColumnValue.Column );
				}
				else if ( this.AttributeID == DtAttribute.PageLayoutRows )
				{
					io_documentPrintSettings.SetValue( this.AttributeID, rowColumnValue.Row );
				}
			}
			finally
			{
			}
		}

		/// <summary>
		/// 章のページレイアウトのColums/Rowsを更新する
		/// </summary>
		/// <param name="i_documentPrintSettings">
		/// ドキュメント印刷設定
		/// </param>
		/// <param name="io_chapterPrintSettings">
		/// 章印刷設定
		/// </param>
		protected void UpdateChapterPageLayoutColumnsRows( IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_chapterPrintSettings )
		{
			try
			{
				// Only chapters that set their own page layout get columns or rows. For any other
				// chapter, the attribute is removed from the chapter settings.
				if ( io_chapterPrintSettings.IsExistAttribute( DtAttribute.PageLayout ) )
				{
					// Orientation and layout fall back to the document values when the chapter
					// returns null for them.
					Object paperOrientValue = io_chapterPrintSettings.GetValue( DtAttribute.PaperOrient );

					if ( paperOrientValue == null )
					{
						paperOrientValue = i_documentPrintSettings.GetValue( DtAttribute.PaperOrient );
					}

					Object pageLayoutValue = io_chapterPrintSettings.GetValue( DtAttribute.PageLayout );

					if ( pageLayoutValue == null )
					{
						pageLayoutValue = i_documentPrintSettings.GetValue( DtAttribute.PageLayout );
					}

					Object printStyleValue = io_chapterPrintSettings.GetValue( DtAttribute.PrintStyle );

					// Print style is chosen by presence rather than by null. The chapter value is
					// kept whenever the chapter has the attribute, and the document value is used
					// only when the attribute is absent.
					if ( !io_chapterPrintSettings.IsExistAttribute( DtAttribute.PrintStyle ) )
					{
						printStyleValue = i_documentPrintSettings.GetValue( DtAttribute.PrintStyle );
					}

					// All three values are cast back to their enum types before the same
					// derivation used at document level.
					DT_PAGE_LAYOUT rowColumnValue = CDtConflictUtility.GetPageLayoutRowColumn( this.PrintMode, (DtPrintStyle)printStyleValue, (DtPageLayout)pageLayoutValue, (DtPaperOrient)paperOrientValue );

					if ( this.AttributeID == DtAttribute.PageLayoutColumns )
					{
						io_chapterPrintSettings.SetValue( this.AttributeID, rowColumnValue.Column );
					}
					else if ( this.AttributeID == DtAttribute.PageLayoutRows )
					{
						io_chapterPrintSettings.SetValue( this.AttributeID, rowColumnValue.Row );
					}
				}
				else
				{
					io_chapterPrintSettings.RemoveAttribute( this.AttributeID );
				}
			}
			finally
			{
			}
		}

		/// <summary>
		/// 値に一致する選択肢が存在するか
		/// </summary>
		/// <param name="i_value">
		/// 値
		/// </param>
		/// <param name="i_elements">
		/// 選択肢列
		/// </param>
		/// <returns>
		/// 一致するかどうか
		/// </returns>
		protected static Boolean HasAlternativeItem( Int32 i_value, IList<CDtAlternativeItem> i_elements )
		{
			// メソッドの戻り値
			Boolean returnValue = false;

			try
			{
				// A linear scan that compares each element's ID, cast to Int32, with the value.
				foreach ( CDtAlternativeItem element in i_elements )
				{
					if ( (Int32)element.ID == i_value )
					{
						// The scan stops at the first match. Duplicate IDs do not change the
						// result, and an empty list returns false.
						returnValue = true;
						break;
					}
				}
			}
			finally
			{ 
			}

			return returnValue;
		}

		/// <summary>
		/// 一致する後付けフィニッシャーの取得
		/// </summary>
		/// <param name="i_elements">
		/// 選択肢
		/// </param>
		protected static int GetFirstInserter( IList<CDtAlternativeItem> i_elements )
		{
			// メソッドの戻り値
			int returnValue = -1;

			try
			{
				// Returns the ID of the first element, in list order, that CDtDevice.IsInserter
				// accepts. If none is accepted, including for an empty list, the result is -1.
				foreach ( CDtAlternativeItem element in i_elements )
				{
					if ( CDtDevice.IsInserter( (Int32)element.ID ) )
					{
						returnValue = (Int32)element.ID;
						break;
					}
				}
			}
			finally
			{
			}

			return returnValue;
		}

		/// <summary>
		/// 用紙で <paramref name="i_capability"/> が有効か？
		/// </summary>
		/// <remarks>
		/// Z折の場合、用紙種類で機能の有効性を判定しないと正確な判定はできない
		/// </remarks>
		/// <param name="i_capability">
		/// デバイスの機能
		/// </param>
		/// <param name="i_paperSize">
		/// 用紙
		/// </param>
		/// <param name="i_paperOrient">
		/// 用紙方向
		/// </param>
		/// <returns>
		/// 用紙で <paramref name="i_capability"/> が有効か
		/// </returns>
		protected Boolean IsFoldAvailableWithPaper( DtDeviceCapability i_capability, Int32 i_paperSize, DtPaperOrient i_paperOrient )
		{
			Boolean result = false;

			try
			{
				// Only Z fold on a mixed paper code needs the orientation-dependent check. Every
				// other capability, and Z fold on a single paper size, asks the device with the
				// paper size alone and ignores orientation.
				if( i_capability == DtDeviceCapability.ZFold )
				{
					Boolean isMixedPaper = CDtMixedPaperInformation.IsMixedPaper( i_paperSize );
					if( isMixedPaper )
					{
						// The binding location follows orientation: landscape gives Left and
						// portrait gives Up, and a DifferentEdge pattern swaps the two. Any
						// orientation that is neither landscape nor portrait keeps Left.
						DtBindingLocation locate = DtBindingLocation.Left;
						DtBindLocationPattern bindLocation = CDtMixedPaperInformation.GetBindLocationPattern( i_paperSize );
						if( i_paperOrient == DtPaperOrient.Landscape && bindLocation != DtBindLocationPattern.DifferentEdge)
						{
							locate = DtBindingLocation.Left;
						}
						else if( i_paperOrient == DtPaperOrient.Landscape && bindLocation == DtBindLocationPattern.DifferentEdge)
						{
							locate = DtBindingLocation.Up;
						}
						else if (i_paperOrient == DtPaperOrient.Portrait && bindLocation != DtBindLocationPattern.DifferentEdge)
						{
							locate = DtBindingLocation.Up;
						}
						else if( i_paperOrient == DtPaperOrient.Portrait && bindLocation == DtBindLocationPattern.DifferentEdge )
						{
							locate = DtBindingLocation.Left;
						}

						// Orientation and binding location are passed to the device as their
						// integer values, together with the mixed paper code itself.
						result = CurrentDevice.IsZFoldAvailableWithMixedPaper( i_paperSize, (Int32)i_paperOrient, (int)locate );
					}
					else
					{
						result = CurrentDevice.IsAvailableDeviceCapability( i_capability, i_paperSize );
					}
				}
				else
				{
					result = CurrentDevice.IsAvailableDeviceCapability( i_capability, i_paperSize );
				}
			}
			finally
			{
			}

			return result;
		}

		/// <summary>
		/// 折枚数の最大を取得する
		/// </summary>
		/// <param name="i_bookletType">
		/// 小冊子モード
		/// </param>
		/// <returns>
		/// 折枚数最大
		/// </returns>
		protected Int32 GetBookletSheetsPerSetsMax( DtBookletType i_bookletType )
		{
			Int32 result = 0;

			try
			{
				// Each of the three booklet types maps to the matching divide setting, and the
				// device reports the maximum folding number for it. Any other booklet type returns
				// 0.
				if( i_bookletType == DtBookletType.SaddleStitch )
				{
					result = CurrentDevice.GetMaxFoldingNumber( DtBookletDivideSetting.SaddleStech );
				}
				else if( i_bookletType == DtBookletType.Fold )
				{
					result = CurrentDevice.GetMaxFoldingNumber( DtBookletDivideSetting.Fole );
				}
				else if( i_bookletType == DtBookletType.None )
				{
					result = CurrentDevice.GetMaxFoldingNumber( DtBookletDivideSetting.None );
				}
			}
			finally
			{ }

			return result;
		}

		/// <summary>
		/// 折をデバイスの機能(判別用)に変換する
		/// </summary>
		/// <param name="i_folding">
		/// 折
		/// </param>
		/// <returns>
		/// 判別用折り種類
		/// </returns>
		protected static DtDeviceCapability ConvertFoldingToDtDeviceCapabilityFromDtFolding( DtFolding i_folding )
		{
			// 返却用
			DtDeviceCapability dtFolding = DtDeviceCapability.None;

			try
			{
				// The five listed fold values map to the capability of the same name. Every other
				// folding value, including Off, gives DtDeviceCapability.None.
				switch( i_folding )
				{
					case DtFolding.ZFold:
						dtFolding = DtDeviceCapability.ZFold;
						break;

					case DtFolding.TwoFold:
						dtFolding = DtDeviceCapability.TwoFold;
						break;

					case DtFolding.CFold:
						dtFolding = DtDeviceCapability.CFold;
						break;

					case DtFolding.FourFold:
						dtFolding = DtDeviceCapability.FourFold;
						break;

					case DtFolding.OuterThreeFold:
						dtFolding = DtDeviceCapability.OuterThreeFold;
						break;

					// 値の最大までで判定しているので基本はここは通らない
					default:
						break;
				}
			}
			finally
			{
			}

			return dtFolding;
		}

		/// <summary>
		/// ステープルをデバイスの機能(判別用)に変換する
		/// </summary>
		/// <param name="i_stapte">
		/// ステープル
		/// </param>
		/// <returns>
		/// 判別用ステープル種類
		/// </returns>
		protected static DtDeviceCapability ConvertStapleToDtDeviceCapabilityFromDtStaple( DtStaple i_stapte )
		{
			// 返却用
			DtDeviceCapability dtFolding = DtDeviceCapability.None;

			try
			{
				// OneTop and OneBottom both map to Staple, and the other three listed values map
				// to their own capabilities. Every other staple value, including Off, gives None.
				switch( i_stapte )
				{
					// 「ステープルS」
					case DtStaple.OneTop:
						dtFolding = DtDeviceCapability.Staple;
						break;

					// 「ステープルM」
					case DtStaple.OneBottom:
						dtFolding = DtDeviceCapability.Staple;
						break;

					// 「ステープルE」
					case DtStaple.InsideThumb:
						dtFolding = DtDeviceCapability.StapleSamePages;
						break;

					// 「両端ステープル２箇所」
					case DtStaple.External:
						dtFolding = DtDeviceCapability.EcoStaple;
						break;

					// 「両端ステープル３箇所」
					case DtStaple.EcoCorner:
						dtFolding = DtDeviceCapability.EcoStapleGroup;
						break;

					// 値の最大までで判定しているので基本はここは通らない
					default:
						break;
				}
			}
			finally
			{
			}

			return dtFolding;
		}
	}

	/// <summary>
	/// ラウンドルールを実行するコマンドの共通パラメータを格納するクラスです
	/// </summary>
	internal class CDtRoundCommandParameter
	{
		/// <summary>
		/// デフォルトの印刷設定
		/// </summary>
		internal CDtPrintSettings DefaultPrintSettings { get; private set; }

		/// <summary>
		/// デフォルト設定
		/// </summary>
		internal CDtDefaultSettings DefaultSettings { get; private set; }

		/// <summary>
		/// 現在のデバイス情報を格納する変数
		/// </summary>
		internal CDtDevice CurrentDevice { get; private set; }

		/// <summary>
		/// マスク解除情報
		/// </summary>
		internal DtCustomUnmaskAttributes UnmaskAttributesFlags { get; private set; }

		/// <summary>
		///  ラウンドルールを実行するコマンドの共通パラメータクラスを初期化します
		/// </summary>
		/// <param name="i_defaultPrintSettings">print settings for the default job</param>
		/// <param name="i_defaultSettings">
		/// デフォルト設定
		/// </param>
		/// <param name="i_currentDevice">
		/// 現在のデバイス情報
		/// </param>
		/// <param name="i_unmaskFlugs">
		/// マスク解除情報
		/// </param>
		internal CDtRoundCommandParameter( CDtPrintSettings i_defaultPrintSettings, CDtDefaultSettings i_defaultSettings, CDtDevice i_currentDevice, DtCustomUnmaskAttributes i_unmaskFlugs )
		{
			// The four values are stored as given, without checks. The CDtRoundCommand constructor
			// later copies all of them except the unmask flags.
			this.DefaultPrintSettings = i_defaultPrintSettings;
			this.DefaultSettings = i_defaultSettings;
			this.CurrentDevice = i_currentDevice;
			this.UnmaskAttributesFlags = i_unmaskFlugs;
		}

		/// <summary>
		/// 現在の CDtRoundCommandParameter の文字列表現を返します。
		/// </summary>
		/// <returns>
		/// System.String(文字列としてフォーマットしたオブジェクトのプロパティ情報)
		/// </returns>
		public override string ToString()
		{
			// Each property is formatted through its own ToString, after the base object's text.
			// The current culture is applied to any culture-sensitive formatting.
			FormattableString returnValue = $"Base:{base.ToString()} DefaultPrintSettings:{this.DefaultPrintSettings} DefaultSettings:{this.DefaultSettings} CurrentDevice:{this.CurrentDevice} UnmaskAttributesFlags:{this.UnmaskAttributesFlags}";

			return returnValue.ToString(CultureInfo.CurrentCulture);
		}
	}
}
