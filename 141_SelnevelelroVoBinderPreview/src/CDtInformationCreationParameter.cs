/*
 * Carries the inputs for one preview-information build as a plain property bag, including a
 * callback and the user data meant for it. Both constructors apply identical defaults and differ
 * only in whether the prepress collection is created empty or taken from the caller, who must not
 * pass null. After construction every property except the collection itself can be reassigned, and
 * ToString flattens all of them into one diagnostic line.
 */
namespace Selnevel.elroVo.Binder.Preview
{
    using System;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Text;
    using Selnevel.elroVo.Binder.Common;
    using Selnevel.elroVo.Binder.Prepress;

    /// <summary>
    /// 情報生成パラメータクラスを表します
    /// </summary>
    public class CDtInformationCreationParameter
    {
        /// <summary>
        /// CDtInformationCreationParameter クラスの新しいインスタンスを初期化します。
        /// </summary>
        public CDtInformationCreationParameter()
        {
            // Starts with an empty, writable collection so callers can add items without a null
            // check; only the two constructors ever assign this property.
            this.PrepressCollection = new Collection<CDtPrepress>();
            // A fresh position object rather than null, so ChangePosition is never null right
            // after construction.
            this.ChangePosition = new CDtPrepressPosition();
            IsCompleted = false;
            EditDocument = null;
            PrintMode = DtPrintMode.None;
            // A scale of 1.0 and annotations switched on are the defaults; both constructors
            // repeat them and must be kept in step if they change.
            Scale = 1.0;
            IsOutputAnnotation = true;
            Callback = null;
            CallbackUserData = null;
            DocumentPrintSettings = null;
        }

        /// <summary>
        /// CDtInformationCreationParameter クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_prepressCollection">新しいインスタンスの印刷物コレクション</param>
        public CDtInformationCreationParameter(Collection<CDtPrepress> i_prepressCollection)
        {
            try {
                // A null collection is rejected before any property is set: the message is written
                // through the module logger, then that same exception is thrown.
                if (i_prepressCollection == null) {
                    ArgumentNullException ex = new ArgumentNullException("i_prepressCollection");
                    CDtDefines.LOGGER.LogError("{0}", new object[] { ex.Message });
                    throw ex;
                }

                // The caller's collection is kept by reference, not copied, so items the caller
                // adds or removes later also appear here.
                this.PrepressCollection = i_prepressCollection;
                this.ChangePosition = new CDtPrepressPosition();
                IsCompleted = false;
                EditDocument = null;
                PrintMode = DtPrintMode.None;
                Scale = 1.0;
                IsOutputAnnotation = true;
                Callback = null;
                CallbackUserData = null;
                DocumentPrintSettings = null;
            } finally {
            }
        }

        /// <summary>
        /// 印刷物 情報生成 パラメータ コレクションを取得します。
        /// </summary>
        public Collection<CDtPrepress> PrepressCollection
        {
            // The private setter means only the constructors assign the collection, though its
            // contents stay changeable through Add and Remove.
            get;
            private set;
        }

        /// <summary>
        /// 印刷物の選択位置変更情報を取得または設定します。
        /// </summary>
        public CDtPrepressPosition ChangePosition
        {
            get;
            set;
        }

        /// <summary>
        /// 計算完了かどうか
        /// </summary>
        public bool IsCompleted
        {
            get;
            set;
        }

        /// <summary>
        /// 注記を描画するか取得/設定する
        /// </summary>
        public bool IsOutputAnnotation
        {
            get;
            set;
        }

        /// <summary>
        /// ドキュメント情報
        /// </summary>
        public CDtDocumentStructureEditor EditDocument
        {
            get;
            set;
        }

        /// <summary>
        /// ドキュメント印刷条件
        /// </summary>
        public CDtPrintSettings DocumentPrintSettings
        {
            get;
            set;
        }

        /// <summary>
        /// 全ページ表示モードを取得/設定する
        /// </summary>
        public DtPrintMode PrintMode
        {
            get;
            set;
        }

        /// <summary>
        /// 表示倍率を取得/設定する
        /// </summary>
        public double Scale
        {
            get;
            set;
        }

        /// <summary>
        /// 情報生成コールバック関数
        /// </summary>
        public CreatedInformationCallback Callback
        {
            get;
            set;
        }

        /// <summary>
        /// 情報生成コールバック関数に渡すパラメータ
        /// </summary>
        public object CallbackUserData
        {
            get;
            set;
        }

        /// <summary>このオブジェクトを表す文字列を返します。</summary>
        /// <returns>このオブジェクトを表す文字列</returns>
        public override string ToString()
        {
            string retStr = string.Empty;

            try {
                StringBuilder stb = new StringBuilder();
                // Every segment, the first included, starts with ", ", so the result begins with a
                // separator, for example ", Base:
                // Selnevel.elroVo.Binder.Preview.CDtInformationCreationParameter,
                // PrepressCollection: ...".
                stb.AppendFormat(CultureInfo.CurrentCulture, ", Base: {0}", base.ToString());
                // Collection<T> does not override ToString, so this part shows the collection's
                // type name rather than its items.
                stb.AppendFormat(CultureInfo.CurrentCulture, ", PrepressCollection: {0}", this.PrepressCollection);
                stb.AppendFormat(CultureInfo.CurrentCulture, ", ChangePosition: {0}", this.ChangePosition);
                stb.AppendFormat(CultureInfo.CurrentCulture, ", IsCompleted: {0}", this.IsCompleted);
                stb.AppendFormat(CultureInfo.CurrentCulture, ", EditDocument: {0}", this.EditDocument);
                stb.AppendFormat(CultureInfo.CurrentCulture, ", PrintMode: {0}", this.PrintMode);
                stb.AppendFormat(CultureInfo.CurrentCulture, ", Scale: {0}", this.Scale);
                stb.AppendFormat(CultureInfo.CurrentCulture, ", IsOutputAnnotation: {0}", IsOutputAnnotation);
                stb.AppendFormat(CultureInfo.CurrentCulture, ", Callback: {0}", this.Callback);
                stb.AppendFormat(CultureInfo.CurrentCulture, ", CallbackUserData: {0}", this.CallbackUserData);
                stb.AppendFormat(CultureInfo.CurrentCulture, ", DocumentPrintSettings: {0}", this.DocumentPrintSettings);
                retStr = stb.ToString();
            } catch (Exception) {
                retStr = string.Empty;
                // The exception is rethrown unchanged, so a partly built string is never returned.
                throw;
            }

            return retStr;
        }
    }
}
