using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
namespace u_Cam
{
	[TUnitName("u_Cam")]
	public partial class TGCam
	{
		/// <summary>
		/// Selects the SetupView branch: 1 follows close behind the car, 2 looks down from 30 units
		/// up, 3 is the chase camera with an opening glide and an end-of-game lock, and 4 is a
		/// fixed view from 750 units above the origin.
		/// </summary>
		public byte Camera_type;
		public Matrix matriceView;
		public Matrix matriceProjection;
		/// <summary>
		/// Camera position from the previous frame; each new target position is blended from it in
		/// SetupView.
		/// </summary>
		internal Vector3 _oldcampos;
		internal Vector3 _vecttoaddatend;
		internal Vector3 _camlockaftergame;
		internal bool _camlocked;
		internal Vector3 _camstart;
		public enum InitTag : byte
		{
			Default
		}
		#region Constructors
		
		public TGCam() : this(InitTag.Default)
		{
		}
		[TIdentifier("Init")]
		public TGCam([In, DefaultParameterValue(InitTag.Default)] InitTag selector)
		{
			Camera_type = 3;
			// Raised offset applied to the locked camera position once the game ends.
			_vecttoaddatend = new Vector3( 0f, 10f, 0f);
			_camlocked = false;
			_camstart = new Vector3( 400f, 200f, 400f);
			// Each start coordinate is negated when the matching Depart entry is non-negative;
			// with both non-negative the start is (-400, 200, -400).
			if (u_Map.Units.u_Map.Depart[0] >= 0f)
			{
				_camstart.Z = -_camstart.Z;
			}
			if (u_Map.Units.u_Map.Depart[1] >= 0f)
			{
				_camstart.X = -_camstart.X;
			}
			_oldcampos = _camstart;
			// One unit below the start, so Campos - _oldcampos is not zero on the first frame.
			_oldcampos.Y = _oldcampos.Y - 1f;
			// Turns on the opening glide; types 1, 2 and 4 clear it in SetupView, type 3 never
			// does.
			u_Cam.Units.u_Cam.overviewactive = true;
		}
		#endregion
		#region Code
		
