/*
 * Loads the lobby map through GameRun.Window and walks its quadtree depth first from the root. It
 * checks that no branch is empty and counts the meshes its leaves hold by name.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    public class MapTests
    {
        static IEnumerable<u_QuadTree.TQuadTree> Nodes(u_QuadTree.TQuadTree node)
        {
            if (node == null)
                return Enumerable.Empty<u_QuadTree.TQuadTree>();
            return new[] { node }.Concat(Nodes(node._NO)).Concat(Nodes(node._NE)).Concat(Nodes(node._SO)).Concat(Nodes(node._SE));
        }

        [Fact]
        public void ALoadedMapKeepsItsMeshesInATreeWithNoEmptyBranch()
        {
            using (u_Graphique.TGraphique window = Window())
            {
                u_QuadTree.TQuadTree root = window._Map._MapTree;
                List<u_QuadTree.TQuadTree> nodes = Nodes(root).ToList();
                // The root is skipped. Every node below it must hold a leaf element or have at
                // least one child.
                Assert.All(nodes.Skip(1), n => Assert.True(n._Leaf.longueur > 0 || n._NO != null || n._NE != null || n._SO != null || n._SE != null));
                // Only the first longueur entries of a leaf's Elmt count, and a null Elmt counts
                // as none.
                List<string> meshes = nodes.SelectMany(n => n._Leaf.Elmt == null ? new u_QuadTree.TLeaf[0] : n._Leaf.Elmt.Take(n._Leaf.longueur)).Select(l => l._Modele.Name).ToList();
                // The lobby map: nine trees, two checkpoints, a booster and a start.
                Assert.Equal(9, meshes.Count(m => m == "tree"));
                Assert.Equal(2, meshes.Count(m => m == "checkpoint"));
                Assert.Equal(1, meshes.Count(m => m == "accelerateur"));
                Assert.Equal(1, meshes.Count(m => m == "départ"));
            }
        }
    }
}
