/*
 * Finds the simple cycles in an undirected graph given as an edge list, using a depth-first search
 * from each edge endpoint. Both FindGraph overloads put the edges in the static graph field and
 * clear the static cycles list before searching. Each call therefore replaces the previous graph,
 * and the returned list is the same shared instance that the next call clears. findNewCycles does
 * the search, while normalize, invert and isNew keep each cycle once, whichever node or direction
 * it was found from.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace NetWorkX
{
    public class GraphCycleFinder : MonoBehaviour
    {
        /// <summary>
        /// test graph
        /// </summary>
        static int[,] graph = new int[,]
        {
            { 1, 2 }, { 1, 3 }, { 1, 4 }, { 2, 3 }, { 3, 4 },
            { 2, 6 }, { 4, 6 }, { 7, 8 }, { 8, 9 }, { 9, 7 }
        };

        /// <summary>
        /// Store cycles in a list of integer arrays
        /// </summary>
        public static List<int[]> cycles = new List<int[]>();


        void Start()
        {
        }

        /// <summary>
        /// Find all cycles in a graph given as an edge list
        /// graph[edge, 0]--graph[edge, 1]
        /// </summary>
        /// <param name="yourGraph"></param>
        /// <returns></returns>
        public static List<int[]> FindGraph(int[,] yourGraph)
        {
            graph = yourGraph;

            cycles.Clear();

            // Every endpoint of every edge starts a search, so a node with several edges is
            // searched from more than once; duplicates are filtered when cycles are added.
            for (int i = 0; i < graph.GetLength(0); i++)
            {
                for (int j = 0; j < graph.GetLength(1); j++)
                {
                    findNewCycles(new int[] { graph[i, j] });
                }
            }


            return cycles;
        }
        /// <summary>
        /// 检查所有闭环
        /// </summary>
        /// <param name="yourGraph"></param>
        /// <returns></returns>
        public static List<int[]> FindGraph(List<int[]> yourGraph)
        {
            // Each list entry becomes one edge from its first two values, so every entry needs at
            // least two elements.
            graph = new int[yourGraph.Count, 2];
            for (int i = 0; i < yourGraph.Count; i++)
            {
                graph[i, 0] = yourGraph[i][0];
                graph[i, 1] = yourGraph[i][1];
            }

            cycles.Clear();

            for (int i = 0; i < graph.GetLength(0); i++)
            {
                for (int j = 0; j < graph.GetLength(1); j++)
                {
                    findNewCycles(new int[] { graph[i, j] });
                }
            }


            return cycles;
        }
        /// <summary>
        /// The path is kept newest-first: path[0] is the node being extended and the last element
        /// is the start node. Each edge touching path[0], read in either direction, gives a
        /// neighbour x. An unvisited x is prepended and searched further, and an x equal to the
        /// start closes a cycle. Requiring more than two nodes stops an edge walked there and back,
        /// such as 1-2-1, from counting.
        /// </summary>
        static void findNewCycles(int[] path)
        {
            int n = path[0];
            int x;
            // sub is reused for every neighbour in this call; the recursive call only reads it,
            // and stored cycles are copies made by normalize.
            int[] sub = new int[path.Length + 1];

            for (int i = 0; i < graph.GetLength(0); i++)
            {
                for (int y = 0; y <= 1; y++)
                {
                    if (graph[i, y] == n)
                    {
                        x =graph[i, (y + 1) % 2];
                        if (!visited(x, path))
                        {
                            sub[0] = x;
                            Array.Copy(path, 0, sub, 1, path.Length);
                            findNewCycles(sub);
                        }
                        else if (path.Length > 2 && x == path[path.Length - 1])
                        {
                            // Trace on triangle 1-2-3 started at 1: path [3,2,1] closes back to 1
                            // and normalizes to [1,3,2], while its reverse normalizes to [1,2,3].
                            // Neither is stored yet, so [1,3,2] is added. When the loop is later
                            // found the other way as [1,2,3], its reverse [1,3,2] is already
                            // present, so it is skipped.
                            int[] p = normalize(path);
                            int[] inv = invert(p);
                            if (isNew(p) && isNew(inv))
                            {
                                cycles.Add(p);
                            }
                        }
                    }
                }
            }
        }

        static bool Equals(int[] a, int[] b)
        {
            // Index 0 is read before the lengths are compared, so both arrays must be non-empty.
            bool ret = (a[0] == b[0] && a.Length == b.Length);

            for (int i = 1; ret && i < a.Length; i++)
            {
                if (a[i] != b[i])
                {
                    ret = false;
                }
            }

            return ret;
        }

        /// <summary>
        /// invert graph (change direction)
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        static int[] invert(int[] path)
        {
            int[] p = new int[path.Length];

            for (int i = 0; i < path.Length; i++)
            {
                p[i] = path[path.Length - 1 - i];
            }

            // Reversing and then normalizing gives the form the same cycle takes when walked the
            // other way.
            return normalize(p);
        }

        /// <summary>
        /// rotate cycle path such that it begins with the smallest node
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        static int[] normalize(int[] path)
        {
            int[] p = new int[path.Length];
            int x = smallest(path);
            int n;

            Array.Copy(path, 0, p, 0, path.Length);

            // The path rotates left one step at a time; [3,2,1] becomes [2,1,3] and then [1,3,2].
            while (p[0] != x)
            {
                n = p[0];
                Array.Copy(p, 1, p, 0, p.Length - 1);
                p[p.Length - 1] = n;
            }

            return p;
        }

        static bool isNew(int[] path)
        {
            bool ret = true;
            foreach (int[] p in cycles)
            {
                if (Equals(p, path))
                {
                    ret = false;
                    break;
                }
            }
            return ret;
        }

        static int smallest(int[] path)
        {
            int min = path[0];

            foreach (int p in path)
            {
                if (p < min)
                    min = p;
            }

            return min;
        }
        static bool visited(int n, int[] path)
        {
            bool ret = false;
            foreach (int p in path)
            {
                if (p == n)
                {
                    ret = true;
                    break;
                }
            }

            return ret;
        }
    }
}
