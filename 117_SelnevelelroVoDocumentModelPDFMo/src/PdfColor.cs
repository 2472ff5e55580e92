namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// Pdf, word, PowerPointで利用する共通フォント色
    /// </summary>
    public struct PdfColor
    {
        #region private members
        /// <summary>
        /// 赤の値
        /// </summary>
        private byte red;

        /// <summary>
        /// 緑の値
        /// </summary>
        private byte green;

        /// <summary>
        /// 青の値
        /// </summary>
        private byte blue;
        #endregion

        #region public methods

        /// <summary>
        /// PdfColorのコンストラクタ
        /// </summary>
        public PdfColor(byte red, byte green, byte blue)
        {
            this.red = red;
            this.green = green;
            this.blue = blue;
        }

        /// <summary>
        /// 赤の値
        /// </summary>
        public byte Red
        { get { return red; } set { red = value; } }
        
        /// <summary>
        /// 緑の値
        /// </summary>
        public byte Green
        { get { return green; } set { green = value; } }
        
        /// <summary>
        /// 青の値
        /// </summary>
        public byte Blue
        { get { return blue; } set { blue = value; } }

        /// <summary>
        /// 等号判定処理
        /// </summary>
        /// <param name="obj">Objectオブジェクト</param>
        /// <returns>等号判定結果。等号しる場合:true</returns>
        public override bool Equals(object obj)
        {
            // Only a boxed PdfColor may be passed. The unboxing cast throws NullReferenceException
            // for null and InvalidCastException for any other type.
            PdfColor filterValue = (PdfColor)obj;

            // Two colours are equal only when all three channels match, so (255,0,0) and (255,0,1)
            // differ.
            if (Red != filterValue.Red || Green != filterValue.Green || Blue != filterValue.Blue)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// ハッシュコードを取得する
        /// </summary>
        /// <returns>ハッシュコード</returns>
        public override int GetHashCode()
        {
            // There is no ToString override, so this hashes the type name. Every colour gets the
            // same hash code. Equal colours still hash equally, but hash-based collections put all
            // colours in one bucket.
            return this.ToString().GetHashCode();
        }

        /// <summary>
        /// 等号判定処理
        /// </summary>
        /// <param name="color1">比較対象1</param>
        /// <param name="color2">比較対象2</param>
        /// <returns>等号判定結果。等号しる場合:true</returns>
        public static bool operator ==(
            PdfColor color1,
            PdfColor color2)
        {
            return (color1.Equals(color2));
        }

        /// <summary>
        /// 不等号判定処理
        /// </summary>
        /// <param name="color1">比較対象1</param>
        /// <param name="color2">比較対象2</param>
        /// <returns>等号判定結果。不等場合:true</returns>
        public static bool operator !=(
            PdfColor color1,
            PdfColor color2)
        {
            return !(color1.Equals(color2));
        }
        #endregion public methods
    }
}
