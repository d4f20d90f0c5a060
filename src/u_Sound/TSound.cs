/*
 * Plays sounds through DirectSound. The init constructor opens a device bound to a window, and
 * loadsoundfile loads either a WAV file into a secondary buffer or an OGG file into a
 * VorbisBuffer. The play methods start the WAV buffer. When an OGG buffer stops, its handler sets
 * the shared u_Sound.Units.u_Sound.hastoreloadsound flag for other code to act on. Destroy frees
 * the device, the collection and both buffers, once.
 */
using System;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Microsoft.DirectX;
using Microsoft.DirectX.DirectSound;
using VorbisDotNet;

namespace u_Sound
{
	[TUnitNameAttribute("u_Sound")]
	public class TSound : IDisposable
	{
		public Microsoft.DirectX.DirectSound.Device SDevice;
		public Microsoft.DirectX.DirectSound.DevicesCollection SDeviceCollec;
		public Microsoft.DirectX.DirectSound.SecondaryBuffer secondary_buffer;
		public VorbisDotNet.VorbisBuffer buff;
		public enum InitTag : byte
		{
			Default = 0
		}

		/// <summary>
		/// On failure the message is written to text output and the exception is swallowed, so the
		/// object is still built and SDevice can be left null.
		/// </summary>
		[TIdentifierAttribute("init")]
		public TSound(Form Window, [In, DefaultParameterValue(TSound.InitTag.Default)] TSound.InitTag selector) : base()
		{
			try
			{
				u_Sound.Units.u_Sound.hastoreloadsound = false;
				//'Device sound Initialisation 
				SDeviceCollec = new Microsoft.DirectX.DirectSound.DevicesCollection();
				SDevice = new Microsoft.DirectX.DirectSound.Device();
				// The device is tied to this window's handle at the Normal cooperative level.
				SDevice.SetCooperativeLevel(Window.Handle, Microsoft.DirectX.DirectSound.CooperativeLevel.Normal);
			}
			catch (Exception Ex)
			{
				object E = Ex is RuntimeWrappedException ? ((RuntimeWrappedException)Ex).WrappedException : Ex;
				Borland.Delphi.Units.System.ExceptObject = E;
				TextOutput.Output.WriteWideString("Probleme d'initialisation du son !", 0).WriteLn();
				Borland.Delphi.Units.System.IOTest();
				Borland.Delphi.Units.System.ExceptObject = null;
			}
		}

		/// <summary>
		/// No device is created here, so SDevice and every buffer stay null.
		/// </summary>
		public TSound()
		{
		}

		//Load sound file or .ogg
		public bool loadsoundfile(string name, bool ogg)
		{
			bool loadsoundfile = false;
			try 
			{
				if (ogg)
				{
					// A buffer from an earlier load is freed, and its stop handler removed, first.
					if (buff != null)
						buff.Stopped -= new VorbisDotNet.StoppedEventHandler(_LoadOGG);
					TObjectHelper.Free(buff);
					// The stop handler is attached to each new buffer, so when that buffer stops
					// it sets the reload flag.
					buff = new VorbisDotNet.VorbisBuffer(name, SDevice, true, (VorbisDotNet.VorbisCaps)18);
					buff.Stopped += new VorbisDotNet.StoppedEventHandler(_LoadOGG);
				}
				else
				{
					//secondary_buffer Wav
					Microsoft.DirectX.DirectSound.BufferDescription SBufferDesc = new Microsoft.DirectX.DirectSound.BufferDescription();
					SBufferDesc.ControlFrequency = true;
					// Volume control must be enabled in the description before the Volume
					// assignment below is allowed.
					SBufferDesc.ControlVolume = true;
					// The previous WAV buffer is freed before the new one is built, so after a
					// failed load the old buffer is already freed.
					TObjectHelper.Free(secondary_buffer);
					secondary_buffer = new Microsoft.DirectX.DirectSound.SecondaryBuffer(name, SBufferDesc, SDevice);
					// Volume is in hundredths of a decibel, so -200 plays 2 dB below full level.
					secondary_buffer.Volume = -200;
				}
				loadsoundfile = true;
			}
			catch (Exception Ex)
			{
				// Any failure prints a message and returns false instead of throwing.
				object E = Ex is RuntimeWrappedException ? ((RuntimeWrappedException)Ex).WrappedException : Ex;
				Borland.Delphi.Units.System.ExceptObject = E;
				TextOutput.Output.WriteWideString("loadsoundfile planté...", 0).WriteLn();
				Borland.Delphi.Units.System.IOTest();
				loadsoundfile = false;
				Borland.Delphi.Units.System.ExceptObject = null;
			}
			
			return loadsoundfile;
		}

		//Plays loop sound
		public void playsoundloop()
		{
			// Both play methods use only the WAV buffer, so a WAV load must have succeeded first.
			// The OGG buffer is not touched here.
			secondary_buffer.Play(0, Microsoft.DirectX.DirectSound.BufferPlayFlags.Looping);
		}
		
		//Plays default sound
		public void playsounddefault()
		{
			secondary_buffer.Play(0, Microsoft.DirectX.DirectSound.BufferPlayFlags.Default);
		}
		
		internal void _LoadOGG(object sender, StoppedEventArgs e)
		{
			// Only sets the shared flag and does no reloading itself.
			u_Sound.Units.u_Sound.hastoreloadsound = true;
		}

		protected internal bool Disposed_;
		internal virtual void Destroy()
		{
			// Disposed_ guards against freeing twice. Destroy is reached through
			// IDisposable.Dispose, which is implemented explicitly and so needs a cast.
			if (!Disposed_)
			{
				TObjectHelper.Free(SDevice);
				TObjectHelper.Free(SDeviceCollec);
				TObjectHelper.Free(secondary_buffer);
				TObjectHelper.Free(buff);
				Disposed_ = true;
			}
		}
		void IDisposable.Dispose()
		{
			Destroy();
		}
		public void Free()
		{
			TObjectHelper.Free(this);
		}
		[return: TAliasTypeAttribute(typeof(TClass))]
		public TClass ClassType()
		{
			return TObjectHelper.ClassType(this);
		}
		[TMethodAttribute(4u)]
		public static string ClassName(TClass Self)
		{
			return TObjectHelper.ClassName(Self);
		}

		[TMethodAttribute(4u)]
		public static bool ClassNameIs(TClass Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}

		[TMethodAttribute(4u)]
		[return: TAliasTypeAttribute(typeof(TClass))]
		public static TClass ClassParent(TClass Self)
		{
			return TObjectHelper.ClassParent(Self);
		}

		[TMethodAttribute(4u)]
		public static System.Type ClassInfo(TClass Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}

		[TMethodAttribute(4u)]
		public static bool InheritsFrom(TClass Self, TClass AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}

		[TMethodAttribute(4u)]
		public static System.Reflection.MemberInfo MethodAddress(TClass Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}

		[TMethodAttribute(4u)]
		public static string MethodName(TClass Self, System.Reflection.MemberInfo ACode)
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
