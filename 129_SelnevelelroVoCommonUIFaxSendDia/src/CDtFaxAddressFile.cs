/*
 * Saves fax destinations to an XML file and loads them back. WriteFile builds a document with an
 * XML declaration and a FaxAddressList root, and WriteList adds one FaxAddressItem per destination
 * with a child element per field. ReadFile and ReadList turn each item's children back into a
 * CDtFaxAddress through getData. Only ten fields are stored, and the F-CODE password is encrypted
 * by encryptAES on write and decrypted by decryptAES on read with the same constant key string. A
 * missing file or one without a root element reads as an empty list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.XPath;

namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    #region classCDtFaxAddressFile

    /// <summary>
    /// CDtFaxAddress用XMLファイルアクセスクラス
    /// </summary>
    public static class CDtFaxAddressFile
    {
        /// <summary>FaxAddressBookのルートタグ名</summary>
        private const string FAX_ADDRESS_LIST = "FaxAddressList";
        /// <summary>FaxAddressBookのアイテム名</summary>
        private const string FAX_ADDRESS_ITEM = "FaxAddressItem";
        /// <summary>Fax宛先名称</summary>
        private const string FAX_ADDRESS_SEND_TO_NAME = "SendToName";
        /// <summary>読み</summary>
        private const string FAX_ADDRESS_NAME_READ = "NameRead";
        /// <summary>Fax番号</summary>
        private const string FAX_ADDRESS_FAX_NUMBER = "FaxNumber";
        /// <summary>F-NET F-CODE</summary>
        private const string FAX_ADDRESS_FCODE = "FCode";
        /// <summary>F-NET F-CODE暗証番号</summary>
        private const string FAX_ADDRESS_FCODE_PASSWORD = "FCodePassword";
        /// <summary>通信モード</summary>
        private const string FAX_ADDRESS_COMMUNICATION_MODE = "CommunicationMode";
        /// <summary>ダイヤル種別</summary>
        private const string FAX_ADDRESS_DIAL_NUMBER_TYPE = "DialNumberType";
        /// <summary>ISDNサブアドレス</summary>
        private const string FAX_ADDRESS_ISDN_SUBADDRESS = "ISDNSubAddress";
        /// <summary>会社名称</summary>
        private const string FAX_ADDRESS_COMPANY_NAME = "CompanyName";
        /// <summary>部署名称</summary>
        private const string FAX_ADDRESS_DEPARTMENT_NAME = "DepartmentName";
        /// <summary>パスワード</summary>
        private const string PASSWORD_FOR_ENCRYPTION = "<ENCRYPTION_PASSWORD>";

        #region Public Method

        /// <summary>
        /// 指定したファイルにリストの内容を書き込む
        /// </summary>
        /// <param name="i_filePath">書き込むファイルパス</param>
        /// <param name="i_addressList">書き込み対象リスト</param>
        public static void WriteFile(string i_filePath, IEnumerable<CDtFaxAddress> i_addressList)
        {
            XmlDocument doc = new XmlDocument();

            // ルートタグ設定
            XmlDeclaration xmldecl;
            xmldecl = doc.CreateXmlDeclaration("1.0", "utf-8", null);
            doc.AppendChild(xmldecl);
            XmlElement root = doc.CreateElement(FAX_ADDRESS_LIST);

            // The items are added to the root before the root is attached to the document. This
            // works because CreateElement has already tied the root to doc, so WriteList can use
            // its OwnerDocument.
            WriteList(root, i_addressList);

            doc.AppendChild(root);

            var xmlFileAccess = new CDtXmlFileAccess();
            xmlFileAccess.SaveXmlFile(doc, i_filePath, true);
        }

        /// <summary>
        /// 指定したオブジェクトに渡されたリストの内容を書き込む
        /// </summary>
        /// <param name="io_destination">書き込み対象</param>
        /// <param name="i_addressList">書き込む対象が格納されたリスト</param>
        public static void WriteList(IXPathNavigable io_destination, IEnumerable<CDtFaxAddress> i_addressList)
        {
            // Anything that is not an XmlElement, null included, is rejected with
            // ArgumentNullException before any item is written.
            XmlElement destination = io_destination as XmlElement;
            if (destination == null)
            {
                throw new ArgumentNullException("io_destination");
            }
            if (i_addressList == null)
            {
                throw new ArgumentNullException("i_addressList");
            }

            // Each destination becomes one FaxAddressItem in list order. Two addresses give two
            // items under the root, and ReadList rebuilds them in the same order.
            foreach (CDtFaxAddress faxAddress in i_addressList)
            {
                // アイテムを新規登録
                XmlElement item = destination.OwnerDocument.CreateElement(FAX_ADDRESS_ITEM);
                addData(item, FAX_ADDRESS_SEND_TO_NAME, faxAddress.FaxSendToName);
                addData(item, FAX_ADDRESS_NAME_READ, faxAddress.NameRead);
                addData(item, FAX_ADDRESS_FAX_NUMBER, faxAddress.FaxNumber);
                addData(item, FAX_ADDRESS_FCODE, faxAddress.FCode);

                // FCodePasswordは暗号化してから保存
                string password = string.Empty;
                // An empty or null password is stored as an empty element. getData skips empty
                // elements on read, so the password comes back null without going through
                // decryptAES.
                if (!string.IsNullOrEmpty(faxAddress.FCodePassword))
                {
                    password = encryptAES(faxAddress.FCodePassword, PASSWORD_FOR_ENCRYPTION);
                }

                addData(item, FAX_ADDRESS_FCODE_PASSWORD, password);
                // The Int16 values are written with the invariant culture so that Convert.ToInt16
                // parses them the same way on read. An unset mode is written as -32768 and read
                // back as -32768.
                addData(item, FAX_ADDRESS_COMMUNICATION_MODE, faxAddress.CommunicationMode.ToString(CultureInfo.InvariantCulture));
                addData(item, FAX_ADDRESS_DIAL_NUMBER_TYPE, faxAddress.DialNumberType.ToString(CultureInfo.InvariantCulture));
                addData(item, FAX_ADDRESS_ISDN_SUBADDRESS, faxAddress.ISDNSubAddress);
                addData(item, FAX_ADDRESS_COMPANY_NAME, faxAddress.CompanyName);
                addData(item, FAX_ADDRESS_DEPARTMENT_NAME, faxAddress.DepartmentName);

                // 作成したアイテムを追加
                destination.AppendChild(item);
            }
        }

        /// <summary>
        /// 指定したファイルからリストを生成して返す
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <returns>生成したリスト</returns>
        public static IEnumerable<CDtFaxAddress> ReadFile(string i_filePath)
        {
            // リストを初期化する
            IEnumerable<CDtFaxAddress> list = null;

            // A missing file skips parsing and falls through to the empty list below.
            if (File.Exists(i_filePath) == true)
            {
                // ファイルデータをXML形式で読み込む
                XmlDocument doc = new XmlDocument();
                CDtXmlFileAccess.Load(ref doc, i_filePath, false);

                // 読み込んだXMLデータをリストに展開する
                XmlElement root = doc.DocumentElement;
                // A document without a root element also ends up as an empty list.
                if (root != null)
                {
                    list = ReadList(root);
                }
            }

            // ファイルなくコントロール側でExceptionが発生すると処理が
            // 中断されるため、空リストを返す
            if (list == null)
            {
                return new List<CDtFaxAddress>();
            }

            return list;
        }

        /// <summary>
        /// 指定したオブジェクトからリストを生成して返す
        /// </summary>
        /// <param name="i_source">リストを生成する対象が格納されているオブジェクト</param>
        /// <returns>生成したリスト</returns>
        public static IEnumerable<CDtFaxAddress> ReadList(IXPathNavigable i_source)
        {
            XmlElement source = i_source as XmlElement;
            // Rejects anything that is not an XmlElement. null also fails this test and is
            // reported the same way.
            if (!(i_source is XmlElement))
            {
                throw new ArgumentNullException("i_source");
            }

            List<CDtFaxAddress> list = new List<CDtFaxAddress>();

            // Every child node of the root is treated as one destination, whatever its name. Each
            // item gets a fresh CDtFaxAddress, so fields missing from the file keep their
            // defaults, for example -32768 for CommunicationMode.
            foreach (XmlNode item in source.ChildNodes)
            {
                CDtFaxAddress record = new CDtFaxAddress();
                foreach (XmlNode data in item)
                {
                    // Each child element sets at most one field. Unknown element names are
                    // ignored.
                    getData(record, data);
                }

                list.Add(record);
            }

            return list;
        }

        #endregion

        #region Private Method
        /// <summary>
        /// 指定したオブジェクトに要素を書き込む
        /// </summary>
        /// <param name="io_destination">書き込み対象</param>
        /// <param name="i_name">要素の名前</param>
        /// <param name="i_value">要素の値</param>
        private static void addData(IXPathNavigable io_destination, string i_name, string i_value)
        {
            XmlElement destination = io_destination as XmlElement;
            if (destination != null)
            {
                // 指定されたタグを生成し値を書き込む
                XmlElement data = destination.OwnerDocument.CreateElement(i_name);
                // The value goes in as element text, so the DOM escapes XML special characters
                // when saving.
                data.InnerText = i_value;
                destination.AppendChild(data);
            }
        }

        /// <summary>
        /// 指定したオブジェクトから値を取得して返す
        /// </summary>
        /// <param name="io_address">アドレス情報</param>
        /// <param name="i_source">値を取得する対象が格納されているオブジェクト</param>
        private static void getData(CDtFaxAddress io_address, IXPathNavigable i_source)
        {
            XmlNode source = i_source as XmlNode;
            // Empty elements are skipped, so the field keeps its constructor default instead of
            // being set to an empty string.
            if (!string.IsNullOrEmpty(source.InnerText))
            {
                string nodeName = source.Name;

                switch (nodeName)
                {
                    case FAX_ADDRESS_SEND_TO_NAME:
                        io_address.FaxSendToName = source.InnerText;
                        break;

                    case FAX_ADDRESS_NAME_READ:
                        io_address.NameRead = source.InnerText;
                        break;

                    case FAX_ADDRESS_FAX_NUMBER:
                        io_address.FaxNumber = source.InnerText;
                        break;

                    case FAX_ADDRESS_FCODE:
                        io_address.FCode = source.InnerText;
                        break;

                    case FAX_ADDRESS_FCODE_PASSWORD:
                        // 復号化してから値を設定
                        io_address.FCodePassword = decryptAES(source.InnerText, PASSWORD_FOR_ENCRYPTION);
                        break;

                    case FAX_ADDRESS_COMMUNICATION_MODE:
                        // Convert.ToInt16 throws on text that is not a number or lies outside
                        // -32768 to 32767. That exception passes out through ReadList and
                        // ReadFile.
                        io_address.CommunicationMode = Convert.ToInt16(source.InnerText, CultureInfo.InvariantCulture);
                        break;

                    case FAX_ADDRESS_DIAL_NUMBER_TYPE:
                        io_address.DialNumberType = Convert.ToInt16(source.InnerText, CultureInfo.InvariantCulture);
                        break;

                    case FAX_ADDRESS_ISDN_SUBADDRESS:
                        io_address.ISDNSubAddress = source.InnerText;
                        break;

                    case FAX_ADDRESS_COMPANY_NAME:
                        io_address.CompanyName = source.InnerText;
                        break;

                    case FAX_ADDRESS_DEPARTMENT_NAME:
                        io_address.DepartmentName = source.InnerText;
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// 文字列をAES暗号化する
        /// </summary>
        /// <param name="i_targetString">暗号化対象文字列</param>
        /// <param name="i_passwordString">暗号化用パスワード</param>
        /// <returns>暗号化文字列</returns>
        private static string encryptAES(string i_targetString, string i_passwordString)
        {
            Rijndael encryptor = null;

            try
            {
                // 暗号化
                encryptor = new RijndaelManaged();
                // ECB mode uses no IV, so decryptAES can reverse the data with the key alone. The
                // block size stays at the 128-bit default and the padding at the PKCS7 default.
                encryptor.Mode = CipherMode.ECB;

                // Rijndael用の鍵をパスワードから作成
                using (var md5 = new MD5CryptoServiceProvider())
                {
                    // MD5 gives a 16-byte digest, which becomes a 128-bit key. decryptAES derives
                    // the same key in the same way.
                    byte[] source = md5.ComputeHash(Encoding.ASCII.GetBytes(i_passwordString));
                    encryptor.Key = source;
                }

                byte[] targetBytes = Encoding.UTF8.GetBytes(i_targetString);
                // With PKCS7 padding, the cipher text is the input rounded up to the next 16-byte
                // block. For example, a 5-byte password gives 16 bytes and a 16-byte password
                // gives 32.
                byte[] destinationBytes = encryptor.CreateEncryptor().TransformFinalBlock(targetBytes, 0, targetBytes.Length);

                // 暗号化データをハッシュ化
                byte[] hashBytes = null;
                using (System.Security.Cryptography.SHA1CryptoServiceProvider sha1 =
                    new System.Security.Cryptography.SHA1CryptoServiceProvider())
                {
                    // SHA-1 gives 20 bytes, which are appended after the cipher text. For example,
                    // 16 bytes of cipher text plus 20 makes 36 bytes, which Base64 turns into 48
                    // characters.
                    hashBytes = sha1.ComputeHash(destinationBytes);
                }

                // 暗号化データとハッシュ化データをくっつける
                byte[] concatBytes = new byte[destinationBytes.Length + hashBytes.Length];
                destinationBytes.CopyTo(concatBytes, 0);
                hashBytes.CopyTo(concatBytes, destinationBytes.Length);

                // くっつけたバイト配列をBase64文字列にして返す
                return Convert.ToBase64String(concatBytes);
            }
            finally
            {
                // アルゴリズムオブジェクトの解放
                if (encryptor != null)
                {
                    // Runs both when encryption succeeds and when it throws.
                    encryptor.Dispose();
                }
            }
        }

        /// <summary>
        /// 文字列を復号化する
        /// </summary>
        /// <param name="i_targetString">復号化対象文字列</param>
        /// <param name="i_passwordString">暗号化用パスワード</param>
        /// <returns>復号化文字列</returns>
        private static string decryptAES(string i_targetString, string i_passwordString)
        {
            // 暗号化データとハッシュを分けるためにバイト配列に変換
            byte[] concatBytes = Convert.FromBase64String(i_targetString);

            // 暗号化データを復元するためにハッシュ情報を取得
            byte[] hashBytes = null;
            using (System.Security.Cryptography.SHA1CryptoServiceProvider sha1 =
                new System.Security.Cryptography.SHA1CryptoServiceProvider())
            {
                // Only the length of this digest, which is always 20 bytes, is used below to cut
                // the stored hash off the end. Its content is not compared with anything.
                hashBytes = sha1.ComputeHash(System.Text.Encoding.ASCII.GetBytes(i_targetString));
            }

            // ハッシュ化されていない暗号化文字列を取得
            byte[] destinationBytesBefore = new byte[concatBytes.Length - hashBytes.Length];
            // Copies the leading cipher-text bytes. For example, 36 decoded bytes minus 20 leaves
            // 16 bytes to decrypt. Input that decodes to fewer than 20 bytes makes the array size
            // negative and throws.
            for (int i = 0; i < concatBytes.Length - hashBytes.Length; i++)
            {
                destinationBytesBefore[i] = concatBytes[i];
            }

            // 復号化
            Rijndael destinationDecryptor = null;
            byte[] destinationBytesAfter = null;
            try
            {
                destinationDecryptor = new RijndaelManaged();
                destinationDecryptor.Mode = CipherMode.ECB;

                // Rijndael用の鍵をパスワードから作成
                using (var md5 = new MD5CryptoServiceProvider())
                {
                    byte[] source = md5.ComputeHash(Encoding.ASCII.GetBytes(i_passwordString));
                    destinationDecryptor.Key = source;
                }

                // 復号化
                destinationBytesAfter = destinationDecryptor.CreateDecryptor().TransformFinalBlock(destinationBytesBefore, 0, destinationBytesBefore.Length);
            }
            finally
            {
                // アルゴリズムオブジェクトの解放
                if (destinationDecryptor != null)
                {
                    destinationDecryptor.Dispose();
                }
            }

            // The bytes are decoded as UTF-8 to mirror the encoding used in encryptAES.
            return Encoding.UTF8.GetString(destinationBytesAfter);
        }
        #endregion
    }
    #endregion
}
