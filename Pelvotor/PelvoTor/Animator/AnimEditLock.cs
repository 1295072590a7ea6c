using PelvoTor.CommonGUI;
using PelvoTor.clr;
using PelvoTor.OdViewDll;

namespace PelvoTor.Animator
{
	/// <summary>
	/// Creating a script requires kernel resources.  So, we 
	/// provide an AnimEditLock class.  The ctor obtains 
	/// the kernel lock and the dtor releases it.
	/// </summary>
	public class AnimEditLock : KernelLock
	{
		/// <summary>
		/// The userDesc argument is ignored; the lock always comes from the roamer state returned
		/// by Bridge, whatever text is passed.
		/// </summary>
		public AnimEditLock (string userDesc) 
			: base (Bridge.GetRoamerState ())
		{
		}
		public AnimEditLock () 
			: this (null)
		{
		}
	}
}
