using System;
using System.Collections.Generic;
using System.Linq;
using Design.ORiN3.Configurator.Model.CodeGenerator;
using Microsoft.Extensions.DependencyInjection;
using ORiN3.Configurator.Model.CodeGenerator.Generators;

namespace ORiN3.Configurator.Model.CodeGenerator
{
    /// <remarks>
    ///   Class to add to the DI.
    /// <remarks>
    public static class CodeGeneratorExtensions
    {
        /// <summary>
        ///   Add the service that generates program code.
        /// </summary>
        public static IServiceCollection AddCodeGenerator(this IServiceCollection services)
        {
            // Each language generator is registered as a singleton under ICodeGenerator, so the
            // provider receives all of them as one sequence. A further registration for the same
            // language takes precedence over these.
            return services
                .AddSingleton<ICodeGeneratorProvider, CodeGeneratorProvider>()
                .AddSingleton<ICodeGenerator, CSharpCodeGenerator>()
                .AddSingleton<ICodeGenerator, PythonCodeGenerator>()
                ;
        }
    }

    /// <summary>
    ///   Class that returns a program code generator.
    /// <summary>
    internal class CodeGeneratorProvider : ICodeGeneratorProvider
    {
        /// <summary>
        ///   Constructor
        /// <summary>
        public CodeGeneratorProvider(IEnumerable<ICodeGenerator> codeGenerators)
        {
            // Last is used so that the most recent registration for a language wins. Last throws
            // InvalidOperationException when no generator for that language is registered, so
            // removing either registration breaks construction.
            CSharp = codeGenerators.Last(x => x.Language == SupportedCodeLanguages.CSharp);
            Python = codeGenerators.Last(x => x.Language == SupportedCodeLanguages.Python);
        }

        /// <summary>
        ///   C# generator
        /// <summary>
        public ICodeGenerator CSharp { get; }
        /// <summary>
        ///   Python generator
        /// <summary>
        public ICodeGenerator Python { get; }

        /// <summary>
        ///   Get the generator for the specified language.
        /// </summary>
        public ICodeGenerator GetCodeGenerator(SupportedCodeLanguages language) => language switch
        {
            SupportedCodeLanguages.CSharp => CSharp,
            SupportedCodeLanguages.Python => Python,
            _ => throw new NotImplementedException(),
        };
    }
}
