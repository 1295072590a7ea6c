/*
 * Brackets an edit session on an LcOpKernel: the constructor calls BeginEdit and Dispose calls
 * EndEdit, so a using block encloses the edits.
 */
using System;

using PelvoTor.clr;

namespace PelvoTor.CommonGUI
{
	// encapsulates LcOpKernel.BeginEdit() call
	public class KernelLock : IDisposable
	{
		public KernelLock( LcOpKernel kernel, string userDesc )
		{
			m_kernel = kernel;
			m_kernel.BeginEdit( userDesc );
		}
		public KernelLock( LcOpKernel kernel )
			: this( kernel, null ) { }

		public void Dispose()
		{
			m_kernel.EndEdit();
		}

		private LcOpKernel m_kernel;
	}
}
