/*
 * Declares an empty generic class and a nested parameterless void delegate type.
 */
using System.Runtime.CompilerServices;
namespace PelvoTor.clr
{
	public class AbortOnException<RET> {
	}

	public class AbortOnExceptionCommand
	{
		public delegate void CommandDelegate( );
	}
}
