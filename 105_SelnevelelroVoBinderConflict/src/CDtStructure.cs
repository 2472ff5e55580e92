/*
 * Holds one node's before-change and after-change print settings and an optional paper size for
 * conflict processing. The member constructor stores the given references as they are. The copy
 * constructor, which Clone uses, clones both settings objects, so a copy can be edited without
 * touching the source.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Text;

using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Conflict
{
	/// <summary>
	/// コンフリクト処理用構造データ
	/// </summary>
	public class CDtStructure
	{
		/// <summary>
		/// 変更前の印刷設定
		/// </summary>
		public IDtPrintSettings ChangedBeforePrintSettings { get; set; }

		/// <summary>
		/// 変更後の印刷設定
		/// </summary>
		public IDtPrintSettings ChangedAfterPrintSettings { get; set; }

		/// <summary>
		/// 用紙サイズ更新処理で使用します。
		/// </summary>
		public Size? PaperSize { get; set; }

		/// <summary>
		/// コンストラクタ(デフォルト)
		/// </summary>
		public CDtStructure()
		{
		}

		/// <summary>
		/// コンストラクタ(各メンバ)
		/// </summary>
		/// <param name="i_changedBeforePrintSettings">変更前の印刷設定</param>
		/// <param name="i_changedAfterPrintSettings">変更後の印刷設定</param>
		/// <param name="i_paperSize">用紙サイズ</param>
		public CDtStructure( IDtPrintSettings i_changedBeforePrintSettings, IDtPrintSettings i_changedAfterPrintSettings, Size? i_paperSize )
		{
			try
			{
				// No copies are made here; the structure shares the caller's settings objects, and
				// null values are accepted.
				ChangedBeforePrintSettings = i_changedBeforePrintSettings;
				ChangedAfterPrintSettings = i_changedAfterPrintSettings;
				PaperSize = i_paperSize;
			}
			finally
			{
			}
		}

		/// <summary>
		/// コンストラクタ(コピー時使用)
		/// </summary>
		/// <param name="i_structure">コンフリクトデータ</param>
		public CDtStructure( CDtStructure i_structure )
		{
			try
			{
				// A null source throws ArgumentNullException.
				if( null == i_structure )
				{
					throw new ArgumentNullException( "i_structure" );
				}

				// Both settings in the source must be non-null, since Clone is called on each of
				// them; the nullable paper size is a value and is simply copied.
				ChangedBeforePrintSettings = i_structure.ChangedBeforePrintSettings.Clone();
				ChangedAfterPrintSettings = i_structure.ChangedAfterPrintSettings.Clone();
				PaperSize = i_structure.PaperSize;
			}
			finally
			{
			}
		}

		/// <summary>
		/// Clone
		/// </summary>
		/// <returns>コピーされたコンフリクトデータ</returns>
		[SuppressMessage( "Microsoft.Globalization", "CA1305:SpecifyIFormatProvider" )]
		public CDtStructure Clone()
		{
			return new CDtStructure( this );
		}

		/// <summary>
		/// フォーマット文字列への変換
		/// </summary>
		/// <returns>フォーマット文字列</returns>
		[SuppressMessage( "Microsoft.Globalization", "CA1305:SpecifyIFormatProvider" )]
		public override String ToString()
		{
			StringBuilder ls_stringbuilder = new StringBuilder();

			ls_stringbuilder.AppendFormat( CultureInfo.CurrentCulture, ", Base: {0}", base.ToString() );
			ls_stringbuilder.AppendFormat( CultureInfo.CurrentCulture, ", ChangedBeforePrintSettings: {0}", ChangedBeforePrintSettings );
			ls_stringbuilder.AppendFormat( CultureInfo.CurrentCulture, ", ChangedAfterPrintSettings: {0}", ChangedAfterPrintSettings );
			ls_stringbuilder.AppendFormat( CultureInfo.CurrentCulture, ", PaperSize: {0}", PaperSize );

			return ls_stringbuilder.ToString();
		}
	}
}
