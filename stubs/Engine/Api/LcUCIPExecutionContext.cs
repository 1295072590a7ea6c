// Stand-in for the engine's usage-tracking execution context (LcUCIPExecutionContext): how a command
// or action was started (menu, ribbon, mouse, worker thread, …), passed on to the engine with it.
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcUCIPExecutionContext
    {
        EU_UCIP_CONTEXT_RIBBON,
        LcUCIPExecutionContextTimed,
        LcUCIPExecutionContext_ButtonClick,
        LcUCIPExecutionContext_MouseControl,
        LcUCIPExecutionContext_Ribbon,
        LcUCIPExecutionContext_UI,
        LcUCIP_ONLINECMD,
        LcuCipBackground,
        Menu,
        Mouse,
        UserInterface,
        WorkerThread,
        eCIPCtxFromUI,
        eExecuteNow,
        eGUI,
        eLcUCipExecContextTitlebarIcon,
        eLcUIP_EXTERNAL,
        eTOUCHPAD,
        eUCIP_ExecutionContext_NamedView,
        eUCIP_ExecutionContext_UserInterface,
        kActionExecutionTreeCombo,
        lcUCIPExecutionContextRibbon,
        lcUCIPExecutionContextUTDB,
        lcUCIPExecutionContextUi,
        lcUCIPExecutionContextWindowSystemCommand,
        lcUCIP_EXECUTION_TOOLBAR,
        lcUIP_CmdMouse,
        lcaTrcBckAccess_Internal,
    }
}
