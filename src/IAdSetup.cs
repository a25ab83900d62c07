/*
 * Lists every ad placement and every ad network manager to set up.
 */
using System.Collections.Generic;
using ValleRia.Ads;

public interface IAdSetup
{
    IEnumerable<AdPlacement> AllPlacements { get; }
    IEnumerable<AbstractAdNetworkMgr> AllManagers { get; }
}
