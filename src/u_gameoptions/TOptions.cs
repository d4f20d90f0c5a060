/*
 * Gathers the game's settings in one record, held by the static u_gameoptions.GameOptions field.
 * Being a struct, it is copied on assignment, so changes made to a local copy never reach
 * GameOptions; write through the field instead. Its static constructor runs the u_gameoptions
 * unit's class constructor.
 */
namespace u_gameoptions
{
    using Borland.Delphi;
    using System;
    
    
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
    [TUnitNameAttribute("u_gameoptions")]
    public struct TOptions
    {
        
        public int Antialiasing;
        
        public int Largeur;
        
        public int Hauteur;
        
        public bool Fullscreen;
        
        public string Map;
        
        public string Environement;
        
        public string PlayerName;
        
        public string Vehicule;
        
        public int VolMus;
        
        public int VolEnv;
        
        public bool VolMute;
        
        public string Blur;
        
        public bool PlayNet;
        
        public string IP;
        
        public int Avancement;
        static TOptions()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Units.u_gameoptions).TypeHandle);
        }
    }
}
