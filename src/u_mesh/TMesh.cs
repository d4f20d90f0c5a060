/*
 * Loads a DirectX mesh with its materials, one shared texture, an optional normal map and a shadow
 * texture, then draws it through the fixed-function pipeline or a per-pixel lighting effect. The
 * constructor picks file paths from the object name and the environment, builds the world matrix,
 * loads the mesh, measures its bounding radius and, for most names, rebuilds the vertex layout
 * with tangents. A flattened copy of the world matrix draws a dark, alpha-blended shadow, and the
 * Render variants choose whether the shadow and the lights are used. The static crazylight flag is
 * set by the constructor and switches RenderEffect and Render(Matrix) to unlit drawing for every
 * mesh.
 */
namespace u_mesh
{
    using Borland.Delphi;
    using Microsoft.DirectX;
    using Microsoft.DirectX.Direct3D;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using u_Cam.Units;
    using u_mesh.Units;

    [TUnitName("u_mesh")]
    public partial class TMesh : IDisposable
    {
        internal Effect _Feffect;
        internal int _MeshLength;
        internal string _mesh_path;
        internal Material[] _mat;
        internal Matrix _matrice;
        internal Matrix _matriceShadow;
        /// <summary>
        /// Flattening and offset part of the shadow transform, kept apart so that Render(Matrix)
        /// and RenderWOlights(Matrix) can apply it to any world matrix.
        /// </summary>
        internal Matrix _matriceShadowTemp;
        internal Texture _Shadow;
        internal Texture _Bump;
        /// <summary>
        /// One texture per mesh subset, indexed like _mat, with _MeshLength entries.
        /// </summary>
        internal Texture[] _t;
        internal Mesh _modele;
        internal float _rayon;
        internal string _name;
        internal Device _Fdevice;
        internal Vector3 _position;
        internal string _texture_path;
        public enum InitTag : byte
        {
            Default = 0
        }

        /// <summary>
        /// Locking with offset 0 and size 0 locks the whole vertex buffer; the sphere centre is
        /// thrown away and only the radius is kept, and the buffer must be unlocked again before
        /// the mesh is drawn or cloned.
        /// </summary>
        internal void _CalculateRayon()
        {
            ///<summary>
            ///Calcul du rayon de chaque mesh
            ///</summary>

            Vector3 center;
            _rayon = Geometry.ComputeBoundingSphere(this._modele.VertexBuffer.Lock(0, 0, 0), this._modele.NumberVertices, this._modele.VertexFormat, out center);
            this._modele.VertexBuffer.Unlock();
        }

        internal void _ComputeTangent()
        {
            Mesh mesh;
			// Builds a 56-byte vertex: position (12 bytes at offset 0), normal (12 at 12), one 2D
			// texture coordinate (8 at 24), tangent (12 at 32) and binormal (12 at 44), all in
			// stream 0.
			VertexElement[] elements = new VertexElement[6];
        	elements[0] = new VertexElement(0, 0, DeclarationType.Float3, DeclarationMethod.Default, DeclarationUsage.Position, 0);
        	elements[1] = new VertexElement(0, 12, DeclarationType.Float3, DeclarationMethod.Default, DeclarationUsage.Normal, 0);
        	elements[2] = new VertexElement(0, 24, DeclarationType.Float2, DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, 0);
        	elements[3] = new VertexElement(0, 32, DeclarationType.Float3, DeclarationMethod.Default, DeclarationUsage.Tangent, 0);
        	elements[4] = new VertexElement(0, 44, DeclarationType.Float3, DeclarationMethod.Default, DeclarationUsage.BiNormal, 0);
        	elements[5] = VertexElement.VertexDeclarationEnd;
            // The clone has to exist before the source mesh is disposed, because the vertices are
            // copied from it.
            mesh = this._modele.Clone(MeshFlags.Managed, elements, _Fdevice);
            this._modele.Dispose();
            // Fills the tangent and binormal channels that were added at usage index 0, which the
            // normal-mapping technique can then read.
            mesh.ComputeTangent(0, 0, 0, 0);
            this._modele = mesh;
        }

