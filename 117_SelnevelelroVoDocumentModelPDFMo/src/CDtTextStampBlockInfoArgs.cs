/*
 * Collects the inputs for building one text stamp block: font settings, text, alignment, line
 * spacing, and flags for separator and validity. The constructor fills in defaults, and Clone
 * builds a copy whose font settings and text are new objects.
 */
using System;
using System.Globalization;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// スタンプ情報ブロック生成時のパラメータを保持するクラスです。。
    /// </summary>
    public class CDtTextStampBlockInfoArgs
    {
        /// <summary>
        /// フォント設定情報を参照または設定を行います。
        /// </summary>
        /// <value>フォント設定情報 <see cref="CDtPDFFontSettings"/></value>
        public CDtPDFFontSettings FontSettings { get; set; }

        /// <summary>
        /// 文字列を参照または設定を行います。
        /// </summary>
        /// <remarks>NULL禁止</remarks>
        /// <value>文字列</value>
        public string Text { get; set; }

        /// <summary>
        /// 配置情報を参照または設定を行います。
        /// </summary>
        /// <value>DtTextStampAlignment列挙 <see cref="DtTextStampAlignment"/></value>
        public DtTextStampAlignment Alignment { get; set; }

        /// <summary>
        /// 行送り間隔を参照または設定を行います。
        /// </summary>
        /// <value>行送り間隔</value>
        public double LineSpacing { get; set; }

        /// <summary>
        /// スタンプ情報ブロックが文字列の場合はFalseを、
        /// セパレータの場合はTrueを参照または設定を行います。
        /// </summary>
        /// <value>false：文字列 true：セパレータ</value>
        public Boolean IsSeparator { get; set; }

        /// <summary>
        /// スタンプ情報ブロックが有効か無効かを参照または設定を行います。
        /// </summary>
        /// <value>false：無効 true：有効</value> 
        public Boolean IsValid { get; set; }

        /// <summary>
        /// インスタンスの初期化を行う
        /// </summary>
        public CDtTextStampBlockInfoArgs()
        {
            // Defaults: no font settings, empty text, no alignment, zero spacing, a text block
            // rather than a separator, and valid.
            this.FontSettings = null;
            this.Text = string.Empty;
            this.Alignment = DtTextStampAlignment.None;
            this.LineSpacing = 0;
            this.IsSeparator = false;
            this.IsValid = true;
        }

        /// <summary>
        /// 現在のインスタンスのシャローコピーを作成する。
        /// </summary>
        /// <returns>新規に作成されたシャローコピーオブジェクト</returns>
        public CDtTextStampBlockInfoArgs Clone()
        {
            // Starting from a fresh instance means any field left uncopied keeps the constructor
            // default.
            CDtTextStampBlockInfoArgs copy = new CDtTextStampBlockInfoArgs();

            copy.Alignment = this.Alignment;
            copy.IsSeparator = this.IsSeparator;

            if (this.FontSettings != null)
            {
                // The copy gets its own clone of the settings rather than this reference; null
                // settings stay null.
                copy.FontSettings = this.FontSettings.Clone();
            }

            // When Text is null the copy keeps its default empty string, so a null text comes back
            // as "" in the clone.
            if (Text != null)
            {
                // string.Copy yields a new string instance with the same characters.
                copy.Text = string.Copy(this.Text);
            }

            // LineSpacing and IsValid must be copied as well, or the clone would fall back to 0
            // and true.
            copy.LineSpacing = this.LineSpacing;
            copy.IsValid = this.IsValid;

            return copy;
        }

        /// <summary>
        /// フォーマットした文字列を返します。
        /// 
        /// 引数：なし
        /// 戻り値：フォーマットした文字列
        /// 
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Base prints the type's full name; FontSettings prints whatever its ToString gives,
            // and null prints as nothing.
            StringBuilder outputText = new StringBuilder();
            outputText.AppendFormat(
                CultureInfo.CurrentCulture,
                "Base: {0}",
                base.ToString());
            outputText.AppendFormat(
                CultureInfo.CurrentCulture,
                ", FontSettings: {0}",
                FontSettings);
            outputText.AppendFormat(
                CultureInfo.CurrentCulture,
                ", Text: {0}",
                Text);
            outputText.AppendFormat(
                CultureInfo.CurrentCulture,
                ", Alignment: {0}",
                Alignment);
            outputText.AppendFormat(
                CultureInfo.CurrentCulture,
                ", LineSpacing: {0}",
                LineSpacing);
            outputText.AppendFormat(
                CultureInfo.CurrentCulture,
                ", IsSeparator: {0}",
                IsSeparator);
            outputText.AppendFormat(
                CultureInfo.CurrentCulture,
                ", IsValid: {0}",
                IsValid);
            return outputText.ToString();
        }
    }
}
