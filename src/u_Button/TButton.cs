/*
 * Draws a textured 200 by 50 pixel quad centred on a screen point, choosing one of two textures by
 * a focus flag, and carries two callbacks a menu can fire. The constructor loads both textures,
 * builds the vertex buffer through _SetVBuffer and points both callbacks at the empty _Default.
 * After that, the owner sets Focused and calls Draw each frame. Dispose releases the textures and
 * buffer once; subclasses override Draw and Dispose and reuse DrawButton and base.Dispose.
 */
using System;
using System.Runtime.InteropServices;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

using System.Windows.Forms;

using Borland.Delphi;

namespace u_Button
{
	public delegate void TClicEvent();
	public delegate void TFocusEvent();

	[Borland.Delphi.TUnitName("u_Button")]
	public partial class TButton : IDisposable
	{
		public enum InitMarker : byte
		{
			Default
		}
		/// <summary>
		/// TMenuIG.AddButton replaces this when given an action, and the menu invokes it while
		/// Return is down on the focused button.
		/// </summary>
		public TClicEvent Clic;
		/// <summary>
		/// The menu invokes this on every frame the button holds focus, not only when focus
		/// arrives.
		/// </summary>
		public TFocusEvent OnFocus;
		protected internal bool Disposed_;
		internal bool _Focused;
		internal Microsoft.DirectX.Direct3D.Device _Fdevice;
		internal System.Windows.Forms.Form _window;
		internal Microsoft.DirectX.Vector2 _center;
		internal string _name;
		internal Microsoft.DirectX.Direct3D.Texture _TextureFocused;
		internal Microsoft.DirectX.Direct3D.Texture _TextureUnFocused;
		internal Microsoft.DirectX.Direct3D.VertexBuffer _VBuffer;

		[Borland.Delphi.TIdentifier("Init")]
		public TButton(Microsoft.DirectX.Direct3D.Device Fdevice, System.Windows.Forms.Form window, string name, Microsoft.DirectX.Vector2 center, [In, DefaultParameterValue(default(TButton.InitMarker))] TButton.InitMarker selector)
		{
			 this._Fdevice = Fdevice;
			 this._window = window;
			 this._center = center;
			 this._Focused = false;
			 this._name = name;

			 // Paths come from the name, so a button named Play needs
			 // Media/Textures/Buttons/Play_focus.png and Play_unfocus.png. A missing file fails
			 // here, before any vertex buffer exists.
			 this._TextureFocused = Microsoft.DirectX.Direct3D.TextureLoader.FromFile(Fdevice, "Media/Textures/Buttons/" + name + "_focus" + ".png");
			 this._TextureUnFocused = Microsoft.DirectX.Direct3D.TextureLoader.FromFile(Fdevice, "Media/Textures/Buttons/" + name + "_unfocus" + ".png");

			this._SetVBuffer();
			// Both callbacks start as the empty _Default, so the menu can invoke them without a
			// null check.
			this.OnFocus = new TFocusEvent(this._Default);
			this.Clic = new TClicEvent(this._Default);
		}

		public TButton()
		{
		}

		public virtual void Draw()
		{
			this.DrawButton();
		}

		public void DrawButton()
		{
			// Stream, format and texture are set on every draw because other draws on the shared
			// device, such as the menu background, set their own.
			this._Fdevice.SetStreamSource(0, this._VBuffer, 0);

			 this._Fdevice.VertexFormat = Microsoft.DirectX.Direct3D.VertexFormats.Transformed | Microsoft.DirectX.Direct3D.VertexFormats.Texture1;

			if(this._Focused)
			{
				this._Fdevice.SetTexture(0, this._TextureFocused);
			}
			else
			{
				this._Fdevice.SetTexture(0, this._TextureUnFocused);
			}

			// Each pixel becomes source times its alpha plus the existing pixel times one minus
			// that alpha, so transparent parts of the PNG show what lies behind.
			this._Fdevice.RenderState.DestinationBlend = Microsoft.DirectX.Direct3D.Blend.InvSourceAlpha;
			this._Fdevice.RenderState.SourceBlend = Microsoft.DirectX.Direct3D.Blend.SourceAlpha;

			 this._Fdevice.RenderState.AlphaBlendEnable = true;

			 this._Fdevice.DrawPrimitives(Microsoft.DirectX.Direct3D.PrimitiveType.TriangleStrip, 0, 2);

			 // Blending is switched off again so later draws stay opaque unless they enable it
			 // themselves.
			 this._Fdevice.RenderState.AlphaBlendEnable = false;
		}

