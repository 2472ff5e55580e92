/*
 * Hash helpers for the SDL exchanges. They compute the MD5 of a password encoded as iso-8859-1 and
 * the HMAC-MD5 of a challenge keyed by such a digest. They also turn digests into lowercase hex
 * text, two characters per byte.
 */
using System.Security.Cryptography;
using System.Text;

namespace Selnevel.elroVo.Backend.WLS.WCFAccess.MSCTX {
    /// <summary> 
    /// 暗号化用クラス <BR/>
    /// </summary>
    public abstract class SecurityProvider {

        /// <summary> 16進数リテラル </summary>
        private static readonly string[] HEX_DIGITS = {
	        			"0", "1", "2", "3", "4", "5", "6", "7",
	        			"8", "9", "a", "b", "c", "d", "e", "f"};
        /// <summary> ISOのエンコード要素 </summary>
        private const string ENCODE_ISO = "iso-8859-1";

        /// <summary>
        /// 暗号化用
        /// </summary>
        /// <param name="i_passwd">パスワード</param>
        /// <returns>ハッシュの16進数文字列</returns>
        public static string EncryptPassword(string i_passwd) {
            // Yields 32 lowercase hex characters, since MD5 gives 16 bytes.
            return ByteArrayToHexString(EncryptPasswordForByteArray(i_passwd));
        }

        /// <summary>
        /// 暗号化用
        /// </summary>
        /// <param name="i_passwd">パスワード</param>
        /// <returns>ハッシュのバイト配列</returns>
        public static byte[] EncryptPasswordForByteArray(string i_passwd) {

            byte[]      retVal      = null;

            // Each character becomes one byte in this encoding, unlike the UTF-16 bytes used by
            // SecUtils.
            byte[]      passwd      = System.Text.Encoding.GetEncoding(ENCODE_ISO).GetBytes(i_passwd);

            using (MD5 md5 = new MD5CryptoServiceProvider()) {

                md5.Initialize();
                retVal = md5.ComputeHash(passwd);
            } // end of using

            return retVal;
        }

        /// <summary>
        /// パスワードをキーとしてチャレンジのHMAC-MD5を求める
        /// </summary>
        /// <param name="i_password">キーとなるパスワード</param>
        /// <param name="i_challenge">チャレンジ</param>
        /// <returns>HMAC-MD5のバイト配列</returns>
        public static byte[] GetHashedKey(byte[] i_password, byte[] i_challenge) {

            byte[] retVal = null;

            // The key is used as given; SDL2 passes either the 16-byte password digest or a
            // zero-length array.
            using (HMACMD5 hmac = new HMACMD5(i_password))
            {
                hmac.Initialize();
                retVal = hmac.ComputeHash(i_challenge);
            }
            return retVal;
        }

        /// <summary>
        /// バイトを16進数の文字列に変換する
        /// </summary>
        /// <param name="i_data">処理するデータ</param>
        /// <returns>16進数の文字列</returns>
        private static string byteToHexString(byte i_data) {

            int             iByte       = i_data;
            int             upper;
            int             lower;
            StringBuilder   retVal      = new StringBuilder();

            if (iByte < 0) {
                iByte = 256 + iByte;
            }

            // The byte is split into its high and low nibble, so 171 gives 10 and 11, which map to
            // "ab".
            upper = iByte / 16;
            lower = iByte % 16;

            // Each nibble picks one lowercase digit, so a byte below 16 still yields two
            // characters; 5 gives "05".
            retVal.Append(HEX_DIGITS[upper]);
            retVal.Append(HEX_DIGITS[lower]);

            return retVal.ToString();
        }


        /// <summary>
        /// バイト型の配列を16進数に変換
        /// </summary>
        /// <param name="i_data">データ</param>
        /// <returns>文字列</returns>
        public static string ByteArrayToHexString(byte[] i_data) {

            StringBuilder   sbRetVal = new StringBuilder();

            // An empty array gives an empty string, and a null array throws NullReferenceException
            // when Length is read.
            for (int index = 0; index < i_data.Length; ++index) {
                sbRetVal.Append(byteToHexString(i_data[index]));
            }

            return sbRetVal.ToString();
        }
    } // end of class
}
