/*
 * Converts variable field positions between the PDF coordinate system and the other system, for a
 * whole document, for one page, or for a single position setting. The document overload walks the
 * pages. The page overload returns early when the page already records the target system;
 * otherwise it rewrites each field's position and then records the new system in
 * m_FieldCoordinate. The lowest overload does the arithmetic from the page's media box height and
 * its left and bottom offsets. The recorded system on the page is shared state that keeps a
 * conversion from being applied twice.
 */
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.elroVo.Editor.Variable.VariableLib.Document;
using Selnevel.elroVo.Editor.Variable.VariableLib.PDF;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.Field
{
	/// <summary>フィールド情報を変換を行うクラス</summary>
	internal class CDtFieldPositionConverter
	{
		#region internal method

		/// <summary>
		/// ドキュメントの全ての可変フィールド位置情報を指定座標系に変換する
		/// </summary>
		/// <param name="document">対象とする可変ドキュメント</param>
		/// <param name="coordinate">変換する座標系</param>
		internal static void Convert( CDtVariableDocument document , DtCoordinate coordinate )
		{
			foreach( var page in document.VariablePageCollection )
			{
				Convert( page , coordinate ) ;
			}
		}

		/// <summary>
		/// 可変PDFページの全ての可変フィールド位置情報を指定座標系に変換する
		/// </summary>
		/// <param name="page">対象とする可変PDFページ</param>
		/// <param name="coordinate">変換する座標系</param>
		internal static void Convert( CDtVariablePage page , DtCoordinate coordinate )
		{
			// The formulas below are not idempotent: Left moves by the page's left offset and Top
			// is flipped. Converting to the system a page already uses would therefore shift the
			// fields, and this check prevents that.
			if( page.m_FieldCoordinate == coordinate )
				return ;

			foreach( var field in page.GetFieldCollection() )
			{
				var property = field.FieldProperty ;
				// The converter changes the setting in place and returns the same instance, so
				// this assignment writes back the object the property already holds.
				property.FieldPositionSetting =
				  GetFieldPositionSetting( property.FieldPositionSetting ,
				  coordinate , page.PDFPageCoordinateInfo ) ;
			}
			// The page is marked only after every field has been converted.
			page.m_FieldCoordinate = coordinate ;
		}

		/// <summary>指定したフィールド位置情報を指定座標系に変換する。</summary>
		/// <param name="i_FieldPositionSetting">変換するフィールド位置情報</param>
		/// <param name="i_Coordinate">変換する座標系</param>
		/// <param name="pageCoordinateInfo">変換に必要なページ情報</param>
		/// <returns>指定座標系に変換したフィールド位置情報</returns>
		internal static CDtFieldPositionSetting GetFieldPositionSetting( CDtFieldPositionSetting i_FieldPositionSetting , DtCoordinate i_Coordinate , CDtPDFPageCoordinateInfo pageCoordinateInfo )
		{
			// The page height, left offset and bottom offset are taken from the page's coordinate
			// info.
			return GetFieldPositionSetting(
					   i_FieldPositionSetting ,
			           i_Coordinate ,
					   pageCoordinateInfo.PdfMediaBoxHeight ,
					   pageCoordinateInfo.PdfPositionLeft ,
			           pageCoordinateInfo.PdfPositionBottom ) ;
		}

    /// <summary>指定したフィールド位置情報を指定座標系に変換する。</summary>
    /// <param name="i_FieldPositionSetting">変換するフィールド位置情報</param>
    /// <param name="i_Coordinate">変換する座標系</param>
    /// <param name="pageHeight">PDFページ高さ</param>
    /// <param name="left">PDF左位置</param>
    /// <param name="bottom">PDF下位置</param>
    /// <returns>指定座標系に変換したフィールド位置情報</returns>
    internal static CDtFieldPositionSetting GetFieldPositionSetting(
      CDtFieldPositionSetting i_FieldPositionSetting ,
      DtCoordinate i_Coordinate ,
      IW_DALVINIA_FIXED pageHeight ,
      IW_DALVINIA_FIXED left ,
      IW_DALVINIA_FIXED bottom )
    {
			// This is the same object that was passed in, not a copy. The input is changed in
			// place, so callers who need the original must Clone it first.
			CDtFieldPositionSetting returnedField = i_FieldPositionSetting ;

			if( i_Coordinate == DtCoordinate.PDF )
			{
				// Converting to PDF subtracts the page's left offset and flips the vertical axis
				// as height minus Top plus bottom. For example, with height 800, left 10 and
				// bottom 0, Left 50 becomes 40 and Top 100 becomes 700. The arithmetic is done on
				// int casts of the values.
				returnedField.Left = ( IW_DALVINIA_FIXED ) ( ( int ) i_FieldPositionSetting.Left - ( int ) left ) ;
				returnedField.Top = ( IW_DALVINIA_FIXED ) ( ( int ) pageHeight - ( int ) i_FieldPositionSetting.Top + ( int ) bottom ) ;
			}
			else
			{
				// The reverse conversion adds the left offset back. Top uses the same expression
				// because the flip undoes itself: 800 − 700 + 0 gives 100 again.
				returnedField.Left = ( IW_DALVINIA_FIXED ) ( ( int ) i_FieldPositionSetting.Left + ( int ) left ) ;
				returnedField.Top = ( IW_DALVINIA_FIXED ) ( ( int ) pageHeight - ( int ) i_FieldPositionSetting.Top + ( int ) bottom ) ;
			}

		  return returnedField ;
		}
		#endregion
	}
}
