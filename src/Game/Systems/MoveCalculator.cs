/*
 * Finds the fewest moves that visit every target position by breadth-first search. Each node holds
 * a position, its parent and its own copy of which targets have been hit. Each pass dequeues the
 * oldest node and enqueues one clockwise and one counterclockwise step per tooth value. The search
 * ends at the first dequeued node that has hit every target, or after 75000 expanded passes, and
 * returns that node's depth.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Game.Systems
{
    public class MoveCalculator
    {
        public class Node
        {
            public Node parent = null;
            public int CurPosition = 0;
            public bool[] targetsHit;
            public Node(int position, bool[] SourceTargetsHit)
            {
                CurPosition = position;
                parent = null;

                // Copies the flags so sibling nodes expanded from the same parent record their
                // hits independently.
                targetsHit = new bool[SourceTargetsHit.Length];
                System.Array.Copy(SourceTargetsHit, targetsHit, SourceTargetsHit.Length);
            }

            public int numHits
            {
                get
                {
                    int total = 0;
                    for (int i = 0; i < targetsHit.Length; ++i)
                    {
                        if (targetsHit[i])
                        {
                            ++total;
                        }
                    }
                    return total;
                }
            }

            /// <summary>
            /// Marks every index whose target equals the current position, so duplicate entries in
            /// targets are all marked by one visit.
            /// </summary>
            public void TargetCheck(int[] targets)
            {
                for (int i = 0; i < targets.Length; ++i)
                {
                    if (CurPosition == targets[i])
                    {
                        targetsHit[i] = true;
                    }
                }
            }
        }
        public MoveCalculator()
        {
        }
        public static int CalculateMoves(int[] targets, int[] teeth)
        {
            List<Node> list = new List<Node>();
            list.Add(new Node(0, new bool[targets.Length]));
            list[0].TargetCheck(targets);

            int numPasses = 0;
            int mostHitsToDate = 0;
            Node rootNode;
            int currentNumHits = 0;

            do
            {
                // Taking from the front makes the list a FIFO queue, so nodes come out in order of
                // depth.
                rootNode = list[0];
                list.RemoveAt(0);

                currentNumHits = rootNode.numHits;
                // Prunes nodes two or more hits behind the best so far: with a best of 3, a node
                // with 1 hit is dropped and one with 2 is expanded. The continue jumps to the loop
                // test, so a dropped node does not add to numPasses.
                if (currentNumHits > mostHitsToDate)
                {
                    mostHitsToDate = currentNumHits;
                }
                else if (currentNumHits < mostHitsToDate - 1)
                {
                    continue;
                }

                for (int i = 0; i < teeth.Length; i++)
                {
                    // Check clockwise
                    int newPos = rootNode.CurPosition + teeth[i];
                    // Position 60 with a tooth of 10 gives 70, stored as 5; counterclockwise
                    // below, 3 minus 10 gives -7, stored as 58.
                    if (newPos > 65) newPos -= 65;
                    // Skips a step that would land on the expanding node's parent position.
                    if (rootNode.parent == null || rootNode.parent.CurPosition != newPos)
                    {
                        // this move is not backwards on its parent, so add it to the list.
                        Node newNode = new Node(newPos, rootNode.targetsHit);
                        newNode.parent = rootNode;
                        newNode.TargetCheck(targets);
						list.Add(newNode);
                    }

                    // Check counterclockwise
                    newPos = rootNode.CurPosition - teeth[i];
                    if (newPos < 0) newPos += 65;
                    if (rootNode.parent == null || rootNode.parent.CurPosition != newPos)
                    {
                        Node newNode = new Node(newPos, rootNode.targetsHit);
                        newNode.parent = rootNode;
                        newNode.TargetCheck(targets);
                        list.Add(newNode);
                    }
                }

                ++numPasses;
                // On breaking, the depth of the last dequeued node is returned even if it has not
                // hit every target.
                if (numPasses > 75000)
                {
                    Debug.Log("passes exceeded");
                    break;
                }
            }
            while (currentNumHits != targets.Length); // we want all the targets accounted to trace the path.


            // Trace the best path back to the root parent
            Node n = rootNode;
            int count = 0;
            while (n != null)
            {
                Debug.Log("cur position " + n.CurPosition);
                n = n.parent;
                ++count;
            }
            Debug.Log("amount of passes " + numPasses);
            // The start node adds one to count, so subtracting one gives the number of moves. With
            // no targets the start node already ends the loop, and 0 is returned.
            return count-1;
        }
    }
}
