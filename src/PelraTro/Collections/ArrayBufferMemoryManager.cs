namespace PelraTro.Collections;

/// <summary>
/// Plain array storage for CircularBuffer; the data starts at offset 0.
/// </summary>
public class ArrayBufferMemoryManager<T> : IBufferMemoryManager<T>
{
    private T[] array = new T[0];

    public void Initialize(int capacity)
    {
        array = new T[capacity];
    }

    public T this[int idx]
    {
        get => array[idx];
        set => array[idx] = value;
    }

    public T[] InnerArray => array;
    public int InnerArrayOffset => 0;

    public void Clear()
    {
        System.Array.Clear(array, 0, array.Length);
    }

    public void Dispose()
    {
        array = new T[0];
    }
}
