/*
 * Advances one car per frame with simple planar physics and tracks lap progress against map data
 * held in the static u_Map unit. UpdatePosition doubles acceleration near accelerators and applies
 * friction in the car's own frame. It integrates velocity and position over dt on X and Z only,
 * resolves collisions against BoudinArray, and turns the car about the vertical axis. Last, it
 * marks checkpoints and sets Finished when the start block is reached with all checkpoints passed.
 * _FrottNext carries a collision from one call into the next, and RestartGame clears the
 * checkpoint flags held in the map unit.
 */
using System;
using System.Reflection;
using Borland.Delphi;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectInput;
using u_Car;
using u_Map;

namespace u_Physique
{
	[TUnitNameAttribute("u_Physique")]
	public class TPhysique
	{
    
		public bool Finished;
		/// <summary>
		/// Set by a collision in one UpdatePosition call, and triples friction in the next call.
		/// </summary>
		internal bool _FrottNext;
		internal double _AngleVoiture;
		/// <summary>
		/// Stays true only while the car is on the start block with every checkpoint passed, and
		/// any other frame clears it. While it is true, Finished cannot be set.
		/// </summary>
		internal bool _Starting;

		public TPhysique()
		{
			this._Starting = true;
			this.Finished = false;
		}

		public void UpdatePosition(ref TCar Voiture, Vector3 Acceleration, double Rotation, double Frottements, float dt)
		{
			int i = 0, last = 0;
			// Kept to undo a move into an obstacle and to measure the distance rolled this frame.
			Vector3 OldPosition = Voiture.Coordonnees;

			if (this._Accelerate(Voiture.Coordonnees))
			{
				Acceleration = 2 * Acceleration;
			}

			// For a unit quaternion W is cos(θ/2), so this recovers the rotation angle θ. For
			// example, W = 0.7071 gives 2·acos(0.7071) = π/2.
			this._AngleVoiture = 2 * Borland.Vcl.Units.Math.ArcCos(
				Quaternion.Normalize(Voiture.Angle).W
			);

			// Speed is measured before this frame's update, and it is this value that gates
			// steering below.
			Voiture.NormVitesse = Voiture.Vitesse.Length();

			double frottTemp;
			if (this._FrottNext)
			{
				frottTemp = Frottements * 3;
			}
			else
			{
				frottTemp = Frottements;
			}

			// Velocity is rotated into the car's frame so friction can act separately across the
			// car (X) and along it (Z). It is rotated back after integration.
			Voiture.Vitesse = Vector3.TransformCoordinate(
				Voiture.Vitesse,
				Matrix.Invert(
					Matrix.RotationQuaternion(Voiture.Angle)
				)
			);

			// Sideways friction is ten times the forward friction. With frottTemp 0.1, a local
			// sideways speed of 2 loses 2 units/s² on X, while a forward speed of 2 loses only 0.2
			// on Z.
			Acceleration.X = (float)(Acceleration.X - 10 * frottTemp * Voiture.Vitesse.X);
			Acceleration.Z = (float)(Acceleration.Z - 1 * frottTemp * Voiture.Vitesse.Z);

			Voiture.Vitesse.X += Acceleration.X * dt;
			Voiture.Vitesse.Z += Acceleration.Z * dt;

			Voiture.Vitesse = Vector3.TransformCoordinate(
				Voiture.Vitesse,
				Matrix.RotationQuaternion(Voiture.Angle)
			);

			// Only X and Z move, and the Y of position and velocity is left as it is.
			Voiture.Coordonnees.X += Voiture.Vitesse.X * dt;
			Voiture.Coordonnees.Z += Voiture.Vitesse.Z * dt;

			// Below speed 2 the steering input is dropped, but existing spin still decays through
			// the damping below.
			if (Voiture.NormVitesse < 2) {
				Rotation = 0;
			}

			float AbsSin = (float)(Math.Abs(Borland.Delphi.Units.System.Sin(this._AngleVoiture)));
			// Sin of angle + π/2 equals cos, so AbsCos is |cos θ|. Together with AbsSin, it widens
			// the hit band by up to 0.8 as the car turns.
			float AbsCos = (float)(Math.Abs(Borland.Delphi.Units.System.Sin(this._AngleVoiture + Math.PI / 2)));
			this._FrottNext = false;

			for (i = 0, last = u_Map.Units.u_Map.BoudinArrayLength - 1; i <= last; i++)
			{
				// The car counts as near this obstacle when its distance to the centre, minus 1,
				// is below the model's Rayon.
				if (u_Map.Units.u_Map.BoudinArray[i].modele.Rayon > Vector3.Length(Vector3.Subtract(Voiture.Coordonnees, u_Map.Units.u_Map.BoudinArray[i].position)) - 1)
				{
					// Orientation 0 blocks movement along X, and any other value blocks movement
					// along Z.
					if (u_Map.Units.u_Map.BoudinArray[i].orientation == 0)
					{
						// With θ = 0 the band on X is 1.5. The X move is undone and the X speed is
						// reversed at half size. If the old X still lies in the band, the car is
						// set 1.55 from the centre on its own side, just outside the band.
						if (Math.Abs(Voiture.Coordonnees.X - u_Map.Units.u_Map.BoudinArray[i].position.X) < 1.5 + 0.8 * AbsSin)
						{
							Voiture.Coordonnees.X = OldPosition.X;
							this._FrottNext = true;
							Voiture.Vitesse.X = (float)(-0.5 * Voiture.Vitesse.X);
							if (Math.Abs(Voiture.Coordonnees.X - u_Map.Units.u_Map.BoudinArray[i].position.X) < 1.5 + 0.8 * AbsSin)
							{
								if (Voiture.Coordonnees.X - u_Map.Units.u_Map.BoudinArray[i].position.X < 0)
								{
									Voiture.Coordonnees.X = (float)(u_Map.Units.u_Map.BoudinArray[i].position.X - (1.55 + 0.8 * AbsSin));
								}
								else
								{
									Voiture.Coordonnees.X = (float)(u_Map.Units.u_Map.BoudinArray[i].position.X + (1.55 + 0.8 * AbsSin));
								}
							}
						}
					}
					else
					{
						// Same handling on Z, with the band widened by |cos θ| instead of |sin θ|.
						if (Math.Abs(Voiture.Coordonnees.Z - u_Map.Units.u_Map.BoudinArray[i].position.Z) < 1.5 + 0.8 * AbsCos)
						{
							Voiture.Coordonnees.Z = OldPosition.Z;
							this._FrottNext = true;
							Voiture.Vitesse.Z = (float)(-0.5 * Voiture.Vitesse.Z);
							if (Math.Abs(Voiture.Coordonnees.Z - u_Map.Units.u_Map.BoudinArray[i].position.Z) < 1.5 + 0.8 * AbsCos)
							{
								if (Voiture.Coordonnees.Z - u_Map.Units.u_Map.BoudinArray[i].position.Z < 0)
								{
									Voiture.Coordonnees.Z = (float)(u_Map.Units.u_Map.BoudinArray[i].position.Z - (1.55 + 0.8 * AbsCos));
								}
								else
								{
									Voiture.Coordonnees.Z = (float)(u_Map.Units.u_Map.BoudinArray[i].position.Z + (1.55 + 0.8 * AbsCos));
								}
							}
						}
					}
				}
			}

			// The damping term makes spin settle where VitesseRotation equals Rotation / 6. For
			// example, a steering input of 3 converges to 0.5 rad/s.
			Rotation = Rotation - 6 * Voiture.VitesseRotation;

			Voiture.VitesseRotation = (float)(Voiture.VitesseRotation + Rotation * dt);

			// The turn this frame is the spin rate times dt, about the world Y axis.
			Voiture.Angle = Quaternion.Multiply(Voiture.Angle,
				Quaternion.RotationAxis(new Vector3(0, 1, 0), Voiture.VitesseRotation * dt)
			);

			// Rolling rotation about the horizontal axis across the travel direction: distance
			// moved divided by radius gives the turned angle in radians.
			Voiture.AngleKrisboul = Voiture.AngleKrisboul 
				* Matrix.RotationAxis(Vector3.Cross(new Vector3(0, 1, 0), Voiture.Vitesse), Vector3.Subtract(OldPosition, Voiture.Coordonnees).Length() / Voiture.Rayon);

			// Checkpoints are marked before the finish test, so one reached on this frame already
			// counts.
			this._CheckPoint(Voiture.Coordonnees);
			if (this._IsOnStartBlock(Voiture.Coordonnees) && this._AllCheckPointPassed())
			{
				// With zero checkpoints _AllCheckPointPassed is true, so _Starting stays true
				// until the car leaves the start block, and only a later return finishes.
				if (!this._Starting)
				{
					this.Finished = true;
				}
			}
			else
			{
				this._Starting = false;
			}
		}

