/*
 * Holds the finishing and paper options that drive a print preview as seventeen settable
 * properties with value semantics: stapling, hole punching, binding, booklet, tab paper, paper
 * size and folding. The constructor gives every property a default. ToString, GetHashCode, Equals
 * and Clone each walk the same seventeen properties, so a new property has to be added to all five
 * places or copies, comparisons and hashes will leave it out. TabCustomData is the only
 * reference-typed member, and each of those methods tests it for null before using it.
 */
using Selnevel.elroVo.Binder.Common;
using System;
using System.Globalization;
using System.Text;

namespace Selnevel.elroVo.Binder.Preview
{
    /// <summary>
    /// Every property has a public setter and GetHashCode is computed from the current values, so
    /// an instance used as a dictionary key or kept in a hash set must not be changed while it is
    /// stored there.
    /// </summary>
    internal class CDtPreviewPrintSettings
    {
        #region ロガー用の定数定義

        /// <summary>
        /// Prefix written to the logger so that the start and end entries of Clone carry the class
        /// and method name.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtPreviewPrintSettings";

        #endregion

        #region プロパティ
        public DtStaple Staple { get; set; }
        public DtStaplePosition StaplePosition { get; set; }
        public DtHolePunch HolePunch { get; set; }
        /// <summary>
        /// Unsigned, so a hole count can never be negative; it starts at 0 while HolePunch starts
        /// at Off.
        /// </summary>
        public uint HolePunchNumber { get; set; }
        public DtBindingLocation BindingLocation { get; set; }
        public DtBookOpening BookOpening { get; set; }
        public DtBookletType BookletType { get; set; }
        public DtBookletPrintMethod BookletPrintMethod { get; set; }
        /// <summary>
        /// Plain int with no range check in this class; it starts at 0 and is copied, compared and
        /// hashed like the other properties.
        /// </summary>
        public int BookletSheetsPerSet { get; set; }
        public DtTabPaperFormat TabPaperFormat { get; set; }
        public DtTabPaperOrder TabPaperOrder { get; set; }
        /// <summary>
        /// May be null, which is also its default, so any code reading it must allow for null as
        /// Equals, GetHashCode and Clone do.
        /// </summary>
        public CDtTabCustomData TabCustomData { get; set; }
        /// <summary>
        /// PaperSize is an int code rather than an enum, and width and height are separate ints;
        /// all three start at 0.
        /// </summary>
        public int PaperSize { get; set; }
        public int PaperWidth { get; set; }
        public int PaperHeight { get; set; }
        public DtFolding FoldType { get; set; }
        public DtFoldPattern FoldParttern { get; set; }
        #endregion

        #region インスタンスメソッド

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtPreviewPrintSettings()
        {
            // Every property gets an explicit starting value, so two freshly constructed instances
            // compare equal under Equals and produce the same hash.
            this.Staple = DtStaple.Off;
            this.StaplePosition = DtStaplePosition.TopLeft;
            this.HolePunch = DtHolePunch.Off;
            this.HolePunchNumber = 0;
            this.BindingLocation = DtBindingLocation.Left;
            this.BookOpening = DtBookOpening.OPENING_RIGHT;
            this.BookletType = DtBookletType.None;
            this.TabPaperFormat = DtTabPaperFormat.TwoTab;
            this.TabPaperOrder = DtTabPaperOrder.DownFromUpper;
            this.TabCustomData = null;
            this.PaperSize = 0;
            this.PaperWidth = 0;
            this.PaperHeight = 0;
            this.FoldType = DtFolding.Off;
            this.FoldParttern = DtFoldPattern.None;
            this.BookletPrintMethod = DtBookletPrintMethod.DivideIntoSets;
            this.BookletSheetsPerSet = 0;

        }

        /// <summary>
        /// 文字列に変換します。
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            string l_return = string.Empty;

