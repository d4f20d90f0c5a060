// Replaces Managed DirectX 1.1 Direct3D (Microsoft.DirectX.Direct3D): a plain stand-in that draws nothing.
// Calls never throw and loaders return non-null objects. Device states remember what is set.
// Working parts: Mesh.FromFile reads the vertex positions of a text .x file, ComputeBoundingSphere
// computes the real sphere, SurfaceLoader.Save writes a blank PNG of the back-buffer size.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Microsoft.DirectX.Direct3D
{
    [Flags]
    public enum ClearFlags { Target = 1, ZBuffer = 2 }
    public enum Format { X8R8G8B8 }
    public enum DepthFormat { D16, D24S8 }
    public enum Usage { None, RenderTarget }
    public enum Pool { Default }
    [Flags]
    public enum VertexFormats { Position = 1, Normal = 2, Texture1 = 4, Transformed = 8 }
    public enum LockFlags { None, NoOverwrite }
    public enum PrimitiveType { TriangleStrip }
    public enum TextureFilter { None, Anisotropic }
    public enum Filter { None }
    public enum Cull { None, CounterClockwise }
    public enum FillMode { Solid }
    public enum ShadeMode { Gouraud }
    public enum Blend { SourceAlpha, InvSourceAlpha }
    public enum LightType { Directional }
    public enum FX { None }
    public enum ShaderFlags { None }
    public enum MeshFlags { Managed }
    public enum DeclarationType { Float2, Float3 }
    public enum DeclarationMethod { Default }
    public enum DeclarationUsage { Position, Normal, TextureCoordinate, Tangent, BiNormal }
    public enum ImageFileFormat { Png }
    public enum BackBufferType { Mono }
    [Flags]
    public enum DrawTextFormat { Left = 0, Center = 1, Right = 2, VerticalCenter = 4, Bottom = 8 }
    public enum SwapEffect { Discard }
    public enum MultiSampleType { None, NonMaskable, TwoSamples, FourSamples, EightSamples, SixteenSamples }
    public enum PresentInterval { Immediate }
    public enum CreateFlags { HardwareVertexProcessing, SoftwareVertexProcessing }
    public enum DeviceType { Hardware }

    public class PresentParameters
    {
        public bool Windowed, EnableAutoDepthStencil;
        public SwapEffect SwapEffect;
        public MultiSampleType MultiSample;
        public PresentInterval PresentationInterval;
        public DepthFormat AutoDepthStencilFormat;
        public int BackBufferWidth, BackBufferHeight, BackBufferCount;
        public Format BackBufferFormat;
    }

    public class DeviceCaps
    {
        public bool SupportsHardwareTransformAndLight
        {
            // This is always true, whatever adapter or device type GetDeviceCaps was asked about,
            // where Direct3D reports the hardware's real capability.
            get { return true; }
        }
    }

    public class Caps
    {
        public DeviceCaps DeviceCaps
        {
            get { return new DeviceCaps(); }
        }
    }

    public static class Manager
    {
        public static Caps GetDeviceCaps(int adapter, DeviceType type)
        {
            return new Caps();
        }
    }

    public class Light
    {
        public LightType Type;
        public Color Diffuse, Specular;
        public Vector3 Direction;
        public bool Enabled;

        public void Update()
        {
        }
    }

    public class Sampler
    {
        public TextureFilter MipFilter, MinFilter, MagFilter;
        public int MaxAnisotropy;
    }

    public class RenderStates
    {
        public Cull CullMode;
        public bool Lighting, NormalizeNormals, DitherEnable, AlphaBlendEnable;
        public FillMode FillMode;
        public ShadeMode ShadeMode;
        public float DepthBias;
        public Color Ambient;
        public Blend SourceBlend, DestinationBlend;
    }

    public class Transforms
    {
        public Matrix World = Matrix.Identity, View = Matrix.Identity, Projection = Matrix.Identity;
    }

    // Lights[i] and SamplerState[i]: each slot is created on first use and then kept.
    public class StateList<T> where T : new()
    {
        private readonly Dictionary<int, T> _items = new Dictionary<int, T>();

        public T this[int index]
        {
            get
            {
                if (!_items.TryGetValue(index, out T item))
                {
                    _items[index] = item = new T();
                }
                return item;
            }
        }
    }

    public struct ColorValue
    {
        public float Red, Green, Blue, Alpha;

        internal ColorValue(Color c)
        {
            Red = c.R / 255f;
            Green = c.G / 255f;
            Blue = c.B / 255f;
            Alpha = c.A / 255f;
        }
    }

    public struct Material
    {
        public Color Diffuse, Ambient, Emissive;

        public ColorValue AmbientColor
        {
            get { return new ColorValue(Ambient); }
        }

        public ColorValue DiffuseColor
        {
            get { return new ColorValue(Diffuse); }
        }
    }

    public struct ExtendedMaterial
    {
        public Material Material3D;
    }

    public class Device
    {
        public VertexFormats VertexFormat;
        public Material Material;
        public readonly RenderStates RenderState = new RenderStates();
        public readonly Transforms Transform = new Transforms();
        public readonly StateList<Sampler> SamplerState = new StateList<Sampler>();
        public readonly StateList<Light> Lights = new StateList<Light>();
        private PresentParameters _present;

        public Device(int adapter, DeviceType type, Control window, CreateFlags flags, params PresentParameters[] present)
        {
            // Only the first set of parameters is kept, and the window and flags are ignored. No
            // device is created, so this constructor cannot fail as Direct3D device creation can.
            _present = present[0];
        }

        public void Reset(params PresentParameters[] present)
        {
            _present = present[0];
        }

        public void Clear(ClearFlags flags, Color color, float z, int stencil)
        {
        }

        public void BeginScene()
        {
        }

        public void EndScene()
        {
        }

        public void Present()
        {
        }

        public void SetStreamSource(int stream, VertexBuffer buffer, int offset)
        {
        }

        public void SetTexture(int stage, BaseTexture texture)
        {
        }

        public void DrawPrimitives(PrimitiveType type, int start, int count)
        {
        }

        public Surface GetBackBuffer(int swapChain, int index, BackBufferType type)
        {
            // Each call builds a new Surface sized from the parameters last given to the
            // constructor or Reset, where Direct3D returns the swap chain's existing back buffer.
            return new Surface(_present.BackBufferWidth, _present.BackBufferHeight);
        }
    }

    // Base of every resource; Dispose does nothing, so calling it twice is safe.
    public class Resource : IDisposable
    {
        public void Dispose()
        {
        }
    }

    public class BaseTexture : Resource
    {
    }

    public class Texture : BaseTexture
    {
        private readonly int _width, _height;

        internal Texture()
        {
        }

        public Texture(Device device, int width, int height, int levels, Usage usage, Format format, Pool pool)
        {
            _width = width;
            _height = height;
        }

        public Surface GetSurfaceLevel(int level)
        {
            return new Surface(_width, _height);
        }
    }

    public class Surface : Resource
    {
        internal readonly int Width, Height;

        internal Surface(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public void ReleaseGraphics()
        {
        }
    }

    public static class TextureLoader
    {
        // The file is not read.
        public static Texture FromFile(Device device, string file)
        {
            // The texture's width and height stay 0, so GetSurfaceLevel gives a 0 by 0 surface,
            // which SurfaceLoader.Save writes as a 1 by 1 PNG.
            return new Texture();
        }
    }

    public static class SurfaceLoader
    {
        // Writes a blank PNG of the surface's size, creating the folder if needed.
        public static void Save(string file, ImageFileFormat format, Surface surface)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            // The format argument is ignored and no pixels are copied. Each side is raised to at
            // least 1 because Bitmap refuses a size of 0.
            using (Bitmap image = new Bitmap(Math.Max(1, surface.Width), Math.Max(1, surface.Height)))
            {
                image.Save(file, ImageFormat.Png);
            }
        }
    }

    public class VertexBuffer : Resource
    {
        private readonly object[] _data;

        public VertexBuffer(Type vertexType, int count, Device device, Usage usage, VertexFormats format, Pool pool)
        {
            _data = new object[count];
        }

        // Every lock writes from the start of the buffer.
        public GraphicsStream Lock(int offset, int size, LockFlags flags)
        {
            return new GraphicsStream(_data);
        }

        public void Unlock()
        {
        }
    }

    public class IndexBuffer : Resource
    {
        public IndexBuffer(Type indexType, int count, Device device, Usage usage, Pool pool)
        {
        }
    }

    public class RenderToSurface : Resource
    {
        public RenderToSurface(Device device, int width, int height, Format format, bool depthStencil, DepthFormat depthFormat)
        {
        }

        public void BeginScene(Surface target)
        {
        }

        public void EndScene(Filter filter)
        {
        }
    }

    public class Include
    {
    }

    public class EffectPool
    {
    }

    public class EffectHandle
    {
        public static EffectHandle FromString(string name)
        {
            return new EffectHandle();
        }

        public static implicit operator EffectHandle(string name)
        {
            return FromString(name);
        }
    }

    public class Effect : Resource
    {
        public EffectHandle Technique { get; set; }

        // The file is not read.
        public static Effect FromFile(Device device, string file, Include include, ShaderFlags flags, EffectPool pool)
        {
            return new Effect();
        }

        public void SetValue<T>(EffectHandle parameter, T value)
        {
        }

        // The number of passes: one, so callers draw once.
        public int Begin(FX flags)
        {
            return 1;
        }

        public void BeginPass(int pass)
        {
        }

        public void EndPass()
        {
        }

        public void End()
        {
        }
    }

    public class Sprite
    {
    }

    public class Font : Resource
    {
        public Font(Device device, System.Drawing.Font font)
        {
        }

        /// <summary>
        /// Both overloads return 0 here, while D3DX DrawText returns the height of the drawn text.
        /// </summary>
        public int DrawText(Sprite sprite, string text, int x, int y, Color color)
        {
            return 0;
        }

        public int DrawText(Sprite sprite, string text, Rectangle rect, DrawTextFormat format, Color color)
        {
            return 0;
        }
    }

    public class CustomVertex
    {
        public struct TransformedTextured
        {
            public const VertexFormats Format = VertexFormats.Transformed | VertexFormats.Texture1;
            public float X, Y, Z, Rhw, Tu, Tv;

            public TransformedTextured(float x, float y, float z, float rhw, float tu, float tv)
            {
                X = x;
                Y = y;
                Z = z;
                Rhw = rhw;
                Tu = tu;
                Tv = tv;
            }
        }

        /// <summary>
        /// This struct is empty here, with no fields and no Format constant, unlike the Managed
        /// DirectX vertex type.
        /// </summary>
        public struct PositionNormalTextured
        {
        }
    }

    public struct VertexElement
    {
        public static readonly VertexElement VertexDeclarationEnd = new VertexElement();

        public VertexElement(short stream, short offset, DeclarationType type, DeclarationMethod method, DeclarationUsage usage, byte index)
        {
        }
    }

    // A mesh keeps its vertex positions (boxed Vector3) in its vertex buffer; it draws nothing.
    public class BaseMesh : Resource
    {
        public readonly VertexBuffer VertexBuffer;
        public readonly int NumberVertices;
        public VertexFormats VertexFormat
        {
            // The value is always Position, whatever format the mesh was loaded or cloned with.
            get { return VertexFormats.Position; }
        }
        internal readonly Vector3[] Positions;

        internal BaseMesh(Vector3[] positions)
        {
            Positions = positions;
            NumberVertices = positions.Length;
            VertexBuffer = new VertexBuffer(typeof(Vector3), positions.Length, null, Usage.None, VertexFormat, Pool.Default);
            VertexBuffer.Lock(0, 0, LockFlags.None).Write(positions);
        }

        public void DrawSubset(int subset)
        {
        }
    }

    public class Mesh : BaseMesh
    {
        private const string Number = @"[-+]?(\d+\.?\d*|\.\d+)([eE][-+]?\d+)?";

        private Mesh(Vector3[] positions) : base(positions)
        {
        }

        // Reads a text .x file: the vertex positions of the first Mesh block, and one material per
        // Material block (its colours are not read: nothing is drawn).
        public static Mesh FromFile(string file, MeshFlags flags, Device device, out ExtendedMaterial[] materials)
        {
            string text = File.ReadAllText(file);
            // Only text .x files are handled, and faces, normals and texture coordinates are not
            // read. A file with no Mesh block gives a mesh of 0 vertices.
            Match block = Regex.Match(text, @"(?<!template\s+)\bMesh\b[^{;]*\{");
            Vector3[] positions = new Vector3[0];
            if (block.Success)
            {
                // The vertex count, then x;y;z; for each vertex.
                int start = block.Index + block.Length;
                positions = new Vector3[(int)Numbers(text, start, 1)[0]];
                float[] v = Numbers(text, start, 1 + 3 * positions.Length);
                for (int i = 0; i < positions.Length; i++)
                {
                    positions[i] = new Vector3(v[3 * i + 1], v[3 * i + 2], v[3 * i + 3]);
                }
            }
            materials = new ExtendedMaterial[Regex.Matches(text, @"(?<!template\s+)\bMaterial\b[^{;]*\{").Count];
            return new Mesh(positions);
        }

        public Mesh Clone(MeshFlags flags, VertexElement[] declaration, Device device)
        {
            // The declaration is ignored and the clone shares this mesh's position array, where
            // Direct3D builds a new mesh laid out by the declaration.
            return new Mesh(Positions);
        }

        public void ComputeTangent(int texStage, int tangentIndex, int binormalIndex, int wrap)
        {
        }

        // The next count numbers of text from index start; missing ones read as 0.
        private static float[] Numbers(string text, int start, int count)
        {
            float[] result = new float[count];
            Match m = Regex.Match(text.Substring(start), Number);
            for (int i = 0; i < count && m.Success; i++, m = m.NextMatch())
            {
                result[i] = float.Parse(m.Value, CultureInfo.InvariantCulture);
            }
            return result;
        }
    }

    public static class Geometry
    {
        // Center: mean of the positions; radius: largest distance from it.
        public static float ComputeBoundingSphere(GraphicsStream stream, int numVertices, VertexFormats format, out Vector3 center)
        {
            List<Vector3> points = new List<Vector3>();
            for (int i = 0; i < numVertices && i < stream.Data.Length; i++)
            {
                if (stream.Data[i] is Vector3 p)
                {
                    points.Add(p);
                }
            }
            Vector3 sum = new Vector3();
            foreach (Vector3 p in points)
            {
                sum = sum + p;
            }
            center = points.Count == 0 ? sum : (1f / points.Count) * sum;
            float radius = 0;
            foreach (Vector3 p in points)
            {
                radius = Math.Max(radius, (p - center).Length());
            }
            return radius;
        }
    }
}
