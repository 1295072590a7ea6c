// Engine stand-in: the native LcRmAutoCAMCam3DControllerModeImpl enum; values pass through by number from the managed enum.
internal enum LcRmAutoCAMCam3DControllerModeImpl
{
}