        internal virtual void Destroy()
        {
            // Disposed_ makes every later call do nothing, so both Dispose and Destroy can be
            // called more than once.
            if (!this.Disposed_)
            {
                this._Shadow.Dispose();
                TObjectHelper.Free(this._Shadow);
                this._modele.Dispose();
                TObjectHelper.Free(this._modele);
                if (this._Bump != null)
                {
                    this._Bump.Dispose();
                    TObjectHelper.Free(this._Bump);
                }
                this._Feffect.Dispose();
                TObjectHelper.Free(this._Feffect);
                // Walks _MeshLength entries, the count that _CreateMesh gave both _t and _mat.
                for (int subset = 0; subset < this._MeshLength; subset++)
                {
                    this._t[subset].Dispose();
                    TObjectHelper.Free(this._t[subset]);
                }
                TObjectHelper.Free(this._mesh_path);
                TObjectHelper.Free(this._name);
                TObjectHelper.Free(this._texture_path);
                this.Disposed_ = true;
            }
        }
        void System.IDisposable.Dispose()
        {
            this.Destroy();
        }

        /// <summary>
        /// Set by _CalculateRayon when the mesh is built; a value assigned here replaces the
        /// computed radius.
        /// </summary>
        [Browsable(true)]
        public float Rayon
        {
            get
            {
                return this._rayon;
            }
            set
            {
                this._rayon = value;
            }
        }

        /// <summary>
        /// After construction this holds the translation of the world matrix; setting it does not
        /// move what is drawn, which follows _matrice.
        /// </summary>
        [Browsable(true)]
        public Vector3 Position
        {
            get
            {
                return this._position;
            }
            set
            {
                this._position = value;
            }
        }

        /// <summary>
        /// Render and RenderWOshadow use this matrix, but _matriceShadow is fixed at construction,
        /// so a new value moves the mesh and not the shadow drawn by Render().
        /// </summary>
        [Browsable(true)]
        public Matrix Matrice
        {
            get
            {
                return this._matrice;
            }
            set
            {
                this._matrice = value;
            }
        }

        [Browsable(true)]
        public Mesh Modele
        {
            get
            {
                return this._modele;
            }
        }

        [Browsable(true)]
        public string Name
        {
            get
            {
                return this._name;
            }
        }

        [Browsable(true)]
        public int MeshLength
        {
            get
            {
                return this._MeshLength;
            }
        }
        /// <summary>
        /// Leaves every field at its default; no device, mesh or texture is loaded.
        /// </summary>
        public TMesh()
        {
        }

