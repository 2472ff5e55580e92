using System;
using System.ComponentModel.Composition;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Plugin
{
    /// <summary>
    /// 原稿編集のプラグインを公開する属性 (MEF のエクスポートとメタデータ)。
    /// <see cref="IDtEditorPlugin"/> のコントラクトで公開し、名前と読み込み順をメタデータとして持つ。
    /// </summary>
    /// <remarks>
    /// MEF builds the metadata view <see cref="IDtEditorPluginMetadata"/> from this attribute's
    /// public properties, so their names and types match that interface.
    /// </remarks>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class CDtEditorPluginExportAttribute : ExportAttribute, IDtEditorPluginMetadata
    {
        #region コンストラクタ

        /// <summary>
        /// プラグインを公開する
        /// </summary>
        /// <param name="i_name">プラグイン名</param>
        /// <param name="i_number">読み込み順 (小さいものから編集モードを並べる)</param>
        public CDtEditorPluginExportAttribute(string i_name, double i_number)
            : base(typeof(IDtEditorPlugin))
        {
            this.Name = i_name;
            this.Number = i_number;
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// プラグイン名
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// 読み込み順
        /// </summary>
        public double Number { get; private set; }

        #endregion
    }
}
