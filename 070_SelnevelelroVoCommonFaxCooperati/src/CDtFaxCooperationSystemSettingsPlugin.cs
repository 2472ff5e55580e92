/*
 * Plugs the fax cooperation settings into the system settings screen and into its import, export,
 * backup and rollback actions. The class carries the CDtFaxCooperationSystemSettingPluginExport
 * attribute and implements IDtSystemSettingsPlugin and IPartImportsSatisfiedNotification.
 * GetRootSettingUnit builds a root unit once, with one child unit; both share one
 * CDtFaxCooperationModel, and the child is also the first focus unit. Save, cancel and force-save
 * loop over the root's children, so GetRootSettingUnit must run first. The file actions delegate
 * to the exporter and importer, show Failure message data in a message box, and turn any exception
 * into a log entry, a generic message with a per-action error code, and false.
 */
using System;
using System.ComponentModel.Composition;
using System.Reflection;
using System.Windows;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.SystemSettings.Plugin;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Common.FaxCooperationSystemSettingsPlugin
{
    [CDtFaxCooperationSystemSettingPluginExport]
    public class CDtFaxCooperationSystemSettingsPlugin : IDtSystemSettingsPlugin, IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// One model is created per plugin and passed to every unit, so the root and its child work
        /// on the same data.
        /// </summary>
        private CDtFaxCooperationModel m_faxCooperationModel;
        private CDtSettingUnitBase m_RootUnit;
        private CDtSettingUnitBase m_FirstFocusUnit;

        /// <summary>
        /// Null until GetRootSettingUnit builds it or a caller assigns it.
        /// </summary>
        public CDtSettingUnitBase RootUnit { get { return m_RootUnit; } set { m_RootUnit = value; } }
        /// <summary>
        /// Also set by GetRootSettingUnit, so GetFirstFocusSettingUnit returns null before that
        /// call.
        /// </summary>
        public CDtSettingUnitBase FirstFocusUnit { get { return m_FirstFocusUnit; } set { m_FirstFocusUnit = value; } }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtFaxCooperationSystemSettingsPlugin()
        {
            this.m_faxCooperationModel = new CDtFaxCooperationModel();
        }

        /// <summary>
        /// 取込させたときに呼ばれるメソッド
        /// </summary>
        public void OnImportsSatisfied()
        {

        }

        /// <summary>
        /// 最上位グループを返す処理
        /// </summary>
        /// <returns></returns>
        public CDtSettingUnitBase GetRootSettingUnit()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart( this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name );
                // The tree is built only once; later calls return the same root.
                if(RootUnit == null)
                {
                    // Headers come from application resource keys; a missing key or a non-string
                    // value gives a null header through the as cast.
                    var resource = Application.Current.Resources;
                    // Only the root gets a SubCategory collection, and the child is added to it.
                    this.RootUnit = new CDtFaxCooperationUnit(m_faxCooperationModel)
                    {
                        SubCategory = new System.Collections.ObjectModel.ObservableCollection<CDtSettingUnitBase>(),
                        Header      = resource[ "GL_SSD_0010_0001" ] as string
                    };

                    var docMonitorUnit = new CDtFaxCooperationUnit( m_faxCooperationModel )
                    {
                        Header = resource[ "GL_SSD_0010_0002" ] as string,
                    };
                    this.RootUnit.SubCategory.Add( docMonitorUnit );
                    // The same child instance is the first focus unit and the only entry that the
                    // save, cancel and force-save loops visit.
                    this.FirstFocusUnit = docMonitorUnit;
                }
            }
            catch( Exception exception )
            {
                // Errors are logged and shown with code 001, and whatever RootUnit holds at that
                // point, possibly null, is returned.
                CDtDefines.Logger.LogErrorException( exception );
                var errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty( "001" );
                CDtBrowserMessageBoxHelper.ShowMessageBox( CDtBrowserMessageBoxHelper.GetMessageData( "MG_SSD_0012" , errorCode ) );
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd( this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name );
            }
            return RootUnit;
        }

        /// <summary>
        /// 最初のフォーカスを当てる項目
        /// </summary>
        /// <returns></returns>
        public CDtSettingUnitBase GetFirstFocusSettingUnit()
        {
            return FirstFocusUnit;
        }

        /// <summary>
        /// システム設定保存
        /// </summary>
        /// <returns></returns>
        public bool SaveSystemSetting()
        {
            try
            {
                var wroteItem = false;
                // Only the child units are written, not the root itself. Returns true only if at
                // least one unit wrote. Any exception, including a null RootUnit before
                // GetRootSettingUnit, is logged and yields false.
                foreach( CDtSettingUnitBase item in this.RootUnit.SubCategory )
                {
                    // NeedWrite decides for each child whether Write is called.
                    if( item.NeedWrite() )
                    {
                        item.Write();
                        wroteItem = true;
                    }
                }
                return wroteItem;
            }
            catch( Exception exception )
            {
                CDtDefines.Logger.LogErrorException( exception );
                return false;
            }
        }

        /// <summary>
        /// キャンセル
        /// </summary>
        public void Cancel()
        {
            try
            {
                // Each child is cancelled in turn. A null RootUnit or a throwing unit stops the
                // loop, and the error is logged and shown with code 002.
                foreach( CDtSettingUnitBase item in this.RootUnit.SubCategory )
                {
                    item.Cancel();
                }
            }
            catch( Exception exception )
            {
                CDtDefines.Logger.LogErrorException( exception );
                var errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty( "002" );
                CDtMessageBoxHelper.ShowMessageBox( false, "MG_SSD_0012" , errorCode );
            }
        }

        /// <summary>
        /// 設定値を強制的に保存させる
        /// </summary>
        /// <param name="i_ownerWindow">オーナーウィンドウ</param>
        /// <returns>OKかNG</returns>
        public bool ForceSaveSystemSetting( Window i_ownerWindow )
        {
            var result = false;
            try
            {
                // The owner window is logged as the argument.
                CDtDefines.Logger.LogFunctionStart( this.GetType().Name + "." + CIwLogger.GetMethodName( "ForceSaveSystemSetting" ),
                    "Argument1 = {0}", i_ownerWindow );

                // result keeps only the latest unit's answer, and the first false stops the loop.
                // With no children, result stays false; with one child, it is that child's
                // ForceWrite result.
                foreach (CDtSettingUnitBase item in this.RootUnit.SubCategory)
                {
                    result = item.ForceWrite( i_ownerWindow );
                    if (result == false)
                    {
                        break;
                    }
                }
            }
            catch(Exception exception)
            {
                // Any exception shows code 003 over the owner window and forces false, even if
                // some units had already written.
                CDtDefines.Logger.LogErrorException(exception);
                var error = CDtBrowserErrorCodeManager.Instance.GetProperty("003");
                var messageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SSD_0012",error);
                CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, messageData);
                result = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd( this.GetType().Name + "." + CIwLogger.GetMethodName( "ForceSaveSystemSetting" ),
                    "Return = {0}", result );
            }
            return result;
        }

        /// <summary>
        /// エクスポート処理
        /// </summary>
        /// <param name="i_workFolderPath">ワークパス</param>
        /// <param name="i_ownerWindow">オーナーウィンドウ</param>
        /// <returns>OKかNG</returns>
        public bool ExportSystemSetting(string i_workFolderPath, Window i_ownerWindow)
        {
            var result = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart( this.GetType().Name + "." + CIwLogger.GetMethodName( "ExportSystemSetting" ),
                    "Argument1 = {0} : Argument2 = {1}", i_workFolderPath, i_ownerWindow );

                // Export only returns Success or Failure. Any other value is treated as an error
                // and reaches the catch, which shows code 004.
                var fmanResult = CDtFaxCooperationSystemSettingExporter.Export(i_workFolderPath);
                if (fmanResult.Result == DtResultType.Success)
                {
                    result = true;
                }
                else if (fmanResult.Result == DtResultType.Failure)
                {
                    // Failure carries the message data that the failing load or save helper put
                    // into the result.
                    CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, fmanResult.ErrorMessageData);
                    result = false;
                }
                else
                {
                    throw new InvalidOperationException("CDtFaxCooperationSystemSettingExporter.Export result is illegal.");
                }
            }
            catch(Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                var error = CDtBrowserErrorCodeManager.Instance.GetProperty("004");
                var messageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SSD_0012", error);
                CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, messageData);
                result = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd( this.GetType().Name + "." + CIwLogger.GetMethodName( "ExportSystemSetting" ),
                    "Return = {0}", result );
            }

            return result;
        }

        /// <summary>
        /// インポート処理
        /// </summary>
        /// <param name="i_workFolderPath">ワークパス</param>
        /// <param name="i_ownerWindow">オーナーウィンドウ</param>
        /// <returns>OKかNG</returns>
        public bool ImportSystemSetting(string i_workFolderPath, Window i_ownerWindow)
        {
            bool result = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart( this.GetType().Name + "." + CIwLogger.GetMethodName( "ImportSystemSetting" ),
                    "Argument1 = {0} : Argument2 = {1}", i_workFolderPath, i_ownerWindow );

                // A new importer is created for each call because the importer keeps the source
                // and target documents in instance fields.
                var fioResult = new CDtFaxCooperationSystemSettingImporter().Import(i_workFolderPath);
                if (fioResult.Result == DtResultType.Success)
                {
                    result = true;
                }
                else if (fioResult.Result == DtResultType.Failure)
                {
                    // A version mismatch arrives here with MG_SIE_0014 message data; a missing
                    // import file throws instead and is shown with code 005.
                    CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, fioResult.ErrorMessageData);
                    result = false;
                }
                else
                {
                    throw new InvalidOperationException("CDtFaxCooperationSystemSettingImporter.Import result is illegal.");
                }
            }
            catch(Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                var error = CDtBrowserErrorCodeManager.Instance.GetProperty("005");
                var messageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SSD_0012", error);
                CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, messageData);
                result = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd( this.GetType().Name + "." + CIwLogger.GetMethodName( "ImportSystemSetting" ),
                    "Return = {0}", result );
            }

            return result;
        }

        /// <summary>
        /// バックアップ処理
        /// </summary>
        /// <param name="i_backUpFolderPath">バックアップフォルダのフルパス</param>
        /// <param name="i_ownerWindow">オーナーウィンドウ</param>
        /// <returns>OKかNG</returns>
        public bool BackUpSystemSetting(string i_backUpFolderPath, Window i_ownerWindow)
        {
            bool result = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart( this.GetType().Name + "." + CIwLogger.GetMethodName( "BackUpSystemSetting" ),
                    "Argument1 = {0} : Argument2 = {1}", i_backUpFolderPath, i_ownerWindow );

                // Backup only returns Success unless it throws, so either this success branch runs
                // or the catch runs with code 006.
                var fioResult = CDtFaxCooperationSystemSettingImporter.Backup(i_backUpFolderPath);
                if (fioResult.Result == DtResultType.Success)
                {
                    result = true;
                }
                else if (fioResult.Result == DtResultType.Failure)
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, fioResult.ErrorMessageData);
                    result = false;
                }
                else
                {
                    throw new InvalidOperationException("CDtDocumentMonitorSystemSettingsImporter.Backup result is illegal.");
                }
            }
            catch(Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                var error = CDtBrowserErrorCodeManager.Instance.GetProperty("006");
                CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_SSD_0012", error ) );
                result = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd( this.GetType().Name + "." + CIwLogger.GetMethodName( "BackUpSystemSetting" ),
                    "Return = {0}", result );
            }

            return result;
        }

        /// <summary>
        /// ロールバック処理
        /// </summary>
        /// <param name="i_backUpFolderPath">バックアップフォルダのフルパス</param>
        /// <param name="i_ownerWindow">オーナーウィンドウ</param>
        /// <returns>OKかNG</returns>
        public bool RollBackSystemSetting(string i_backUpFolderPath, Window i_ownerWindow)
        {
            bool result = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart( this.GetType().Name + "." + CIwLogger.GetMethodName( "RollBackSystemSetting" ),
                    "Argument1 = {0} : Argument2 = {1}", i_backUpFolderPath, i_ownerWindow );

                // Rollback, like Backup, returns Success unless it throws; any failure ends in the
                // catch, which shows code 007.
                var fioResult = CDtFaxCooperationSystemSettingImporter.Rollback(i_backUpFolderPath);
                if (fioResult.Result == DtResultType.Success)
                {
                    result = true;
                }
                else if (fioResult.Result == DtResultType.Failure)
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, fioResult.ErrorMessageData);
                    result = false;
                }
                else
                {
                    throw new InvalidOperationException("CDtDocumentMonitorSystemSettingsImporter.Rollback result is illegal.");
                }
            }
            catch(Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                var error = CDtBrowserErrorCodeManager.Instance.GetProperty("007");
                CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_SSD_0012", error));
                result = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd( this.GetType().Name + "." + CIwLogger.GetMethodName( "RollBackSystemSetting" ),
                    "Return = {0}", result );
            }
            return result;
        }
    }
}
