using System;

namespace Selnevel.elroVo.Backend.WLS.WCFAccess.MSCTX {

    /// <summary>
    /// ネットワークバイトオーダーとホストバイトオーダーのバイト列を変換する為の静的メソッド群 <BR/>
    /// また、配列に文字列をセットするためのユーティリティメソッド
    /// </summary>
    public abstract class ByteUtils {

        /// <summary>
        /// 文字列型のデータをバイト型の配列に変換する。
        /// </summary>
        /// <param name="buffer">格納先のバイト配列</param>
        /// <param name="offset">バイト配列のオフセット</param>
        /// <param name="strValue">対象となる文字列</param>
        /// <param name="uiLen">文字列を格納する長さ</param>
        public static void ToByte(byte[] buffer, uint offset, string strValue, uint uiLen) {
            // オーバーフローチェック
            if (buffer == null) {
                throw new System.ArgumentNullException();
            }
            // Only the start offset is checked. The loops below still need offset plus uiLen
            // bytes, otherwise indexing throws
            // IndexOutOfRangeException.
            if (offset > buffer.Length) {
                throw new System.ArgumentOutOfRangeException();
            }

            for (int i = 0; i < strValue.Length && i < uiLen; i++) {
                // Convert.ToByte(char) throws OverflowException for characters above U+00FF, so
                // only Latin-1 text can be stored.
                buffer[offset + i] = System.Convert.ToByte(strValue[i]);
            }
            // 足りない分を０で補充
            for (int i = strValue.Length; i < uiLen; i++) {
                // Pads with zeros up to uiLen. A string longer than uiLen gets no padding and is
                // cut at uiLen bytes.
                buffer[offset + i] = 0;
            }
        }

        /// <summary>
        /// バイト型の配列から文字列型のデータに変換する。
        /// </summary>
        /// <param name="buffer">バイト配列</param>
        /// <param name="offset">バイト配列のオフセット</param>
        /// <param name="strValue">文字列を格納するバッファ</param>
        /// <param name="uiSize">変換を行う長さ</param>
        public static void ToString(byte[] buffer, uint offset, ref string strValue, uint uiSize) {
            // オーバーフローチェック
            if (buffer == null) {
                throw new System.ArgumentNullException();
            }
            // Requires uiSize bytes to be available starting at offset.
            if (offset > buffer.Length || (buffer.Length - offset) < uiSize) {
                throw new System.ArgumentOutOfRangeException();
            }

            for (int i = 0; i < uiSize; i++) {
                byte val = buffer[offset + i];
                // Zero bytes are skipped wherever they occur, not only at the end: 41 00 42 gives
                // "AB". Characters are appended to the incoming strValue.
                if (val != 0) {
                    strValue += System.Convert.ToChar(val);
                }
            }
        }

        /// <summary>
        /// 32bit ビッグエンディアンをバイト型の配列に変換する
        /// </summary>
        /// <param name="buffer">格納先のバイト配列</param>
        /// <param name="offset">オフセット</param>
        /// <param name="uiValue">変換する値</param>
        public static void ToByte(byte[] buffer, uint offset, uint uiValue) {

            uint uiTemp = 0;
            // オーバーフローチェック
            if (buffer == null) {
                throw new System.ArgumentNullException();
            } else if (offset > buffer.Length || (buffer.Length - offset) < 4) {
                throw new System.ArgumentOutOfRangeException();
            }

            // Big-endian order: 0x12345678 at offset 0 writes 12 34 56 78 into buffer[0..3].
            uiTemp = uiValue;
            for (int index = 0; index < 4; index++) {
                byte val = (byte)(uiTemp & 0xFF);
                // offset+3から格納
                buffer[offset + 3 - index] = val;
                // 次の１バイト分をセット
                uiTemp = uiTemp >> 8;
            }
        }

    } // end of class
}
