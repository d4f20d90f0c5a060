/*
 * Declares the records the network units exchange: a score entry of pseudo and time, and a
 * player's address, position, orientation and vehicle number. Each struct's static constructor
 * runs the u_NetTypes unit's class constructor.
 */
namespace u_NetTypes
{
    using Borland.Delphi;
    using Microsoft.DirectX;
    using System;
    
    
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
    [TUnitNameAttribute("u_NetTypes")]
    public struct TNetScore
    {
        
        public string Pseudo;
        
        /// <summary>
        /// TNetScoresServer marks an empty slot with Int32.MaxValue, and a lower time ranks higher.
        /// </summary>
        public int Time;
        static TNetScore()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Units.u_NetTypes).TypeHandle);
        }
    }
    
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
    [TUnitNameAttribute("u_NetTypes")]
    public struct TNetPlayer
    {
        
        public string IP;
        
        public Microsoft.DirectX.Vector3 Position;
        
        public Microsoft.DirectX.Quaternion Angle;
        
        public int Vehicle;
        static TNetPlayer()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Units.u_NetTypes).TypeHandle);
        }
    }
}
