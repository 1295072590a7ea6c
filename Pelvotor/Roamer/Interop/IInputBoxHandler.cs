using System;

namespace Autodesk.Pelvotor.Roamer.Interop
{
  /// <summary>
  /// Shows the engine's text prompt; returns false when the user cancels, leaving result as it was.
  /// </summary>
  public interface IInputBoxHandler
  {
    bool OnInputBox(IntPtr user_data, string prompt, string text, ref string result);
  }
}
