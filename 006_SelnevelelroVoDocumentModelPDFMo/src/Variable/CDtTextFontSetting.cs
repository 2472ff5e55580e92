/*
 * Holds a text field's font attributes and offers copying and comparison. The attributes are the
 * name, the size, the foreground as a string, and bold, italic, underline and strike-through
 * flags. The string setters keep both strings non-null, which lets IsSameSetting compare them with
 * plain != and lets ToString print them without checks. The copy constructor and Clone both go
 * through the seven-argument constructor, so every copy passes through the same setters and the
 * same normalisation. CDtGlyphData creates a default instance for each glyph.
 */
using System;

namespace Selnevel.elroVo.DocumentModel.PDFModel.Variable
{
    /// <summary>
    /// テキスト属性を保持するデータクラス
    /// </summary>
    public class CDtTextFontSetting
    {
        /// <summary>
        /// FontNameを取得/設定する
        /// </summary>
        private string m_FontName = "";
        /// <summary>
        /// Starts as an empty string, because the field initializer runs before any constructor
        /// body; even the default constructor therefore yields "".
        /// </summary>
        public string FontName
        {
            get
            {
                return m_FontName;
            }
            set
            {
                // Null is turned into an empty string, so FontName is never null; for example,
                // assigning null and then reading the property returns "".
                if (value == null)
                {
                    m_FontName = "";
                }
                else
                {
                    m_FontName = value;
                }
            }
        }

        /// <summary>
        /// フォントサイズを取得/設定する
        /// </summary>
        private double m_FontSize;
        public double FontSize
        {
            get
            {
                return m_FontSize;
            }
            set
            {
                // There is no range check, so zero, negative or NaN sizes are stored as given.
                m_FontSize = value;
            }
        }

        /// <summary>
        /// Foregroundを取得/設定する
        /// </summary>
        private string m_Foreground = "";
        public string Foreground
        {
            get
            {
                return m_Foreground;
            }
            set
            {
                // Unlike FontName, a null here is ignored and the previous value is kept, so
                // Foreground is never null but can hold an earlier value; for example, setting
                // "Red" and then null leaves "Red".
                if (value != null)
                {
                    m_Foreground = value;
                }
            }
        }

        /// <summary>
        /// Boldかどうかを取得/設定する
        /// </summary>
        private bool m_IsBold;
        public bool IsBold
        {
            get
            {
                return m_IsBold;
            }
            set
            {
                m_IsBold = value;
            }
        }

        /// <summary>
        /// Italicかどうかを取得/設定する
        /// </summary>
        private bool m_IsItaric;
        public bool IsItaric
        {
            get
            {
                return m_IsItaric;
            }
            set
            {
                m_IsItaric = value;
            }
        }

        /// <summary>
        /// UnderLineかどうかを取得/設定する
        /// </summary>
        private bool m_IsUnderLine;
        public bool IsUnderLine
        {
            get
            {
                return m_IsUnderLine;
            }
            set
            {
                m_IsUnderLine = value;
            }
        }

