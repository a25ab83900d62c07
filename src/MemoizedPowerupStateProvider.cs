/*
 * Keeps powerup counts per type in memory. A type never set reads as 0, Add increases whatever Get
 * returns, and Consume takes one only while the count is not zero.
 */
using System.Collections.Generic;


public class MemoizedPowerupStateProvider : IPowerupStateProvider
{
    private Dictionary<PowerUpType, int>    m_powerups;

    public MemoizedPowerupStateProvider()
    {
        m_powerups = new Dictionary<PowerUpType, int>();
    }

    public int      Get( PowerUpType _type )
    {
        int total;
        if( !m_powerups.TryGetValue( _type, out total ) )
            return 0;

        return total;
    }

    public void     Set( PowerUpType _type, int _total )
    {
        m_powerups[ _type ] = _total;
    }

    public void     Add( PowerUpType _type, uint _num = 1 )
    {
        m_powerups[ _type ] = Get( _type ) + (int) _num;
    }

    /// <summary>
    /// Works through Get and Set: a count of 2 becomes 1 and returns true, while a count of 0, or a
    /// type never set, returns false and stays unchanged.
    /// </summary>
    public bool Consume( PowerUpType _type )
    {
        int total = Get( _type );
        if( total == 0 )
            return false;

        Set( _type, total - 1 );

        return true;
    }
}
