/*
 * Computes a set of base cycles for an undirected graph given as rows of point-ID pairs, using the
 * on-screen 2D positions of those points to reduce overlapping cycles. FindBaseGraph resets the
 * static working lists and builds a spanning forest with SearchTree. It then turns every line left
 * out of that forest into one closed path through GraphCycleFinder. getBaseGraph shrinks each path
 * by XORing it with paths it geometrically encloses, largest first, using Make2D positions keyed
 * "P" plus the ID. All working state is static and rebuilt on each call, so calls must not
 * overlap, and every point ID needs an entry in Make2D's pointDic.
 */
using System.Collections.Generic;
using UnityEngine;

namespace NetWorkX
{
    public class BaseLine_Algorithm : MonoBehaviour
    {

        //输入图的结构
        static int[,] graph = {
         {1,2 }, {1, 3 },  {1, 4 },
        {2, 3 }, {3, 4 }, {2, 6 },
        {4, 6 }, {7, 8 },
          {8, 9 }, {9, 7 },
    };

        //--------------------作用：生成符合规则的路径才会画----------------------------

        //保存所有的点
        static int[] allPoints;
        //保存正在访问的点
        static List<int[]> visitedPoints=new List<int[]>();

        //保存没有画的线
        static List<int[]> leaveLines=new List<int[]>();
        
        //保存基础的画图路径
        static List<int[]> basePath=new List<int[]>();
        //保存树形算法读书
        static string tree;
        //保存生成的树形路径
        static List<int[]> treePath = new List<int[]>();
        //保存当前生成的路径pointID
        static List<int> curPath=new List<int>();
        void Start()
        {
        }

        /// <summary>
        /// Returns one path per line outside the spanning forest, each as an ordered array of point
        /// IDs. The given graph replaces the static one, and only its first two columns are read as
        /// a line.
        /// </summary>
        public static List<int[]>  FindBaseGraph(int[,] yourGraph)
        {
            treePath = new List<int[]>() ;
            curPath = new List<int>();

            visitedPoints = new List<int[]>();
            leaveLines = new List<int[]>();
            basePath = new List<int[]>();
            //替换图
            graph = yourGraph;
            //寻找图中的所有点
            allPoints = findAllPoint(graph);
            string pointsStr = string.Empty;
            for (int i = 0; i < allPoints.Length; i++)
            {
                pointsStr += allPoints[i] + "--";
            }

            // Each pass grows a tree from the first point not yet on any forest line, so each
            // disconnected part gets its own tree; -1 means every point is covered and ends the
            // loop. For the default graph, the tree from 1 takes 1-2, 1-3, 1-4 and 2-6, and the
            // tree from 7 takes 7-8 and 9-7.
            while (!findFinish(curPath, allPoints))
            {
                //寻找还没被访问的点
                int foundTag = notFoundPoint(treePath, allPoints);
                if (foundTag == -1)
                {
                    break;
                }
                SearchTree(foundTag, graph, allPoints);
            }


            //实例化没有访问的线路
            leaveLines = findLeaveLines(treePath, graph);
            //-==============根据没有访问的线路，和已访问的路径，可以生成多个封闭的路径
            basePath = new List<int[]>();
            //存储每一个寻找到的路径
            for (int i = 0; i < leaveLines.Count; i++)
            {
                // Each line gets a fresh copy of the forest plus only that line, so the search
                // sees a single closed loop, such as 2-3 with 1-2 and 1-3. Only the first result
                // is kept.
                List<int[]> tempPath = new List<int[]>(treePath);
                tempPath.Add(leaveLines[i]);
                List<int[]> foundGraph = NetWorkX.GraphCycleFinder.FindGraph(tempPath);
                basePath.Add(foundGraph[0]);
            }

            basePath=getBaseGraph(basePath);
            return basePath;
        }
        /// <summary>
        /// 根据排序后的所有路径，去寻找基础路径
        /// </summary>
        /// <param name="pathList"></param>
        /// <returns></returns>
        private static List<int[]> getBaseGraph(List<int[]> pathList)
        {
            // Each path is reduced on its own against the whole unreduced list, so the output has
            // as many paths as the input, in the same order.
            List<int[]> baseGraph = new List<int[]>();
            for (int i = 0; i < pathList.Count; i++)
            {
                int[] curPoint = findMinPath(pathList[i], pathList);
                baseGraph.Add(curPoint);

            }
            return baseGraph;
        }

