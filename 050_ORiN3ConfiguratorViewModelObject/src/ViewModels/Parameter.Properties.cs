using CommunityToolkit.Mvvm.ComponentModel;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace ORiN3.Configurator.ViewModel.ObjectEditor.ViewModels
{
    public partial class Parameter
    {
        /// <summary>
        /// Gets or sets <see cref="_key"/>
        /// </summary>
        [ObservableProperty]
        string _key;

        /// <summary>
        /// Gets or sets <see cref="_valueType"/>
        /// </summary>
        [ObservableProperty]
        ORiN3ValueType _valueType;

        /// <summary>
        /// Generated hook; it runs only when Key actually changes, so the callback is not fired for
        /// equal assignments.
        /// </summary>
        partial void OnKeyChanged(string value)
        {
            propertyChangedCallback();
        }

        /// <summary>
        /// The callback runs before IsORiN3Object and IsNull are updated, so a listener reading
        /// those flags inside it still sees the previous type.
        /// </summary>
        partial void OnValueTypeChanged(ORiN3ValueType value)
        {
            propertyChangedCallback();
            IsORiN3Object = ValueType == ORiN3ValueType.ObjectArray;
            // Setting IsNull here is what makes the Value setter start ignoring writes once the
            // type becomes Null.
            IsNull = ValueType == ORiN3ValueType.Null;
        }

        /// <summary>
        /// Gets or sets <see cref="_isORiN3Object"/>
        /// </summary>
        [ObservableProperty]
        bool _isORiN3Object;

        /// <summary>
        /// Gets or sets <see cref="_hasError"/>
        /// </summary>
        [ObservableProperty]
        bool _hasError;

        /// <summary>
        /// Gets or sets <see cref="_isNull"/>
        /// </summary>
        [ObservableProperty]
        bool _isNull;
    }
}
