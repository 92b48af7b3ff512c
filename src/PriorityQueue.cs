using UnityEngine;
using System;
using System.Collections.Generic;

// Showing the PriorityQueue as a HEAP, using an array
// The node index at element [0] has a higher priority than all other nodes
// I learned most of the implementation from 
// http://visualgo.net/ds
//
// Notice how each parent seem to always be smaller? this can be stated in math as:
// i = element index
// Right child = 2i+2
// Left child = 2i+1
// eg:
// i = 0;
// Right child = 2(0)+2 = 2
// Left child = 2(0)+1 = 1
//
// i = 1;
// Right child = 2(1)+2 = 4
// Left child = 2(1)+1 = 3
//
//
// We can also use it to get the parent of node
//  i = element index
//  if(i<=0)
//      {return null}
//      var Parent = (i-1)/2
//
//  i = 6;
//  Parent = (6-1)/2 = 2
//  i = 5;
//  Parent = (5-1)/2 = 2
//  i = 4;
//  Parent = (4-1)/2 = 1
//  i = 3;
//  Parent = (3-1)/2 = 1
//  i = 2;
//  Parent = (2-1)/2 = 0
//  i = 1;
//  Parent = (1-1)/2 = 0
//  i = 0;
//  Parent = null

// T = Node type
// it is a generic class that can accept any data type defined using <T>
// IComparable allows us to add for example <Node> class, <int>, <string> datatypes for T.
public class PriorityQueue<T> 
        where T : IComparable<T>
{    
    // The heap is stored in a List used as an array
    List<T> data;

    // define the Priority que like an array
    public PriorityQueue()
    {
        data = new List<T>();
    }

    // For addition of node, we enqueue it, so it will search for its rightful place in the list/array
    public void Enqueue(T item)
    {        
        // add the item at the end of the list/array
        data.Add(item);

        // find its correct spot in the list, go through the whole list/array
        int ci = data.Count - 1; // child index; start at the end
        // Sift-up example: adding 1 to [2,5,3] puts it at index 3. It swaps with 5 at index 1,
        // then with 2 at index 0, giving [1,2,5,3].
        while (ci > 0)
        {
            int pi = (ci - 1)/2; // parent index (search formula in the Parent note above)
            
            // Find its parent, then compare if its actually lower. Else get out of the loop
            if (data[ci].CompareTo(data[pi]) >= 0) break; // child item is larger than (or equal) parent so we're done
            
            // Else its smaller, swap it out using a temp holder
            // SWAP STARTS HERE
            T tmp = data[ci]; data[ci] = data[pi]; data[pi] = tmp;
            
            // Jump to its parent index for iteration till base level
            ci = pi;

            // SWAP ENDS HERE
        }
    }

    /// <summary>
    /// Throws on an empty queue, because data[0] is read before any check. Items with equal
    /// priority do not come out in insertion order.
    /// </summary>
    public T Dequeue()
    {
        
        // assumes pq is not empty; up to caller to check
        // store the last index of the list/array
        int li = data.Count - 1;

        // create a temp holder for the node we need to swap out
        T frontItem = data[0];

        // set the data from li to [0] as a swapping action
        data[0] = data[li];

        // remove the item from the array
        data.RemoveAt(li);
        
        // With one item, li becomes -1, so the loop exits at once and the list is left empty.
        --li; // last index after removal
        int pi = 0; // parent index. start at front of pq

        // Run an index tracker from parent of list to the lowest node
        while (true)
        {
            int ci = pi * 2 + 1; // left child index of parent
            
            // once we get to base, break the while loop below, we dont want to access something that isnt there
            if (ci > li) break; // no children so done
            
            // Swapping with the smaller child keeps the new parent no larger than the other child.
            int rc = ci + 1; // right child
            
            // if there is a right child to check and if the right child value is smaller than left child
            if (rc <= li && data[rc].CompareTo(data[ci]) < 0) // if there is a rc (ci + 1), and it is smaller than left child, use rc instead
                ci = rc;

            // if the target value isnt greater than the children, it's not a swap since order is correct, get out
            if (data[pi].CompareTo(data[ci]) <= 0) break; // parent is smaller than (or equal to) smallest child so done
            
            // Else its greater, swap parent and child using a temp holder
            // SWAP STARTS HERE
            T tmp = data[pi]; data[pi] = data[ci]; data[ci] = tmp; // swap parent and child
            
            // set the target parent value the same as the child
            pi = ci;

            // SWAP ENDS HERE
        }

        // return the highest priority item
        return frontItem;
    }

    // This is like view the peek of queue stack
    // return the node at the top of priority
    public T Peek()
    {
        // Throws on an empty queue, like Dequeue.
        return data[0];
    }

    // returns the number in the list
    public int Count()
    {
        return data.Count;
    }

    /// <summary>
    /// This is the live list, so writing through it can break the order that IsConsistent checks.
    /// </summary>
    public List<T> Data
    {
        get {return data;}
    }

    // Builds up a string that visualizes the HEAP
    public override string ToString()
    {
        // Prints heap array order, not sorted order.
        string s = "";
        for (int i = 0; i < data.Count; i++)
            s += data[i].ToString() + " ";
        s += "count = " + data.Count;
        return s;
    }

    /// <summary>
    /// Checks every parent against both of its children in one pass, so it costs O(n).
    /// </summary>
    public bool IsConsistent()
    {
        // is the heap property invariant maintained?
        if (data.Count == 0) return true;
        int li = data.Count - 1; // last index
        for (int pi = 0; pi < data.Count; pi++) // each parent index
        {
            int lci = 2 * pi + 1; // left child index
            int rci = 2 * pi + 2; // right child index

            if (lci <= li && data[pi].CompareTo(data[lci]) > 0) return false; // if lc exists and parent is greater than it then bad.
            if (rci <= li && data[pi].CompareTo(data[rci]) > 0) return false; // check the right child too.
        }
        return true; // passed all checks
    }
}