        /// <summary>
        /// 传递自己和其它圈进行对比，及异驱操作
        /// </summary>
        /// <param name="curPath"></param>
        /// <param name="pathList"></param>
        /// <returns></returns>
        private static int[] findMinPath(int[] curPath, List<int[]> pathList)
        {
            //获取比当前路径大的路径列表
            List<int[]> containList = new List<int[]>();
            // contain is false for a path against itself, so a path never XORs with itself.
            for (int i = 0; i < pathList.Count; i++)
            {
                if (contain(curPath, pathList[i]))
                {
                    containList.Add(pathList[i]);
                }
            }
            //然后将已经搜到的路径按照面积排序
            if (containList.Count==0)
            {
                return curPath;
            }
            // Largest area first, so the widest enclosed loop is removed before smaller ones.
            containList = AllSorts_B2S(containList);

            // After each XOR, later candidates are tested against the shrunk path rather than the
            // original. For example, path 1-2-3-4 with enclosed 1-2-3 becomes 1-3-4.
            for (int i=0;i< containList.Count;i++)
            {
                if (contain(curPath, containList[i]))
                {
                    //取亦或
                    curPath = XOR(curPath, containList[i]);
                }
            }



            return curPath;
        }
        /// <summary>
        /// //判断传递的路径是否在另一个路径中，
        /// </summary>
        /// <param name="curPath"></param>
        /// <param name="otherPath"></param>
        /// <returns></returns>
        private static bool contain(int[] curPath, int[] otherPath)
        {
            // True when four things hold: every point of otherPath not on curPath lies inside
            // curPath's polygon, at least one point is shared, and the two are not the same point
            // set of equal length. For example, 1-2-3 counts as enclosed by 1-2-3-4, since all its
            // points are shared and the lengths differ.
            List<int> curListPath = new List<int>();
            List<int> othListPath = new List<int>();
            for (int i=0;i< curPath.Length; i++)
            {
                if (!curListPath.Contains(curPath[i]))
                {
                    curListPath.Add(curPath[i]);
                }
            }


            for (int i = 0; i < otherPath.Length; i++)
            {
                if (!othListPath.Contains(otherPath[i]))
                {
                    othListPath.Add(otherPath[i]);
                }
            }
            //数组转换成vector2
            Vector2[] points = new Vector2[curPath.Length];
            for (int i = 0; i < curPath.Length; i++)
            {
                // points holds curPath's positions in path order and forms the polygon for the
                // inside test.
                points[i] = Make2D.m_Instance.pointDic["P" + curPath[i]].GetComponent<RectTransform>().anchoredPosition;
            }
            //记录匹配的次数，如果等于另一个路径除了自己的点数，则说明此处环被包含了另一个路径环之中
            int couVisited = 0;
            //逐个判断
            for (int i = 0; i < otherPath.Length; i++)
            {
                //当前点是否在自己路径点数组上
                bool curOtherPointInMyPath=false;
                for (int k=0;k< curPath.Length; k++)
                {
                    if (otherPath[i] == curPath[k])
                    {
                        curOtherPointInMyPath = true;
                        break;
                    }
                }

                if (!curOtherPointInMyPath)
                {

                    if (couVisited >= otherPath.Length-1)
                    {
                        //存在一个点需要判断
                        return false;
                    }
                    //如果当前点不在另外一条路径的线上，就需要判断当前线路是否在自己的范围中
                    Vector2 moreInPoint = Make2D.m_Instance.pointDic["P" + otherPath[i]].GetComponent<RectTransform>().anchoredPosition;
                    
                    // The inside test uses anchored UI positions, so the result depends on how
                    // Make2D laid the points out, not on the graph alone.
                    if (TriangleSubdivisionForArea.IsPointInPolygon(moreInPoint, points))
                    {
                        curOtherPointInMyPath = true;
                    }
                    else
                    {
                        //点不在范围内，不需要异驱操作，直接返回
                        return false;
                    }
                    couVisited += 1;
                }

            }

            //如果当前路径和另一个路径长度一致，且没有点需要判断则说明该路径不需要进行异驱操作
            if (curPath.Length==otherPath.Length&& couVisited == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 异驱操作
        /// </summary>
        /// <param name="curPath"></param>
        /// <param name="otherPath"></param>
        /// <returns></returns>
        private static int[] XOR(int[] curPath,int[] otherPath)
        {
            // Lines found in both paths, in either direction, are dropped, and the rest form the
            // result. XOR of 1-3-4 and 1-2-3-4 drops 3-4 and 4-1 and keeps 1-3, 1-2 and 2-3.
            // GraphCycleFinder closes these into a path, and only its first result is returned.
            List<int[]> xorList = new List<int[]>();
            int[] curpa = normalize(curPath);
            int[] othpa = normalize(otherPath);
            List<int[]> lines1 = new List<int[]>();
            List<int[]> lines2 = new List<int[]>();

            
            //获取当前线路每条线的配置
            for (int k=0;k<curpa.Length;k++)
            {
                // Each path is treated as closed, so the last point links back to the first.
                int[] line = new int[2];
                if (k+1 < curpa.Length)
                {
                    line[0] = curpa[k];
                    line[1] = curpa[k + 1];
                }
                else
                {
                    line[0] = curpa[k];
                    line[1] = curpa[0];
                }
                lines1.Add(line);
            }
            //获取其它线路每条线的配置
            for (int l = 0; l < othpa.Length; l++)
            {
                int[] line = new int[2];
                if (l + 1 < othpa.Length)
                {
                    line[0] = othpa[l];
                    line[1] = othpa[l + 1];
                }
                else
                {
                    line[0] = othpa[l];
                    line[1] = othpa[0];
                }
                lines2.Add(line);
            }

            for (int i = 0; i < lines1.Count; i++)
            {
                bool isAdd = true;
                for (int j = 0; j < lines2.Count; j++)
                {
                    if (lines1[i][0] == lines2[j][0] && lines1[i][1] == lines2[j][1])
                    {

                        isAdd = false;
                        break;
                    }
                    else if(lines1[i][0] == lines2[j][1] && lines1[i][1] == lines2[j][0])
                    {
                        isAdd = false;
                        break;
                    }
                }
                if(isAdd)
                {
                    xorList.Add(lines1[i]);
                }
            }
            for (int i = 0; i < lines2.Count; i++)
            {
                bool isAdd = true;
                for (int j = 0; j < lines1.Count; j++)
                {
                    if(lines2[i][0] == lines1[j][0] && lines2[i][1] == lines1[j][1])
                    {
                        isAdd = false;
                        break;
                    }
                    else if(lines2[i][0] == lines1[j][1] && lines2[i][1] == lines1[j][0])
                    {
                        isAdd = false;
                        break;
                    }
                }
                if (isAdd)
                {
                    xorList.Add(lines2[i]);
                }
            }

            return GraphCycleFinder.FindGraph(xorList)[0];
        }
        /// <summary>
        /// 将符合条件的做进行排序
        /// </summary>
        /// <param name="containList"></param>
        /// <returns></returns>
        private static List<int[]> AllSorts_B2S(List<int[]> containList)
        {
            // Sorts by area, largest first, swapping areas and paths together so their indexes
            // stay aligned; equal areas are never swapped.
            if (containList.Count <= 1)
            {
                return containList;
            }

            List<Vector2[]> pointList = new List<Vector2[]>();
            for (int i = 0; i < containList.Count; i++)
            {
                Vector2[] points = new Vector2[containList[i].Length];
                for (int j = 0; j < containList[i].Length; j++)
                {
                    points[j] = Make2D.m_Instance.pointDic["P" + containList[i][j]].GetComponent<RectTransform>().anchoredPosition;
                }
                pointList.Add(points);
            }
            
            float[] areas = new float[containList.Count];
            for (int i=0;i<areas.Length;i++)
            {
                areas[i] = TriangleSubdivisionForArea.CalculateArea(pointList[i]);
            }
            for (int i=0;i<areas.Length;i++)
            {
                for (int j=i+1;j<areas.Length;j++)
                {
                    if (areas[i] < areas[j])
                    {
                        float temp = areas[i];
                        areas[i] = areas[j];
                        areas[j] = temp;
                        int[] t = containList[i];
                        containList[i] = containList[j];
                        containList[j] = t;

                    }

                }
            }
            return containList;
        }
        //------算法辅助函数------------------------------
        //寻找另一个点,路径中的另一个ID
        private static int anotherPoint(int tag, int[] line)
        {
            // Returns the other end of a line; a point that is not on the line gets line[0].
            if (tag == line[0])
            {
                return line[1];
            }
            else
            {
                return line[0];
            }
        }
        /// <summary>
        /// 寻找有关当前点的线路
        /// </summary>
        /// <param name="tag"></param>
        /// <returns></returns>
        private static List<int[]> findTagLine(int tag, int[,] graph)
        {
            // Lines are rebuilt from the row in its stored order, which findLeaveLines relies on
            // when it compares forest lines by orientation.
            List<int[]> tagLines = new List<int[]>();
            for (int i = 0; i < graph.GetLength(0); i++)
            {
                for (int j = 0; j < graph.GetLength(1); j++)
                {
                    if (tag == graph[i, j])
                    {
                        int[] line = { graph[i, 0], graph[i, 1] };
                        tagLines.Add(line);
                    }
                }
            }
            return tagLines;
        }

        /// <summary>
        /// A linear membership test; the array overload below does the same.
        /// </summary>
        private static bool visited(int n, List<int> path)
        {
            bool visted = false;
            foreach (int point in path)
            {
                if (point == n)
                {
                    visted = true;
                    break;
                }
            }
            return visted;
        }



        private static bool visited(int n, int[] path)
        {
            bool visted = false;
            foreach (int point in path)
            {
                if (point == n)
                {
                    visted = true;
                    break;
                }
            }
            return visted;
        }

        /// <summary>
        /// Reverses, then rotates: 1,2,3 becomes 3,2,1 and then 1,3,2.
        /// </summary>
        private static int[] invert(int[] path)
        {
            int[] p = new int[path.Length];

            for (int i = 0; i < path.Length; i++)
            {
                p[i] = path[path.Length - 1 - i];
            }

            return normalize(p);
        }

        /// <summary>
        /// Rotates a copy so the smallest ID comes first while keeping the cyclic order, e.g. 3,1,4
        /// becomes 1,4,3.
        /// </summary>
        private static int[] normalize(int[] path)
        {
            int[] ph = new int[path.Length];
            int m = smallest(path);

            System.Array.Copy(path, 0, ph, 0, path.Length);
            while (ph[0] != m)
            {
                int n = ph[0];
                // Shifts the array left by one and moves the old head to the end, repeating until
                // the smallest ID leads.
                System.Array.Copy(ph, 1, ph, 0, ph.Length - 1);
                ph[ph.Length - 1] = n;
            }
            return ph;
        }

        private static int smallest(int[] path)
        {
            // Reads path[0] first, so an empty path throws IndexOutOfRangeException.
            int m = path[0];
            foreach (int p in path)
            {
                if (p < m)
                {
                    m = p;
                }
            }
            return m;
        }




//-------------------------------------------------------------------------------
/// <summary>
/// /寻找当前节点以及下面的树
/// </summary>
/// <param name="tag"></param>
/// <param name="graph"></param>
/// <param name="allPoints"></param>
public static void SearchTree(int tag, int[,] graph, int[] allPoints)
        {
            //1 存储当前节点
            if (!curPath.Contains(tag))
            {
                curPath.Add(tag);
            }

            //2 查询当前节点相关的线
            List<int[]> curLine = findTagLine(tag, graph);

            // Every unseen neighbour and its line are added before descending, so each point
            // enters the forest once, through the first line that reaches it. From 1 in the
            // default graph, 2, 3 and 4 are taken from 1 before the search from 2 adds 6.
            List<int> notVistedPoint = new List<int>();
            //3 处理相关的线
            for (int j = 0; j < curLine.Count; j++)
            {
                //　查询线的另一个节点
                int anotherPointInLine = anotherPoint(tag, curLine[j]);

                //  查询当前线是否已经被搜索
                if (!visited(anotherPointInLine, curPath))
                {
                    //4 存储当前线路
                    curPath.Add(anotherPointInLine);

                    treePath.Add(curLine[j]);

                    notVistedPoint.Add(anotherPointInLine);
                }
            }
           

            // Recursion runs only after all neighbours are claimed, so a deeper search cannot add
            // a line to a point this level already took.
            if (notVistedPoint.Count != 0)
            {
                for (int j = 0; j < notVistedPoint.Count; j++)
                {
                    SearchTree(notVistedPoint[j], graph, allPoints);
                }
            }
        }

        /// <summary>
        /// 记录流连的线路，树形操作时未访问的
        /// </summary>
        /// <param name="curList"></param>
        /// <param name="all"></param>
        /// <returns></returns>
        private static List<int[]> findLeaveLines(List<int[]> curList,int[,] all)
        {
            // A graph line counts as a forest line only if it matches one in the same orientation.
            // This holds because forest lines are copied from the graph rows.
            List<int[]> tempList = new List<int[]>();
            for (int i = 0; i < all.GetLength(0); i++)
            {

                bool isAdd = true;
                for (int j = 0; j < curList.Count; j++)
                {
                    if (all[i, 0] == curList[j][0] && all[i, 1] == curList[j][1])
                    {
                        isAdd = false;
                        break;
                    }
                }
                if (isAdd)
                {
                    tempList.Add(new int[] {all[i, 0], all[i, 1] });
                }
            }
            return tempList;
        }


        /// <summary>
        /// 查找所有的点
        /// </summary>
        /// <param name="graph"></param>
        /// <returns></returns>
        private static int[] findAllPoint(int[,] graph)
        {

            // IDs are kept in first-seen order across rows, which decides which point starts each
            // tree; the default graph gives 1,2,3,4,6,7,8,9.
            List<int> points = new List<int>();
            //通过线来获取所有的点
            for (int i = 0; i < graph.GetLength(0); i++)
            {
                for (int j = 0; j < graph.GetLength(1); j++)
                {
                    if (!visited(graph[i, j], points))
                    {
                        points.Add(graph[i, j]);
                    }
                }
            }
            return points.ToArray();
        }
        //寻找还没被访问过的点
        private static int notFoundPoint(List<int[]> visitedPoints, int[] allPoints)
        {

            // Checks against points on forest lines, not against curPath; with no forest lines
            // yet, the first point is returned.
            List<int> visitedPointsList = new List<int>();
            for(int i=0;i< visitedPoints.Count; i++)
            {
                visitedPointsList.AddRange(visitedPoints[i]);
            }
            for (int i = 0; i < allPoints.Length; i++)
            {
                bool isVistedPoint = false;
                for (int j = 0; j < visitedPointsList.Count; j++)
                {
                    if (visitedPointsList[j] == allPoints[i])
                    {
                        isVistedPoint = true;
                        break;
                    }
                }

                if (!isVistedPoint)
                {
                    return allPoints[i];
                }

            }

            return -1;
        }
        //判断是否搜索完成
        private static bool findFinish(List<int> visitedPoints, int[] allPoints)
        {
            // Compares counts only, which works because curPath never holds duplicates: SearchTree
            // checks before each add.
            if (visitedPoints.Count == allPoints.Length)
            {
                return true;
            }
            return false;
        }
    }
}
