/*
 * Serves as the MEF-exported settings plugin that supplies the general settings pages and runs
 * save, cancel, forced save, export, import, backup and rollback over them. GetRootSettingUnit
 * builds a root unit once, with four child units in a fixed order, and records the first child as
 * the unit to focus. Every other operation walks the root's SubCategory list, so the root must
 * exist first, either built there or assigned through RootUnit. Export, import and backup work in
 * a "General" subfolder of the given folder and stop at the first unit that fails. Rollback uses
 * the same subfolder but visits every unit.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Reflection;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.SystemSettings.Plugin;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Model;
using System.Windows;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.ViewModel
{
    /// <summary>
    /// 一般システム設定用プラグインクラス
    /// </summary>
    [CDtGeneralSystemSettingPluginExport]
    public class CDtGeneralSystemSettingsPlugin : IDtSystemSettingsPlugin, IPartImportsSatisfiedNotification
    {
        /// <summary>ロガー</summary>
        private static readonly CIwLogger s_logger = CIwLogManager.GetLogger("SSG");

        /// <summary>
        /// 設定情報識別子
        /// </summary>
        private const string IMPORT_EXPORT_WORK_FOLDER_NAME = "General";
        private const string MODULE_ID = "SSG";

        /// <summary>View出力情報Model</summary>
        private CDtGeneralOutputModel m_generalOutputModel;

        /// <summary>設定ダイアログのルートとなる設定単位</summary>
        private CDtSettingUnitBase m_RootUnit;

        /// <summary>最初にフォーカスを当てる設定単位</summary>
        private CDtSettingUnitBase m_FirstFocusUnit;

        /// <summary>
        /// 設定ダイアログのルートとなる設定単位
        /// </summary>
        public CDtSettingUnitBase RootUnit
        {
            get { return this.m_RootUnit; }
            set { this.m_RootUnit = value; }
        }

        /// <summary>
        /// 最初にフォーカスを当てる設定単位
        /// </summary>
        public CDtSettingUnitBase FirstFocusUnit
        {
            get { return this.m_FirstFocusUnit; }
            set { this.m_FirstFocusUnit = value; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtGeneralSystemSettingsPlugin()
        {
            // Created once per plugin instance; both output units built in GetRootSettingUnit wrap
            // this same object.
            this.m_generalOutputModel = new CDtGeneralOutputModel();
        }

        /// <summary>
        /// コンポーネントのMEF構築完了通知時処理を行います
        /// </summary>
        public void OnImportsSatisfied()
        {
        }

        #region IDtSystemSettingsPluginのメソッド定義

        /// <summary>
        /// 自身のSettingUnitObjectを取得します
        /// </summary>
        /// <return>子のSettingUnitObject</return>
        public CDtSettingUnitBase GetRootSettingUnit()
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            // Builds the tree only on the first call, and later calls return the same root. A root
            // assigned through the RootUnit setter is returned as it is, without children being
            // added.
            if (this.RootUnit == null)
            {
                ResourceDictionary resDic = Application.Current.Resources;

                // The root is itself an output unit over the shared model, but the operations
                // below iterate only its children, so the root itself is never written, exported
                // or cancelled.
                this.RootUnit = new CDtGeneralOutputUnit(m_generalOutputModel);
                
                this.RootUnit.SubCategory = new ObservableCollection<CDtSettingUnitBase>();
                // Headers come from the application resources by key; the as cast gives null when
                // the entry is not a string.
                this.RootUnit.Header = resDic["GL_SSD_0001_0003"] as string;

                CDtGeneralOutputUnit outputViewUnit = new CDtGeneralOutputUnit(m_generalOutputModel);
                outputViewUnit.Header = resDic["GL_SSD_0001_0006"] as string;
                CDtGeneralImportUnit importUnit = new CDtGeneralImportUnit();
                importUnit.Header = resDic["GL_SSD_0001_0038"] as string;
                CDtGeneralDisplayUnit displayUnit = new CDtGeneralDisplayUnit() ;
                displayUnit.Header = resDic["GL_SSD_0001_0005"] as string;
                CDtGeneralBasicUnit basicUnit = new CDtGeneralBasicUnit();
                basicUnit.Header = resDic["GL_SSD_0001_0004"] as string;

                // The order added here is the order in which save, export, import, backup and
                // rollback visit the units, so it decides which unit can stop an operation first.
                this.RootUnit.SubCategory.Add(outputViewUnit);
                this.RootUnit.SubCategory.Add(importUnit);
                this.RootUnit.SubCategory.Add(displayUnit);
                this.RootUnit.SubCategory.Add(basicUnit);

                // The first child, not the root, receives initial focus.
                this.FirstFocusUnit = outputViewUnit;
            }

            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            return this.RootUnit;
        }

        /// <summary>
        /// 最初にフォーカスを当てる設定単位を取得します。
        /// </summary>
        /// <returns>子のSettingUnitObject</returns>
        public CDtSettingUnitBase GetFirstFocusSettingUnit()
        {
            // Null until GetRootSettingUnit has built the tree, unless it was set through
            // FirstFocusUnit.
            return this.FirstFocusUnit;
        }

        /// <summary>
        /// システム設定を保存します
        /// </summary>
        /// <returns>保存処理が成功したかを返す値</returns>
        public bool SaveSystemSetting()
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            // Starts false and turns true once any unit needed writing, so the result reports
            // whether at least one unit wrote, and is false when no unit had pending changes.
            bool bRtn = false;

            foreach (CDtSettingUnitBase itr in this.RootUnit.SubCategory)
            {
                // Units are asked one by one, so only units with pending changes are written. A
                // Write that throws ends the loop and propagates to the caller, because this
                // method has no try block.
                if (itr.NeedWrite() == true)
                {
                    itr.Write();
                    bRtn = true;
                }
            }

            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            return bRtn;
        }

        /// <summary>
        /// システム設定のキャンセルをします
        /// </summary>
        public void Cancel()
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            foreach (CDtSettingUnitBase itr in this.RootUnit.SubCategory)
            {
                // Every child is cancelled, whether or not it has pending changes.
                itr.Cancel();
            }

            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Admin Consoleから、Save4iwDTコマンドで設定値を書き換えた時に、設定ダイアログ保存時処理を行います
        /// </summary>
        /// <param name="i_ownerWindow">ダイアログのオーナーとなるWindow</param>
        public bool ForceSaveSystemSetting(Window i_ownerWindow)
        {
            bool bRtn = true;
            string MSG_ID;
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Stops at the first unit whose ForceWrite returns false, leaving later units
                // unwritten. A false result shows no message here; only an exception leads to the
                // message box below.
                foreach (CDtSettingUnitBase itr in this.RootUnit.SubCategory)
                {
                    if (itr.ForceWrite(i_ownerWindow) == false)
                    {
                        bRtn = false;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                s_logger.LogErrorException(e);
                MSG_ID = "SSG01005";
                // All five folder and forced-save operations pass the same first message key with
                // their own message ID, so the ID tells which operation failed.
                CDtMessageBoxHelper.ShowMessageBox(i_ownerWindow, false, "MG_SSD_0012", MSG_ID);
                bRtn = false;
            }
            finally
            {
                // Logged in finally, so the result is recorded on success, on a false from a unit,
                // and after an exception alike.
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "result=[{0}]", bRtn);
            }

            return bRtn;
        }

        /// <summary>
        /// データのエクスポートを行います
        /// </summary>
        /// <param name="i_workFolderPath">エクスポートデータ格納用フォルダパス</param>
        /// <param name="i_ownerWindow">ダイアログのオーナーとなるWindow</param>
        /// <returns>true:成功,false:失敗</returns>
        public bool ExportSystemSetting(string i_workFolderPath, Window i_ownerWindow)
        {
            bool bRtn = true;
            string MSG_ID;
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The data for these settings goes under a "General" subfolder of the given
                // folder, which is created when missing so the units can write into it.
                string tempWorkFolder = Path.Combine(i_workFolderPath, IMPORT_EXPORT_WORK_FOLDER_NAME);
                if (!Directory.Exists(tempWorkFolder))
                {
                    Directory.CreateDirectory(tempWorkFolder);
                }
                foreach (CDtSettingUnitBase itr in this.RootUnit.SubCategory)
                {
                    // The first unit to fail ends the export and later units are skipped, so a
                    // partial export can remain in the folder.
                    if (itr.Export(tempWorkFolder, i_ownerWindow) == false)
                    {
                        bRtn = false;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                s_logger.LogErrorException(e);
                MSG_ID = "SSG01001";
                CDtMessageBoxHelper.ShowMessageBox(i_ownerWindow, false, "MG_SSD_0012", MSG_ID);
                bRtn = false;
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "result=[{0}]", bRtn);
            }

            return bRtn;
        }

        /// <summary>
        /// データのインポートを行います
        /// </summary>
        /// <param name="i_workFolderPath">インポートデータ格納用フォルダパス</param>
        /// <param name="i_ownerWindow">ダイアログのオーナーとなるWindow</param>
        /// <returns>true:成功,false:失敗</returns>
        public bool ImportSystemSetting(string i_workFolderPath, Window i_ownerWindow)
        {
            bool bRtn = true;
            string MSG_ID;
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                string tempWorkFolder = Path.Combine(i_workFolderPath, IMPORT_EXPORT_WORK_FOLDER_NAME);
                if (!Directory.Exists(tempWorkFolder))
                {
                    // The folder is created even for import, so a missing folder reaches the units
                    // as an empty one rather than as an exception here.
                    Directory.CreateDirectory(tempWorkFolder);
                }

                foreach (CDtSettingUnitBase itr in this.RootUnit.SubCategory)
                {
                    // Same rule as export: units after a failing one are not imported.
                    if (itr.Import(tempWorkFolder, i_ownerWindow) == false)
                    {
                        bRtn = false;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                s_logger.LogErrorException(e);
                MSG_ID = "SSG01002";
                CDtMessageBoxHelper.ShowMessageBox(i_ownerWindow, false, "MG_SSD_0012", MSG_ID);
                bRtn = false;
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "result=[{0}]", bRtn);
            }

            return bRtn;
        }

        /// <summary>
        /// 設定情報のバックアップを行います
        /// </summary>
        /// <param name="i_backUpFolderPath">エクスポートデータ格納用フォルダパス</param>
        /// <param name="i_ownerWindow">ダイアログのオーナーとなるWindow</param>
        /// <returns>true:成功,false:失敗</returns>
        public bool BackUpSystemSetting(string i_backUpFolderPath, Window i_ownerWindow)
        {
            bool bRtn = true;
            string MSG_ID;

            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                string tempWorkFolder = Path.Combine(i_backUpFolderPath, IMPORT_EXPORT_WORK_FOLDER_NAME);
                if (!Directory.Exists(tempWorkFolder))
                {
                    Directory.CreateDirectory(tempWorkFolder);
                }

                foreach (CDtSettingUnitBase itr in this.RootUnit.SubCategory)
                {
                    // Backup also stops at the first failing unit, unlike rollback below.
                    if (itr.BackUp(tempWorkFolder, i_ownerWindow) == false)
                    {
                        bRtn = false;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                s_logger.LogErrorException(e);
                MSG_ID = "SSG01003";
                CDtMessageBoxHelper.ShowMessageBox(i_ownerWindow, false, "MG_SSD_0012", MSG_ID);
                bRtn = false;
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "result=[{0}]", bRtn);
            }

            return bRtn;
        }

        /// <summary>
        /// 設定情報の復元を行います
        /// </summary>
        /// <param name="i_backUpFolderPath">バックアップデータ格納用フォルダパス</param>
        /// <param name="i_ownerWindow">ダイアログのオーナーとなるWindow</param>
        /// <returns>true:成功,false:失敗</returns>
        public bool RollBackSystemSetting(string i_backUpFolderPath, Window i_ownerWindow)
        {
            bool bRtn = true;
            string MSG_ID;

            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Unlike the other folder operations, the folder is not created here; each unit
                // receives the path whether or not it exists.
                string tempWorkFolder = Path.Combine(i_backUpFolderPath, IMPORT_EXPORT_WORK_FOLDER_NAME);

                foreach (CDtSettingUnitBase itr in this.RootUnit.SubCategory)
                {
                    // The result becomes false if any unit failed, even though the remaining units
                    // still ran. For example, with four units where the second fails, all four run
                    // and false is returned.
                    if (itr.RollBack(tempWorkFolder, i_ownerWindow) == false)
                    {
                        // 失敗でも、ほかの設定の処理を続行する
                        bRtn = false;
                    }
                }
            }
            catch (Exception e)
            {
                s_logger.LogErrorException(e);
                MSG_ID = "SSG01004";
                CDtMessageBoxHelper.ShowMessageBox(i_ownerWindow, false, "MG_SSD_0012", MSG_ID);
                bRtn = false;
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "result=[{0}]", bRtn);
            }

            return bRtn;
        }

        #endregion
    }
}
