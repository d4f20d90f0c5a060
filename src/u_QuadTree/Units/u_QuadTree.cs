/*
 * Walks a TQuadTree, whose nodes have up to four non-null children and a leaf with a length, using
 * two shared static stacks instead of recursion. parcours tests each node against the frustum and
 * either hands it to Dessiner, pushes its children or drops it. Dessiner draws every non-empty
 * leaf below the node it is given. Both stacks must be assigned before either method is called.
 */
using System.Collections.Generic;

using Borland.Delphi;
using u_mesh.Units;
using u_Frustum.Units;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace u_QuadTree.Units
{
  public sealed class u_QuadTree
  {
    private sealed class UnitTypes
    {
      internal TLeaf TLeaf;
      internal TLeafArray TLeafArray;
      internal TQuadTree TQuadTree;

      public UnitTypes()
      {
      }
    }

    internal static int TreeHeightglob;
    internal static int i;
    internal static System.Collections.Stack pdraw;
    internal static System.Collections.Stack pparcours;

    static u_QuadTree()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Delphi.Units.System).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_mesh.Units.u_mesh).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_Frustum.Units.u_Frustum).TypeHandle);
      u_QuadTree.Initialize();
      return;
    }

    /// <summary>
    /// Depth-first over pdraw: a node with a non-empty leaf is drawn and its children are not
    /// visited; otherwise its non-null children are pushed. A node with an empty leaf and no
    /// children is simply dropped.
    /// </summary>
    internal static void Dessiner(TQuadTree B)
    {
      u_QuadTree.pdraw.Push(B);
      while (u_QuadTree.pdraw.Count != 0)
      {
        B = (TQuadTree)u_QuadTree.pdraw.Pop();
        if (B._Leaf.longueur > 0)
        {
          B._DrawLeaf();
        }
        else
        {
          // Pushed in the order NO, NE, SO, SE, so SE is popped and drawn first and NO last;
          // changing the push order changes the draw order.
          if (B._NO != null)
          {
            u_QuadTree.pdraw.Push(B._NO);
          }
          if (B._NE != null)
          {
            u_QuadTree.pdraw.Push(B._NE);
          }
          if (B._SO != null)
          {
            u_QuadTree.pdraw.Push(B._SO);
          }
          if (B._SE != null)
          {
            u_QuadTree.pdraw.Push(B._SE);
          }
        }
      }
      return;
    }

    /// <summary>
    /// Culls the tree against the view frustum. IN_FRUST nodes are drawn whole, INTERSECT nodes are
    /// split into their children, and any other result drops the node and its subtree.
    /// </summary>
    public static void parcours(TQuadTree B)
    {
      u_QuadTree.pparcours.Push(B);
      while (u_QuadTree.pparcours.Count != 0)
      {
        B = (TQuadTree)u_QuadTree.pparcours.Pop();
        // NodeInFrustum runs for every popped node, including those with a non-empty leaf, which
        // go to Dessiner whatever the result.
        u_Frustum.PosInFrust where = B.NodeInFrustum();
        if (where == u_Frustum.PosInFrust.IN_FRUST ||
            B._Leaf.longueur > 0)
        {
          // Dessiner uses its own stack, pdraw, and empties it before returning, so calling it
          // mid-loop leaves pparcours untouched.
          u_QuadTree.Dessiner(B);
        }
        else
        {
          if (
            where == u_Frustum.PosInFrust.INTERSECT)
          {
            if (B._NO != null)
            {
              u_QuadTree.pparcours.Push(B._NO);
            }
            if (B._NE != null)
            {
              u_QuadTree.pparcours.Push(B._NE);
            }
            if (B._SO != null)
            {
              u_QuadTree.pparcours.Push(B._SO);
            }
            if (B._SE != null)
            {
              u_QuadTree.pparcours.Push(B._SE);
            }
          }
        }
      }
      return;
    }

    public static void Initialize()
    {
      return;
    }
  }
}
