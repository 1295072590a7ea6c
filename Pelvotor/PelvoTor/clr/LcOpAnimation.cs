/*
 * Exposes a native LcOpAnimation object, which extends LcOpAnimBase, to managed code. Tick count,
 * duration, target, key-frame index, status, direction, end modes and the ping-pong and loop flags
 * are read and written directly as fields of the native struct. Positions, key-frame lookup,
 * duration adjustment, key-frame insertion, clearing, repeat setup and start or end are passed to
 * Module1 functions. Every accessor calls nwiRuntimeChecks(false) first and then dereferences
 * NativePtr. Every void accessor ends with GC.KeepAlive, so the wrapper stays reachable until the
 * native write or call has finished.
 */
using System;

namespace PelvoTor.clr
{
  /// <summary>
  /// An animation out of sequential key frames. The path described by the frames is to
  /// be followed.
  /// Speed of the animation is adjustable.
  /// </summary>
  public class LcOpAnimation : LcOpAnimBase
  {

    /// <summary>
    /// Chains to LcOpAnimBase's ValueType constructor with null, not to its parameterless one, so
    /// no separate LcOpAnimBase native object is allocated. The one native object is made here and
    /// passed to nwiInit as owned; the cleanup on failure mirrors the base class.
    /// </summary>
    public LcOpAnimation() : base((System.ValueType)null)
    {
      bool initialized = false;
      try
      {
        unsafe
        {
          global::LcOpAnimation* memory = (global::LcOpAnimation*)Module1.@new(120u);
          global::LcOpAnimation* ptr = null;
          bool constructed = false;
          try
          {
            if(memory != null)
              ptr = Module1.dgf(memory);
            constructed = true;
          }
          finally
          {
            // If Module1.dgf throws, the unconstructed block goes back through Module1.delete and
            // the exception then reaches the outer finally, which disposes the wrapper.
            if(!constructed)
              Module1.delete(memory);
          }
          nwiInit(ptr, NWInit.EPtrType.eOWN, null);
        }
        initialized = true;
      }
      finally
      {
        if(!initialized)
          base.Dispose(true);
      }
    }


    /// <summary>
    /// The four enums are converted through int to the native enums of the same name in both
    /// directions, so each number here must stay equal to its native counterpart. For example,
    /// eDURATION_PING_PONG is sent as 2.
    /// </summary>
    public enum AtDuration : int {
      eDURATION_REVERSE = 3,
      eDURATION_PING_PONG = 2,
      eDURATION_LOOP = 1,
      eDURATION_END = 0
    };
    public enum AtEnd : int {
      eEND_DIE = 3,
      eEND_REWIND = 2,
      eEND_PAUSE = 1,
      eEND_HOLD = 0
    };
    public enum Direction : int {
      eDIRECTION_BACKWARD = 1,
      eDIRECTION_FORWARD = 0
    };
    public enum Status : int {
      eSTATUS_DEAD = 2,
      eSTATUS_PAUSED = 1,
      eSTATUS_PLAY = 0
    };

    public LcOpAnimation(System.ValueType init): base(init){}

    public static NWBase nwiFactory(System.ValueType init)
    {
      return new LcOpAnimation(init);
    }

    public double GetTickCount()
    {
      nwiRuntimeChecks(false);
      unsafe
      {
        return NativePtr->m_tick_count;
      }
    }

    public void SetCurrentTime(double t)
    {
      nwiRuntimeChecks(false);
      unsafe {
        // GC.KeepAlive after the native call keeps this wrapper from being finalized, and its
        // native object released, while Module1.dgg is still using NativePtr.
        Module1.dgg(NativePtr,t);
        GC.KeepAlive(this); 
      }
    }

    public double GetCurrentPosition()
    {
      nwiRuntimeChecks(false);
      unsafe
      {
        return Module1.dgh(NativePtr);
      }
    }

    public void SetCurrentPosition(double t)
    {
      nwiRuntimeChecks(false);
      unsafe {
        Module1.dgi(NativePtr,t);
        GC.KeepAlive(this); 
      }
    }

    public double GetCurrentFrameTime()
    {
      nwiRuntimeChecks(false);
      unsafe
      {
        return NativePtr->m_current_frame_time;
      }
    }

    public int GetCurrentKeyFrame()
    {
      nwiRuntimeChecks(false);
      unsafe
      {
        return NativePtr->m_current_keyframe;
      }
    }

    public int GetNextKeyFrame()
    {
      nwiRuntimeChecks(false);
      unsafe
      {
        return Module1.dgj(NativePtr);
      }
    }

    public double GetEndTime()
    {
      nwiRuntimeChecks(false);
      unsafe
      {
        return Module1.dgk(NativePtr);
      }
    }

