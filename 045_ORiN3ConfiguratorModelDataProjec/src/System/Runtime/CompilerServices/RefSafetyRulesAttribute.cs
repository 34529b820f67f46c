namespace System.Runtime.CompilerServices
{
#if !System_Runtime_CompilerServices_RefSafetyRulesAttribute
    [AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    internal sealed class RefSafetyRulesAttribute : Attribute
    {
        public readonly int Version;

        public RefSafetyRulesAttribute(int version)
            => this.Version = version;
    }
#endif
}
