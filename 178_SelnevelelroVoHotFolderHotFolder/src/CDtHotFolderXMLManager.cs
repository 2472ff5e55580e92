/*
 * Reads hot-folder settings. Two methods filter the path sets from CDtHotFolderConstants, keeping
 * only entries that have a source path and a watch status equal to the valid or invalid constant.
 * A third method loads the common XML settings file to get the polling interval and the retry
 * count. The listed exceptions are logged and swallowed, so callers get whatever was gathered
 * before the failure: a partial list, or a config left at zero.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Xml;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.HotFolder.HotFolderManager
{
   /// <summary>
   ///   ホットフォルダ管理用XMLの読み書きを行うクラスを提供します。
   /// </summary>
   public static class CDtHotFolderXMLManager
   {
      /// <summary> モジュールID </summary>
      private const string s_moduleId = "HFM";

      /// <summary>
      /// Static logger shared by all three methods for their start, end and error entries.
      /// </summary>
      private static CIwLogger s_logger = CIwLogManager.GetLogger( s_moduleId );

      #region ホットフォルダファイルメソッド

      /// <summary>
      /// ホットフォルダファイルの取込設定情報を取得する。
      /// </summary>
      /// <returns>ホットフォルダファイルの取込設定情報</returns>
      internal static ArrayList ReadHotFolderFile()
      {
         // A new list is built on every call. A FormatException during the loop returns the
         // entries added before it.
         ArrayList hotFolderList = new ArrayList();

         try
         {
            s_logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );

            foreach ( CDtHotFolderPathSet hotFolderColumn in CDtHotFolderConstants.GetAllHotFolderList() )
            {
               // An entry with a null or empty source path is skipped, whatever its watch status.
               if ( !string.IsNullOrEmpty( hotFolderColumn.HFSourcePath ) )
               {
                  // Any other status value, for example an empty string, excludes the entry, so
                  // only folders marked valid or invalid are returned.
                  if ( hotFolderColumn.WatchStatus == CDtHotFolderConstants.VALID_WATCH_STATUS ||
                             hotFolderColumn.WatchStatus == CDtHotFolderConstants.INVALID_WATCH_STATUS )
                  {
                     hotFolderList.Add( hotFolderColumn );
                  }
               }
            }
         }
         catch ( FormatException ex )
         {
            s_logger.LogErrorException( ex );
         }
         finally
         {
            s_logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
         }

         return hotFolderList;
      }

      /// <summary>
      /// ワーキングフォルダ「hotfolder」に作成されているホットフォルダファイルを読込む
      /// </summary>
      /// <returns>ホットフォルダ取込先フォルダ情報一覧</returns>
      internal static ArrayList ReadHotFolderFileOfWorkingFolder()
      {
         ArrayList hotFolderList = new ArrayList();

         try
         {
            s_logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );

            // The same filtering as ReadHotFolderFile, applied to the working-folder list instead
            // of the full list.
            foreach ( CDtHotFolderPathSet hotFolderColumn in CDtHotFolderConstants.GetWorkingFolderHFList() )
            {
               if ( !string.IsNullOrEmpty( hotFolderColumn.HFSourcePath ) )
               {
                  if ( hotFolderColumn.WatchStatus == CDtHotFolderConstants.VALID_WATCH_STATUS ||
                             hotFolderColumn.WatchStatus == CDtHotFolderConstants.INVALID_WATCH_STATUS )
                  {
                     hotFolderList.Add( hotFolderColumn );
                  }
               }
            }
         }
         catch ( FormatException ex )
         {
            s_logger.LogErrorException( ex );
         }
         finally
         {
            s_logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
         }

         return hotFolderList;
      }

      /// <summary>
      /// ホットフォルダファイルの共通設定情報を取得する。
      /// </summary>
      /// <returns>ホットフォルダファイルの共通設定情報</returns>
      internal static DT_HOT_FOLDER_CONFIG ReadHotFolderCommonFile()
      {
         // The folder-path constant and the file name are joined with no separator added between
         // them.
         string settingFile = string.Format( System.Globalization.CultureInfo.InvariantCulture, "{0}{1}", CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH, CDtBrowserDataFileConstants.INPUT_BAR_CONFIG_FILE_NAME );

         //XmlDocumentクラスを初期化します
         XmlDocument xmlDoc = new XmlDocument();
         // If loading fails with one of the caught exceptions, this object is returned with
         // HotFolderTerm and RetryNum still at zero.
         DT_HOT_FOLDER_CONFIG items = new DT_HOT_FOLDER_CONFIG();

         try
         {
            s_logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );

            //XMLファイルを読み込む
            CDtXmlFileAccess xmlFile = new CDtXmlFileAccess();
            // XmlException, UnauthorizedAccessException and IOException from loading are logged
            // below and swallowed.
            xmlFile.LoadXmlFile( ref xmlDoc, settingFile );

            //パスを取得する
            foreach ( XmlElement xmlEle in xmlDoc.DocumentElement.ChildNodes )
            {
               // Element names are matched exactly and case-sensitively. A missing attribute gives
               // an empty string, so uint.Parse throws a FormatException, which is not caught here
               // and propagates after the finally block. A negative value throws the same way.
               if ( xmlEle.Name.Equals( "Timer" ) )
               {
                  //ホットフォルダ間隔設定を取得して戻り値に設定
                  items.HotFolderTerm = uint.Parse( xmlEle.GetAttribute( "HotFolder" ), System.Globalization.CultureInfo.InvariantCulture );
               }

               // If several MaxNumber elements appear, the last one wins; Timer behaves the same
               // way.
               if ( xmlEle.Name.Equals( "MaxNumber" ) )
               {
                  //エラー発生時の最大リトライ回数を取得して戻り値に設定
                  items.RetryNum = uint.Parse( xmlEle.GetAttribute( "ErrorRetry" ), System.Globalization.CultureInfo.InvariantCulture );
               }

               // Matched so the element is recognised, but nothing is read from it.
               if ( xmlEle.Name.Equals( "ObjectName" ) )
               {
                  //無視するオブジェクト名を取得して戻り値に設定
                  // 不要になったが他設定ファイルの仕様を踏襲して入れておく
               }
            }
         }
         catch ( XmlException ex )
         {
            s_logger.LogErrorException( ex );
         }
         catch ( UnauthorizedAccessException ex )
         {
            s_logger.LogErrorException( ex );
         }
         catch ( System.IO.IOException ex )
         {
            s_logger.LogErrorException( ex );
         }
         finally
         {
            s_logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
         }

         // Only the two values parsed above are filled in; a file with neither element returns 0
         // and 0.
         return items;
      }

      #endregion
   }

   /// <summary> ホットフォルダ設定ファイル情報 </summary>
   internal class DT_HOT_FOLDER_CONFIG
   {
      /// <summary> ホットフォルダ取込間隔 </summary>
      public uint HotFolderTerm = 0;

      /// <summary> 最大リトライ回数 </summary>
      public uint RetryNum = 0;
   }

   /// <summary> ホットフォルダリスト情報 </summary>
   internal struct DT_HOTFOLDER_INFO
   {
      /// <summary> 参照フォルダ </summary>
      public string SourcePath;

      /// <summary> 取込フォルダ </summary>
      public string DestPath;

      /// <summary> 監視状態 </summary>
      public string WatchStatus;
   }
}
