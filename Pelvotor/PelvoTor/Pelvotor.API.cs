/*
 * Defines two parallel sets of host interfaces, under v0000 and v0600, plus a marker attribute
 * that can go on any target. In each set, IRemoteApplication.GetApp yields an IApplication. Its
 * Documents collection enumerates IDocument objects, and each document's Viewers enumerates its
 * viewers. Creator builds vector, position, box and data objects, and GlobalOptions reads and
 * writes IData values by string path. Plugin interfaces declare command callbacks, layout tables,
 * a dockable WinForms Control and lifecycle calls. Every bool member carries MarshalAs U1, so it
 * crosses an unmanaged boundary as a single byte rather than the default four-byte BOOL.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PelvoTor
{
    namespace api
    {
        /// <summary>
        /// AttributeUsage All allows this attribute on any kind of target. It has no properties, so
        /// the only information it carries is its presence.
        /// </summary>
        [AttributeUsage(AttributeTargets.All)]
        public class RoamerPluginFactory : Attribute
        {
            /// <summary>
            /// Attribute syntax with no arguments binds to this parameterless constructor.
            /// </summary>
            public RoamerPluginFactory()
            {
            }
        }
        namespace v0000
        {
            /// <summary>
            /// Explicit numbers, not declaration order, fix each member's value:
            /// eTYPE_ANGULAR_FLOAT is listed first yet equals 7. Reordering these lines changes
            /// nothing, while renumbering changes the integer stored or passed for a type.
            /// </summary>
            public enum EDataType
            {
                eTYPE_ANGULAR_FLOAT=0x7, 
                eTYPE_BOOLEAN=3, 
                eTYPE_FLOAT=1, 
                eTYPE_INT32=2, 
                eTYPE_LINEAR_FLOAT=6, 
                eTYPE_NAME=8, 
                eTYPE_NONE=0, 
                eTYPE_TIME=5, 
                eTYPE_WIDESTRING=4
            }
            /// <summary>
            /// Root of a v0000 session, reached through IRemoteApplication.GetApp; from here a
            /// caller gets documents, the Creator factory and global options.
            /// </summary>
            public interface IApplication : PelvoTor.api.v0000.IObj
            {
                /// <summary>
                /// The lookup result comes back as a one-byte bool, and the text comes back through
                /// ret_string.
                /// </summary>
                [return: MarshalAs(UnmanagedType.U1)]
                bool LoadResString(string name, out string ret_string);

                PelvoTor.api.v0000.IDocumentsColl Documents
                {
                    get;
                }

                PelvoTor.api.v0000.ICreator Creator
                {
                    get;
                }

                PelvoTor.api.v0000.IGlobalOptions GlobalOptions
                {
                    get;
                }
            }
            /// <summary>
            /// Read-only base of the three-component types; a, b and c are doubles even though the
            /// type names end in 3f.
            /// </summary>
            public interface IBaseVec3f : PelvoTor.api.v0000.IObj
            {
                double a
                {
                    get;
                }

                double b
                {
                    get;
                }

                double c
                {
                    get;
                }
            }
            /// <summary>
            /// Both corners are IPos3f objects with setters, and ICreator.Pos3f is the member in
            /// this set that produces one to assign.
            /// </summary>
            public interface IBox3f : PelvoTor.api.v0000.IObj
            {
                PelvoTor.api.v0000.IPos3f min
                {
                    set;
                    get;
                }

                PelvoTor.api.v0000.IPos3f max
                {
                    set;
                    get;
                }
            }
            /// <summary>
            /// Serves one command, named by CmdId. Each of the four callbacks receives an
            /// IGUICommand whose On, Enabled, Visible and Text the handler can read or set.
            /// </summary>
            public interface ICommandHandlerPlugin : PelvoTor.api.v0000.IPlugin
            {
                void OnCmd(PelvoTor.api.v0000.IGUICommand cmd);
                void OnUpdateCmd(PelvoTor.api.v0000.IGUICommand cmd);
                void OnPopup(PelvoTor.api.v0000.IGUICommand cmd);
                void OnPopupClosed(PelvoTor.api.v0000.IGUICommand cmd);

                string CmdId
                {
                    get;
                }

                /// <summary>
                /// InitialText and InitialStatusText are plain string getters with no command
                /// argument, unlike their IMultiCommandHandlerPlugin counterparts.
                /// </summary>
                string InitialText
                {
                    get;
                }

                string InitialStatusText
                {
                    get;
                }
            }
            /// <summary>
            /// Describes commands as a table: CmdCount sits alongside four accessors that each take
            /// an int ndx, one per column (id, parent id, category, help id).
            /// </summary>
            public interface ICommandLayoutPlugin : PelvoTor.api.v0000.IPlugin
            {
                string LayoutFile
                {
                    get;
                }

                string HelpFile
                {
                    get;
                }

                int CmdCount
                {
                    get;
                }

                string CmdId(int ndx);
                string ParentCmdId(int ndx);
                string Category(int ndx);
                string HelpID(int ndx);
            }
            /// <summary>
            /// Factory for new value objects. Every method takes no arguments, so contents are
            /// filled afterwards through SetValue, component or corner setters, or the IData Set
            /// methods.
            /// </summary>
            public interface ICreator : PelvoTor.api.v0000.IObj
            {
                PelvoTor.api.v0000.IVec3f Vec3f();
                PelvoTor.api.v0000.IUnitVec3f UnitVec3f();
                PelvoTor.api.v0000.IPos3f Pos3f();
                PelvoTor.api.v0000.IBox3f Box3f();
                PelvoTor.api.v0000.IData Data();
            }
            /// <summary>
            /// Tagged value whose Type reports an EDataType. Paired Set and Get methods exist for
            /// float, linear float, angular float, int32, boolean and wide string. EDataType also
            /// lists eTYPE_TIME and eTYPE_NAME, which have no Set or Get pair in this interface.
            /// </summary>
            public interface IData : PelvoTor.api.v0000.IObj
            {
                PelvoTor.api.v0000.EDataType Type
                {
                    get;
                }

                string Dump
                {
                    get;
                }

                void SetNone();
                void SetFloat(double value);
                void SetLinearFloat(double value);
                void SetAngularFloat(double value);
                void SetInt32(int value);
                /// <summary>
                /// The bool parameter is marshalled as one byte, matching the U1 return on
                /// GetBoolean.
                /// </summary>
                void SetBoolean([MarshalAs(UnmanagedType.U1)] bool value);
                void SetWideString(string value);
                double GetFloat();
                double GetLinearFloat();
                double GetAngularFloat();
                int GetInt32();
                [return: MarshalAs(UnmanagedType.U1)]
                bool GetBoolean();
                string GetWideString();
            }
            /// <summary>
            /// Supplies a System.Windows.Forms.Control together with a title, a Guid, an icon
            /// string and help data. Its two bool getters return one byte each.
            /// </summary>
            public interface IDockToolPlugin : PelvoTor.api.v0000.IPlugin
            {
                string Title
                {
                    get;
                }

                System.Guid GUID
                {
                    get;
                }

                System.Windows.Forms.Control Control
                {
                    get;
                }

                string Icon
                {
                    get;
                }

                string HelpFile
                {
                    get;
                }

                string HelpID
                {
                    get;
                }

                bool ShowOnToolbar
                {
                    [return: MarshalAs(UnmanagedType.U1)]
                    get;
                }

                bool AutoScroll
                {
                    [return: MarshalAs(UnmanagedType.U1)]
                    get;
                }
            }
            public interface IDocument : PelvoTor.api.v0000.IObj
            {
                PelvoTor.api.v0000.IViewersColl Viewers
                {
                    get;
                }

                /// <summary>
                /// Takes a single string parameter named filenames and reports its outcome as a
                /// one-byte bool.
                /// </summary>
                [return: MarshalAs(UnmanagedType.U1)]
                bool OpenSRC(string filenames);
            }
            /// <summary>
            /// Coll is only an IEnumerable, so documents are walked with foreach; this interface
            /// offers no count or index.
            /// </summary>
            public interface IDocumentsColl : PelvoTor.api.v0000.IObj
            {
                System.Collections.Generic.IEnumerable<PelvoTor.api.v0000.IDocument> Coll
                {
                    get;
                }
            }
            /// <summary>
            /// Initialise is the only lifecycle call here that takes arguments, a locale string and
            /// a prefix string.
            /// </summary>
            public interface IEventPlugin : PelvoTor.api.v0000.IPlugin
            {
                void Initialise(string locale, string prefix);
                void AppInitialised();
                void AppTerminating();
            }
            /// <summary>
            /// Does not derive from IObj, so it has no nwCopy, nwAssign or nwId. Both the setter
            /// parameter and the getter return of each bool property carry U1, so the value is one
            /// byte in both directions.
            /// </summary>
            public interface IGUICommand
            {
                bool On
                {
                    [param: MarshalAs(UnmanagedType.U1)]
                    set;
                    [return: MarshalAs(UnmanagedType.U1)]
                    get;
                }

                bool Enabled
                {
                    [param: MarshalAs(UnmanagedType.U1)]
                    set;
                    [return: MarshalAs(UnmanagedType.U1)]
                    get;
                }

                bool Visible
                {
                    [param: MarshalAs(UnmanagedType.U1)]
                    set;
                    [return: MarshalAs(UnmanagedType.U1)]
                    get;
                }

                string Text
                {
                    get;
                    set;
                }
            }
            /// <summary>
            /// Options are addressed by a string path and exchanged as IData. The Try forms add a
            /// one-byte bool result and an out hint string, which GetOption and SetOption do not
            /// return.
            /// </summary>
            public interface IGlobalOptions
            {
                PelvoTor.api.v0000.IData GetOption(string path);
                void SetOption(string path, PelvoTor.api.v0000.IData data);
                [return: MarshalAs(UnmanagedType.U1)]
                bool TryGetOption(string path, out PelvoTor.api.v0000.IData data, out string hint);
                [return: MarshalAs(UnmanagedType.U1)]
                bool TrySetOption(string path, PelvoTor.api.v0000.IData data, out string hint);
            }
            /// <summary>
            /// Unlike ICommandHandlerPlugin, one implementation can serve several commands. Handles
            /// answers for a given CmdId, and every callback and text query takes the CmdId it
            /// concerns.
            /// </summary>
            public interface IMultiCommandHandlerPlugin : PelvoTor.api.v0000.IPlugin
            {
                [return: MarshalAs(UnmanagedType.U1)]
                bool Handles(string CmdId);
                void OnCmd(string CmdId, PelvoTor.api.v0000.IGUICommand cmd);
                void OnUpdateCmd(string CmdId, PelvoTor.api.v0000.IGUICommand cmd);
                void OnPopup(string CmdId, PelvoTor.api.v0000.IGUICommand cmd);
                void OnPopupClosed(string CmdId, PelvoTor.api.v0000.IGUICommand cmd);
                string InitialText(string CmdId);
                string InitialStatusText(string CmdId);
            }
            /// <summary>
            /// Common base of the value and document types. nwAssign takes another IObj and nwCopy
            /// returns one. nwId is an IntPtr, so its width follows the process bitness.
            /// nwRefEquals compares with another IObj and returns a one-byte bool.
            /// </summary>
            public interface IObj
            {
                void nwAssign(PelvoTor.api.v0000.IObj obj);
                PelvoTor.api.v0000.IObj nwCopy();

                string nwType
                {
                    get;
                }

                System.IntPtr nwId
                {
                    get;
                }

                [return: MarshalAs(UnmanagedType.U1)]
                bool nwRefEquals(PelvoTor.api.v0000.IObj obj);
            }
            /// <summary>
            /// Redeclaring a, b and c with setters only hides the IBaseVec3f getters, so reading a
            /// through an IPos3f-typed reference needs a cast to IBaseVec3f. An implementing class
            /// can satisfy both with one get/set property per component.
            /// </summary>
            public interface IPos3f : PelvoTor.api.v0000.IBaseVec3f
            {
                /// <summary>
                /// Sets all three components in one call, instead of three separate setter calls.
                /// </summary>
                void SetValue(double a, double b, double c);

                double a
                {
                    set;
                }

                double b
                {
                    set;
                }

                double c
                {
                    set;
                }
            }
            /// <summary>
            /// Its single member returns the IApplication, which is the way into the object tree
            /// when a caller holds only this interface.
            /// </summary>
            public interface IRemoteApplication
            {
                PelvoTor.api.v0000.IApplication GetApp();
            }
            public interface ISceneBase : PelvoTor.api.v0000.IObj
            {
                string UserName
                {
                    get;
                }

                string ClassUserName
                {
                    get;
                }

                string ClassInternalName
                {
                    get;
                }
            }
            /// <summary>
            /// Has no per-component setters, so a, b and c change only together through SetValue;
            /// reads come from IBaseVec3f.
            /// </summary>
            public interface IUnitVec3f : PelvoTor.api.v0000.IBaseVec3f
            {
                void SetValue(double a, double b, double c);
            }
            /// <summary>
            /// Same shape as IPos3f: the set-only components hide the base getters, so reads go
            /// through an IBaseVec3f-typed reference.
            /// </summary>
            public interface IVec3f : PelvoTor.api.v0000.IBaseVec3f
            {
                void SetValue(double a, double b, double c);

                double a
                {
                    set;
                }

                double b
                {
                    set;
                }

                double c
                {
                    set;
                }
            }
            /// <summary>
            /// Enumerable only, like IDocumentsColl, so viewers are reached with foreach.
            /// </summary>
            public interface IViewersColl : PelvoTor.api.v0000.IObj
            {
                System.Collections.Generic.IEnumerable<PelvoTor.api.v0000.IViewer> Coll
                {
                    get;
                }
            }
        }
        namespace v0600
        {
            /// <summary>
            /// Same names and numbers as v0000.EDataType but a distinct type. Converting between
            /// the two needs an explicit cast, which keeps the number: eTYPE_INT32 stays 2.
            /// </summary>
            public enum EDataType
            {
                eTYPE_ANGULAR_FLOAT=0x7, 
                eTYPE_BOOLEAN=3, 
                eTYPE_FLOAT=1, 
                eTYPE_INT32=2, 
                eTYPE_LINEAR_FLOAT=6, 
                eTYPE_NAME=8, 
                eTYPE_NONE=0, 
                eTYPE_TIME=5, 
                eTYPE_WIDESTRING=4
            }
            /// <summary>
            /// Matches v0000.IApplication member for member, yet the two are unrelated types. Every
            /// member here returns v0600 types, and an object that implements only v0000 interfaces
            /// cannot be passed where v0600 ones are expected.
            /// </summary>
            public interface IApplication : PelvoTor.api.v0600.IObj
            {
                [return: MarshalAs(UnmanagedType.U1)]
                bool LoadResString(string name, out string ret_string);

                PelvoTor.api.v0600.IDocumentsColl Documents
                {
                    get;
                }

                PelvoTor.api.v0600.ICreator Creator
                {
                    get;
                }

                PelvoTor.api.v0600.IGlobalOptions GlobalOptions
                {
                    get;
                }
            }
            public interface IBaseVec3f : PelvoTor.api.v0600.IObj
            {
                double a
                {
                    get;
                }

                double b
                {
                    get;
                }

                double c
                {
                    get;
                }
            }
            /// <summary>
            /// The corners are v0600.IPos3f, so a position built by the v0000 Creator cannot be
            /// assigned here.
            /// </summary>
            public interface IBox3f : PelvoTor.api.v0600.IObj
            {
                PelvoTor.api.v0600.IPos3f min
                {
                    set;
                    get;
                }

                PelvoTor.api.v0600.IPos3f max
                {
                    set;
                    get;
                }
            }
            /// <summary>
            /// The callbacks take v0600.IGUICommand, which is a separate type from the v0000
            /// command interface.
            /// </summary>
            public interface ICommandHandlerPlugin : PelvoTor.api.v0600.IPlugin
            {
                void OnCmd(PelvoTor.api.v0600.IGUICommand cmd);
                void OnUpdateCmd(PelvoTor.api.v0600.IGUICommand cmd);
                void OnPopup(PelvoTor.api.v0600.IGUICommand cmd);
                void OnPopupClosed(PelvoTor.api.v0600.IGUICommand cmd);

                string CmdId
                {
                    get;
                }

                string InitialText
                {
                    get;
                }

                string InitialStatusText
                {
                    get;
                }
            }
            /// <summary>
            /// The same table shape as in v0000: CmdCount beside four accessors keyed by one int
            /// ndx.
            /// </summary>
            public interface ICommandLayoutPlugin : PelvoTor.api.v0600.IPlugin
            {
                string LayoutFile
                {
                    get;
                }

                string HelpFile
                {
                    get;
                }

                int CmdCount
                {
                    get;
                }

                string CmdId(int ndx);
                string ParentCmdId(int ndx);
                string Category(int ndx);
                string HelpID(int ndx);
            }
            /// <summary>
            /// Produces v0600 value objects only, so objects for this set of interfaces come from
            /// this Creator.
            /// </summary>
            public interface ICreator : PelvoTor.api.v0600.IObj
            {
                PelvoTor.api.v0600.IVec3f Vec3f();
                PelvoTor.api.v0600.IUnitVec3f UnitVec3f();
                PelvoTor.api.v0600.IPos3f Pos3f();
                PelvoTor.api.v0600.IBox3f Box3f();
                PelvoTor.api.v0600.IData Data();
            }
            /// <summary>
            /// The Type getter returns v0600.EDataType, so comparisons against v0000 enum members
            /// need a cast.
            /// </summary>
            public interface IData : PelvoTor.api.v0600.IObj
            {
                PelvoTor.api.v0600.EDataType Type
                {
                    get;
                }

                string Dump
                {
                    get;
                }

                void SetNone();
                void SetFloat(double value);
                void SetLinearFloat(double value);
                void SetAngularFloat(double value);
                void SetInt32(int value);
                /// <summary>
                /// One-byte marshalling on the parameter matches the U1 return of GetBoolean below.
                /// </summary>
                void SetBoolean([MarshalAs(UnmanagedType.U1)] bool value);
                void SetWideString(string value);
                double GetFloat();
                double GetLinearFloat();
                double GetAngularFloat();
                int GetInt32();
                [return: MarshalAs(UnmanagedType.U1)]
                bool GetBoolean();
                string GetWideString();
            }
            /// <summary>
            /// The ShowOnToolbar and AutoScroll getters return one-byte bools, as in v0000.
            /// </summary>
            public interface IDockToolPlugin : PelvoTor.api.v0600.IPlugin
            {
                string Title
                {
                    get;
                }

                System.Guid GUID
                {
                    get;
                }

                System.Windows.Forms.Control Control
                {
                    get;
                }

                string Icon
                {
                    get;
                }

                string HelpFile
                {
                    get;
                }

                string HelpID
                {
                    get;
                }

                bool ShowOnToolbar
                {
                    [return: MarshalAs(UnmanagedType.U1)]
                    get;
                }

                bool AutoScroll
                {
                    [return: MarshalAs(UnmanagedType.U1)]
                    get;
                }
            }
            public interface IDocument : PelvoTor.api.v0600.IObj
            {
                PelvoTor.api.v0600.IViewersColl Viewers
                {
                    get;
                }

                /// <summary>
                /// The result crosses as a one-byte bool.
                /// </summary>
                [return: MarshalAs(UnmanagedType.U1)]
                bool OpenSRC(string filenames);
            }
            /// <summary>
            /// Yields v0600.IDocument items; as in v0000, the collection is walked with foreach
            /// only.
            /// </summary>
            public interface IDocumentsColl : PelvoTor.api.v0600.IObj
            {
                System.Collections.Generic.IEnumerable<PelvoTor.api.v0600.IDocument> Coll
                {
                    get;
                }
            }
            /// <summary>
            /// Initialise takes locale and prefix strings; the other two calls take nothing.
            /// </summary>
            public interface IEventPlugin : PelvoTor.api.v0600.IPlugin
            {
                void Initialise(string locale, string prefix);
                void AppInitialised();
                void AppTerminating();
            }
            /// <summary>
            /// Outside the IObj hierarchy, like its v0000 counterpart; its bools marshal as one
            /// byte for both set and get.
            /// </summary>
            public interface IGUICommand
            {
                bool On
                {
                    [param: MarshalAs(UnmanagedType.U1)]
                    set;
                    [return: MarshalAs(UnmanagedType.U1)]
                    get;
                }

                bool Enabled
                {
                    [param: MarshalAs(UnmanagedType.U1)]
                    set;
                    [return: MarshalAs(UnmanagedType.U1)]
                    get;
                }

                bool Visible
                {
                    [param: MarshalAs(UnmanagedType.U1)]
                    set;
                    [return: MarshalAs(UnmanagedType.U1)]
                    get;
                }

                string Text
                {
                    get;
                    set;
                }
            }
            /// <summary>
            /// Paths map to v0600.IData values. The Try forms return success as a one-byte bool
            /// plus an out hint string.
            /// </summary>
            public interface IGlobalOptions
            {
                PelvoTor.api.v0600.IData GetOption(string path);
                void SetOption(string path, PelvoTor.api.v0600.IData data);
                [return: MarshalAs(UnmanagedType.U1)]
                bool TryGetOption(string path, out PelvoTor.api.v0600.IData data, out string hint);
                [return: MarshalAs(UnmanagedType.U1)]
                bool TrySetOption(string path, PelvoTor.api.v0600.IData data, out string hint);
            }
            /// <summary>
            /// Handles decides per CmdId, and each callback receives the CmdId alongside the
            /// command object.
            /// </summary>
            public interface IMultiCommandHandlerPlugin : PelvoTor.api.v0600.IPlugin
            {
                [return: MarshalAs(UnmanagedType.U1)]
                bool Handles(string CmdId);
                void OnCmd(string CmdId, PelvoTor.api.v0600.IGUICommand cmd);
                void OnUpdateCmd(string CmdId, PelvoTor.api.v0600.IGUICommand cmd);
                void OnPopup(string CmdId, PelvoTor.api.v0600.IGUICommand cmd);
                void OnPopupClosed(string CmdId, PelvoTor.api.v0600.IGUICommand cmd);
                string InitialText(string CmdId);
                string InitialStatusText(string CmdId);
            }
            /// <summary>
            /// nwAssign and nwRefEquals take v0600.IObj, so they accept only objects typed for this
            /// set.
            /// </summary>
            public interface IObj
            {
                void nwAssign(PelvoTor.api.v0600.IObj obj);
                PelvoTor.api.v0600.IObj nwCopy();

                string nwType
                {
                    get;
                }

                System.IntPtr nwId
                {
                    get;
                }

                [return: MarshalAs(UnmanagedType.U1)]
                bool nwRefEquals(PelvoTor.api.v0600.IObj obj);
            }
            /// <summary>
            /// As in v0000, the set-only a, b and c hide the base getters, so reading them needs an
            /// IBaseVec3f-typed reference.
            /// </summary>
            public interface IPos3f : PelvoTor.api.v0600.IBaseVec3f
            {
                void SetValue(double a, double b, double c);

                double a
                {
                    set;
                }

                double b
                {
                    set;
                }

                double c
                {
                    set;
                }
            }
            /// <summary>
            /// Entry point for the v0600 tree, returning v0600.IApplication.
            /// </summary>
            public interface IRemoteApplication
            {
                PelvoTor.api.v0600.IApplication GetApp();
            }
            public interface ISceneBase : PelvoTor.api.v0600.IObj
            {
                string UserName
                {
                    get;
                }

                string ClassUserName
                {
                    get;
                }

                string ClassInternalName
                {
                    get;
                }
            }
            /// <summary>
            /// Components change only together through SetValue.
            /// </summary>
            public interface IUnitVec3f : PelvoTor.api.v0600.IBaseVec3f
            {
                void SetValue(double a, double b, double c);
            }
            /// <summary>
            /// Set-only components hide the inherited getters, as in IPos3f.
            /// </summary>
            public interface IVec3f : PelvoTor.api.v0600.IBaseVec3f
            {
                void SetValue(double a, double b, double c);

                double a
                {
                    set;
                }

                double b
                {
                    set;
                }

                double c
                {
                    set;
                }
            }
            /// <summary>
            /// Enumerable only; viewers are reached with foreach.
            /// </summary>
            public interface IViewersColl : PelvoTor.api.v0600.IObj
            {
                System.Collections.Generic.IEnumerable<PelvoTor.api.v0600.IViewer> Coll
                {
                    get;
                }
            }
        }
    }
}
