/*
 * Resolves the image file for a variable image field from the current database record and checks
 * that it can be used. GetImagePath finds the configured DB field by name and reads its value in
 * the current record. It joins that value to the image folder, passes the result through
 * CheckImagePath's folder, file and read-access tests, and sends any image the PDF layer rejects
 * to the convert manager for a replacement path. GetImageRawPath does the same join with no file
 * checks. NeedSetFolderPath turns GetImagePath's exceptions into a yes/no answer about asking for
 * a folder. Image settings change through a nested undo/redo command that swaps clones of the
 * setting in and out of the field's property.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using Selnevel.elroVo.Editor.Variable.VariableLib.DataBase;
using Selnevel.elroVo.Editor.Variable.Common.Exception;
using System.Reflection;
using Selnevel.elroVo.Editor.Variable.VariableLib.Common;
using Selnevel.elroVo.Editor.Variable.VariableLib.PDF;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.Field
{
    /// <summary>
    /// 画像フィールドクラス
    /// </summary>
    public class CDtImageField : CDtField
    {
        #region" メンバ変数 "

        // 画像コンバートマネージャ
        private CDtImageConvertManager m_ImageConvertManager;

        #endregion

        #region" CDtFieldオーバーライド "

        /// <summary>
        /// フィールドプロパティを取得する
        /// </summary>
        /// <returns>フィールドプロパティオブジェクト</returns>
        public override CDtFieldProperty GetProperty()
        {
            // Returns a copy for callers to edit; the copy holds its own ImageSetting, so editing
            // it leaves the field untouched until SetImageSetting.
            return ((CDtImageFieldProperty)FieldProperty).Clone();
        }

        #endregion

        #region" プロパティ "

        /// <summary>
        /// 画像コンバートマネージャを設定する
        /// </summary>
        internal CDtImageConvertManager ImageConvertManager
        {
            // Write-only. GetImagePath reads the manager only when an image fails the support
            // check; if no manager was set, that call fails and is reported as
            // CDtNotSupportedImageException.
            set
            {
                m_ImageConvertManager = value;
            }
        }

        #endregion

        #region" コンストラクタ、デストラクタ "

        /// <summary>
        /// 画像フィールドのコンストラクタ
        /// </summary>
        /// <param name="i_Name">フィールド名</param>
        /// <param name="i_ID">フィールドID</param>
        /// <param name="i_ImageFieldProperty">画像フィールドのプロパティ</param>
        internal CDtImageField(String i_Name, String i_ID, CDtImageFieldProperty i_ImageFieldProperty)
            : base(i_Name, i_ID, i_ImageFieldProperty)
        {
            try
            {
                // The base constructor has already stored the property by the time this body runs,
                // so the check below looks at the property the field now holds.
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // フィールドの種類を設定
                FieldKind = DtFieldKind.Image;

                #region" 引数チェック "

                // A property without an ImageSetting is refused because GetImagePath,
                // GetImageRawPath and NeedSetFolderPath all dereference ImageSetting without a
                // null check.
                if (i_ImageFieldProperty.ImageSetting == null)
                {
                    throw new CDtArgumentException("ImageSetting null", "VRL", MethodBase.GetCurrentMethod());
                }

                #endregion
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 画像フィールドのデストラクタ
        /// </summary>
        ~CDtImageField()
        {
            try
            {
                // The finalizer only writes start and end log entries and releases nothing.
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region" パブリックメソッド "

        /// <summary>
        /// フィールドをクローンする
        /// </summary>
        /// <returns>クローンフィールド</returns>
        public override CDtField Clone()
        {
            // The clone keeps the same name and ID. Because its property comes from GetProperty,
            // its ImageSetting is a separate object from this field's.
            return new CDtImageField(Name, FieldID, (CDtImageFieldProperty)GetProperty());
        }

        /// <summary>
        /// イメージパスを取得する
        /// </summary>
        /// <param name="i_DataBase">変数化データベース</param>
        /// <returns>イメージパス</returns>
        public String GetImagePath(CDtVariableDataBase i_DataBase)
        {
            #region" 引数チェック "

            if (i_DataBase == null)
            {
                throw new CDtArgumentException("i_DataBase is null", "VRL", MethodBase.GetCurrentMethod());
            }

            #endregion

            String retImagePath = String.Empty;

            // イメージフィールド名
            String dbFieldValue = String.Empty;
            // データベースフィールドコレクション
            Collection<CDtDBField> dbFieldCollection = i_DataBase.GetDBFieldCollection();

            // 画像設定を取得している
            String imageFieldName = ((CDtImageFieldProperty)FieldProperty).ImageSetting.ImageDBField.DBFieldName;
            // SeekDBFieldName gives -1 when no DB field has this name. Here that is an error of
            // its own type, so NeedSetFolderPath can tell it apart, whereas GetImageRawPath falls
            // back to the folder.
            int seekResult = i_DataBase.SeekDBFieldName(imageFieldName);
            if (seekResult == -1)
            {
                throw new CDtDBFieldNotFoundException(imageFieldName, "VRL", MethodBase.GetCurrentMethod());
            }

            // The value comes from the database's current record, so the same field yields a
            // different path as the record position moves.
            dbFieldValue = i_DataBase.GetDBFieldValueAtCurrentRecord(dbFieldCollection[seekResult]);

            // 画像フォルダパスと、画像ファイル名を合成してフルパスにする
            try
            {
                // Example: folder "C:\img" with value "a.jpg" gives "C:\img\a.jpg". An empty
                // folder gives just "a.jpg", which CheckImagePath rejects as having no folder. An
                // absolute value is returned unchanged with the folder ignored. Path.Combine's
                // ArgumentException, which includes ArgumentNullException for a null part, is
                // logged and rethrown with both parts in the message.
                retImagePath = Path.Combine(((CDtImageFieldProperty)FieldProperty).ImageSetting.ImageFolderPath, dbFieldValue);
            }
            catch (ArgumentException ex)
            {
                CDtDefines.Logger.LogWarning(ex.ToString());
                throw new CDtArgumentException(
                    "ImageFolder:" + ((CDtImageFieldProperty)FieldProperty).ImageSetting.ImageFolderPath
                    + ", fileName:" + dbFieldValue
                    , "VRL", MethodBase.GetCurrentMethod());
            }

            //フォルダチェック
            CheckImagePath(retImagePath);

            // 対応している画像か判定する
            Func<bool> isSupportImage = () =>
            {
                // The lambda reads retImagePath when it is called, not when it is created, so its
                // second call below tests the converted path. Any exception from the PDF check
                // counts as unsupported instead of propagating.
                bool isSupport = false;
                try
                {
                    isSupport = CDtPDFManager.CheckSupportImage(retImagePath);
                }
                catch
                {
                    isSupport = false;
                }
                return isSupport;
            };

            // コンバート対象の画像フォーマットでは置換後のパスが返ってくる
            if (!isSupportImage())
            {
                try
                {
                    // Gives the path of a converted file to use instead. Any failure, including a
                    // manager that was never set, is logged and reported as unsupported for the
                    // original path.
                    retImagePath = m_ImageConvertManager.GetConvertTiffFilePath(retImagePath);
                }
                catch (Exception ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    throw new CDtNotSupportedImageException(retImagePath, "VRL", MethodBase.GetCurrentMethod());
                }
                // The converted file is checked again; if it is still rejected, the converted path
                // is the one named in the exception.
                if (!isSupportImage())
                {
                    throw new CDtNotSupportedImageException(retImagePath, "VRL", MethodBase.GetCurrentMethod());
                }
            }
            // A supported image returns the combined path unchanged; only rejected formats are
            // replaced by the converted path.
            return retImagePath;
        }

        /// <summary>
        /// 画像参照先パスを取得する
        /// </summary>
        /// <param name="i_DataBase">変数化データベース</param>
        /// <returns>参照先となるフォルダパス</returns>
        public String GetImageRawPath(CDtVariableDataBase i_DataBase)
        {
            // Unlike GetImagePath, this never touches the file system, and a missing DB field is
            // not an error here.
            try
            {
                #region" 引数チェック "
                if (i_DataBase == null)
                {
                    throw new CDtArgumentException("i_DataBase is null", "VRL", MethodBase.GetCurrentMethod());
                }
                #endregion

                String retImagePath = String.Empty;

                // イメージフィールド名
                String dbFieldValue = String.Empty;

                // データベースフィールドコレクション
                Collection<CDtDBField> dbFieldCollection = i_DataBase.GetDBFieldCollection();

                // 画像設定を取得
                String imageFieldName = ((CDtImageFieldProperty)FieldProperty).ImageSetting.ImageDBField.DBFieldName;
                int seekResult = i_DataBase.SeekDBFieldName(imageFieldName);

                if (seekResult == -1)
                {
                    // With no matching DB field, the folder path alone is the result.
                    retImagePath = ((CDtImageFieldProperty)FieldProperty).ImageSetting.ImageFolderPath;
                }
                else
                {
                    try
                    {
                        dbFieldValue = i_DataBase.GetDBFieldValueAtCurrentRecord(dbFieldCollection[seekResult]);
                    }
                    catch (CDtArgumentException)
                    {
                        // A value that cannot be read becomes an empty name. Path.Combine(folder,
                        // "") returns the folder itself, so the result matches the missing-field
                        // case.
                        dbFieldValue = "";
                    }
                    
                    // 画像フォルダパスと、画像ファイル名を合成してフルパスにする
                    try
                    {
                        retImagePath = Path.Combine(((CDtImageFieldProperty)FieldProperty).ImageSetting.ImageFolderPath, dbFieldValue);
                    }
                    catch (ArgumentException ex)
                    {
                        CDtDefines.Logger.LogWarning(ex.ToString());
                        throw new CDtArgumentException(
                            "ImageFolder:" + ((CDtImageFieldProperty)FieldProperty).ImageSetting.ImageFolderPath
                            + ", fileName:" + dbFieldValue,
                            "VRL", MethodBase.GetCurrentMethod());
                    }
                }
                return retImagePath;
            }
            catch (CDtArgumentException)
            {
                // CDtArgumentException, from the null check or a failed combine, reaches the
                // caller.
                throw;
            }
            catch (Exception)
            {
                // Any other exception is swallowed, and the caller sees an empty string instead of
                // a path.
                return "";
            }
        }

        /// <summary>
        /// イメージフォルダパスの設定を行う必要があるか判定する（フォトブックのフォルダの考慮不要。パスにフォルダ名が含まれている前提）
        /// </summary>
        /// <returns>セットフォルダパスダイアログ表示の要否</returns>
        public bool NeedSetFolderPath(CDtVariableDataBase i_DataBase)
        {
            bool result = false;

            try
            {
                // Only the exception type matters here; the path is discarded.
                GetImagePath(i_DataBase);
                // エラー無し
            }
            catch (Exception e)
            {
                // A missing DB field asks for a folder only when no folder is set. With a folder
                // set but the field missing, the answer stays false.
                if ((e) is CDtDBFieldNotFoundException)
                {
                    // データベースフィールドがDBなし(タイトルなし)に設定されている場合
                    // 画像フォルダパスが設定されていない場合、セットフォルダパスダイアログ表示
                    if (string.IsNullOrEmpty(((CDtImageFieldProperty)FieldProperty).ImageSetting.ImageFolderPath))
                    {
                        result = true;
                    }
                }
                else if ((e) is CDtNotSetFolderException)
                {
                    // 画像フォルダパスが設定されていない場合、セットフォルダパスダイアログ表示
                    result = true;
                }
            }
            // False on success and on every other failure, such as a missing folder or file,
            // denied access or an unsupported format.
            return result;
        }
        #endregion

        #region" スタティックメソッド "

        /// <summary>
        /// 画像パスが正しく使用できる状態かチェックする。
        /// </summary>
        /// <param name="i_FilePath">チェックする画像へのパス</param>
        internal static void CheckImagePath(String i_FilePath)
        {
            // 画像へのパスからフォルダ名を取得
            string imgDirPath = Path.GetDirectoryName(i_FilePath);
            // GetDirectoryName gives an empty or null result for a bare file name, so a path like
            // "a.jpg" alone lands here as a folder that was never set.
            if (string.IsNullOrEmpty(imgDirPath))
            {
                throw new CDtNotSetFolderException(
                    i_FilePath,
                    "VRL", MethodBase.GetCurrentMethod());
            }
            
            // フォルダが存在するかチェック
            if (!Directory.Exists(imgDirPath))
            {
                // The checks run from folder to file to access, so the exception names the first
                // piece that is missing.
                throw new CDtFolderNotFoundException(
                    imgDirPath,
                    "VRL", MethodBase.GetCurrentMethod());
            }
            
            // ファイルが存在するかチェック
            if (!File.Exists(i_FilePath))
            {
                throw new CDtFileNotFoundException(
                    i_FilePath,
                    "VRL", MethodBase.GetCurrentMethod());
            }
            
            // ファイルにアクセスできるかチェック
            try
            {
                // Opening for read and closing at once proves read access. Access and security
                // denials are wrapped, while other I/O errors pass through unchanged.
                using (File.Open(i_FilePath, FileMode.Open, FileAccess.Read))
                {
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new CDtUnauthorizedAccessException(
                    "ImageFile", ex,
                    "VRL", MethodBase.GetCurrentMethod());
            }
            catch (System.Security.SecurityException ex)
            {
                throw new CDtUnauthorizedAccessException(
                    "ImageFile", ex,
                    "VRL", MethodBase.GetCurrentMethod());
            }
        }
        #endregion

        #region" 非パブリックメソッド "

        /// <summary>
        /// 画像設定を適用する
        /// </summary>
        /// <param name="i_ImageSetting">画像設定</param>
        internal void SetImageSetting(CDtImageSetting i_ImageSetting)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_ImageSetting);

                #region" 引数チェック "

                if (i_ImageSetting == null)
                {
                    throw new CDtArgumentException("i_ImageSetting is null", "VRL", MethodBase.GetCurrentMethod());
                }

                #endregion

                // The setting is not assigned here. It is wrapped in a command whose Swap makes
                // the change, and DoAction, UndoAction and RedoAction each call Swap.
                CDtUndoRedoManager.GetInstance().Do(new CDtSetImageSettingCommand(this, i_ImageSetting));
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region" 入れ子クラス "

        /// <summary>
        /// 画像設定をセットするコマンドクラス
        /// </summary>
        internal class CDtSetImageSettingCommand : CDtUndoRedoCommand, IUndoRedoCommand
        {
            #region" メンバ変数 "

            // 画像フィールドオブジェクト
            private CDtImageField m_ImageField;

            // 画像設定
            private CDtImageSetting m_ImageSetting;

            #endregion

            #region" コンストラクタ、デストラクタ "

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="i_ImageField">画像フィールドオブジェクト</param>
            /// <param name="i_ImageSetting">画像設定</param>
            public CDtSetImageSettingCommand(CDtImageField i_ImageField, CDtImageSetting i_ImageSetting)
                : base(true)
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_ImageField, i_ImageSetting);

                    // m_ImageSetting starts as the value to install. After each Swap it holds the
                    // value the field just lost, so the same operation serves Do, Undo and Redo.
                    m_ImageField = i_ImageField;
                    m_ImageSetting = i_ImageSetting;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                }
            }

            #endregion

            #region" オーバーライド "

            internal override void DoAction()
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                    // Example: the field holds A and the command holds B. Do leaves the field with
                    // B and the command with A; Undo puts A back and the command holds B again;
                    // Redo installs B once more.
                    Swap();
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                }
            }

            internal override void UndoAction()
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                    Swap();
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                }
            }

            internal override void RedoAction()
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                    Swap();
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                }
            }

            // オブジェクトを取得する
            public object GetObject()
            {
                // Returns the field this command changes, not the setting.
                return m_ImageField;
            }

            #endregion

            #region" 非パブリックメソッド "

            /// <summary>
            /// 画像設定を入れ替える
            /// </summary>
            private void Swap()
            {
                // isSwap records that the field's setting has already been replaced, which decides
                // whether a failure must put the old one back.
                bool isSwap = false;
                CDtImageSetting swapImageSetting = null;

                try
                {
                    CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                    // Each move is a fresh clone, so the field and the command never hold the same
                    // instance and later edits to one cannot reach the other.
                    swapImageSetting = ((CDtImageFieldProperty)m_ImageField.FieldProperty).ImageSetting.Clone();

                    ((CDtImageFieldProperty)m_ImageField.FieldProperty).ImageSetting = m_ImageSetting.Clone();
                    isSwap = true;

                    m_ImageSetting = swapImageSetting.Clone();
                }
                catch (Exception e)
                {
                    CDtDefines.Logger.LogErrorException(e);

                    // コピーが出来ている状態か
                    if (isSwap)
                    {
                        // コピーを復元する
                        try
                        {
                            // This point is reached only when the field was already changed and
                            // the last clone failed. The field gets its previous setting back
                            // before the original exception is rethrown.
                            if (swapImageSetting != null)
                            {
                                ((CDtImageFieldProperty)m_ImageField.FieldProperty).ImageSetting = swapImageSetting.Clone();
                            }
                        }
                        catch (Exception inE)
                        {
                            CDtDefines.Logger.LogErrorException(inE);
                            // If restoring also fails, this exception replaces the original one.
                            throw new CDtModelRestoreFailedException("ImageSetting", inE, "VRL", MethodBase.GetCurrentMethod());
                        }
                    }

                    // 元の例外を投げる
                    throw;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                }
            }
            #endregion
        }
        #endregion
    }
}