		public virtual void Dispose()
		{
			if(this.Disposed_ == false)
			{
				 TObjectHelper.Free(this._name);
				 this._TextureFocused.Dispose();
				 this._TextureUnFocused.Dispose();
				 this._VBuffer.Dispose();

				this.Disposed_ = true;
			}
		}

		internal void _SetVBuffer()
		{
			Microsoft.DirectX.GraphicsStream stream = default(Microsoft.DirectX.GraphicsStream);
			Microsoft.DirectX.Direct3D.CustomVertex.TransformedTextured[] vertices = new Microsoft.DirectX.Direct3D.CustomVertex.TransformedTextured[4];

			this._VBuffer = new Microsoft.DirectX.Direct3D.VertexBuffer(typeof(Microsoft.DirectX.Direct3D.CustomVertex.TransformedTextured), 4, this._Fdevice, Microsoft.DirectX.Direct3D.Usage.None, Microsoft.DirectX.Direct3D.VertexFormats.Transformed | Microsoft.DirectX.Direct3D.VertexFormats.Texture1, Microsoft.DirectX.Direct3D.Pool.Default);

			 stream = this._VBuffer.Lock(0, 0, Microsoft.DirectX.Direct3D.LockFlags.None);

			// Corners run top-left, top-right, bottom-left, bottom-right, the order a two-triangle
			// strip needs. Coordinates are screen pixels with rhw 1, and u and v span 0 to 1 over
			// the whole texture. For centre (400, 300) the corners are (300, 275) and (500, 325).
			vertices[0] = new Microsoft.DirectX.Direct3D.CustomVertex.TransformedTextured(this._center.X - 100, this._center.Y - 25, 0f, 1f, 0f, 0f);
			vertices[1] = new Microsoft.DirectX.Direct3D.CustomVertex.TransformedTextured(this._center.X + 100, this._center.Y - 25, 0f, 1f, 1f, 0f);
			vertices[2] = new Microsoft.DirectX.Direct3D.CustomVertex.TransformedTextured(this._center.X - 100, this._center.Y + 25, 0f, 1f, 0f, 1f);
			vertices[3] = new Microsoft.DirectX.Direct3D.CustomVertex.TransformedTextured(this._center.X + 100, this._center.Y + 25, 0f, 1f, 1f, 1f);

			 stream.Write(vertices);

			 this._VBuffer.Unlock();
		}

		internal void _Default()
		{
		}

		/// <summary>
		/// TMenuIG writes this each frame. DrawButton reads it to pick the texture, and subclasses
		/// read it to decide whether to take input.
		/// </summary>
		[System.ComponentModel.Browsable(true)]
		public bool Focused
		{
			get
			{
				return this._Focused;
			}

			set
			{
				this._Focused = value;
			}
		}

		/// <summary>
		/// This is read-only, and the vertex buffer is built from it once. The menu sorts buttons
		/// by it.
		/// </summary>
		[System.ComponentModel.Browsable(true)]
		public Microsoft.DirectX.Vector2 Position
		{
			get
			{
				return this._center;
			}
		}

		/// <summary>
		/// TMenuIG.FindButton matches on this. Setting it does not reload the textures chosen from
		/// the constructor's name.
		/// </summary>
		[System.ComponentModel.Browsable(true)]
		public string Name
		{
			get
			{
				return this._name;
			}

			set
			{
				this._name = value;
			}
		}

		/// <summary>
		/// This method and the ones below forward to TObjectHelper with this instance or the
		/// metaclass.
		/// </summary>
		public void Free()
		{
			TObjectHelper.Free(this);
		}

		[return: Borland.Delphi.TAliasType(typeof(TClass))]
		public TClass ClassType()
		{
			return TObjectHelper.ClassType(this);
		}

		[Borland.Delphi.TMethod(4u)]
		public static string ClassName(TButton.MetaTButton Self)
		{
			return TObjectHelper.ClassName(Self);
		}

		[Borland.Delphi.TMethod(4u)]
		public static bool ClassNameIs(TButton.MetaTButton Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}

		[Borland.Delphi.TMethod(4u)]
		[return: Borland.Delphi.TAliasType(typeof(TClass))]
		public static TClass ClassParent(TButton.MetaTButton Self)
		{
			return TObjectHelper.ClassParent(Self);
		}

		[Borland.Delphi.TMethod(4u)]
		public static Type ClassInfo(TButton.MetaTButton Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}

		[Borland.Delphi.TMethod(4u)]
		public static bool InheritsFrom(TButton.MetaTButton Self, TClass AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}

		[Borland.Delphi.TMethod(4u)]
		public static System.Reflection.MemberInfo MethodAddress(TButton.MetaTButton Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}

		[Borland.Delphi.TMethod(4u)]
		public static string MethodName(TButton.MetaTButton Self, System.Reflection.MemberInfo ACode)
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