            // An exception raised while formatting reaches the caller through the bare throw,
            // which keeps its original stack trace.
            try
            {
                // 文字列のリストを構築します。
                StringBuilder stringBuilder = new StringBuilder();
                // Every entry, including the first, is written with a leading comma and space, so
                // the text begins with ", Base: " followed by the type name from object.ToString.
                // CurrentCulture decides how the numeric values are rendered.
                stringBuilder.AppendFormat(
                    CultureInfo.CurrentCulture, ", Base: {0}", base.ToString());
                stringBuilder.AppendFormat(
                    CultureInfo.CurrentCulture, ", Staple: {0}", Staple);
                stringBuilder.AppendFormat(
                    CultureInfo.CurrentCulture, ", StaplePosition: {0}", StaplePosition);
                stringBuilder.AppendFormat(
                    CultureInfo.CurrentCulture, ", HolePunch: {0}", HolePunch);
                stringBuilder.AppendFormat(
                    CultureInfo.CurrentCulture, ", HolePunchNumber: {0}", HolePunchNumber);
                stringBuilder.AppendFormat(
                    CultureInfo.CurrentCulture, ", BindingLocation: {0}", BindingLocation);
                stringBuilder.AppendFormat(
                    CultureInfo.CurrentCulture, ", BookOpening: {0}", BookOpening);
                stringBuilder.AppendFormat(
                    CultureInfo.CurrentCulture, ", BookletType: {0}", BookletType);
                stringBuilder.AppendFormat(
                    CultureInfo.CurrentCulture, ", BookletPrintMethod: {0}", BookletPrintMethod);
                stringBuilder.AppendFormat(
                    CultureInfo.CurrentCulture, ", BookletSheetsPerSet: {0}", BookletSheetsPerSet);
                stringBuilder.AppendFormat(
                    CultureInfo.CurrentCulture, ", TabPaperFormat: {0}", TabPaperFormat);
                stringBuilder.AppendFormat(
                    CultureInfo.CurrentCulture, ", TabPaperOrder: {0}", TabPaperOrder);
                // When TabCustomData is null, AppendFormat writes nothing for the argument, so the
                // entry ends right after the label; otherwise the text from CDtTabCustomData's
                // ToString appears.
                stringBuilder.AppendFormat(
                    CultureInfo.CurrentCulture, ", TabCustomData: {0}", TabCustomData);
                stringBuilder.AppendFormat(
                    CultureInfo.CurrentCulture, ", PaperSize: {0}", PaperSize);
                stringBuilder.AppendFormat(
                    CultureInfo.CurrentCulture, ", PaperWidth: {0}", PaperWidth);
                stringBuilder.AppendFormat(
                    CultureInfo.CurrentCulture, ", PaperHeight: {0}", PaperHeight);
                stringBuilder.AppendFormat(
                    CultureInfo.CurrentCulture, ", FoldType: {0}", FoldType);
                stringBuilder.AppendFormat(
                    CultureInfo.CurrentCulture, ", FoldParttern: {0}", FoldParttern);


                // 文字列を返します。
                l_return = stringBuilder.ToString();
            }
            catch (Exception)
            {
                l_return = string.Empty;
                // 再スローします。
                throw;
            }

            return l_return;
        }

        /// <summary>
        /// ハッシュ値を取得します。
        /// </summary>
        /// <returns>ハッシュ値</returns>
        public override int GetHashCode()
        {
            int l_return = 0;

            try
            {
                // Combines the hashes of all seventeen properties with XOR. Two instances that
                // Equals treats as equal therefore hash the same, as long as CDtTabCustomData's
                // own hash agrees with its Equals. XOR ignores order, and int.GetHashCode returns
                // the value itself, so swapping values between int properties gives the same hash:
                // PaperWidth 100 with PaperHeight 200 hashes like PaperWidth 200 with PaperHeight
                // 100.
                l_return =
                    this.Staple.GetHashCode() ^
                    this.StaplePosition.GetHashCode() ^
                    this.HolePunch.GetHashCode() ^
                    this.HolePunchNumber.GetHashCode() ^
                    this.BindingLocation.GetHashCode() ^
                    this.BookOpening.GetHashCode() ^
                    this.BookletType.GetHashCode() ^
                    this.BookletPrintMethod.GetHashCode() ^
                    this.BookletSheetsPerSet.GetHashCode() ^
                    this.TabPaperFormat.GetHashCode() ^
                    this.TabPaperOrder.GetHashCode() ^
                    (null == this.TabCustomData ? 0 : this.TabCustomData.GetHashCode()) ^
                    this.PaperSize.GetHashCode() ^
                    this.PaperWidth.GetHashCode() ^
                    this.PaperHeight.GetHashCode() ^
                    this.FoldType.GetHashCode() ^
                    this.FoldParttern.GetHashCode()
                    ;
            }
            finally
            {
            }

            return l_return;
        }

        /// <summary>
        /// オブジェクトの等価性を判定します。
        /// </summary>
        /// <param name="obj">比較対象オブジェクト</param>
        /// <returns>
        /// true  : 等価
        /// false : 不等価
        /// </returns>
        public override bool Equals(object obj)
        {
            bool l_return = false;

            // The as cast gives null both for a null argument and for an object of another type.
            // The typed overload below returns false for null, so either case compares unequal.
            try
            {
                // 対象オブジェクトをキャストします。
                CDtPreviewPrintSettings l_information =
                    obj as CDtPreviewPrintSettings;

                // メソッドに処理を任せます。
                l_return = this.Equals(l_information);
            }
            finally
            {
            }

            return l_return;
        }

