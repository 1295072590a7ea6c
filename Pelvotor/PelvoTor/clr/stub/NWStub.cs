/*
 * Declares an opaque 8-byte block whose size exactly matches its one long field.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Microsoft.VisualC;
using global::System;
namespace PelvoTor.clr.stub
{
  [StructLayout(LayoutKind.Sequential, Size = 8)]
  [NativeCppClass]
  [MiscellaneousBits(64)]
  [DebugInfoInPDB]
  internal struct NWStub
  {
    private long m_storage;
  }
}
