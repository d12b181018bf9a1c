using System;
using System.Collections.Generic;

using PelraTro.ObjectPool;

namespace SmartX.Controls.BranoRel.Analysis
{
    /// <summary>
    /// Growable float series backed by a chunk from the shared pool. Count marks how much of the
    /// chunk is in use, and the indexer does not check index against Count. Dispose hands the chunk
    /// back.
    /// </summary>
    public class Vector : IVector, IDisposable
    {
        private ConcurrentArraySegment<float>.ArrayChunkWrapper vectorChunk;

        /// <summary>
        /// Объект, содержащий пул динамических массивов фиксированного размера. За создание динамических массивов нужной
        /// длины и возвращение их в пул отвечает объект пула.
        /// </summary>

        public Vector()
        {
            // Every new vector starts with a chunk of DefaultVectorCapacity elements.
            vectorChunk = ConcurrentArraySegmentManager<float>.Instance.GetArrayChunk(SmartX.Common.GlobalReadonlyProperties.DefaultVectorCapacity);            
        }
        #region IVector Members
        /// <summary>
        /// Колличество элементов вектора
        /// </summary>
        public int Count
        {
            get;
            private set;
        }
        /// <summary>
        /// Последний элемент вектора
        /// </summary>
        public float Last
        {
            get
            {
                // Assumes Count > 0. Last refers to the element at Count - 1.
                return vectorChunk[Count - 1];
            }
            set
            {
                vectorChunk[Count - 1] = value;
            }
        }
        /// <summary>
        /// Свойство позволяет получать доступ к элементам вектра по индексу
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public float this[int index]
        {
            get
            {
                return vectorChunk[index];
            }
            set
            {
                vectorChunk[index] = value;                
            }
        }
        /// <summary>
        /// Добавляет новый элемент в вектор
        /// </summary>
        /// <param name="value">значение добавляемого в вектор элемента</param>
        public void Add(float value)
        {
            // When the chunk is full its capacity doubles. For example, a chunk of 8 is replaced
            // by one of 16 and all 8 values are copied across.
            if (Count >= vectorChunk.Length)
            {
                ConcurrentArraySegment<float>.ArrayChunkWrapper newVectorChunk = 
                    ConcurrentArraySegmentManager<float>.Instance.GetArrayChunk(vectorChunk.Length*2);
                ConcurrentArraySegment<float>.ArrayChunkWrapper.CopyTo(vectorChunk, newVectorChunk, 0, 0, vectorChunk.Length);
                // The old chunk is released only after the copy, because it goes back to the pool
                // for reuse.
                vectorChunk.Dispose();
                vectorChunk = newVectorChunk;
            }

            // Writes at position Count, then increments Count.
            vectorChunk[Count++] = value;
        }
        /// <summary>
        /// Удаляет последний элемент вектора
        /// </summary>
        public void RemoveLastValue()
        {
            // Only Count shrinks, and the old value stays in the chunk until the next Add
            // overwrites it. On an empty vector this does nothing.
            if (Count > 0)
                Count--;
        }
        #endregion
        #region IDisposable Members
        /// <summary>
        /// Свойство возвращающее true если объект был Dispose
        /// </summary>
        public bool Disposed
        { get; private set; }
        /// <summary>
        /// Освабождает ресурсы занятые объектом
        /// </summary>
        public void Dispose()
        {
            // DisposeInternal runs first, while the chunk is still held, so overrides can still
            // read it.
            DisposeInternal();

            if (vectorChunk != null)
            {
                vectorChunk.Dispose();
            }
            // Setting the field to null stops a second Dispose from returning the chunk again.
            vectorChunk = null;

            Disposed = true;
        }

        /// <summary>
        /// Освабождает ресурсы занятые объектом
        /// </summary>
        public virtual void DisposeInternal()
        { 
        }
        #endregion
    }
}
