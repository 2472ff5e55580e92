/*
 * Carries the settings of one print run: page range, copies, annotation flags, image resolution
 * and cancel event name. It also carries the callbacks the print code raises for setting checks,
 * continuation checks and fonts that variable printing cannot use. Both public constructors end in
 * the full one, which stores every argument directly. The shorter form passes null for the
 * variable-record list and the invalid-font callback. Every property except CancelEventName has a
 * private setter, so the other values are fixed once constructed.
 */
using System;
using System.Collections.Generic;


namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    ///     印刷において必要な情報を受け渡すためのクラス
    /// </summary>
    public class CDtPrintProcessInfo
    {
        /// <summary>
        ///     デフォルトコンストラクタ
        /// </summary>
        private CDtPrintProcessInfo()
        {
        }

        /// <summary>
        ///     印刷プロセスの情報を設定する。
        /// </summary>
        /// <param name="i_printRange">印刷範囲</param>
        /// <param name="i_copies">印刷部数</param>
        /// <param name="i_isOutputAnnotation">アノテーション印刷有無</param>
        /// <param name="i_outputSettingCheckType">印刷時に報告するメッセージの種類</param>
        /// <param name="i_checkOutputSettingsMethod">印刷時に設定関連のチェックをするためのメソッド</param>
        /// <param name="i_checkOutputContinueMethod">印刷時に継続可否のチェックをするためのメソッド</param>
        public CDtPrintProcessInfo(CDtOutputRange  i_printRange,
                                   short           i_copies,
								   bool			   i_isOutputAnnotation,
								   bool			   i_isOutputOutsidePageAnnoation,
								   int             i_imageResolution,
                                   string          i_cancelEventName,
								   DtOutputSettingCheckType i_outputSettingCheckType,
								   EventHandler<CDtOutputSettingEventArgs> i_checkOutputSettingsMethod,
								   EventHandler<CDtOutputEventArgs> i_checkOutputContinueMethod)
			: this(i_printRange, i_copies, i_isOutputAnnotation, i_isOutputOutsidePageAnnoation, i_imageResolution, 
                   i_cancelEventName, i_outputSettingCheckType, i_checkOutputSettingsMethod,
				   i_checkOutputContinueMethod, null, null)
		{
		}

		/// <summary>
		/// Full constructor. The record-index list is stored as the same reference the caller
		/// passed, so later changes to that list are visible here. Null arguments are kept as null.
		/// </summary>
		public CDtPrintProcessInfo(CDtOutputRange i_printRange, 
								   short i_copies, bool i_isOutputAnnotation,
								   bool i_isOutputOutsidePageAnnoation,
								   int i_imageResolution,
                                   string i_cancelEventName,
								   DtOutputSettingCheckType i_outputSettingCheckType,
								   EventHandler<CDtOutputSettingEventArgs> i_checkOutputSettingsMethod,
								   EventHandler<CDtOutputEventArgs> i_checkOutputContinueMethod,
								   IList<int> i_variableRecordIndexList, 
								   EventHandler<CDtOutputEventArgs> i_variablePrintInvalidFontMethod)
		{
			// No argument is validated; a null range, negative copies or zero resolution are
			// stored unchanged.
			this.PrintRange			   = i_printRange;
			this.Copies				   = i_copies;
			this.IsOutputAnnotation	   = i_isOutputAnnotation;
			this.IsOutputOutsidePageAnnoation   = i_isOutputOutsidePageAnnoation;
            this.ImageResolution       = i_imageResolution;
            this.CancelEventName       = i_cancelEventName;
			this.OutputSettingCheckType = i_outputSettingCheckType;
			this.CheckOutputSettingsMethod = i_checkOutputSettingsMethod;
			this.CheckOutputContinueMethod = i_checkOutputContinueMethod;
			this.VariableRecordIndexList = i_variableRecordIndexList;
			this.VariablePrintInvalidFontMethod = i_variablePrintInvalidFontMethod;
        }

        #region プロパティ

        /// <summary>
        ///     印刷範囲を取得す。
        /// </summary>
        public CDtOutputRange PrintRange
        {
            get;
            private set;
        }

        /// <summary>
        ///     印刷部数を取得する。
        /// </summary>
        public short Copies
        {
            // The type is short, so the copy count is limited to 32767.
            get;
            private set;
        }

        /// <summary>
        ///     アノテーション出力情報を取得す。
        /// </summary>
        public bool IsOutputAnnotation
        {
            get;
            private set;
        }

        /// <summary>
        ///     印刷コンテンツ画像生成用解像度取得する。
        /// </summary>
        public int ImageResolution
        {
            get;
            private set;
        }

        /// <summary>
        ///     取消イベント名を取得または設定する。
        /// </summary>
        public string CancelEventName
        {
            // This is the only property with a public setter, so the cancel event name can be
            // changed after construction.
            get;
            set;
        }

        /// <summary>
        ///     印刷実行後にドライバの印刷設定値で問題があった場合通知するメッセージの種類を取得す。
        /// </summary>
        public DtOutputSettingCheckType OutputSettingCheckType
        {
            get;
            private set;
        }

        /// <summary>
        ///     印刷前の印刷設定値チェック用メソッドを取得す。
        /// </summary>
        public EventHandler<CDtOutputSettingEventArgs> CheckOutputSettingsMethod
        {
            // Null when the caller supplied no handler, so code raising it must check for null
            // first.
            get;
            private set;
        }

        /// <summary>
        ///     印刷後の継続チェック用メソッドを取得す。
        /// </summary>
        public EventHandler<CDtOutputEventArgs> CheckOutputContinueMethod
        {
            get;
            private set;
        }

		/// <summary>
        ///     可変印刷対象レコードのインデックスのリストを取得する
        /// </summary>
		/// <value>可変印刷対象レコードのインデックスのリスト</value>
        public IList<int> VariableRecordIndexList
        {
            // Null when the nine-argument constructor was used.
            get;
            private set;
        }

		/// <summary>
        ///     可変印刷非対応フォントのフィールドPRINTメソッド(or PRINTLIJIMethod)コール時のエラー通知用のメソッドを取得す
        /// </summary>
		/// <value>可変印刷非対応フォントのフィールドPRINTメソッド(or PRINTLIJIMethod)コール時のエラー通知用のメソッド</value>
        public EventHandler<CDtOutputEventArgs> VariablePrintInvalidFontMethod
        {
            // Also null when the nine-argument constructor was used.
            get;
            private set;
        }

		/// <summary>
		///	Pageサイズ外アノテーション出力フラグ（True:Pageサイズ外アノテーション出力、False:Pageサイズ外アノテーションを出力しない）
		/// </summary>
		/// <value>Pageサイズ外アノテーション出力フラグ（True:Pageサイズ外アノテーション出力、False:Pageサイズ外アノテーションを出力しない）</value>
		public bool IsOutputOutsidePageAnnoation
		{
			get;
			private set;
		}

        #endregion


        /// <summary>
        ///     このインスタンスのデバック表示を行います。
        /// </summary>
        /// 
        /// <returns>
        ///     시스팀으로서의 String 표현식입니다.
        /// </returns>
        public override string ToString()
        {
            // Lists and delegates are formatted with their own ToString, which gives their type
            // names rather than their contents.
            System.Text.StringBuilder hint = new System.Text.StringBuilder();
            hint.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            hint.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", PrintRange: {0}", this.PrintRange);
            hint.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", Copies: {0}", this.Copies);
            hint.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", IsOutputAnnotation: {0}", this.IsOutputAnnotation);
            hint.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", ImageResolution: {0}", this.ImageResolution);
            hint.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", CancelEventName: {0}", this.CancelEventName);
            hint.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", OutputSettingCheckType: {0}", this.OutputSettingCheckType);
            hint.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", CheckOutputSettingsMethod: {0}", this.CheckOutputSettingsMethod);
            hint.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", CheckOutputContinueMethod: {0}", this.CheckOutputContinueMethod);
			hint.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", VariableRecordIndexList: {0}", this.VariableRecordIndexList);
			hint.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", VariablePrintInvalidFontMethod: {0}", this.VariablePrintInvalidFontMethod);
			hint.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", IsOutputOutsidePageAnnoation: {0}", 
				this.IsOutputOutsidePageAnnoation);
            return hint.ToString();
        }
    }
}