        [TIdentifier("init")]
	public TMesh(Device Fdevice, string environement, 	string name, Vector3 rotationaxis, float rotation, Vector3 translation, [In] TMesh.InitTag selector = TMesh.InitTag.Default)
	{
		this._Fdevice = Fdevice;
		this._name = name;
		// crazylight is shared by all meshes, so the environment of the mesh built last decides
		// how every mesh renders.
		u_mesh.crazylight = false;
		this._texture_path = "Media/Textures/" + name + ".dds";
		this._Feffect = Effect.FromFile(Fdevice, "Media/shaders/PerPixelLighting.fx", null, 0, null);
		// Picks the normal map by name: road, cylindre or sphere, and Ground each use their own
		// file in the environment folder, and any other name keeps _Bump null unless the torus
		// case below sets it.
		if (System.String.Compare(this._name, "road") == 0)
		{
			this._Bump = TextureLoader.FromFile(Fdevice, "Media/Textures/" + environement + "/RoadNormal.jpg");
		}
		else
		{
			if (System.String.Compare(this._name, "cylindre") == 0 || 	System.String.Compare(this._name, "sphere") == 0)
			{
				this._Bump = TextureLoader.FromFile(Fdevice, "Media/Textures/" + environement + "/cylindreNormal.jpg");
			}
			else
			{
				if (System.String.Compare(this._name, "Ground") == 0)
				{
					this._Bump = TextureLoader.FromFile(Fdevice, "Media/Textures/" + environement + "/groundNormal.jpg");
				}
			}
		}
		// départ, checkpoint and accelerateur all share the torus mesh and the generic normal map.
		if (System.String.Compare(this._name, "départ") == 0 || System.String.Compare(this._name, 			"checkpoint") == 0 || System.String.Compare(this._name, "accelerateur") 
			== 0)
		{
			this._mesh_path = "Media/Meshs/torus.x";
			this._Bump = TextureLoader.FromFile(Fdevice, "Media/Textures/Normal.jpg");
		}
		else
		{
			this._mesh_path = "Media/Meshs/" + name + ".x";
		}
		if (System.String.Compare(this._name, "tree") == 0)
		{
			this._mesh_path = "Media/Meshs/" + environement + "/" + name + ".x";
		}
		// The sphere reuses the cylindre texture; this assignment always replaces the path set at
		// the top.
		if (System.String.Compare(this._name, "sphere") == 0)
		{
			this._texture_path = "Media/Textures/" + environement + "/" + "cylindre" + ".dds";
		}
		else
		{
			this._texture_path = "Media/Textures/" + environement + "/" + name + ".dds";
		}
		// Rotation is applied first and then the translation. Because _position is still zero
		// here, it ends up as the translation: for translation (5, 0, 2) it becomes (5, 0, 2).
		this._matrice = (Matrix.RotationAxis(rotationaxis, rotation) * Matrix.Translation(translation));
		this._position = Vector3.TransformCoordinate(this._position, this._matrice);
		if (System.String.Compare(environement, "crazy") == 0)
		{
			if (System.String.Compare(this._name, "road") == 0)
			{
				this._mesh_path = "Media/Meshs/" + environement + "/" + name + ".x";
			}
			if (System.String.Compare(this._name, "cylindre") == 0 || 	System.String.Compare(this._name, "sphere") == 0)
			{
				// Scaling by zero after the translation maps every vertex to the origin, so in the
				// crazy environment these meshes draw nothing visible.
				this._matrice *= Matrix.Scaling(0f, 0f, 0f);
			}
			if (System.String.Compare(this._name, "tree") == 0)
			{
				// Applied after _position was computed, so Position does not include this 3-unit
				// drop.
				this._matrice *= Matrix.Translation(0f, -3f, 0f);
			}
			u_mesh.crazylight = true;
		}
		// The mesh must be loaded before the radius is measured; tangents are added last because
		// cloning replaces _modele.
		this._CreateMesh();
		this._CalculateRayon();
		if (System.String.Compare(this._name, "départ") != 0 && System.String.Compare(this._name, 			"checkpoint") != 0 && System.String.Compare(this._name, "accelerateur") 
			!= 0 && System.String.Compare(this._name, "sphere") != 0 && System.String.Compare(this._name, "krisboul") != 0)
		{
			this._ComputeTangent();
		}
		// Light 0 must already be set on the device. The scale squashes height to almost zero and
		// the translation lifts the result to 0.11 and shifts it by the light direction: world
		// point (2, 5, 3) with light direction (0.5, -1, 0.3) lands at about (2.5, 0.110005, 3.3).
		this._matriceShadowTemp = (Matrix.Scaling(1f, 0.000001f, 1f) * Matrix.Translation(this._Fdevice.Lights[0].Direction.X, 0.11f, this._Fdevice.Lights[0].Direction.Z));
		this._matriceShadow = (this._matrice * this._matriceShadowTemp);
		this._Shadow = TextureLoader.FromFile(Fdevice, "Media/Textures/Alpha.png");
		this._Feffect.Technique = "NormalMapping";
		// Stores the effect parameter names in shared fields that RenderEffect passes to SetValue.
		u_mesh.view = "view";
		u_mesh.world = "world";
		u_mesh.projection = "projection";
		u_mesh.positionhandle = "cameraPosition";
		u_mesh.@base = "Base";
		u_mesh.bump = "Bump";
		u_mesh.ambient = "ambientLightColor";
		u_mesh.diffuse = "diffuseLightColor";
	}

        public virtual void Render()
        {
            // The shadow is drawn before the mesh, each with its own world matrix.
            this._Fdevice.Transform.World = this._matriceShadow;
            this._RenderShadow();
            this._Fdevice.Transform.World = this._matrice;
            this._RenderMesh();
        }

