using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DorreZa.Net;
using UnityEngine;
using Xunit;

namespace DorreZa.Tests
{
    // The rooms the 2D editor finds in its walls: BFS (the wall graph through NetWorkX) then SelectMeshVertex, saved as BlackBoard.meshDataList.
    public class RoomDetectionTests
    {
        // Points and walls held as Make2D holds them: "P<n>" -> point object at its anchored position, "P<a>,P<b>" -> wall.
        static List<string> Rooms(Dictionary<int, Vector2> points, params (int a, int b)[] walls)
        {
            Make2D make2D = new GameObject("Make2D").AddComponent<Make2D>();
            Make2D.m_Instance = make2D;
            foreach (KeyValuePair<int, Vector2> p in points)
            {
                GameObject go = new GameObject(LineTools.GetPointName(p.Key));
                go.AddComponent<RectTransform>().anchoredPosition = p.Value;
                make2D.pointDic.Add(go.name, go);
            }
            foreach ((int a, int b) in walls)
            {
                // only the wall's key is read on this path
                make2D.lineDic.Add(LineTools.GetLineName(LineTools.GetPointName(a), LineTools.GetPointName(b)), null);
            }
            BlackBoard.meshDataList = new List<MeshData>();
            make2D.BFS();
            typeof(Make2D).GetMethod("SelectMeshVertex", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(make2D, null);
            // gone before any frame runs, so the player loop never starts this half-built editor
            foreach (GameObject go in make2D.pointDic.Values)
            {
                Object.DestroyImmediate(go);
            }
            Object.DestroyImmediate(make2D.gameObject);
            Make2D.m_Instance = null;
            return BlackBoard.meshDataList.Select(m => string.Join(",", m.path.OrderBy(k => int.Parse(k.Substring(1))))).OrderBy(s => s).ToList();
        }

        static readonly Dictionary<int, Vector2> TwoSquares = new Dictionary<int, Vector2>
        {
            { 1, new Vector2(0, 0) }, { 2, new Vector2(400, 0) }, { 3, new Vector2(400, 300) }, { 4, new Vector2(0, 300) },
            { 5, new Vector2(800, 0) }, { 6, new Vector2(800, 300) },
        };

        [Fact]
        public void ARectangleIsOneRoom()
        {
            Assert.Equal(new[] { "P1,P2,P3,P4" }, Rooms(TwoSquares, (1, 2), (2, 3), (3, 4), (4, 1)));
        }

        [Fact]
        public void TwoRoomsSharingAWallAreTwoRooms()
        {
            Assert.Equal(new[] { "P1,P2,P3,P4", "P2,P3,P5,P6" },
                Rooms(TwoSquares, (1, 2), (2, 3), (3, 4), (4, 1), (2, 5), (5, 6), (6, 3)));
        }

        // Walls in this order leave the shared wall out of the spanning tree, so one loop found is the outer ring,
        // which FindBaseGraph must reduce (XOR with the room it holds) to the other room.
        [Fact]
        public void TwoRoomsAreFoundWhenTheSearchFirstMeetsTheirOuterRing()
        {
            Assert.Equal(new[] { "P1,P2,P3,P4", "P2,P3,P5,P6" },
                Rooms(TwoSquares, (1, 4), (1, 2), (4, 3), (3, 6), (6, 5), (5, 2), (2, 3)));
        }

        [Fact]
        public void AnOpenPolylineIsNoRoom()
        {
            Assert.Empty(Rooms(TwoSquares, (1, 2), (2, 3), (3, 4)));
        }

        [Fact]
        public void ARoomInsideAnotherLeavesOnlyTheInnerOneAndAFreeWallAddsNothing()
        {
            Dictionary<int, Vector2> points = new Dictionary<int, Vector2>
            {
                { 1, new Vector2(0, 0) }, { 2, new Vector2(900, 0) }, { 3, new Vector2(900, 700) }, { 4, new Vector2(0, 700) },
                { 5, new Vector2(300, 200) }, { 6, new Vector2(500, 200) }, { 7, new Vector2(500, 400) }, { 8, new Vector2(300, 400) },
                { 9, new Vector2(1200, 700) },
            };
            Assert.Equal(new[] { "P5,P6,P7,P8" }, Rooms(points, (1, 2), (2, 3), (3, 4), (4, 1), (5, 6), (6, 7), (7, 8), (8, 5)));
            Assert.Equal(new[] { "P1,P2,P3,P4" }, Rooms(points, (1, 2), (2, 3), (3, 4), (4, 1), (3, 9)));
        }
    }
}
