/*
 * Declares an opaque 24-byte block whose single long field is padded out by the Size value.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Microsoft.VisualC;
using global::System;
namespace PelvoTor.clr.stub
{
  [StructLayout(LayoutKind.Sequential, Size = 24)]
  [NativeCppClass]
  [MiscellaneousBits(64)]
  [DebugInfoInPDB]
  internal struct LcRmFrameworkInterface
  {
    private long m_storage;
  }
}