    public double GetDuration()
    {
      nwiRuntimeChecks(false);
      unsafe
      {
        return NativePtr->m_duration;
      }
    }

    public void SetDuration(double f)
    {
      nwiRuntimeChecks(false);
      unsafe {
        NativePtr->m_duration = f;
        GC.KeepAlive(this); 
      }
    }

    public bool HasTarget()
    {
      nwiRuntimeChecks(false);
      unsafe
      {
        // The native flag is a number, and any nonzero value counts as having a target.
        return NativePtr->m_has_target != 0;
      }
    }

    public double GetTarget()
    {
      nwiRuntimeChecks(false);
      unsafe
      {
        // Without a target this returns 0 and ignores whatever m_target still holds, so 0 can mean
        // either no target or a target of 0; call HasTarget to tell them apart.
        return NativePtr->m_has_target!= 0? NativePtr->m_target: (double)0;
      }
    }

    public void SetTarget(double f)
    {
      nwiRuntimeChecks(false);
      unsafe {
        global::LcOpAnimation* a = NativePtr;
        // The value is written before the flag is set. Both writes together are what make
        // HasTarget true and GetTarget return f.
        a[0].m_target = f;
        a[0].m_has_target = 1;
        GC.KeepAlive(this); 
      }
    }

    public void ClearTarget()
    {
      nwiRuntimeChecks(false);
      unsafe {
        // Only the flag is cleared. m_target keeps its old value, but GetTarget reports 0 until
        // SetTarget is called again.
        NativePtr->m_has_target = 0;
        GC.KeepAlive(this); 
      }
    }

    public void SetTargetPosition(double t)
    {
      nwiRuntimeChecks(false);
      unsafe {
        Module1.dgl(NativePtr,t);
        GC.KeepAlive(this); 
      }
    }

    public void AdjustDuration(double new_duration)
    {
      nwiRuntimeChecks(false);
      unsafe {
        // This overload passes -1 as the old duration. The two-argument overload forwards its
        // caller's value in that position instead.
        Module1.dgm(NativePtr,new_duration,-1);
        GC.KeepAlive(this); 
      }
    }

    public void AdjustDuration(double new_duration, double old_duration)
    {
      nwiRuntimeChecks(false);
      unsafe {
        Module1.dgm(NativePtr,new_duration,old_duration);
        GC.KeepAlive(this); 
      }
    }

    public double GetNaturalDuration()
    {
      nwiRuntimeChecks(false);
      unsafe
      {
        return Module1.dgn(NativePtr);
      }
    }

    public int GetKeyFrameForTime(double t)
    {
      nwiRuntimeChecks(false);
      unsafe
      {
        return Module1.dgo(NativePtr,t);
      }
    }

    public LcOpAnimation.AtDuration GetAtDuration()
    {
      nwiRuntimeChecks(false);
      unsafe
      {
        // The native enum value goes through int into the managed enum. A native number outside
        // the declared members still converts and arrives as an unnamed enum value.
        return (LcOpAnimation.AtDuration)(int)NativePtr->m_at_duration;
      }
    }

    public void SetAtDuration(LcOpAnimation.AtDuration at_duration)
    {
      nwiRuntimeChecks(false);
      unsafe {
        NativePtr->m_at_duration = (global::LcOpAnimation.AtDuration)(int)at_duration;
        GC.KeepAlive(this); 
      }
    }

    public LcOpAnimation.AtEnd GetAtEnd()
    {
      nwiRuntimeChecks(false);
      unsafe
      {
        return (LcOpAnimation.AtEnd)(int)NativePtr->m_at_end;
      }
    }

    public void SetAtEnd(LcOpAnimation.AtEnd end)
    {
      nwiRuntimeChecks(false);
      unsafe {
        NativePtr->m_at_end = (global::LcOpAnimation.AtEnd)(int)end;
        GC.KeepAlive(this); 
      }
    }

    public LcOpAnimation.Direction GetDirection()
    {
      nwiRuntimeChecks(false);
      unsafe
      {
        return (LcOpAnimation.Direction)(int)NativePtr->m_direction;
      }
    }

    public void SetDirection(LcOpAnimation.Direction d)
    {
      nwiRuntimeChecks(false);
      unsafe {
        NativePtr->m_direction = (global::LcOpAnimation.Direction)(int)d;
        GC.KeepAlive(this); 
      }
    }

    public LcOpAnimation.Status GetStatus()
    {
      nwiRuntimeChecks(false);
      unsafe
      {
        return (LcOpAnimation.Status)(int)NativePtr->m_status;
      }
    }

    public void SetStatus(LcOpAnimation.Status status)
    {
      nwiRuntimeChecks(false);
      unsafe {
        NativePtr->m_status = (global::LcOpAnimation.Status)(int)status;
        GC.KeepAlive(this); 
      }
    }

