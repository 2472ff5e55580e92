/*
 * Builds the two lookup tables that turn IWD book attributes into binder DtAttribute settings. The
 * first maps each IWD attribute ID to the DtAttribute it sets. The second maps the same IDs to a
 * dictionary that turns a raw IWD value into the binder value. Each call assigns a new dictionary
 * to both fields, so earlier contents are dropped, not merged. Because the value dictionaries use
 * object keys, a raw value only matches when it is boxed as the same numeric type as the key
 * stored here.
 */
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
			// A new dictionary is created on each call, so the Add calls below cannot collide with
			// entries from an earlier run. Listing the same IWD ID twice within this method would
			// make Dictionary.Add throw ArgumentException.
			m_bookAttributeSimpleIdConvertTable = new Dictionary<DtIwdAttributeId, DtAttribute>();

			// 用紙サイズ
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.PaperSize, DtAttribute.PaperSize);
			// Document orientation on the IWD side maps to the binder's paper orientation
			// attribute. The names differ, but the pairing is one-to-one.
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.DocOrientation, DtAttribute.PaperOrient);
			// 面付け
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.PageLayout, DtAttribute.PageLayout);

			// 面付け方向
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.PageOrder, DtAttribute.PageLayoutOrder);

			// 章分割
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.ChapDivide, DtAttribute.ChapterEnd);

			// 印刷スタイル
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.PrintStyle, DtAttribute.PrintStyle);

			// 開き側
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.BindLocation, DtAttribute.BindingLocation);
			// 原稿横縮小
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.MsAdjust, DtAttribute.ManuscriptAdjustment);

			// ステープル
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.Staple, DtAttribute.Staple);
			// ステープル位置
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.StaplePos, DtAttribute.StaplePosition);
			// 2分断(不連続)
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.ZFold, DtAttribute.Folding);

			// 開き方向
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.BkltOpen, DtAttribute.BookOpening);
			// 帳合方法
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.BkltSaddleStitch, DtAttribute.BookletType);

			// センターでの断裁
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.BkltBindCenter, DtAttribute.BookletManuscriptAdjustment);
			// 印刷方法
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.BkltUnit, DtAttribute.BookletPrintMethod);
			// 冊子ページ数
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.BkltVolPage, DtAttribute.BookletSheetsPerSet);

			// 表紙の給紙方法
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.FrontCoverSource, DtAttribute.FrontCoverSource);
			// 裏表紙の給紙方法
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.BackCoverSource, DtAttribute.BackCoverSource);
			// タブ紙の給紙方法
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.TabpSource, DtAttribute.TabPaperSource);
			// タブ紙のフォーマットタイプ
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.TabpType, DtAttribute.TabPaperFormat);
			// 挿入紙の給紙方法
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.InterleaveSource, DtAttribute.InsertedSheetSource);

			// 挿入紙あとの印刷方法
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.InterleavePrint, DtAttribute.InsertedSheetPrintMode);

			// 表(1ページ目)インデックス紙のタイプ
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.IndextabType, DtAttribute.TabPaperType);
			// 表紙の印刷面
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.FrontCoverPrint, DtAttribute.FrontCoverPrintMode);
			// 裏表紙の印刷面
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.BackCoverPrint, DtAttribute.BackCoverPrintMode);

			// 穴あけサイズ
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.HolePunch, DtAttribute.HolePunch);

			// トラストプリント
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.Trustprint, DtAttribute.TrustPrint);
			// 枠
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.BorderLine, DtAttribute.Borderline);

			// 配置方法
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.MsArrange, DtAttribute.ManuscriptArrange);

			// 指定開始ページ
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.FirstPage, DtAttribute.PrintFirstPage);
			// 指定終了ページ
			m_bookAttributeSimpleIdConvertTable.Add(DtIwdAttributeId.LastPage, DtAttribute.PrintLastPage);

			//////////////////////////////////////////
			// Value-Value ConvertTable
			//////////////////////////////////////////
			m_bookAttributeSimpleValueConvertTable = new Dictionary<DtIwdAttributeId, Dictionary<object, object>>();

			// Keys here and in most tables below are boxed bytes. A boxed int 1 is not equal to a
			// boxed byte 1, so a lookup with an int would miss even though the number matches.
			// PaperSize is in the ID table above but has no value table in this method.
			Dictionary<object, object> IwdProjMapK2I_DocOrientation = new Dictionary<object, object> {
				{ (byte)1, DtPaperOrient.Portrait },
				{ (byte)2, DtPaperOrient.Landscape },
			};
			// Each value table is registered under the same IWD ID used in the ID table. Together
			// the two tables give the target attribute and the translated value.
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.DocOrientation, IwdProjMapK2I_DocOrientation);

			// The raw value is a position in the list, not the number of pages per sheet. For
			// example, raw 6 yields NineUp and raw 7 yields SixteenUp.
			Dictionary<object, object> IwdProjMapK2I_PageLayout = new Dictionary<object, object> {
				{ (byte)1, DtPageLayout.OneUp },
				{ (byte)2, DtPageLayout.TwoUp },
				{ (byte)3, DtPageLayout.FourUp },
				{ (byte)4, DtPageLayout.SixUp },
				{ (byte)5, DtPageLayout.EightUp },
				{ (byte)6, DtPageLayout.NineUp },
				{ (byte)7, DtPageLayout.SixteenUp },
			};
			// Raw values outside 1 to 7, including 0, have no entry here.
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.PageLayout, IwdProjMapK2I_PageLayout);

			// Several raw values share a target, so the mapping is many-to-one. Raw 1 and 5 both
			// give AcrossFromUpperLeft, and raw 4 and 11 both give UpperFromLowerLeft. Inverting
			// this table would not give a single raw value for those targets.
			Dictionary<object, object> IwdProjMapK2I_PageOrder = new Dictionary<object, object> {
				{ (byte)0, DtPageLayoutOrder.None },
				{ (byte)1, DtPageLayoutOrder.AcrossFromUpperLeft },
				{ (byte)2, DtPageLayoutOrder.AcrossFromUpperRight },
				{ (byte)3, DtPageLayoutOrder.DownFromUpperLeft },
				{ (byte)4, DtPageLayoutOrder.UpperFromLowerLeft },
				{ (byte)5, DtPageLayoutOrder.AcrossFromUpperLeft },
				{ (byte)6, DtPageLayoutOrder.AcrossFromUpperRight },
				{ (byte)7, DtPageLayoutOrder.DownFromUpperLeft },
				{ (byte)8, DtPageLayoutOrder.DownFromUpperRight },
				{ (byte)9, DtPageLayoutOrder.RightFromLowerLeft },
				{ (byte)10, DtPageLayoutOrder.LeftFromLowerRight },
				{ (byte)11, DtPageLayoutOrder.UpperFromLowerLeft },
				{ (byte)12, DtPageLayoutOrder.UpperFromLowerRight },
			};
			// Raw 0 is present here and maps to DtPageLayoutOrder.None, unlike the page layout
			// table.
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.PageOrder, IwdProjMapK2I_PageOrder);

			// This table uses three states, 0 to 2, rather than an on/off pair. Raw 2 selects
			// NextSheet.
			Dictionary<object, object> IwdProjMapK2I_ChapDivide = new Dictionary<object, object> {
				{ (byte)0, DtChapterEnd.No },
				{ (byte)1, DtChapterEnd.Yes },
				{ (byte)2, DtChapterEnd.NextSheet },
			};
			// Registered under ChapDivide, which the ID table maps to DtAttribute.ChapterEnd.
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.ChapDivide, IwdProjMapK2I_ChapDivide);

			// Raw 3 selects Booklet. It sits in the same table as the one-sided and two-sided
			// styles.
			Dictionary<object, object> IwdProjMapK2I_PrintStyle = new Dictionary<object, object> {
				{ (byte)1, DtPrintStyle.OneSide },
				{ (byte)2, DtPrintStyle.BothSides },
				{ (byte)3, DtPrintStyle.Booklet },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.PrintStyle, IwdProjMapK2I_PrintStyle);

			// Raw values 5 to 8 repeat the targets of 1 to 4 in the same order. For example, raw 7
			// and raw 3 both give Left.
			Dictionary<object, object> IwdProjMapK2I_BindLocation = new Dictionary<object, object> {
				{ (byte)1, DtBindingLocation.Up },
				{ (byte)2, DtBindingLocation.Down },
				{ (byte)3, DtBindingLocation.Left },
				{ (byte)4, DtBindingLocation.Right },
				{ (byte)5, DtBindingLocation.Up },
				{ (byte)6, DtBindingLocation.Down },
				{ (byte)7, DtBindingLocation.Left },
				{ (byte)8, DtBindingLocation.Right },
			};
			// As with page order, several raw values map to each binding location, so the reverse
			// direction is ambiguous.
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.BindLocation, IwdProjMapK2I_BindLocation);

			// Raw 1 is Off and raw 2 is On. Raw 0 has no entry, unlike the zero-based on/off
			// tables further down.
			Dictionary<object, object> IwdProjMapK2I_MsAdjust = new Dictionary<object, object> {
				{ (byte)1, DtManuscriptAdjustment.Off },
				{ (byte)2, DtManuscriptAdjustment.On },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.MsAdjust, IwdProjMapK2I_MsAdjust);

			// Raw 0 is Off. Raw 3 selects SaddleStitch inside the staple setting, separate from
			// the booklet saddle-stitch table below.
			Dictionary<object, object> IwdProjMapK2I_Staple = new Dictionary<object, object> {
				{ (byte)0, DtStaple.Off },
				{ (byte)1, DtStaple.CornerStaple },
				{ (byte)2, DtStaple.Double },
				{ (byte)3, DtStaple.SaddleStitch },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.Staple, IwdProjMapK2I_Staple);

			// Eight positions are keyed 1 to 8. Raw 0 has no entry.
			Dictionary<object, object> IwdProjMapK2I_StaplePos = new Dictionary<object, object> {
				{ (byte)1, DtStaplePosition.TopLeft },
				{ (byte)2, DtStaplePosition.BottomLeft },
				{ (byte)3, DtStaplePosition.TopRight },
				{ (byte)4, DtStaplePosition.BottomRight },
				{ (byte)5, DtStaplePosition.Dualleft },
				{ (byte)6, DtStaplePosition.DualRight },
				{ (byte)7, DtStaplePosition.DualTop },
				{ (byte)8, DtStaplePosition.DualBottom },
			};
			// Registered under StaplePos, which the ID table maps to DtAttribute.StaplePosition.
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.StaplePos, IwdProjMapK2I_StaplePos);

			// Only raw 0 (Off) and raw 1 (ZFold) are defined. The ID table sends this setting to
			// DtAttribute.Folding.
			Dictionary<object, object> IwdProjMapK2I_ZFold = new Dictionary<object, object> {
				{ (byte)0, DtFolding.Off },
				{ (byte)1, DtFolding.ZFold },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.ZFold, IwdProjMapK2I_ZFold);

			// Raw values 1 to 4 map to the four opening edges. Raw 0 has no entry.
			Dictionary<object, object> IwdBookMapK2I_Open = new Dictionary<object, object> {
				{ (byte)1, DtBookOpening.OPENING_LEFT },
				{ (byte)2, DtBookOpening.OPENING_RIGHT },
				{ (byte)3, DtBookOpening.OPENING_TOP },
				{ (byte)4, DtBookOpening.OPENING_BOTTOM },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.BkltOpen, IwdBookMapK2I_Open);

			// Zero-based on/off pair. Raw 0 gives DtBookletType.None and raw 1 gives SaddleStitch.
			Dictionary<object, object> IwdBookMapK2I_SaddleStitch = new Dictionary<object, object> {
				{ (byte)0, DtBookletType.None },
				{ (byte)1, DtBookletType.SaddleStitch },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.BkltSaddleStitch, IwdBookMapK2I_SaddleStitch);

			// Raw 1 maps to CENTER, the only non-Off state in this table.
			Dictionary<object, object> IwdBookMapK2I_BindCenter = new Dictionary<object, object> {
				{ (byte)0, DtBookletManuscriptAdjustment.Off },
				{ (byte)1, DtBookletManuscriptAdjustment.CENTER },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.BkltBindCenter, IwdBookMapK2I_BindCenter);

			// Raw 1 prints all pages at once, and raw 2 divides the booklet into sets.
			Dictionary<object, object> IwdBookMapK2I_BkltUnit = new Dictionary<object, object> {
				{ (byte)1, DtBookletPrintMethod.AllPagesAtOnce },
				{ (byte)2, DtBookletPrintMethod.DivideIntoSets },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.BkltUnit, IwdBookMapK2I_BkltUnit);

			// This table has no entries, so every lookup in it finds no match for any raw value.
			Dictionary<object, object> IwdBookMapK2I_BkltVolPage = new Dictionary<object, object>();
			// It is still registered, so asking the outer table for BkltVolPage finds a dictionary
			// rather than failing.
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.BkltVolPage, IwdBookMapK2I_BkltVolPage);

			// Unlike most tables, the keys are boxed int, not byte, because the literals carry no
			// cast. Both 0 and -1 map to Auto. Any other tray number has no entry.
			Dictionary<object, object> IwdBookMapK2I_FrontCoverSource = new Dictionary<object, object> {
				{ 0, DtPaperSource.Auto },
				{ -1, DtPaperSource.Auto },
			};
			// Registered under FrontCoverSource, which the ID table maps to
			// DtAttribute.FrontCoverSource.
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.FrontCoverSource, IwdBookMapK2I_FrontCoverSource);

			// Same int keys and the same two-to-one mapping to Auto as the front cover table.
			Dictionary<object, object> IwdBookMapK2I_BackCoverSource = new Dictionary<object, object> {
				{ 0, DtPaperSource.Auto },
				{ -1, DtPaperSource.Auto },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.BackCoverSource, IwdBookMapK2I_BackCoverSource);

			// Tab paper source follows the same pattern: int keys, with 0 and -1 both giving Auto.
			Dictionary<object, object> IwdBookMapK2I_TabpSource = new Dictionary<object, object> {
				{ 0, DtPaperSource.Auto },
				{ -1, DtPaperSource.Auto },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.TabpSource, IwdBookMapK2I_TabpSource);

			// Keys are boxed short. A byte or int lookup will not match them. Raw 22 to 30 repeat
			// the formats of 2 to 10, so raw 23 and raw 3 both give ThreeTab.
			Dictionary<object, object> IwdBookMapK2I_TabpType = new Dictionary<object, object> {
				{ (short)2, DtTabPaperFormat.TwoTab },
				{ (short)3, DtTabPaperFormat.ThreeTab },
				{ (short)4, DtTabPaperFormat.FourTab },
				{ (short)5, DtTabPaperFormat.FiveTab },
				{ (short)6, DtTabPaperFormat.SixTab },
				{ (short)7, DtTabPaperFormat.SevenTab },
				{ (short)8, DtTabPaperFormat.EightTab },
				{ (short)9, DtTabPaperFormat.NineTab },
				{ (short)10, DtTabPaperFormat.TenTab },
				{ (short)22, DtTabPaperFormat.TwoTab },
				{ (short)23, DtTabPaperFormat.ThreeTab },
				{ (short)24, DtTabPaperFormat.FourTab },
				{ (short)25, DtTabPaperFormat.FiveTab },
				{ (short)26, DtTabPaperFormat.SixTab },
				{ (short)27, DtTabPaperFormat.SevenTab },
				{ (short)28, DtTabPaperFormat.EightTab },
				{ (short)29, DtTabPaperFormat.NineTab },
				{ (short)30, DtTabPaperFormat.TenTab },
			};
			// Raw values 0, 1 and 11 to 21 are not in this table.
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.TabpType, IwdBookMapK2I_TabpType);

			// Inserted sheet source uses the same int-keyed 0/-1 to Auto mapping as the cover and
			// tab sources.
			Dictionary<object, object> IwdBookMapK2I_InterleaveSource = new Dictionary<object, object> {
				{ 0, DtPaperSource.Auto },
				{ -1, DtPaperSource.Auto },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.InterleaveSource, IwdBookMapK2I_InterleaveSource);

			// The IWD value is the key, so raw 0 gives No and raw 1 gives Yes.
			Dictionary<object, object> IwdBookMapK2I_InterleavePrint = new Dictionary<object, object> {
				{ (byte)0, DtInsertSheetPrintMode.No },
				{ (byte)1, DtInsertSheetPrintMode.Yes },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.InterleavePrint, IwdBookMapK2I_InterleavePrint);

			// The targets here are plain boxed ints, not an enum. Both 255 and 0 give 0, and 1
			// gives 1.
			Dictionary<object, object> IwdBookMapK2I_IndextabType = new Dictionary<object, object> {
				{ (byte)255, 0 },
				{ (byte)0, 0 },
				{ (byte)1, 1 },
			};
			// Registered under IndextabType, which the ID table maps to DtAttribute.TabPaperType.
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.IndextabType, IwdBookMapK2I_IndextabType);

			// Zero-based yes/no pair for the front cover print mode.
			Dictionary<object, object> IwdBookMapK2I_FrontCoverPrint = new Dictionary<object, object> {
				{ (byte)0, DtCoverPrintMode.No },
				{ (byte)1, DtCoverPrintMode.Yes },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.FrontCoverPrint, IwdBookMapK2I_FrontCoverPrint);

			// Same zero-based yes/no pair as the front cover, applied to the back cover.
			Dictionary<object, object> IwdBookMapK2I_BackCoverPrint = new Dictionary<object, object> {
				{ (byte)0, DtCoverPrintMode.No },
				{ (byte)1, DtCoverPrintMode.Yes },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.BackCoverPrint, IwdBookMapK2I_BackCoverPrint);

			// Only Off and Punch are defined. The ID table sends this setting to
			// DtAttribute.HolePunch.
			Dictionary<object, object> IwdBookMapK2I_HolePunch = new Dictionary<object, object> {
				{ (byte)0, DtHolePunch.Off },
				{ (byte)1, DtHolePunch.Punch },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.HolePunch, IwdBookMapK2I_HolePunch);

			// Like the index tab table, the targets are boxed ints. The byte key becomes an int
			// with the same number, so raw 1 gives int 1.
			Dictionary<object, object> IwdBookMapK2I_Trustprint = new Dictionary<object, object> {
				{ (byte)0, 0 },
				{ (byte)1, 1 },
			};
			// Registered under Trustprint, which the ID table maps to DtAttribute.TrustPrint.
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.Trustprint, IwdBookMapK2I_Trustprint);

			// Raw 0 is None. Raw 1 to 8 alternate between thin and thick for each line style, so
			// odd values are thin and even values are thick.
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

			// The nine positions run row by row from the top left. For example, raw 5 is Center
			// and raw 9 is RightBottom.
			Dictionary<object, object> IwdBookMapK2I_MsArrange = new Dictionary<object, object> {
				{ (byte)1, DtManuscriptArrange.LeftTop },
				{ (byte)2, DtManuscriptArrange.CenterTop },
				{ (byte)3, DtManuscriptArrange.RightTop },
				{ (byte)4, DtManuscriptArrange.LeftCenter },
				{ (byte)5, DtManuscriptArrange.Center },
				{ (byte)6, DtManuscriptArrange.RightCenter },
				{ (byte)7, DtManuscriptArrange.LeftBottom },
				{ (byte)8, DtManuscriptArrange.CenterBottom },
				{ (byte)9, DtManuscriptArrange.RightBottom },
			};
			// Raw 0 has no entry in this table.
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.MsArrange, IwdBookMapK2I_MsArrange);

			// Raw 1 follows the page order and raw 2 forces the back side. There is no front-side
			// option for the first page.
			Dictionary<object, object> IwdProjMapK2I_FirstPage = new Dictionary<object, object> {
				{ (byte)1, DtPrintFirstPage.FollowPageOrder },
				{ (byte)2, DtPrintFirstPage.BackSide },
			};
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.FirstPage, IwdProjMapK2I_FirstPage);

			// The last page has three choices, keyed 1 to 3. Raw 2 gives FrontSide and raw 3 gives
			// BackSide.
			Dictionary<object, object> IwdProjMapK2I_LastPage = new Dictionary<object, object> {
				{ (byte)1, DtPrintLastPage.FollowPageOrder },
				{ (byte)2, DtPrintLastPage.FrontSide },
				{ (byte)3, DtPrintLastPage.BackSide },
			};
			// This is the last registration, so once it returns both tables are fully populated.
			m_bookAttributeSimpleValueConvertTable.Add(DtIwdAttributeId.LastPage, IwdProjMapK2I_LastPage);
		}
	}
}
