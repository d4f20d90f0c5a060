/*
 * Builds a track scene from a grid file. The constructor loads the scenery meshes for an
 * environment, reads the grid, centres the meshes on it and places pieces for each cell into a
 * quadtree that DrawRoad draws from after the ground. Cell codes 1, 3, 4 and 9 are track pieces, 2
 * is a tree and any other code is grass. Interior track cells also get cylindre edge pieces and
 * sphere corner pieces wherever a neighbour is off the track. Results are also written to static
 * members of u_Map.Units.u_Map, such as the checkpoint list, Accelerateurs, Depart, BoudinArray
 * and orientation, so a later load replaces what an earlier one stored.
 */
using System;
using Microsoft.DirectX.Direct3D;
using System.Windows.Forms;
using Borland.Vcl;
using Microsoft.DirectX;
using u_mesh;
using Borland.Delphi;
using u_Map;

namespace u_Map
{
	[TUnitName("u_Map")]
	public partial class TGMap : IDisposable
	{
		/// <summary>
		/// Device kept from the constructor; DrawRoad changes its render state.
		/// </summary>
		internal Device _Fdevice;

		// carte
		internal int[][] _Map;

		/// <summary>
		/// Column count, the second integer in the map file; cells sit 20 units apart along X.
		/// </summary>
		internal int _MapLargeur;

		/// <summary>
		/// Row count, the first integer in the map file; rows run toward negative Z, 20 units
		/// apart.
		/// </summary>
		internal int _MapHauteur;

		// meshs du decors
		internal TMesh _Road;

		/// <summary>
		/// Tree mesh; its Y value in the last vector depends on the environment, see the
		/// constructor.
		/// </summary>
		internal TMesh _tree;

		/// <summary>
		/// Start mesh; after _LoadMap its matrix is a copy of the centred road matrix, not the one
		/// built in the constructor.
		/// </summary>
		internal TMesh _depart;

		/// <summary>
		/// Checkpoint mesh, built with a -1 Y value and placed over a road piece.
		/// </summary>
		internal TMesh _CheckPoint;

		/// <summary>
		/// Accelerator mesh, placed over a road piece; each one placed also appends its position to
		/// the shared Accelerateurs list.
		/// </summary>
		internal TMesh _Accelerateur;

		/// <summary>
		/// Corner piece placed where edge pieces meet; spheres are added only to the quadtree,
		/// never to an array.
		/// </summary>
		internal TMesh _Sphere;

		/// <summary>
		/// Rendered directly by DrawRoad rather than through the quadtree, and never multiplied by
		/// the centring matrix.
		/// </summary>
		internal TMesh _Ground;

		// Quadtree
		internal u_QuadTree.TQuadTree _MapTree;

		/// <summary>
		/// Edge piece along the open sides of interior track cells; it is not centred in _LoadMap,
		/// so _OptimizeRoad builds the centring into each edge translation.
		/// </summary>
		internal TMesh _boudin;

		/// <summary>
		/// Translation (-10*width, 0, 10*height) that moves the grid's centre to the origin; a
		/// 30-wide, 20-high grid gives (-300, 0, 200).
		/// </summary>
		internal Matrix _matrice_centrage;

		/// <summary>
		/// Set by Destroy so a second call returns at once.
		/// </summary>
		protected internal bool Disposed_;

