/*
 * Filter parameter codes: eItemType is -1, eNone is 0, and the eCPV_ codes run from 101 to 104.
 */
namespace ALIpcClient_2026.FilterOptions
{
    public enum CommonParameters
    {
        eItemType = -1,

        eNone = 0,

        eCPV_Building = 101,
        eCPV_Floor = 102,
        eCPV_Style = 103,
        eCPV_Layer = 104,
    }
}
