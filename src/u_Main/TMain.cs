/*
 * Runs the game from start-up to exit. A constructor builds graphics, menu, input and joystick
 * objects, loads assets and sounds, and enters one frame loop that lasts until quitter is set or
 * the graphics window is no longer created. Each frame the loop reacts to one-shot flags kept in
 * other units and clears them once handled: restart, launch, checkpoint reset, network setup and
 * release. It then steps physics in fixed slices of 10 from keyboard or joystick input, sets
 * engine pitch and volumes, and renders solo or multiplayer. Last, it exchanges car position and
 * scores with a client or server object.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Vcl;
using System.Reflection;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectSound;
using Microsoft.DirectX.DirectInput;
using Borland.Vcl.Units;
using OverByte.Ics.Units;
using u_Graphique.Units;
using u_gameoptions.Units;
using u_Input.Units;
using u_Sound.Units;
using u_Map.Units;
using u_Physique.Units;
using u_Networking.Units;
using u_NetServer.Units;
using u_NetClient.Units;
using u_Cam.Units;
using u_Highscores.Units;
using u_Chrono.Units;
using u_Timer.Units;
using u_Main.Units;
using VorbisDotNet;

namespace u_Main
{
    [TUnitName("u_Main")]
    public partial class TMain
    {
        /// <summary>
        /// Runs the whole program: _Prepare builds the objects that _PlayMenu and _PlayGame need,
        /// and _PlayMenu returns only when the frame loop ends, so this constructor finishes at
        /// exit. A call with no argument binds to the empty constructor below instead, because C#
        /// prefers the overload that needs no default values.
        /// </summary>
        [TIdentifier("Init")]
        public TMain([In] InitParam kind = InitParam.Default)
        {
            _Prepare();
            _PlayMenu();
        }

        /// <summary>
        /// Leaves every field null; the loop methods rely on the objects that _Prepare creates.
        /// </summary>
        public TMain()
        {
        }

        /// <summary>
        /// Built first in _Prepare because the menu, input, joystick and sound objects all take it
        /// or its FDevice; the frame loop also stops once it is no longer Created.
        /// </summary>
        internal u_Graphique.TGraphique _VGraphique;
        internal u_Physique.TPhysique _VPhysique;
        internal u_Input.TInput _VInput;
        internal u_Menu.TMenu _Menu;
        internal u_Joystick.TJoystick _VJoystick;
        internal u_Sound.TSound _VSoundMoteur;
        internal u_Sound.TSound _VSoundCollision;
        internal u_Sound.TSound _VSoundKlaxon;
        internal u_Sound.TSound _VSound4;
        internal u_Sound.TSound _Vsoundogg;
        internal u_Networking.TNetwork _VNetwork;
        /// <summary>
        /// _NetClient and _NetServer stay null outside multiplayer. Which one is non-null decides
        /// whether a frame renders multiplayer and which network object it talks to.
        /// </summary>
        internal u_NetClient.TNetClient _NetClient;
        internal u_NetServer.TNetServer _NetServer;
        internal u_Networking.TDataToSend _DataToSend;
        internal u_Networking.TDataToSend _OtherPlayerCarPos;

        /// <summary>
        /// Frame loop, with steps in a fixed order each pass: start-up menu, restart, launch,
        /// checkpoint, timing, input, physics, sound, render, network. After it ends, it frees the
        /// high scores, stops the Vorbis streams and exits the application.
        /// </summary>
        internal void _PlayGame()
        {

            u_Timer.Units.u_Timer.TimerInit();
            Single force;
            Single braquage;
            // Carries time not yet simulated from one frame to the next, so physics advances in
            // fixed steps whatever the frame length.
            Int64 accTimer = 0;
            u_Main.Units.u_Main.intervalle = 0L;

            // Kept across frames: if Vehicule matches none of the listed names, the last id found,
            // or 0 at first, is sent.
            Int32 clientcarid = 0;

            while (!u_Input.Units.u_Input.quitter && _VGraphique.Created)
            {

                // If menu was false, the first frame turns it on and the next frame clears
                // begining; if menu was already true, begining is cleared at once. After that the
                // block does nothing.
                if (u_Input.Units.u_Input.begining == true)
                {
                    if (u_Input.Units.u_Input.menu != true)
                    {
                        u_Input.Units.u_Input.menu = true;
                    }
                    else
                    {
                        u_Input.Units.u_Input.begining = false;
                    }

                }
                // Restart request: puts the car back at the map start with no motion, resets
                // chrono, physics, camera and high scores, and re-arms scorenotsent so the next
                // finish submits again. Depart[1] goes to X and Depart[0] to Z; orientation counts
                // quarter turns about Y, so orientation 2 gives a rotation of pi.
                if (u_Input.Units.u_Input.recommencer == true)
                {
                    _VGraphique.Car.Coordonnees.X = u_Map.Units.u_Map.Depart[1];
                    _VGraphique.Car.Coordonnees.Z = u_Map.Units.u_Map.Depart[0];
                    _VGraphique.Car.Angle = Microsoft.DirectX.Quaternion.RotationAxis(new Microsoft.DirectX.Vector3(0, 1, 0), (float)(u_Map.Units.u_Map.orientation * (System.Math.PI / 2)));
                    _VGraphique.Car.Vitesse = new Microsoft.DirectX.Vector3(0, 0, 0);
                    _VGraphique.Car.VitesseRotation = 0;
                    _VGraphique.Car.NormVitesse = 0;
                    _VGraphique.VChrono.Reset();
                    u_Cam.Units.u_Cam.overviewactive = false;
                    u_Input.Units.u_Input.recommencer = false;
                    _VPhysique.RestartGame();
                    _VPhysique.Finished = false;
                    _VGraphique.ReinitCam();
                    u_Chrono.Units.u_Chrono.endgame = false;
                    _VGraphique.ReinitHighscores();
                    u_Main.Units.u_Main.scorenotsent = true;
                }

                // Launch request: same car placement as a restart, but turns the overview camera
                // on and replaces the chrono with a new one built with 30. Physics and scores are
                // left untouched.
                if (u_Input.Units.u_Input.launchgame == true)
                {

                    _VGraphique.Car.Coordonnees.X = u_Map.Units.u_Map.Depart[1];
                    _VGraphique.Car.Coordonnees.Z = u_Map.Units.u_Map.Depart[0];
                    _VGraphique.Car.Angle = Microsoft.DirectX.Quaternion.RotationAxis(new Microsoft.DirectX.Vector3(0, 1, 0), (float)(u_Map.Units.u_Map.orientation * (System.Math.PI / 2)));
                    _VGraphique.Car.Vitesse = new Microsoft.DirectX.Vector3(0, 0, 0);
                    _VGraphique.Car.VitesseRotation = 0;
                    _VGraphique.Car.NormVitesse = 0;
                    u_Cam.Units.u_Cam.overviewactive = true;
                    _VGraphique.VChrono.Free();
                    _VGraphique.VChrono = new u_Chrono.TChrono(_VGraphique.FDevice, _VGraphique, 30);
                    u_Input.Units.u_Input.launchgame = false;
                }

                // Resets physics and clears Finished without moving the car.
                if (u_Graphique.Units.u_Graphique.reinitCheckpoint == true)
                {
                    _VPhysique.RestartGame();
                    u_Graphique.Units.u_Graphique.reinitCheckpoint = false;
                    _VPhysique.Finished = false;
                }

                // The elapsed interval is stored both here and as an int on _VGraphique, and is
                // fed to the FPS counter.
                u_Main.Units.u_Main.intervalle = u_Timer.Units.u_Timer.GetIntervalle();
                _VGraphique.intervalle = (int)u_Main.Units.u_Main.intervalle;
                u_Timer.Units.u_Timer.GetFPS((int)u_Main.Units.u_Main.intervalle);

                // Input is read before physics so the steps below see this frame's keys;
                // DoKeyAction may change the camera type through the ref.
                _VInput.DoKeyAction(ref _VGraphique.VGCam.Camera_type);
                _VJoystick.GetState();
                // Physics only runs outside the menu and while the chrono still has time left.
                if (!u_Input.Units.u_Input.menu && _VGraphique.VChrono.time > 0)
                {
                    // Each pass simulates 10 units and passes repeat until accTimer reaches
                    // intervalle, carrying the excess over. Example: accTimer 0 and intervalle 25
                    // give passes ending at 10, 20 and 30, and 30 - 25 leaves 5. A next intervalle
                    // of 25 then gives passes ending at 15 and 25, leaving 0.
                    while (accTimer < (u_Main.Units.u_Main.intervalle) ) //on accumule l'intervalle
                    {

                        /*Update Physique*/
                        accTimer = checked(accTimer + Borland.Vcl.Units.Math.Floor(10)); //10 = deltaTime = deltaT

                        // Recomputed on every step from the current state. Later checks win, so
                        // Down overrides Up and Left overrides Right when both are held.
                        force = 0;
                        braquage = 0;

                        if (_VInput.State[Key.UpArrow])
                        {    //haut.
                            force = 1.5f;
                        }

                        if (_VInput.State[Key.DownArrow])
                        {   //bas.
                            force = -0.7f;
                        }

                        if (_VInput.State[Key.RightArrow])
                        {    //droite.
                            braquage = 1.0f;
                        }

                        if (_VInput.State[Key.LeftArrow])
                        {    //gauche.
                            braquage = -1.0f;
                        }

                        //JoyStick

                        try
                        {
                            // When a joystick device exists, its X axis replaces the keyboard
                            // steering, scaled by 1/1000 (axis 500 gives 0.5). Buttons 0 and 2 set
                            // the same forces as Up and Down. Any exception while reading is
                            // swallowed, leaving whatever values were already set.
                            if (_VJoystick.FDevice != null)
                            {
                                braquage = (float)(_VJoystick.State.X / 1000d);

                                if (_VJoystick.State.GetButtons()[0] != 0)
                                {    //haut.
                                    force = 1.5f;
                                }
                                if (_VJoystick.State.GetButtons()[2] != 0)
                                {    //bas.
                                    force = -0.7f;
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }

                        // Once physics reports Finished, inputs are zeroed so the car only coasts,
                        // and endgame is raised; the network code below uses endgame to submit the
                        // time once.
                        if (_VPhysique.Finished)
                        {
                            braquage = 0;
                            force = 0;
                            u_Chrono.Units.u_Chrono.endgame = true;
                        }
                        // Force goes in as a Z-axis vector scaled by 40 and steering is scaled by
                        // 7, so Up gives (0, 0, 60) and Down (0, 0, -28). The car is passed by
                        // ref, so physics writes its new state straight back into _VGraphique.Car.
                        _VPhysique.UpdatePosition(ref _VGraphique.Car, new Microsoft.DirectX.Vector3(0, 0, 40 * force), 7 * braquage, 0.75, 0.01f); // 10 = deltaTime = deltaT
                        //transmission à l'objet Car 
                        checked
                        {
                            // Pitch rises 1000 per whole 7 of NormVitesse: NormVitesse 21 gives
                            // 9235 + 3000 = 12235. The result is capped at 200000, and the checked
                            // block throws on integer overflow instead of wrapping.
                            Int32 tempSonFreq = 9235 + 1000 * Borland.Vcl.Units.Math.Floor(_VGraphique.Car.NormVitesse / 7d);

                            if (tempSonFreq > 200000)
                            {
                                tempSonFreq = 200000;
                            }

                            _VSoundMoteur.secondary_buffer.Frequency = tempSonFreq;

                        }
                    }
                    accTimer = accTimer - u_Main.Units.u_Main.intervalle; //remove à l'accumulateur ce ki a été update

                }

                // ** sound volume
                if (u_gameoptions.Units.u_gameoptions.GameOptions.VolMute)
                {
                    // DirectSound volume is in hundredths of a decibel, with -10000 as silence;
                    // muting silences both engine and music.
                    _VSoundMoteur.secondary_buffer.Volume = -10000;
                    _Vsoundogg.buff.Volume = -10000;
                }
                else
                {
                    checked
                    {
                        // Each option step below 10 lowers volume by 1000, so VolEnv 7 gives -3000
                        // and VolEnv 10 gives 0.
                        _VSoundMoteur.secondary_buffer.Volume = -1000 * (10-u_gameoptions.Units.u_gameoptions.GameOptions.VolEnv);
                        _Vsoundogg.buff.Volume = -1000 * (10 - u_gameoptions.Units.u_gameoptions.GameOptions.VolMus);

                    }
                }

                // Runs after the option volumes, so while the menu is open the engine is silenced
                // and its pitch reset for this frame. The music keeps its option volume.
                if (u_Input.Units.u_Input.menu)
                {
                    _VSoundMoteur.secondary_buffer.Frequency = 9235;
                    _VSoundMoteur.secondary_buffer.Volume = -10000;
                }

                // Reloads the music if requested, then keeps engine and music playing.
                _PlaySounds();

                // A client takes precedence over a server if both exist; with neither, the solo
                // renderer is used.
                if (_NetClient != null || _NetServer !=null)
                {
                    if (_NetClient != null)
                    {
                        _VGraphique.RenderMulti(_NetClient.GetPlayers());
                    }
                    else
                    {
                        _VGraphique.RenderMulti(_NetServer.GetPlayers());

                    }
                }
                else
                {
                    _VGraphique.RenderSolo();
                }



                /* Updating Network*/
                if ((u_Graphique.Units.u_Graphique.initnetworkServeur == true || u_Graphique.Units.u_Graphique.initnetworkClient == true))
                {
                    if (String.CompareOrdinal(u_gameoptions.Units.u_gameoptions.GameOptions.Vehicule,"skate") == 0)
                    {
                        clientcarid = 1;
                    }
                    else if (String.CompareOrdinal(u_gameoptions.Units.u_gameoptions.GameOptions.Vehicule, "krisboul") == 0)
                    {
                        clientcarid = 2;
                    }
                    else if (String.CompareOrdinal(u_gameoptions.Units.u_gameoptions.GameOptions.Vehicule, "landeau") == 0)
                    {
                        clientcarid = 3;
                    }
                    else if (String.CompareOrdinal(u_gameoptions.Units.u_gameoptions.GameOptions.Vehicule, "fauteuil") == 0)
                    {
                        clientcarid = 4;
                    }
                    else if (String.CompareOrdinal(u_gameoptions.Units.u_gameoptions.GameOptions.Vehicule, "hummer") == 0)
                    {
                        clientcarid = 5;
                    }
                }
               
                // Server setup completes in one frame: the flag is cleared right after the server
                // is built with the current map, environment and player name.
                if (u_Graphique.Units.u_Graphique.initnetworkServeur == true)
                {
                    {
                        _NetServer = new u_NetServer.TNetServer(clientcarid, u_gameoptions.Units.u_gameoptions.GameOptions.Map, u_gameoptions.Units.u_gameoptions.GameOptions.Environement, u_gameoptions.Units.u_gameoptions.GameOptions.PlayerName);
                        u_Graphique.Units.u_Graphique.initnetworkServeur = false;
                        u_Main.Units.u_Main.scorenotsent = true;
                    }
                }
                // Client setup can span several frames. The client object is built once and the
                // flag stays set until Connected returns true. Then the server's map and
                // environment overwrite the local options, and client assets load once, guarded by
                // hasloadedClient.
                if (u_Graphique.Units.u_Graphique.initnetworkClient == true)
                {
                    u_Main.Units.u_Main.scorenotsent = true;
                    if (_NetClient == null) {
                        _NetClient = new u_NetClient.TNetClient(u_gameoptions.Units.u_gameoptions.GameOptions.IP, clientcarid, u_gameoptions.Units.u_gameoptions.GameOptions.PlayerName);
                    }
                    if (_NetClient.Connected())
                    {
                        u_Graphique.Units.u_Graphique.initnetworkClient = false;
                        u_gameoptions.Units.u_gameoptions.GameOptions.Map = _NetClient.GetMap();
                        u_gameoptions.Units.u_gameoptions.GameOptions.Environement = _NetClient.GetEnv();
                        if (!u_Graphique.Units.u_Graphique.hasloadedClient) {
                            _VGraphique.LoadingClientWhenConnected();
                            
                            u_Graphique.Units.u_Graphique.hasloadedClient = true;
                        }

                    }
                }

                // After connecting, the client sends position and angle each frame, submits the
                // chrono time once per game, and merges any new scores into the multiplayer table.
                if (_NetClient != null && u_Graphique.Units.u_Graphique.initnetworkClient == false)
                {
                    _NetClient.Play(_VGraphique.Car.Coordonnees, _VGraphique.Car.Angle);
                    if (u_Chrono.Units.u_Chrono.endgame & u_Main.Units.u_Main.scorenotsent)
                    {
                        _NetClient.SubmitScore(u_Chrono.Units.u_Chrono.tempsaafficher);
                        u_Main.Units.u_Main.scorenotsent = false;
                    }

                    _VGraphique.MultiHighScore.AddScore(_NetClient.GetNewScores());

                }
                // Whenever the server's Play or SubmitScore returns true, the whole multiplayer
                // table is replaced with GetScores. scorenotsent is cleared after one submit
                // attempt whatever the result.
                if (_NetServer != null)
                {
                    if (_NetServer.Play(_VGraphique.Car.Coordonnees, _VGraphique.Car.Angle))
                    {
                        _VGraphique.MultiHighScore.ReplaceAllScore(_NetServer.GetScores());
                    }
                    if (u_Chrono.Units.u_Chrono.endgame & u_Main.Units.u_Main.scorenotsent)
                    {
                        if(_NetServer.SubmitScore(u_Chrono.Units.u_Chrono.tempsaafficher))           
                        {
                            _VGraphique.MultiHighScore.ReplaceAllScore(_NetServer.GetScores());
                        }
                        u_Main.Units.u_Main.scorenotsent = false;
                    }
                }

                // Release request: frees whichever network objects exist and nulls both, so the
                // next frame renders solo. It also clears every setup flag, including
                // hasloadedClient, so a later setup reloads client assets.
                if (u_Graphique.Units.u_Graphique.releasenetwork == true)
                {
                    if (_NetClient != null)
                    {
                        _NetClient.Free();
                    }
                    _NetClient = null;
                    if (_NetServer != null)
                    {
                        _NetServer.Free();
                    }
                    _NetServer = null;

                    u_Graphique.Units.u_Graphique.releasenetwork = false;
                    u_Graphique.Units.u_Graphique.initnetworkServeur = false;
                    u_Graphique.Units.u_Graphique.initnetworkClient = false;
                    u_Graphique.Units.u_Graphique.hasloadedClient = false;
                }


                // Processes pending window messages each frame, so the window keeps responding
                // while this loop holds the thread.
                System.Windows.Forms.Application.DoEvents();
            }

            // Runs only after the loop ends; the null-conditional call skips a missing HighScore.
            _VGraphique.HighScore?.Free();
            VorbisStreamManager.Terminate();
            System.Windows.Forms.Application.Exit();
        }
    

        /// <summary>
        /// Single member, used as the argument that selects the start-up constructor.
        /// </summary>
        public enum InitParam : byte
        {
            Default = 0,
        }

        /// <summary>
        /// Shows the menu in loading state and pumps messages once so it gets painted. Then it
        /// loads assets and sounds, creates the physics, places the car at the map start, frees the
        /// menu and enters the frame loop. Returns only when _PlayGame does.
        /// </summary>
        internal void _PlayMenu()
        {
            _Menu.loading = true;
            _Menu.Render();
            Application.DoEvents();

            _VGraphique.Loading();    /* Here : Assets loading*/
            _InitSounds();            /* Initializing sounds instances*/


            _VPhysique = new u_Physique.TPhysique();

            _VGraphique.Car.Coordonnees.X = u_Map.Units.u_Map.Depart[1];
            _VGraphique.Car.Coordonnees.Z = u_Map.Units.u_Map.Depart[0];
            _VGraphique.Car.Angle = Microsoft.DirectX.Quaternion.RotationAxis(new Microsoft.DirectX.Vector3(0, 1, 0), (float)(u_Map.Units.u_Map.orientation * (System.Math.PI / 2)));
            _Menu.Free();
            _PlayGame();


        }

        /// <summary>
        /// Builds the core objects in dependency order, graphics first since the others take it or
        /// its device. The network object is created only when PlayNet is set. Finally it sets the
        /// start flags: no endgame, start-up menu pending, no launch.
        /// </summary>
        internal void _Prepare()
        {
            _VGraphique = new u_Graphique.TGraphique(u_Graphique.TGraphique.TInitKind.ikDefault);
            _Menu = new u_Menu.TMenu(_VGraphique.FDevice, _VGraphique, u_gameoptions.Units.u_gameoptions.GameOptions.Largeur, u_gameoptions.Units.u_gameoptions.GameOptions.Hauteur, u_Menu.TMenu.InitTag.Default);
            _VInput = new u_Input.TInput(_VGraphique, u_Input.TInput.InitTag.Default);
            _VJoystick = new u_Joystick.TJoystick(_VGraphique, u_Joystick.TJoystick.InitTag.Init);

            if (u_gameoptions.Units.u_gameoptions.GameOptions.PlayNet)
            {
                _VNetwork = new u_Networking.TNetwork(u_gameoptions.Units.u_gameoptions.GameOptions.IP, u_Networking.TNetwork.InitTag.Init);
            }
            else
            {
                _VNetwork = null;
            }

            u_Chrono.Units.u_Chrono.endgame = false;
            u_Input.Units.u_Input.begining = true;
            u_Input.Units.u_Input.launchgame = false;
        }

        /// <summary>
        /// Adds a seeded random value to the tick count and takes the remainder, giving an index
        /// from 0 to possibilities - 1. Masking with Int32.MaxValue keeps the tick count
        /// non-negative, and the long sum cannot overflow. Example: Random 1, tick 100 and 3
        /// possibilities give 101 % 3 = 2.
        /// </summary>
        internal int _RandomChanson(int possibilities)
        {
            Borland.Delphi.Units.System.Randomize();
            return (int)(((long)Borland.Delphi.Units.System.Random(possibilities) + (Environment.TickCount & Int32.MaxValue)) % possibilities);
        }

        /// <summary>
        /// Starts the Vorbis stream manager before any sound is built, since _LoadOGG streams an
        /// ogg file. It then loads the engine sample, picks a music track and applies the same mute
        /// and volume rules as the frame loop.
        /// </summary>
        internal void _InitSounds() {
            /*Sound Init*/

            VorbisStreamManager.Initialize(true);



            //sound init
            _VSoundMoteur = new u_Sound.TSound(_VGraphique, u_Sound.TSound.InitTag.Default);
            _VSoundKlaxon = new u_Sound.TSound(_VGraphique, u_Sound.TSound.InitTag.Default);
            _Vsoundogg = new u_Sound.TSound(_VGraphique, u_Sound.TSound.InitTag.Default);

            _VSoundMoteur.loadsoundfile("Media/Sons/moteur.wav", false);
            _LoadOGG();     /* Here : Change the bg sound track */

            if (u_gameoptions.Units.u_gameoptions.GameOptions.VolMute)
            {
                _VSoundMoteur.secondary_buffer.Volume = -10000;
                _Vsoundogg.buff.Volume = -10000;
            }
            else
            {
                checked
                {
                    _VSoundMoteur.secondary_buffer.Volume = -1000 * (10 - u_gameoptions.Units.u_gameoptions.GameOptions.VolEnv);
                    _Vsoundogg.buff.Volume = -1000 * (10 - u_gameoptions.Units.u_gameoptions.GameOptions.VolMus);
                }
            }
        }

        //Picks a random ogg file in Media/Sons and loads it as a looping track.
        internal void _LoadOGG()
        {
            // The do-while stores the FindFirst result before calling FindNext, and the array
            // grows by one per match, so its length equals the number of files found.
            Borland.Vcl.TSearchRec[] tOGGFiles = new Borland.Vcl.TSearchRec[0];
            Borland.Vcl.TSearchRec searchResult = new Borland.Vcl.TSearchRec();

            Borland.Vcl.Units.SysUtils.FindFirst("Media/Sons/*.ogg", Borland.Vcl.Units.SysUtils.faAnyFile, ref searchResult);

            do
            {
                Array.Resize(ref tOGGFiles, tOGGFiles.Length+1);  //Put file names in array of TSearchRec
                tOGGFiles[tOGGFiles.Length-1] = searchResult;
            } while (Borland.Vcl.Units.SysUtils.FindNext(ref searchResult) == 0);
            Borland.Vcl.Units.SysUtils.FindClose(ref searchResult);

            // TSearchRec.Name holds only the file name, so the folder is prefixed; the index comes
            // from _RandomChanson over the file count.
            _Vsoundogg.loadsoundfile(("Media/Sons/" + tOGGFiles[_RandomChanson((tOGGFiles != null) ? tOGGFiles.Length : 0)].Name), true);
        }

        /// <summary>
        /// When hastoreloadsound is set elsewhere, the music object is freed and rebuilt with a
        /// newly picked track, and the flag is cleared. Both sounds are then told to play on every
        /// call.
        /// </summary>
        internal void _PlaySounds()
        {
            if (u_Sound.Units.u_Sound.hastoreloadsound == true)
            {
                _Vsoundogg.Free();
                _Vsoundogg = new u_Sound.TSound(_VGraphique, u_Sound.TSound.InitTag.Default);
                _LoadOGG();
                u_Sound.Units.u_Sound.hastoreloadsound = false;
            }

            _VSoundMoteur.playsoundloop();
            _Vsoundogg.buff.Play(false);
        }

        /// <summary>
        /// Free and ClassType, like the members below, forward to TObjectHelper to give this class
        /// the Delphi TObject members.
        /// </summary>
        public void Free()
        {
            TObjectHelper.Free(this);
        }

        public Borland.Delphi.TClass ClassType()
        {
            return TObjectHelper.ClassType(this);
        }

        /// <summary>
        /// Class-level queries take the metaclass as Self and pass it on unchanged to
        /// TObjectHelper.
        /// </summary>
        [TMethod(4u)]
        public static string ClassName(TMain.MetaTMain Self)
        {
            return TObjectHelper.ClassName(Self);
        }

        [TMethod(4u)]
        public static bool ClassNameIs(TMain.MetaTMain Self, [In] string Name)
        {
            return TObjectHelper.ClassNameIs(Self, Name);
        }

        [TMethod(4u)]
        public static Borland.Delphi.TClass ClassParent(TMain.MetaTMain Self)
        {
            return TObjectHelper.ClassParent(Self);
        }

        [TMethod(4u)]
        public static Type ClassInfo(TMain.MetaTMain Self)
        {
            return TObjectHelper.ClassInfo(Self);
        }

        [TMethod(4u)]
        public static bool InheritsFrom(TMain.MetaTMain Self, Borland.Delphi.TClass AClass)
        {
            return TObjectHelper.InheritsFrom(Self, AClass);
        }

        [TMethod(4u)]
        public static MemberInfo MethodAddress(TMain.MetaTMain Self, [In] string AName)
        {
            return TObjectHelper.MethodAddress(Self, AName);
        }

        [TMethod(4u)]
        public static string MethodName(TMain.MetaTMain Self, MemberInfo ACode)
        {
            return TObjectHelper.MethodName(Self, ACode);
        }

        public Object FieldAddress([In] string AName)
        {
            return TObjectHelper.FieldAddress(this, AName);
        }

        public void Dispatch(ref Object Message)
        {
            TObjectHelper.Dispatch(this, ref Message);
        }
    }
}
