/*
 * Round command for the back-cover print mode attribute. It relies on the shared insertion-sheet
 * base and overrides only the document validity check, which makes this attribute valid exactly
 * when the back-cover sub-attribute check allows it.
 */
using System;
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
	internal class CDtBackCoverPrintModeRoundCommand : CDtInsertionSheetBaseRoundCommand
	{
		#region - 実装 CDtRoundCommand -

		protected override DtAttribute AttributeID
		{
			get { return DtAttribute.BackCoverPrintMode; }
		}

		#endregion

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_parameter">パラメータ</param>
		public CDtBackCoverPrintModeRoundCommand( CDtRoundCommandParameter i_parameter )
			: base( i_parameter )
		{
		}

		public override bool IsValidDocumentAttribute( IDtPrintSettings i_documentPrintSettings )
		{
			Boolean ls_result = true;

			try
			{
				// Validity is decided entirely by the BackCover sub-attribute check against the
				// document settings.
				ls_result = IsValidInsertionSheetSubAttribute( DtAttribute.BackCover, i_documentPrintSettings );
			}
			finally
			{
			}

			return ls_result;
		}
	}
}
