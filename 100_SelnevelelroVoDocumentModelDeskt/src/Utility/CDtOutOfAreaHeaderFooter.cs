/*
 * Reports whether a header or footer lies outside the printable area, with its setting type,
 * chapter index and offset in points, and derives that offset as millimetre and inch strings
 * rounded up for display.
 */
using System;
using System.Text;
using Selnevel.elroVo.Binder.Common;
using Selnevel.iW.Common.Library.Data;
using System.Globalization;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Utility
{
	/// <summary>
	/// 印刷可能範囲外のヘッダ・フッタ情報クラスです。
	/// </summary>
	public class CDtOutOfAreaHeaderFooter
	{
		/// <summary>
		/// Defaults describe no finding: nothing out of area, whole-document setting, chapter index
		/// -1 and zero offset.
		/// </summary>
		public CDtOutOfAreaHeaderFooter()
		{
			IsFoundOutOfArea = false;
			SettingType = DtHeaderFooterSettingType.EntireDocument;
			ChapterIndex = -1;
			PaperOffset = 0;
		}

		/// <summary>
		/// オーバーライドされた ToString。
		/// </summary>
		/// <returns>オブジェクトを表す文字列。</returns>
		public override String ToString()
		{
			System.Text.StringBuilder execInfo = new System.Text.StringBuilder();
			execInfo.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
			execInfo.AppendFormat(CultureInfo.CurrentCulture, ", IsFoundOutOfArea: {0}", IsFoundOutOfArea);
			execInfo.AppendFormat(CultureInfo.CurrentCulture, ", SettingType: {0}", SettingType);
			execInfo.AppendFormat(CultureInfo.CurrentCulture, ", ChapterIndex: {0}", ChapterIndex);
			execInfo.AppendFormat(CultureInfo.CurrentCulture, ", PaperOffset: {0}", PaperOffset);
			execInfo.AppendFormat(CultureInfo.CurrentCulture, ", PaperOffsetMm: {0}", PaperOffsetMm);
			execInfo.AppendFormat(CultureInfo.CurrentCulture, ", PaperOffsetInch: {0}", PaperOffsetInch);

			return execInfo.ToString();
		}

		/// <summary>印刷可能範囲外のヘッダ・フッタが存在するかどうか</summary>
		public Boolean IsFoundOutOfArea { get; set; }

		/// <summary>内容・表示種別</summary>
		public DtHeaderFooterSettingType SettingType { get; set; }

		/// <summary>章インデックス(ヘッダ・フッタのタイプが「章」の場合のみ使用)</summary>
		public Int32 ChapterIndex { get; set; }

		/// <summary>ニゲシロ(pt単位の整数値)</summary>
		public Int32 PaperOffset { get; set; }

		/// <summary>ニゲシロ(mm単位の文字列)</summary>
		public String PaperOffsetMm
		{
			get
			{
				// dpoint -> mm 単位変換(小数点第2位切上げ)
				Double totalOffsetMm = CIwUnitConverter.PtToMm(PaperOffset);
				// Rounds up to one decimal: if PtToMm gives 3.52, Floor(35.2)/10 is 3.5, which is
				// below 3.52, so 3.6 is shown; an exact 3.5 stays 3.5.
				Double calcTmpMm = Math.Floor(totalOffsetMm * 10) / 10;
				if (calcTmpMm < totalOffsetMm)
				{
					calcTmpMm += 0.1;
				}
				// The decimal separator follows the current culture.
				return calcTmpMm.ToString("f1", CultureInfo.CurrentCulture);
			}
		}

		/// <summary>ニゲシロ(inch単位の文字列)</summary>
		public String PaperOffsetInch
		{
			get
			{
				// dpoint -> inch 単位変換(小数点第3位切上げ)
				Double totalOffsetInch = CIwUnitConverter.PtToInch(PaperOffset);
				// Rounds up to two decimals the same way: 0.123 becomes 0.12, then 0.13, shown as
				// "0.13".
				Double calcTmpInch = Math.Floor(totalOffsetInch * 100) / 100;
				if (calcTmpInch < totalOffsetInch)
				{
					// Adding 0.01 can leave a tiny binary error, which the "f2" format rounds
					// away.
					calcTmpInch += 0.01;
				}
				return calcTmpInch.ToString("f2", CultureInfo.CurrentCulture);
			}
		}
	}
}