    public bool IsPingPong()
    {
      nwiRuntimeChecks(false);
      unsafe
      {
        return NativePtr->m_ping_pong != 0;
      }
    }

    public void SetPingPong(bool p)
    {
      nwiRuntimeChecks(false);
      unsafe {
        // Stored as an sbyte of 1 or 0; IsPingPong reads any nonzero byte as true. SetLoop and
        // IsLoop follow the same scheme.
        NativePtr->m_ping_pong = p ? (sbyte)1 : (sbyte)0;
        GC.KeepAlive(this); 
      }
    }

    public bool IsLoop()
    {
      nwiRuntimeChecks(false);
      unsafe
      {
        return NativePtr->m_loop != 0;
      }
    }

    public void SetLoop(bool p)
    {
      nwiRuntimeChecks(false);
      unsafe {
        NativePtr->m_loop = p ? (sbyte)1 : (sbyte)0;
        GC.KeepAlive(this); 
      }
    }

    public int GetNumKeyFrames()
    {
      nwiRuntimeChecks(false);
      unsafe
      {
        cr* a = &NativePtr->m_frames;
        // Subtraction binds tighter than the shift, so the difference between m_finish and m_start
        // is divided by four. A difference of 12 gives 3 key frames, and equal fields give 0.
        return a[0].m_finish-a[0].m_start>>2;
      }
    }

    public void AddKeyFrameOwn(LcOpKeyFrame frame)
    {
      nwiRuntimeChecks(false);
      unsafe {
        // A null frame is passed to Module1.dgp as a null pointer rather than rejected here;
        // otherwise the frame's Handle is reinterpreted as a native LcOpKeyFrame pointer.
        Module1.dgp(NativePtr,frame==null? (global::LcOpKeyFrame*)0 : (global::LcOpKeyFrame*)(void*)frame.Handle);
        GC.KeepAlive(this); 
      }
    }

    public void Clear()
    {
      nwiRuntimeChecks(false);
      unsafe {
        Module1.dgq(NativePtr);
        GC.KeepAlive(this); 
      }
    }

    public void SetupSingleRepeat()
    {
      nwiRuntimeChecks(false);
      unsafe {
        Module1.dgs(NativePtr);
        GC.KeepAlive(this); 
      }
    }

    public void SetupInfiniteLoop()
    {
      nwiRuntimeChecks(false);
      unsafe {
        Module1.dgt(NativePtr);
        GC.KeepAlive(this); 
      }
    }

    public void Start(LcOpModelInterface model)
    {
      nwiRuntimeChecks(false);
      unsafe {
        // A null model becomes a null native pointer; otherwise model.Handle is passed. End passes
        // its model to Module1.dgw the same way.
        Module1.dgu(NativePtr,model==null? (global::LcOpModelInterface*)0 : (global::LcOpModelInterface*)(void*)model.Handle);
        GC.KeepAlive(this); 
      }
    }

    public void End(LcOpModelInterface model)
    {
      nwiRuntimeChecks(false);
      unsafe {
        Module1.dgw(NativePtr,model==null? (global::LcOpModelInterface*)0 : (global::LcOpModelInterface*)(void*)model.Handle);
        GC.KeepAlive(this); 
      }
    }

    /// NWBase
    public override bool Equals(object obj)
    {
      return false;
    
    }

    public override void nwAssign(object obj)
    {
    }

    /// NWBase
    public override object nwCopy()
    {
      return null;
    }

    /// NWBase
    public override string nwType()
    {
      return "LcOpAnimation";
    }

    protected unsafe global::LcOpAnimation* nwiXPtr()
    {
      return (global::LcOpAnimation*)m_nwi_ptr;
    }

    protected unsafe global::LcOpAnimation* NativePtr
    {
      get
      {
        return (global::LcOpAnimation*)m_nwi_ptr;
      }
    }

    private void Destructor()
    {
      wrapper_cleanup(false);
    }

    private void DestructorSuppressed()
    {
      // A wrapper that does not own its native object must not reach this path, so the exception
      // fires before wrapper_cleanup(true).
      if(NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
        throw new LorravexException("Internal error: !LcOpAnimation should be supressed for eDOES_NOT_OWN");
      wrapper_cleanup(true);
    }

    protected override void Dispose(bool disposing)
    {
      // Whichever branch runs, base.Dispose follows in a finally block, so the LcOpAnimBase chain
      // runs its own Dispose even if cleanup here throws.
      if (disposing)
        try {Destructor(); }
        finally { base.Dispose(disposing); }
      else
        try {DestructorSuppressed(); }
        finally { base.Dispose(disposing); }
    }
  };
};
