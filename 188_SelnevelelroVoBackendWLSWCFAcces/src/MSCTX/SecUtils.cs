/*
 * Static helpers that compare byte arrays and hash with MD5 or SHA-1. The string overloads hash
 * the UTF-16 little-endian bytes of the text, so "A" is hashed as the two bytes 0x41 0x00.
 */
using System.Security.Cryptography;

namespace Selnevel.elroVo.Backend.WLS.WCFAccess.MSCTX {
    /// <summary>
    /// セキュリティ関連のユーティリティ
    /// </summary>
    public class SecUtils {        

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SecUtils() {
        }
        
        /// <summary>
        /// バイト配列を比較する。
        /// </summary>
        /// <param name="i_byteA">比較対象のバイト配列</param>
        /// <param name="i_byteB">比較対象のバイト配列</param>
        /// <returns>一致...true　不一致...false</returns>
        public static bool CompareArray(byte[] i_byteA, byte[] i_byteB) {

            bool    bRetVal  = false;
            int     nSize;

            // Arrays of different length, or a pair where exactly one is null, never match; two
            // nulls do match.
            if (null != i_byteA && null != i_byteB && i_byteA.Length == i_byteB.Length) {                
                nSize = i_byteA.Length;

                // Walks from the last index down and stops at the first difference, so [1,2,3]
                // against [1,9,3] stops with nSize at 1.
                while (0 <= --nSize) {
                    if (i_byteA[nSize] != i_byteB[nSize]) {
                        break;
                    }
                }

                // A full run leaves nSize at -1, so a negative value means every byte matched; two
                // empty arrays also match.
                bRetVal = (nSize < 0);
            }
            else if (i_byteA == null && i_byteB == null) {
                bRetVal = true;
            }

            return bRetVal;
        }

        /// <summary>
        /// バイト配列をMD5形式(128bit)に変換する
        /// </summary>
        /// <param name="i_data">元となるバイト配列</param>
        /// <returns>変換後のバイト配列</returns>
        public static byte[] GenerateMD5(byte[] i_data) {
            MD5CryptoServiceProvider    md5     = new MD5CryptoServiceProvider();
            return md5.ComputeHash(i_data);
        }

        /// <summary>
        /// 文字列をMD5形式に変換する。
        /// </summary>
        /// <param name="i_str">文字列</param>
        /// <returns>変換後のバイト配列</returns>
        public static byte[] GenerateMD5(string i_str) {
            // SecurityProvider encodes one byte per character, while this uses two, so the two
            // classes give different digests for the same password; a null string makes GetBytes
            // throw ArgumentNullException.
            return GenerateMD5(new System.Text.UnicodeEncoding().GetBytes(i_str));
        }

        /// <summary>
        /// バイト配列をSHA1形式(160bit)に変換する
        /// </summary>
        /// <param name="i_data">元となるバイト配列</param>
        /// <returns>変換後のバイト配列</returns>
        public static byte[] GenerateSHA1(byte[] i_data) {
            SHA1CryptoServiceProvider   sha     = new SHA1CryptoServiceProvider();
            return sha.ComputeHash(i_data);
        }

        /// <summary>
        /// 文字列をSHA1形式に変換する。
        /// </summary>
        /// <param name="i_str">文字列</param>
        /// <returns>変換後のバイト配列</returns>
        public static byte[] GenerateSHA1(string i_str) {
            return GenerateSHA1(new System.Text.UnicodeEncoding().GetBytes(i_str));
        }

    } // end of class
}
