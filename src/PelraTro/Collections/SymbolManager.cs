/*
 * A thin facade over one TickCollection whose per-security buffers all get the capacity given
 * here; every call passes straight through. AddTick for a security that was never registered
 * throws, because TickCollection.Add indexes its dictionary directly.
 */
using PelteTra;

namespace PelraTro.Collections;

using System.Collections.Generic;

public class SymbolManager
{
    private readonly TickCollection ticks;

    public SymbolManager(int tickBufferCapacity)
    {
        this.ticks = new TickCollection(tickBufferCapacity);
    }
    public void RegisterSecurity(string security)
    {
        ticks.RegisterSecurity(security);
    }

    public void UnregisterSecurity(string security)
    {
        ticks.UnregisterSecurity(security);
    }

    public void AddTick(Trade tick)
    {
        ticks.Add(tick);
    }

    public IEnumerable<Trade> SelectTicks(string symbol)
    {
        return ticks.SelectTicks(symbol);
    }

    public void ClearTicks()
    {
        ticks.Clear();
    }
}
