/*
 * Builds the six clipping planes of a camera frustum from a view and a projection matrix and keeps
 * them in statics of the u_Frustum unit, shared by every TGFrustum. extractFrustumView rebuilds
 * and normalizes them only when the matrix product changes; the other methods forward Delphi
 * TObject calls to TObjectHelper.
 */
namespace u_Frustum
{
    using Borland.Delphi;
    using Microsoft.DirectX;
    using System;
    using System.Runtime.InteropServices;
    using u_Frustum.Units;
    
    
    [TUnitName("u_Frustum")]
    public partial class TGFrustum
    {
        
        /// <summary>
        /// Its single value only gives the Init constructor a signature distinct from the
        /// parameterless one.
        /// </summary>
        public enum InitMarker : byte
        {
            Default = 0,
        }
        
        /// <summary>
        /// Neither constructor sets anything, since every instance shares the unit's statics.
        /// </summary>
        [TIdentifier("Init")]
        public TGFrustum([In(), DefaultParameterValue(TGFrustum.InitMarker.Default)] InitMarker marker)
        {
        }
        
        public TGFrustum()
        {
        }
        
        public void extractFrustumView(Microsoft.DirectX.Matrix viewmat, Microsoft.DirectX.Matrix projmat)
        {
            // Direct3D transforms row vectors, so column k of this product gives clip component x,
            // y, z or w for k = 1 to 4.
            Units.u_Frustum.viewProjection = (viewmat * projmat);
            // Planes are rebuilt only when the product differs from the one cached at the end of
            // this block.
            if ((Units.u_Frustum.viewProjection != Units.u_Frustum.viewProjection1))
            {
                // Inside means -w <= x <= w: -w <= x becomes column 4 + column 1 (plane 0), x <= w
                // becomes column 4 - column 1 (plane 1); planes 3 and 4 repeat this with column 2
                // for y.
                Units.u_Frustum.ViewFrustum[0].A = Units.u_Frustum.viewProjection.M14 + Units.u_Frustum.viewProjection.M11;
                Units.u_Frustum.ViewFrustum[0].B = Units.u_Frustum.viewProjection.M24 + Units.u_Frustum.viewProjection.M21;
                Units.u_Frustum.ViewFrustum[0].C = Units.u_Frustum.viewProjection.M34 + Units.u_Frustum.viewProjection.M31;
                Units.u_Frustum.ViewFrustum[0].D = Units.u_Frustum.viewProjection.M44 + Units.u_Frustum.viewProjection.M41;
                Units.u_Frustum.ViewFrustum[1].A = Units.u_Frustum.viewProjection.M14 - Units.u_Frustum.viewProjection.M11;
                Units.u_Frustum.ViewFrustum[1].B = Units.u_Frustum.viewProjection.M24 - Units.u_Frustum.viewProjection.M21;
                Units.u_Frustum.ViewFrustum[1].C = Units.u_Frustum.viewProjection.M34 - Units.u_Frustum.viewProjection.M31;
                Units.u_Frustum.ViewFrustum[1].D = Units.u_Frustum.viewProjection.M44 - Units.u_Frustum.viewProjection.M41;
                // Direct3D clip depth runs from 0 to w, so plane 2 is z >= 0, column 3 alone, and
                // plane 5 is column 4 - column 3.
                Units.u_Frustum.ViewFrustum[2].A = Units.u_Frustum.viewProjection.M13;
                Units.u_Frustum.ViewFrustum[2].B = Units.u_Frustum.viewProjection.M23;
                Units.u_Frustum.ViewFrustum[2].C = Units.u_Frustum.viewProjection.M33;
                Units.u_Frustum.ViewFrustum[2].D = Units.u_Frustum.viewProjection.M43;
                Units.u_Frustum.ViewFrustum[3].A = Units.u_Frustum.viewProjection.M14 + Units.u_Frustum.viewProjection.M12;
                Units.u_Frustum.ViewFrustum[3].B = Units.u_Frustum.viewProjection.M24 + Units.u_Frustum.viewProjection.M22;
                Units.u_Frustum.ViewFrustum[3].C = Units.u_Frustum.viewProjection.M34 + Units.u_Frustum.viewProjection.M32;
                Units.u_Frustum.ViewFrustum[3].D = Units.u_Frustum.viewProjection.M44 + Units.u_Frustum.viewProjection.M42;
                Units.u_Frustum.ViewFrustum[4].A = Units.u_Frustum.viewProjection.M14 - Units.u_Frustum.viewProjection.M12;
                Units.u_Frustum.ViewFrustum[4].B = Units.u_Frustum.viewProjection.M24 - Units.u_Frustum.viewProjection.M22;
                Units.u_Frustum.ViewFrustum[4].C = Units.u_Frustum.viewProjection.M34 - Units.u_Frustum.viewProjection.M32;
                Units.u_Frustum.ViewFrustum[4].D = Units.u_Frustum.viewProjection.M44 - Units.u_Frustum.viewProjection.M42;
                Units.u_Frustum.ViewFrustum[5].A = Units.u_Frustum.viewProjection.M14 - Units.u_Frustum.viewProjection.M13;
                Units.u_Frustum.ViewFrustum[5].B = Units.u_Frustum.viewProjection.M24 - Units.u_Frustum.viewProjection.M23;
                Units.u_Frustum.ViewFrustum[5].C = Units.u_Frustum.viewProjection.M34 - Units.u_Frustum.viewProjection.M33;
                Units.u_Frustum.ViewFrustum[5].D = Units.u_Frustum.viewProjection.M44 - Units.u_Frustum.viewProjection.M43;
                // All six planes are normalized, so point distances measured against them are in
                // world units.
                for (int i = 0; i <= 5; i++)
                {
                    // Normalize divides A, B, C and D by the length of (A, B, C): (0, 0, 2, 4) has
                    // length 2 and becomes (0, 0, 1, 2).
                    Units.u_Frustum.ViewFrustum[i] = Microsoft.DirectX.Plane.Normalize(Units.u_Frustum.ViewFrustum[i]);
                }
                // Cached only once all six planes are rebuilt, so a later equal matrix reuses a
                // complete set.
                Units.u_Frustum.viewProjection1 = Units.u_Frustum.viewProjection;
            }
        }
        
