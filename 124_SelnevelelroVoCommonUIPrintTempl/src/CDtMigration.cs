/*
 * Holds one shared constant, the identifier string for the print template setting.
 */
namespace Selnevel.elroVo.CommonUI.PrintTemplateDialog
{
    public static class CDtMigration
    {
        public const string SETTING_ID_PRINT_TEMPLATE = "PrintTemplate";
    }
}
