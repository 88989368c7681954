using System.Collections.Generic;
using System;

/// <summary>
/// Queue that orders items by an integer priority instead of insertion order.
/// </summary>
public interface IPriorityQueue<T>
{
    /// <summary> Gets the number of elements in the collection. </summary>
    int Count { get; }

    /// <summary> Adds an object to the end of the Queue. </summary>
    /// <param name="item"> The Object to add. </param>
    /// <param name="priority"> The priority of this node. </param>
    void Enqueue(T item, int priority);

    /// <summary> Removes and returns the object at the beginning of the Queue. </summary>
    /// <returns> The Object that is removed from the front of Queue. </returns>
    T Dequeue();
}
