
/*
 * Registers with the edit state's animation controller as an observer and relays its callbacks to
 * the Targets list. Position updates drive the targets during playback; otherwise they set the
 * edit state's time. Status updates go to every target. The Playing setter orders target and
 * controller calls for start and stop, and Dispose unregisters once.
 */
namespace Autodesk.Pelvotor.Animator
{
using PelvoTor.clr;
using System;
using Autodesk.Pelvotor.Api.Interop;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;
	/// <summary>
	/// Observer class for an animation controller
	/// </summary>
	public class Player : LcAnSwigControllerObserver, IDisposable
	{
		public Player(EditState state) : base()
		{
			m_state = state;
			AnPlayer.AddObserver(this);
		}

		public List<IPlayTarget> Targets { get { return m_targets;}}
		List<IPlayTarget> m_targets = new List<IPlayTarget>();

		/// <summary>
		/// Determines if currently playing
		/// </summary>
		public bool Playing
		{
			get
			{
				bool playing = false;
				// The flag starts false and is filled by the controller through the ref argument.
				AnPlayer.OnUpdatePlay(ref playing);
				return playing;
			}
			set
			{
				if (value)
					StartPlaying();
				else
					StopPlaying();
			}
		}

		public override void OnUpdatePosition()
		{
			double pos = AnPlayer.GetPosition();
			// Branches on the edit state's IsPlaying flag, not on this class's Playing property.
			if (m_state.IsPlaying)
			{
				foreach (IPlayTarget target in Targets)
				{
					target.PlayTo(pos);
				}
			}
			else
				m_state.Time = pos;
		}

		public override void OnUpdateStatus()
		{
			foreach (IPlayTarget target in Targets)
			{
				target.UpdateStatus();
			}
		}

		public LcOpAnimationControllerBase AnPlayer { get { return m_state.Player;}}

		EditState m_state;

		void StartPlaying()
		{
			double pos = AnPlayer.GetPosition();
			foreach (IPlayTarget target in Targets)
			{
				target.BeginPlay(pos);
			}
			// Targets begin at the position read before InitPlayer resets the player; OnPlay comes
			// last.
			m_state.InitPlayer();	// reset the player's state to be from the beginning

			AnPlayer.OnPlay();
		}

		void StopPlaying()
		{
			// The controller is stopped before any target is told that play ended.
			AnPlayer.OnStop();
			foreach (IPlayTarget target in Targets)
			{
				target.EndPlay();
			}
		}

		~Player()
		{
		}

		bool m_player_disposed = false;

		public void Dispose()
		{
			// The flag makes repeated Dispose calls do nothing, so RemoveObserver and base.Dispose
			// run at most once.
			if (!m_player_disposed)
			{
				AnPlayer.RemoveObserver(this);
				m_player_disposed = true;
				base.Dispose();
				System.GC.SuppressFinalize(this);
			}
		}
	}
}
