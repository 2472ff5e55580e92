/*
 * Exposes one shared instance whose Core object returns fixed English messages for document data
 * errors in the model layer. Callers read them as Instance.Core followed by a property. The nested
 * object is created together with the singleton, and each property returns the same literal on
 * every call.
 */
namespace Selnevel.elroVo.Editor.Binder.Editor
{
    /// <summary>
    /// バインダー編集で表示する文言のリソースです。
    /// </summary>
    internal sealed class CDtBinderResource
    {
        /// <summary>唯一のインスタンス</summary>
        private static readonly CDtBinderResource s_instance = new CDtBinderResource();

        /// <summary>モデル層の文言</summary>
        private readonly CDtCoreResource m_core = new CDtCoreResource();

        /// <summary>
        /// コンストラクタ（使用不可）
        /// </summary>
        private CDtBinderResource()
        {
        }

        /// <summary>唯一のインスタンスを取得します。</summary>
        public static CDtBinderResource Instance
        {
            // Created once by the static field initializer. The private constructor prevents any
            // other instance from being made.
            get { return s_instance; }
        }

        /// <summary>モデル層（文書編集）の文言を取得します。</summary>
        public CDtCoreResource Core
        {
            // Always returns the one CDtCoreResource created with this instance.
            get { return this.m_core; }
        }

        /// <summary>
        /// モデル層（文書編集）で文書データの異常が起きたときの文言です。
        /// </summary>
        internal sealed class CDtCoreResource
        {
            /// <summary>章の挿入に失敗</summary>
            public string CDtDataExceptionEx002 { get { return "The chapter could not be inserted because the document data is invalid."; } }

            /// <summary>章の複製に失敗</summary>
            public string CDtDataExceptionEx003 { get { return "The chapters could not be copied because the document data is invalid."; } }

            /// <summary>章の移動に失敗</summary>
            public string CDtDataExceptionEx004 { get { return "The chapters could not be moved because the document data is invalid."; } }

            /// <summary>元に戻すに失敗</summary>
            public string CDtDataExceptionEx005 { get { return "The last operation could not be undone because the document data is invalid."; } }

            /// <summary>やり直しに失敗</summary>
            public string CDtDataExceptionEx006 { get { return "The operation could not be redone because the document data is invalid."; } }

            /// <summary>統合原稿の作成に失敗</summary>
            public string CDtDataExceptionEx007 { get { return "The objects could not be merged because the document data is invalid."; } }

            /// <summary>ページの複製に失敗</summary>
            public string CDtDataExceptionEx008 { get { return "The pages could not be copied because the document data is invalid."; } }

            /// <summary>ページの移動に失敗</summary>
            public string CDtDataExceptionEx009 { get { return "The pages could not be moved because the document data is invalid."; } }

            /// <summary>白紙ページの挿入に失敗</summary>
            public string CDtDataExceptionEx010 { get { return "The blank page could not be inserted because the document data is invalid."; } }

            /// <summary>ページの分割に失敗</summary>
            public string CDtDataExceptionEx011 { get { return "The pages could not be divided because the document data is invalid."; } }

            /// <summary>章の削除に失敗</summary>
            public string CDtDataExceptionEx012 { get { return "The chapters could not be deleted because the document data is invalid."; } }

            /// <summary>章の分割に失敗</summary>
            public string CDtDataExceptionEx014 { get { return "The chapter could not be divided because the document data is invalid."; } }

            /// <summary>章名の変更に失敗</summary>
            public string CDtDataExceptionEx015 { get { return "The chapter could not be renamed because the document data is invalid."; } }

            /// <summary>目次の更新に失敗</summary>
            public string CDtDataExceptionEx017 { get { return "The table of contents could not be updated because the document data is invalid."; } }
        }
    }
}
