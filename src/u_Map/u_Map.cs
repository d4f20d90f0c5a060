/*
 * Plain data records for map content: a placed mesh with a name, transform matrix, position and
 * integer orientation; a checkpoint with a passage flag and position; and TCheckpoints, holding an
 * int and a TCheck array.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using Borland.Delphi;

using Microsoft.DirectX;
using u_mesh;
namespace u_Map
{
	[StructLayout(LayoutKind.Auto)]
    [TUnitName("u_Map")]
	public struct mapinside
	{
		public TMesh modele;
		public string name;
		public Matrix matrice;
		public Vector3 position;
		public int orientation;
		/// <summary>
		/// Forces the u_Map unit's class constructor to run before this struct is first used.
		/// </summary>
		static mapinside()
		{
			RuntimeHelpers.RunClassConstructor(typeof(u_Map.Units.u_Map).TypeHandle);
		}
	}

	[StructLayout(LayoutKind.Auto)]
    [TUnitName("u_Map")]
	public struct TCheck
	{
		public bool passage;
		public Vector3 position;
		static TCheck()
		{
			RuntimeHelpers.RunClassConstructor(typeof(u_Map.Units.u_Map).TypeHandle);
		}
	}

	[StructLayout(LayoutKind.Auto)]
    [TUnitName("u_Map")]
	public struct TCheckpoints
	{
		public int nombre;
		public TCheck[]Checks;
		static TCheckpoints()
		{
			RuntimeHelpers.RunClassConstructor(typeof(u_Map.Units.u_Map).TypeHandle);
		}
	}
}
