namespace Autodesk.Pelvotor.Roamer.Interop
{
  /// <summary>
  /// How an output window size is chosen (see WindowSizeData): the view's size, an explicit width
  /// and height, or the view's height with the width set by an aspect ratio.
  /// </summary>
  public enum WindowSizeMode
  {
    FillView,
    Explicit,
    AspectRatio
  }
}
