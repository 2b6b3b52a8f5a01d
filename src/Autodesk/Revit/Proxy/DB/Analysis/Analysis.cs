namespace Autodesk.Revit.Proxy.DB.Analysis
{
    /// <summary>
    /// Mirrors the native gbXMLBuildingType.Enum, with which it is exchanged as an int.
    /// </summary>
    internal enum gbXMLBuildingTypeProxy
    {
    }
}
