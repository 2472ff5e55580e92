/*
 * Holds the image-specific part of an image field's property: a CDtImageSetting on top of the
 * position and decoration settings handled by the base class. The default constructor supplies a
 * fresh default setting, and the three-argument constructor rejects a null one. Clone goes through
 * the copy constructor, so each copy carries its own ImageSetting object. Code outside the
 * assembly cannot replace the setting object, only read it.
 */
using System.Reflection;
using Selnevel.elroVo.Editor.Variable.Common.Exception;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.Field
{
    /// <summary>
    /// 画像フィールドのプロパティクラス
    /// </summary>
    public class CDtImageFieldProperty : CDtFieldProperty
    {
        #region" メンバ変数 "

        // 画像設定
        private CDtImageSetting m_ImageSetting;

        #endregion

        #region" プロパティ "

        /// <summary>
        /// 画像設定を取得する
        /// </summary>
        public CDtImageSetting ImageSetting
        {
            get
            {
                return m_ImageSetting;
            }
            internal set
            {
                // CDtImageField's swap command replaces the setting through this setter. The value
                // is stored as given, with none of the constructor's null check.
                m_ImageSetting = value;
            }
        }

        #endregion

        #region" コンストラクタ、デストラクタ "

        /// <summary>
        /// 画像フィールドのプロパティのデフォルトコンストラクタ
        /// </summary>
        public CDtImageFieldProperty()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // A fresh default setting means a default property never holds null and passes
                // CDtImageField's constructor check.
                m_ImageSetting = new CDtImageSetting();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 画像フィールドのプロパティのコンストラクタ
        /// </summary>
        /// <param name="i_ImageFieldProperty">画像フィールドのプロパティオブジェクト</param>
        public CDtImageFieldProperty(CDtImageFieldProperty i_ImageFieldProperty)
            : this(i_ImageFieldProperty.FieldPositionSetting, i_ImageFieldProperty.FieldDecorationSetting, i_ImageFieldProperty.ImageSetting.Clone())
        {
            // The chained call passes a clone of the source's ImageSetting, so the copy gets its
            // own setting object. A null source fails in that call before this body runs.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 画像フィールドのプロパティのコンストラクタ
        /// </summary>
        /// <param name="i_FieldPositionSetting"></param>
        /// <param name="i_FieldDecorationSetting"></param>
        /// <param name="i_ImageSetting"></param>
        public CDtImageFieldProperty(CDtFieldPositionSetting i_FieldPositionSetting, CDtFieldDecorationSetting i_FieldDecorationSetting, CDtImageSetting i_ImageSetting)
            : base(i_FieldPositionSetting, i_FieldDecorationSetting)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                #region" 引数チェック "

                // Null is refused because the image field's path methods dereference ImageSetting
                // without checking it.
                if (i_ImageSetting == null)
                {
                    throw new CDtArgumentException("VRL", MethodBase.GetCurrentMethod());
                }

                #endregion

                // Stored by reference, not copied, so a caller that keeps its setting object
                // shares it with this property.
                m_ImageSetting = i_ImageSetting;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 画像フィールドのプロパティのデストラクタ
        /// </summary>
        ~CDtImageFieldProperty()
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
        /// クローンを作成する
        /// </summary>
        /// <returns>クローン</returns>
        internal override CDtFieldProperty Clone()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // Through the copy constructor, so the new property gets its own ImageSetting.
                return new CDtImageFieldProperty(this);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion
    }
}
