/*
 * Builds a fixed-depth quadtree over a square map centred on the origin in the X-Z plane, files
 * meshes into its childless nodes and draws only nodes that pass a frustum test. The public
 * constructor makes the root and four quadrants, and each quadrant subdivides recursively until
 * its height reaches zero. AddMesh descends by comparing X and Z with each node centre.
 * OptimizeTree then prunes empty branches, DrawTree culls against shared frustum planes, and
 * Destroy frees the children and the stored meshes.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using Microsoft.DirectX;

using Borland.Delphi;
using u_mesh;
namespace u_QuadTree
{
	[TUnitName("u_QuadTree")]
	public partial class TQuadTree : IDisposable
	{
		/// <summary>
		/// Meshes stored at this node. AddMesh fills this only in nodes that have no _NO child.
		/// </summary>
		internal TLeafArray _Leaf;
		/// <summary>
		/// Children are offset from this node's centre by -X,+Z (_NO), +X,+Z (_NE), -X,-Z (_SO) and
		/// +X,-Z (_SE).
		/// </summary>
		internal TQuadTree _NO;
		internal TQuadTree _NE;
		internal TQuadTree _SO;
		internal TQuadTree _SE;
		internal Vector3 _position;
		/// <summary>
		/// Radius used by NodeInFrustum. Construction sets it to half the parent's, but _AddLeaf
		/// replaces it with the radius of the last mesh added.
		/// </summary>
		internal float _rayon;
		
		[TMethod(4)]
		public static string ClassName(MetaTQuadTree Self)
		{
			return TObjectHelper.ClassName(Self);
		}
		
		[TMethod(4)]
		public static bool ClassNameIs(MetaTQuadTree Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}
		
		[TMethod(4)]
		[return: TAliasType(typeof(TClass))]
		public static TClass ClassParent(MetaTQuadTree Self)
		{
			return TObjectHelper.ClassParent(Self);
		}
		
		[TMethod(4)]
		public static System.Type ClassInfo(MetaTQuadTree Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}
		
		[TMethod(4)]
		public static bool InheritsFrom(MetaTQuadTree Self, TClass AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}
		
		[TMethod(4)]
		public static System.Reflection.MemberInfo MethodAddress(MetaTQuadTree Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}
		
		[TMethod(4)]
		public static string MethodName(MetaTQuadTree Self, System.Reflection.MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}
		
		[TIdentifier("CreateTree")]
		public TQuadTree(int TreeHeight, float MapSqrSide, [In, DefaultParameterValue(TCreateTreeMarker.Default)] TCreateTreeMarker selector)
		{
			// Kept in a unit-wide static, so the last tree built sets it.
			u_QuadTree.Units.u_QuadTree.TreeHeightglob = TreeHeight;
			// The root radius is the side times the square root of two: a side of 100 gives about
			// 141.4, and each child gets half, about 70.7.
			_Root((float) (MapSqrSide * System.Math.Sqrt(2)));
			// Children sit at plus or minus a quarter side, the quadrant centres, and get a
			// quarter side as SqrSide, which is half of their own side. They are built with
			// TreeHeight - 1, so a height of 2 gives two levels below the root, and 0 or less
			// still gives one.
			_NO = new TQuadTree(TreeHeight - 1, new Vector3(-MapSqrSide / 4, 0f, MapSqrSide / 4), _rayon / 2, MapSqrSide / 4, TCreateTreeRecMarker.Default);
			_NO._Leaf.longueur = 0;
			_NE = new TQuadTree(TreeHeight - 1, new Vector3(MapSqrSide / 4, 0f, MapSqrSide / 4), _rayon / 2, MapSqrSide / 4, TCreateTreeRecMarker.Default);
			_NE._Leaf.longueur = 0;
			_SO = new TQuadTree(TreeHeight - 1, new Vector3(-MapSqrSide / 4, 0f, -MapSqrSide / 4), _rayon / 2, MapSqrSide / 4, TCreateTreeRecMarker.Default);
			_SO._Leaf.longueur = 0;
			_SE = new TQuadTree(TreeHeight - 1, new Vector3(MapSqrSide / 4, 0f, -MapSqrSide / 4), _rayon / 2, MapSqrSide / 4, TCreateTreeRecMarker.Default);
			_SE._Leaf.longueur = 0;
		}
		
		public void DrawTree()
		{
			u_Frustum.PosInFrust where = NodeInFrustum();
			
			// A fully visible node is drawn with all its descendants and no further tests. A node
			// holding meshes is drawn whatever the test returned, even when it is outside.
			if (where == u_Frustum.PosInFrust.IN_FRUST || _Leaf.longueur > 0)
			{
				_DrawTree();
			}
			else if (where == u_Frustum.PosInFrust.INTERSECT)
			{
				// Only a partly visible node recurses with new tests; an outside node without
				// meshes draws nothing.
				if (_NO != null)
					_NO.DrawTree();
				if (_NE != null)
					_NE.DrawTree();
				if (_SO != null)
					_SO.DrawTree();
				if (_SE != null)
					_SE.DrawTree();
			}
		}
		
		public void AddMesh(TMesh Modele, Vector3 Position, float Rayon, Matrix Matrice)
		{
			if (_NO == null)
			{
				_AddLeaf(Modele, Position, Rayon, Matrice);
			}
			else
			{
				// A position below the centre on X goes to a -X child, and one below on Z goes to
				// a -Z child; a position exactly on the centre goes to _NE. With the centre at
				// (25,0,25), a mesh at (10,0,40) goes to _NO.
				if (_position.X > Position.X)
				{
					if (_position.Z > Position.Z)
					{
						_SO.AddMesh(Modele, Position, Rayon, Matrice);
					}
					else
					{
						_NO.AddMesh(Modele, Position, Rayon, Matrice);
					}
				}
				else
				{
					if (_position.Z > Position.Z)
					{
						_SE.AddMesh(Modele, Position, Rayon, Matrice);
					}
					else
					{
						_NE.AddMesh(Modele, Position, Rayon, Matrice);
					}
				}
			}
		}
		
		/// <summary>
		/// Frees and drops every child subtree that holds no mesh, so culling and drawing skip the
		/// empty parts of the map. Called once all meshes are added, as AddMesh needs the whole tree.
		/// </summary>
		public void OptimizeTree()
		{
			_NO = _OptimizeNode(_NO);
			_NE = _OptimizeNode(_NE);
			_SO = _OptimizeNode(_SO);
			_SE = _OptimizeNode(_SE);
		}

		internal static TQuadTree _OptimizeNode(TQuadTree Node)
		{
			if (Node == null)
				return null;
			// Children are pruned first, so a node whose whole subtree is empty becomes childless
			// and is then removed itself.
			Node.OptimizeTree();
			if (Node._Leaf.longueur == 0 && Node._NO == null && Node._NE == null && Node._SO == null && Node._SE == null)
			{
				Node.Free();
				return null;
			}
			return Node;
		}

		public u_Frustum.PosInFrust NodeInFrustum()
		{
			
			// Only ViewFrustum entries 0, 1 and 2 are tested, and the loop stops at the first
			// plane that decides the result.
			int i = 0;
			do
			{
				float Distance = u_Frustum.Units.u_Frustum.ViewFrustum[i].Dot(_position);
				
				//='si le noeud est completement hors frustum'
				if (Distance < - _rayon)
				{
					return u_Frustum.PosInFrust.OUT_FRUST;
				}
				
				//='sinon si le noeud intersecte le plan
				if (System.Math.Abs(Distance) < _rayon)
				{
					// With radius 10, a value of 25 on plane 0 moves on to plane 1. There, -15
					// returns OUT_FRUST, while 5 returns INTERSECT before plane 2 is looked at.
					return u_Frustum.PosInFrust.INTERSECT;
				}
				else
				{ i++; }
			} while (i != 3);

			//='sinon le noeud est completement dans le frustum'
			return u_Frustum.PosInFrust.IN_FRUST;
		}
		
		internal void _DrawTree()
		{
			// No frustum tests happen here: a node with meshes draws them, otherwise each present
			// child is drawn in turn.
			if (_Leaf.longueur > 0)
			{
				_DrawLeaf();
			}
			else
			{
				if (_NO != null)
				{
					_NO._DrawTree();
				}
				if (_NE != null)
				{
					_NE._DrawTree();
				}
				if (_SO != null)
				{
					_SO._DrawTree();
				}
				if (_SE != null)
				{
					_SE._DrawTree();
				}
			}
		}
		
		
		internal void _DrawLeaf()
		{
			// The loop counter is the unit-wide static i, so Render and RenderEffect must not
			// change it.
			for (u_QuadTree.Units.u_QuadTree.i = 0; u_QuadTree.Units.u_QuadTree.i < _Leaf.longueur; u_QuadTree.Units.u_QuadTree.i++)
			{
				// Meshes named exactly "tree" by ordinal match are drawn with Render, and all
				// others with RenderEffect.
				if (string.CompareOrdinal(_Leaf.Elmt[u_QuadTree.Units.u_QuadTree.i]._Modele.Name, "tree") == 0)
				{
					_Leaf.Elmt[u_QuadTree.Units.u_QuadTree.i]._Modele.Render(_Leaf.Elmt[u_QuadTree.Units.u_QuadTree.i]._Matrice);
				}
				else
				{
					_Leaf.Elmt[u_QuadTree.Units.u_QuadTree.i]._Modele.RenderEffect(_Leaf.Elmt[u_QuadTree.Units.u_QuadTree.i]._Matrice);
				}
			}
		}
		
		
		
		internal void _Node(Vector3 Position, float rayon)
		{
			_rayon = rayon;
			_position = Position;
		}
		
		/// <summary>
		/// Sets the root at the origin and replaces the two shared stacks pdraw and pparcours. Building a
		/// second tree therefore resets them for all trees.
		/// </summary>
		internal void _Root(float rayon)
		{
			_Node(new Vector3(0f, 0f, 0f), rayon);
			u_QuadTree.Units.u_QuadTree.pdraw = new System.Collections.Stack();
			u_QuadTree.Units.u_QuadTree.pparcours = new System.Collections.Stack();
		}
		
		[TIdentifier("_CreateTreeRec")]
		internal TQuadTree(int TreeHeight, Vector3 Position, float rayon, float SqrSide, [In, DefaultParameterValue(TCreateTreeRecMarker.Default)] TCreateTreeRecMarker selector)
		{
			_Node(Position, rayon);
			
			//<_Creation des sous noeuds, si niveau > 0_>
			if (TreeHeight >= 1)
			{
				// From a centre at (25,0,25) with SqrSide 25, the _NO child sits at (12.5,0,37.5)
				// and receives SqrSide 12.5 and half the radius.
				_NO = new TQuadTree(TreeHeight - 1, new Vector3(_position.X - SqrSide / 2, 0f, _position.Z + SqrSide / 2), _rayon / 2, SqrSide / 2, TCreateTreeRecMarker.Default);
				_NO._Leaf.longueur = 0;
				_NE = new TQuadTree(TreeHeight - 1, new Vector3(_position.X + SqrSide / 2, 0f, _position.Z + SqrSide / 2), _rayon / 2, SqrSide / 2, TCreateTreeRecMarker.Default);
				_NE._Leaf.longueur = 0;
				_SO = new TQuadTree(TreeHeight - 1, new Vector3(_position.X - SqrSide / 2, 0f, _position.Z - SqrSide / 2), _rayon / 2, SqrSide / 2, TCreateTreeRecMarker.Default);
				_SO._Leaf.longueur = 0;
				_SE = new TQuadTree(TreeHeight - 1, new Vector3(_position.X + SqrSide / 2, 0f, _position.Z - SqrSide / 2), _rayon / 2, SqrSide / 2, TCreateTreeRecMarker.Default);
				_SE._Leaf.longueur = 0;
			}
		}

		/// Addmesh : fournit la reference du mesh
		/// et appel récursif de la methode pour le noeud correspondant
		internal void _AddLeaf(TMesh Mesh, Vector3 position, float rayon, Matrix Matrice)
		{
			// The array grows by one per mesh through Array.Resize, which copies it each time, and
			// this keeps the length of Elmt equal to longueur.
			_Leaf.longueur++;
			System.Array.Resize(ref _Leaf.Elmt, _Leaf.longueur);
			_Leaf.Elmt[_Leaf.longueur - 1]._Modele = Mesh;
			_Leaf.Elmt[_Leaf.longueur - 1]._position = position;
			_rayon = rayon;
			_Leaf.Elmt[_Leaf.longueur - 1]._Matrice = Matrice;
		}

        #region mem_managing

		#region IDisposable Members
		internal virtual void  Destroy()
		{
			if (! Disposed_)
			{
                #region free Qtree
				// Each child is freed through Free before this node's meshes. Every mesh added to
				// the tree is freed with it, so those meshes must not be freed elsewhere.
				if (_NO != null)
					_NO.Free();
				if (_NE != null)
					_NE.Free();
				if (_SO != null)
					_SO.Free();
				if (_SE != null)
					_SE.Free();
				if (_Leaf.longueur > 0)
				{
					for (int i = 0; i < _Leaf.longueur; i++)
					{
						_Leaf.Elmt[i]._Modele.Free();
					}
				}
                #endregion
				Disposed_ = true;
			}
		}

		void  System.IDisposable.Dispose()
		{
			Destroy();
		}
		#endregion

		public void  Free()
		{
			TObjectHelper.Free(this);
		}
        #endregion
		
		[return: TAliasType(typeof(TClass))]
		public TClass ClassType()
		{
			return TObjectHelper.ClassType(this);
		}
		
		public object FieldAddress([In] string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}
		
		public void  Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}
		
		protected internal bool Disposed_;
		public enum TCreateTreeMarker:byte
		{
			Default = 0
		}
		
		internal enum TCreateTreeRecMarker:byte
		{
			Default = 0
		}
		static TQuadTree()
		{
			RuntimeHelpers.RunClassConstructor(typeof(u_QuadTree.Units.u_QuadTree).TypeHandle);
		}
		
		/// <summary>
		/// Leaves every field at its default: centre at the origin, zero radius and no children.
		/// AddMesh therefore stores every mesh in this node.
		/// </summary>
		public TQuadTree()
		{
		}
	}

	/// <summary>
	/// The mesh list of one node. _AddLeaf keeps longueur equal to the length of Elmt.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
    [TUnitName("u_QuadTree")]
	public struct TLeafArray
	{
		public TLeaf[]Elmt;
		public int longueur;
		static TLeafArray()
		{
			RuntimeHelpers.RunClassConstructor(typeof(u_QuadTree.Units.u_QuadTree).TypeHandle);
		}
	}

	[StructLayout(LayoutKind.Auto)]
    [TUnitName("u_QuadTree")]
	public struct TLeaf
	{
		public Matrix _Matrice;
		public TMesh _Modele;
		public Vector3 _position;
		static TLeaf()
		{
			RuntimeHelpers.RunClassConstructor(typeof(u_QuadTree.Units.u_QuadTree).TypeHandle);
		}
	}
}