        public void Free()
        {
            // Disposes only if the object implements IDisposable, ignoring
            // ObjectDisposedException; otherwise nothing happens.
            TObjectHelper.Free(this);
        }
        
        [return: TAliasTypeAttribute(typeof(TClass))]
        public TClass ClassType()
        {
            // The returned TClass has a null FClassParent, so ClassParent on it returns null.
            return TObjectHelper.ClassType(this);
        }
        
        [TMethodAttribute(4u)]
        public static string ClassName(MetaTGFrustum Self)
        {
            return TObjectHelper.ClassName(Self);
        }
        
        [TMethodAttribute(4u)]
        public static bool ClassNameIs(MetaTGFrustum Self, [In()] string Name)
        {
            return TObjectHelper.ClassNameIs(Self, Name);
        }
        
        [TMethodAttribute(4u)]
        [return: TAliasTypeAttribute(typeof(TClass))]
        public static TClass ClassParent(MetaTGFrustum Self)
        {
            return TObjectHelper.ClassParent(Self);
        }
        
        [TMethodAttribute(4u)]
        public static System.Type ClassInfo(MetaTGFrustum Self)
        {
            return TObjectHelper.ClassInfo(Self);
        }
        
        [TMethodAttribute(4u)]
        public static bool InheritsFrom(MetaTGFrustum Self, TClass AClass)
        {
            // False for a null AClass, and true when both name the same type.
            return TObjectHelper.InheritsFrom(Self, AClass);
        }
        
        [TMethodAttribute(4u)]
        public static System.Reflection.MemberInfo MethodAddress(MetaTGFrustum Self, [In()] string AName)
        {
            // The first public method with exactly this name, or null.
            return TObjectHelper.MethodAddress(Self, AName);
        }
        
        [TMethodAttribute(4u)]
        public static string MethodName(MetaTGFrustum Self, System.Reflection.MemberInfo ACode)
        {
            return TObjectHelper.MethodName(Self, ACode);
        }
        
        public object FieldAddress([In()] string AName)
        {
            // Returns the FieldInfo of a public field, not its value, or null.
            return TObjectHelper.FieldAddress(this, AName);
        }
        
        public void Dispatch(ref object Message)
        {
            TObjectHelper.Dispatch(this, ref Message);
        }
        static TGFrustum()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Units.u_Frustum).TypeHandle);
        }
    }
}
