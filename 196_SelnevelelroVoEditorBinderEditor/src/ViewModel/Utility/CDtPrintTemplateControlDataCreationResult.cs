/*
 * Carries the outcome of creating print template control data: the exception raised, if any,
 * whether creation was canceled, and two unsigned change counters. The constructor starts with no
 * exception, not canceled, and both counts at zero. ToString puts the base text and all four
 * values on one line.
 */
using System;
using System.Text;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility
{
    // シリアライズするのでプロパティの型にはすべてシリアル化できる型を指定すること
    // シリアル化できない型を含むインスタンスをシリアル化すると、XmlExceptionが発生する
    // 可能であればシリアル化できない型はパラメータにしないこと
    internal class CDtPrintTemplateControlDataCreationResult
    {
        #region public member

        public Exception Result
        {
            get;
            set;
        }

        public bool IsCanceled
        {
            get;
            set;
        }

        public ulong PrinterChangedCount
        {
            get;
            set;
        }

        public ulong DeviceSettingChangedCount
        {
            get;
            set;
        }

        #endregion

        #region constructor

        public CDtPrintTemplateControlDataCreationResult()
        {
            this.Result = null;
            this.IsCanceled = false;
            this.PrinterChangedCount = 0;
            this.DeviceSettingChangedCount = 0;
        }
        #endregion

        #region public override method

        /// <summary>
        /// A null Result appends nothing, so in the text "Result:" is followed directly by the next
        /// label.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("Base: ").Append(base.ToString());
            builder.Append(" Result: ").Append(this.Result);
            builder.Append(" IsCanceled: ").Append(this.IsCanceled);
            builder.Append(" PrinterChangedCount: ").Append(this.PrinterChangedCount);
            builder.Append(" DeviceSettingChangedCount: ").Append(this.DeviceSettingChangedCount);

            return builder.ToString();
        }

        #endregion
    }
}
