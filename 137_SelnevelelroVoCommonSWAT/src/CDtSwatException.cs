/*
 * Exception raised for failing results of the native image-processing calls. It carries the result
 * as a DtSwatResult and passes its integer value, together with the module ID, to the base
 * exception. ConvertResultCodeToMessage turns a raw result code into a readable message, and the
 * wrapper's result check uses both together. The result is also written during serialization.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Permissions;

using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Common.SWAT
{
    /// <summary>
    /// Swatモジュールで発生する例外です。
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtSwatException : CIwException
    {
        /// <summary>
        /// SWAT処理の結果を取得します。
        /// </summary>
        public DtSwatResult SwatResult { get; private set; }

        /// <summary>
        /// 既定のコンストラクタです。
        /// </summary>
        private CDtSwatException()
        {
        }

        /// <summary>
        /// メッセージ付きコンストラクタです。
        /// </summary>
        /// <param name="i_message">メッセージ。</param>
        /// <param name="i_swatResult">SWAT処理の結果。</param>
        public CDtSwatException(string i_message, DtSwatResult i_swatResult)
            : base(i_message, CDtDefines.MODULE_ID, (int)i_swatResult)
        {
            // The base receives the same value cast to int, so the enum and the numeric code stay
            // in step.
            this.SwatResult = i_swatResult;
        }

        /// <summary>
        /// 入れ子になった例外のコンストラクタです。
        /// </summary>
        /// <param name="i_message">メッセージ。</param>
        /// <param name="i_swatResult">SWAT処理の結果。</param>
        /// <param name="i_innerException">入れ子になった例外。</param>
        public CDtSwatException(string i_message, DtSwatResult i_swatResult, Exception i_innerException)
            : base(i_message, i_innerException, CDtDefines.MODULE_ID, (int)i_swatResult)
        {
            this.SwatResult = i_swatResult;
        }

        /// <summary>
        /// 現在の例外の文字列表現を取得します。
        /// </summary>
        /// <returns>文字列。</returns>
        public override string ToString()
        {
            // Adds SwatResult to the base text, so logs show the result name as well as the
            // message.
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "SwatResult", this.SwatResult);
        }

        /// <summary>
        /// シリアル化のためのデータを取得します。
        /// </summary>
        /// <param name="info">シリアル化のためのデータ。</param>
        /// <param name="context">コンテキスト。</param>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The null check comes first, so neither the base call nor AddValue ever sees a null
            // info.
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            base.GetObjectData(info, context);

            // Stored under the key SwatResult after the base data; code that reads it back must
            // use that key.
            info.AddValue("SwatResult", this.SwatResult);
        }

        /// <summary>
        /// Swat処理結果値をメッセージに変換します。
        /// </summary>
        /// <param name="i_resultCode">処理結果値。</param>
        /// <returns>メッセージ。</returns>
        internal static string ConvertResultCodeToMessage(int i_resultCode)
        {
            // The table is rebuilt on every call. It maps the known codes 0, 1 and -5000 through
            // -5017 to message text, 20 entries in all.
            var errorDic = new Dictionary<int, string>()
            {
                {0, "正常終了"},
                {1, "処理をキャンセルした"},
                {-5000, "不明なエラー"},
                {-5001, "inputパラメータの不正、チケットに入力ファイルの記載がなくて、" +
                 "APIのパラメータがNULL"},
                {-5002, "inputのコンテンツが不正、非サポートデータ等"},
                {-5003, "ticketパラメータの不正、APIのパラメータがNULL"},
                {-5004, "ticketのコンテンツが不正、xmlのパースに失敗、非サポートの値が" +
                 "設定された等"},
                {-5005, "resourceパラメータの不正、APIのパラメータがNULL"},
                {-5006, "resourceのコンテンツが不正、resourceファイルを使用する場合に、" +
                 "内容が不正だった等"},
                {-5007, "outputパラメータの不正、APIのパラメータがNULL "},
                {-5008, "メモリ確保に失敗"},
                {-5009, "解析処理中にエラー"},
                {-5010, "画像変換処理中にエラー"},
                {-5011, "必要なモジュールのインストール不正"},
                {-5012, "内部エラー"},
                {-5013, "入力ファイルへのアクセス失敗"},
                {-5014, "出力ファイルへのアクセス失敗"},
                {-5015, "一時ファイルへのアクセス失敗"},
                {-5016, "チケットファイルへのアクセス失敗"},
                {-5017, "リソースファイルへのアクセス失敗"},
            };

            // Unlisted codes keep this fallback text. Either way, the code is appended in
            // parentheses: -5008 gives its table text followed by (-5008), and 42 gives the
            // fallback followed by (42).
            var preceed = "SWATモジュールから未知の値が返ってきました。";
            if (errorDic.ContainsKey(i_resultCode))
            {
                preceed = errorDic[i_resultCode];
            }

            return string.Format(CultureInfo.CurrentCulture, "{0}({1})", preceed, i_resultCode);
        }
    }
}
