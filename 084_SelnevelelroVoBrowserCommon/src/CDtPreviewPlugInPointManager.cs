/*
 * Keeps preview plug-in instances in a name-keyed dictionary that ActiveAllPlugIns builds once and
 * ShutdownAllPlugIns clears and sets back to null. GetTargetPlugIn hands the instances out by
 * name. Unlike the output-bar manager, it forwards no operations itself; callers invoke the
 * returned plug-in directly.
 */
namespace Selnevel.elroVo.Browser.Common
{
    using Selnevel.iW.Common.Library;
    using Selnevel.elroVo.Browser.Common;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Xml.XPath;

    /// <summary>
    /// Previewプラグインインタフェース
    /// </summary>
    public class CDtPreviewPlugInPointManager : IDtPlugInPointManager
    {
        /// <summary>
        /// Previewプラグインインスタンスリスト
        /// </summary>
        private Dictionary<string, IDtPreviewPlugIn> m_previewPlugInInstanceList;
        
        /// <summary>
        /// プラグインインスタンスリストを初期化（プラグイン周知ポイント管理インスタンス作成要求によって呼ばれます）
        /// </summary>
        /// <param name="plugInCollection">プラグイン情報コレクション</param>
        public void ActiveAllPlugIns(System.Collections.ObjectModel.Collection<CDtPlugInInfo> plugInCollection)
        {
            // Builds the dictionary only while the field is null, so repeated calls keep the first
            // set until ShutdownAllPlugIns runs.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("ActiveAllPlugIns"));

                // プラグインインスタンスリストが生成されていない場合
                if (this.m_previewPlugInInstanceList == null)
                {
                    // プラグインインスタンスリストを生成する
                    this.m_previewPlugInInstanceList = new Dictionary<string, IDtPreviewPlugIn>();

                    // プラグインインスタンスを生成する
                    Dictionary<string, object> pluginDict = CDtPlugInHelper.ActivePlugIns(plugInCollection);

                    // プラグインインスタンスリストに追加する
                    foreach (string key in pluginDict.Keys)
                    {
                        // The as cast stores null for an instance that does not implement
                        // IDtPreviewPlugIn, so GetTargetPlugIn returns null for that name.
                        this.m_previewPlugInInstanceList.Add(key, pluginDict[key] as IDtPreviewPlugIn);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("ActiveAllPlugIns"));
            }
        }

        /// <summary>
        /// プラグインインスタンスリストを解放（プラグイン周知ポイント管理インスタンス解放要求によって呼ばれます）
        /// </summary>
        /// <param name="i_logicViewModel">Logic ViewModelインスタンス</param>
        public void ShutdownAllPlugIns(object i_logicViewModel)
        {
            // Only drops the references and calls nothing on the plug-ins. Afterwards
            // GetTargetPlugIn throws NullReferenceException when it reads Keys, until
            // ActiveAllPlugIns runs again.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("ShutdownAllPlugIns"));

                // プラグインインスタンスリストが生成されている場合
                if (this.m_previewPlugInInstanceList != null)
                {
                    // プラグインインスタンスリストを解放する
                    this.m_previewPlugInInstanceList.Clear();
                    this.m_previewPlugInInstanceList = null;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("ShutdownAllPlugIns"));
            }
        }
        
        /// <summary>
        /// プラグインインスタンスリストから対象プラグインインスタンスを取得する
        /// </summary>
        /// <param name="i_plugInName">プラグイン名</param>
        /// <returns>プラグインインスタンス</returns>
        public IDtPreviewPlugIn GetTargetPlugIn(string i_plugInName)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("GetTargetPlugIn"));

                // A linear, case-sensitive scan of the keys; a missing name returns null without
                // the warning that the output-bar lookup logs.
                foreach (string key in this.m_previewPlugInInstanceList.Keys)
                {
                    if (key.Equals(i_plugInName))
                    {
                        return this.m_previewPlugInInstanceList[key];
                    }
                }

                return null;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("GetTargetPlugIn"));
            }
        }
    }
}
