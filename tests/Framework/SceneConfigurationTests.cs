/*
 * Builds an L-shaped sea area from six vertices, splits it with SeaAreaConvexPartition and checks
 * the result: exactly two pieces, each turning the same way at every corner, areas summing to 3,
 * and random positions that keep out of the missing square.
 */
using System.Collections.Generic;
using System.Linq;
using Extend;
using GameCommon;
using UnityEngine;
using Xunit;

namespace Tests.Framework
{
    public class SceneConfigurationTests
    {
        [Fact]
        public void SeaAreaIsSplitIntoConvexPiecesCoveringIt()
        {
            // An L-shaped (concave) sea area, its contour given clockwise.
            var corners = new[] { (0, 0), (0, 2), (1, 2), (1, 1), (2, 1), (2, 0) };
            var config = new SceneConfiguration();
            var region = new SceneConfiguration.SeaAreaRegion { seaAreaFlag = alteria.SeaAreaFlag.East };
            for (var i = 0; i < corners.Length; i++)
            {
                // Vertex ids start at 10, so the contour refers to vertices by id and not by their
                // list index.
                config.vertices.Add(new MultiPolygonEdit.Vertex { id = 10 + i, p = new Vector3(corners[i].Item1, 0f, corners[i].Item2) });
                region.contourVertexIds.Add(10 + i);
            }
            config.seaAreaRegions.Add(region);

            config.SeaAreaConvexPartition();

            Assert.Equal(2, region.convexPolygons.Count);
            var area = 0f;
            foreach (var piece in region.convexPolygons)
            {
                for (var k = 0; k < piece.Count; k++)
                {
                    Vector3 a = piece[k], b = piece[(k + 1) % piece.Count], c = piece[(k + 2) % piece.Count];
                    Assert.True((b.x - a.x) * (c.z - a.z) - (b.z - a.z) * (c.x - a.x) >= 0f, "a piece is not convex");
                    // Shoelace terms summed over both pieces: the L is a 2 by 2 square less its 1
                    // by 1 corner, so 4 - 1 = 3.
                    area += (a.x * b.z - b.x * a.z) / 2f;
                }
            }
            Assert.Equal(3f, area, 3);
            for (var n = 0; n < 20; n++)
            {
                var p = region.RandomPosition();
                // The missing corner is where x and z are both above 1; the 0.001 margin allows
                // for float error on its edges.
                Assert.False(p.x > 1.001f && p.z > 1.001f, $"{p} is outside the sea area");
            }
        }
    }
}