		/// <summary>
		/// Every mesh is loaded before _LoadMap runs, because _LoadMap multiplies their matrices by
		/// the centring and _OptimizeRoad places them.
		/// </summary>
		[TIdentifier("Init")]
		public TGMap(Device Fdevice, string MapName, string environement, InitTag selector = InitTag.Default)
		{
			_Fdevice = Fdevice;
			// Empties the shared accelerator list first; _OptimizeRoad only appends to it, so a
			// new map would otherwise keep the previous map's entries.
			u_Map.Units.u_Map.Accelerateurs = new Vector3[0];
			// Road, cylindre, sphere, tree and Ground are loaded with the environement string, so
			// they vary with it; départ gets an empty string, checkpoint and accelerateur get
			// "./".
			this._Road = new TMesh(Fdevice, environement, "road", new Vector3(1f, 0f, 0f), 3.14159274f / 2, Vector3.Empty, TMesh.InitTag.Default);
			float treeOffset;
			// Trees get a Y value of 9 in their last vector unless environement is metal, gold or
			// bloody, where it is 0.
			if (environement != "metal" && environement != "gold" && environement != "bloody")
			{
				treeOffset = 9f;
			}
			else
			{
				treeOffset = 0f;
			}
			this._tree = new TMesh(Fdevice, environement, "tree", Vector3.Empty, 0f, new Vector3(0f, treeOffset, 0f), TMesh.InitTag.Default);
			this._boudin = new TMesh(Fdevice, environement, "cylindre", new Vector3(0f, 1f, 0f), 3.14159274f / 2, Vector3.Empty, TMesh.InitTag.Default);
			this._Sphere = new TMesh(Fdevice, environement, "sphere", Vector3.Empty, 0f, new Vector3(0f, 0f, 0f), TMesh.InitTag.Default);
			this._depart = new TMesh(Fdevice, "", "départ", new Vector3(1f, 0f, 0f), 3.14159274f / 2, Vector3.Empty, TMesh.InitTag.Default);
			this._CheckPoint = new TMesh(Fdevice, "./", "checkpoint", new Vector3(1f, 0f, 0f), 3.14159274f / 2, new Vector3(0f, -1f, 0f), TMesh.InitTag.Default);
			this._Accelerateur = new TMesh(Fdevice, "./", "accelerateur", new Vector3(1f, 0f, 0f), 3.14159274f / 2, Vector3.Empty, TMesh.InitTag.Default);
			this._Ground = new TMesh(Fdevice, environement, "Ground", new Vector3(0f, 0f, 1f), 3.14159274f, Vector3.Empty, TMesh.InitTag.Default);
			// Must come last: it reads the grid and then reuses every mesh created above.
			this._LoadMap(MapName);
		}

		public TGMap()
		{
		}

		/// <summary>
		/// Draws the ground first, then sets a small negative depth bias on the stored device
		/// before the quadtree is passed to parcours, so whatever is drawn afterwards wins depth
		/// ties against coplanar surfaces such as the ground.
		/// </summary>
		public void DrawRoad(Device Fdevice)
		{
			this._Ground.RenderEffect();
			// The bias stays set on the device after this method returns, so later draws get it
			// too.
			this._Fdevice.RenderState.DepthBias = -1E-05f;
			u_QuadTree.Units.u_QuadTree.parcours(this._MapTree);
		}

		/// <summary>
		/// Order matters: _Initmap must fill the dimensions before the centring and the quadtree
		/// size can be computed, and meshes must be centred before _OptimizeRoad composes them with
		/// per-cell offsets.
		/// </summary>
		internal void _LoadMap(string MapName)
		{
			// checked makes integer overflow in the size arithmetic throw OverflowException
			// instead of wrapping.
			checked
			{
				this._Initmap(MapName + ".lcalgmap");
				this._matrice_centrage = Matrix.Translation(-10 * this._MapLargeur, 0f, 10 * this._MapHauteur);
				this._Road.Matrice = Matrix.Multiply(this._Road.Matrice, this._matrice_centrage);
				// The start mesh takes the road's already centred matrix, replacing its own.
				this._depart.Matrice = this._Road.Matrice;
				this._tree.Matrice = Matrix.Multiply(this._tree.Matrice, this._matrice_centrage);
				this._Sphere.Matrice = this._Sphere.Matrice * this._matrice_centrage;
				this._CheckPoint.Matrice = this._CheckPoint.Matrice * this._matrice_centrage;
				this._Accelerateur.Matrice = this._Accelerateur.Matrice * this._matrice_centrage;
				// The second argument spans the whole grid, 20 units per cell times the larger
				// dimension: 600 for a 30 by 20 grid.
				this._MapTree = new u_QuadTree.TQuadTree(6, 20 * Math.Max(this._MapLargeur, this._MapHauteur), u_QuadTree.TQuadTree.TCreateTreeMarker.Default);
				this._OptimizeRoad();
			}
		}

		/// <summary>
		/// Reads a Delphi text file laid out as: row count, column count, one line of integers per
		/// row, then one more integer for the shared orientation. Each ReadLn skips the rest of its
		/// line, so values past the expected count on a line are ignored.
		/// </summary>
		internal void _Initmap(string path)
		{
			checked
			{
				Text F = default(Text);
				Borland.Delphi.Units.System.AssignFile(ref F, path);
				Borland.Delphi.Units.System.Reset(F);
				this._MapHauteur = F.ReadInteger();
				F.ReadLn();
				this._MapLargeur = F.ReadInteger();
				F.ReadLn();
				// Math.Max guards Array.Resize, which throws on a negative length; with zero or
				// negative sizes the loops below run no times and _Map stays empty.
				Array.Resize(ref this._Map, Math.Max(this._MapHauteur, 0));
				for (int ligne = 0; ligne <= this._MapHauteur - 1; ligne++)
				{
					// Each row is its own array, allocated before any value is read.
					Array.Resize(ref this._Map[ligne], Math.Max(this._MapLargeur, 0));
				}
				for (int ligne = 0; ligne <= this._MapHauteur - 1; ligne++)
				{
					for (int colonne = 0; colonne <= this._MapLargeur - 1; colonne++)
					{
						this._Map[ligne][colonne] = F.ReadInteger();
					}
					F.ReadLn();
				}
				// The integer after the grid goes to the shared orientation, not to any field
				// here.
				u_Map.Units.u_Map.orientation = F.ReadInteger();
			}
		}

