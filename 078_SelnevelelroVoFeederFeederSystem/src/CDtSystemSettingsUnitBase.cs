/*
 * A settings unit for the Feeder plugin that holds a view model but does no work of its own. It
 * supplies no detail view, always reports its data as valid and needing a write, and its Write and
 * Cancel methods do nothing. Every forced-write, export, import, backup and rollback hook returns
 * true without touching files, so each one reports success.
 */
using System.Windows;
using System.Windows.Controls;
using Selnevel.elroVo.Common.SystemSettings.Plugin;

namespace Selnevel.elroVo.Feeder.FeederSystemSettingsPlugin
{
    internal class CDtSystemSettingsUnitBase : CDtSettingUnitBase
    {
        /// <summary>
        /// Set through either the property or the second constructor; it stays null when the
        /// parameterless constructor is used.
        /// </summary>
        private CDtSystemSettingsModelBase m_systemSettingsModel;

        /// <summary>
        /// プラグイン View側から渡されたViewModelを格納
        /// </summary>
        public CDtSystemSettingsModelBase SystemSettingsModel
        {
            set 
            {
                this.m_systemSettingsModel = value;
            }

            get
            {
                return this.m_systemSettingsModel;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtSystemSettingsUnitBase()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_model">ViewModel</param>
        public CDtSystemSettingsUnitBase(CDtSystemSettingsModelBase i_model)
        {
            this.m_systemSettingsModel = i_model;
        }

        /// <summary>
        /// システム設定できないためView不必要
        /// </summary>
        /// <returns></returns>
        public override object GetDetailPanelView()
        {
            // Returns null, so this unit supplies no detail panel view.
            return null;
        }

        /// <summary>
        /// View層で最後にチェックしているので、プラグイン所で対処する必要はない
        /// </summary>
        /// <returns></returns>
        public override bool IsValidData()
        {
            return true;
        }

        /// <summary>
        /// 常に書き込み対象とする
        /// </summary>
        /// <returns></returns>
        public override bool NeedWrite()
        {
            // Always true, so this unit always counts as needing a write even though Write does
            // nothing.
            return true;
        }

        /// <summary>
        /// Write処理の実装
        /// </summary>
        public override void Write()
        {
        }

        /// <summary>
        /// Cancel処理の実装
        /// </summary>
        public override void Cancel()
        {
        }

        public override bool ForceWrite(Window i_ownerWindow)
        {
            return true;
        }

        public override bool Export(string i_exportFolder, Window i_ownerWindow)
        {
            //Feeder系の設定はExportしない
            return true;
        }

        /// <summary>
        /// Returns true without reading i_importFolder; CDtImportSettingFiles is not called from
        /// here.
        /// </summary>
        public override bool Import(string i_importFolder, Window i_ownerWindow)
        {
            //Feeder系の設定はImportしない
            return true;
        }

        public override bool BackUp(string i_backUpFolder, Window i_ownerWindow)
        {
            //何もしない
            return true;
        }

        /// <summary>
        /// Returns true without reading i_backUpFolder; CDtRollBackSettingFiles is not called from
        /// here.
        /// </summary>
        public override bool RollBack(string i_backUpFolder, Window i_ownerWindow)
        {
            //Feeder系の設定はRollBackしない
            return true;
        }
    }
}
