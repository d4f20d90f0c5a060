/*
 * Draws one menu screen as a textured quad covering the window. The constructor fills a
 * four-vertex buffer with pre-transformed corners sized largeur by hauteur, and Render clears the
 * target, draws that buffer as a two-triangle strip and presents it, with the texture chosen from
 * the public fields i and loading. Destroy releases the textures and the buffer once, and Free and
 * Dispose both lead to it.
 */
using System;
using System.Drawing;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Windows.Forms;

namespace u_Menu
{
    public class TMenu : IDisposable
    {
        internal Device _Fdevice;
        public int i;
        public enum InitTag : byte
        {
            Default
        }
        internal Texture _Multi_tex;
        internal Texture _Solo_tex;
        internal Form _Window;
        public bool loading;
        internal Texture _Loading_tex;
        public bool loadingNetwork;
        internal VertexBuffer _VBuffer;


        public TMenu(Device Fdevice, Form Form, int largeur, int hauteur, InitTag tag = InitTag.Default)
        {
            GraphicsStream VData;
            CustomVertex.TransformedTextured[] Vertices = new CustomVertex.TransformedTextured[4];

            this._Fdevice = Fdevice;
            this._Window = Form;
           this._Loading_tex = TextureLoader.FromFile(this._Fdevice, @"Menu/Images/Loading.png");
            this._VBuffer = new VertexBuffer(typeof(CustomVertex.TransformedTextured), 4, this._Fdevice, Usage.None, CustomVertex.TransformedTextured.Format, Pool.Default);
            // Offsets and size of zero lock the whole buffer.
            VData = this._VBuffer.Lock(0, 0, LockFlags.NoOverwrite);
            // Corners go top-left, top-right, bottom-left, bottom-right so the strip forms two
            // triangles; texture coordinates run from 0 to 1 so the image stretches over the full
            // largeur by hauteur area.
            Vertices[0] = new CustomVertex.TransformedTextured(0, 0, 1, 1, 0, 0);
            Vertices[1] = new CustomVertex.TransformedTextured((float)largeur, 0, 1, 1, 1, 0);
            Vertices[2] = new CustomVertex.TransformedTextured(0, (float)hauteur, 1, 1, 0, 1);
            Vertices[3] = new CustomVertex.TransformedTextured((float)largeur, (float)hauteur, 1, 1, 1, 1);
            VData.Write(Vertices);
            this._VBuffer.Unlock();
            // With culling off, both triangles draw whatever their winding.
            Fdevice.RenderState.CullMode = Cull.None;
            this.i = 0;
            this.loading = false;
            this.loadingNetwork = false;
        }

        public void Render()
        {
            if (null != this._Fdevice)
            {
                this._Fdevice.Clear(ClearFlags.Target|ClearFlags.ZBuffer, Color.BlueViolet, 1, 0);
                this._Fdevice.BeginScene();
                this._Fdevice.SetStreamSource(0, this._VBuffer, 0);
                this._Fdevice.VertexFormat = CustomVertex.TransformedTextured.Format;
                // Math.Abs keeps a negative i valid: i = -3 gives -3 % 2 = -1 in C#, and the
                // absolute value 1 selects _Multi_tex.
                switch (Math.Abs(this.i) % 2)
                {
                    case 0:
                        this._Fdevice.SetTexture(0, this._Solo_tex);
                        break;
                    case 1:
                        this._Fdevice.SetTexture(0, this._Multi_tex);
                        break;
                }
                // The loading image replaces either choice when loading is true.
                if (this.loading)
                {
                    this._Fdevice.SetTexture(0, this._Loading_tex);
                }
                this._Fdevice.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 2);
                this._Fdevice.EndScene();
                this._Fdevice.Present();
            }
        }

        internal virtual void Destroy()
        {
            // The Disposed_ flag makes later Free calls do nothing.
            if (!this.Disposed_)
            {
                if (this._Multi_tex != null)
                    this._Multi_tex.Dispose();
                if (this._Solo_tex != null)
                    this._Solo_tex.Dispose();
                if (this._Loading_tex != null)
                    this._Loading_tex.Dispose();
                this._VBuffer.Dispose();
                this.Disposed_ = true;
            }
        }

        protected internal bool Disposed_;

        void IDisposable.Dispose()
        {
            this.Destroy();
        }

        public void Free()
        {
            ((IDisposable)this).Dispose();
        }
    }
}
