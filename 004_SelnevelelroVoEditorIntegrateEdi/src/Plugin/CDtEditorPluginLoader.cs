using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Reflection;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Plugin
{
    /// <summary>
    /// 原稿編集のプラグインを MEF で読み込む。エディタ (ウィンドウ) ごとに生成し、
    /// プラグインのインスタンスはそのローダーのコンテナが持つ。
    /// </summary>
    /// <remarks>
    /// The plug-ins are built into the core library, so the catalog is the core assembly: every
    /// class carrying <see cref="CDtEditorPluginExportAttribute"/> is found. They are listed in
    /// ascending order of their number; plug-ins with the same number keep the order MEF found
    /// them in.
    /// </remarks>
    public class CDtEditorPluginLoader : IDisposable
    {
        #region フィールド

        /// <summary>コンテナ</summary>
        private CompositionContainer m_container;

        /// <summary>読み込んだプラグイン (読み込み順)</summary>
        private IList<Lazy<IDtEditorPlugin, IDtEditorPluginMetadata>> m_plugins = new List<Lazy<IDtEditorPlugin, IDtEditorPluginMetadata>>();

        #endregion

        #region プロパティ

        /// <summary>
        /// 読み込んだプラグイン (読み込み順に並ぶ。Load 前は空)
        /// </summary>
        public IList<Lazy<IDtEditorPlugin, IDtEditorPluginMetadata>> Plugins
        {
            get { return this.m_plugins; }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// プラグインを読み込む (読み込み済みの場合は読み込み直す)
        /// </summary>
        public void Load()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                this.releaseContainer();

                this.m_container = new CompositionContainer(new AssemblyCatalog(typeof(CDtEditorPluginLoader).Assembly));
                IEnumerable<Lazy<IDtEditorPlugin, IDtEditorPluginMetadata>> exports = this.m_container.GetExports<IDtEditorPlugin, IDtEditorPluginMetadata>();
                this.m_plugins = exports.OrderBy(plugin => plugin.Metadata.Number).ToList();

                foreach (var plugin in this.m_plugins)
                {
                    CDtDefines.Logger.LogComment(15U, "EditorPlugin: {0} ({1})", plugin.Metadata.Name, plugin.Metadata.Number);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 読み込んだプラグインを解放する (プラグインの Dispose はコンテナが行う)
        /// </summary>
        public void Dispose()
        {
            this.releaseContainer();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// コンテナを解放する
        /// </summary>
        private void releaseContainer()
        {
            if (this.m_container != null)
            {
                this.m_container.Dispose();
                this.m_container = null;
            }

            this.m_plugins = new List<Lazy<IDtEditorPlugin, IDtEditorPluginMetadata>>();
        }

        #endregion
    }
}
