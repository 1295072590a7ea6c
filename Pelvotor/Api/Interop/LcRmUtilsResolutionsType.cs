namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// The level at which a click selects (see LcRmUtils.GetSelectionResolution), from the whole
    /// file down to single geometry.
    /// </summary>
    public enum LcRmUtilsResolutionsType
    {
        LC_RMUTILS_RESOLUTIONS_TYPE_FILE,
        LC_RMUTILS_RESOLUTIONS_TYPE_LAYER,
        LC_RMUTILS_RESOLUTIONS_TYPE_FIRSTITEM,
        LC_RMUTILS_RESOLUTIONS_TYPE_LASTUNIQUE,
        LC_RMUTILS_RESOLUTIONS_TYPE_LASTITEM,
        LC_RMUTILS_RESOLUTIONS_TYPE_GEOM
    }
}
