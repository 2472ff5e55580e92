namespace Selnevel.elroVo.Editor.Variable.VariableLib.Field
{
	/// <summary>テキストフィールドの解析を担うクラス</summary>
	internal class CDtTextFieldAnalyzer
	{
    }
}
