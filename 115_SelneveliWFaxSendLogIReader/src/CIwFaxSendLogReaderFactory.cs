using System;
using System.IO;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.iW.FaxSendLog.IReader
{
    /// <summary>
    /// FAX送信履歴テーブル読み込みクラスのファクトリクラス。
    /// </summary>
    public class CIwFaxSendLogReaderFactory
    {
        /// <summary>READERクラス名</summary>
        private const string READER_DB_CLASS = "Selnevel.elroVo.DMS.DBManager.Fax.DAO.ProtocolHandler.CDtSendHistoryReaderDB";
        /// <summary>モジュール名(DLLファイル名)</summary>
        private const string READER_DB_MODULE = "elroVo.DMS.DBManager.PluginFax.dll";

        /// <summary>モジュールファイルパス。</summary>
        private string _moduleFilePath;

        /// <summary>クラス名称。</summary>
        private string _className;

        /// <summary>
        /// <para>コンストラクタ</para>
        /// <para>モジュールファイルパスおよびクラス名称をプロパティにセットする。</para>
        /// </summary>
        public CIwFaxSendLogReaderFactory()
        {
            // The calling assembly's folder, not this factory's, anchors the plug-in path, so
            // moving the caller moves the expected DLL location.
            var cur = System.Reflection.Assembly.GetCallingAssembly();
            var dir = Path.GetDirectoryName(cur.Location);

            // The plug-in DLL must sit in a DBManager subfolder there.
            _moduleFilePath = Path.Combine(dir, "DBManager", READER_DB_MODULE);
            _className = READER_DB_CLASS;
        }

        /// <summary>
        /// <para>FAX送信履歴取得処理の型を返却する。</para>
        /// </summary>
        /// <returns>FaxSendLogReader型のインスタンスを作成して返却する。</returns>
        public IDtSendLogReader Create()
        {
            // The reader class is looked up in the core library first and in the plug-in DLL only
            // when the core has no such class. A class not implementing IDtSendLogReader fails the
            // cast.
            return (IDtSendLogReader)CDtCommonFunctions.LoadPluginObject(_moduleFilePath, _className);
        }
    }
}