		public void RestartGame()
		{
			int i = 0;

			// Sets _Starting again and clears every checkpoint's passage flag in the shared map
			// data. Finished is not changed here.
			this._Starting = true;

			for (i = 0; i <= u_Map.Units.u_Map.CheckPoint.nombre - 1; i++)
			{
				u_Map.Units.u_Map.CheckPoint.Checks[i].passage = false;
			}
		}

		internal bool _IsOnStartBlock(Vector3 Coordonnees)
		{
			bool _IsOnStartBlock = false;
			Vector3 MapPos = new Vector3(0, 0, 0);

			// Depart holds Z at index 0 and X at index 1, and Y stays 0 for the distance test.
			MapPos.X = u_Map.Units.u_Map.Depart[1];
			MapPos.Z = u_Map.Units.u_Map.Depart[0];

			// The start block, checkpoints and accelerators all use the same 14-unit radius.
			if (Vector3.Length(Vector3.Subtract(MapPos, Coordonnees)) < 14)
			{
				_IsOnStartBlock = true;
			}
			else
			{
				_IsOnStartBlock = false;
			}

			return _IsOnStartBlock;
		}

		internal void _CheckPoint(Vector3 Coordonnees)
		{
			int i = 0;
			Vector3 CheckPosition = new Vector3();

			for (i = 0; i <= u_Map.Units.u_Map.CheckPoint.nombre - 1; i++)
			{
				CheckPosition = u_Map.Units.u_Map.CheckPoint.Checks[i].position;
				if (Vector3.Length(Vector3.Subtract(CheckPosition, Coordonnees)) < 14)
				{
					u_Map.Units.u_Map.CheckPoint.Checks[i].passage = true;
				}
			}
		}

