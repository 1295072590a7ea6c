// Engine stand-in: Autodesk.Pelvotor.OdViewDll.InitDll, the native application's start and end around the
// main window. No part holds it; called members only. Nothing native starts here; the exit code is the
// one the program sets (0 unless set).
using System;

namespace Autodesk.Pelvotor.OdViewDll
{
    public static class InitDll
    {
        public static int ExitCode { get; set; }

        public static void DummyInit()
        {
            // The engine's start registers the animator's element class (a document's scenes).
            Autodesk.Pelvotor.Api.Interop.LcAnSavedAnimationsElement.Initialise();
        }

        public static void PreCreateMainWindow(IntPtr handle)
        {
        }

        public static void PostCreateMainWindow(IntPtr handle)
        {
        }

        /// <summary>Ends the native side; its result is the process's exit code.</summary>
        public static int ExitCLR()
        {
            return ExitCode;
        }
    }
}
