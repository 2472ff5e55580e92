/*
 * Keeps a fax cover-page template name and copies it to and from a fixed 32-byte ANSI buffer. The
 * constructor fixes the buffer size at 32 and the name limit at 31 characters, leaving one byte
 * for the terminating null. The Template setter enforces that limit on managed writes. ToUnmanaged
 * writes the name into caller memory through CpyStringToHGlobalAnsi. FromUnmanaged reads the name
 * back with Marshal.PtrToStringAnsi. Both run the base-class conversion first and log every
 * failure before rethrowing it.
 */
#region USER NAME SPACE

using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library;

#endregion

namespace Selnevel.iW.Wrapper.CCDSDK.Common
{
    /// <summary>
    /// <para>個別基本情報の個別情報構造体</para>
    /// </summary>
    public class CIwCCDSt_CDMFaxCPTemplate : CIwAbstractCCDData
    {
        #region PRIVATE DECLARATION

        /// <summary>
        /// Starts as String.Empty, never null, so ToString and ToUnmanaged have a string to work
        /// with even if Template is never set.
        /// </summary>
        private string _template;
        /// <summary>
        /// Set once in the constructor to 31 and exposed read-only. It is the character bound the
        /// Template setter checks.
        /// </summary>
        private int _templateMaxLen;

        #endregion

        #region PUBLIC PROPERTY

        /// <summary>
        /// <para>FAX送り状のテンプレート名称（Ansi文字列）</para>
        /// <para>読み出し/設定の最大バイト数：32</para>
        /// <para>読み出し/設定の最大文字数：31</para>
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">値が文字数の最大値を超えたとき</exception>
        public string Template
        {
            get
            {
                return this._template;
            }
            set
            {
                // The comparison uses value.Length, a count of UTF-16 characters, not of the bytes
                // those characters become in the ANSI code page. A null value fails at .Length
                // before this check runs. Example: a 31-character name passes, while a
                // 32-character name goes to the else branch.
                if (value.Length <= this._templateMaxLen)
                {
                    this._template = value;
                }
                else
                {
                    // ログ出力
                    Object[] logParams = { "Template", this._templateMaxLen };
                    // The message is logged with the property name and the limit before the
                    // exception is thrown, so the log records which field rejected the value.
                    CDtDefines.LOGGER.LogError("{0}は{1}文字以下である必要があります", logParams);

                    // The stored value is left unchanged when this exception is thrown.
                    throw new ArgumentOutOfRangeException("value");
                }
            }
        }

        /// <summary>
        /// <para>FAX送り状のテンプレート名称（Ansi文字列）</para>
        /// <para>読み出し/設定の最大文字数を返します</para>
        /// </summary>
        public int TemplateMaxLen
        {
            get
            {
                return this._templateMaxLen;
            }
        }

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// <para>Constructor</para>
        /// </summary>
        public CIwCCDSt_CDMFaxCPTemplate()
        {
            Exception exLast = null;

            try
            {
                // 公開プロパティの初期化
                _template = String.Empty;

                // 32 is the byte size of the native buffer. ToUnmanaged passes this same value as
                // the byte bound for the copy.
                UnmanagedDataSize = 32;
                // 32 minus 1 reserves the last byte for the terminating null, giving a
                // 31-character limit.
                _templateMaxLen = (32 - 1);
            }
            catch (Exception ex)
            {
                exLast = ex;

                // ログ出力
                CDtDefines.LOGGER.LogErrorException(exLast);

                throw;
            }
            finally
            {
            }
        }

        #endregion

        #region PUBLIC METHOD

