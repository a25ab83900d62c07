/*
 * Combines several stats sources into one read-only view, recomputing every value on each read, so
 * the results always follow the sources' current state. Counts are summed, maxima are taken across
 * sources, per-size line tallies are merged by key, and the cluster properties pick one source's
 * value instead of merging.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ValleRia.Collections;

public class CombinedAppStats : IReadOnlyAppStats, IReadOnlyGameStats
{
    private List<IReadOnlyAppStats>     m_stats;

    public CombinedAppStats( params IReadOnlyAppStats[] _stats )
    {
        // The params array is copied, so replacing its elements later doesn't change this object.
        m_stats = _stats.ToList();
    }


    /// <summary>
    /// Summing an empty list gives 0, so with no sources each count reads as zero.
    /// </summary>
    public int      BlocksPlaced        { get { return m_stats.ConvertAll( item => item.BlocksPlaced ).Sum(); } }
    public int      BlockRotations      { get { return m_stats.ConvertAll( item => item.BlockRotations ).Sum(); } }
    public int      LinesRemoved        { get { return m_stats.ConvertAll( item => item.LinesRemoved ).Sum(); } }
    public int      TilesRemoved        { get { return m_stats.ConvertAll( item => item.TilesRemoved ).Sum(); } }
    public IDictionary<int, int>    LinesRemovedAtOnce
    {
        get
        {
            // Tallies are added key by key, for example {2:3} and {2:1, 4:1} merge to {2:4, 4:1}.
            // A new dictionary is built on every read.
            var _data = new Dictionary<int, int>();
            foreach( var item in m_stats )
            {
                foreach( var entry in item.LinesRemovedAtOnce )
                {
                    if( !_data.ContainsKey( entry.Key ) )
                        _data[ entry.Key ] = 0;

                    _data[ entry.Key ] += entry.Value;
                }
            }

            return _data;
        }
    }

    public int      MaxLinesRemovedAtOnce   { get { return m_stats.ConvertAll( item => item.MaxLinesRemovedAtOnce ).Max(); } }
    public int      MaxTimesBlockRotated    { get { return m_stats.ConvertAll( item => item.MaxTimesBlockRotated ).Max(); } }

    /// <summary>
    /// Returns one source's whole list, not a merge. Sources with entries come before empty ones,
    /// then the larger maximum Size wins, then the larger sum of the first four sizes in stored
    /// order. For example, [5,3] against [5,2,2] ties at 5, but 8 loses to 9, so [5,2,2] is
    /// returned.
    /// </summary>
    public IList<ClusterSize>    LargestClustersAtOnce
    { 
        get
        {
            var _largestAtOncePerClient = m_stats.ConvertAll( item => item.LargestClustersAtOnce.ToList() ).ToList();

            // With no sources there is nothing to sort, so an empty list is returned.
            if( _largestAtOncePerClient.Count < 1 )
                return new List<ClusterSize>();

            // Sort by largest, and then by sum total.
            _largestAtOncePerClient.Sort( ( _listA, _listB ) => {

                var sizesA  = _listA.ConvertAll( item => item.Size );
                var sizesB  = _listB.ConvertAll( item => item.Size );

                if( sizesA.Count + sizesB.Count == 0 )
                    return 0;

                if( sizesA.Count == 0 || sizesB.Count == 0 )
                    return sizesA.Count > sizesB.Count ? -1 : 1;

                int maxA    = sizesA.Max();
                int maxB    = sizesB.Max();

                if( maxA != maxB )
                    return maxA > maxB ? -1 : 1;

                // Take(4) follows each list's stored order, so the sum is the first four sizes,
                // not necessarily the four largest.
                int  sumTopA    = sizesA.Take( 4 ).Sum();
                int  sumTopB    = sizesB.Take( 4 ).Sum();

                if( sumTopA == sumTopB )
                    return 0;

                return sumTopA > sumTopB ? -1 : 1;
            } );

            return _largestAtOncePerClient[ 0 ];   
        }
    }

    public ClusterSize  LargestLosingCluster    
    { 
        get 
        { 
            // Takes the losing cluster with the largest Size; OrderByDescending is stable, so a
            // tie goes to the earlier source, and no sources gives the type's default.
            return m_stats.ConvertAll( item => item.LargestLosingCluster )
                          .OrderByDescending( item => item.Size )
                          .FirstOrDefault();
        } 
    }

    public int      GamesPlayed         { get { return m_stats.ConvertAll( item => item.GamesPlayed ).Sum(); } }

    public override string ToString()
    {
        return string.Format( "[GameStats: BlocksPlaced={0}, LinesRemoved={1}, TilesRemoved={2}, MaxLinesRemovedAtOnce={3}, MaxTimesBlockRotated={4}, LargestClustersAtOnce={5}, LosingCluster={6} ## GamesPlayed={7}",
                              BlocksPlaced, LinesRemoved, TilesRemoved, MaxLinesRemovedAtOnce, MaxTimesBlockRotated, LargestClustersAtOnce.Dump(), LargestLosingCluster, GamesPlayed );
    }
}
