using System;
using System.Collections.Generic;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Convert.IwdConvert;
using static Selnevel.elroVo.Binder.Convert.IwdConvert.CDtIwdInformation;
using Selnevel.elroVo.Binder;

namespace Selnevel.elroVo.Binder.Convert {
	/// <summary>
	/// IWD <=> DtProject 変換インタフェースを提供する。
	/// </summary>
	public partial class CDtIwdConverter {
		/// <summary>
		/// バインダ属性 IWD属性ID→バインダ属性のConvert テーブルの初期化
		/// </summary>
		private void initializeBookAttributeSimpleConvertTable() {
			// Builds two lookups keyed by the old attribute id: one gives the project attribute
			// the id becomes, the other translates its stored values. Both dictionaries are
			// created anew on each call, so calling this again discards earlier contents.
			// Dictionary.Add throws ArgumentException on a repeated key, so each id may appear
			// only once per table.
			m_bookAttributeSimpleIdConvertTable = new Dictionary<DtIwdAttributeId, DtAttribute>();

			// 用紙サイズ
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.PaperSize, DtAttribute.PropDocPaperSize);
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.DocOrientation, DtAttribute.PropDocOrient);
			// 面付け
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.PageLayout, DtAttribute.PropPageLayout);

			// 面付け方向
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.PageOrder, DtAttribute.PropPageLayoutOrder);

			// 章分割
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.ChapDivide, DtAttribute.PropChapterEnd);

			// 印刷スタイル
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.PrintStyle, DtAttribute.PropPrintStyle);

			// 開き側
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.BindLocation, DtAttribute.PropBindingLocation);
			// 原稿横縮小
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.MsAdjust, DtAttribute.PropManuscriptAdjustment);

			// ステープル
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.Staple, DtAttribute.PropStaple);
			// ステープル位置
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.StaplePos, DtAttribute.PropStaplePosition);
			// 2分断(不連続)
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.ZFold, DtAttribute.PropFolding);

			// 開き方向
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.BkltOpen, DtAttribute.PropBookOpening);
			// 帳合方法
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.BkltSaddleStitch, DtAttribute.PropBookletType);

			// センターでの断裁
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.BkltBindCenter, DtAttribute.PropBookletManuscriptAdjustment);
			// 印刷方法
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.BkltUnit, DtAttribute.PropBookletPrintMethod);
			// 冊子ページ数
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.BkltVolPage, DtAttribute.PropBookletPageCountPerVolume);

			// 表紙の給紙方法
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.FrontCoverSource, DtAttribute.PropBookletFrontCoverPaperSource);
			// 裏表紙の給紙方法
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.BackCoverSource, DtAttribute.PropBookletBackCoverPaperSource);
			// タブ紙の給紙方法
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.TabpSource, DtAttribute.PropBookletTabpPaperSource);
			// タブ紙のフォーマットタイプ
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.TabpType, DtAttribute.PropBookletTabpFormat);
			// 挿入紙の給紙方法
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.InterleaveSource, DtAttribute.PropBookletInsertSheetPaperSource);

			// 挿入紙あとの印刷方法
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.InterleavePrint, DtAttribute.PropBookletInsertSheetPrintMode);

			// 表(1ページ目)インデックス紙のタイプ
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.IndextabType, DtAttribute.PropBookletIndextab1stPageFormat);
			// 表紙の印刷面
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.FrontCoverPrint, DtAttribute.PropBookletFrontCoverPrint);
			// 裏表紙の印刷面
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.BackCoverPrint, DtAttribute.PropBookletBackCoverPrint);

			// 穴あけサイズ
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.HolePunch, DtAttribute.PropHolePunch);

			// トラストプリント
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.Trustprint, DtAttribute.PropTrustprint);
			// 枠
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.BorderLine, DtAttribute.PropBorderline);

			// 配置方法
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.MsArrange, DtAttribute.PropManuscriptArrange);

			// 指定開始ページ
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.FirstPage, DtAttribute.PropPrintFirstPage);
			// 指定終了ページ
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.LastPage, DtAttribute.PropPrintLastPage);

			//////////////////////////////////////////
			// Value-Value ConvertTable
			//////////////////////////////////////////
			m_bookAttributeSimpleValueConvertTable = new Dictionary<DtIwdAttributeId, Dictionary<object, object>>();

			// Keys here are boxed objects, so Dictionary<object, object> compares them with
			// object.Equals, which also compares the boxed type. A boxed (byte)1 never matches a
			// boxed int 1 or (short)1, so a lookup only hits when the source value has the same
			// type as the key. PaperSize has an id mapping but no value table here.
			Dictionary<object, object> IwdProjMapK2I_DocOrientation = new Dictionary<object, object> {
				{ (byte)1, DtPaperOrient.Portrait },
				{ (byte)2, DtPaperOrient.Landscape },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.DocOrientation, IwdProjMapK2I_DocOrientation);

			// The keys are positions in a list, not page counts. For example, key 3 gives Layout4
			// and key 7 gives Layout16.
			Dictionary<object, object> IwdProjMapK2I_PageLayout = new Dictionary<object, object> {
				{ (byte)1, DtPageLayout.Layout1 },
				{ (byte)2, DtPageLayout.Layout2 },
				{ (byte)3, DtPageLayout.Layout4 },
				{ (byte)4, DtPageLayout.Layout6 },
				{ (byte)5, DtPageLayout.Layout8 },
				{ (byte)6, DtPageLayout.Layout9 },
				{ (byte)7, DtPageLayout.Layout16 },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.PageLayout, IwdProjMapK2I_PageLayout);

			// Several source values map to the same order: 1 and 5, 2 and 6, 3 and 7, and 4 and 11
			// each share a result. Turning this table around therefore cannot restore the original
			// value. Key 0 gives None.
			Dictionary<object, object> IwdProjMapK2I_PageOrder = new Dictionary<object, object> {
				{ (byte)0, DtPageLayoutOrder.None },
				{ (byte)1, DtPageLayoutOrder.LeftRightTopBottom },
				{ (byte)2, DtPageLayoutOrder.RightLeftTopBottom },
				{ (byte)3, DtPageLayoutOrder.TopBottomLeftRight },
				{ (byte)4, DtPageLayoutOrder.BottomTopLeftRight },
				{ (byte)5, DtPageLayoutOrder.LeftRightTopBottom },
				{ (byte)6, DtPageLayoutOrder.RightLeftTopBottom },
				{ (byte)7, DtPageLayoutOrder.TopBottomLeftRight },
				{ (byte)8, DtPageLayoutOrder.TopBottomRightLeft },
				{ (byte)9, DtPageLayoutOrder.LeftRightBottomTop },
				{ (byte)10, DtPageLayoutOrder.RightLeftBottomTop },
				{ (byte)11, DtPageLayoutOrder.BottomTopLeftRight },
				{ (byte)12, DtPageLayoutOrder.BottomTopRightLeft },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.PageOrder, IwdProjMapK2I_PageOrder);

			Dictionary<object, object> IwdProjMapK2I_ChapDivide = new Dictionary<object, object> {
				{ (byte)0, DtChapterEnd.None },
				{ (byte)1, DtChapterEnd.NextPage },
				{ (byte)2, DtChapterEnd.NextSheet },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.ChapDivide, IwdProjMapK2I_ChapDivide);

			Dictionary<object, object> IwdProjMapK2I_PrintStyle = new Dictionary<object, object> {
				{ (byte)1, DtPrintStyle.Simplex },
				{ (byte)2, DtPrintStyle.Duplex },
				{ (byte)3, DtPrintStyle.Booklet },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.PrintStyle, IwdProjMapK2I_PrintStyle);

			// Keys 5 to 8 repeat the results of 1 to 4 (Top, Bottom, Left, Right), so two source
			// values lead to each location.
			Dictionary<object, object> IwdProjMapK2I_BindLocation = new Dictionary<object, object> {
				{ (byte)1, DtBindingLocation.Top },
				{ (byte)2, DtBindingLocation.Bottom },
				{ (byte)3, DtBindingLocation.Left },
				{ (byte)4, DtBindingLocation.Right },
				{ (byte)5, DtBindingLocation.Top },
				{ (byte)6, DtBindingLocation.Bottom },
				{ (byte)7, DtBindingLocation.Left },
				{ (byte)8, DtBindingLocation.Right },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.BindLocation, IwdProjMapK2I_BindLocation);

			Dictionary<object, object> IwdProjMapK2I_MsAdjust = new Dictionary<object, object> {
				{ (byte)1, DtManuscriptAdjustment.Off },
				{ (byte)2, DtManuscriptAdjustment.On },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.MsAdjust, IwdProjMapK2I_MsAdjust);

			Dictionary<object, object> IwdProjMapK2I_Staple = new Dictionary<object, object> {
				{ (byte)0, DtStaple.None },
				{ (byte)1, DtStaple.Corner },
				{ (byte)2, DtStaple.Double },
				{ (byte)3, DtStaple.SaddleStitch },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.Staple, IwdProjMapK2I_Staple);

			Dictionary<object, object> IwdProjMapK2I_StaplePos = new Dictionary<object, object> {
				{ (byte)1, DtStaplePosition.TopLeft },
				{ (byte)2, DtStaplePosition.BottomLeft },
				{ (byte)3, DtStaplePosition.TopRight },
				{ (byte)4, DtStaplePosition.BottomRight },
				{ (byte)5, DtStaplePosition.Left },
				{ (byte)6, DtStaplePosition.Right },
				{ (byte)7, DtStaplePosition.Top },
				{ (byte)8, DtStaplePosition.Bottom },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.StaplePos, IwdProjMapK2I_StaplePos);

			Dictionary<object, object> IwdProjMapK2I_ZFold = new Dictionary<object, object> {
				{ (byte)0, DtFolding.None },
				{ (byte)1, DtFolding.ZFold },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.ZFold, IwdProjMapK2I_ZFold);

			Dictionary<object, object> IwdBookMapK2I_Open = new Dictionary<object, object> {
				{ (byte)1, DtBookOpening.Left },
				{ (byte)2, DtBookOpening.Right },
				{ (byte)3, DtBookOpening.Top },
				{ (byte)4, DtBookOpening.Bottom },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.BkltOpen, IwdBookMapK2I_Open);

			Dictionary<object, object> IwdBookMapK2I_SaddleStitch = new Dictionary<object, object> {
				{ (byte)0, DtBookletType.Standard },
				{ (byte)1, DtBookletType.SaddleStitch },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.BkltSaddleStitch, IwdBookMapK2I_SaddleStitch);

			Dictionary<object, object> IwdBookMapK2I_BindCenter = new Dictionary<object, object> {
				{ (byte)0, DtBookletManuscriptAdjustment.Off },
				{ (byte)1, DtBookletManuscriptAdjustment.On },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.BkltBindCenter, IwdBookMapK2I_BindCenter);

			Dictionary<object, object> IwdBookMapK2I_BkltUnit = new Dictionary<object, object> {
				{ (byte)1, DtBookletPrintMethod.Single },
				{ (byte)2, DtBookletPrintMethod.Split },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.BkltUnit, IwdBookMapK2I_BkltUnit);

			// This table has no entries, so a lookup for any page-count value finds nothing in it.
			Dictionary<object, object> IwdBookMapK2I_BkltVolPage = new Dictionary<object, object>();
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.BkltVolPage, IwdBookMapK2I_BkltVolPage);

			// These keys are boxed int, unlike the byte keys used elsewhere. Both 0 and -1 give
			// Auto, and no other source value is listed.
			Dictionary<object, object> IwdBookMapK2I_FrontCoverSource = new Dictionary<object, object> {
				{ 0, DtPaperSource.Auto },
				{ -1, DtPaperSource.Auto },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.FrontCoverSource, IwdBookMapK2I_FrontCoverSource);

			Dictionary<object, object> IwdBookMapK2I_BackCoverSource = new Dictionary<object, object> {
				{ 0, DtPaperSource.Auto },
				{ -1, DtPaperSource.Auto },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.BackCoverSource, IwdBookMapK2I_BackCoverSource);

			// Same int-keyed pattern as the cover sources: 0 and -1 give Auto, and nothing else is
			// listed.
			Dictionary<object, object> IwdBookMapK2I_TabpSource = new Dictionary<object, object> {
				{ 0, DtPaperSource.Auto },
				{ -1, DtPaperSource.Auto },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.TabpSource, IwdBookMapK2I_TabpSource);

			// Keys are boxed short, so byte or int source values will not match them. Two ranges
			// lead to the same nine formats: 2 to 10 and 22 to 30. For example, both 4 and 24 give
			// Tab3; the tab number is the key minus 1, or the key minus 21.
			Dictionary<object, object> IwdBookMapK2I_TabpType = new Dictionary<object, object> {
				{ (short)2, DtTabPaperFormat.Tab1 },
				{ (short)3, DtTabPaperFormat.Tab2 },
				{ (short)4, DtTabPaperFormat.Tab3 },
				{ (short)5, DtTabPaperFormat.Tab4 },
				{ (short)6, DtTabPaperFormat.Tab5 },
				{ (short)7, DtTabPaperFormat.Tab6 },
				{ (short)8, DtTabPaperFormat.Tab7 },
				{ (short)9, DtTabPaperFormat.Tab8 },
				{ (short)10, DtTabPaperFormat.Tab9 },
				{ (short)22, DtTabPaperFormat.Tab1 },
				{ (short)23, DtTabPaperFormat.Tab2 },
				{ (short)24, DtTabPaperFormat.Tab3 },
				{ (short)25, DtTabPaperFormat.Tab4 },
				{ (short)26, DtTabPaperFormat.Tab5 },
				{ (short)27, DtTabPaperFormat.Tab6 },
				{ (short)28, DtTabPaperFormat.Tab7 },
				{ (short)29, DtTabPaperFormat.Tab8 },
				{ (short)30, DtTabPaperFormat.Tab9 },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.TabpType, IwdBookMapK2I_TabpType);

			// Int keys, with 0 and -1 both giving Auto, as for the cover and tab sources.
			Dictionary<object, object> IwdBookMapK2I_InterleaveSource = new Dictionary<object, object> {
				{ 0, DtPaperSource.Auto },
				{ -1, DtPaperSource.Auto },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.InterleaveSource, IwdBookMapK2I_InterleaveSource);

			Dictionary<object, object> IwdBookMapK2I_InterleavePrint = new Dictionary<object, object> {
				{ (byte)0, DtInsertSheetPrintMode.NoPrint },
				{ (byte)1, DtInsertSheetPrintMode.Print },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.InterleavePrint, IwdBookMapK2I_InterleavePrint);

			// The results here are plain boxed int values, not an enum. Source values 255 and 0
			// both give 0, and 1 gives 1.
			Dictionary<object, object> IwdBookMapK2I_IndextabType = new Dictionary<object, object> {
				{ (byte)255, 0 },
				{ (byte)0, 0 },
				{ (byte)1, 1 },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.IndextabType, IwdBookMapK2I_IndextabType);

			Dictionary<object, object> IwdBookMapK2I_FrontCoverPrint = new Dictionary<object, object> {
				{ (byte)0, DtCoverPrintMode.NoPrint },
				{ (byte)1, DtCoverPrintMode.Print },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.FrontCoverPrint, IwdBookMapK2I_FrontCoverPrint);

			Dictionary<object, object> IwdBookMapK2I_BackCoverPrint = new Dictionary<object, object> {
				{ (byte)0, DtCoverPrintMode.NoPrint },
				{ (byte)1, DtCoverPrintMode.Print },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.BackCoverPrint, IwdBookMapK2I_BackCoverPrint);

			Dictionary<object, object> IwdBookMapK2I_HolePunch = new Dictionary<object, object> {
				{ (byte)0, DtHolePunch.None },
				{ (byte)1, DtHolePunch.Punch },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.HolePunch, IwdBookMapK2I_HolePunch);

			// The value stays the same but its type changes from a boxed byte to a boxed int. Any
			// comparison of the result against a byte would therefore fail.
			Dictionary<object, object> IwdBookMapK2I_Trustprint = new Dictionary<object, object> {
				{ (byte)0, 0 },
				{ (byte)1, 1 },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.Trustprint, IwdBookMapK2I_Trustprint);

			// Keys 0 to 8 run in order: 0 gives None, and each style then takes two consecutive
			// keys, thin before thick.
			Dictionary<object, object> IwdBookMapK2I_BorderLine = new Dictionary<object, object> {
				{ (byte)0, DtBorderline.None },
				{ (byte)1, DtBorderline.SolidThin },
				{ (byte)2, DtBorderline.SolidThick },
				{ (byte)3, DtBorderline.DashedThin },
				{ (byte)4, DtBorderline.DashedThick },
				{ (byte)5, DtBorderline.DottedThin },
				{ (byte)6, DtBorderline.DottedThick },
				{ (byte)7, DtBorderline.DoubleThin },
				{ (byte)8, DtBorderline.DoubleThick },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.BorderLine, IwdBookMapK2I_BorderLine);

			// Keys 1 to 9 cover a 3×3 grid row by row, top to bottom and left to right. For
			// example, 5 gives Center and 7 gives BottomLeft.
			Dictionary<object, object> IwdBookMapK2I_MsArrange = new Dictionary<object, object> {
				{ (byte)1, DtManuscriptArrange.TopLeft },
				{ (byte)2, DtManuscriptArrange.TopCenter },
				{ (byte)3, DtManuscriptArrange.TopRight },
				{ (byte)4, DtManuscriptArrange.MiddleLeft },
				{ (byte)5, DtManuscriptArrange.Center },
				{ (byte)6, DtManuscriptArrange.MiddleRight },
				{ (byte)7, DtManuscriptArrange.BottomLeft },
				{ (byte)8, DtManuscriptArrange.BottomCenter },
				{ (byte)9, DtManuscriptArrange.BottomRight },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.MsArrange, IwdBookMapK2I_MsArrange);

			// There is no key 0. Only 1 (Default) and 2 (BackSide) are listed.
			Dictionary<object, object> IwdProjMapK2I_FirstPage = new Dictionary<object, object> {
				{ (byte)1, DtPrintFirstPage.Default },
				{ (byte)2, DtPrintFirstPage.BackSide },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.FirstPage, IwdProjMapK2I_FirstPage);

			// There is no key 0. Values 1 to 3 give Default, FrontSide and BackSide.
			Dictionary<object, object> IwdProjMapK2I_LastPage = new Dictionary<object, object> {
				{ (byte)1, DtPrintLastPage.Default },
				{ (byte)2, DtPrintLastPage.FrontSide },
				{ (byte)3, DtPrintLastPage.BackSide },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.LastPage, IwdProjMapK2I_LastPage);
		}
	}
}
