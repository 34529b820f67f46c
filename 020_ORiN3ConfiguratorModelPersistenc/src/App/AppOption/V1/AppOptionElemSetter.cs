/*
 * Top-level builder for the version 1 app-option data as a stored file is read. The fixed sections
 * (data information, proxy, environment, date-time kind) each get one setter created up front, and
 * GetChildDataSetter returns that same instance however often the section is requested. Dialog
 * entries instead get a new setter per request, collected in order. After reading, the caller
 * takes the filled sections from the properties, and SetDefault fills in absent elements.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Persistence.App.AppOption;
using Design.ORiN3.Configurator.Model.Persistence.V1;
using System.Collections.Generic;

namespace ORiN3.Configurator.Model.Persistence.App.AppOption.V1
{
    internal class AppOptionElemSetter : ElemSetterBase<AppOptionElem>, IAppOptionElemSetter
    {
        public IDataInformationElemSetter DataInformationElemSetter { get; }

        public IProxyDataElemSetter ProxyDataElemSetter { get; }

        public IEnvironmentElemSetter EnvironmentDataElemSetter { get; }

        public IDateTimeKindElemSetter DateTimeKindElemSetter { get; }

        public IList<IDisplaySuppressibleDialogDataElemSetter> DisplaySuppressibleDialogDataElemSetters { get; }

        public AppOptionElemSetter() : base()
        {
            // The data-information setter gets the element type's name, the same name the getter
            // writes beside the creation time.
            DataInformationElemSetter = new DataInformationElemSetter(nameof(AppOptionElem));
            ProxyDataElemSetter = new ProxyDataElemSetter();
            EnvironmentDataElemSetter = new EnvironmentDataElemSetter();
            DisplaySuppressibleDialogDataElemSetters = new List<IDisplaySuppressibleDialogDataElemSetter>();
            DateTimeKindElemSetter = new DateTimeKindDataElemSetter();
        }

        public override IDataSetter<T> GetChildDataSetter<T>(AppOptionElem parentEnumElement)
        {
            switch (parentEnumElement)
            {
                case AppOptionElem.DataInformation:
                    return (IDataSetter<T>)DataInformationElemSetter;
                case AppOptionElem.ProxyData:
                    return (IDataSetter<T>)ProxyDataElemSetter;
                case AppOptionElem.EnvironmentData:
                    return (IDataSetter<T>)EnvironmentDataElemSetter;
                case AppOptionElem.DateTimeKindData:
                    return (IDataSetter<T>)DateTimeKindElemSetter;
                // Each request adds a new setter, so two dialog entries in the file give two list
                // items in the order they were read.
                case AppOptionElem.DisplaySuppressibleDialogDataList:
                    var suppressibleDialog = new DisplaySuppressibleDialogDataElemSetter();
                    DisplaySuppressibleDialogDataElemSetters.Add(suppressibleDialog);
                    return (IDataSetter<T>)suppressibleDialog;
                default:
                    return base.GetChildDataSetter<T>(parentEnumElement);
            }
        }

        /// <inheritdoc/>
        public override void SetDefault(AppOptionElem dataType)
        {
            // A missing date-time-kind section is set to local time through its own setter instead
            // of going to the base handling.
            switch (dataType)
            {
                // その他の制御は、ElemSetterBase.SetDefaultで行う
                case AppOptionElem.DateTimeKindData:
                    DateTimeKindElemSetter.SetDefault(DateTimeKindElem.LocalTime);
                    break;
                default:
                    base.SetDefault(dataType);
                    break;
            }
        }
    }
}
