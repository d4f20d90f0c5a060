/*
 * Hosts the game window's Direct3D device and drives each frame and the in-game menus. The
 * constructor reads Option.ini into the shared GameOptions and creates the device; Loading must
 * run next to build the buffers, render targets, car, map, camera, skydome, effect and start menu.
 * Each frame, the RenderSolo or RenderMulti delegate draws the scene into an offscreen texture and
 * copies it to the back buffer, with or without a blur pass. _DrawCommonGraphique then advances
 * the chrono, draws scores, menus and the frame rate, and presents. Menu buttons push submenus on
 * _MenuStack or start races, and they talk to the rest of the program through static flags such as
 * resetdevice, inNetwork and menu.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Borland.Delphi;
using Borland.Vcl.Units;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace u_Graphique
{
    [TUnitName("u_Graphique")]
    public partial class TGraphique: Form
    {
        /// <summary>
        /// Option kind for the constructor. The constructor takes it as a parameter, but its body
        /// does not read the value.
        /// </summary>
        public enum TInitKind : byte
        {
            ikDefault = 0
        }

        /// <summary>
        /// Camera that builds the view and projection matrices each frame from the player's car.
        /// ReinitCam replaces it rather than resetting it.
        /// </summary>
        public u_Cam.TGCam VGCam;
        /// <summary>
        /// The player's vehicle. Loading and the player options rebuild it, and its NormVitesse
        /// sets the blur intensity.
        /// </summary>
        public u_Car.TCar Car;
        /// <summary>
        /// Race timer. It is re-created with 30 as its third argument each time a race starts or
        /// the main menu returns.
        /// </summary>
        public u_Chrono.TChrono VChrono;
        /// <summary>
        /// Amount passed to VChrono.AddTime on each frame while a race runs and no menu is open.
        /// This class reads it but does not set it.
        /// </summary>
        public int intervalle;
        /// <summary>
        /// Solo score table for the current map. MultiHighScore is shown instead of it while
        /// inNetwork is set.
        /// </summary>
        public u_Highscores.THighScore HighScore;
        public u_Highscores.THighScoreMulti MultiHighScore;
        /// <summary>
        /// Per-frame draw routines that _LoadNetProc picks from the Blur option. RenderSolo is for
        /// local play, and RenderMulti takes the network players' state.
        /// </summary>
        public TGraphiqueProc RenderSolo;
        public TOpponentsProc RenderMulti;
        /// <summary>
        /// Kept after construction so that _ResetDevice can change the size and window mode and
        /// pass the same object to Device.Reset.
        /// </summary>
        internal PresentParameters _FPresentParams;
        internal Microsoft.DirectX.Direct3D.Device _FDevice;
        /// <summary>
        /// _FVertexBuffer and _FIndexBuffer live in Pool.Default, like the render targets, so they
        /// are released before a device reset and rebuilt by Loading.
        /// </summary>
        internal VertexBuffer _FVertexBuffer;
        internal IndexBuffer _FIndexBuffer;
        /// <summary>
        /// Four pre-transformed corner vertices that cover the screen, filled by _SetGround. Every
        /// full-screen copy in this class draws them as a two-triangle strip.
        /// </summary>
        internal VertexBuffer _ScreenBuffer;
        internal u_Frustum.TGFrustum _VGFrustum;
        /// <summary>
        /// Offscreen scene target. Render draws the 3D scene into this surface, which is level 0 of
        /// _renderTexture, so the screen pass can then sample that texture.
        /// </summary>
        internal Microsoft.DirectX.Direct3D.Surface _renderTarget;
        internal Microsoft.DirectX.Direct3D.Texture _renderTexture;
        /// <summary>
        /// Begins and ends scenes on _renderTarget with its own D24S8 depth buffer. _rts2 does the
        /// same for the accumulation and previous-frame targets.
        /// </summary>
        internal RenderToSurface _rts;
        /// <summary>
        /// Motion-blur accumulation target. _RenderAcu writes the mix of the current and previous
        /// frames here, and this result is what the motion path puts on screen.
        /// </summary>
        internal Microsoft.DirectX.Direct3D.Surface _AcuRenderTarget;
        internal Microsoft.DirectX.Direct3D.Texture _AcuRenderTexture;
        /// <summary>
        /// Copy of the last accumulated frame. _RenderPrec writes it after presenting, and
        /// _RenderAcu reads it on the next frame as PrecTexture.
        /// </summary>
        internal Microsoft.DirectX.Direct3D.Surface _renderTargetmoins1;
        internal Microsoft.DirectX.Direct3D.Texture _renderTexturemoins1;
        internal RenderToSurface _rts2;
        /// <summary>
        /// Post-processing effect loaded from post.fx. Its technique is the uppercased Blur option,
        /// and its parameters are set through the static handles created in Loading.
        /// </summary>
        internal Microsoft.DirectX.Direct3D.Effect _Feffect;
        /// <summary>
        /// Opponent cars indexed by network player slot. AddOpponent grows the array, and
        /// _DoMenuAction empties it when a game is left.
        /// </summary>
        internal u_Car.TCar[] _Opponents;
        internal u_mesh.TMesh _skydome;
        /// <summary>
        /// _framerate draws the FPS counter; _ChargementClient draws the network loading message
        /// over the menu.
        /// </summary>
        internal u_UI.TUI _framerate;
        internal u_UI.TUI _ChargementClient;
        internal u_Map.TGMap _Map;
        /// <summary>
        /// Stack of in-game menus. Only the top menu is drawn, and apply actions find its controls
        /// by caption.
        /// </summary>
        internal u_MenuStack.TMenuStack _MenuStack;

        /// <summary>
        /// Resets the static session flags, loads Option.ini into GameOptions and creates the
        /// Direct3D device bound to this form from those options, then shows the form. Loading must
        /// still be called before any frame is rendered.
        /// </summary>
        [TIdentifier("Init")]
        public TGraphique(
                          [In] [DefaultParameterValue(TInitKind.ikDefault)]
                          TInitKind mode)
        {
            // The frame and network code read these static flags. Starting them false means there
            // is no pending reset, no network session and no pending client or server start.
            u_Graphique.Units.u_Graphique.resetdevice = false;
            u_Graphique.Units.u_Graphique.reinitCheckpoint = false;
            u_Graphique.Units.u_Graphique.releasenetwork = false;
            u_Graphique.Units.u_Graphique.inNetwork = false;
            u_Graphique.Units.u_Graphique.hasloadedClient = false;
            u_Graphique.Units.u_Graphique.initnetworkServeur = false;
            u_Graphique.Units.u_Graphique.initnetworkClient = false;
            // The GameOptions fields are passed by reference, so _ReadOption fills them directly;
            // it also sets the remaining options itself.
            this._ReadOption(ref u_gameoptions.Units.u_gameoptions.GameOptions.Antialiasing, ref u_gameoptions.Units.u_gameoptions.GameOptions.Hauteur, ref u_gameoptions.Units.u_gameoptions.GameOptions.Largeur, ref u_gameoptions.Units.u_gameoptions.GameOptions.Fullscreen, ref u_gameoptions.Units.u_gameoptions.GameOptions.Map);
            this.Text = "LCALG";
            CreateFlags createFlags;
            // Capabilities of the default adapter's hardware device, used below to choose hardware
            // or software vertex processing.
            Caps caps = Manager.GetDeviceCaps(0, DeviceType.Hardware);
            this._FPresentParams = new PresentParameters();
            bool fullscreen = u_gameoptions.Units.u_gameoptions.GameOptions.Fullscreen;
            // In windowed mode the client area is sized to the chosen resolution and the window
            // buttons are removed, so the client size matches the back buffer. Fullscreen drops
            // the border and hides the cursor.
            if (!fullscreen)
            {
                this._FPresentParams.Windowed = true;
                base.ClientSize = new Size(u_gameoptions.Units.u_gameoptions.GameOptions.Largeur, u_gameoptions.Units.u_gameoptions.GameOptions.Hauteur);
                base.FormBorderStyle = FormBorderStyle.FixedSingle;
                base.MinimizeBox = false;
                base.MaximizeBox = false;
                base.ControlBox = false;
            }
            else
            {
                this._FPresentParams.Windowed = false;
                base.FormBorderStyle = FormBorderStyle.None;
                Cursor.Hide();
            }
            this._FPresentParams.SwapEffect = SwapEffect.Discard;
            // Maps the Antialiasing option to a multisample type. Values other than 0, 1, 2, 4, 8
            // and 16 match no case and leave MultiSample unset; for example, 3 selects nothing.
            switch (u_gameoptions.Units.u_gameoptions.GameOptions.Antialiasing)
            {
                case 0:
                    this._FPresentParams.MultiSample = MultiSampleType.None;
                    break;
                case 1:
                    this._FPresentParams.MultiSample = MultiSampleType.NonMaskable;
                    break;
                case 2:
                    this._FPresentParams.MultiSample = MultiSampleType.TwoSamples;
                    break;
                case 4:
                    this._FPresentParams.MultiSample = MultiSampleType.FourSamples;
                    break;
                case 8:
                    this._FPresentParams.MultiSample = MultiSampleType.EightSamples;
                    break;
                case 16:
                    this._FPresentParams.MultiSample = MultiSampleType.SixteenSamples;
                    break;
            }
            // Immediate presentation does not wait for vertical sync, so the display refresh does
            // not cap the frame rate.
            this._FPresentParams.PresentationInterval = PresentInterval.Immediate;
            // A 16-bit depth buffer is created automatically for the back buffer. The offscreen
            // targets use their own D24S8 buffers from _SetRTS.
            this._FPresentParams.EnableAutoDepthStencil = true;
            this._FPresentParams.AutoDepthStencilFormat = DepthFormat.D16;
            // The back buffer takes the option resolution, which is also the size of the offscreen
            // textures, so the full-screen quad maps texels one to one.
            this._FPresentParams.BackBufferWidth = u_gameoptions.Units.u_gameoptions.GameOptions.Largeur;
            this._FPresentParams.BackBufferHeight = u_gameoptions.Units.u_gameoptions.GameOptions.Hauteur;
            this._FPresentParams.BackBufferCount = 1;
            this._FPresentParams.BackBufferFormat = Format.X8R8G8B8;
            // The card does vertex processing when it reports hardware transform and lighting;
            // otherwise the CPU does it.
            if (caps.DeviceCaps.SupportsHardwareTransformAndLight)
            {
                createFlags = CreateFlags.HardwareVertexProcessing;
            }
            else
            {
                createFlags = CreateFlags.SoftwareVertexProcessing;
            }
            // The device renders into this form, with adapter 0 and the hardware device type
            // fixed.
            this._FDevice = new Microsoft.DirectX.Direct3D.Device(0, DeviceType.Hardware, this, createFlags, this._FPresentParams);
            base.Show();
        }

        /// <summary>
        /// Creates the form without a device. Both Render overloads check _FDevice for null and do
        /// nothing in that case.
        /// </summary>
        public TGraphique()
        {
        }

        /// <summary>
        /// Builds the device-bound objects: render states, buffers, screen quad, car, frustum,
        /// chrono, render targets, render delegates, default map, camera, start menu, skydome, text
        /// UIs and effect. It runs after construction and again after each device reset, so it must
        /// recreate what _FreingResources releases.
        /// </summary>
        public void Loading()
        {
            this._SetRenderState();
            this._SetVertexBuffer();
            // Fills _ScreenBuffer, so it must follow _SetVertexBuffer.
            this._SetGround();
            this.Car = new u_Car.TCar(this._FDevice, u_gameoptions.Units.u_gameoptions.GameOptions.Vehicule, u_Car.TCar.InitTag.Default);
            this._VGFrustum = new u_Frustum.TGFrustum(u_Frustum.TGFrustum.InitMarker.Default);
            this.VChrono = new u_Chrono.TChrono(this._FDevice, this, 30);
            this._SetRTS();
            // Picks the render delegates from the Blur option, whether it was read at construction
            // or applied from the menu.
            this._LoadNetProc();
            // The lcalg map and sunny environment load here whatever map is saved. A race loads
            // its own map later through ChangeEnvironnementorMap.
            this._Map = new u_Map.TGMap(this._FDevice, "Media/Map/lcalg", "sunny", u_Map.TGMap.InitTag.Default);
            this.VGCam = new u_Cam.TGCam(u_Cam.TGCam.InitTag.Default);
            // Rebuilds the main menu. _SetMenuBegin frees any existing stack first, so a second
            // run of Loading does not keep the old one.
            this._SetMenuBegin();
            this._skydome = new u_mesh.TMesh(this._FDevice, "sunny", "skydome", new Vector3(0f, 0f, 0f), 0f, new Vector3(0f, -10f, 0f), u_mesh.TMesh.InitTag.Default);
            this._framerate = new u_UI.TUI(this._FDevice, this, 10, "David", DrawTextFormat.Left, Color.Yellow, u_UI.TUI.TextFormatTag.Default);
            this._ChargementClient = new u_UI.TUI(this.FDevice, this, 26, "Cloister Black", DrawTextFormat.Center | DrawTextFormat.VerticalCenter, Color.FromArgb(194, 154, 93), u_UI.TUI.TextFormatTag.Default);
            // DrawTexture, PrecTexture and intensity below are names of effect parameters; the
            // SetValue calls in the blur routines target them through these handles.
            this._Feffect = Microsoft.DirectX.Direct3D.Effect.FromFile(this._FDevice, "Media/shaders/post.fx", null, ShaderFlags.None, null);
            u_Graphique.Units.u_Graphique.drawtexture = EffectHandle.FromString("DrawTexture");
            u_Graphique.Units.u_Graphique.prectexture = EffectHandle.FromString("PrecTexture");
            u_Graphique.Units.u_Graphique.intensity = EffectHandle.FromString("intensity");
            // The technique is the Blur option in upper case; for example, a Blur of RadialBlur
            // selects the RADIALBLUR technique.
            this._Feffect.Technique = u_gameoptions.Units.u_gameoptions.GameOptions.Blur.ToUpper();
        }

        /// <summary>
        /// Starts the race the same way the menu start action does, resetting the menu, map,
        /// chrono, scores and camera.
        /// </summary>
        public void LoadingClientWhenConnected()
        {
            this._DoCommencerAction();
        }

        /// <summary>
        /// Creates the car for a network player slot and grows _Opponents so that the index exists.
        /// For example, position 3 on a two-element array resizes it to four and leaves slot 2
        /// null. A car already in the slot is replaced by the new one.
        /// </summary>
        public void AddOpponent(int Vehicule, int position)
        {
            int count = this._Opponents == null ? 0 : this._Opponents.Length;
            if (position >= count)
            {
                Array.Resize(ref this._Opponents, checked(position + 1));
            }
            string vehicleName = "skate";
            // Vehicle codes 1 to 5 select a model; 0 and any unlisted code keep skate.
            switch (Vehicule)
            {
                case 0:
                    break;
                case 1:
                    vehicleName = "skate";
                    break;
                case 2:
                    vehicleName = "krisboul";
                    break;
                case 3:
                    vehicleName = "landeau";
                    break;
                case 4:
                    vehicleName = "fauteuil";
                    break;
                case 5:
                    vehicleName = "hummer";
                    break;
            }
            this._Opponents[position] = new u_Car.TCar(this._FDevice, vehicleName, u_Car.TCar.InitTag.Default);
        }

        /// <summary>
        /// Draws the solo scene into the offscreen _renderTarget rather than the back buffer; the
        /// caller then copies it to the screen. A pending resetdevice request is handled first, so
        /// the device and all targets are rebuilt before they are used.
        /// </summary>
        public void Render()
        {
            if (this._FDevice != null)
            {
                if (u_Graphique.Units.u_Graphique.resetdevice)
                {
                    this._ResetDevice();
                }
                // Clears the back buffer. The second Clear below, inside the render-to-surface
                // scene, clears the offscreen target and its depth buffer.
                this._FDevice.Clear(ClearFlags.Target | ClearFlags.ZBuffer, Color.BlueViolet, 1f, 0);
                this._rts.BeginScene(this._renderTarget);
                // Anisotropic filtering is on only while the 3D scene draws and is turned off
                // before EndScene, so the later full-screen copies sample the texture unfiltered.
                this._FDevice.SamplerState[0].MipFilter = TextureFilter.Anisotropic;
                this._FDevice.SamplerState[0].MinFilter = TextureFilter.Anisotropic;
                this._FDevice.SamplerState[0].MagFilter = TextureFilter.Anisotropic;
                this._FDevice.Clear(ClearFlags.Target | ClearFlags.ZBuffer, Color.BlueViolet, 1f, 0);
                Size clientSize = base.ClientSize;
                // Aspect ratio of the client area; for example, 800 by 600 gives 1.333. SetupView
                // uses it to build the projection.
                double aspect = (double)clientSize.Width / clientSize.Height;
                this.VGCam.SetupView(ref this._FDevice, aspect, this.Car);
                // The frustum is extracted after SetupView so that it matches this frame's camera
                // matrices.
                this._VGFrustum.extractFrustumView(this.VGCam.matriceView, this.VGCam.matriceProjection);
                this.VGCam.SetupLights(this._FDevice);
                this._Map.DrawRoad(this._FDevice);
                this.Car.Render.Invoke();
                // The depth bias is cleared before the skydome so that no bias set earlier shifts
                // it.
                this._FDevice.RenderState.DepthBias = 0f;
                this._skydome.RenderWOshadowWOlights();
                this._FDevice.SamplerState[0].MipFilter = TextureFilter.None;
                this._FDevice.SamplerState[0].MinFilter = TextureFilter.None;
                this._FDevice.SamplerState[0].MagFilter = TextureFilter.None;
                this._rts.EndScene(Filter.None);
            }
        }

        /// <summary>
        /// Multiplayer variant of Render. It draws the same scene plus one car per network player,
        /// creates cars for new slots and moves each car to the position and angle in its slot.
        /// Unlike the solo overload, it does not check resetdevice.
        /// </summary>
        public void Render(u_NetTypes.TNetPlayer[] Opponents)
        {
            if (this._FDevice != null)
            {
                this._FDevice.Clear(ClearFlags.Target | ClearFlags.ZBuffer, Color.BlueViolet, 1f, 0);
                this._rts.BeginScene(this._renderTarget);
                this._FDevice.SamplerState[0].MipFilter = TextureFilter.Anisotropic;
                this._FDevice.SamplerState[0].MinFilter = TextureFilter.Anisotropic;
                this._FDevice.SamplerState[0].MagFilter = TextureFilter.Anisotropic;
                this._FDevice.Clear(ClearFlags.Target | ClearFlags.ZBuffer, Color.BlueViolet, 1f, 0);
                Size clientSize = base.ClientSize;
                double aspect = (double)clientSize.Width / clientSize.Height;
                this.VGCam.SetupView(ref this._FDevice, aspect, this.Car);
                this._VGFrustum.extractFrustumView(this.VGCam.matriceView, this.VGCam.matriceProjection);
                this.VGCam.SetupLights(this._FDevice);
                this._Map.DrawRoad(this._FDevice);
                // The player's car is drawn with a bias of -2E-05 and the opponents with -1E-05.
                // The road before them and the skydome after them use a bias of 0.
                this._FDevice.RenderState.DepthBias = -2E-05f;
                this.Car.Render.Invoke();
                this._FDevice.RenderState.DepthBias = -1E-05f;
                int playerCount = Opponents == null ? 0 : Opponents.Length;
                int carCount = this._Opponents == null ? 0 : this._Opponents.Length;
                // When the server reports more players than there are local cars, cars are created
                // only for the new slots (from carCount up to playerCount - 1). A slot whose Vehicle
                // is 0 gets no car and stays null.
                if (playerCount != carCount)
                {
                    for (int i = carCount; i < playerCount; i++)
                    {
                        if (Opponents[i].Vehicle != 0)
                        {
                            this.AddOpponent(Opponents[i].Vehicle, i);
                        }
                    }
                }
                // Read again because AddOpponent may have grown the array, so the loop below also
                // covers the new cars.
                carCount = this._Opponents == null ? 0 : this._Opponents.Length;
                for (int j = 0; j < carCount; j++)
                {
                    // Null slots are skipped. Each other car takes the position and angle from the
                    // Opponents entry with the same index before it is drawn.
                    if (this._Opponents[j] != null)
                    {
                        this._Opponents[j].Coordonnees = Opponents[j].Position;
                        this._Opponents[j].Angle = Opponents[j].Angle;
                        this._Opponents[j].Render.Invoke();
                    }
                }
                this._FDevice.RenderState.DepthBias = 0f;
                this._skydome.RenderWOshadowWOlights();
                this._FDevice.SamplerState[0].MipFilter = TextureFilter.None;
                this._FDevice.SamplerState[0].MinFilter = TextureFilter.None;
                this._FDevice.SamplerState[0].MagFilter = TextureFilter.None;
                this._rts.EndScene(Filter.None);
            }
        }

        /// <summary>
        /// Replaces the camera with a new default one and clears the overview flag, so a race
        /// starts from the normal view.
        /// </summary>
        public void ReinitCam()
        {
            this.VGCam.Free();
            this.VGCam = new u_Cam.TGCam(u_Cam.TGCam.InitTag.Default);
            u_Cam.Units.u_Cam.overviewactive = false;
        }

        /// <summary>
        /// Rebuilds the solo score table for the current map and player name, freeing the old table
        /// first when there is one.
        /// </summary>
        public void ReinitHighscores()
        {
            this.HighScore?.Free();
            this.HighScore = new u_Highscores.THighScore(u_gameoptions.Units.u_gameoptions.GameOptions.Map, u_gameoptions.Units.u_gameoptions.GameOptions.PlayerName, this._FDevice, this, u_Highscores.THighScore.InitTag.Default);
        }

        /// <summary>
        /// Stores the new environment and map in GameOptions, rebuilds the skydome for that
        /// environment and loads the map from Media/Map/ plus the map name, together with the
        /// environment. It then raises the launchgame flag held by u_Input.
        /// </summary>
        public void ChangeEnvironnementorMap(string Env, string map)
        {
            u_gameoptions.Units.u_gameoptions.GameOptions.Environement = Env;
            u_gameoptions.Units.u_gameoptions.GameOptions.Map = map;
            this._skydome.Free();
            this._skydome = new u_mesh.TMesh(this._FDevice, u_gameoptions.Units.u_gameoptions.GameOptions.Environement, "skydome", new Vector3(0f, 0f, 0f), 0f, new Vector3(0f, -10f, 0f), u_mesh.TMesh.InitTag.Default);
            this._Map.Free();
            this._Map = new u_Map.TGMap(this._FDevice, "Media/Map/" + map, u_gameoptions.Units.u_gameoptions.GameOptions.Environement, u_Map.TGMap.InitTag.Default);
            u_Input.Units.u_Input.launchgame = true;
        }

        /// <summary>
        /// Motion-blur accumulation step. It draws the full-screen quad into _AcuRenderTarget
        /// through the effect, with this frame's scene as DrawTexture and the previous accumulated
        /// frame as PrecTexture. The intensity is the car's NormVitesse divided by 3000 (1500 gives
        /// 0.5), so the blend depends on speed. It must run after Render has filled _renderTexture
        /// and before _RenderPrec overwrites the previous frame.
        /// </summary>
        internal void _RenderAcu()
        {
            this._rts2.BeginScene(this._AcuRenderTarget);
            this._FDevice.Clear(ClearFlags.Target | ClearFlags.ZBuffer, Color.BlueViolet, 1f, 0);
            this._FDevice.SetStreamSource(0, this._ScreenBuffer, 0);
            this._FDevice.VertexFormat = VertexFormats.Transformed | VertexFormats.Texture1;
            this._FDevice.SetTexture(0, this._renderTexture);
            this._Feffect.SetValue(u_Graphique.Units.u_Graphique.drawtexture, this._renderTexture);
            this._Feffect.SetValue(u_Graphique.Units.u_Graphique.prectexture, this._renderTexturemoins1);
            this._Feffect.SetValue(u_Graphique.Units.u_Graphique.intensity, (float)(this.Car.NormVitesse / 3000.0));
            this._Feffect.Begin(FX.None);
            this._Feffect.BeginPass(0);
            // The two triangles of the strip cover the four corner vertices of _ScreenBuffer.
            this._FDevice.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 2);
            this._Feffect.EndPass();
            this._Feffect.End();
            this._rts2.EndScene(Filter.None);
        }

        /// <summary>
        /// Solo frame for radial blur or no blur. It renders the scene offscreen, copies it to the
        /// back buffer in a new scene, then finishes with the HUD and Present. With Camera_type 2
        /// or 4 the copy skips the effect and draws the texture plain; otherwise the effect gets
        /// the speed-based intensity, so NormVitesse 3000 gives 1.0.
        /// </summary>
        internal void _RenderRadial()
        {
            this.Render();
            // Begins the back-buffer scene that _DrawCommonGraphique later ends and presents.
            this._FDevice.BeginScene();
            this._FDevice.SetStreamSource(0, this._ScreenBuffer, 0);
            this._FDevice.VertexFormat = VertexFormats.Transformed | VertexFormats.Texture1;
            this._FDevice.SetTexture(0, this._renderTexture);
            if (this.VGCam.Camera_type != 2 && this.VGCam.Camera_type != 4)
            {
                this._Feffect.SetValue(u_Graphique.Units.u_Graphique.drawtexture, this._renderTexture);
                this._Feffect.SetValue(u_Graphique.Units.u_Graphique.intensity, (float)(this.Car.NormVitesse / 3000.0));
                this._Feffect.Begin(FX.None);
                this._Feffect.BeginPass(0);
                this._FDevice.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 2);
                this._Feffect.EndPass();
                this._Feffect.End();
            }
            else
            {
                this._FDevice.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 2);
            }
            this._DrawCommonGraphique();
        }

        /// <summary>
        /// Same screen pass as _RenderRadial, but the offscreen scene comes from the multiplayer
        /// Render with the network players' positions.
        /// </summary>
        internal void _RenderRadialMulti(u_NetTypes.TNetPlayer[] Opponents)
        {
            this.Render(Opponents);
            this._FDevice.BeginScene();
            this._FDevice.SetStreamSource(0, this._ScreenBuffer, 0);
            this._FDevice.VertexFormat = VertexFormats.Transformed | VertexFormats.Texture1;
            this._FDevice.SetTexture(0, this._renderTexture);
            if (this.VGCam.Camera_type != 2 && this.VGCam.Camera_type != 4)
            {
                this._Feffect.SetValue(u_Graphique.Units.u_Graphique.drawtexture, this._renderTexture);
                this._Feffect.SetValue(u_Graphique.Units.u_Graphique.intensity, (float)(this.Car.NormVitesse / 3000.0));
                this._Feffect.Begin(FX.None);
                this._Feffect.BeginPass(0);
                this._FDevice.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 2);
                this._Feffect.EndPass();
                this._Feffect.End();
            }
            else
            {
                this._FDevice.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 2);
            }
            this._DrawCommonGraphique();
        }

        /// <summary>
        /// Solo motion-blur frame in a fixed order: scene offscreen, accumulation with the previous
        /// frame, accumulated image to the back buffer, then HUD and Present. Last, the accumulated
        /// image is copied into the previous-frame target that the next frame's _RenderAcu reads.
        /// </summary>
        internal void _RenderMotion()
        {
            this.Render();
            this._RenderAcu();
            this._FDevice.BeginScene();
            this._FDevice.SetStreamSource(0, this._ScreenBuffer, 0);
            this._FDevice.VertexFormat = VertexFormats.Transformed | VertexFormats.Texture1;
            // The screen shows the accumulated texture rather than the raw scene, and draws it
            // without the effect.
            this._FDevice.SetTexture(0, this._AcuRenderTexture);
            this._FDevice.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 2);
            this._DrawCommonGraphique();
            this._RenderPrec();
        }

        /// <summary>
        /// Same motion-blur sequence as _RenderMotion, with the offscreen scene taken from the
        /// multiplayer Render.
        /// </summary>
        internal void _RenderMotionMulti(u_NetTypes.TNetPlayer[] Opponents)
        {
            this.Render(Opponents);
            this._RenderAcu();
            this._FDevice.BeginScene();
            this._FDevice.SetStreamSource(0, this._ScreenBuffer, 0);
            this._FDevice.VertexFormat = VertexFormats.Transformed | VertexFormats.Texture1;
            this._FDevice.SetTexture(0, this._AcuRenderTexture);
            this._FDevice.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 2);
            this._DrawCommonGraphique();
            this._RenderPrec();
        }

        /// <summary>
        /// Copies the accumulated frame into _renderTargetmoins1 with a plain textured quad, so the
        /// next _RenderAcu reads it as PrecTexture. It runs after Present, through _rts2, outside
        /// the back-buffer scene.
        /// </summary>
        internal void _RenderPrec()
        {
            this._rts2.BeginScene(this._renderTargetmoins1);
            this._FDevice.Clear(ClearFlags.Target | ClearFlags.ZBuffer, Color.BlueViolet, 1f, 0);
            this._FDevice.SetStreamSource(0, this._ScreenBuffer, 0);
            this._FDevice.VertexFormat = VertexFormats.Transformed | VertexFormats.Texture1;
            this._FDevice.SetTexture(0, this._AcuRenderTexture);
            this._FDevice.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 2);
            this._rts2.EndScene(Filter.None);
        }

        /// <summary>
        /// Finishes a frame that a screen routine began with BeginScene. It advances or freezes the
        /// chrono, shows scores at race end or on tab, draws the top menu, saves a screenshot when
        /// one is requested, draws the frame rate, and then ends the scene and presents. All four
        /// screen routines end with this call, so EndScene and Present belong here.
        /// </summary>
        internal void _DrawCommonGraphique()
        {
            // The chrono advances by intervalle only during a race with no menu open. At race end
            // or in a menu it receives 0, so time stops.
            if (!u_Chrono.Units.u_Chrono.endgame && !u_Input.Units.u_Input.menu)
            {
                this.VChrono.AddTime(this.intervalle);
            }
            else
            {
                this.VChrono.AddTime(0);
                // Scores appear at race end only when no menu covers the screen. Solo and network
                // games use different tables.
                if (!u_Input.Units.u_Input.menu)
                {
                    if (!u_Graphique.Units.u_Graphique.inNetwork)
                    {
                        // The table's added flag and the endgame flag together decide whether a
                        // score is recorded.
                        if (!this.HighScore.added && u_Chrono.Units.u_Chrono.endgame)
                        {
                            // In story mode, the race that matches the player's progress
                            // (inNextRace) raises Avancement by one when AddScore returns 3 or
                            // less, then clears inNextRace so it cannot raise it again. Replaying
                            // an earlier story race only records the score.
                            if (u_Graphique.Units.u_Graphique.inHistory)
                            {
                                if (u_Graphique.Units.u_Graphique.inNextRace)
                                {
                                    if (this.HighScore.AddScore(u_Chrono.Units.u_Chrono.texteaafficher) <= 3)
                                    {
                                        u_gameoptions.Units.u_gameoptions.GameOptions.Avancement = checked(u_gameoptions.Units.u_gameoptions.GameOptions.Avancement + 1);
                                        u_Graphique.Units.u_Graphique.inNextRace = false;
                                    }
                                }
                                else
                                {
                                    this.HighScore.AddScore(u_Chrono.Units.u_Chrono.texteaafficher);
                                }
                            }
                            else if ((u_gameoptions.Units.u_gameoptions.GameOptions.Map == "petitmoineau" && u_gameoptions.Units.u_gameoptions.GameOptions.Avancement > 0) || (u_gameoptions.Units.u_gameoptions.GameOptions.Map == "hardecaure" && u_gameoptions.Units.u_gameoptions.GameOptions.Avancement > 1) || (u_gameoptions.Units.u_gameoptions.GameOptions.Map == "links" && u_gameoptions.Units.u_gameoptions.GameOptions.Avancement > 2) || (u_gameoptions.Units.u_gameoptions.GameOptions.Map == "forest" && u_gameoptions.Units.u_gameoptions.GameOptions.Avancement > 3) || (u_gameoptions.Units.u_gameoptions.GameOptions.Map == "dollar" && u_gameoptions.Units.u_gameoptions.GameOptions.Avancement > 4) || (u_gameoptions.Units.u_gameoptions.GameOptions.Map != "petitmoineau" && u_gameoptions.Units.u_gameoptions.GameOptions.Map != "hardecaure" && u_gameoptions.Units.u_gameoptions.GameOptions.Map != "links" && u_gameoptions.Units.u_gameoptions.GameOptions.Map != "forest" && u_gameoptions.Units.u_gameoptions.GameOptions.Map != "dollar"))
                            {
                                // Outside story mode, a score on a story map is kept only once
                                // progress is past that map; for example, hardecaure needs
                                // Avancement 2 or more. A map outside the five story maps records
                                // whenever this point is reached.
                                this.HighScore.AddScore(u_Chrono.Units.u_Chrono.texteaafficher);
                            }
                        }
                        this.HighScore.ShowUI();
                    }
                    else
                    {
                        this.MultiHighScore.ShowUI();
                    }
                }
            }
            // While the tab flag is set during a race, the current table is shown without stopping
            // the chrono.
            if (u_Input.Units.u_Input.tab && !u_Input.Units.u_Input.menu && !u_Chrono.Units.u_Chrono.endgame)
            {
                if (!u_Graphique.Units.u_Graphique.inNetwork)
                {
                    this.HighScore.ShowUI();
                }
                else
                {
                    this.MultiHighScore.ShowUI();
                }
            }
            if (u_Input.Units.u_Input.menu)
            {
                // Only the top menu on the stack is drawn. The loading text is drawn over it while
                // initnetworkClient is set.
                this._MenuStack.Top().Draw();
                if (u_Graphique.Units.u_Graphique.initnetworkClient)
                {
                    this._ChargementClient.Draw("Chargement du réseau");
                }
            }
            if (u_Input.Units.u_Input.screenshot)
            {
                // Builds the name from the date as ddMMyy, an underscore and the time of day. The
                // three Remove calls strip the separators of a time such as hh:mm:ss.fffffff: once
                // the first colon at index 9 is gone, the second colon sits at index 11 and then
                // the dot at index 13. The result has the form ddMMyy_hhmmssfffffff.
                string fileName = DateTime.Now.ToString("ddMMyy") + "_" + DateTime.Now.TimeOfDay.ToString();
                fileName = fileName.Remove(9, 1);
                fileName = fileName.Remove(11, 1);
                fileName = fileName.Remove(13, 1);
                // Saves the current back buffer as a PNG under Media/Screenshot and clears the
                // request flag, so one request writes one file.
                SurfaceLoader.Save("Media/Screenshot/" + fileName + ".png", ImageFileFormat.Png, this._FDevice.GetBackBuffer(0, 0, BackBufferType.Mono));
                u_Input.Units.u_Input.screenshot = false;
            }
            this._framerate.Draw(" FPS: " + u_Timer.Units.u_Timer.fps.ToString());
            // Leaves the device with an identity world matrix for whatever draws next.
            this._FDevice.Transform.World = Matrix.Identity;
            this._FDevice.EndScene();
            this._FDevice.Present();
        }

        /// <summary>
        /// Sets device states that stay in force for the scene: counter-clockwise faces culled,
        /// lighting and Gouraud shading on, and up to 8 anisotropy on sampler 0, which Render's
        /// anisotropic filter uses. Device.Reset restores default states, so Loading calls this
        /// again after each reset.
        /// </summary>
        internal void _SetRenderState()
        {
            this._FDevice.RenderState.CullMode = Cull.CounterClockwise;
            this._FDevice.RenderState.Lighting = true;
            this._FDevice.RenderState.FillMode = FillMode.Solid;
            this._FDevice.RenderState.ShadeMode = ShadeMode.Gouraud;
            this._FDevice.SamplerState[0].MaxAnisotropy = 8;
            this._FDevice.RenderState.NormalizeNormals = false;
            this._FDevice.RenderState.DitherEnable = true;
        }

        /// <summary>
        /// Allocates the 4-vertex lit buffer, the 4-vertex screen quad and a 6-index buffer in
        /// Pool.Default; only _ScreenBuffer is filled in this class. Default-pool resources are
        /// lost on Device.Reset, so _FreingResources disposes them and Loading creates them again.
        /// </summary>
        internal void _SetVertexBuffer()
        {
            this._FVertexBuffer = new VertexBuffer(typeof(CustomVertex.PositionNormalTextured), 4, this._FDevice, Usage.None, VertexFormats.Position | VertexFormats.Normal | VertexFormats.Texture1, Pool.Default);
            this._ScreenBuffer = new VertexBuffer(typeof(CustomVertex.TransformedTextured), 4, this._FDevice, Usage.None, VertexFormats.Transformed | VertexFormats.Texture1, Pool.Default);
            this._FIndexBuffer = new IndexBuffer(typeof(int), 6, this._FDevice, Usage.None, Pool.Default);
        }

        /// <summary>
        /// Writes the four screen corners into _ScreenBuffer in the order top-left, top-right,
        /// bottom-left, bottom-right, which a triangle strip turns into two triangles covering the
        /// back buffer. Each vertex has depth 0.5, rhw 0.5 and texture coordinates from 0 to 1, so
        /// the offscreen texture is stretched exactly over the screen. At 800 by 600 the last
        /// corner is (800, 600) with coordinates (1, 1).
        /// </summary>
        internal void _SetGround()
        {
            // An offset of 0 and a size of 0 lock the whole buffer.
            GraphicsStream stream = this._ScreenBuffer.Lock(0, 0, LockFlags.NoOverwrite);
            u_Graphique.Units.u_Graphique.verts2[0] = new CustomVertex.TransformedTextured(0f, 0f, 0.5f, 0.5f, 0f, 0f);
            u_Graphique.Units.u_Graphique.verts2[1] = new CustomVertex.TransformedTextured((float)u_gameoptions.Units.u_gameoptions.GameOptions.Largeur, 0f, 0.5f, 0.5f, 1f, 0f);
            u_Graphique.Units.u_Graphique.verts2[2] = new CustomVertex.TransformedTextured(0f, (float)u_gameoptions.Units.u_gameoptions.GameOptions.Hauteur, 0.5f, 0.5f, 0f, 1f);
            u_Graphique.Units.u_Graphique.verts2[3] = new CustomVertex.TransformedTextured((float)u_gameoptions.Units.u_gameoptions.GameOptions.Largeur, (float)u_gameoptions.Units.u_gameoptions.GameOptions.Hauteur, 0.5f, 0.5f, 1f, 1f);
            stream.Write(u_Graphique.Units.u_Graphique.verts2);
            this._ScreenBuffer.Unlock();
        }

        /// <summary>
        /// Reads Option.ini from the working directory, and any key missing from the file takes its
        /// default: 800 by 600, windowed, no antialiasing, the lcalg map in the sunny environment
        /// and progress 1. The five ref parameters receive the display and map values, and the
        /// other options go straight into GameOptions.
        /// </summary>
        internal void _ReadOption(ref int AntiAl, ref int Hauteur, ref int largeur, ref bool fullscreen, ref string map)
        {
            Borland.Vcl.TIniFile inif = new Borland.Vcl.TIniFile("./Option.ini");
            AntiAl = inif.ReadInteger("Graphique", "Antialiasing", 0);
            largeur = inif.ReadInteger("Graphique", "Largeur", 800);
            Hauteur = inif.ReadInteger("Graphique", "Hauteur", 600);
            fullscreen = inif.ReadBool("Graphique", "Fullscreen", false);
            map = inif.ReadString("Map", "Map a jouer", "lcalg");
            u_gameoptions.Units.u_gameoptions.GameOptions.Environement = inif.ReadString("Map", "Environnement", "sunny");
            u_gameoptions.Units.u_gameoptions.GameOptions.PlayerName = inif.ReadString("Player", "PlayerName", "Joueur");
            u_gameoptions.Units.u_gameoptions.GameOptions.Vehicule = inif.ReadString("Player", "Vehicule", "skate");
            u_gameoptions.Units.u_gameoptions.GameOptions.VolMus = inif.ReadInteger("Volume", "VolumeMusique", 8);
            u_gameoptions.Units.u_gameoptions.GameOptions.VolEnv = inif.ReadInteger("Volume", "VolumeEnvironnements", 7);
            u_gameoptions.Units.u_gameoptions.GameOptions.VolMute = inif.ReadBool("Volume", "VolumeMute", false);
            u_gameoptions.Units.u_gameoptions.GameOptions.Blur = inif.ReadString("Graphique", "Blur", "None");
            u_gameoptions.Units.u_gameoptions.GameOptions.PlayNet = inif.ReadBool("Reseau", "JouerReseau", false);
            u_gameoptions.Units.u_gameoptions.GameOptions.IP = inif.ReadString("Reseau", "IP", "203.0.113.42");
            u_gameoptions.Units.u_gameoptions.GameOptions.Avancement = inif.ReadInteger("Player", "Avancement", 1);
            inif.Free();
        }

        /// <summary>
        /// Applies a change of resolution, window mode or blur. It resizes the form, updates the
        /// present parameters, releases the device-bound objects, resets the device and rebuilds
        /// the scene with Loading. The new car from Loading goes back on the start position, X from
        /// Depart[1] and Z from Depart[0], and the flag is cleared so one request causes one reset.
        /// </summary>
        internal void _ResetDevice()
        {
            base.ClientSize = new Size(u_gameoptions.Units.u_gameoptions.GameOptions.Largeur, u_gameoptions.Units.u_gameoptions.GameOptions.Hauteur);
            this._FPresentParams.BackBufferWidth = u_gameoptions.Units.u_gameoptions.GameOptions.Largeur;
            this._FPresentParams.BackBufferHeight = u_gameoptions.Units.u_gameoptions.GameOptions.Hauteur;
            // Windowed is set here and again in each branch; the branches also set the border and
            // cursor to match.
            this._FPresentParams.Windowed = !u_gameoptions.Units.u_gameoptions.GameOptions.Fullscreen;
            if (u_gameoptions.Units.u_gameoptions.GameOptions.Fullscreen)
            {
                this._FPresentParams.Windowed = false;
                base.FormBorderStyle = FormBorderStyle.None;
                Cursor.Hide();
            }
            else
            {
                this._FPresentParams.Windowed = true;
                base.FormBorderStyle = FormBorderStyle.FixedSingle;
                base.MinimizeBox = false;
                base.MaximizeBox = false;
                base.ControlBox = false;
                Cursor.Show();
            }
            // Device.Reset fails while Pool.Default resources are still alive, so they are
            // released first; Loading then recreates them at the new size.
            this._FreingResources();
            this._FDevice.Reset(this._FPresentParams);
            this.Loading();
            this.Car.Coordonnees.X = u_Map.Units.u_Map.Depart[1];
            this.Car.Coordonnees.Z = u_Map.Units.u_Map.Depart[0];
            u_Graphique.Units.u_Graphique.resetdevice = false;
        }

        /// <summary>
        /// Creates two render-to-surface helpers and three render-target textures, all in X8R8G8B8
        /// at the option resolution. The level-0 surface of each texture is kept for BeginScene:
        /// _renderTarget for the scene, _AcuRenderTarget for accumulation and _renderTargetmoins1
        /// for the previous frame. The sizes come from GameOptions, so a new resolution needs a
        /// device reset to resize them.
        /// </summary>
        internal void _SetRTS()
        {
            this._rts = new RenderToSurface(this._FDevice, u_gameoptions.Units.u_gameoptions.GameOptions.Largeur, u_gameoptions.Units.u_gameoptions.GameOptions.Hauteur, Format.X8R8G8B8, true, DepthFormat.D24S8);
            this._renderTexture = new Microsoft.DirectX.Direct3D.Texture(this._FDevice, u_gameoptions.Units.u_gameoptions.GameOptions.Largeur, u_gameoptions.Units.u_gameoptions.GameOptions.Hauteur, 1, Usage.RenderTarget, Format.X8R8G8B8, Pool.Default);
            this._renderTarget = this._renderTexture.GetSurfaceLevel(0);
            this._AcuRenderTexture = new Microsoft.DirectX.Direct3D.Texture(this._FDevice, u_gameoptions.Units.u_gameoptions.GameOptions.Largeur, u_gameoptions.Units.u_gameoptions.GameOptions.Hauteur, 1, Usage.RenderTarget, Format.X8R8G8B8, Pool.Default);
            this._AcuRenderTarget = this._AcuRenderTexture.GetSurfaceLevel(0);
            this._renderTexturemoins1 = new Microsoft.DirectX.Direct3D.Texture(this._FDevice, u_gameoptions.Units.u_gameoptions.GameOptions.Largeur, u_gameoptions.Units.u_gameoptions.GameOptions.Hauteur, 1, Usage.RenderTarget, Format.X8R8G8B8, Pool.Default);
            this._renderTargetmoins1 = this._renderTexturemoins1.GetSurfaceLevel(0);
            this._rts2 = new RenderToSurface(this._FDevice, u_gameoptions.Units.u_gameoptions.GameOptions.Largeur, u_gameoptions.Units.u_gameoptions.GameOptions.Hauteur, Format.X8R8G8B8, true, DepthFormat.D24S8);
        }

        /// <summary>
        /// Releases what Loading created so the device can be reset. Each surface is released
        /// before the texture that owns it, HighScore is freed only when present, and the start
        /// menu is rebuilt at the end.
        /// </summary>
        internal void _FreingResources()
        {
            this.VGCam.Free();
            this.Car.Free();
            this._FVertexBuffer.Dispose();
            this.VChrono.Free();
            this.HighScore?.Free();
            this._Feffect.Dispose();
            this._FIndexBuffer.Dispose();
            this._ScreenBuffer.Dispose();
            this._renderTarget.ReleaseGraphics();
            this._renderTarget.Dispose();
            this._renderTexture.Dispose();
            this._AcuRenderTarget.ReleaseGraphics();
            this._AcuRenderTarget.Dispose();
            this._AcuRenderTexture.Dispose();
            this._renderTargetmoins1.ReleaseGraphics();
            this._renderTargetmoins1.Dispose();
            this._renderTexturemoins1.Dispose();
            this._rts.Dispose();
            this._rts2.Dispose();
            this._skydome.Free();
            this._framerate.Free();
            this._ChargementClient.Free();
            this._Map.Free();
            this._SetMenuBegin();
        }

        /// <summary>
        /// Picks the frame routines from the Blur option, compared in upper case. MotionBlur and
        /// Kikoolol use the accumulation path; any other value, including RadialBlur and None, uses
        /// the single-pass path. A network start calls this again so that both delegates follow the
        /// current option.
        /// </summary>
        internal void _LoadNetProc()
        {
            if (u_gameoptions.Units.u_gameoptions.GameOptions.Blur.ToUpper() == "MOTIONBLUR" || u_gameoptions.Units.u_gameoptions.GameOptions.Blur.ToUpper() == "KIKOOLOL")
            {
                this.RenderMulti = new TOpponentsProc(this._RenderMotionMulti);
                this.RenderSolo = new TGraphiqueProc(this._RenderMotion);
            }
            else
            {
                this.RenderMulti = new TOpponentsProc(this._RenderRadialMulti);
                this.RenderSolo = new TGraphiqueProc(this._RenderRadial);
            }
        }

        /// <summary>
        /// Replaces the menu stack with a new one holding the main menu. Quit sits at the lower
        /// left, and solo, multi and options are centred at heights 225, 300 and 375. The x
        /// positions use half of the form's Width, so they move with the window size.
        /// </summary>
        internal void _SetMenuBegin()
        {
            this._MenuStack?.Free();
            this._MenuStack = new u_MenuStack.TMenuStack(u_MenuStack.TMenuStack.TInitMarker.Default);
            this._MenuStack.Push(new u_MenuIG.TMenuIG(this._FDevice, this, u_MenuIG.TMenuIG.InitMarker.Default));
            this._MenuStack.Top().AddButton(new u_Button.TButton(this._FDevice, this, "quitter", new Vector2(110f, (float)checked(base.Height - 55)), u_Button.TButton.InitMarker.Default), false, new u_MenuIG.TProc(this._DoQuitterAction));
            this._MenuStack.Top().AddButton(new u_Button.TButton(this._FDevice, this, "solo", new Vector2((float)(base.Width / 2), 225f), u_Button.TButton.InitMarker.Default), true, new u_MenuIG.TProc(this._DoSoloAction));
            this._MenuStack.Top().AddButton(new u_Button.TButton(this._FDevice, this, "multi", new Vector2((float)(base.Width / 2), 300f), u_Button.TButton.InitMarker.Default), false, new u_MenuIG.TProc(this._DoMultiAction));
            this._MenuStack.Top().AddButton(new u_Button.TButton(this._FDevice, this, "options", new Vector2((float)(base.Width / 2), 375f), u_Button.TButton.InitMarker.Default), false, new u_MenuIG.TProc(this._DoOptionAction));
        }

        /// <summary>
        /// Empties the stack and pushes the pause menu used during a race: 'reprendre' closes the
        /// menu and 'menu' returns to the main menu.
        /// </summary>
        internal void _SetMenuReprendre()
        {
            this._MenuStack.Purge();
            this._MenuStack.Push(new u_MenuIG.TMenuIG(this._FDevice, this, u_MenuIG.TMenuIG.InitMarker.Default));
            this._MenuStack.Top().AddButton(new u_Button.TButton(this._FDevice, this, "reprendre", new Vector2((float)(base.Width / 2), 225f), u_Button.TButton.InitMarker.Default), true, new u_MenuIG.TProc(this._DoReprendreAction));
            this._MenuStack.Top().AddButton(new u_Button.TButton(this._FDevice, this, "menu", new Vector2((float)(base.Width / 2), 300f), u_Button.TButton.InitMarker.Default), false, new u_MenuIG.TProc(this._DoMenuAction));
        }

        /// <summary>
        /// No-op callback for lists, text fields and check boxes; an apply action reads their
        /// values later.
        /// </summary>
        internal void _DefaultProc()
        {
        }

        /// <summary>
        /// Starts a race with the current map and environment. It closes the menu, raises
        /// reinitCheckpoint, swaps in the pause menu and reloads the map and skydome, then gives
        /// the race a new chrono, score table and camera. Callers that need story flags set them
        /// after this returns.
        /// </summary>
        internal void _DoCommencerAction()
        {
            u_Input.Units.u_Input.menu = false;
            u_Graphique.Units.u_Graphique.reinitCheckpoint = true;
            this._SetMenuReprendre();
            this.ChangeEnvironnementorMap(u_gameoptions.Units.u_gameoptions.GameOptions.Environement, u_gameoptions.Units.u_gameoptions.GameOptions.Map);
            this.VChrono.Free();
            this.VChrono = new u_Chrono.TChrono(this._FDevice, this, 30);
            this.HighScore?.Free();
            this.HighScore = new u_Highscores.THighScore(u_gameoptions.Units.u_gameoptions.GameOptions.Map, u_gameoptions.Units.u_gameoptions.GameOptions.PlayerName, this._FDevice, this, u_Highscores.THighScore.InitTag.Default);
            this.ReinitCam();
        }

        /// <summary>
        /// Sets the quit flag and saves only story progress to Option.ini; the other settings are
        /// saved by their own apply actions.
        /// </summary>
        internal void _DoQuitterAction()
        {
            u_Input.Units.u_Input.quitter = true;
            Borland.Vcl.TIniFile inif = new Borland.Vcl.TIniFile("./Option.ini");
            inif.WriteInteger("Player", "Avancement", u_gameoptions.Units.u_gameoptions.GameOptions.Avancement);
            inif.Free();
        }

        internal void _DoReprendreAction()
        {
            u_Input.Units.u_Input.menu = false;
        }

        /// <summary>
        /// Pushes the graphics menu, filled from GameOptions with the resolution as WIDTHxHEIGHT,
        /// the blur choice and the fullscreen state. _DoAppliquerGraphique finds these controls by
        /// their captions, so the captions must stay the same in both places.
        /// </summary>
        internal void _DoOptionGraphiqueAction()
        {
            this._MenuStack.Push(new u_MenuIG.TMenuIG(this._FDevice, this, u_MenuIG.TMenuIG.InitMarker.Default));
            this._MenuStack.Top().AddButton(new u_TextEdit.TTextEdit(this._FDevice, this, 225, base.Width, "Résolution", u_gameoptions.Units.u_gameoptions.GameOptions.Largeur.ToString() + "x" + u_gameoptions.Units.u_gameoptions.GameOptions.Hauteur.ToString(), u_TextEdit.TTextEdit.InitMarker.Default), false, new u_MenuIG.TProc(this._DefaultProc));
            string[] blurItems = { "MotionBlur", "RadialBlur", "Kikoolol", "None" };
            this._MenuStack.Top().AddButton(new u_listbox.TListBox(this._FDevice, this, 300, base.Width, "Blur", blurItems, u_gameoptions.Units.u_gameoptions.GameOptions.Blur, u_listbox.TListBox.InitMarker.Default), false, new u_MenuIG.TProc(this._DefaultProc));
            this._MenuStack.Top().AddButton(new u_checkedit.TCheckEdit(this._FDevice, this, 375, base.Width, "Fullscreen", u_gameoptions.Units.u_gameoptions.GameOptions.Fullscreen, u_checkedit.TCheckEdit.InitTag.Default), false, new u_MenuIG.TProc(this._DefaultProc));
            this._MenuStack.Top().AddButton(new u_Button.TButton(this._FDevice, this, "retour", new Vector2(110f, (float)checked(base.Height - 55)), u_Button.TButton.InitMarker.Default), true, new u_MenuIG.TProc(this._DoRetour));
            this._MenuStack.Top().AddButton(new u_Button.TButton(this._FDevice, this, "appliquer", checked(new Vector2((float)(base.Width - 120), (float)(base.Height - 55))), u_Button.TButton.InitMarker.Default), false, new u_MenuIG.TProc(this._DoAppliquerGraphique));
            SysUtils.Sleep(200u);
        }

        /// <summary>
        /// Pushes the player menu with the name field and the vehicle list. 'appliquer' runs
        /// _DoRetourJoueur, which reads the controls by the captions Pseudo and Véhicule.
        /// </summary>
        internal void _DoOptionJoueurAction()
        {
            this._MenuStack.Push(new u_MenuIG.TMenuIG(this._FDevice, this, u_MenuIG.TMenuIG.InitMarker.Default));
            this._MenuStack.Top().AddButton(new u_TextEdit.TTextEdit(this._FDevice, this, 250, base.Width, "Pseudo", u_gameoptions.Units.u_gameoptions.GameOptions.PlayerName, u_TextEdit.TTextEdit.InitMarker.Default), false, new u_MenuIG.TProc(this._DefaultProc));
            string[] vehicleItems = { "skate", "krisboul", "hummer", "landeau", "fauteuil" };
            this._MenuStack.Top().AddButton(new u_listbox.TListBox(this._FDevice, this, 325, base.Width, "Véhicule", vehicleItems, u_gameoptions.Units.u_gameoptions.GameOptions.Vehicule, u_listbox.TListBox.InitMarker.Default), false, new u_MenuIG.TProc(this._DefaultProc));
            this._MenuStack.Top().AddButton(new u_Button.TButton(this._FDevice, this, "retour", new Vector2(110f, (float)checked(base.Height - 55)), u_Button.TButton.InitMarker.Default), true, new u_MenuIG.TProc(this._DoRetour));
            this._MenuStack.Top().AddButton(new u_Button.TButton(this._FDevice, this, "appliquer", checked(new Vector2((float)(base.Width - 120), (float)(base.Height - 55))), u_Button.TButton.InitMarker.Default), false, new u_MenuIG.TProc(this._DoRetourJoueur));
            SysUtils.Sleep(200u);
        }

        /// <summary>
        /// Saves the graphics menu to Option.ini and GameOptions. Fullscreen and resolution are
        /// stored whatever the blur value, but resetdevice is raised only for a known blur name,
        /// and the next Render then applies all of them. With an unknown blur, the new size waits
        /// for a later reset.
        /// </summary>
        internal void _DoAppliquerGraphique()
        {
            Borland.Vcl.TIniFile inif = new Borland.Vcl.TIniFile("./Option.ini");
            inif.WriteBool("Graphique", "Fullscreen", ((u_checkedit.TCheckEdit)this._MenuStack.Top().Buttons[this._MenuStack.Top().FindButton("Fullscreen")]).GetState());
            string resolution = ((u_TextEdit.TTextEdit)this._MenuStack.Top().Buttons[this._MenuStack.Top().FindButton("Résolution")]).GetText();
            // The resolution text is expected in the form "WIDTHxHEIGHT". Example: "1024x768"
            // gives 1024 and 768. Text of another form keeps the current resolution.
            string[] size = resolution.Split('x');
            int largeur, hauteur;
            if (size.Length == 2 && SysUtils.TryStrToInt(size[0], out largeur) && SysUtils.TryStrToInt(size[1], out hauteur))
            {
                u_gameoptions.Units.u_gameoptions.GameOptions.Largeur = largeur;
                u_gameoptions.Units.u_gameoptions.GameOptions.Hauteur = hauteur;
            }
            inif.WriteInteger("Graphique", "Largeur", u_gameoptions.Units.u_gameoptions.GameOptions.Largeur);
            inif.WriteInteger("Graphique", "Hauteur", u_gameoptions.Units.u_gameoptions.GameOptions.Hauteur);
            u_gameoptions.Units.u_gameoptions.GameOptions.Fullscreen = ((u_checkedit.TCheckEdit)this._MenuStack.Top().Buttons[this._MenuStack.Top().FindButton("Fullscreen")]).GetState();
            string blur = ((u_listbox.TListBox)this._MenuStack.Top().Buttons[this._MenuStack.Top().FindButton("Blur")]).GetText();
            // The blur name is compared in upper case, so RadialBlur and RADIALBLUR both pass; the
            // list's own spelling is what gets stored.
            if (blur.ToUpper() == "RADIALBLUR" || blur.ToUpper() == "MOTIONBLUR" || blur.ToUpper() == "KIKOOLOL" || blur.ToUpper() == "NONE")
            {
                inif.WriteString("Graphique", "Blur", blur);
                u_gameoptions.Units.u_gameoptions.GameOptions.Blur = blur;
                u_Graphique.Units.u_Graphique.resetdevice = true;
                SysUtils.Sleep(200u);
            }
            inif.Free();
        }

        /// <summary>
        /// Starts the first story race. inNextRace is set only when Avancement is 0, which makes
        /// this the race whose result can raise progress; the next four story race actions follow
        /// the same rule with 1 to 4.
        /// </summary>
        internal void _DoCourse1Action()
        {
            u_gameoptions.Units.u_gameoptions.GameOptions.Map = "petitmoineau";
            u_gameoptions.Units.u_gameoptions.GameOptions.Environement = "water";
            this._DoCommencerAction();
            u_Graphique.Units.u_Graphique.inHistory = true;
            if (u_gameoptions.Units.u_gameoptions.GameOptions.Avancement == 0)
            {
                u_Graphique.Units.u_Graphique.inNextRace = true;
            }
            else
            {
                u_Graphique.Units.u_Graphique.inNextRace = false;
            }
        }

        /// <summary>
        /// Second story race, on hardecaure with the bloody environment; it counts for progress
        /// when Avancement is 1.
        /// </summary>
        internal void _DoCourse2Action()
        {
            u_gameoptions.Units.u_gameoptions.GameOptions.Map = "hardecaure";
            u_gameoptions.Units.u_gameoptions.GameOptions.Environement = "bloody";
            this._DoCommencerAction();
            u_Graphique.Units.u_Graphique.inHistory = true;
            if (u_gameoptions.Units.u_gameoptions.GameOptions.Avancement == 1)
            {
                u_Graphique.Units.u_Graphique.inNextRace = true;
            }
            else
            {
                u_Graphique.Units.u_Graphique.inNextRace = false;
            }
        }

        /// <summary>
        /// Third story race, on links with the lava environment; it counts for progress when
        /// Avancement is 2.
        /// </summary>
        internal void _DoCourse3Action()
        {
            u_gameoptions.Units.u_gameoptions.GameOptions.Map = "links";
            u_gameoptions.Units.u_gameoptions.GameOptions.Environement = "lava";
            this._DoCommencerAction();
            u_Graphique.Units.u_Graphique.inHistory = true;
            if (u_gameoptions.Units.u_gameoptions.GameOptions.Avancement == 2)
            {
                u_Graphique.Units.u_Graphique.inNextRace = true;
            }
            else
            {
                u_Graphique.Units.u_Graphique.inNextRace = false;
            }
        }

        /// <summary>
        /// Fourth story race, on forest with the sunny environment; it counts for progress when
        /// Avancement is 3.
        /// </summary>
        internal void _DoCourse4Action()
        {
            u_gameoptions.Units.u_gameoptions.GameOptions.Map = "forest";
            u_gameoptions.Units.u_gameoptions.GameOptions.Environement = "sunny";
            this._DoCommencerAction();
            u_Graphique.Units.u_Graphique.inHistory = true;
            if (u_gameoptions.Units.u_gameoptions.GameOptions.Avancement == 3)
            {
                u_Graphique.Units.u_Graphique.inNextRace = true;
            }
            else
            {
                u_Graphique.Units.u_Graphique.inNextRace = false;
            }
        }

        /// <summary>
        /// Fifth story race, on dollar with the gold environment; it counts for progress when
        /// Avancement is 4.
        /// </summary>
        internal void _DoCourse5Action()
        {
            u_gameoptions.Units.u_gameoptions.GameOptions.Map = "dollar";
            u_gameoptions.Units.u_gameoptions.GameOptions.Environement = "gold";
            this._DoCommencerAction();
            u_Graphique.Units.u_Graphique.inHistory = true;
            if (u_gameoptions.Units.u_gameoptions.GameOptions.Avancement == 4)
            {
                u_Graphique.Units.u_Graphique.inNextRace = true;
            }
            else
            {
                u_Graphique.Units.u_Graphique.inNextRace = false;
            }
        }

        /// <summary>
        /// Pushes the story menu with one slot per race at heights 150 to 450, 75 pixels apart. A
        /// race at index course is unlocked when course is at most Avancement. For example,
        /// Avancement 2 unlocks races 1 to 3 and shows lock buttons with a do-nothing callback for
        /// races 4 and 5. The bonus button appears only from Avancement 5 and has no lock
        /// placeholder.
        /// </summary>
        internal void _DoHistoireAction()
        {
            int course = 0;
            this._MenuStack.Push(new u_MenuIG.TMenuIG(this._FDevice, this, u_MenuIG.TMenuIG.InitMarker.Default));
            if (course <= u_gameoptions.Units.u_gameoptions.GameOptions.Avancement)
            {
                this._MenuStack.Top().AddButton(new u_Button.TButton(this._FDevice, this, "course1", new Vector2((float)(base.Width / 2), 150f), u_Button.TButton.InitMarker.Default), false, new u_MenuIG.TProc(this._DoCourse1Action));
            }
            else
            {
                this._MenuStack.Top().AddButton(new u_Button.TButton(this._FDevice, this, "lock", new Vector2((float)(base.Width / 2), 150f), u_Button.TButton.InitMarker.Default), false, new u_MenuIG.TProc(this._DefaultProc));
            }
            // The checked block makes the counter increments and position arithmetic throw on
            // overflow.
            checked
            {
                course++;
                if (course <= u_gameoptions.Units.u_gameoptions.GameOptions.Avancement)
                {
                    this._MenuStack.Top().AddButton(new u_Button.TButton(this._FDevice, this, "course2", new Vector2((float)(base.Width / 2), 225f), u_Button.TButton.InitMarker.Default), false, new u_MenuIG.TProc(this._DoCourse2Action));
                }
                else
                {
                    this._MenuStack.Top().AddButton(new u_Button.TButton(this._FDevice, this, "lock", new Vector2((float)(base.Width / 2), 225f), u_Button.TButton.InitMarker.Default), false, new u_MenuIG.TProc(this._DefaultProc));
                }
                course++;
                if (course <= u_gameoptions.Units.u_gameoptions.GameOptions.Avancement)
                {
                    this._MenuStack.Top().AddButton(new u_Button.TButton(this._FDevice, this, "course3", new Vector2((float)(base.Width / 2), 300f), u_Button.TButton.InitMarker.Default), false, new u_MenuIG.TProc(this._DoCourse3Action));
                }
                else
                {
                    this._MenuStack.Top().AddButton(new u_Button.TButton(this._FDevice, this, "lock", new Vector2((float)(base.Width / 2), 300f), u_Button.TButton.InitMarker.Default), false, new u_MenuIG.TProc(this._DefaultProc));
                }
                course++;
                if (course <= u_gameoptions.Units.u_gameoptions.GameOptions.Avancement)
                {
                    this._MenuStack.Top().AddButton(new u_Button.TButton(this._FDevice, this, "course4", new Vector2((float)(base.Width / 2), 375f), u_Button.TButton.InitMarker.Default), false, new u_MenuIG.TProc(this._DoCourse4Action));
                }
                else
                {
                    this._MenuStack.Top().AddButton(new u_Button.TButton(this._FDevice, this, "lock", new Vector2((float)(base.Width / 2), 375f), u_Button.TButton.InitMarker.Default), false, new u_MenuIG.TProc(this._DefaultProc));
                }
                course++;
                if (course <= u_gameoptions.Units.u_gameoptions.GameOptions.Avancement)
                {
                    this._MenuStack.Top().AddButton(new u_Button.TButton(this._FDevice, this, "course5", new Vector2((float)(base.Width / 2), 450f), u_Button.TButton.InitMarker.Default), false, new u_MenuIG.TProc(this._DoCourse5Action));
                }
                else
                {
                    this._MenuStack.Top().AddButton(new u_Button.TButton(this._FDevice, this, "lock", new Vector2((float)(base.Width / 2), 450f), u_Button.TButton.InitMarker.Default), false, new u_MenuIG.TProc(this._DefaultProc));
                }
                course++;
                if (course <= u_gameoptions.Units.u_gameoptions.GameOptions.Avancement)
                {
                    this._MenuStack.Top().AddButton(new u_Button.TButton(this._FDevice, this, "bonus", new Vector2((float)(base.Width / 2), 525f), u_Button.TButton.InitMarker.Default), false, new u_MenuIG.TProc(this._DoBonusAction));
                }
                this._MenuStack.Top().AddButton(new u_Button.TButton(this._FDevice, this, "retour", new Vector2(110f, (float)(base.Height - 55)), u_Button.TButton.InitMarker.Default), true, new u_MenuIG.TProc(this._DoRetour));
                SysUtils.Sleep(200u);
            }
        }

        /// <summary>
        /// Pushes the network choice menu: 'client' asks for a server address, and 'serveur' picks
        /// a map and environment to host.
        /// </summary>
        internal void _DoMultiAction()
        {
            this._MenuStack.Push(new u_MenuIG.TMenuIG(this._FDevice, this, u_MenuIG.TMenuIG.InitMarker.Default));
            this._MenuStack.Top().AddButton(new u_Button.TButton(this._FDevice, this, "client", new Vector2((float)(base.Width / 2), 250f), u_Button.TButton.InitMarker.Default), false, new u_MenuIG.TProc(this._DoClientAction));
            this._MenuStack.Top().AddButton(new u_Button.TButton(this._FDevice, this, "serveur", new Vector2((float)(base.Width / 2), 325f), u_Button.TButton.InitMarker.Default), false, new u_MenuIG.TProc(this._DoServeurAction));
            this._MenuStack.Top().AddButton(new u_Button.TButton(this._FDevice, this, "retour", new Vector2(110f, (float)checked(base.Height - 55)), u_Button.TButton.InitMarker.Default), true, new u_MenuIG.TProc(this._DoRetour));
            SysUtils.Sleep(200u);
        }

        /// <summary>
        /// Leaves a race for the main menu. The map and environment are saved, the background scene
        /// switches to lcalg and sunny (which overwrites GameOptions), and the saved values are
        /// then put back so the player's choice is kept. It also clears the opponents, raises
        /// releasenetwork, leaves story mode and rebuilds the solo score table.
        /// </summary>
        internal void _DoMenuAction()
        {
            string map = u_gameoptions.Units.u_gameoptions.GameOptions.Map;
            string environement = u_gameoptions.Units.u_gameoptions.GameOptions.Environement;
            this._MenuStack.Free();
            this._SetMenuBegin();
            this.ChangeEnvironnementorMap("sunny", "lcalg");
            this.VChrono.Free();
            this.VChrono = new u_Chrono.TChrono(this._FDevice, this, 30);
            this.HighScore.Free();
            this.ReinitCam();
            u_gameoptions.Units.u_gameoptions.GameOptions.Map = map;
            u_gameoptions.Units.u_gameoptions.GameOptions.Environement = environement;
            TObjectHelper.Free(map);
            TObjectHelper.Free(environement);
            u_Graphique.Units.u_Graphique.releasenetwork = true;
            this._Opponents = new u_Car.TCar[0];
            u_Graphique.Units.u_Graphique.inHistory = false;
            u_Graphique.Units.u_Graphique.inNextRace = false;
            // A network game's own result is added to the local table under the same map and
            // progress rule as solo scores.
            if (u_Graphique.Units.u_Graphique.inNetwork)
            {
                if ((u_gameoptions.Units.u_gameoptions.GameOptions.Map == "petitmoineau" && u_gameoptions.Units.u_gameoptions.GameOptions.Avancement > 0) || (u_gameoptions.Units.u_gameoptions.GameOptions.Map == "hardecaure" && u_gameoptions.Units.u_gameoptions.GameOptions.Avancement > 1) || (u_gameoptions.Units.u_gameoptions.GameOptions.Map == "links" && u_gameoptions.Units.u_gameoptions.GameOptions.Avancement > 2) || (u_gameoptions.Units.u_gameoptions.GameOptions.Map == "forest" && u_gameoptions.Units.u_gameoptions.GameOptions.Avancement > 3) || (u_gameoptions.Units.u_gameoptions.GameOptions.Map == "dollar" && u_gameoptions.Units.u_gameoptions.GameOptions.Avancement > 4) || (u_gameoptions.Units.u_gameoptions.GameOptions.Map != "petitmoineau" && u_gameoptions.Units.u_gameoptions.GameOptions.Map != "hardecaure" && u_gameoptions.Units.u_gameoptions.GameOptions.Map != "links" && u_gameoptions.Units.u_gameoptions.GameOptions.Map != "forest" && u_gameoptions.Units.u_gameoptions.GameOptions.Map != "dollar"))
                {
                    this.MultiHighScore.AddMyScoreToLocalScore();
                }
            }
            // After this the solo table is current again and inNetwork is cleared, so the next
            // frames show HighScore.
            this.MultiHighScore?.Free();
            this.HighScore = new u_Highscores.THighScore(u_gameoptions.Units.u_gameoptions.GameOptions.Map, u_gameoptions.Units.u_gameoptions.GameOptions.PlayerName, this._FDevice, this, u_Highscores.THighScore.InitTag.Default);
            u_Graphique.Units.u_Graphique.inNetwork = false;
            SysUtils.Sleep(200u);
        }

        /// <summary>
        /// Pushes the solo menu with quick race and story mode.
        /// </summary>
        internal void _DoSoloAction()
        {
            this._MenuStack.Push(new u_MenuIG.TMenuIG(this._FDevice, this, u_MenuIG.TMenuIG.InitMarker.Default));
            this._MenuStack.Top().AddButton(new u_Button.TButton(this._FDevice, this, "partierapide", new Vector2((float)(base.Width / 2), 250f), u_Button.TButton.InitMarker.Default), false, new u_MenuIG.TProc(this._DoPartieRapideAction));
            this._MenuStack.Top().AddButton(new u_Button.TButton(this._FDevice, this, "histoire", new Vector2((float)(base.Width / 2), 325f), u_Button.TButton.InitMarker.Default), false, new u_MenuIG.TProc(this._DoHistoireAction));
            this._MenuStack.Top().AddButton(new u_Button.TButton(this._FDevice, this, "retour", new Vector2(110f, (float)checked(base.Height - 55)), u_Button.TButton.InitMarker.Default), true, new u_MenuIG.TProc(this._DoRetour));
            SysUtils.Sleep(200u);
        }

        /// <summary>
        /// Pushes the client menu with an IP field filled from the options and a start button bound
        /// to _DoCommencerClient.
        /// </summary>
        internal void _DoClientAction()
        {
            this._MenuStack.Push(new u_MenuIG.TMenuIG(this._FDevice, this, u_MenuIG.TMenuIG.InitMarker.Default));
            this._MenuStack.Top().AddButton(new u_Button.TButton(this._FDevice, this, "retour", new Vector2(110f, (float)checked(base.Height - 55)), u_Button.TButton.InitMarker.Default), true, new u_MenuIG.TProc(this._DoRetour));
            this._MenuStack.Top().AddButton(new u_TextEdit.TTextEdit(this._FDevice, this, 300, base.Width, "IP", u_gameoptions.Units.u_gameoptions.GameOptions.IP, u_TextEdit.TTextEdit.InitMarker.Default), false, new u_MenuIG.TProc(this._DefaultProc));
            this._MenuStack.Top().AddButton(new u_Button.TButton(this._FDevice, this, "commencer", checked(new Vector2((float)(base.Width - 120), (float)(base.Height - 55))), u_Button.TButton.InitMarker.Default), false, new u_MenuIG.TProc(this._DoCommencerClient));
            SysUtils.Sleep(200u);
        }

        /// <summary>
        /// Starts the bonus race on the crazy map and environment; it counts for progress when
        /// Avancement is 5.
        /// </summary>
        internal void _DoBonusAction()
        {
            u_gameoptions.Units.u_gameoptions.GameOptions.Map = "crazy";
            u_gameoptions.Units.u_gameoptions.GameOptions.Environement = "crazy";
            this._DoCommencerAction();
            u_Graphique.Units.u_Graphique.inHistory = true;
            if (u_gameoptions.Units.u_gameoptions.GameOptions.Avancement == 5)
            {
                u_Graphique.Units.u_Graphique.inNextRace = true;
            }
            else
            {
                u_Graphique.Units.u_Graphique.inNextRace = false;
            }
        }

        /// <summary>
        /// Builds the host menu. The saved map and environment are read from Option.ini as the list
        /// defaults. The map list comes from the .lcalgmap files in Media/Map, and the environment
        /// list from the subdirectories of Media/Meshs.
        /// </summary>
        internal void _DoServeurAction()
        {
            string[] maps = null;
            Borland.Vcl.TSearchRec searchresult = default(Borland.Vcl.TSearchRec);
            Borland.Vcl.TIniFile inif = new Borland.Vcl.TIniFile("./Option.ini");
            u_gameoptions.Units.u_gameoptions.GameOptions.Map = inif.ReadString("Map", "Map a jouer", "lcalg");
            u_gameoptions.Units.u_gameoptions.GameOptions.Environement = inif.ReadString("Map", "Environnement", "sunny");
            inif.Free();
            SysUtils.FindFirst("Media/Map/*.lcalgmap", SysUtils.faAnyFile, ref searchresult);
            string[] environments = null;
            do
            {
                Array.Resize(ref maps, checked((maps == null ? 0 : maps.Length) + 1));
                string fileName = searchresult.Name;
                // Removes nine characters starting at the first dot, which drops the .lcalgmap
                // extension; forest.lcalgmap becomes forest.
                maps[maps.Length - 1] = fileName.Remove(fileName.IndexOf('.'), 9);
            }
            while (SysUtils.FindNext(ref searchresult) == 0);
            SysUtils.FindClose(ref searchresult);
            SysUtils.FindFirst("Media/Meshs/*", 16, ref searchresult);
            do
            {
                // The dot entries are skipped and DirectoryExists keeps only folders, so each
                // listed environment is a directory name.
                if (searchresult.Name != ".." && searchresult.Name != "." && SysUtils.DirectoryExists("Media/Meshs/" + searchresult.Name))
                {
                    Array.Resize(ref environments, checked((environments == null ? 0 : environments.Length) + 1));
                    environments[environments.Length - 1] = searchresult.Name;
                }
            }
            while (SysUtils.FindNext(ref searchresult) == 0);
            SysUtils.FindClose(ref searchresult);
            this._MenuStack.Push(new u_MenuIG.TMenuIG(this._FDevice, this, u_MenuIG.TMenuIG.InitMarker.Default));
            this._MenuStack.Top().AddButton(new u_Button.TButton(this._FDevice, this, "retour", new Vector2(110f, (float)checked(base.Height - 55)), u_Button.TButton.InitMarker.Default), true, new u_MenuIG.TProc(this._DoRetour));
            this._MenuStack.Top().AddButton(new u_Button.TButton(this._FDevice, this, "commencer", checked(new Vector2((float)(base.Width - 120), (float)(base.Height - 55))), u_Button.TButton.InitMarker.Default), false, new u_MenuIG.TProc(this._DoCommencerServeur));
            this._MenuStack.Top().AddButton(new u_listbox.TListBox(this._FDevice, this, 250, base.Width, "Map", maps, u_gameoptions.Units.u_gameoptions.GameOptions.Map, u_listbox.TListBox.InitMarker.Default), false, new u_MenuIG.TProc(this._DefaultProc));
            this._MenuStack.Top().AddButton(new u_listbox.TListBox(this._FDevice, this, 325, base.Width, "Environnement", environments, u_gameoptions.Units.u_gameoptions.GameOptions.Environement, u_listbox.TListBox.InitMarker.Default), false, new u_MenuIG.TProc(this._DefaultProc));
            SysUtils.Sleep(200u);
        }

        /// <summary>
        /// Saves the typed IP to Option.ini and GameOptions, switches to network play, reloads the
        /// render delegates and raises initnetworkClient. It then pushes a menu holding only
        /// 'retour', which also raises releasenetwork, and creates the network score table. The
        /// race itself starts in LoadingClientWhenConnected.
        /// </summary>
        internal void _DoCommencerClient()
        {
            Borland.Vcl.TIniFile inif = new Borland.Vcl.TIniFile("./Option.ini");
            inif.WriteString("Reseau", "IP", ((u_TextEdit.TTextEdit)this._MenuStack.Top().Buttons[this._MenuStack.Top().FindButton("IP")]).GetText());
            u_gameoptions.Units.u_gameoptions.GameOptions.IP = ((u_TextEdit.TTextEdit)this._MenuStack.Top().Buttons[this._MenuStack.Top().FindButton("IP")]).GetText();
            u_gameoptions.Units.u_gameoptions.GameOptions.PlayNet = true;
            this._LoadNetProc();
            u_Graphique.Units.u_Graphique.initnetworkClient = true;
            inif.Free();
            SysUtils.Sleep(200u);
            this._MenuStack.Push(new u_MenuIG.TMenuIG(this._FDevice, this, u_MenuIG.TMenuIG.InitMarker.Default));
            this._MenuStack.Top().AddButton(new u_Button.TButton(this._FDevice, this, "retour", new Vector2(110f, (float)checked(base.Height - 55)), u_Button.TButton.InitMarker.Default), true, new u_MenuIG.TProc(this._DoRetourClient));
            u_Graphique.Units.u_Graphique.inNetwork = true;
            this.MultiHighScore = new u_Highscores.THighScoreMulti(this._FDevice, this, u_gameoptions.Units.u_gameoptions.GameOptions.PlayerName, u_Highscores.THighScoreMulti.InitMarker.Default);
        }

        /// <summary>
        /// Checks the chosen map against its .lcalgmap file in Media/Map and the environment
        /// against its folder in Media/Meshs, saving each one that exists. The server starts only
        /// when both exist: initnetworkServeur and PlayNet are set, the delegates are reloaded, the
        /// race starts and the network score table is created.
        /// </summary>
        internal void _DoCommencerServeur()
        {
            Borland.Vcl.TIniFile inif = new Borland.Vcl.TIniFile("./Option.ini");
            string map = ((u_listbox.TListBox)this._MenuStack.Top().Buttons[this._MenuStack.Top().FindButton("Map")]).GetText();
            if (SysUtils.FileExists("Media/Map/" + map + ".lcalgmap"))
            {
                inif.WriteString("Map", "Map a jouer", map);
                u_gameoptions.Units.u_gameoptions.GameOptions.Map = map;
            }
            string environment = ((u_listbox.TListBox)this._MenuStack.Top().Buttons[this._MenuStack.Top().FindButton("Environnement")]).GetText();
            if (SysUtils.DirectoryExists("Media/Meshs/" + environment))
            {
                inif.WriteString("Map", "Environnement", environment);
                u_gameoptions.Units.u_gameoptions.GameOptions.Environement = environment;
            }
            inif.Free();
            if (SysUtils.FileExists("Media/Map/" + map + ".lcalgmap") && SysUtils.DirectoryExists("Media/Meshs/" + environment))
            {
                u_Graphique.Units.u_Graphique.initnetworkServeur = true;
                u_gameoptions.Units.u_gameoptions.GameOptions.PlayNet = true;
                this._LoadNetProc();
                this._DoCommencerAction();
                u_Graphique.Units.u_Graphique.inNetwork = true;
                this.MultiHighScore = new u_Highscores.THighScoreMulti(this._FDevice, this, u_gameoptions.Units.u_gameoptions.GameOptions.PlayerName, u_Highscores.THighScoreMulti.InitMarker.Default);
            }
            TObjectHelper.Free(map);
            TObjectHelper.Free(environment);
        }

        /// <summary>
        /// Same checks as the server start. When both the map file and the environment folder
        /// exist, the race starts outside story mode, so its scores follow the non-story rule.
        /// </summary>
        internal void _DoCommencerPartieRapideAction()
        {
            Borland.Vcl.TIniFile inif = new Borland.Vcl.TIniFile("./Option.ini");
            string map = ((u_listbox.TListBox)this._MenuStack.Top().Buttons[this._MenuStack.Top().FindButton("Map")]).GetText();
            if (SysUtils.FileExists("Media/Map/" + map + ".lcalgmap"))
            {
                inif.WriteString("Map", "Map a jouer", map);
                u_gameoptions.Units.u_gameoptions.GameOptions.Map = map;
            }
            string environment = ((u_listbox.TListBox)this._MenuStack.Top().Buttons[this._MenuStack.Top().FindButton("Environnement")]).GetText();
            if (SysUtils.DirectoryExists("Media/Meshs/" + environment))
            {
                inif.WriteString("Map", "Environnement", environment);
                u_gameoptions.Units.u_gameoptions.GameOptions.Environement = environment;
            }
            inif.Free();
            if (SysUtils.FileExists("Media/Map/" + map + ".lcalgmap") && SysUtils.DirectoryExists("Media/Meshs/" + environment))
            {
                this._DoCommencerAction();
                u_Graphique.Units.u_Graphique.inHistory = false;
            }
            TObjectHelper.Free(map);
            TObjectHelper.Free(environment);
        }

        /// <summary>
        /// Builds the quick race menu from the same map and environment scan as the host menu, with
        /// 'commencer' bound to _DoCommencerPartieRapideAction.
        /// </summary>
        internal void _DoPartieRapideAction()
        {
            string[] maps = null;
            Borland.Vcl.TSearchRec searchresult = default(Borland.Vcl.TSearchRec);
            Borland.Vcl.TIniFile inif = new Borland.Vcl.TIniFile("./Option.ini");
            u_gameoptions.Units.u_gameoptions.GameOptions.Map = inif.ReadString("Map", "Map a jouer", "lcalg");
            u_gameoptions.Units.u_gameoptions.GameOptions.Environement = inif.ReadString("Map", "Environnement", "sunny");
            inif.Free();
            SysUtils.FindFirst("Media/Map/*.lcalgmap", SysUtils.faAnyFile, ref searchresult);
            string[] environments = null;
            do
            {
                Array.Resize(ref maps, checked((maps == null ? 0 : maps.Length) + 1));
                string fileName = searchresult.Name;
                maps[maps.Length - 1] = fileName.Remove(fileName.IndexOf('.'), 9);
            }
            while (SysUtils.FindNext(ref searchresult) == 0);
            SysUtils.FindClose(ref searchresult);
            SysUtils.FindFirst("Media/Meshs/*", 16, ref searchresult);
            do
            {
                if (searchresult.Name != ".." && searchresult.Name != "." && SysUtils.DirectoryExists("Media/Meshs/" + searchresult.Name))
                {
                    Array.Resize(ref environments, checked((environments == null ? 0 : environments.Length) + 1));
                    environments[environments.Length - 1] = searchresult.Name;
                }
            }
            while (SysUtils.FindNext(ref searchresult) == 0);
            SysUtils.FindClose(ref searchresult);
            this._MenuStack.Push(new u_MenuIG.TMenuIG(this._FDevice, this, u_MenuIG.TMenuIG.InitMarker.Default));
            this._MenuStack.Top().AddButton(new u_listbox.TListBox(this._FDevice, this, 250, base.Width, "Map", maps, u_gameoptions.Units.u_gameoptions.GameOptions.Map, u_listbox.TListBox.InitMarker.Default), false, new u_MenuIG.TProc(this._DefaultProc));
            this._MenuStack.Top().AddButton(new u_listbox.TListBox(this._FDevice, this, 325, base.Width, "Environnement", environments, u_gameoptions.Units.u_gameoptions.GameOptions.Environement, u_listbox.TListBox.InitMarker.Default), false, new u_MenuIG.TProc(this._DefaultProc));
            this._MenuStack.Top().AddButton(new u_Button.TButton(this._FDevice, this, "commencer", checked(new Vector2((float)(base.Width - 120), (float)(base.Height - 55))), u_Button.TButton.InitMarker.Default), false, new u_MenuIG.TProc(this._DoCommencerPartieRapideAction));
            this._MenuStack.Top().AddButton(new u_Button.TButton(this._FDevice, this, "retour", new Vector2(110f, (float)checked(base.Height - 55)), u_Button.TButton.InitMarker.Default), true, new u_MenuIG.TProc(this._DoRetour));
            SysUtils.Sleep(200u);
        }

        /// <summary>
        /// Pushes the sound menu with a mute box and two volume lists from 0 to 10, each
        /// preselected from the current value converted to text.
        /// </summary>
        internal void _DoOptionSonAction()
        {
            this._MenuStack.Push(new u_MenuIG.TMenuIG(this._FDevice, this, u_MenuIG.TMenuIG.InitMarker.Default));
            this._MenuStack.Top().AddButton(new u_Button.TButton(this._FDevice, this, "retour", new Vector2(110f, (float)checked(base.Height - 55)), u_Button.TButton.InitMarker.Default), true, new u_MenuIG.TProc(this._DoRetour));
            this._MenuStack.Top().AddButton(new u_Button.TButton(this._FDevice, this, "appliquer", checked(new Vector2((float)(base.Width - 120), (float)(base.Height - 55))), u_Button.TButton.InitMarker.Default), false, new u_MenuIG.TProc(this._DoRetourSon));
            this._MenuStack.Top().AddButton(new u_checkedit.TCheckEdit(this._FDevice, this, 225, base.Width, "Mute", u_gameoptions.Units.u_gameoptions.GameOptions.VolMute, u_checkedit.TCheckEdit.InitTag.Default), false, new u_MenuIG.TProc(this._DefaultProc));
            string[] musicItems = { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "10" };
            this._MenuStack.Top().AddButton(new u_listbox.TListBox(this._FDevice, this, 300, base.Width, "Musique", musicItems, Convert.ToString(u_gameoptions.Units.u_gameoptions.GameOptions.VolMus), u_listbox.TListBox.InitMarker.Default), false, new u_MenuIG.TProc(this._DefaultProc));
            string[] envItems = { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "10" };
            this._MenuStack.Top().AddButton(new u_listbox.TListBox(this._FDevice, this, 375, base.Width, "Environnements", envItems, Convert.ToString(u_gameoptions.Units.u_gameoptions.GameOptions.VolEnv), u_listbox.TListBox.InitMarker.Default), false, new u_MenuIG.TProc(this._DefaultProc));
            SysUtils.Sleep(200u);
        }

        /// <summary>
        /// Pushes the options menu, with 'joueur' at 225, 'graphismes' at 300 and 'son' at 375.
        /// </summary>
        internal void _DoOptionAction()
        {
            this._MenuStack.Push(new u_MenuIG.TMenuIG(this._FDevice, this, u_MenuIG.TMenuIG.InitMarker.Default));
            this._MenuStack.Top().AddButton(new u_Button.TButton(this._FDevice, this, "graphismes", new Vector2((float)(base.Width / 2), 300f), u_Button.TButton.InitMarker.Default), false, new u_MenuIG.TProc(this._DoOptionGraphiqueAction));
            this._MenuStack.Top().AddButton(new u_Button.TButton(this._FDevice, this, "joueur", new Vector2((float)(base.Width / 2), 225f), u_Button.TButton.InitMarker.Default), false, new u_MenuIG.TProc(this._DoOptionJoueurAction));
            this._MenuStack.Top().AddButton(new u_Button.TButton(this._FDevice, this, "son", new Vector2((float)(base.Width / 2), 375f), u_Button.TButton.InitMarker.Default), false, new u_MenuIG.TProc(this._DoOptionSonAction));
            this._MenuStack.Top().AddButton(new u_Button.TButton(this._FDevice, this, "retour", new Vector2(110f, (float)checked(base.Height - 55)), u_Button.TButton.InitMarker.Default), true, new u_MenuIG.TProc(this._DoRetour));
            SysUtils.Sleep(200u);
        }

        /// <summary>
        /// Pops the top menu and frees it, which shows the menu below.
        /// </summary>
        internal void _DoRetour()
        {
            this._MenuStack.Pop().Free();
            SysUtils.Sleep(200u);
        }

        /// <summary>
        /// Saves the player name whatever its text, but saves the vehicle only when it is one of
        /// the five listed names. A valid vehicle replaces the car, puts it on the start position
        /// and closes the menu; otherwise the menu stays open.
        /// </summary>
        internal void _DoRetourJoueur()
        {
            Borland.Vcl.TIniFile inif = new Borland.Vcl.TIniFile("./Option.ini");
            inif.WriteString("Player", "PlayerName", ((u_TextEdit.TTextEdit)this._MenuStack.Top().Buttons[this._MenuStack.Top().FindButton("Pseudo")]).GetText());
            u_gameoptions.Units.u_gameoptions.GameOptions.PlayerName = ((u_TextEdit.TTextEdit)this._MenuStack.Top().Buttons[this._MenuStack.Top().FindButton("Pseudo")]).GetText();
            string vehicle = ((u_listbox.TListBox)this._MenuStack.Top().Buttons[this._MenuStack.Top().FindButton("Véhicule")]).GetText();
            if (vehicle == "skate" || vehicle == "krisboul" || vehicle == "hummer" || vehicle == "fauteuil" || vehicle == "landeau")
            {
                inif.WriteString("Player", "Vehicule", vehicle);
                u_gameoptions.Units.u_gameoptions.GameOptions.Vehicule = vehicle;
                this.Car.Free();
                this.Car = new u_Car.TCar(this._FDevice, u_gameoptions.Units.u_gameoptions.GameOptions.Vehicule, u_Car.TCar.InitTag.Default);
                this.Car.Coordonnees.X = u_Map.Units.u_Map.Depart[1];
                this.Car.Coordonnees.Z = u_Map.Units.u_Map.Depart[0];
                this._MenuStack.Pop().Free();
                SysUtils.Sleep(200u);
            }
            inif.Free();
            TObjectHelper.Free(vehicle);
        }

        /// <summary>
        /// Saves the two volumes and the mute flag to Option.ini, then to GameOptions, and closes
        /// the menu. The volumes come from lists of 0 to 10 and are parsed with StrToInt.
        /// </summary>
        internal void _DoRetourSon()
        {
            Borland.Vcl.TIniFile inif = new Borland.Vcl.TIniFile("./Option.ini");
            inif.WriteInteger("Volume", "VolumeMusique", SysUtils.StrToInt(((u_listbox.TListBox)this._MenuStack.Top().Buttons[this._MenuStack.Top().FindButton("Musique")]).GetText()));
            inif.WriteInteger("Volume", "VolumeEnvironnements", SysUtils.StrToInt(((u_listbox.TListBox)this._MenuStack.Top().Buttons[this._MenuStack.Top().FindButton("Environnements")]).GetText()));
            inif.WriteBool("Volume", "VolumeMute", ((u_checkedit.TCheckEdit)this._MenuStack.Top().Buttons[this._MenuStack.Top().FindButton("Mute")]).GetState());
            inif.Free();
            u_gameoptions.Units.u_gameoptions.GameOptions.VolMus = SysUtils.StrToInt(((u_listbox.TListBox)this._MenuStack.Top().Buttons[this._MenuStack.Top().FindButton("Musique")]).GetText());
            u_gameoptions.Units.u_gameoptions.GameOptions.VolEnv = SysUtils.StrToInt(((u_listbox.TListBox)this._MenuStack.Top().Buttons[this._MenuStack.Top().FindButton("Environnements")]).GetText());
            u_gameoptions.Units.u_gameoptions.GameOptions.VolMute = ((u_checkedit.TCheckEdit)this._MenuStack.Top().Buttons[this._MenuStack.Top().FindButton("Mute")]).GetState();
            this._MenuStack.Pop().Free();
            SysUtils.Sleep(200u);
        }

        /// <summary>
        /// Raises releasenetwork for the client session, then closes the menu the way _DoRetour
        /// does.
        /// </summary>
        internal void _DoRetourClient()
        {
            u_Graphique.Units.u_Graphique.releasenetwork = true;
            this._DoRetour();
        }

        /// <summary>
        /// Exposes the device field in designer property grids. The setter only stores the
        /// reference.
        /// </summary>
        [Browsable(true)]
        public Microsoft.DirectX.Direct3D.Device FDevice
        {
            get
            {
                return this._FDevice;
            }
            set
            {
                this._FDevice = value;
            }
        }
    }
}
