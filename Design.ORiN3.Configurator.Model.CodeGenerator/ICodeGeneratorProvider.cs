namespace Design.ORiN3.Configurator.Model.CodeGenerator
{
    /// <summary>
    /// Hands out the code generator of each supported language.
    /// </summary>
    public interface ICodeGeneratorProvider
    {
        ICodeGenerator CSharp { get; }

        ICodeGenerator Python { get; }

        ICodeGenerator GetCodeGenerator(SupportedCodeLanguages language);
    }
}
