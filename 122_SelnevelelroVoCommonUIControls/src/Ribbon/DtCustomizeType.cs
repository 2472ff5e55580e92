using System;

namespace Selnevel.elroVo.CommonUI.Controls.Ribbon
{
    /// <summary>
    /// リボンコントロールのカスタマイズ可否を表すフラグ。
    /// Customize はリボンのカスタマイズダイアログ、QAT はクイックアクセスツールバーへの追加を許可します。
    /// </summary>
    [Flags]
    public enum DtCustomizeType
    {
        /// <summary>カスタマイズ不可</summary>
        None = 0,

        /// <summary>リボンのカスタマイズダイアログで扱える</summary>
        Customize = 1,

        /// <summary>クイックアクセスツールバーに追加できる</summary>
        QAT = 2,

        /// <summary>リボンのカスタマイズとクイックアクセスツールバーの両方</summary>
        CustomizeAndQAT = Customize | QAT,
    }
}
