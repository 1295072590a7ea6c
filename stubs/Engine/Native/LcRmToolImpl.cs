// Engine stand-in: the native LcRmToolImpl enum; values pass through by number from the managed enum.
internal enum LcRmToolImpl
{
}
