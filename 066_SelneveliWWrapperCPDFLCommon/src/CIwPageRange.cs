/*
 * Describes which pages to act on: a start page, an end page and a page-spec value. The
 * parameterless constructor sets the spec to PrintAllPages and leaves both page numbers at 0. The
 * other constructor fills the fields from an IW_PAGE_RANGE pointer through FromUnmanaged. Both
 * constructors write start and end entries to the shared "PCM" logger, and the properties read and
 * write with no checks.
 */
using System;
using System.Globalization;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    /// <summary>
    /// 印刷範囲の情報をあらわします
    /// </summary>
    public partial class CIwPageRange
    {
        private static CIwLogger s_logger = CIwLogManager.GetLogger("PCM");
        /// <summary>
        /// Page numbers may be any int. Nothing enforces StartPage &lt;= EndPage or a positive
        /// start page.
        /// </summary>
        private int _startPage;
        private int _endPage;

        /// <summary>
        /// The spec is stored beside the page numbers without being checked against them. With
        /// PrintAllPages set, StartPage and EndPage still keep whatever values they hold.
        /// </summary>
        private IwPrintPageSpec _pageSpec;

        /// <summary>
        /// UnManaged領域CIwPageRangeを指定して、CIwPageRangeクラスを初期化する
        /// </summary>
        /// <param name="i_unmanagedPageRange">UnManaged領域IW_PAGE_RANGE</param>
        public unsafe CIwPageRange(IW_PAGE_RANGE* i_unmanagedPageRange)
        {
            string methodname = null;
            Exception logException = null;
            CIwMarshalException marshalException = null;

            methodname = "CIwPageRange";

            try
            {
                s_logger.LogFunctionStart(
                    "CIwPageRange." + methodname,
                    "Argument1 = {0}",
                    new object[] { new IntPtr(i_unmanagedPageRange) });
                // On this path PageSpec is not preset to PrintAllPages. Until FromUnmanaged writes
                // it, it holds the enum's default value.
                FromUnmanaged(i_unmanagedPageRange);
            }
            catch (CIwMarshalException unmarshalException)
            {
                marshalException = unmarshalException;
                throw marshalException;
            }
            catch (Exception exception)
            {
                logException = exception;
                throw logException;
            }
            finally
            {
                s_logger.LogFunctionEnd("CIwPageRange." + methodname);
            }
        }

        /// <summary>
        /// CIwPageRangeクラスを初期化する
        /// </summary>
        public CIwPageRange()
        {
            // The default spec is set before any logging, so it is in place even if a log call
            // throws.
            _pageSpec = IwPrintPageSpec.PrintAllPages;

            string methodname = null;

            methodname = "CIwPageRange";
            s_logger.LogFunctionStart("CIwPageRange." + methodname);
            s_logger.LogFunctionEnd("CIwPageRange." + methodname);
        }

        /// <summary>
        /// 現在の CIwPageRange オブジェクトの値を文字列にして返します
        /// </summary>
        /// <returns>現在の CIwPageRange オブジェクトの値を文字列</returns>
        public override string ToString()
        {
            // Values are read through the properties. PageSpec prints as its enum name, or as a
            // number if its value has no name.
            String str_return = string.Format(CultureInfo.CurrentCulture, "StartPage: {0} EndPage: {1} PrintPageSpec: {2}",
                                                                              this.StartPage,
                                                                              this.EndPage,
                                                                              this.PageSpec);
            return str_return;
        }

        /// <summary>
        /// StartPageを設定/取得する
        /// </summary>
        /// <value>StartPage</value>
        public int StartPage
        {
            get { return _startPage; }
            set { _startPage = value; }
        }

        /// <summary>
        /// EndPageを設定/取得する
        /// </summary>
        /// <value>EndPage</value>
        public int EndPage
        {
            get { return _endPage; }
            set { _endPage = value; }
        }

        /// <summary>
        /// PageSpecを設定/取得する
        /// </summary>
        /// <value>PageSpec</value>
        public IwPrintPageSpec PageSpec
        {
            get { return _pageSpec; }
            set { _pageSpec = value; }
        }
    }
}
