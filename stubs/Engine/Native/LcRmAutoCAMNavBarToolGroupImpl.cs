// Engine stand-in: the native LcRmAutoCAMNavBarToolGroupImpl enum; values pass through by number from the managed enum.
internal enum LcRmAutoCAMNavBarToolGroupImpl
{
}
