/*
 * Icon identifiers whose numeric values follow declaration order. The eight kinds from RootObject
 * to Variable each have a Filled variant declared right after them.
 */
namespace ORiN3.Configurator.ViewResource.Icons
{
    public enum IconKind
    {
        RuntimeHost,
        RootObject,
        RootObjectFilled,
        Controller,
        ControllerFilled,
        Module,
        ModuleFilled,
        Event,
        EventFilled,
        File,
        FileFilled,
        Job,
        JobFilled,
        Stream,
        StreamFilled,
        Variable,
        VariableFilled,
        ArrowUpBoldCircle,
        Check,
        CheckBoldCircle,
        Close,
        ProviderRootObject,
        Add,
    }
}
