/*
 * Holds one editable parameter entry and calls the constructor's callback whenever its key, value
 * type or value changes. Choosing the Null type sets IsNull, which then blocks edits to Value.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace ORiN3.Configurator.ViewModel.ObjectEditor.ViewModels
{ 
    public partial class Parameter : ObservableObject
    {
        private readonly Action propertyChangedCallback;

        public Parameter(Action onPropertyChanged)
        {
            // The callback is stored before ValueType is set, because that assignment runs
            // OnValueTypeChanged, which calls it.
            propertyChangedCallback = onPropertyChanged;
            _key = string.Empty;
            ValueType = ORiN3ValueType.Unknown;
            HasError = true;
            _value = string.Empty;
        }

        private string _value;

        public string Value
        {
            get => _value;
            set
            {
                // While IsNull is set, the assignment is dropped; the callback also fires only
                // when SetProperty reports an actual change.
                if (!IsNull && SetProperty(ref _value, value))
                {
                    propertyChangedCallback();
                }
            }
        }
    }
}