		public void SetupView(ref Device Fdevice, double windows_ratio, u_Car.TCar Car)
		{
			if (Camera_type == 1)
			{
				u_Cam.Units.u_Cam.Look_at.X = Car.Coordonnees.X;
				u_Cam.Units.u_Cam.Look_at.Y = Car.Coordonnees.Y + 1f;
				u_Cam.Units.u_Cam.Look_at.Z = Car.Coordonnees.Z;
				// Offset in car space, rotated by the car's quaternion and then moved to the car;
				// the height drops as speed rises, e.g. 1.2 - 35/175 = 1.0 at NormVitesse 35.
				u_Cam.Units.u_Cam.Campos = new Vector3( 0f, (float)(1.2 - Car.NormVitesse / 175d), -2f);
				u_Cam.Units.u_Cam.Campos = Vector3.TransformCoordinate(u_Cam.Units.u_Cam.Campos, Matrix.RotationQuaternion(Car.Angle));
				u_Cam.Units.u_Cam.Campos = Vector3.TransformCoordinate(u_Cam.Units.u_Cam.Campos, Matrix.Translation(Car.Coordonnees));
				u_Cam.Units.u_Cam.overviewactive = false;
			}
			if (Camera_type == 2)
			{
				u_Cam.Units.u_Cam.Look_at = Car.Coordonnees;
				u_Cam.Units.u_Cam.Campos = new Vector3( (float)(3d * Car.Coordonnees.X / 4d), 30f, (float)(3d * Car.Coordonnees.Z / 4d));
				u_Cam.Units.u_Cam.overviewactive = false;
			}
			if (Camera_type == 3)
			{
				u_Cam.Units.u_Cam.Look_at.X = Car.Coordonnees.X;
				u_Cam.Units.u_Cam.Look_at.Y = (float)(Car.Coordonnees.Y + 1.8 + Car.NormVitesse / 200d);
				u_Cam.Units.u_Cam.Look_at.Z = Car.Coordonnees.Z;
				// At NormVitesse 50 the offset is (0, 4 - 1, -6 - 5) = (0, 3, -11): the camera
				// sits lower and further back as speed rises.
				u_Cam.Units.u_Cam.Campos = new Vector3( 0f, (float)(4d - Car.NormVitesse / 50d), (float)(-6d - Car.NormVitesse / 10d));
				u_Cam.Units.u_Cam.Campos = Vector3.TransformCoordinate(u_Cam.Units.u_Cam.Campos, Matrix.RotationQuaternion(Car.Angle));
				u_Cam.Units.u_Cam.Campos = Vector3.TransformCoordinate(u_Cam.Units.u_Cam.Campos, Matrix.Translation(Car.Coordonnees));
				if (u_Chrono.Units.u_Chrono.endgame)
				{
					// Only the first end-game frame is captured, so the camera stays put while the
					// car keeps moving.
					if (!_camlocked)
					{
						_camlockaftergame = u_Cam.Units.u_Cam.Campos;
						_camlocked = true;
					}
					u_Cam.Units.u_Cam.Campos = _camlockaftergame + _vecttoaddatend;
				}
			}
			if (Camera_type == 4)
			{
				u_Cam.Units.u_Cam.Campos = new Vector3( 0f, 750f, 0f);
				u_Cam.Units.u_Cam.Look_at = new Vector3( 0f, 0f, 1f);
				u_Cam.Units.u_Cam.overviewactive = false;
			}
			// Share of the way from the old position to the new target covered this frame: 1
			// snaps, 0 freezes, 0.01 eases slowly toward the locked end view.
			float to = 1f;
			if (u_Input.Units.u_Input.menu)
			{
				to = 0f;
			}
			else if (u_Chrono.Units.u_Chrono.endgame)
			{
				to = 0.01f;
			}
			else
			{
				int h;
				if (u_Chrono.Units.u_Chrono.texteaafficher == null)
				{
					h = 0;
				}
				else
				{
					h = u_Chrono.Units.u_Chrono.texteaafficher.Length;
				}
				// The || short-circuits, so an empty or null text never gets indexed.
				if (h <= 0 || u_Chrono.Units.u_Chrono.texteaafficher[0] == '-')
				{
					if (Camera_type == 3 && u_Cam.Units.u_Cam.overviewactive)
					{
						// At 1 fps or less the camera holds its old position, and 90 / fps is
						// never taken with a zero divisor.
						if (u_Timer.Units.u_Timer.fps <= 1)
						{
							to = 0f;
						}
						else
						{
							float gap = Vector3.Length(_camstart - u_Cam.Units.u_Cam.Campos) - Vector3.Length(u_Cam.Units.u_Cam.Campos - _oldcampos);
							// The step grows with |gap| and shrinks with fps. At 45 fps, 300 units
							// from the start and no movement since last frame: 300 / (30 * 300) *
							// 2 ≈ 0.067.
							to = (float)(Math.Abs((double)gap) / (30d * Vector3.Length(_camstart - u_Cam.Units.u_Cam.Campos)) * (90d / u_Timer.Units.u_Timer.fps));
						}
					}
				}
			}
			// Linear blend of the old and new positions; the result becomes next frame's
			// _oldcampos.
			u_Cam.Units.u_Cam.Campos = _oldcampos + Vector3.Multiply(u_Cam.Units.u_Cam.Campos - _oldcampos, to);
			_oldcampos = u_Cam.Units.u_Cam.Campos;
			matriceView = Matrix.LookAtLH(u_Cam.Units.u_Cam.Campos, u_Cam.Units.u_Cam.Look_at, new Vector3( 0f, 1f, 0f));
			Fdevice.Transform.View = matriceView;
			// Near and far planes of 0.1 and 5000 bound what is drawn; windows_ratio is the aspect
			// ratio.
			matriceProjection = Matrix.PerspectiveFovLH(1.0471976f, (float)windows_ratio, 0.1f, 5000f);
			Fdevice.Transform.Projection = matriceProjection;
		}
		
		public void SetupLights(Device Fdevice)
		{
			var Material = new Microsoft.DirectX.Direct3D.Material();
			Material.Diffuse = Color.White;
			Material.Ambient = Color.White;
			Fdevice.Material = Material;
			Fdevice.Lights[0].Type = LightType.Directional;
			Fdevice.Lights[0].Diffuse = Color.White;
			Fdevice.Lights[0].Direction = new Vector3( 0.5f, -1f, 1f);
			Fdevice.Lights[0].Specular = Color.White;
			// Update commits the light settings to the device before it is enabled.
			Fdevice.Lights[0].Update();
			Fdevice.Lights[0].Enabled = true;
			Fdevice.RenderState.Ambient = Color.FromArgb(1052688);
		}
		#endregion
		#region Destructors
		
		public void Free()
		{
			TObjectHelper.Free(this);
		}
		#endregion
	}
}
namespace u_Car
{
	[TUnitName("u_Car")]
	public partial class TCar : IDisposable
	{
		public float Rayon;
		public Vector3 Coordonnees;
		public Vector3 Vitesse;
		public TCarProc Render;
		/// <summary>
		/// Orientation used by _RenderSkateAndCo and by the camera; _RenderKrisboul uses
		/// _MatrixKrisboulAngle instead.
		/// </summary>
		internal Quaternion _Angle;
		internal Matrix _Matrix;
		internal u_mesh.TMesh _Modele;
		internal Device _Fdevice;
		internal float _NormVitesse;
		internal float _VitesseRotation;
		internal Matrix _MatrixShadow;
		internal Matrix _MatrixKrisboulAngle;
		internal Microsoft.DirectX.Direct3D.Texture _ShadowTex;
		protected internal bool Disposed_;
		public enum InitTag : byte
		{
			Default
		}
		#region Constructors
		
