/*
 * Fixed-capacity FIFO buffer backed by a Queue, which keeps the newest items. When Count equals
 * the size, Write drops the oldest item before enqueueing. With size zero, that Dequeue runs on an
 * empty queue and throws.
 */
using System.Collections.Generic;

namespace Welrito.Mobile.CanvasComponents.SkiaScroller;

public class CircularBuffer<T>
{
    private readonly int _size;
    
    public Queue<T> Items { get; } = new();

    public CircularBuffer(int size)
    {
        _size = size;
    }

    public void Write(T value)
    {
        if (Items.Count == _size)
        {
            Items.Dequeue();
        }

        WriteInternal(value);
    }

    public void Clear()
    {
        Items.Clear();
    }
    
    private void WriteInternal(T value)
    {
        if (Items.Count != _size)
        {
            Items.Enqueue(value);
            return;
        }

        throw new System.InvalidOperationException("Cannot write to full buffer");
    }
}
