// Engine stand-in: the native functions of the clip plane set, which PelvoTor.clr.LcOaClipPlaneSet calls
// as members of its partial class. The set owns its planes; the step settings are shared by all sets
// and read back as set.
namespace PelvoTor.clr
{
    public partial class LcOaClipPlaneSet
    {
        private static bool s_step_enabled;
        private static double s_step_size;

        private static unsafe global::LcOaClipPlaneSet* nwiNew()
        {
            return NativeObjects.New<global::LcOaClipPlaneSet>();
        }

        private static unsafe void LcOaClipPlaneSet_Clear(global::LcOaClipPlaneSet* set)
        {
            for (global::LcOaClipPlane** p = set->planes.m_start; p < set->planes.m_finish; p++)
                NativeObjects.Delete(*p);
            set->planes.m_finish = set->planes.m_start;
        }

        // Removes plane i; 0 when there is no such plane.
        private static unsafe int LcOaClipPlaneSet_Erase(global::LcOaClipPlaneSet* set, int i)
        {
            if (i < 0 || i >= set->planes.Size())
                return 0;
            NativeObjects.Delete(set->planes.m_start[i]);
            for (global::LcOaClipPlane** p = set->planes.m_start + i; p + 1 < set->planes.m_finish; p++)
                *p = p[1];
            set->planes.m_finish--;
            return 1;
        }

        private static unsafe void LcOaClipPlaneSet_SetCurrentPlane(global::LcOaClipPlaneSet* set, uint plane)
        {
        }

        private static void LcOaClipPlaneSet_StepEnabled_1(int enabled)
        {
            s_step_enabled = enabled != 0;
        }

        private static int LcOaClipPlaneSet_StepEnabled()
        {
            return s_step_enabled ? 1 : 0;
        }

        private static void LcOaClipPlaneSet_StepSize_1(double step)
        {
            s_step_size = step;
        }

        private static double LcOaClipPlaneSet_StepSize()
        {
            return s_step_size;
        }

        private static unsafe sbyte* LcOaClipPlaneSet_docs_GetNWTypeName(global::LcOaClipPlaneSet* set, sbyte* name)
        {
            return global::Module1.cxb(set, name);
        }
    }
}
