/*
 * Two enums whose members take implicit values counting up from 0.
 */
namespace SolbeRex.Model
{
    public enum TableType
    {
        CTT_Palette,
        CTT_RGB
    }

    public enum PageTypes
    {
        IDC_CT_PALETTE,
        IDC_CT_WINDOWS_RGB,
        IDC_CT_RGB
    }
}
