/*
 * Holds a print attribute ID together with the value it had before a change and the value it takes
 * after. Both values pass through CDtPrintSettingsUtility.CopyValue on every set and every get, so
 * callers work with what that helper returns rather than with the backing fields. Upate replaces
 * all three members from another instance. On failure it logs the error and puts back a clone
 * taken before the change; if that restore also fails it throws CDtRestoreImpossibleException,
 * otherwise it rethrows the original error. Clone and the copy constructor build a new instance
 * from the public members.
 */
using System;
using System.Globalization;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Common.PrintSettings;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Binder.Conflict
{
    /// <summary>
    /// 印刷属性の変更前の値・変更後の値を保持するクラス
    /// </summary>
    public class CDtBeforeAfterAttributeValue
    {
        /// <summary>
        /// 対象の印刷属性ID
        /// </summary>
        public DtAttribute AttributeID { get; set; }

        /// <summary>
        /// 印刷属性の変更前の値
        /// </summary>
        public object BeforeValue
        {
            get
            {
                // Reads return the helper's result for the backing field, never the field
                // reference itself.
                return CDtPrintSettingsUtility.CopyValue(this.m_beforeValue);
            }
            set
            {
                this.m_beforeValue = CDtPrintSettingsUtility.CopyValue(value);
            }
        }

        /// <summary>
        /// 印刷属性の変更後の値
        /// </summary>
        public object AfterValue
        {
            get
            {
                return CDtPrintSettingsUtility.CopyValue(this.m_AfterValue);
            }
            set
            {
                this.m_AfterValue = CDtPrintSettingsUtility.CopyValue(value);
            }
        }
        /// <summary>
        /// 印刷属性の変更前の値（非公開）
        /// </summary>
        private object m_beforeValue = null;
        /// <summary>
        /// 印刷属性の変更後の値（非公開）
        /// </summary>
        private object m_AfterValue = null;

        /// <summary>
        /// パラメータ無しのコンストラクタ
        /// </summary>
        public CDtBeforeAfterAttributeValue()
        {
            // Defaults to PaperSource with both values null; a caller that needs another attribute
            // must set AttributeID afterwards.
            this.AttributeID = DtAttribute.PaperSource;
            this.BeforeValue = null;
            this.AfterValue = null;
        }

        /// <summary>
        /// パラメータ有りのコンストラクタ
        /// </summary>
        /// <param name="i_attribute">対象の印刷属性ID</param>
        /// <param name="i_beforeValue">変更前の設定値</param>
        /// <param name="i_afterValue">変更後の設定値</param>
        public CDtBeforeAfterAttributeValue(DtAttribute i_attribute, object i_beforeValue, object i_afterValue)
        {
            try
            {
                this.AttributeID = i_attribute;
                // The property setters call CopyValue as well, so constructor arguments pass
                // through that helper twice.
                this.BeforeValue = CDtPrintSettingsUtility.CopyValue(i_beforeValue);
                this.AfterValue = CDtPrintSettingsUtility.CopyValue(i_afterValue);
            }
            finally
            {
            }
        }

        /// <summary>
        /// パラメータ有りのコンストラクタ
        /// </summary>
        /// <param name="i_beforeAfterValue">変更前後の属性値</param>
        /// <exception cref="System.ArgumentNullException">i_beforeAfterValue is null.</exception>
        public CDtBeforeAfterAttributeValue(CDtBeforeAfterAttributeValue i_beforeAfterValue)
        {
            try
            {
                if (i_beforeAfterValue == null)
                {
                    // Only a null source is rejected. Its values are read through its getters and
                    // then stored through this instance's setters.
                    throw new ArgumentNullException("i_beforeAfterValue");
                }

                this.AttributeID = i_beforeAfterValue.AttributeID;
                this.BeforeValue = i_beforeAfterValue.BeforeValue;
                this.AfterValue = i_beforeAfterValue.AfterValue;
            }
            finally
            {
            }
        }

        /// <summary>
        /// データの更新
        /// </summary>
        /// <param name="i_beforeAfterValue">更新後のデータ</param>
        public void Upate(CDtBeforeAfterAttributeValue i_beforeAfterValue)
        {
            CDtBeforeAfterAttributeValue backup = null;
            try
            {
                // A null argument leaves the instance unchanged and throws nothing.
                if (i_beforeAfterValue != null)
                {
                    // The backup is taken before any member is touched, so the restore path has
                    // the complete earlier state.
                    backup = this.Clone();

                    this.AttributeID = i_beforeAfterValue.AttributeID;
                    this.BeforeValue = i_beforeAfterValue.BeforeValue;
                    this.AfterValue = i_beforeAfterValue.AfterValue;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                try
                {
                    // If Clone was the step that threw, backup is still null, so this line throws
                    // and the inner catch turns that into CDtRestoreImpossibleException.
                    this.AttributeID = backup.AttributeID;
                    this.BeforeValue = backup.BeforeValue;
                    this.AfterValue = backup.AfterValue;
                }
                catch (Exception restoreEx)
                {
                    // The restore error becomes the inner exception; the original error appears
                    // only in the log entry written above.
                    throw new CDtRestoreImpossibleException("属性の変更前後の更新処理に失敗し、更にリカバリーにも失敗しました.", restoreEx, "BCF", 999);
                }

                // Rethrows the original exception with its stack once the earlier state has been
                // put back.
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// このインスタンスの複製を行う
        /// </summary>
        /// <returns>このインスタンスの複製</returns>
        public CDtBeforeAfterAttributeValue Clone()
        {
            CDtBeforeAfterAttributeValue returnValue = null;
            try
            {
                // Delegates to the copy constructor, so the clone's values come through this
                // instance's getters and the new instance's setters.
                returnValue = new CDtBeforeAfterAttributeValue(this);
            }
            finally
            {
            }
            return returnValue;
        }

        /// <summary>
        /// このインスタンスを表す文字列を返します。
        /// </summary>
        /// <returns>このインスタンスを表す文字列。</returns>
        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.AppendFormat(CultureInfo.CurrentCulture, ", Base: {0}", base.ToString());
            sb.AppendFormat(CultureInfo.CurrentCulture, ", AttributeID: {0}", this.AttributeID);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", BeforeValue: {0}", this.BeforeValue);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", AfterValue: {0}", this.AfterValue);
            return sb.ToString();
        }
    }
}
