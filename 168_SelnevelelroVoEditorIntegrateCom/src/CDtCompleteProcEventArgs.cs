/*
 * Carries the processing section for a completion event, defaulting to DtProcSection.None when no
 * section is given. Each constructor logs its start before assigning ProcSection and logs its end
 * in a finally block. ToString reports only the base object's text and not the section.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Integrate.Common;

namespace Selnevel.elroVo.Editor.Integrate.Common
{
	/// <summary>
	/// 処理完了イベントの引数クラスです
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "Because it already opened to the inheritance relation.")]
	public class CDtCompleteProcEventArgs : EventArgs
	{
		#region ClassConstants
		/// <summary>モジュール名定数</summary>
		private const string LOG_CLASS_NAME = "CDtCompleteProcEventArgs";
		#endregion ClassConstants

		#region Property
		/// <summary>処理セクションプロパティ</summary>
		public DtProcSection ProcSection { get; set; }
		#endregion Property

		#region Constructor&Destructor
		/// <summary>処理セクションプロパティの初期化を行います</summary>
		/// <remarks>デフォルトコンストラクタは処理セクションプロパティを<see cref="DtProcSection.None"/> で初期化します</remarks>
		public CDtCompleteProcEventArgs()
		{
			// The try/finally pairs every start log entry with an end entry, even if logging or
			// the assignment throws.
			try
			{
				CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor"), null);
				this.ProcSection = DtProcSection.None;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor"), null);
			}
		}

		/// <summary>サービスの情報を指定した処理セクションで初期化を行います</summary>
		/// <param name="i_procSection">処理セクション</param>
		/// <remarks>初期化時に実行した情報はプロパティで参照できます</remarks>
		public CDtCompleteProcEventArgs(DtProcSection i_procSection)
		{
			try
			{
				// The section value is logged as an argument before it is stored, so the log shows
				// what the caller passed in.
				CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor"), "Argument1 = {0}", i_procSection);
				this.ProcSection = i_procSection;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor"), null);
			}
		}
		#endregion Constructor&Destructor

		#region OverrideMethod
		/// <summary>オブジェクトの文字列表現を取得します</summary>
		/// <returns>オブジェクトの文字列表現</returns>
		public override string ToString()
		{
			// ProcSection is not included in the output. EventArgs does not override ToString, so
			// the result is "Base:" followed by the full type name.
			return string.Format(CultureInfo.CurrentCulture, "Base:{0}", base.ToString());
		}
		#endregion
	}
}