		/// <summary>
		/// Walks the grid row by row and turns each cell into placed meshes in _MapTree, filling
		/// the shared checkpoint, accelerator, start and edge lists on the way; the grid and
		/// MapArray are dropped at the end, so the quadtree and those lists are what remain.
		/// </summary>
		internal void _OptimizeRoad()
		{
			checked
			{
				// One MapArray slot per cell; each branch below advances index once per cell, so
				// index equals ligne * width + colonne, e.g. ligne 2, colonne 3 of a 30-wide grid
				// is slot 63.
				Array.Resize(ref u_Map.Units.u_Map.MapArray, Math.Max(this._MapLargeur * this._MapHauteur, 0));
				// BoudinArray and the checkpoint count restart at zero, since the loop only
				// appends to them.
				u_Map.Units.u_Map.BoudinArray = new mapinside[0];
				int index = 0;
				int boudinIndex = 0;
				// Reused for every corner sphere; its fields are overwritten each time.
				mapinside sphere = default(mapinside);
				u_Map.Units.u_Map.CheckPoint.nombre = 0;
				for (int ligne = 0; ligne <= this._MapHauteur - 1; ligne++)
				{
					for (int colonne = 0; colonne <= this._MapLargeur - 1; colonne++)
					{
						// Codes 1, 9, 3 and 4 count as track; the same four-way test decides below
						// whether a neighbour is off the track.
						if (this._Map[ligne][colonne] == 1 || this._Map[ligne][colonne] == 9 || this._Map[ligne][colonne] == 3 || this._Map[ligne][colonne] == 4)
						{
							if (this._Map[ligne][colonne] == 1)
							{
								u_Map.Units.u_Map.MapArray[index].modele = this._Road;
								u_Map.Units.u_Map.MapArray[index].name = "road";
								// Mesh matrix, already centred, then the cell offset (20*colonne,
								// 0.1, -20*ligne): cell ligne 2, colonne 3 moves by (60, 0.1,
								// -40); the 0.1 lifts pieces just above y = 0.
								u_Map.Units.u_Map.MapArray[index].matrice = Matrix.Multiply(this._Road.Matrice, Matrix.Translation(20 * colonne, 0.1f, -20 * ligne));
								// The slot's stored position is run through that matrix; a zeroed
								// slot lands on the cell's placed origin, which is the position
								// handed to AddMesh.
								u_Map.Units.u_Map.MapArray[index].position = Vector3.TransformCoordinate(u_Map.Units.u_Map.MapArray[index].position, u_Map.Units.u_Map.MapArray[index].matrice);
								this._MapTree.AddMesh(this._Road, u_Map.Units.u_Map.MapArray[index].position, this._Road.Rayon, u_Map.Units.u_Map.MapArray[index].matrice);
							}
							else if (this._Map[ligne][colonne] == 3)
							{
								u_Map.Units.u_Map.MapArray[index].modele = this._CheckPoint;
								u_Map.Units.u_Map.MapArray[index].name = "checkpoint";
								u_Map.Units.u_Map.MapArray[index].matrice = Matrix.Multiply(this._CheckPoint.Matrice, Matrix.Translation(20 * colonne, 0.1f, -20 * ligne));
								u_Map.Units.u_Map.MapArray[index].position = Vector3.TransformCoordinate(u_Map.Units.u_Map.MapArray[index].position, u_Map.Units.u_Map.MapArray[index].matrice);
								this._MapTree.AddMesh(this._CheckPoint, u_Map.Units.u_Map.MapArray[index].position, this._CheckPoint.Rayon, u_Map.Units.u_Map.MapArray[index].matrice);
								// A road piece is added under the checkpoint with the road's own
								// matrix but the checkpoint's position.
								Matrix transform = this._Road.Matrice * Matrix.Translation(20 * colonne, 0.1f, -20 * ligne);
								this._MapTree.AddMesh(this._Road, u_Map.Units.u_Map.MapArray[index].position, this._Road.Rayon, transform);
								// nombre is raised before the resize so the new checkpoint lands
								// at nombre - 1, unpassed, in row-by-row grid order.
								u_Map.Units.u_Map.CheckPoint.nombre++;
								Array.Resize(ref u_Map.Units.u_Map.CheckPoint.Checks, Math.Max(u_Map.Units.u_Map.CheckPoint.nombre, 0));
								u_Map.Units.u_Map.CheckPoint.Checks[u_Map.Units.u_Map.CheckPoint.nombre - 1].passage = false;
								u_Map.Units.u_Map.CheckPoint.Checks[u_Map.Units.u_Map.CheckPoint.nombre - 1].position = u_Map.Units.u_Map.MapArray[index].position;
							}
							else if (this._Map[ligne][colonne] == 4)
							{
								u_Map.Units.u_Map.MapArray[index].modele = this._Accelerateur;
								u_Map.Units.u_Map.MapArray[index].name = "accelerateur";
								u_Map.Units.u_Map.MapArray[index].matrice = Matrix.Multiply(this._Accelerateur.Matrice, Matrix.Translation(20 * colonne, 0.1f, -20 * ligne));
								u_Map.Units.u_Map.MapArray[index].position = Vector3.TransformCoordinate(u_Map.Units.u_Map.MapArray[index].position, u_Map.Units.u_Map.MapArray[index].matrice);
								this._MapTree.AddMesh(this._Accelerateur, u_Map.Units.u_Map.MapArray[index].position, this._CheckPoint.Rayon, u_Map.Units.u_Map.MapArray[index].matrice);
								Matrix transform = this._Road.Matrice * Matrix.Translation(20 * colonne, 0.1f, -20 * ligne);
								this._MapTree.AddMesh(this._Road, u_Map.Units.u_Map.MapArray[index].position, this._Road.Rayon, transform);
								// Appends one position; a null list counts as empty.
								int accelerateurCount = u_Map.Units.u_Map.Accelerateurs == null ? 0 : u_Map.Units.u_Map.Accelerateurs.Length;
								Array.Resize(ref u_Map.Units.u_Map.Accelerateurs, accelerateurCount + 1);
								u_Map.Units.u_Map.Accelerateurs[u_Map.Units.u_Map.Accelerateurs.Length - 1] = u_Map.Units.u_Map.MapArray[index].position;
							}
							else if (this._Map[ligne][colonne] == 9)
							{
								u_Map.Units.u_Map.MapArray[index].modele = this._depart;
								u_Map.Units.u_Map.MapArray[index].name = "départ";
								u_Map.Units.u_Map.MapArray[index].matrice = this._depart.Matrice * Matrix.Translation(20 * colonne, 0.1f, -20 * ligne);
								u_Map.Units.u_Map.MapArray[index].position = Vector3.TransformCoordinate(u_Map.Units.u_Map.MapArray[index].position, u_Map.Units.u_Map.MapArray[index].matrice);
								this._MapTree.AddMesh(this._depart, u_Map.Units.u_Map.MapArray[index].position, this._depart.Rayon, u_Map.Units.u_Map.MapArray[index].matrice);
								Matrix transform = this._Road.Matrice * Matrix.Translation(20 * colonne, 0.1f, -20 * ligne);
								this._MapTree.AddMesh(this._Road, u_Map.Units.u_Map.MapArray[index].position, this._Road.Rayon, transform);
								// Depart stores Z first and X second; if several cells hold 9, the
								// last one in row order wins.
								u_Map.Units.u_Map.Depart[0] = u_Map.Units.u_Map.MapArray[index].position.Z;
								u_Map.Units.u_Map.Depart[1] = u_Map.Units.u_Map.MapArray[index].position.X;
							}
							index++;
							// Edge and corner pieces are added only for cells off the grid border,
							// so every ligne±1 and colonne±1 index below stays in range; border
							// cells get none. Each of the four corners is tested from one side
							// only.
							if (ligne > 0 && colonne > 0 && ligne < this._MapHauteur - 1 && colonne < this._MapLargeur - 1)
							{
								// Upper neighbour (ligne - 1, toward +Z) is off track: an edge
								// piece turned about Y goes 10 units toward +Z from the cell
								// centre, with orientation 1.
								if (this._Map[ligne - 1][colonne] != 1 && this._Map[ligne - 1][colonne] != 9 && this._Map[ligne - 1][colonne] != 3 && this._Map[ligne - 1][colonne] != 4)
								{
									int boudinCount = u_Map.Units.u_Map.BoudinArray == null ? 0 : u_Map.Units.u_Map.BoudinArray.Length;
									Array.Resize(ref u_Map.Units.u_Map.BoudinArray, boudinCount + 1);
									u_Map.Units.u_Map.BoudinArray[boudinIndex].modele = this._boudin;
									u_Map.Units.u_Map.BoudinArray[boudinIndex].name = "boudin";
									u_Map.Units.u_Map.BoudinArray[boudinIndex].matrice = Matrix.Multiply(this._boudin.Matrice, Matrix.RotationY(-1.57079637f));
									// Centring is computed inline because the edge mesh was not
									// centred: 20*(colonne - W/2) equals 20*colonne - 10*W, e.g.
									// colonne 3 with W 30 gives -240, the same as -300 + 60 for
									// centred meshes.
									u_Map.Units.u_Map.BoudinArray[boudinIndex].matrice = Matrix.Multiply(u_Map.Units.u_Map.BoudinArray[boudinIndex].matrice, Matrix.Translation((float)(20.0 * (colonne - this._MapLargeur / 2.0)), 0.1f, (float)(10.0 - 20.0 * (ligne - this._MapHauteur / 2.0))));
									u_Map.Units.u_Map.BoudinArray[boudinIndex].position = Vector3.TransformCoordinate(u_Map.Units.u_Map.BoudinArray[boudinIndex].position, u_Map.Units.u_Map.BoudinArray[boudinIndex].matrice);
									u_Map.Units.u_Map.BoudinArray[boudinIndex].orientation = 1;
									this._MapTree.AddMesh(this._boudin, u_Map.Units.u_Map.BoudinArray[boudinIndex].position, this._boudin.Rayon, u_Map.Units.u_Map.BoudinArray[boudinIndex].matrice);
									// boudinIndex tracks BoudinArray's length, so it always names
									// the slot just appended.
									boudinIndex++;
									// Sphere at the upper-left corner, offset (-10, 0, +10), when
									// the left neighbour is also off track.
									if (this._Map[ligne][colonne - 1] != 1 && this._Map[ligne][colonne - 1] != 9 && this._Map[ligne][colonne - 1] != 3 && this._Map[ligne][colonne - 1] != 4)
									{
										sphere.modele = this._Sphere;
										sphere.name = "sphere";
										sphere.matrice = this._Sphere.Matrice * Matrix.Translation(20 * colonne, 0.1f, -20 * ligne) * Matrix.Translation(-10f, 0f, 10f);
										sphere.position = Vector3.TransformCoordinate(new Vector3(0f, 0f, 0f), sphere.matrice);
										this._MapTree.AddMesh(this._Sphere, sphere.position, this._Sphere.Rayon, sphere.matrice);
									}
									// Sphere at the same upper-left corner when the up-left
									// diagonal is track.
									if (this._Map[ligne - 1][colonne - 1] == 1 || this._Map[ligne - 1][colonne - 1] == 9 || this._Map[ligne - 1][colonne - 1] == 3 || this._Map[ligne - 1][colonne - 1] == 4)
									{
										sphere.modele = this._Sphere;
										sphere.name = "sphere";
										sphere.matrice = this._Sphere.Matrice * Matrix.Translation(20 * colonne, 0.1f, -20 * ligne) * Matrix.Translation(-10f, 0f, 10f);
										sphere.position = Vector3.TransformCoordinate(new Vector3(0f, 0f, 0f), sphere.matrice);
										this._MapTree.AddMesh(this._Sphere, sphere.position, this._Sphere.Rayon, sphere.matrice);
									}
								}
								// Left neighbour off track: an unturned edge piece 10 units toward
								// -X, orientation 0, with possible spheres at the lower-left
								// corner (-10, 0, -10).
								if (this._Map[ligne][colonne - 1] != 1 && this._Map[ligne][colonne - 1] != 9 && this._Map[ligne][colonne - 1] != 3 && this._Map[ligne][colonne - 1] != 4)
								{
									int boudinCount = u_Map.Units.u_Map.BoudinArray == null ? 0 : u_Map.Units.u_Map.BoudinArray.Length;
									Array.Resize(ref u_Map.Units.u_Map.BoudinArray, boudinCount + 1);
									u_Map.Units.u_Map.BoudinArray[boudinIndex].modele = this._boudin;
									u_Map.Units.u_Map.BoudinArray[boudinIndex].name = "boudin";
									u_Map.Units.u_Map.BoudinArray[boudinIndex].matrice = Matrix.Multiply(this._boudin.Matrice, Matrix.Translation((float)(-10.0 + 20.0 * (colonne - this._MapLargeur / 2.0)), 0.1f, (float)(-20.0 * (ligne - this._MapHauteur / 2.0))));
									u_Map.Units.u_Map.BoudinArray[boudinIndex].position = Vector3.TransformCoordinate(u_Map.Units.u_Map.BoudinArray[boudinIndex].position, u_Map.Units.u_Map.BoudinArray[boudinIndex].matrice);
									u_Map.Units.u_Map.BoudinArray[boudinIndex].orientation = 0;
									this._MapTree.AddMesh(this._boudin, u_Map.Units.u_Map.BoudinArray[boudinIndex].position, this._boudin.Rayon, u_Map.Units.u_Map.BoudinArray[boudinIndex].matrice);
									boudinIndex++;
									// Lower-left sphere when the lower neighbour is also off
									// track; the next test adds one when the down-left diagonal is
									// track.
									if (this._Map[ligne + 1][colonne] != 1 && this._Map[ligne + 1][colonne] != 9 && this._Map[ligne + 1][colonne] != 3 && this._Map[ligne + 1][colonne] != 4)
									{
										sphere.modele = this._Sphere;
										sphere.name = "sphere";
										sphere.matrice = this._Sphere.Matrice * Matrix.Translation(20 * colonne, 0.1f, -20 * ligne) * Matrix.Translation(-10f, 0f, -10f);
										sphere.position = Vector3.TransformCoordinate(new Vector3(0f, 0f, 0f), sphere.matrice);
										this._MapTree.AddMesh(this._Sphere, sphere.position, this._Sphere.Rayon, sphere.matrice);
									}
									if (this._Map[ligne + 1][colonne - 1] == 1 || this._Map[ligne + 1][colonne - 1] == 9 || this._Map[ligne + 1][colonne - 1] == 3 || this._Map[ligne + 1][colonne - 1] == 4)
									{
										sphere.modele = this._Sphere;
										sphere.name = "sphere";
										sphere.matrice = this._Sphere.Matrice * Matrix.Translation(20 * colonne, 0.1f, -20 * ligne) * Matrix.Translation(-10f, 0f, -10f);
										sphere.position = Vector3.TransformCoordinate(new Vector3(0f, 0f, 0f), sphere.matrice);
										this._MapTree.AddMesh(this._Sphere, sphere.position, this._Sphere.Rayon, sphere.matrice);
									}
								}
								// Right neighbour off track: an unturned edge piece 10 units
								// toward +X, orientation 0, with possible spheres at the
								// upper-right corner (+10, 0, +10).
								if (this._Map[ligne][colonne + 1] != 1 && this._Map[ligne][colonne + 1] != 9 && this._Map[ligne][colonne + 1] != 3 && this._Map[ligne][colonne + 1] != 4)
								{
									int boudinCount = u_Map.Units.u_Map.BoudinArray == null ? 0 : u_Map.Units.u_Map.BoudinArray.Length;
									Array.Resize(ref u_Map.Units.u_Map.BoudinArray, boudinCount + 1);
									u_Map.Units.u_Map.BoudinArray[boudinIndex].modele = this._boudin;
									u_Map.Units.u_Map.BoudinArray[boudinIndex].name = "boudin";
									u_Map.Units.u_Map.BoudinArray[boudinIndex].matrice = Matrix.Multiply(this._boudin.Matrice, Matrix.Translation((float)(10.0 + 20.0 * (colonne - this._MapLargeur / 2.0)), 0.1f, (float)(-20.0 * (ligne - this._MapHauteur / 2.0))));
									u_Map.Units.u_Map.BoudinArray[boudinIndex].position = Vector3.TransformCoordinate(u_Map.Units.u_Map.BoudinArray[boudinIndex].position, u_Map.Units.u_Map.BoudinArray[boudinIndex].matrice);
									u_Map.Units.u_Map.BoudinArray[boudinIndex].orientation = 0;
									this._MapTree.AddMesh(this._boudin, u_Map.Units.u_Map.BoudinArray[boudinIndex].position, this._boudin.Rayon, u_Map.Units.u_Map.BoudinArray[boudinIndex].matrice);
									boudinIndex++;
									// Upper-right sphere when the up-right diagonal is track; the
									// next test adds one when the upper neighbour is off track.
									if (this._Map[ligne - 1][colonne + 1] == 1 || this._Map[ligne - 1][colonne + 1] == 9 || this._Map[ligne - 1][colonne + 1] == 3 || this._Map[ligne - 1][colonne + 1] == 4)
									{
										sphere.modele = this._Sphere;
										sphere.name = "sphere";
										sphere.matrice = this._Sphere.Matrice * Matrix.Translation(20 * colonne, 0.1f, -20 * ligne) * Matrix.Translation(10f, 0f, 10f);
										sphere.position = Vector3.TransformCoordinate(new Vector3(0f, 0f, 0f), sphere.matrice);
										this._MapTree.AddMesh(this._Sphere, sphere.position, this._Sphere.Rayon, sphere.matrice);
									}
									if (this._Map[ligne - 1][colonne] != 1 && this._Map[ligne - 1][colonne] != 9 && this._Map[ligne - 1][colonne] != 3 && this._Map[ligne - 1][colonne] != 4)
									{
										sphere.modele = this._Sphere;
										sphere.name = "sphere";
										sphere.matrice = this._Sphere.Matrice * Matrix.Translation(20 * colonne, 0.1f, -20 * ligne) * Matrix.Translation(10f, 0f, 10f);
										sphere.position = Vector3.TransformCoordinate(new Vector3(0f, 0f, 0f), sphere.matrice);
										this._MapTree.AddMesh(this._Sphere, sphere.position, this._Sphere.Rayon, sphere.matrice);
									}
								}
								// Lower neighbour off track: an edge piece turned the other way
								// about Y, 10 units toward -Z, orientation 1, with possible
								// spheres at the lower-right corner (+10, 0, -10).
								if (this._Map[ligne + 1][colonne] != 1 && this._Map[ligne + 1][colonne] != 9 && this._Map[ligne + 1][colonne] != 3 && this._Map[ligne + 1][colonne] != 4)
								{
									int boudinCount = u_Map.Units.u_Map.BoudinArray == null ? 0 : u_Map.Units.u_Map.BoudinArray.Length;
									Array.Resize(ref u_Map.Units.u_Map.BoudinArray, boudinCount + 1);
									u_Map.Units.u_Map.BoudinArray[boudinIndex].modele = this._boudin;
									u_Map.Units.u_Map.BoudinArray[boudinIndex].name = "boudin";
									u_Map.Units.u_Map.BoudinArray[boudinIndex].matrice = Matrix.Multiply(this._boudin.Matrice, Matrix.RotationY(3.14159274f / 2));
									u_Map.Units.u_Map.BoudinArray[boudinIndex].matrice = Matrix.Multiply(u_Map.Units.u_Map.BoudinArray[boudinIndex].matrice, Matrix.Translation((float)(20.0 * (colonne - this._MapLargeur / 2.0)), 0.1f, (float)(-10.0 - 20.0 * (ligne - this._MapHauteur / 2.0))));
									u_Map.Units.u_Map.BoudinArray[boudinIndex].orientation = 1;
									u_Map.Units.u_Map.BoudinArray[boudinIndex].position = Vector3.TransformCoordinate(u_Map.Units.u_Map.BoudinArray[boudinIndex].position, u_Map.Units.u_Map.BoudinArray[boudinIndex].matrice);
									this._MapTree.AddMesh(this._boudin, u_Map.Units.u_Map.BoudinArray[boudinIndex].position, this._boudin.Rayon, u_Map.Units.u_Map.BoudinArray[boudinIndex].matrice);
									boudinIndex++;
									// Lower-right sphere when the down-right diagonal is track;
									// the next test adds one when the right neighbour is off
									// track.
									if (this._Map[ligne + 1][colonne + 1] == 1 || this._Map[ligne + 1][colonne + 1] == 9 || this._Map[ligne + 1][colonne + 1] == 3 || this._Map[ligne + 1][colonne + 1] == 4)
									{
										sphere.modele = this._Sphere;
										sphere.name = "sphere";
										sphere.matrice = this._Sphere.Matrice * Matrix.Translation(20 * colonne, 0.1f, -20 * ligne) * Matrix.Translation(10f, 0f, -10f);
										sphere.position = Vector3.TransformCoordinate(new Vector3(0f, 0f, 0f), sphere.matrice);
										this._MapTree.AddMesh(this._Sphere, sphere.position, this._Sphere.Rayon, sphere.matrice);
									}
									if (this._Map[ligne][colonne + 1] != 1 && this._Map[ligne][colonne + 1] != 9 && this._Map[ligne][colonne + 1] != 3 && this._Map[ligne][colonne + 1] != 4)
									{
										sphere.modele = this._Sphere;
										sphere.name = "sphere";
										sphere.matrice = this._Sphere.Matrice * Matrix.Translation(20 * colonne, 0.1f, -20 * ligne) * Matrix.Translation(10f, 0f, -10f);
										sphere.position = Vector3.TransformCoordinate(new Vector3(0f, 0f, 0f), sphere.matrice);
										this._MapTree.AddMesh(this._Sphere, sphere.position, this._Sphere.Rayon, sphere.matrice);
									}
								}
							}
						}
						else if (this._Map[ligne][colonne] == 2)
						{
							// The seed comes from the tick count, then Random() in [0, 1) times 2π
							// picks a Y turn; the turn is applied before the tree matrix and the
							// cell offset, so the tree rotates about its own vertical axis.
							Borland.Delphi.Units.System.RandSeed = Environment.TickCount;
							u_Map.Units.u_Map.MapArray[index].modele = this._tree;
							u_Map.Units.u_Map.MapArray[index].name = "tree";
							u_Map.Units.u_Map.MapArray[index].matrice = Matrix.RotationY((float)(6.2831853071795862 * Borland.Delphi.Units.System.Random())) * this._tree.Matrice * Matrix.Translation(20 * colonne, 0.1f, -20 * ligne);
							u_Map.Units.u_Map.MapArray[index].position = Vector3.TransformCoordinate(u_Map.Units.u_Map.MapArray[index].position, u_Map.Units.u_Map.MapArray[index].matrice);
							this._MapTree.AddMesh(this._tree, u_Map.Units.u_Map.MapArray[index].position, this._Road.Rayon, u_Map.Units.u_Map.MapArray[index].matrice);
							index++;
						}
						else
						{
							// Any other code is grass: only a position is computed and no mesh is
							// added, so such cells show nothing but the ground.
							u_Map.Units.u_Map.MapArray[index].name = "gazon";
							u_Map.Units.u_Map.MapArray[index].position = Vector3.TransformCoordinate(u_Map.Units.u_Map.MapArray[index].position, this._matrice_centrage * Matrix.Translation(20 * colonne, 0.1f, -20 * ligne));
							index++;
						}
					}
				}
				// Per-cell slots are dropped here; from now on the placed pieces live only in
				// _MapTree.
				u_Map.Units.u_Map.MapArray = new mapinside[0];
				// BoudinArrayLength caches the edge count, 0 if the array is null.
				if (u_Map.Units.u_Map.BoudinArray == null)
				{
					u_Map.Units.u_Map.BoudinArrayLength = 0;
				}
				else
				{
					u_Map.Units.u_Map.BoudinArrayLength = u_Map.Units.u_Map.BoudinArray.Length;
				}
				this._Map = new int[0][];
				// Optimised only after every AddMesh call, so the tree holds all pieces when
				// DrawRoad uses it.
				this._MapTree.OptimizeTree();
				GC.Collect();
			}
		}

