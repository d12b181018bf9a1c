/*
 * Contract for a disposable, enumerable series of Bar values tied to a TimeFrame. It offers
 * indexed access, a time range, a version counter, appends, front insertion from a pooled chunk,
 * time lookup and a new-bar event.
 */
using PelraTro.Model;
using PelraTro.ObjectPool;

namespace PelraTro.Collections;

using System;
using System.Collections.Generic;

public interface IBarList : IEnumerable<Bar>, IDisposable
{
    int Count { get; }
    Bar this[int index] { get; }
    Bar Last { get; }
    TimeFrame TimeFrame { get; set; }

    DateTime TimeFrom { get; }
    DateTime TimeTo { get; }
    int Version { get; }
    void InsertRangeToBegin(ConcurrentArraySegment<Bar>.ArrayChunkWrapper bars, int count = 0);
    void Add(Bar bar);
    void Clear();

    void IncreaseVersion();

    int GetBarIndex(DateTime time);

    event Action<Bar, Bar?>? OnNewBar;
}
