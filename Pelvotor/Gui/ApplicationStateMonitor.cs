using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Gui
{
	using LcUError = PelvoTor.clr.LcUError;
	/// <summary>
	/// Provides dynamic coarse-grained "safeness" state for 
	/// processes running in the application.
	/// </summary>
	public class ApplicationStateMonitor : LcOpAppStateMonitor
	{
		/// <summary>
		/// Set only by Initialize and cleared by Dispose; while null every static entry point is a
		/// no-op and IsSafe reports true.
		/// </summary>
		private static ApplicationStateMonitor s_instance = null;
		/// <summary>
		/// Balances Initialize against Terminate so the instance is disposed only when the last
		/// caller terminates.
		/// </summary>
		private static int s_init_count = 0;

		private ApplicationStateMonitor() : base()
		{
			// Registers this object as the implementation behind the base monitor; Dispose
			// unregisters it with SetImpl(null).
			SetImpl (this);
		}

		protected override void Dispose (bool disposing)
		{
			if (disposing)
			{
				if (s_instance != null)
				{
					s_instance = null;
				}
			}

			// Runs on both the dispose and finalizer paths so the base never keeps a reference to
			// a dead implementation.
			SetImpl (null);
			base.Dispose (disposing);   
		}

		/// <summary>
		/// Initializes the global instance
		/// </summary>
		public static void Initialize()
		{
			if (s_instance == null)
			{
				s_instance = new ApplicationStateMonitor ();
				LcUError.LogWideString("AppStateMonitor: Initialized\n");
			}

			// Counts every call, including ones that found the instance already created, so three
			// Initialize calls need three Terminate calls.
			s_init_count++;
		}

       /// <summary>
		/// Clears the global instance
		/// </summary>
		public static void Terminate()
		{
			if (s_instance == null)
			{
				return;
			}
            
			// Extra Terminate calls after the instance is gone return early above, so the count
			// cannot go below zero through this path.
			s_init_count--;
			if (s_init_count == 0) 
			{
				s_instance.Dispose ();
			}

			// Logged on every call, not only the one that disposes the instance.
			LcUError.LogWideString("AppStateMonitor: Terminated\n");
		}

		/// <summary>
		/// Indicates whether the global monitor has been initialized.
		/// </summary>
		public static bool IsInitialized
		{
			get 
			{
				return ( s_instance != null ); 
			}
		}

		/// <summary>
		///  Signifies the start of an unsafe process.
		/// </summary>
		public static void StartUnsafeProcess ()
		{
			if (s_instance == null)
			{
				return;
			}
			s_instance.StartUnsafeProcessImpl ();
		}

		/// <summary>
		///  Signifies the end of an unsafe process.
		/// </summary>
		public static void EndUnsafeProcess ()
		{
			if (s_instance == null)
			{
				return;
			}
			s_instance.EndUnsafeProcessImpl ();
		}

		/// <summary>
		///  Indicates whether it is safe to access the application.
		/// </summary>
		public static bool IsSafe
		{
			get
			{
				if (s_instance == null)
				{
					return true;
				}
				return ( s_instance.IsSafeImpl () );
			}
		}

		/// <summary>
		///  Signifies the start of an unsafe process.
		/// </summary>
		public override void StartUnsafeProcessImpl ()
		{
			// Nested unsafe processes stack: two starts need two ends before IsSafeImpl returns
			// true again.
			s_unsafe_count++;
		}

		/// <summary>
		///  Signifies the end of an unsafe process.
		/// </summary>
		public override void EndUnsafeProcessImpl ()
		{
			s_unsafe_count--;
		}

		/// <summary>
		///  Indicates whether it is safe to access the application.
		/// </summary>
		public override bool IsSafeImpl ()
		{
			return ( s_unsafe_count == 0 );
		}

        /// <summary>
        /// Static, so the count belongs to the process rather than to one monitor instance and is
        /// not reset when the instance is disposed.
        /// </summary>
        private static int s_unsafe_count = 0;
	}
}