		/// <summary>
		/// Frees each mesh and the quadtree and empties the shared MapArray and BoudinArray;
		/// Disposed_ makes repeated calls return at once. Accelerateurs, the checkpoints and Depart
		/// are left as they are.
		/// </summary>
		internal virtual void Destroy()
		{
			if (this.Disposed_)
			{
				return;
			}
			checked
			{
				this._Road.Free();
				this._tree.Free();
				this._depart.Free();
				this._CheckPoint.Free();
				this._Accelerateur.Free();
				this._Sphere.Free();
				this._boudin.Free();
				this._Ground.Free();
				this._MapTree.Free();
				u_Map.Units.u_Map.MapArray = new mapinside[0];
				u_Map.Units.u_Map.BoudinArray = new mapinside[0];
				this.Disposed_ = true;
			}
		}

		/// <summary>
		/// Disposing goes through Destroy, so it gets the same one-time cleanup.
		/// </summary>
		void IDisposable.Dispose()
		{
			this.Destroy();
		}

		/// <summary>
		/// Forwards to Borland's TObjectHelper, as do the class-level helpers below that take
		/// MetaTGMap.
		/// </summary>
		public void Free()
		{
			TObjectHelper.Free(this);
		}

		[return: TAliasType(typeof(TClass))]
		public TClass ClassType()
		{
			return TObjectHelper.ClassType(this);
		}

		[TMethod(4u)]
		public static string ClassName(MetaTGMap Self)
		{
			return TObjectHelper.ClassName(Self);
		}

		[TMethod(4u)]
		public static bool ClassNameIs(MetaTGMap Self, string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}

		[TMethod(4u)]
		[return: TAliasType(typeof(TClass))]
		public static TClass ClassParent(MetaTGMap Self)
		{
			return TObjectHelper.ClassParent(Self);
		}

		[TMethod(4u)]
		public static Type ClassInfo(MetaTGMap Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}

		[TMethod(4u)]
		public static bool InheritsFrom(MetaTGMap Self, TClass AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}

		[TMethod(4u)]
		public static System.Reflection.MemberInfo MethodAddress(MetaTGMap Self, string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}

		[TMethod(4u)]
		public static string MethodName(MetaTGMap Self, System.Reflection.MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}

		public object FieldAddress(string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}

		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}

		/// <summary>
		/// Single value Default, the value selector takes when the constructor is called without
		/// it.
		/// </summary>
		public enum InitTag : byte
		{
			Default
		}
	}
}
