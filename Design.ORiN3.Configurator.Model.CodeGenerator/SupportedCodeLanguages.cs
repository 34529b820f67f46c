namespace Design.ORiN3.Configurator.Model.CodeGenerator
{
    /// <summary>
    /// The languages code can be generated in.
    /// </summary>
    public enum SupportedCodeLanguages
    {
        CSharp,
        Python,

        // The spelling one caller uses for CSharp.
        Csharp = CSharp,
    }
}