        /// <summary>
        /// オブジェクトの等価性を判定します。
        /// </summary>
        /// <param name="i_information">比較対象オブジェクト</param>
        /// <returns>
        /// true  : 等価
        /// false : 不等価
        /// </returns>
        public bool Equals(CDtPreviewPrintSettings i_information)
        {
            bool l_return = false;

            try
            {
                // The result becomes true only for a non-null argument. Each later check runs only
                // while every earlier one has succeeded, so the first property that differs fixes
                // the result at false and the remaining comparisons are skipped.
                if (null != i_information)
                {
                    l_return = true;
                }
                if (l_return)
                {
                    l_return = this.Staple.Equals(i_information.Staple);
                }
                if (l_return)
                {
                    l_return = this.StaplePosition.Equals(i_information.StaplePosition);
                }
                if (l_return)
                {
                    l_return = this.HolePunch.Equals(i_information.HolePunch);
                }
                if (l_return)
                {
                    l_return = this.HolePunchNumber.Equals(i_information.HolePunchNumber);
                }
                if (l_return)
                {
                    l_return = this.BindingLocation.Equals(i_information.BindingLocation);
                }
                if (l_return)
                {
                    l_return = this.BookOpening.Equals(i_information.BookOpening);
                }
                if (l_return)
                {
                    l_return = this.BookletType.Equals(i_information.BookletType);
                }
                if (l_return)
                {
                    l_return = this.BookletPrintMethod.Equals(i_information.BookletPrintMethod);
                }
                if (l_return)
                {
                    l_return = this.BookletSheetsPerSet.Equals(i_information.BookletSheetsPerSet);
                }
                if (l_return)
                {
                    l_return = this.TabPaperFormat.Equals(i_information.TabPaperFormat);
                }
                if (l_return)
                {
                    l_return = this.TabPaperOrder.Equals(i_information.TabPaperOrder);
                }
                if (l_return)
                {
                    // Two null TabCustomData values count as equal, and a null on only one side
                    // counts as unequal. When this side is non-null, the decision is handed to
                    // CDtTabCustomData.Equals, which may then receive null from the other side.
                    if (null == this.TabCustomData)
                    {
                        l_return = (null == i_information.TabCustomData);
                    }
                    else
                    {
                        l_return = this.TabCustomData.Equals(i_information.TabCustomData);
                    }
                }
                if (l_return)
                {
                    l_return = this.PaperSize.Equals(i_information.PaperSize);
                }
                if (l_return)
                {
                    l_return = this.PaperWidth.Equals(i_information.PaperWidth);
                }
                if (l_return)
                {
                    l_return = this.PaperHeight.Equals(i_information.PaperHeight);
                }
                if (l_return)
                {
                    l_return = this.FoldType.Equals(i_information.FoldType);
                }
                if (l_return)
                {
                    l_return = this.FoldParttern.Equals(i_information.FoldParttern);
                }

            }
            finally
            {
            }

            return l_return;
        }


        /// <summary>
        /// Returns a new instance carrying all seventeen property values of this one. The start and
        /// end are logged, and an exception is logged as an error and then rethrown.
        /// </summary>
        public CDtPreviewPrintSettings Clone()
        {
            CDtPreviewPrintSettings l_result = null;

            try
            {
                // ロガーMETHOD開始通知
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Clone");

                // The copy starts from the constructor defaults, so any property not assigned
                // below would keep its default instead of this instance's value.
                l_result = new CDtPreviewPrintSettings();

                // プロパティをコピーします。
                l_result.BindingLocation = this.BindingLocation;
                l_result.BookletType = this.BookletType;
                l_result.BookOpening = this.BookOpening;
                l_result.HolePunch = this.HolePunch;
                l_result.HolePunchNumber = this.HolePunchNumber;
                l_result.PaperSize = this.PaperSize;
                l_result.PaperHeight = this.PaperHeight;
                l_result.PaperWidth = this.PaperWidth;
                l_result.Staple = this.Staple;
                l_result.StaplePosition = this.StaplePosition;
                l_result.TabPaperFormat = this.TabPaperFormat;
                l_result.TabPaperOrder = this.TabPaperOrder;
                if (null == this.TabCustomData)
                {
                    l_result.TabCustomData = null;
                }
                else
                {
                    // The custom tab data goes through its own Clone method instead of being
                    // assigned directly; a null value stays null without that call being made.
                    l_result.TabCustomData = this.TabCustomData.Clone();
                }
                l_result.FoldType = this.FoldType;
                l_result.FoldParttern = this.FoldParttern;

                // 要件定義変更により複写を追加
                l_result.BookletPrintMethod = this.BookletPrintMethod;
                l_result.BookletSheetsPerSet = this.BookletSheetsPerSet;
            }
            catch (Exception ex)
            {
                // ロガーError通知
                CDtDefines.LOGGER.LogErrorException(ex);

                // 上位に例外を通知します。
                throw;
            }
            finally
            {
                // ロガーMETHOD終了通知
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Clone", "Return = {0}", l_result);
            }

            // 結果を返します。
            return l_result;
        }

        #endregion

    }
}
