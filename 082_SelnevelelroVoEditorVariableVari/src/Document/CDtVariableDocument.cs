/*
 * Builds one variable page per binder page, handing each page the shared field dictionary, PDF
 * manager and coordinate, and answers page-size queries through the PDF manager. The page
 * collection and the PDF manager are set only in the constructor, so a failed argument check
 * leaves no instance at all.
 */
using Selnevel.elroVo.Editor.Variable.Common.Exception;
using Selnevel.elroVo.Editor.Variable.VariableLib.Field;
using Selnevel.elroVo.Editor.Variable.VariableLib.Document;
using Selnevel.elroVo.Editor.Variable.VariableLib.PDF;
using System.Collections.ObjectModel;
using System.Reflection;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.Document {
    public class CDtVariableDocument {
        #region Public Property
        /// <summary>
        /// For placed variable pages.
        /// </summary>
        public Collection<CDtVariablePage> VariablePageCollection {
            // The returned collection is the live internal one, so pages added or removed through
            // it change the document itself.
            get { return m_VariablePageCollection; }
        }
        #endregion

        #region Constructor & Destructor
        /// <summary>
        /// Document instance constructor.
        /// </summary>
        /// <param name="io_variableBinderPageCollection">Raw data for variable page.</param>
        /// <param name="i_FieldDictionary">Field data dictionary which shared in CDtVariablePageManager.</param>
        internal CDtVariableDocument(Collection<CDtVariableBinderPage> io_variableBinderPageCollection, CDtFieldDictionary i_FieldDictionary, CDtPDFManager i_PDFManager, DtCoordinate i_Coordinate) {
            // Logging sits in try/finally so the end entry is written even when an argument check
            // throws.
            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", io_variableBinderPageCollection, i_FieldDictionary, i_PDFManager);
                // i_Coordinate is not checked here; it is passed straight through to every page.
                if (io_variableBinderPageCollection == null) {
                    throw new CDtArgumentException("io_variableBinderPageCollection", "VRL", MethodInfo.GetCurrentMethod());
                }
                if (i_FieldDictionary == null) {
                    throw new CDtArgumentException("i_FieldDictionary", "VRL", MethodInfo.GetCurrentMethod());
                }
                if (i_PDFManager == null) {
                    throw new CDtArgumentException("i_PDFManager", "VRL", MethodInfo.GetCurrentMethod());
                }
                m_VariablePageCollection = new Collection<CDtVariablePage>();
                //白紙の可変Pageも生成しないとPageIndexが変わってしまう
                for (int PageIndex = 0; PageIndex < io_variableBinderPageCollection.Count; PageIndex++) {
                    // Page i is built with PageIndex i, so a page's index always equals its
                    // position in VariablePageCollection; for example, three binder pages give
                    // pages indexed 0, 1 and 2.
                    m_VariablePageCollection.Add(new CDtVariablePage(PageIndex, io_variableBinderPageCollection[PageIndex], i_FieldDictionary, i_PDFManager, i_Coordinate));
                }
                // Stored after the loop, so if any page constructor throws, no document is
                // returned to the caller.
                m_PDFManager = i_PDFManager;
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Document instance destructor.
        /// </summary>
        ~CDtVariableDocument() {
            // The finalizer only writes log entries and releases nothing.
            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null);
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null);
            }
        }
        #endregion

        #region Public Method
        /// <summary>
        /// PDFで読み込んでいる可変Pageの幅か高さの大きい方をポイントで返す
        /// </summary>
        /// <returns>可変Pageの幅か高さの大きい方(point)</returns>
        public double GetMaxPageSizeLength() {
            // Delegates entirely to the PDF manager, which the constructor has already checked for
            // null.
            return m_PDFManager.GetMaxPageSizeLength();
        }
        #endregion

        #region Member Variables
        /// <summary>
        /// Created once in the constructor and never replaced afterwards.
        /// </summary>
        Collection<CDtVariablePage> m_VariablePageCollection;
        CDtPDFManager m_PDFManager;
        #endregion
    }
}