        public void RenderEffect()
        {

            // In the crazy environment the effect is skipped and the fixed pipeline draws the mesh
            // with lighting still on.
            if (u_mesh.crazylight)
                this.RenderWOshadow();
            else
            {
                this._Feffect.SetValue(u_mesh.view, this._Fdevice.Transform.View);
                this._Feffect.SetValue(u_mesh.world, this.Matrice);
                this._Feffect.SetValue(u_mesh.projection, this._Fdevice.Transform.Projection);
                this._Feffect.SetValue(u_mesh.positionhandle, new Vector4(u_Cam.Campos.X, u_Cam.Campos.Y, u_Cam.Campos.Z, 1f));
                // Each subset sets its own texture and material colours; _Bump is the same for all
                // and may be null for names with no normal map.
                for (int subset = 0; subset < this._MeshLength; subset++)
                {
                    this._Feffect.SetValue(u_mesh.@base, this._t[subset]);
                    this._Feffect.SetValue(u_mesh.bump, this._Bump);
                    this._Feffect.SetValue(u_mesh.ambient, this._mat[subset].AmbientColor);
                    this._Feffect.SetValue(u_mesh.diffuse, this._mat[subset].DiffuseColor);
                    // Begin returns the number of passes in the current technique, and each pass
                    // draws the subset once.
                    int passes = this._Feffect.Begin(FX.None);
                    for (int pass = 0; pass < passes; pass++)
                    {
                        this._Feffect.BeginPass(pass);
                        this._modele.DrawSubset(subset);
						this._Feffect.EndPass();
                    }
                    this._Feffect.End();
                }
            }
        }

        public void Render(Matrix matrice)
        {
            //affiche le mesh avec la matrice du l'argument
            if (u_mesh.crazylight)
                this.RenderWOshadowWOlights(matrice);
            else
            {
                // Builds the shadow from the given matrix, so it follows the caller's transform,
                // unlike Render().
                this._Fdevice.Transform.World = Matrix.Multiply(matrice, this._matriceShadowTemp);
                this._RenderShadow();
                this._Fdevice.Transform.World = matrice;
                this._RenderMesh();
            }
        }

        public void RenderWOshadow()
        {
            //affiche le mesh sans l'ombre
            this._Fdevice.Transform.World = this._matrice;
            this._RenderMesh();
        }

        public void RenderWOshadow(Matrix matrice)
        {
            //affiche le mesh avec la matrice du l'argument sans l'ombre
            this._Fdevice.Transform.World = matrice;
            this._RenderMesh();
        }

        /// <summary>
        /// Lighting and light 0 are switched back on afterwards, whatever state they were in before
        /// the call.
        /// </summary>
        public void RenderWOshadowWOlights()
        {
            //affiche le mesh sans l'ombre et sans les lights
            this._Fdevice.Lights[0].Enabled = false;
            this._Fdevice.RenderState.Lighting = false;
            this._Fdevice.Transform.World = this._matrice;
            this._RenderMesh();
            this._Fdevice.RenderState.Lighting = true;
            this._Fdevice.Lights[0].Enabled = true;
        }

        public void RenderWOshadowWOlights(Matrix matrice)
        {
            //affiche le mesh avec la matrice du l'argument sans l'ombre sans les lights
            this._Fdevice.Lights[0].Enabled = false;
            this._Fdevice.RenderState.Lighting = false;
            this._Fdevice.Transform.World = matrice;
            this._RenderMesh();
            this._Fdevice.RenderState.Lighting = true;
            this._Fdevice.Lights[0].Enabled = true;
        }

        /// <summary>
        /// The shadow is also drawn with lighting off, after the mesh this time.
        /// </summary>
        public void RenderWOlights()
        {
            //affiche le mesh avec l'ombre et sans les lights
            this._Fdevice.Lights[0].Enabled = false;
            this._Fdevice.RenderState.Lighting = false;
            this._Fdevice.Transform.World = this._matrice;
            this._RenderMesh();
            this._Fdevice.Transform.World = this._matriceShadow;
            this._RenderShadow();
            this._Fdevice.RenderState.Lighting = true;
            this._Fdevice.Lights[0].Enabled = true;
        }

        public void RenderWOlights(Matrix matrice)
        {
            //affiche le mesh avec la matrice du l'argument sans les lights
            this._Fdevice.Lights[0].Enabled = false;
            this._Fdevice.RenderState.Lighting = false;
            this._Fdevice.Transform.World = matrice;
            this._RenderMesh();
            this._Fdevice.Transform.World = Matrix.Multiply(matrice, this._matriceShadowTemp);
            this._RenderShadow();
            this._Fdevice.RenderState.Lighting = true;
            this._Fdevice.Lights[0].Enabled = true;
        }

