/*
 * Holds the default property settings for variable printing: text and image field positions, field
 * decoration, text font, text position, output style, image clipping, and two Boolean modes. The
 * internal constructor requires six of the setting objects and rejects any null one with
 * CDtArgumentException. The output style is not passed in; it is built on first read. Each setting
 * getter creates a default object when its field is null and caches it, so callers get a non-null
 * object and later reads return the same instance. Only the two field-position settings and the
 * decoration setting have public setters, and the two Boolean modes can be changed only inside the
 * assembly.
 */
using System;
using System.Reflection;

using Selnevel.elroVo.DocumentModel.PDFModel.Variable;
using Selnevel.elroVo.Editor.Variable.VariableLib.Field;
using Selnevel.elroVo.Editor.Variable.Common.Exception;
using Selnevel.elroVo.Editor.Variable.VariableLib;


namespace Selnevel.elroVo.Editor.Variable.VariableLib.Common
{
    /// <summary>
    /// 可変印刷のプロパティ初期値（デフォルト値）
    /// </summary>
    public class CDtDefaultProperty
    {
        /// <summary>
        /// テキストの位置
        /// </summary>
        private CDtFieldPositionSetting m_TextFieldPositionSetting;

        /// <summary>
        /// 画像の位置
        /// </summary>
        private CDtFieldPositionSetting m_ImageFieldPositionSetting;

        private CDtFieldDecorationSetting m_FieldDecorationSetting;

        private CDtTextFontSetting m_TextFontSetting;

        private CDtTextPositionSetting m_TextPositionSetting;

        private CDtOutputStyleSetting m_OutputStyleSetting;

        private CDtImageSetting m_ImageSetting;

        private Boolean m_DrawEachCharactorMode;

        private Boolean m_DateTimeRawDataMode;

        /// <summary>
        /// テキストフィールドの位置設定を取得します
        /// </summary>
        public CDtFieldPositionSetting TextFieldPositionSetting
        {
            get
            {
                if (this.m_TextFieldPositionSetting == null)
                {
                    this.m_TextFieldPositionSetting = new CDtFieldPositionSetting();
                }

                return this.m_TextFieldPositionSetting;
            }
            // Assigning null is allowed; the next read then replaces it with a fresh default
            // object instead of returning null.
            set { this.m_TextFieldPositionSetting = value; }
        }

        /// <summary>
        /// 画像フィールドの位置設定を取得します
        /// </summary>
        public CDtFieldPositionSetting ImageFieldPositionSetting
        {
            get
            {
                if (this.m_ImageFieldPositionSetting == null)
                {
                    this.m_ImageFieldPositionSetting = new CDtFieldPositionSetting();
                }

                return this.m_ImageFieldPositionSetting;
            }
            // As with the text field position setter, a null assigned here leads to a new default
            // instance on the next read.
            set { this.m_ImageFieldPositionSetting = value; }
        }

        /// <summary>
        /// フィールドの描画色、背景色の設定
        /// </summary>
        public CDtFieldDecorationSetting FieldDecorationSetting
        {
            get
            {
                if (this.m_FieldDecorationSetting == null)
                {
                    this.m_FieldDecorationSetting = new CDtFieldDecorationSetting();
                }

                return this.m_FieldDecorationSetting;
            }
            // A null assignment is likewise replaced by a new default decoration setting on the
            // next read.
            set { this.m_FieldDecorationSetting = value; }
        }

       

        /// <summary>
        /// テキストフォントを表す CDtTextFontSetting を返します。
        /// </summary>
        public CDtTextFontSetting TextFontSetting
        {
            get
            {
                // ReferenceEquals tests for null by identity, independent of any == operator the
                // setting type might define.
                if (ReferenceEquals(m_TextFontSetting, null))
                {
                    m_TextFontSetting = new CDtTextFontSetting();
                }
                return this.m_TextFontSetting;
            }
        }
        
