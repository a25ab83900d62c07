/*
 * Event IDs for the store interface: turning loading gears on or off and refreshing all elements.
 */
using ValleRia.AppStores;

public static class StoreConsts
{
	public const string EVENT_ID_ENABLE_LOADING_GEARS = "EnableLoadingGears";
    public const string EVENT_ID_DISABLE_LOADING_GEARS = "DisableLoadingGears";
    public const string EVENT_ID_UPDATE_ALL_ELEMENTS = "UpdateAllElements";
}