		internal bool _AllCheckPointPassed()
		{
			int i = 0;

			// The loop stops at the first unpassed checkpoint, so i reaches nombre only if all are
			// passed. Zero checkpoints gives true.
			for (i = 0; i < u_Map.Units.u_Map.CheckPoint.nombre; i++)
			{
				if (u_Map.Units.u_Map.CheckPoint.Checks[i].passage == false)
				{
					break;
				}
			}

			return i == u_Map.Units.u_Map.CheckPoint.nombre;
		}

		/// <summary>
		/// Returns the direction of the X-Z part of vect in radians, like atan2(Z, X). For example,
		/// (-1, 0) gives π and (-1, -1) gives -3π/4.
		/// </summary>
		internal float _CalculateAngle(Vector3 vect)
		{
			float angle = 0.0f;
			Vector3 Vect2 = Vector3.Normalize(vect);

			if (Vect2.X > 0)
			{
				angle = (float)(Borland.Delphi.Units.System.ArcTan(Vect2.Z / Vect2.X));
			}
			else
			{
				if (Vect2.X < 0 && Vect2.Z >= 0)
				{
					angle = (float)(Borland.Delphi.Units.System.ArcTan(Vect2.Z / Vect2.X) + Math.PI);
				}
				else
				{
					if (Vect2.X < 0 && Vect2.Z < 0)
					{
						angle = (float)(Borland.Delphi.Units.System.ArcTan(Vect2.Z / Vect2.X) - Math.PI);
					}
					else
					{
						if (Vect2.X == 0 && Vect2.Z > 0)
						{
							angle = (float)(Math.PI / 2);
						}
						else
						{
							if (Vect2.X == 0 && Vect2.Z < 0)
							{
								angle = (float)(-(Math.PI / 2));
							}
							else
							{
								if (Vect2.X == 0 && Vect2.Z == 0)
								{
									angle = 0f;
								}
							}
						}
					}
				}
			}

			return angle;
		}

		internal bool _Accelerate(Vector3 pos)
		{
			int i = 0, last = 0;
			bool _Accelerate = false;

			// A null Accelerateurs array makes last -1, so the loop is skipped and the result is
			// false.
			for (i = 0, last = (u_Map.Units.u_Map.Accelerateurs != null ? u_Map.Units.u_Map.Accelerateurs.Length : 0) - 1; i <= last; i++)
			{
				if (Vector3.Length(u_Map.Units.u_Map.Accelerateurs[i] - pos) < 14)
				{
					_Accelerate = true;
				}
			}

			return _Accelerate;
		}

		public void Free()
		{
			TObjectHelper.Free(this);
		}
		[return: TAliasTypeAttribute(typeof(TClass))]
		public TClass ClassType()
		{
			return TObjectHelper.ClassType(this);
		}
		[TMethodAttribute(4u)]
		public static string ClassName(TClass Self)
		{
			return TObjectHelper.ClassName(Self);
		}

		[TMethodAttribute(4u)]
		public static bool ClassNameIs(TClass Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}

		[TMethodAttribute(4u)]
		[return: TAliasTypeAttribute(typeof(TClass))]
		public static TClass ClassParent(TClass Self)
		{
			return TObjectHelper.ClassParent(Self);
		}

		[TMethodAttribute(4u)]
		public static System.Type ClassInfo(TClass Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}

		[TMethodAttribute(4u)]
		public static bool InheritsFrom(TClass Self, TClass AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}

		[TMethodAttribute(4u)]
		public static System.Reflection.MemberInfo MethodAddress(TClass Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}

		[TMethodAttribute(4u)]
		public static string MethodName(TClass Self, System.Reflection.MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}

		public object FieldAddress([In] string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}

		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}

	}
}
