/*
 * Storage behind a CircularBuffer: sized once by Initialize, indexed per slot, and exposing its
 * backing array and offset for bulk copies.
 */
namespace PelraTro.Collections;

using System;

public interface IBufferMemoryManager<T> : IDisposable
{
        void Initialize(int capacity);
        T this[int idx] { get; set; }
        T[] InnerArray { get; }
        int InnerArrayOffset { get; }
        void Clear();
}
