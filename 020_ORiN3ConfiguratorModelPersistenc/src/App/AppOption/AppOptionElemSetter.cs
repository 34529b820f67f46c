/*
 * Binds the app option setter used for loading to the V1 implementation, adding no behaviour; the
 * parameterless constructor only calls the V1 base constructor.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.App.AppOption;
using Design.ORiN3.Configurator.Model.Persistence.App.AppOption;
using Design.ORiN3.Configurator.Model.Persistence.V1;

namespace ORiN3.Configurator.Model.Persistence.App.AppOption;

internal class AppOptionElemSetter : Persistence.App.AppOption.V1.AppOptionElemSetter
{
    public AppOptionElemSetter()
        : base()
    {
    }
}