        internal void _CreateMesh()
        {
            ///<summary>
            ///Construction du mesh et des textures associees
            ///</summary>	
            ExtendedMaterial[] materials;
            // The mesh file is loaded again on every call, but textures and materials are only
            // built while _t is still null.
            this._modele = Mesh.FromFile(this._mesh_path, MeshFlags.Managed, this._Fdevice, out materials);
            checked
            {
                if (this._t == null)
                {
                    int _NumMat;
                    if (materials == null)
                        _NumMat = 0;
                    else
                        _NumMat = materials.Length;
                    // The subset count is the number of materials in the file; when there are
                    // none, _RenderMesh draws nothing.
                    this._MeshLength = _NumMat;

                    Array.Resize(ref this._t, _NumMat);
                    Array.Resize(ref this._mat, _NumMat);

                    for (int subset = 0; subset < _NumMat; subset++)
                    {
                        this._mat[subset] = materials[subset].Material3D;
                        // Ambient is copied from diffuse so that ambient light tints each subset
                        // with its diffuse colour.
                        this._mat[subset].Ambient = this._mat[subset].Diffuse;
                        // Every subset gets the same texture from _texture_path, whatever texture
                        // the file's material names.
                        this._t[subset] = TextureLoader.FromFile(this._Fdevice, this._texture_path);
                    }
                }
            }
        }

        public void Free()
        {
            TObjectHelper.Free(this);
        }

        protected internal bool Disposed_;
        /// <summary>
        /// Same as RenderEffect, but the given matrix is passed as the world parameter; in the
        /// crazy environment it draws with no shadow and no lights.
        /// </summary>
        public void RenderEffect(Matrix matrice)
        {
            if (u_mesh.crazylight)
                this.RenderWOshadowWOlights(matrice);
            else
            {
                this._Feffect.SetValue(u_mesh.view, this._Fdevice.Transform.View);
                this._Feffect.SetValue(u_mesh.world, matrice);
                this._Feffect.SetValue(u_mesh.projection, this._Fdevice.Transform.Projection);
                this._Feffect.SetValue(u_mesh.positionhandle, new Vector4(u_Cam.Campos.X, u_Cam.Campos.Y, u_Cam.Campos.Z, 1f));
                for (int subset = 0; subset < this._MeshLength; subset++)
                {
                    this._Feffect.SetValue(u_mesh.@base, this._t[subset]);
                    this._Feffect.SetValue(u_mesh.bump, this._Bump);
                    this._Feffect.SetValue(u_mesh.ambient, this._mat[subset].AmbientColor);
                    this._Feffect.SetValue(u_mesh.diffuse, this._mat[subset].DiffuseColor);
                    int passes = this._Feffect.Begin(FX.None);
                    for (int pass = 0; pass < passes; pass++)
                    {
                        this._Feffect.BeginPass(pass);
                        this._modele.DrawSubset(subset);
                        this._Feffect.EndPass();
                    }
                    this._Feffect.End();
                }
            }
        }

        internal void _RenderMesh()
        {
            checked
            {
                // Sets the device material and texture stage 0 for each subset before drawing it,
                // leaving the last ones set afterwards.
                for (int subset = 0; subset < this._MeshLength; subset++)
                {
                    this._Fdevice.Material = this._mat[subset];
                    this._Fdevice.SetTexture(0, this._t[subset]);
                    this._modele.DrawSubset(subset);
                }
            }
        }

        internal void _RenderShadow()
        {
            // Material is a value type, so stored keeps the caller's material and shadowMaterial
            // is a copy that can be changed.
            Material stored = this._Fdevice.Material;
            Material shadowMaterial = this._Fdevice.Material;
            shadowMaterial.Diffuse = Color.Black;
            shadowMaterial.Emissive = Color.Black;
            this._Fdevice.Material = shadowMaterial;
            // Source-alpha blending lets the alpha of the shadow texture decide how dark each
            // pixel gets.
            this._Fdevice.RenderState.AlphaBlendEnable = true;
            this._Fdevice.RenderState.SourceBlend = Microsoft.DirectX.Direct3D.Blend.SourceAlpha;
            this._Fdevice.RenderState.DestinationBlend = Microsoft.DirectX.Direct3D.Blend.InvSourceAlpha;
            this._Fdevice.SetTexture(0, this._Shadow);
            // Only subset 0 is drawn, so the shadow covers just the first subset's geometry.
            this._modele.DrawSubset(0);
            // Blending is turned off afterwards rather than restored, and texture stage 0 still
            // holds the shadow texture until the next draw sets another.
            this._Fdevice.RenderState.AlphaBlendEnable = false;
            this._Fdevice.Material = stored;
        }
    }
}
