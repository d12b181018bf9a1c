/*
 * Keeps one fixed-capacity CircularBuffer of Trade values per security name, plus a registration
 * count for each. RegisterSecurity creates the buffer on first registration and only counts later
 * ones. UnregisterSecurity decrements the count, clamps it at zero and empties the buffer at zero,
 * but leaves the buffer in place. Add routes each tick by its security_name.
 */
using System.Diagnostics;
using PelteTra;

namespace PelraTro.Collections;

using System;
using System.Collections.Generic;
using System.Linq;

class TickCollection
{
    private readonly Dictionary<string, CircularBuffer<Trade>> ticksMap;
    private readonly Dictionary<string, int> subscribersCountMap;
    private readonly int bufferCapacity;

    internal TickCollection(int bufferCapacity)
    {
        this.bufferCapacity = bufferCapacity;
        ticksMap = new Dictionary<string, CircularBuffer<Trade>>();
        subscribersCountMap = new Dictionary<string, int>();
    }

    internal void Add(Trade tick)
    {
        // Throws KeyNotFoundException for a security never registered; once the buffer is full the
        // oldest tick is evicted and discarded.
        ticksMap[tick.security_name].Add(tick, out var _);
    }

    internal void Clear()
    {
        var keys = ticksMap.Keys.ToList();
        foreach (var key in keys)
        {
            ticksMap[key].Clear();
        }

        // All counts drop to zero, but the keys and buffers stay.
        var subKeys = subscribersCountMap.Keys.ToList();
        foreach (var key in subKeys)
        {
            subscribersCountMap[key] = 0;
        }
    }

    /// <summary>
    /// Returns the live buffer rather than a copy, so an enumeration throws if a tick is added
    /// meanwhile.
    /// </summary>
    internal IEnumerable<Trade> SelectTicks(string symbol)
    {
        if(ticksMap.ContainsKey(symbol))
            return ticksMap[symbol];
        Trace.TraceError("SelectTicks() for not subscribed security {0}", symbol);
        return Enumerable.Empty<Trade>();
    }

    public void RegisterSecurity(string security)
    {
        if (ticksMap.ContainsKey(security))
        {
            subscribersCountMap[security]++;
        }
        else
        {
            ticksMap[security] = new CircularBuffer<Trade>(bufferCapacity, new ArrayBufferMemoryManager<Trade>());
            subscribersCountMap[security] = 1;
        }
    }

    public void UnregisterSecurity(string security)
    {
        if(!subscribersCountMap.ContainsKey(security))
        {
            Trace.TraceError("UnregisterSecurity() for not subscribed security {0}", security);
            return;
        }

        var count = subscribersCountMap[security] - 1;
        if(count < 0)
            Trace.TraceError("UnregisterSecurity() calls more than RegisterSecurity() for {0}", security);
        count = Math.Max(0, count);
        // The buffer stays in the map, so later Add calls for this security still store ticks.
        if (count == 0)
        {
            ticksMap[security].Clear();
        }
        subscribersCountMap[security] = count;
    }
}
