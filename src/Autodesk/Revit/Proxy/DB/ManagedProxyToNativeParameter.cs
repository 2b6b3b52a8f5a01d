namespace Autodesk.Revit.Proxy.DB
{
    /// <summary>
    /// What a ManagedToNative converter does with a null proxy.
    /// </summary>
    internal enum ManagedProxyToNativeOption
    {
        ThrowIfNull = 0,
        UseNull = 1
    }

    /// <summary>
    /// Tells a ManagedToNative converter how to treat a null argument and which argument it is; the
    /// text of ToString becomes the message of the exception a converter throws.
    /// </summary>
    internal class ManagedProxyToNativeParameter
    {
        internal readonly ManagedProxyToNativeOption Option;
        internal readonly string ArgName;

        internal ManagedProxyToNativeParameter(ManagedProxyToNativeOption option, string argName)
        {
            Option = option;
            ArgName = argName;
        }

        public override string ToString()
        {
            return "The argument " + ArgName + " must not be null.";
        }
    }
}
