/*
 * Status codes for macro modules and for checks on user-entered names; values count up from zero.
 */
namespace Autodesk.Revit.Proxy.DB.Macros
{
    internal enum ModuleStatusProxy
    {
        Loaded,
        BuildFailed,
        LoadFailed,
        Disabled,
        Corrupt,
        NotBuild
    }
    internal enum UserInputStatusProxy
    {
        Normal,
        InvalidIdentifier,
        DuplicatedName,
        NameTooLong
    }
}
