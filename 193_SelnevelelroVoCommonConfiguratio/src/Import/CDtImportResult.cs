/*
 * Carries the outcome of one import: result kind, error type, error text, a data-loss-at-removal
 * flag and a message-suppression flag. These fields pick the message shown and fill the completion
 * event's result.
 */
using System.Globalization;

namespace Selnevel.elroVo.Common.Configuration.Import {
    public class CDtImportResult {
        /// <summary>
        /// 実行結果
        /// </summary>
        public DtImportResultKinds Result {
            get;
            set;
        }

        /// <summary>
        /// エラー内容
        /// </summary>
        public DtImportErrorType Error {
            get;
            set;
        }

        /// <summary>
        /// エラーメッセージ
        /// </summary>
        public string ErrorMessage {
            get;
            set;
        }

        /// <summary>
        /// 取り除き処理が原因でデータを破壊してしまった
        /// </summary>
        public bool IsLostDataAtRemoval {
            get;
            set;
        }

        /// <summary>
        /// メッセージ表示を抑止する
        /// </summary>
        public bool DisableMessage {
            get;
            set;
        }

        /// <summary>
        /// A new result starts as OK with no error, so code that builds a failure must set both
        /// fields. Both flags start false and ErrorMessage starts null.
        /// </summary>
        public CDtImportResult() {
            this.Result = DtImportResultKinds.OK;
            this.Error = DtImportErrorType.None;
        }

        /// <summary>
        /// Formats all five fields with the invariant culture, for log lines.
        /// </summary>
        public override string ToString() {
            return string.Format(CultureInfo.InvariantCulture, "Result=[{0}], Error=[{1}], ErrorMessage=[{2}], IsLostDataAtRemoval=[{3}], DisableMessage=[{4}]",
                                 Result.ToString(), 
                                 Error.ToString(),
                                 ErrorMessage,
                                 IsLostDataAtRemoval.ToString(),
                                 DisableMessage.ToString());
        }
    }
}