        /// <summary>
        /// <para>Convert CLR's data to unmanaged data.</para>
        /// </summary>
        /// <param name="o_ptrToUnmanagedData">
        /// <para>An out parameter, managed data convert unmanaged data.</para>
        /// </param>
        /// <exception cref="CIwMarshalException">Marshlling is failed.</exception>
        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Unrestricted = true)]
        public override unsafe void ToUnmanaged(void* o_ptrToUnmanagedData)
        {
            CIwMarshalException exLastMarshl = null;
            OutOfMemoryException exLastArg = null;
            Exception exLast = null;

            try
            {
                // 基本クラスの ToUnmanaged() を実施する
                base.ToUnmanaged(o_ptrToUnmanagedData);

                // The base conversion runs before the name is copied. The pointer is then treated
                // as the start of the 32-byte character buffer and handed to
                // CpyStringToHGlobalAnsi together with UnmanagedDataSize.
                tagCDMFaxCPTemplate* ptrCast = (tagCDMFaxCPTemplate*)o_ptrToUnmanagedData;

                // 個別構造項目のコピー
                try
                {
                    // 公開プロパティの値 -> 非マネージド構造体に仕込む
                    // このクラスは Ansi 文字列に対応しているので CpyStringToHGlobalAnsi を使う
                    CpyStringToHGlobalAnsi(_template, UnmanagedDataSize, (sbyte*)ptrCast);
                }
                catch (OutOfMemoryException ofEx)
                {
                    exLastArg = ofEx;
                    CDtDefines.LOGGER.LogErrorException(exLastArg);
                    // OutOfMemoryException is logged and rethrown unwrapped, so callers still see
                    // the original type rather than CIwMarshalException.
                    throw;
                }
                catch (Exception ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);

                    // Any other failure in the copy is wrapped, so callers receive
                    // CIwMarshalException with the original failure in InnerException.
                    exLastMarshl = new CIwMarshalException(ex);

                    // ログ出力
                    Object[] logParams = { exLastMarshl.Message, exLastMarshl.InnerException };
                    CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", logParams);

                    // The wrapper passes through the outer catch, which logs it a third time and
                    // rethrows it unchanged.
                    throw exLastMarshl;
                }
            }
            catch (Exception ex)
            {
                exLast = ex;

                // ログ出力
                CDtDefines.LOGGER.LogErrorException(exLast);

                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// <para>Convert unmanaged data to CLR's data.</para>
        /// </summary>
        /// <param name="i_ptrToUnmanagedData">
        /// <para>A in parameter, unmanaged data convert managed data.</para>
        /// </param>
        /// <exception cref="CIwMarshalException">Marshlling is failed.</exception>
        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Unrestricted = true)]
        public override unsafe void FromUnmanaged(void* i_ptrToUnmanagedData)
        {
            CIwMarshalException exLastMarshl = null;
            OutOfMemoryException exLastArg = null;
            Exception exLast = null;

            try
            {
                // 基本クラスの FromUnmanaged() を実施する
                base.FromUnmanaged(i_ptrToUnmanagedData);

                tagCDMFaxCPTemplate* ptrCast = (tagCDMFaxCPTemplate*)i_ptrToUnmanagedData;

                // 個別構造項目のコピー
                try
                {
                    // The raw structure pointer is wrapped as an IntPtr because the Marshal APIs
                    // take IntPtr rather than an unsafe pointer.
                    IntPtr ptr = new IntPtr(ptrCast);

                    // 非マネージド構造体から取り出した値 -> 公開プロパティに仕込む
                    // このクラスは Ansi 文字列に対応しているので Marshal.PtrToStringAnsi を使う
                    _template = Marshal.PtrToStringAnsi(ptr);
                }
                catch (OutOfMemoryException ofEx)
                {
                    exLastArg = ofEx;
                    CDtDefines.LOGGER.LogErrorException(exLastArg);
                    throw;
                }
                catch (Exception ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);

                    exLastMarshl = new CIwMarshalException(ex);

                    // ログ出力
                    Object[] logParams = { exLastMarshl.Message, exLastMarshl.InnerException };
                    CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", logParams);

                    throw exLastMarshl;
                }
            }
            catch (Exception ex)
            {
                exLast = ex;

                // ログ出力
                CDtDefines.LOGGER.LogErrorException(exLast);

                // Failures from the base conversion or the read are logged here and rethrown with
                // their original stack trace.
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// <para>Print members of this class to a string.</para>
        /// </summary>
        /// <returns>\~Japanese メンバを文字列として返します \~English Print members of this class to a string.</returns>
        public override string ToString()
        {
            // The limit is printed next to the name, so a log line shows both the value and the
            // bound it was checked against.
            string toReturn = string.Format(CultureInfo.CurrentCulture,
                                            "Base: {0} Template: {1} TemplateMaxLen: {2}",
                                            base.ToString(),
                                            this.Template,
                                            this.TemplateMaxLen);

            return toReturn;
        }

        #endregion
    }
}
