/*
 * Int-backed enums whose members carry explicit numbers, so casts between them and native enums
 * keep those values. Of these, LcGrUriDesc in this document uses only LcGrUriDescUriType.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
 /// <summary>
 /// Perfect is 0; each non-zero value names a different outcome of the conversion.
 /// </summary>
 public enum LcGrAggregateDefConversionResult : int
 {
  Perfect = 0,
  SortingLost = 1,
  MixedProjects = 2,
  Local = 3,
  NoModels = 4,
 }

 /// <summary>
 /// Encodes a three-state flag in one int: 0 for null, 1 for false and 2 for true.
 /// </summary>
 public enum LcGrAggregateDefNullableReverses : int
 {
  REVERSES_NULL = 0,
  REVERSES_FALSE = 1,
  REVERSES_TRUE = 2,
 }

 public enum LcGrChangeDescChangeType : int
 {
  Add = 0,
  Delete = 1,
  Edit = 2,
  Reset = 3,
 }

 public enum LcGrChangeDescDataType : int
 {
  Account = 0,
  Project = 1,
  Model = 2,
  MergedModel = 3,
  Thumbnail = 4,
 }

 public enum LcGrErrorDescErrorState : int
 {
  Active = 0,
  Fixed = 1,
  Failed = 2,
 }

 public enum LcGrFileDescFileType : int
 {
  Folder = 0,
  Model = 1,
  MergedModel = 2,
 }

 /// <summary>
 /// The numbering skips 3, so casting 3 to this type gives a value with no named member.
 /// </summary>
 public enum LcGrFileDescParseStatus : int
 {
  ParseStatusSuccess = 0,
  ParseStatusIncomplete = 1,
  ParseStatusFailed = 2,
  ParseStatusError = 4,
  ParseStatusCancelled = 5,
 }

 public enum LcGrInterfaceAppendStatus : int
 {
  AppendCancel = 0,
  AppendDone = 1,
  AppendLocal = 2,
 }

 public enum LcGrInterfaceCompatWarnReason : int
 {
  CompatLocal = 0,
  CompatSort = 1,
  CompatSheet = 2,
 }

 /// <summary>
 /// Success is 0, and each of the values 1 to 13 names a different non-success outcome of logging
 /// in.
 /// </summary>
 public enum LcGrInterfaceLogInResult : int
 {
  Success = 0,
  NeedA360Staging = 1,
  NeedA360Production = 2,
  NoA360Authorisation = 3,
  NoGlueAuthorisation = 4,
  TemporaryError = 5,
  InternalError = 6,
  NoInternetConnection = 7,
  A360Down = 8,
  GlueDown = 9,
  RetryLogIn = 10,
  Forbidden = 11,
  LoggedOut = 12,
  ReviewersOnly = 13,
 }

 public enum LcGrInterfaceNewFilenameStatus : int
 {
  NewFilenameCancel = 0,
  NewFilenameNew = 1,
  NewFilenameUpdate = 2,
  NewFilenameLocal = 3,
 }

 /// <summary>
 /// FAILED is 0, so a default-initialised variable of this type reads as a failed comparison.
 /// </summary>
 public enum LcGrInterfaceNwfCompareStatus : int
 {
  NWF_COMPARE_FAILED = 0,
  NWF_COMPARE_EQUAL = 1,
  NWF_COMPARE_NOT_EQUAL = 2,
 }

 /// <summary>
 /// FAILED is also 0 here, so an unset value reads as a failed download.
 /// </summary>
 public enum LcGrInterfaceNwfDownloadStatus : int
 {
  NWF_DOWNLOAD_FAILED = 0,
  NWF_DOWNLOAD_PRESENT = 1,
  NWF_DOWNLOAD_ABSENT = 2,
 }

 public enum LcGrInterfaceParseUriResult : int
 {
  ResourceVersion = 0,
  NewResource = 1,
  Fail = 2,
  UnversionedResource = 3,
 }

 public enum LcGrInterfaceSavableStatus : int
 {
  CanSave = 0,
  ModelSorted = 1,
  NonGlueModel = 2,
  NoModels = 3,
  MultiSheet = 4,
  DuplicateModel = 5,
 }

 public enum LcGrInterfaceServerGeo : int
 {
  UnitedStates = 0,
  Europe = 1,
 }

 public enum LcGrInterfaceServerType : int
 {
  Production = 0,
  Staging = 1,
  Development = 2,
 }

 public enum LcGrInterfaceVersionStatus : int
 {
  UpToDate = 0,
  Superseded = 1,
  Deleted = 2,
  Error = 3,
 }

 /// <summary>
 /// These numbers must match the native UriType, because LcGrUriDesc converts between the two by a
 /// plain cast in both directions: Project 0, Model 1, MergedModel 2.
 /// </summary>
 public enum LcGrUriDescUriType : int
 {
  Project = 0,
  Model = 1,
  MergedModel = 2,
 }
}