        /// <summary>
        /// Line throughかどうかを取得/設定する
        /// </summary>
        private bool m_IsStrikeThrough;
        public bool IsStrikeThrough
        {
            get
            {
                return m_IsStrikeThrough;
            }
            set
            {
                m_IsStrikeThrough = value;
            }
        }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtTextFontSetting()
        {
            try
            {
                // Leaves every attribute at its default: empty FontName and Foreground, FontSize 0
                // and all four flags false.
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_FontName">フォント名</param>
        /// <param name="i_FontSize">フォントサイズ</param>
        /// <param name="i_Foreground">前景色</param>
        /// <param name="i_IsBold">太字表示</param>
        /// <param name="i_IsItaric">斜体表示</param>
        /// <param name="i_IsUnderLine">下線表示</param>
        /// <param name="i_IsStrikeThrough">取消線表示</param>
        public CDtTextFontSetting(string i_FontName, double i_FontSize, string i_Foreground, bool i_IsBold, bool i_IsItaric, bool i_IsUnderLine, bool i_IsStrikeThrough)
        {
            try
            {
                // The arguments go through the property setters rather than the fields, so a null
                // i_FontName becomes "" and a null i_Foreground leaves the initial "" in place.
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6}", i_FontName, i_FontSize, i_Foreground, i_IsBold, i_IsItaric, i_IsUnderLine, i_IsStrikeThrough);
                this.FontName = i_FontName;
                this.FontSize = i_FontSize;
                this.Foreground = i_Foreground;
                this.IsBold = i_IsBold;
                this.IsItaric = i_IsItaric;
                this.IsUnderLine = i_IsUnderLine;
                this.IsStrikeThrough = i_IsStrikeThrough;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_TextFontSetting">TextFontSetting</param>
        public CDtTextFontSetting(CDtTextFontSetting i_TextFontSetting) : 
        this(
            i_TextFontSetting.FontName,
            i_TextFontSetting.FontSize,
            i_TextFontSetting.Foreground,
            i_TextFontSetting.IsBold,
            i_TextFontSetting.IsItaric,
            i_TextFontSetting.IsUnderLine,
            i_TextFontSetting.IsStrikeThrough
        )
        {
            try
            {
                // The chained seven-argument constructor has already run, including its own
                // LogFunctionStart/LogFunctionEnd pair, before this body starts. A null
                // i_TextFontSetting throws NullReferenceException while the arguments are read,
                // before either body runs.
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_TextFontSetting);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// インスタンスのデストラクタ
        /// </summary>
        ~CDtTextFontSetting()
        {
            try
            {
                // The finalizer does nothing beyond the LogFunctionStart and LogFunctionEnd calls.
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 文字フォント情報を複製します
        /// </summary>
        /// <returns>複製した文字フォント情報</returns>
        internal CDtTextFontSetting Clone()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
                // Copies through the copy constructor, and since every attribute is a value type
                // or an immutable string, the clone shares no mutable state with the original. The
                // return value is computed before the finally block runs LogFunctionEnd.
                return new CDtTextFontSetting(this);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 文字フォント情報が同等かどうかを判定する
        /// </summary>
        /// <param name="i_setting">判定する文字フォント情報</param>
        /// <returns>同等かどうか</returns>
        public bool IsSameSetting(CDtTextFontSetting i_setting)
        {
            // Starts false and becomes true only after every check passes, so each early return
            // reports false and the finally block logs the final value.
            bool IsSame = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_setting);
                // A null argument is rejected with ArgumentException instead of returning false,
                // and the finally block still logs Return = False.
                if (i_setting == null)
                {
                    throw new System.ArgumentException("i_setting is null");
                }

                // String comparison is ordinal and case-sensitive, so "Arial" and "arial" count as
                // different settings.
                if (i_setting.FontName != this.FontName)
                {
                    return IsSame;
                }

                // This is exact floating-point equality: 10.5 matches 10.5, but 10.5 and 10.50001
                // differ, and a NaN size never equals anything, itself included.
                if (i_setting.FontSize != this.FontSize)
                {
                    return IsSame;
                }
                // Foreground strings are also compared exactly, with no interpretation as colors.
                if (i_setting.Foreground != this.Foreground)
                {
                    return IsSame;
                }
                // The four style flags are checked together, so any single difference, such as
                // bold on only one side, makes the settings unequal.
                if (i_setting.IsBold != this.IsBold ||
                    i_setting.IsItaric != this.IsItaric ||
                    i_setting.IsUnderLine != this.IsUnderLine ||
                    i_setting.IsStrikeThrough != this.IsStrikeThrough)
                {
                    return IsSame;
                }

                IsSame = true;
                return IsSame;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Return = {0}", IsSame);
            }

        }

        /// <summary>
        /// デバッグ用文字列に変換する
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // Uses the current culture, so FontSize prints with the local decimal separator.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture,
                "FontName:{0} FontSize:{1}, Foreground:{2}, IsBold:{3}, IsItaric:{4}, IsUnderLine:{5}, IsStrikeThrough:{6}",
                FontName, FontSize, Foreground, IsBold, IsItaric, IsUnderLine, IsStrikeThrough);
        }
    }
}
