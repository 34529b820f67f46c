/*
 * Defines the environment element's single string, Language, with SizeLimit.LanguageSize (64) as
 * its attribute argument.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Persistence.V1;

namespace Design.ORiN3.Configurator.Model.Persistence.App.AppOption
{
    public enum EnvironmentElem
    {
        [DataAttribute.StringValue(SizeLimit.LanguageSize)]
        Language
    }
}
