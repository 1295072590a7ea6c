// Engine stand-in: the native LcOpAnimation object (120 bytes, as the wrapper allocates): the fields the
// wrapper reads and writes directly, after the reference-counted LcOpAnimBase part.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit, Size = 120)]
public unsafe struct LcOpAnimation
{
    public enum AtDuration { eDURATION_END = 0, eDURATION_LOOP = 1, eDURATION_PING_PONG = 2, eDURATION_REVERSE = 3 }
    public enum AtEnd { eEND_HOLD = 0, eEND_PAUSE = 1, eEND_REWIND = 2, eEND_DIE = 3 }
    public enum Direction { eDIRECTION_FORWARD = 0, eDIRECTION_BACKWARD = 1 }
    public enum Status { eSTATUS_PLAY = 0, eSTATUS_PAUSED = 1, eSTATUS_DEAD = 2 }

    [FieldOffset(4)] public int m_ul_ref_count;
    [FieldOffset(28)] public cr m_frames;
    [FieldOffset(40)] public double m_tick_count;
    [FieldOffset(48)] public double m_duration;
    [FieldOffset(56)] public double m_current_frame_time;
    [FieldOffset(64)] public double m_target;
    [FieldOffset(72)] public int m_current_keyframe;
    [FieldOffset(76)] public sbyte m_has_target;
    [FieldOffset(77)] public sbyte m_ping_pong;
    [FieldOffset(78)] public sbyte m_loop;
    [FieldOffset(80)] public AtDuration m_at_duration;
    [FieldOffset(84)] public AtEnd m_at_end;
    [FieldOffset(88)] public Direction m_direction;
    [FieldOffset(92)] public Status m_status;
    [FieldOffset(96)] public double m_current_time;
    [FieldOffset(104)] public double m_current_position;

    // AddKeyFrameOwn, as the generated wrappers call it on the native object (see Module1.dgp).
    public void AddKeyFrameOwn(LcOpKeyFrame* frame)
    {
        fixed (LcOpAnimation* self = &this)
            Module1.dgp(self, frame);
    }
}