        /// <summary>
        /// テキスト描画の詳細に設定を行った位置合わせ設定を返します。
        /// </summary>
        public CDtTextPositionSetting TextPositionSetting
        {
            get
            {
                if (this.m_TextPositionSetting == null)
                {
                    this.m_TextPositionSetting = new CDtTextPositionSetting();

                }

                return this.m_TextPositionSetting;

            }
        }
        
       
        /// <summary>
        /// 出力スタイル設定を返します。
        /// </summary>
        public CDtOutputStyleSetting OutputStyleSetting
        {
            get
            {
                // The output style is not a constructor argument, so it is built here on first
                // read. It takes the number and date-time formats of a newly created
                // CDtOutputStyle plus two flags set to true, and the same object is reused for
                // every later read.
                if (this.m_OutputStyleSetting == null)
                {
                    var outputStyle =
                        new CDtOutputStyleSetting.CDtOutputStyle();

                    this.m_OutputStyleSetting =
                        new CDtOutputStyleSetting(
                        outputStyle.NumberFormat,
                         outputStyle.DateTimeFormat,
                         true, true);

                }

                return this.m_OutputStyleSetting;
            }
        }

        /// <summary>
        /// イメージの一部をクリッピングして表示する場合の座標大きさ設定を返します。
        /// </summary>
        public CDtImageSetting ImageSetting
        {
            get
            {
                if (this.m_ImageSetting == null)
                {
                    this.m_ImageSetting = new CDtImageSetting();
                }
                return this.m_ImageSetting;
            }
        }

        /// <summary>
        /// 1文字ずつ描画するか表します。
        /// </summary>
        public Boolean DrawEachCharactorMode
        {
            get { return m_DrawEachCharactorMode; }
            // The setter is internal, so code outside the assembly can read this mode but not
            // change it; it starts as false.
            internal set { m_DrawEachCharactorMode = value; }
        }

        /// <summary>
        /// 数値フィールドのみ生データでの表示かどうかを取得します。
        /// </summary>
        public Boolean DateTimeRawDataMode
        {
            get { return this.m_DateTimeRawDataMode; }
            // Like DrawEachCharactorMode, this starts as false and can be changed only from inside
            // the assembly.
            internal set { this.m_DateTimeRawDataMode = value; }
        }

        internal CDtDefaultProperty(
       CDtFieldPositionSetting i_TextFieldPositionSetting,
       CDtFieldPositionSetting i_ImageFieldPositionSetting,
       CDtFieldDecorationSetting i_FieldDecorationSetting,
        CDtTextFontSetting i_TextFontSetting,
      
       CDtTextPositionSetting i_TextPositionSetting,
       CDtImageSetting i_ImageSetting
            )

        {
            // All six settings are checked before any field is assigned, so a null argument leaves
            // no partly initialised object; the error message names the argument that was null.
            if (i_TextFieldPositionSetting == null)
            {
                throw new CDtArgumentException("i_TextFieldPositionSetting null", "VRL", MethodBase.GetCurrentMethod());
            }

            if (i_ImageFieldPositionSetting == null)
            {
                throw new CDtArgumentException("i_ImageFieldPositionSetting null", "VRL", MethodBase.GetCurrentMethod());
            }

            if (i_FieldDecorationSetting == null)
            {
                throw new CDtArgumentException("i_FieldDecorationSetting null", "VRL", MethodBase.GetCurrentMethod());
            }

            if (ReferenceEquals(i_TextFontSetting, null))
            {
                throw new CDtArgumentException("i_TextFontSetting null", "VRL", MethodBase.GetCurrentMethod());
            }

            if (i_TextPositionSetting == null)
            {
                throw new CDtArgumentException("i_TextPositionSetting null", "VRL", MethodBase.GetCurrentMethod());
            }

            if (i_ImageSetting == null)
            {
                throw new CDtArgumentException("i_ImageSetting null", "VRL", MethodBase.GetCurrentMethod());
            }
            // The references passed in are stored directly, so later changes made through the
            // caller's references show up through these properties.
            this.m_TextFieldPositionSetting = i_TextFieldPositionSetting;

            this.m_ImageFieldPositionSetting = i_ImageFieldPositionSetting;

            this.m_FieldDecorationSetting = i_FieldDecorationSetting;

            this.m_TextFontSetting = i_TextFontSetting;
            
            this.m_TextPositionSetting = i_TextPositionSetting;

            this.m_ImageSetting = i_ImageSetting;
        }

    }
}
