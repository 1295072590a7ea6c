// Engine stand-in: the native LcOpSaveCommonEvent::SaveCommonEventPhase enumeration.
public enum LcOpSaveCommonEvent__SaveCommonEventPhase { eSAVECOMMON_PHASE_PRE, eSAVECOMMON_PHASE_POST }
