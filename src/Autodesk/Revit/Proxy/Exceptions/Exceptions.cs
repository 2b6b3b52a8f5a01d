using System;

namespace Autodesk.Revit.Proxy.Exceptions
{
    /// <summary>
    /// Names the native function that reports an error: its source file, line and qualified name.
    /// </summary>
    internal class FunctionIdProxy
    {
        internal readonly string File;
        internal readonly int Line;
        internal readonly string Function;

        internal FunctionIdProxy(string file, int line, string function)
        {
            File = file;
            Line = line;
            Function = function;
        }
    }

    /// <summary>
    /// Thrown when a null argument reaches a converter or constructor that does not accept one.
    /// </summary>
    internal class ArgumentNullExceptionProxy : ArgumentNullException
    {
        internal readonly FunctionIdProxy FunctionId;

        internal ArgumentNullExceptionProxy(FunctionIdProxy functionId, string argName)
            : base(argName)
        {
            FunctionId = functionId;
        }

        internal ArgumentNullExceptionProxy(FunctionIdProxy functionId, string argName, string message)
            : base(argName, message)
        {
            FunctionId = functionId;
        }
    }

    /// <summary>
    /// Thrown when a proxy is used after its native object was released or its link was lost.
    /// </summary>
    internal class InvalidObjectExceptionProxy : InvalidOperationException
    {
        internal readonly FunctionIdProxy FunctionId;

        internal InvalidObjectExceptionProxy(FunctionIdProxy functionId, string message)
            : base(message)
        {
            FunctionId = functionId;
        }
    }
}
