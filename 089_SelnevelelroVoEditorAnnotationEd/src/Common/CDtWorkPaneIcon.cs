/*
 * Image control placed on the manuscript work pane that carries a required source item; the
 * private constructor and the null check mean each icon is created with one.
 */
using System;
using System.Windows.Controls;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common {
    /// <summary>
    /// マニュスクリプト作業欄に貼り付けるアイコン
    /// </summary>
    internal class CDtWorkPaneIcon<TSource> : System.Windows.Controls.Image {
        public TSource SourceItem { get; private set; }
        private CDtWorkPaneIcon() {
        }
        public CDtWorkPaneIcon(TSource i_source) {
            if (i_source == null) {
                throw new ArgumentNullException("i_source");
            }
            this.SourceItem = i_source;
        }
    }
}
