// Replaces the math types of Managed DirectX 1.1 (Microsoft.DirectX): a working replacement.
// Direct3D conventions: row vectors (v * M), left-handed, A * B applies A first, then B.
using System;

namespace Microsoft.DirectX
{
    public struct Vector2
    {
        public float X, Y;

        public Vector2(float x, float y)
        {
            X = x;
            Y = y;
        }
    }

    public struct Vector3
    {
        public float X, Y, Z;

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static Vector3 Empty
        {
            get { return new Vector3(); }
        }

        public float Length()
        {
            return (float)Math.Sqrt(Dot(this, this));
        }

        public static float Length(Vector3 v)
        {
            return v.Length();
        }

        public static Vector3 Subtract(Vector3 a, Vector3 b)
        {
            return a - b;
        }

        public static Vector3 Multiply(Vector3 v, float s)
        {
            return s * v;
        }

        // The zero vector stays zero.
        public static Vector3 Normalize(Vector3 v)
        {
            float l = v.Length();
            return l == 0 ? v : (1 / l) * v;
        }

        // (x, y, z, 1) * m, divided by the resulting w.
        public static Vector3 TransformCoordinate(Vector3 v, Matrix m)
        {
            float w = v.X * m.M14 + v.Y * m.M24 + v.Z * m.M34 + m.M44;
            return new Vector3(
                (v.X * m.M11 + v.Y * m.M21 + v.Z * m.M31 + m.M41) / w,
                (v.X * m.M12 + v.Y * m.M22 + v.Z * m.M32 + m.M42) / w,
                (v.X * m.M13 + v.Y * m.M23 + v.Z * m.M33 + m.M43) / w);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        }

        public static Vector3 operator *(float s, Vector3 v)
        {
            return new Vector3(s * v.X, s * v.Y, s * v.Z);
        }

        /// <summary>
        /// Dot is internal here, while Managed DirectX exposes Vector3.Dot as a public method.
        /// </summary>
        internal static float Dot(Vector3 a, Vector3 b)
        {
            return a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        }

