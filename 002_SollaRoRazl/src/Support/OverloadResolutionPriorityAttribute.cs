namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// The compiler's overload priority, which .NET Framework does not define: among applicable
    /// overloads of one type, those of a higher priority are chosen first.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    internal sealed class OverloadResolutionPriorityAttribute : Attribute
    {
        public OverloadResolutionPriorityAttribute(int priority)
        {
            Priority = priority;
        }

        public int Priority { get; }
    }
}
