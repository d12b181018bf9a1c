/*
 * Growable, disposable sequence of floats with indexed access, the last value and removal of the
 * last value.
 */
using System;

namespace SmartX.Controls.BranoRel.Analysis
{
    public interface IVector : IDisposable
    {
        int Count { get; }
        float Last { get; }

        float this[int index] { get; set; }

        bool Disposed { get; }

        void Add(float value);

        void RemoveLastValue();
    }
}