        public static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        }
    }

    public struct Vector4
    {
        public float X, Y, Z, W;

        public Vector4(float x, float y, float z, float w)
        {
            X = x;
            Y = y;
            Z = z;
            W = w;
        }
    }

    public struct Quaternion
    {
        public float X, Y, Z, W;

        public static Quaternion Identity
        {
            get { return new Quaternion { W = 1 }; }
        }

        public static Quaternion RotationAxis(Vector3 axis, float angle)
        {
            Vector3 a = (float)Math.Sin(angle / 2) * Vector3.Normalize(axis);
            return new Quaternion { X = a.X, Y = a.Y, Z = a.Z, W = (float)Math.Cos(angle / 2) };
        }

        // Rotates by a, then by b: the Hamilton product b * a.
        public static Quaternion Multiply(Quaternion a, Quaternion b)
        {
            return new Quaternion
            {
                X = b.W * a.X + b.X * a.W + b.Y * a.Z - b.Z * a.Y,
                Y = b.W * a.Y - b.X * a.Z + b.Y * a.W + b.Z * a.X,
                Z = b.W * a.Z + b.X * a.Y - b.Y * a.X + b.Z * a.W,
                W = b.W * a.W - b.X * a.X - b.Y * a.Y - b.Z * a.Z
            };
        }

        // The zero quaternion stays zero.
        public static Quaternion Normalize(Quaternion q)
        {
            float l = (float)Math.Sqrt(q.X * q.X + q.Y * q.Y + q.Z * q.Z + q.W * q.W);
            return l == 0 ? q : new Quaternion { X = q.X / l, Y = q.Y / l, Z = q.Z / l, W = q.W / l };
        }
    }

    public struct Plane
    {
        public float A, B, C, D;

        public static Plane Normalize(Plane p)
        {
            float l = (float)Math.Sqrt(p.A * p.A + p.B * p.B + p.C * p.C);
            return l == 0 ? p : new Plane { A = p.A / l, B = p.B / l, C = p.C / l, D = p.D / l };
        }

        // Signed distance of a point for a normalized plane.
        public float Dot(Vector3 v)
        {
            return A * v.X + B * v.Y + C * v.Z + D;
        }
    }

    public struct Matrix
    {
        public float M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44;

        public static Matrix Identity
        {
            get { return Scaling(1, 1, 1); }
        }

        public static Matrix Translation(float x, float y, float z)
        {
            Matrix m = Identity;
            m.M41 = x;
            m.M42 = y;
            m.M43 = z;
            return m;
        }

        public static Matrix Translation(Vector3 v)
        {
            return Translation(v.X, v.Y, v.Z);
        }

        public static Matrix Scaling(float x, float y, float z)
        {
            return new Matrix { M11 = x, M22 = y, M33 = z, M44 = 1 };
        }

        public static Matrix RotationX(float angle)
        {
            float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
            return new Matrix { M11 = 1, M22 = c, M23 = s, M32 = -s, M33 = c, M44 = 1 };
        }

        // Turns +Z toward +X.
        public static Matrix RotationY(float angle)
        {
            float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
            return new Matrix { M11 = c, M13 = -s, M22 = 1, M31 = s, M33 = c, M44 = 1 };
        }

        // A zero axis gives diag(cos, cos, cos, 1): the identity for angle 0.
        public static Matrix RotationAxis(Vector3 axis, float angle)
        {
            Vector3 n = Vector3.Normalize(axis);
            float x = n.X, y = n.Y, z = n.Z;
            float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle), t = 1 - c;
            return new Matrix
            {
                M11 = t * x * x + c, M12 = t * x * y + s * z, M13 = t * x * z - s * y,
                M21 = t * x * y - s * z, M22 = t * y * y + c, M23 = t * y * z + s * x,
                M31 = t * x * z + s * y, M32 = t * y * z - s * x, M33 = t * z * z + c,
                M44 = 1
            };
        }

        // Does not normalize q; the zero quaternion gives the identity.
        public static Matrix RotationQuaternion(Quaternion q)
        {
            float x = q.X, y = q.Y, z = q.Z, w = q.W;
            return new Matrix
            {
                M11 = 1 - 2 * (y * y + z * z), M12 = 2 * (x * y + z * w), M13 = 2 * (x * z - y * w),
                M21 = 2 * (x * y - z * w), M22 = 1 - 2 * (x * x + z * z), M23 = 2 * (y * z + x * w),
                M31 = 2 * (x * z + y * w), M32 = 2 * (y * z - x * w), M33 = 1 - 2 * (x * x + y * y),
                M44 = 1
            };
        }

        public static Matrix LookAtLH(Vector3 eye, Vector3 at, Vector3 up)
        {
            Vector3 z = Vector3.Normalize(at - eye);
            Vector3 x = Vector3.Normalize(Vector3.Cross(up, z));
            Vector3 y = Vector3.Cross(z, x);
            return new Matrix
            {
                M11 = x.X, M12 = y.X, M13 = z.X,
                M21 = x.Y, M22 = y.Y, M23 = z.Y,
                M31 = x.Z, M32 = y.Z, M33 = z.Z,
                M41 = -Vector3.Dot(x, eye), M42 = -Vector3.Dot(y, eye), M43 = -Vector3.Dot(z, eye), M44 = 1
            };
        }

        // Maps view depth zn..zf to 0..1.
        public static Matrix PerspectiveFovLH(float fovy, float aspect, float zn, float zf)
        {
            float ys = (float)(1 / Math.Tan(fovy / 2));
            return new Matrix
            {
                M11 = ys / aspect, M22 = ys,
                M33 = zf / (zf - zn), M34 = 1,
                M43 = -zn * zf / (zf - zn)
            };
        }

        public static Matrix Multiply(Matrix a, Matrix b)
        {
            float[] x = a.ToArray(), y = b.ToArray(), r = new float[16];
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    for (int k = 0; k < 4; k++)
                    {
                        r[4 * i + j] += x[4 * i + k] * y[4 * k + j];
                    }
                }
            }
            return FromArray(r);
        }

        public static Matrix operator *(Matrix a, Matrix b)
        {
            return Multiply(a, b);
        }

        // Gauss-Jordan elimination with partial pivoting; a singular matrix comes back unchanged.
        public static Matrix Invert(Matrix m)
        {
            float[] src = m.ToArray();
            double[,] g = new double[4, 8];
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    g[i, j] = src[4 * i + j];
                }
                g[i, 4 + i] = 1;
            }
            for (int c = 0; c < 4; c++)
            {
                int p = c;
                for (int i = c + 1; i < 4; i++)
                {
                    if (Math.Abs(g[i, c]) > Math.Abs(g[p, c]))
                    {
                        p = i;
                    }
                }
                if (g[p, c] == 0)
                {
                    return m;
                }
                for (int j = 0; j < 8; j++)
                {
                    double t = g[c, j];
                    g[c, j] = g[p, j];
                    g[p, j] = t;
                }
                double d = g[c, c];
                for (int j = 0; j < 8; j++)
                {
                    g[c, j] /= d;
                }
                for (int i = 0; i < 4; i++)
                {
                    double f = g[i, c];
                    if (i != c && f != 0)
                    {
                        for (int j = 0; j < 8; j++)
                        {
                            g[i, j] -= f * g[c, j];
                        }
                    }
                }
            }
            float[] r = new float[16];
            for (int i = 0; i < 16; i++)
            {
                r[i] = (float)g[i / 4, 4 + i % 4];
            }
            return FromArray(r);
        }

        // Exact element-wise comparison.
        public static bool operator ==(Matrix a, Matrix b)
        {
            float[] x = a.ToArray(), y = b.ToArray();
            for (int i = 0; i < 16; i++)
            {
                if (x[i] != y[i])
                {
                    return false;
                }
            }
            return true;
        }

        public static bool operator !=(Matrix a, Matrix b)
        {
            return !(a == b);
        }

        public override bool Equals(object o)
        {
            return o is Matrix m && this == m;
        }

        public override int GetHashCode()
        {
            int h = 0;
            foreach (float f in ToArray())
            {
                h = h * 31 + f.GetHashCode();
            }
            return h;
        }

        private float[] ToArray()
        {
            return new[] { M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44 };
        }

        private static Matrix FromArray(float[] a)
        {
            return new Matrix
            {
                M11 = a[0], M12 = a[1], M13 = a[2], M14 = a[3],
                M21 = a[4], M22 = a[5], M23 = a[6], M24 = a[7],
                M31 = a[8], M32 = a[9], M33 = a[10], M34 = a[11],
                M41 = a[12], M42 = a[13], M43 = a[14], M44 = a[15]
            };
        }
    }

    // What VertexBuffer.Lock hands out: writes land in the buffer's own storage, in order.
    public class GraphicsStream
    {
        /// <summary>
        /// The Managed DirectX class derives from System.IO.Stream and holds raw bytes; this one is
        /// not a Stream. Each written element takes one slot as a boxed object, so sizes count
        /// elements, not bytes.
        /// </summary>
        internal readonly object[] Data;
        private int _position;

        internal GraphicsStream(object[] data)
        {
            Data = data;
        }

        // Elements beyond the buffer's size are dropped.
        public void Write(Array items)
        {
            foreach (object o in items)
            {
                if (_position < Data.Length)
                {
                    Data[_position++] = o;
                }
            }
        }
    }
}
