// Engine stand-in: the flattened names the newer GUI code gives the engine's nested enums
// (LcOaUnitAngular for LcOaUnit::Angular, LcUOptionSetProfile for LcUOptionSet::Profile …). No file
// holds them under those names; they are the PelvoTor.clr enums, so the names point there.
global using LcOaUnitAngular = PelvoTor.clr.LcOaUnit.Angular;
global using LcOaUnitLinearDisplayFormat = PelvoTor.clr.LcOaUnit.LinearDisplayFormat;
global using LcOpSavedItemCommentImage = PelvoTor.clr.LcOpSavedItem.CommentImage;
global using LcOpSavedItemGuiState = PelvoTor.clr.LcOpSavedItem.GuiState;
global using LcUOptionSetProfile = PelvoTor.clr.LcUOptionSet.Profile;
global using LcUOptionSetFlag = PelvoTor.clr.LcUOptionSet.Flag;
global using LcUOptionSetMyFlag = PelvoTor.clr.LcUOptionSet.MyFlag;
global using LcUOptionSetUserFlag = PelvoTor.clr.LcUOptionSet.UserFlag;
global using LcUOptionSetCopyFlag = PelvoTor.clr.LcUOptionSet.CopyFlag;
global using LcUOptionSetMergeStatus = PelvoTor.clr.LcUOptionSet.MergeStatus;
global using LcUSysErrorSeverity = PelvoTor.clr.LcUSysError.Severity;
