/*
 * Connects an animation controller, taken from the EditState, to a list of play targets. The
 * constructor registers this object as a controller observer, and Dispose removes it again.
 * Setting Playing to true starts each target at the current position, pushes the play settings and
 * then starts the controller. Setting it to false stops the controller first and then ends each
 * target. Position updates advance the targets during playback and otherwise set EditState.Time.
 */
using System;
using System.Collections.Generic;
using PelvoTor.clr;
using Autodesk.Pelvotor.Api.Plugins;


namespace PelvoTor.Animator
{
    public class Player : LcAnSwigControllerObserver, IDisposable
    {
        private EditState m_state;
        private List<IPlayTarget> m_targets = new List<IPlayTarget>();

        public Player( EditState state )
        {
            m_state = state;
            AnPlayer.AddObserver( this );
        }


        public List<IPlayTarget> Targets { get { return m_targets; } }

        /// <summary>
        /// The getter asks the controller through a ref flag, so the value is never cached here.
        /// </summary>
        public bool Playing { get { bool rt = false; AnPlayer.OnUpdatePlay( ref rt ); return rt; } set { if ( value ) StartPlaying(); else StopPlaying(); } }



        public override void OnUpdatePosition()
        {
            double t = AnPlayer.GetPosition();
            // The PlayTo result is ignored, so a target cannot stop playback this way.
            if ( m_state.IsPlaying )
                foreach ( IPlayTarget target in Targets )
                {
                    target.PlayTo( t );
                }
            else
                m_state.Time = t;
        }

        public override void OnUpdateStatus()
        {
            foreach ( IPlayTarget target in Targets ) target.UpdateStatus();
        }

        public LcOpAnimationControllerBase AnPlayer { get { return m_state.Player; } }

        private void StartPlaying()
        {
            double currentPosition = AnPlayer.GetPosition();

            foreach ( IPlayTarget target in Targets )
                target.BeginPlay( currentPosition );

            // Targets are started before the controller is told to play, so they already hold the
            // start time.
            m_state.InitPlayer();        //as well as properties of targets, the play settings of the player may also have been changed by the user interface so make sure they are transferred to the player

            AnPlayer.OnPlay();
        }

        private void StopPlaying()
        {
            AnPlayer.OnStop();

            foreach ( IPlayTarget target in Targets )
                target.EndPlay();
        }

        #region IDisposable Members
        void IDisposable.Dispose() { AnPlayer.RemoveObserver( this ); }
        #endregion
    }
}
