/*
 * Round command for the back-cover paper source. During device rounding it replaces the document's
 * source with a value from the device-supported alternatives. When another attribute changes, it
 * hands the rounding to a base helper. Its validity follows the back-cover sub-attribute check,
 * like the back-cover print mode command.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
	internal class CDtBackCoverSourceRoundCommand : CDtInsertionSheetBaseRoundCommand
	{
		#region - 実装 CDtRoundCommand -

		protected override DtAttribute AttributeID
		{
			get { return DtAttribute.BackCoverSource; }
		}

		#endregion

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_parameter">パラメータ</param>
		public CDtBackCoverSourceRoundCommand( CDtRoundCommandParameter i_parameter )
			: base( i_parameter )
		{
		}

		/// <summary>
		/// 端末の機能に従わせる為、ドキュメントの印刷設定を丸める
		/// </summary>
		/// <param name="i_documentAlternative">ドキュメント別名</param>
		/// <param name="io_documentPrintSettings">ドキュメント印刷設定</param>
		public override void RoundDocumentValueByNonDeviceCapability(
			CDtAttributeAlternativeDocument i_documentAlternative,
			ref IDtPrintSettings io_documentPrintSettings
		)
		{
			try
			{
				// ドキュメントの用紙選択コードを端末でサポートしている値に置き換える
				IList<CDtAlternativeItem> paperSourceAlternative = i_documentAlternative.GetBackCoverSourceAlternative( CurrentDevice, io_documentPrintSettings );
				// The helper writes into the settings object it is given; the ref parameter itself
				// is never reassigned here.
				RoundDocumentPaperSourceByNonDeviceCapability( paperSourceAlternative, io_documentPrintSettings );
			}
			finally
			{
			}
		}

		/// <summary>
		/// マスク属性の変更により、ドキュメントの印刷設定を丸める
		/// </summary>
		/// <param name="i_documentAlternative">ドキュメント別名</param>
		/// <param name="i_changedAttribute">変更された属性</param>
		/// <param name="io_documentPrintSettings">ドキュメント印刷設定</param>
		public override void RoundDocumentValueByOtherAttributeModification( 
			CDtAttributeAlternativeDocument i_documentAlternative, 
			CDtAttributeData i_changedAttribute, 
			ref IDtPrintSettings io_documentPrintSettings
		)
		{
			try
			{
				// The changed attribute is not used; the rounding depends only on the alternatives
				// and the current document settings.
				RoundDocumentPaperSourceByOtherAttributeModification( i_documentAlternative, io_documentPrintSettings );
			}
			finally
			{
			}
		}

		/// <summary>
		/// ドキュメント属性が有効か調べる
		/// </summary>
		/// <param name="i_documentPrintSettings">ドキュメン印刷設定</param>
		/// <returns>ドキュメント属性が有効ならtrue、無効ならfalse</returns>
		public override bool IsValidDocumentAttribute( IDtPrintSettings i_documentPrintSettings )
		{
			Boolean ls_result = true;

			try
			{
				// The source is valid only when the back-cover sub-attribute check passes against
				// the document settings.
				ls_result = IsValidInsertionSheetSubAttribute( DtAttribute.BackCover, i_documentPrintSettings );
			}
			finally
			{
			}

			return ls_result;
		}
	}
}
