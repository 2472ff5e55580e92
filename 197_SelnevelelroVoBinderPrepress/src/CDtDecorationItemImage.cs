/*
 * Image decoration that carries an image stream and a scaling mode on top of the base fields.
 * Clone copies both of them after the base copy.
 */
namespace Selnevel.elroVo.Binder.Prepress {
    using System;
    using System.Drawing;
    using System.Globalization;
    using Selnevel.iW.Common.Library.Log;

    public class CDtDecorationItemImage : CDtDecorationItem {

       #region プロパティ
        private const string CLASS_NAME = "CDtDecorationItemImage";

        public override DtDecorationItemKind Kind {
            get { return  DtDecorationItemKind.Image; }
        }

        /// <summary>
        /// Starts as null from the constructor. ToString prints whatever the stream's own ToString
        /// returns.
        /// </summary>
        public System.IO.Stream DecorationImage {get; internal set;}

        public DtDecorationItemImageScaling ScalingMode { get; internal set;}

       #endregion

       #region 公開メソッド
        public CDtDecorationItemImage() {
            DecorationImage = null;
            ScalingMode = DtDecorationItemImageScaling.None;
        }
        /// <summary>
        /// オブジェクトの文字列表現
        /// </summary>
        /// <returns>オブジェクトの文字列表現</returns>
        public override string ToString() {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} Image: {1} ScalingMode: {2}", base.ToString(), DecorationImage, ScalingMode.ToString());
        }
       /// <summary>
        /// このオブジェクトインスタンスの複製を作成します
        /// </summary>
        public override CDtDecorationItem Clone() {
            const string rm = CLASS_NAME + ".Clone";
            CDtDecorationItemImage clone = null;

            try {
                CDtDefines.LOGGER.LogFunctionStart(rm);

                clone = base.Clone() as CDtDecorationItemImage;

                // cloneにコピーします　(浅い)
                clone.DecorationImage = this.DecorationImage;
                // Only the reference is copied, so the original and the clone share one Stream
                // object. Reading, seeking or disposing through either one affects the other.
                clone.ScalingMode = this.ScalingMode;
                
            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(rm, "Return = {0}", clone);
            }

            return clone;
        }
       #endregion
    }
}
