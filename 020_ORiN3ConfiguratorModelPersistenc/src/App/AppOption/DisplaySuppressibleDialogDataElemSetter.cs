/*
 * Rebuilds one suppressible-dialog entry while a stored settings file is read. Set routes each
 * incoming element into the matching property, and the owning app-option setter reads the filled
 * properties afterwards. Elements it does not handle go to the shared base setter.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.App.AppOption;
using Design.ORiN3.Configurator.Model.Persistence.App.AppOption;
using System;

namespace ORiN3.Configurator.Model.Persistence.App.AppOption
{
    internal class DisplaySuppressibleDialogDataElemSetter : ElemSetterBase<DisplaySuppressibleDialogDataElem>, IDisplaySuppressibleDialogDataElemSetter
    {
        public DisplaySuppressibleDialogType DialogType { get; private set; }

        public bool DoNotShow { get; private set; }

        /// <summary>
        /// Both properties start at their defaults, so an element absent from the file leaves the
        /// dialog type at the enum's zero value and DoNotShow false.
        /// </summary>
        public DisplaySuppressibleDialogDataElemSetter() : base()
        {
            DialogType = default;
            DoNotShow = default;
        }

        public override IDataSetter<T> GetChildDataSetter<T>(DisplaySuppressibleDialogDataElem parentEnumElement)
        {
            return base.GetChildDataSetter<T>(parentEnumElement);
        }

        public override void Set(DisplaySuppressibleDialogDataElem dataType, object value)
        {
            switch (dataType)
            {
                case DisplaySuppressibleDialogDataElem.DialogType:
                    var facilityStr = value.ToString();
                    // Parsing ignores case, so the enum name the getter wrote comes back as the
                    // same value.
                    DialogType = Enum.Parse<DisplaySuppressibleDialogType>(facilityStr, true);
                    break;
                case DisplaySuppressibleDialogDataElem.DoNotShow:
                    DoNotShow = ToBool(value, dataType);
                    break;
                default:
                    base.Set(dataType, value);
                    break;
            }
        }
    }
}
