/*
 * Tallies powerup uses per type in memory: a type with no entry reads as 0, and AddUse adds _num,
 * default 1, to the current tally, creating the entry on first use.
 */
using System.Collections.Generic;


public class PowerUpUseStats : IReadOnlyPowerUpUseStats
{
    private Dictionary<PowerUpType, int>    m_uses;

    public PowerUpUseStats()
    {
        m_uses = new Dictionary<PowerUpType, int>();
    }

    public int      GetTotalUses( PowerUpType _type )
    {
        int total;
        if( !m_uses.TryGetValue( _type, out total ) )
            return 0;

        return total;
    }

    public void     AddUse( PowerUpType _type, uint _num = 1 )
    {
        m_uses[ _type ] = GetTotalUses( _type ) + (int) _num;
    }
}
