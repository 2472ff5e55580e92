/*
 * Contract that classifies one file path as a DtImportCheckResult.
 */
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.CommonUI.FileSortDialog
{
	public interface IDtDataImportChecker
	{
		DtImportCheckResult CheckFile(string i_checkFile);
	}
}