		public TCar()
		{
		}
		[TIdentifier("Init")]
		public TCar(Device Fdevice, string name, [In, DefaultParameterValue(InitTag.Default)] InitTag selector)
		{
			_Fdevice = Fdevice;
			Coordonnees = new Vector3( 0f, 0f, 0f);
			_Angle = Quaternion.Identity;
			_ShadowTex = TextureLoader.FromFile(Fdevice, "Media/Textures/Alpha.png");
			if (name != "krisboul")
			{
				// Only the vertical offset differs between the two model kinds: 0.6 here and 0.7
				// for "krisboul".
				_Modele = new u_mesh.TMesh(Fdevice, "", name, new Vector3( 0f, 1f, 0f), 1.5707964f, new Vector3( 0f, 0.6f, 0f), u_mesh.TMesh.InitTag.Default);
			}
			else
			{
				_Modele = new u_mesh.TMesh(Fdevice, "", name, new Vector3( 0f, 1f, 0f), 1.5707964f, new Vector3( 0f, 0.7f, 0f), u_mesh.TMesh.InitTag.Default);
			}
			Rayon = _Modele.Rayon;
			_Matrix = _Modele.Matrice;
			// Initial shadow matrix; _RenderShadow rebuilds it on every draw.
			_MatrixShadow = _Modele.Matrice * (Matrix.Scaling(1f, 0.01f, 1f) * Matrix.Translation(Fdevice.Lights[0].Direction.X / 5f, 0.11f, Fdevice.Lights[0].Direction.Z / 5f));
			// Render is bound once here, so the model kind is fixed for the car's lifetime.
			if (name != "krisboul")
			{
				Render = _RenderSkateAndCo;
			}
			else
			{
				Render = _RenderKrisboul;
			}
			_MatrixKrisboulAngle = Matrix.Identity;
		}
		#endregion
		#region Code
		
		internal void _RenderSkateAndCo()
		{
			// With Direct3D row vectors the model's base transform comes first, then the car's
			// rotation. The shared MatrixInter must be set before _RenderShadow reads it.
			u_Car.Units.u_Car.MatrixInter = _Modele.Matrice * Matrix.RotationQuaternion(_Angle);
			_Matrix = u_Car.Units.u_Car.MatrixInter * Matrix.Translation(Coordonnees);
			_Modele.RenderWOshadow(_Matrix);
			_RenderShadow();
		}
		
		internal void _RenderKrisboul()
		{
			// The angle matrix comes before the model's base transform here, the reverse of
			// _RenderSkateAndCo.
			u_Car.Units.u_Car.MatrixInter = _MatrixKrisboulAngle * _Modele.Matrice;
			_Matrix = u_Car.Units.u_Car.MatrixInter * Matrix.Translation(Coordonnees);
			_Modele.RenderWOshadow(_Matrix);
			_RenderShadow();
		}
		
		internal void _RenderShadow()
		{
			Matrix matrix = u_Car.Units.u_Car.MatrixInter * Matrix.RotationX(0.7853982f) * Matrix.Translation(Coordonnees);
			// Scaling Y by 1e-5 flattens the tilted model almost to a plane, and the 0.11 lift
			// places it just above the ground.
			_MatrixShadow = matrix * (Matrix.Scaling(1f, 1E-05f, 1f) * Matrix.Translation(0f, 0.11f, 0f));
			_Fdevice.SetTexture(0, _ShadowTex);
			_Fdevice.RenderState.DestinationBlend = Blend.InvSourceAlpha;
			_Fdevice.RenderState.SourceBlend = Blend.SourceAlpha;
			// The shadow texture's alpha is blended over what is already drawn; blending is
			// switched off afterwards so later draws are opaque.
			_Fdevice.RenderState.AlphaBlendEnable = true;
			_Fdevice.Transform.World = _MatrixShadow;
			// Draws every subset of the mesh directly with the shadow transform set above.
			for (int subset = 0; subset < _Modele.MeshLength; subset++)
			{
				_Modele.Modele.DrawSubset(subset);
			}
			_Fdevice.RenderState.AlphaBlendEnable = false;
		}
		
		internal virtual void Destroy()
		{
			// The Disposed_ flag makes repeated Destroy or Dispose calls do nothing after the
			// first.
			if (!Disposed_)
			{
				_Modele.Free();
				_ShadowTex.Dispose();
				Disposed_ = true;
			}
		}

		void IDisposable.Dispose()
		{
			Destroy();
		}

		[Browsable(true)]
		public Quaternion Angle
		{
			get
			{
				return _Angle;
			}
			set
			{
				_Angle = value;
			}
		}

		[Browsable(true)]
		public float NormVitesse
		{
			get
			{
				return _NormVitesse;
			}
			set
			{
				_NormVitesse = value;
			}
		}

		[Browsable(true)]
		public float VitesseRotation
		{
			get
			{
				return _VitesseRotation;
			}
			set
			{
				_VitesseRotation = value;
			}
		}

		[Browsable(true)]
		public Matrix AngleKrisboul
		{
			get
			{
				return _MatrixKrisboulAngle;
			}
			set
			{
				_MatrixKrisboulAngle = value;
			}
		}
		
		#endregion
		#region Destructors
		
		public void Free()
		{
			TObjectHelper.Free(this);
		}
		#endregion
	}
}
