/*
 * Lists the kinds of browser window the program can open, as integer-backed enum values.
 */
namespace EvmeRa.WPF.Model
{
    public enum BrowserType
    {
        /// <summary>
        /// Numbering starts at 2, so ALWarehouse is 3 and AIRender is 15. Inserting a member shifts
        /// every value after it.
        /// </summary>
        Webform = 2,
        ALWarehouse,
        Trimble3DWarehouse,
        Showroom,
        ProjectStart,
        General,
        GoogleMaps_AskForProjectLocationVersion,
        GoogleMaps_GetTerrainImageVersion,
        GoogleMaps_GetTerrainElevationsVersion,
        GoogleMaps_AskForViewportVersion,
        GoogleMaps_ConvertZoomToBoundsVersion,
        GoogleMaps_SetHintTextVersion,
        GoogleMaps_SetTranslatedStringVersion,
        AIRender
    }
}
