/*
 * Extends the shared field drawing state with what an image field needs: the image description and
 * a CallbackImageException value.
 */
namespace Selnevel.elroVo.DocumentModel.PDFModel.Variable
{
    /// <summary>
    /// フィールド描画情報(画像)
    /// </summary>
    public class CDtImageFieldDrawInfo : CDtFieldDrawInfo
    {
        /// <summary>
        /// CallbackImageException
        /// </summary>
        private TellExportImageExceptionHandler m_cbImageException;

        public TellExportImageExceptionHandler CallbackImageException
        {
            get
            {
                // Both properties return exactly what was stored and are null by default; nothing
                // in this class calls the stored callback or checks the image data.
                return m_cbImageException;
            }
            set
            {
                m_cbImageException = value;
            }
        }

        /// <summary>
        /// ImageDataを取得/設定する
        /// </summary>  
        private CDtImageData m_ImageData;
        public CDtImageData ImageData
        {
            get
            {
                return m_ImageData;
            }
            set
            {
                m_ImageData = value;
            }
        }
    }
}
