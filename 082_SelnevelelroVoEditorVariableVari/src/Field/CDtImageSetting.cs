/*
 * Describes where an image field's image comes from and how it is placed: the DB field supplying
 * the file name, the folder it is joined to, horizontal and vertical position, and the scaling
 * mode. The default constructor gives a new DB field, an empty folder, left and up placement, and
 * Zoom scaling. Clone goes through the copy constructor, which carries every value across but
 * hands the source's ImageDBField to the new object as is, without cloning it. IsSameSetting
 * compares all five values in turn and returns false at the first difference.
 */
using System;
using System.Reflection;
using Selnevel.elroVo.Editor.Variable.VariableLib.DataBase;
using Selnevel.elroVo.Editor.Variable.Common.Exception;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.Field
{
    /// <summary>
    /// 画像設定クラス
    /// </summary>
    public class CDtImageSetting
    {
        #region　メンバ変数

        // DBフィールド
        private CDtDBField m_ImageDBField;
        // フォルダパス
        private String m_ImageFolderPath;
        // 横位置
        private DtImagePositionX m_ImagePositionX;
        // 縦位置
        private DtImagePositionY m_ImagePositionY;
        // 拡縮
        private DtMagniAndReduc m_MagniAndReduc;

        #endregion

        #region" プロパティ "

        /// <summary>
        /// 画像DBフィールドを取得する
        /// </summary>
        public CDtDBField ImageDBField
        {
            get
            {
                return m_ImageDBField;
            }
            internal set
            {
                // Only this assembly can replace the DB field, while the folder, position and
                // scaling setters are public.
                m_ImageDBField = value;
            }
        }

        /// <summary>
        /// 画像フォルダパスを取得・設定する
        /// </summary>
        public String ImageFolderPath
        {
            get
            {
                return m_ImageFolderPath;
            }
            set
            {
                // No validation is done, so null or empty is accepted. NeedSetFolderPath treats
                // either as a folder that is not set.
                m_ImageFolderPath = value;
            }
        }

        /// <summary>
        /// 横位置を取得・設定する
        /// </summary>
        public DtImagePositionX ImagePositionX
        {
            get
            {
                return m_ImagePositionX;
            }
            set
            {
                m_ImagePositionX = value;
            }
        }

        /// <summary>
        /// 縦位置を取得・設定する
        /// </summary>
        public DtImagePositionY ImagePositionY
        {
            get
            {
                return m_ImagePositionY;
            }
            set
            {
                m_ImagePositionY = value;
            }
        }

        /// <summary>
        /// 拡縮を取得・設定する
        /// </summary>
        public DtMagniAndReduc MagniAndReduc
        {
            get
            {
                return m_MagniAndReduc;
            }
            set
            {
                m_MagniAndReduc = value;
            }
        }

        #endregion

        #region" コンストラクタ、デストラクタ "

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtImageSetting()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                m_ImageDBField = new CDtDBField();
                // Empty rather than null, so comparisons and Path.Combine work on a fresh setting,
                // while NeedSetFolderPath still treats it as unset.
                m_ImageFolderPath = String.Empty;
                m_ImagePositionX = DtImagePositionX.Left;
                m_ImagePositionY = DtImagePositionY.Up;
                m_MagniAndReduc = DtMagniAndReduc.Zoom;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_ImageSetting">画像設定</param>
        public CDtImageSetting(CDtImageSetting i_ImageSetting)
            : this
            (i_ImageSetting.ImageDBField, i_ImageSetting.ImageFolderPath, i_ImageSetting.ImagePositionX, i_ImageSetting.ImagePositionY, i_ImageSetting.MagniAndReduc)
        {
            try
            {
                // The chained call passes the source's ImageDBField straight through with no
                // Clone. A null source fails in that call before this body runs.
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_ImageSetting);

            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_ImageFolderPath">画像フォルダパス</param>
        public CDtImageSetting(CDtDBField i_ImageDBField, string i_ImageFolderPath,
            DtImagePositionX i_ImagePositionX, DtImagePositionY i_ImagePositionY, DtMagniAndReduc i_MagniAndReduc)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_ImageFolderPath, i_ImagePositionX, i_ImagePositionY, i_MagniAndReduc);

                // All five values are stored as given, with no checks.
                m_ImageDBField = i_ImageDBField;
                m_ImageFolderPath = i_ImageFolderPath;
                m_ImagePositionX = i_ImagePositionX;
                m_ImagePositionY = i_ImagePositionY;
                m_MagniAndReduc = i_MagniAndReduc;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~CDtImageSetting()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region" 非パブリックメソッド "

        /// <summary>
        /// 画像設定のクローンを作成する
        /// </summary>
        /// <returns></returns>
        internal CDtImageSetting Clone()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // Clone goes through the copy constructor, so it has the same DB field handling.
                return new CDtImageSetting(this);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 設定値が等しいかを判定する
        /// </summary>
        /// <param name="i_setting">比較対象</param>
        /// <returns>判定結果</returns>
        public bool IsSameSetting(CDtImageSetting i_setting)
        {
            bool result = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_setting);

                #region" 引数チェック "

                if (i_setting == null)
                {
                    // A null argument throws instead of returning false.
                    throw new CDtArgumentException("i_setting is null", "VRL", MethodBase.GetCurrentMethod());
                }

                #endregion
                
                // DBフィールド
                if (i_setting.ImageDBField.IsSameDBField(this.ImageDBField) == false)
                {
                    // DB field equality is decided by IsSameDBField, called on the argument's
                    // field. The first mismatch returns false without checking the rest.
                    return result;
                }

                // フォルダパス、位置、拡縮
                if (i_setting.ImageFolderPath != this.ImageFolderPath)
                {
                    // String != compares by value with ordinal, case-sensitive rules, so "C:\img"
                    // and "c:\img" differ, and null equals only null.
                    return result;
                }
                if (i_setting.ImagePositionX != this.ImagePositionX)
                {
                    return result;
                }
                if (i_setting.ImagePositionY != this.ImagePositionY)
                {
                    return result;
                }
                if (i_setting.MagniAndReduc != this.MagniAndReduc)
                {
                    return result;
                }

                // 通過時に、はじめて結果として、trueとする
                result = true;
                return result;
            }
            finally
            {
                // result becomes true only after all five checks pass. The finally block logs it
                // for every outcome, and a rejected argument is logged as false.
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }
        }
        #endregion
    }
}
