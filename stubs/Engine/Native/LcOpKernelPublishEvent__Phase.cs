// Engine stand-in: the native LcOpKernelPublishEvent::Phase enumeration.
public enum LcOpKernelPublishEvent__Phase { ePRE_PUBLISH, ePOST_PUBLISH }
