/*
 * Holds the details of a drag-and-drop operation in the annotation editor. These are the source
 * and destination objects, an editor ID, the dragged visual, the allowed effects, a data object
 * for the dragged content and the target index. Only SourceItem is fixed: the constructor creates
 * it empty, and every other property can be set freely.
 */
using System;
using System.Windows;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common
{
    public class CDtDragDropArgs
    {
        #region ログ用プロパティ

        /// <summary>
        /// ログ出力クラス名。
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtDragDropArgs";

        #endregion (ログ用プロパティ)

        #region プロパティ

        public object Source { get; set; }
        public object Destination { get; set; }
        public object EditorID { get; set; }
        public DependencyObject SourceObject { get; set; }
        public DragDropEffects Effects { get; set; }
        public IDataObject SourceItem { get; private set; }
        public int DestinationIndex { get; set; }


        #endregion (プロパティ)

        #region コンストラクタ

        //!<summary>
        //!デフォルトコンストラクタ
        //!</summary>
        //!<returns>
        //!なし
        //!</returns>
        //!<exception cref="なし">
        //!<notes>
        //!なし
        //!</notes>
        public CDtDragDropArgs()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);

                // SourceItem has a private setter, so this empty DataObject is the only one the
                // instance ever has, and callers fill it rather than replace it.
                SourceItem = new DataObject();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        #endregion (コンストラクタ)

        #region public メソッド

        //!<summary>
        //!文字列生成
        //!</summary>
        //!<returns>
        //!string : 文字列
        //!</returns>
        //!<exception cref="なし">
        //!<notes>
        //!なし
        //!</notes>
        public override String ToString()
        {
            // The labels are passed as format arguments, so thirteen placeholders cover the base
            // text and six label-value pairs. SourceObject is left out of the text.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base:{0} {1}:{2} {3}:{4} {5}:{6} {7}:{8} {9}:{10} {11}:{12}", base.ToString(), "Source", this.Source, "SourceItem", this.SourceItem, "Destination", this.Destination, 
                "EditorID", this.EditorID, "Effects", this.Effects, "DestinationIndex", this.DestinationIndex);
        }

        #endregion (public メソッド)
    }
}
