/*
 * Round command for the back-cover attribute. When another attribute's change forces rounding, it
 * switches the back cover off in the document settings. The validity check applies a chain of
 * conditions, where each condition is tested only while every earlier one has passed and any
 * single failure makes the attribute invalid.
 */
using System;
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
	internal class CDtBackCoverRoundCommand : CDtInsertionSheetBaseRoundCommand
	{
		#region - 実装 CDtRoundCommand -

		protected override DtAttribute AttributeID
		{
			get { return DtAttribute.BackCover; }
		}

		#endregion

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_parameter">パラメータ</param>
		public CDtBackCoverRoundCommand( CDtRoundCommandParameter i_parameter )
			: base( i_parameter )
		{
		}

		/// <summary>
		/// マスク属性の変更により、ドキュメントの印刷設定を丸める
		/// </summary>
		/// <remarks>
		/// 裏表紙の挿入を無効にする
		/// </remarks>
		/// <param name="i_documentAlternative">ドキュメント別名</param>
		/// <param name="i_changedAttribute">変更された属性</param>
		/// <param name="io_documentPrintSettings">ドキュメント印刷設定</param>
		public override void RoundDocumentValueByOtherAttributeModification(
			CDtAttributeAlternativeDocument i_documentAlternative, 
			CDtAttributeData i_changedAttribute, 
			ref IDtPrintSettings io_documentPrintSettings )
		{
			try
			{
				// The back cover is set to false whatever attribute triggered the rounding; the
				// alternative list and the changed attribute are not used.
				io_documentPrintSettings.SetValue( DtAttribute.BackCover, false );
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
				// 表紙挿入が有効か
				if( ls_result )
				{
					// The general base validity check runs first; if it fails, none of the later
					// checks run.
					ls_result = IsValidAttribute( DtAttributeTarget.Document, i_documentPrintSettings );
				}

				// 印刷対象が「選択シートだけ」なら無効
				if( ls_result )
				{
					// The stored value must be a DtPrintStyle, because the cast throws for any
					// other type or for null.
					DtPrintStyle ls_value = (DtPrintStyle)i_documentPrintSettings.GetValue( DtAttribute.PrintStyle );
					if( DtPrintStyle.SelectedSheetOnly == ls_value )
					{
						ls_result = false;
					}
				}

				// ステープルが隅とじなら無効
				if( ls_result )
				{
					DtStaple ls_value = (DtStaple)i_documentPrintSettings.GetValue( DtAttribute.Staple );
					// Only the four document corner-staple positions make the back cover invalid;
					// any other staple value leaves the result true.
					switch( ls_value )
					{
						case DtStaple.DocumentCornerStaple_1_OClock:
						case DtStaple.DocumentCornerStaple_3_OClock:
						case DtStaple.DocumentCornerStaple_7_OClock:
						case DtStaple.DocumentCornerStaple_9_OClock:
							ls_result = false;
							break;
					}
				}

				// 製本が指定されていれば無効
				if( ls_result )
				{
					DtFolding ls_value = (DtFolding)i_documentPrintSettings.GetValue( DtAttribute.Folding );
					// For example, PrintStyle not SelectedSheetOnly, no corner staple and Folding
					// set to Breading gives false; a folding value outside these four keeps the
					// result true.
					switch( ls_value )
					{
						case DtFolding.Wrap_from_2_Sheets:
						case DtFolding.Wrap_from_1_Sheet:
						case DtFolding.Insert_from_2_Sheets:
						case DtFolding.Breading:
							ls_result = false;
							break;
					}
				}
			}
			finally
			{
			}

			return ls_result;
		}
	}
}
