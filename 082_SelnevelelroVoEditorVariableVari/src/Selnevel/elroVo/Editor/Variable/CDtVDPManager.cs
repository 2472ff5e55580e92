/*
 * Wraps one CDtVariableLib, built from a VFDF settings path and a PDF interface, and forwards
 * nearly every public call to its VariableLibForOutside. The PDF interface is also kept here so
 * that frame images can be drawn against it. Export is split into InitializeExport, ExportPage and
 * FinalizeExport, and each one forwards to the same inner object. GetConvertExecute switches the
 * coordinate mode to WPF and builds a RichTextBox on an STA thread, going through the application
 * dispatcher when needed. It passes the VFDF path to the worker method through a static field.
 * Dispose releases the inner library and sets it to null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Editor.Variable.VariableLib;
using Selnevel.elroVo.Editor.Variable.VariableLib.DataConvert;
using Selnevel.elroVo.Editor.Variable.Common.Exception;

namespace Selnevel.elroVo.Editor.Variable
{
    /// <summary>
    /// SDK向けExportクラス
    /// </summary>
    public class CDtVDPManager : IDisposable
    {
        /// <summary>
        /// Logger for the "VDP" module; it records entry and exit of both Dispose methods and any
        /// exception raised while disposing.
        /// </summary>
        private CIwLogger m_logger = CIwLogManager.GetLogger(MODULE_ID_VDP);
        private const string MODULE_ID_VDP = "VDP";
        
        /// <summary>
        /// Set by the public constructor and set to null by Dispose. Only GetVersionInfo,
        /// GetDBFilePath and GetDataTableName check it for null; the other members use it directly.
        /// </summary>
        private CDtVariableLib m_variableLib = null;
        public CDtVariableLib GetVariableLib()
        {
            return m_variableLib;
        }

        /// <summary>
        /// The same PDF interface given to the inner library; it is passed again to
        /// GetFieldsFrameImage and is not disposed here.
        /// </summary>
        private CDtPdfBasicIF m_pdfBasicIF = null;

        /// <summary>
        /// Private, so an instance can only be made with a settings path and a PDF interface.
        /// </summary>
        private CDtVDPManager()
        {
        }

        /// <summary>
        /// VariableDataSDKのVariable関連機能を初期化するコンストラクタ
        /// </summary>
        /// <param name="i_settingFilePath">VariableEditorで作成したVFDFファイルのフルパス</param>
        /// <param name="i_PDFBasicIF">PdfBasicIFクラス</param>
        /// <remarks>
        /// VariableEditorのフィールド描画情報を保持するPdfBasicIFは引数で受け取ります。
        /// </remarks>
        public CDtVDPManager(string i_settingFilePath, CDtPdfBasicIF i_PDFBasicIF, UpdateVariableDataDelegate updateVariableDataDelegate,Func<IList<CDtPageFieldPair>> getPageFieldPairList)
        {
            // All four arguments go to the inner library; the static CanVariablePrintData instead
            // passes null for the last three.
            m_variableLib = new CDtVariableLib(i_settingFilePath, i_PDFBasicIF, updateVariableDataDelegate,getPageFieldPairList);
            m_pdfBasicIF = i_PDFBasicIF;
        }

        /// <summary>
        /// Variable情報取得
        /// </summary>
        /// <returns>Variable版数</returns>
        public DtVariableDataVersion GetVersionInfo()
        {
            // After Dispose the library is null, so this reports an invalid operation naming the
            // current method instead of failing on a null reference.
            if (m_variableLib == null)
            {
                throw new CDtInvalidOperationException("VRL", MethodBase.GetCurrentMethod());
            }
            return m_variableLib.GetVersionInfo();
        }

        /// <summary>
        /// Variable判定
        /// </summary>
        /// <returns>データベースを指定しているかの判定結果</returns>
        /// <remarks>
        /// 各ユーザがデータベースを指定したか判定する為。
        /// </remarks>
        public bool IsSettingDBFilePath()
        {
            // Answers whether a database file path has been set in the loaded settings.
            return m_variableLib.VariableLibForOutside.IsSettingDBFilePath();
        }

        /// <summary>
        /// Variable判定
        /// </summary>
        /// <param name="i_FIDs">対象フィールドIDのコレクション</param>
        /// <returns>対象フィールドIDがDB項目を持つかの判定結果</returns>
        public bool ExistDBField(Collection<string> i_FIDs)
        {
            // Answers whether the given field IDs have database items; CanVariablePrintData
            // combines this with the check above.
            return m_variableLib.VariableLibForOutside.ExistDBField(i_FIDs);
        }

        /// <summary>
        /// VFDFを更新を行う
        /// </summary>
        /// <param name="fieldIDsPageList">変更対象フィールドID一覧</param>   
        public void Save(Dictionary<int,Collection<string>> fieldIDsPageList)
        {
            // The dictionary maps a page key to the field IDs changed on that page; the inner
            // library writes the VFDF from it.
            m_variableLib.Save(fieldIDsPageList);
        }

        #region IDisposable メンバ

        public void Dispose()
        {
            try
            {
                // Start and end are logged inside try/finally, so the end entry is written even if
                // disposing throws.
                m_logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                Dispose(true);
                System.GC.SuppressFinalize(this);
            }
            finally
            {
                m_logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 終了処理
        /// </summary>
        /// <param name="disposing">disposingフラグ(trueの場合はIDisposableの呼び出しから呼ばれています。)</param>
        private void Dispose(bool disposing)
        {
            try
            {
                // Logs the disposing flag; in this class the only caller passes true.
                m_logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", disposing);
                if (disposing)
                {
                    // マネージリソースの解放
                    if (m_variableLib != null)
                    {
                        m_variableLib.Dispose();
                        // Setting it to null makes a second Dispose skip the release and makes
                        // GetDBFilePath and GetDataTableName return empty strings.
                        m_variableLib = null;
                    }
                }
            }
            catch (Exception exception)
            {
                // Errors from the inner Dispose are logged and not rethrown, so the public Dispose
                // completes.
                m_logger.LogErrorException(exception);
            }
            finally
            {
                m_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        /// <summary>
        /// Builds a temporary library only to ask two questions, then disposes it. It returns true
        /// only if a database path is set and the fields have database items. Because of
        /// &amp;&amp;, ExistDBField is not called when no path is set.
        /// </summary>
        public static bool CanVariablePrintData(string i_settingFilePath, Collection<string> i_FIDs)
        {
            bool usable = false;
            CDtVariableLib variableLib = null;

            try
            {
                variableLib = new CDtVariableLib(i_settingFilePath, null, null,null);

                usable = variableLib.VariableLibForOutside.IsSettingDBFilePath()
                            && variableLib.VariableLibForOutside.ExistDBField(i_FIDs);
            }
            finally
            {
                // If the constructor throws, variableLib stays null and nothing is disposed, and
                // the exception propagates.
                if (variableLib != null)
                {
                    variableLib.Dispose();
                }
            }

            return usable;                    
        }

        /// <summary>
        /// 指定FIDのフィールド枠画像を取得します。
        /// </summary>
        /// <param name="i_FIDs">対象フィールドIDコレクション</param>
        /// <param name="pageIndex">対象ページのIndex</param>
        /// <param name="i_Zoom">出力画像の倍率(1.0=100%)</param>
        /// <returns>フィールド枠画像</returns>
        public DrawingVisual GetFieldsFrameImage(Collection<string> i_FIDs,int pageIndex, double i_Zoom)
        {
            // Uses the stored PDF interface and the current coordinate mode, which
            // GetConvertExecute sets to WPF.
            return m_variableLib.VariableLibForOutside.GetFieldsFrameImage(i_FIDs, m_pdfBasicIF, pageIndex, i_Zoom, m_variableLib.DtCoordinate);
        }      

        /// <summary>
        /// 選択したフィールド情報をクリップボードにコピーする
        /// </summary>
        /// <param name="i_FIDs">オブジェクトIDコレクション</param>
        public void Copy(Collection<string> i_FIDs)
        {
            m_variableLib.VariableLibForOutside.Copy(i_FIDs);
        }

        /// <summary>
        /// クリップボードに保持しているフィールド情報を貼り付ける
        /// </summary>
        /// <param name="i_sourceFIDCollection">貼り付けるページのフィールドIDコレクション</param>
        /// <returns>貼付けたページのフィールドID</returns>
        public Collection<string> PastePage(Collection<string> i_sourceFIDCollection)
        {
           return m_variableLib.VariableLibForOutside.PastePage(i_sourceFIDCollection);
        }

        /// <summary>
        /// 指定したフィールド情報を複製する
        /// </summary>
        /// <param name="i_sourceFIDCollection">複製元のフィールドIDのコレクション</param> 
        /// <returns>複製先のフィールドIDのコレクション</returns>
        public Collection<string> DuplicatePage(Collection<string> i_sourceFIDCollection)
        {
            return m_variableLib.VariableLibForOutside.DuplicatePage(i_sourceFIDCollection);        
        }

        /// <summary>
        /// DBファイルパス取得
        /// </summary>
        /// <returns>DBファイルパス</returns>
        public string GetDBFilePath()
        {
            // Stays empty when the library is disposed or no database is loaded.
            string dbFilePath = "";
            if (m_variableLib != null &&
                m_variableLib.VariableDataBase != null)
            {
                dbFilePath = m_variableLib.VariableDataBase.FilePath;
            }
            return dbFilePath;
        }

        /// <summary>
        /// データテーブル名取得
        /// </summary>
        /// <returns>データテーブル名</returns>
        public string GetDataTableName()
        {
            // Same fallback as GetDBFilePath: empty when there is no library or database.
            string tableName = "";
            if (m_variableLib != null &&
                m_variableLib.VariableDataBase != null)
            {
                tableName = m_variableLib.VariableDataBase.CurrentTableName;
            }
            return tableName;
        }

        /// <summary>
        /// Export開始処理
        /// </summary>
        public void InitializeExport()
        {
            m_variableLib.VariableLibForOutside.InitializeExport();
        }

        /// <summary>
        /// データテーブル用データテーブル取得
        /// </summary>
        /// <returns>データテーブル用データテーブル</returns>
        public DataTable GetVariableDataTable()
        {
            return m_variableLib.VariableLibForOutside.GetVariableDataTable();
        }

        /// <summary>
        /// ページ単位でVariableObjectのManagerの呼び出しを管理する。
        /// </summary>
        /// <param name="i_PDFVariableIF">Variable処理を実行するラスターイメージ情報(PDFVariableIFインターフェース)</param>
        public void ExportPage(CDtPDFVariableIF i_PDFVariableIF, int i_PageIndex, Collection<string> i_FieldIDs, int i_RecordIndex)
        {
            // A new page binder wraps the field IDs on each call; nothing is kept between pages or
            // records.
            var variableBinder = new CDtVariableBinderPage(i_FieldIDs);
            // The record index chooses the data row to apply, and DtCoordinate decides the
            // coordinate mode used for output.
            m_variableLib.VariableLibForOutside.ExportPage(i_PDFVariableIF, i_PageIndex, variableBinder, i_RecordIndex, m_variableLib.DtCoordinate);
        }

        /// <summary>
        /// Export終了処理
        /// </summary>
        public void FinalizeExport()
        {
            m_variableLib.VariableLibForOutside.FinalizeExport();
        }

        /// <summary>
        /// A parameterless delegate so Dispatcher.Invoke can run GetConvertExecuteLocal and return
        /// its result.
        /// </summary>
        private delegate CDtConvertExecute GetConvertExecuteHandler();

        /// <summary>
        /// Static, so it is shared by all instances; GetConvertExecute writes it just before
        /// GetConvertExecuteLocal reads it.
        /// </summary>
        private static string s_VFDFXmlFilePath = "";
        /// <summary>
        /// Assembly name handed to Assembly.Load in GetConvertExecuteLocal.
        /// </summary>
        private const string VARIABLEEDITOR = @"elroVo";
        private const string VARIABLEMAINWINDOWTYPE = @"Selnevel.elroVo.Editor.Variable.VariableEditor.View.CDtVariableMainWindow";
        private const string REGISTERWINDOWTYPE = @"Selnevel.elroVo.Editor.Variable.VariableEditor.View.CDtDBRegisterDialog";
        private const string REGISTERStATUSTYPE = @"Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel.DtDBRegisterStatus";
        /// <summary>
        /// Full type name searched for in that assembly to reach the RichTextBox factory method.
        /// </summary>
        private const string VARIABLECOMMONUIUTILITY = @"Selnevel.elroVo.Editor.Variable.VariableEditor.Common.UIUtility";
        private const string SHOWDIALOG = @"ShowDialog";
        private const string OWNER = @"Owner";
        private const string WINDOWSTARTUPLOCATION = @"WindowStartupLocation";
        private const string SHOWINTASKBAR = @"ShowInTaskbar";
        private const string UPDATASTATUS = @"VariableDataUpdateStatus";
        private const string REGISTERSTATUS = @"DBRegisterStatus";        
        private const string DISPOSE = @"Dispose";
        /// <summary>
        /// Name of the static method invoked by reflection to create the RichTextBox.
        /// </summary>
        private const string GETRICHTEXTROX = "GetRichTextBoxTemplate";
        private const string CANCELREGISTERSTATUS = @"Cancel";
        private const string DBSELECTLATERREGISTERSTATUS = @"DBSelectLater";

        #region GetConvertExecute(VariableIF)
        /// <summary>
        /// VariableIF取得
        /// </summary>
        /// <param name="i_VFDFXmlFilePath">テンプレートPDFに対するVFDFファイルのパス</param>
        /// <returns>VariableIF</returns>
        public CDtConvertExecute GetConvertExecute(string i_VFDFXmlFilePath)
        {
            // The path travels through the static field because the dispatcher delegate takes no
            // arguments.
            s_VFDFXmlFilePath = i_VFDFXmlFilePath;
            // Switches the library to WPF coordinates; this also affects later GetFieldsFrameImage
            // and ExportPage calls on this instance.
            m_variableLib.DtCoordinate = DtCoordinate.WPF;

            CDtConvertExecute convertExecute = null;
            // A WPF RichTextBox must be created on an STA thread. If the current thread is STA,
            // the work runs here directly.
            if (Dispatcher.CurrentDispatcher.Thread.GetApartmentState() == ApartmentState.STA)
            {
                convertExecute = GetConvertExecuteLocal();
            }
            else
            {
                // Otherwise the work is marshalled to the application's UI thread, which requires
                // a running WPF Application.
                GetConvertExecuteHandler getConvertExecute = new GetConvertExecuteHandler(GetConvertExecuteLocal);
                // Invoke blocks until the UI thread returns, and the object result is cast back.
                convertExecute = (CDtConvertExecute)Application.Current.Dispatcher.Invoke(getConvertExecute);
            }
            return convertExecute;
        }

        //VariableIFを取得する
        private CDtConvertExecute GetConvertExecuteLocal()
        {
            // リッチテキストボックスの作成
            RichTextBox richTextBox = (RichTextBox)
                 Assembly.Load(VARIABLEEDITOR).GetType(VARIABLECOMMONUIUTILITY).InvokeMember(GETRICHTEXTROX, BindingFlags.InvokeMethod, null, null, null);

            // The RichTextBox comes from loading the editor assembly by name and invoking its
            // static factory with no target and no arguments. It is then passed with the stored
            // VFDF path to build the converter.
            return m_variableLib.VariableLibForOutside.GetConvertExecute(s_VFDFXmlFilePath, richTextBox);
        }
        #endregion
    }
}
