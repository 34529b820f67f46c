/*
 * Supplies the table of helpers that migration uses for each version. Versions 1.1 and 1.2 each
 * get a validator, a copy helper and a converter, and both validators share the one injected
 * IEncKeyManager.
 */
using System.Collections.Generic;
using ORiN3.RemoteEngined.Managers;

namespace ORiN3.RemoteEngined.Migration;

internal class DirectoryMigrationHelpersProvider : IDirectoryMigrationHelpersProvider
{
    private readonly IEncKeyManager _encKeyManager;

    public DirectoryMigrationHelpersProvider(IEncKeyManager encKeyManager)
    {
        _encKeyManager = encKeyManager;
    }

    public IReadOnlyDictionary<MigrationVersion, IDirectoryMigrationHelper> Helpers
    {
        get
        {
            // Each read builds a new dictionary with new helper instances. Version 1.2 pairs the
            // default copier with a converter that changes nothing, so a step out of 1.2 leaves
            // the files as they are.
            var dict = new Dictionary<MigrationVersion, IDirectoryMigrationHelper>()
            {
                { new MigrationVersion(1, 1), 
                    new DirectoryMigrationHelper(
                        new Ver1_1.Validator(_encKeyManager),
                        new Ver1_1.CopyHelper(),
                        new Ver1_1.Converter()
                    )
                },
                { new MigrationVersion(1, 2), 
                    new DirectoryMigrationHelper(
                        new Ver1_2.Validator(_encKeyManager),
                        new DefaultCopyHelper(),
                        new EmptyDirectoryConverter()
                    )
                },
            };

            return dict;
        }
    }
}
