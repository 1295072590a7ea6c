// Engine stand-in: the native LcRmAutoCAMNavBarPositionImpl enum; values pass through by number from the managed enum.
internal enum LcRmAutoCAMNavBarPositionImpl
{
}
