/*
 * Edits a nested value as a tree of ObjectElement nodes inside a dialog and returns it as a
 * serialized string. OnDialogOpened reads the "String" and "RootObjectType" parameters,
 * deserializes the string as an ObjectArray and builds the tree through CreateRootNode and ToTree,
 * with Elements holding the single root. Each node reports its edits through a callback shared by
 * the whole tree, which re-evaluates whether Complete may run. Complete walks the tree back into
 * plain values or object arrays with FromTree, serializes the result and closes the dialog with it
 * under the "String" key.
 */
namespace ORiN3.Configurator.ViewModel.ObjectConfiguration.ViewModels;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.ORiN3s.ValueSerialization;
using Design.ORiN3.Configurator.ViewModel.ObjectConfiguration;
using Prism.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

public partial class ORiN3ObjectEditorDialogViewModel : ObservableObject, IDialogAware
{
    public enum ObjectType
    {
        Value,
        Array,
    }

    public partial class ObjectElement : ObservableObject
    {
        /// <summary>
        /// Callback shared by every node of one tree; it runs after each change so the owner can
        /// re-evaluate its commands.
        /// </summary>
        private readonly Action _onPropertyChanged;
        private readonly ObjectElement? _parent;
        private readonly bool _canChangeObjectType;
        private readonly IObjectValueSerializer _objectValueSerializer;
        private readonly IObjectValueDeserializer _objectValueDeserializer;

        public ObjectElement(
            IObjectValueSerializer objectValueSerializer,
            IObjectValueDeserializer objectValueDeserializer,
            Action onPropertyChanged,
            ObjectElement? parent = null,
            bool canChangeObjectType = true)
        {
            _onPropertyChanged = onPropertyChanged;
            _parent = parent;
            _canChangeObjectType = canChangeObjectType;
            // New nodes start as Int32 "0", and ObjectType stays at its default Value, the enum's
            // zero member.
            _valueType = ORiN3ValueType.Int32;
            _value = "0";
            _objectValueSerializer = objectValueSerializer;
            _objectValueDeserializer = objectValueDeserializer;

            ObjectTypes = new ObjectType[]
            {
                ObjectType.Array,
                ObjectType.Value,
            };

            // Lists the enum's members in order of their DisplayAttribute.Order, with members
            // lacking the attribute placed last; OrderBy is stable, so ties keep declaration
            // order.
            ValueTypes = new ObservableCollection<ORiN3ValueType>(
                typeof(ORiN3ValueType)
                    .GetFields(BindingFlags.Public | BindingFlags.Static)
                    .OrderBy(f => f.GetCustomAttribute<DisplayAttribute>()?.Order ?? int.MaxValue)
                    .Select(f => (ORiN3ValueType?)f.GetValue(null) ?? default(ORiN3ValueType)));

            Children = new ObservableCollection<ObjectElement>();
        }

        [ObservableProperty]
        private ObjectType _objectType;

        partial void OnObjectTypeChanged(ObjectType value)
        {
            // Switching to Value drops all children and resets to Int32 "0", so turning an array back
            // into a value loses its subtree; switching to Array keeps the old Value and ValueType
            // unused.
            if (value == ObjectType.Value)
            {
                ValueType = ORiN3ValueType.Int32;
                Value = "0";
                Children.Clear();
            }

            OnPropertyChanged();
        }


        [ObservableProperty]
        private ORiN3ValueType _valueType;

        partial void OnValueTypeChanged(ORiN3ValueType value)
        {
            // Clears the text only when it no longer parses as the new type, so "0" survives a
            // switch to any type that accepts it.
            if (ValueIsValid == false)
            {
                Value = string.Empty;
            }

            OnPropertyChanged();
        }


        [ObservableProperty]
        private string _value;

        partial void OnValueChanged(string value)
        {
            OnPropertyChanged();
        }


        /// <summary>
        /// Counts the siblings that come before this node in the parent's list, compared by
        /// reference; the third child gives 2, and a root with no parent gives 0.
        /// </summary>
        public int Index => _parent?.Children?
            .TakeWhile(it => it != this)?
            .Count() ?? 0;

        public bool IsValue => ObjectType == ObjectType.Value;

        public bool IsArray => !IsValue;

        public bool CanAdd => ObjectType == ObjectType.Array;

        public bool NotNull => ValueType != ORiN3ValueType.Null;

        public bool CanChangeObjectType => _canChangeObjectType;

        public bool ValueIsValid
        {
            get
            {
                // Validity means the deserializer can parse the text as the current ValueType; the
                // parsed object is discarded.
                return _objectValueDeserializer.TryToObject(ValueType, Value, out _);
            }
        }

        public string Summary
        {
            get
            {
                // A value node reads like "5 (Int32)", and any array node reads "(Array)" whatever
                // its contents.
                return ObjectType switch
                {
                    ObjectType.Value => $"{Value} ({ValueType})",
                    _ => $"(Array)",
                };
            }
        }

        public ObjectType[] ObjectTypes { get; }

        public ObservableCollection<ORiN3ValueType> ValueTypes { get; }

        public ObservableCollection<ObjectElement> Children { get; }

        public void Refresh()
        {
            OnPropertyChanged();
        }

        /// <summary>
        /// The computed properties have no backing fields, so each one is re-announced after any
        /// change, and then the shared callback lets the dialog refresh Complete.
        /// </summary>
        private void OnPropertyChanged()
        {
            OnPropertyChanged(nameof(IsValue));
            OnPropertyChanged(nameof(IsArray));
            OnPropertyChanged(nameof(NotNull));
            OnPropertyChanged(nameof(ValueIsValid));
            OnPropertyChanged(nameof(Summary));
            OnPropertyChanged(nameof(CanAdd));
            _onPropertyChanged();
        }

        [RelayCommand]
        private void AddChild()
        {
            // The child shares this node's serializers and callback and takes this node as parent,
            // so its Index and Remove work against this node's Children.
            Children.Add(new ObjectElement(_objectValueSerializer, _objectValueDeserializer, _onPropertyChanged, this));
            OnPropertyChanged();
        }

        public void Remove()
        {
            // A root has no parent, so nothing is removed for it; the callback still runs so
            // Complete is re-evaluated after a removal.
            _parent?.Children?.Remove(this);
            OnPropertyChanged();
        }

        public override string ToString()
        {
            return Summary;
        }
    }

    private readonly IObjectValueSerializer _objectValueSerializer;
    private readonly IObjectValueDeserializer _objectValueDeserializer;

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(RemoveCommand))]
    private ObjectElement _selectedElement;

    public ORiN3ObjectEditorDialogViewModel(
        IObjectValueSerializer objectValueSerializer,
        IObjectValueDeserializer objectValueDeserializer)
    {
        _objectValueSerializer = objectValueSerializer;
        _objectValueDeserializer = objectValueDeserializer;
        RequestClose = _ => { };
        Title = string.Empty;
        Elements = new ObservableCollection<ObjectElement>();
    }

    public event Action<IDialogResult> RequestClose;

    public string Title { get; set; }

    public ObservableCollection<ObjectElement> Elements { get; }

    /// <summary>
    /// Single throws unless exactly one root exists, so Root can only be read after OnDialogOpened
    /// has built the tree.
    /// </summary>
    private ObjectElement Root => Elements.Single();

    [RelayCommand(CanExecute = nameof(CanRemove))]
    private void Remove()
    {
        SelectedElement.Remove();
    }

    private bool CanRemove()
    {
        // The root can never be removed, leaving the tree with its one root for Root and FromTree.
        return SelectedElement is not null && SelectedElement != Root;
    }

    [RelayCommand(CanExecute = nameof(CanComplete))]
    private void Complete()
    {
        // treeを順に探索し、各要素のValueとTypeでObject配列に変換する
        var obj = FromTree();

        // An array result is serialized directly, while a single value is passed to
        // FromObjectToObjectArray, so both root shapes come back under the same "String" key.
        var result = new DialogResult(
            ButtonResult.OK,
            new DialogParameters
            {
                { "String", obj is object[] arr
                    ? _objectValueSerializer.FromObject(arr).Value
                    : _objectValueSerializer.FromObjectToObjectArray(obj).Value },
            });

        RequestClose?.Invoke(result);
    }

    private bool CanComplete()
    {
        // The Any check keeps Root from being read while Elements is still empty; an empty tree
        // can't complete.
        if (Elements.Any())
        {
            // Only value nodes are checked, since array nodes carry no text of their own; an array
            // with no children passes.
            return GetAllObjectElements()
                .Where(it => it.IsValue)
                .All(it => it.ValueIsValid);
        }
        return false;
    }

    [RelayCommand]
    private void Cancel()
    {
        RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel, new DialogParameters { }));
    }

    public bool CanCloseDialog() => true;


    public void OnDialogClosed()
    {
    }

    public void OnDialogOpened(IDialogParameters parameters)
    {
        var json = parameters.GetValue<string>("String");
        var objectType = parameters.GetValue<ObjectEditorDialogRootObjectType>("RootObjectType");

        // Titleを設定する
        Title = objectType switch
        {
            ObjectEditorDialogRootObjectType.ValueCollection => Properties.Resources.DisplayName_ObjectEditor,
            ObjectEditorDialogRootObjectType.Collection => Properties.Resources.DisplayName_ObjectArrayEditor,
            _ => throw new NotImplementedException(),
        };
        OnPropertyChanged(nameof(Title));


        // The fallback root depends on the mode: a ValueCollection starts as the single value 0, a
        // Collection as an empty array.
        object emptyArray = objectType switch
        {
            ObjectEditorDialogRootObjectType.ValueCollection => 0,
            ObjectEditorDialogRootObjectType.Collection => Array.Empty<object>(),
            _ => throw new NotImplementedException(),
        };
        // Only a ValueCollection root may switch between value and array; a Collection root built
        // here as an array stays an array.
        var canChangeRootObjectType = objectType == ObjectEditorDialogRootObjectType.ValueCollection;
        if (string.IsNullOrEmpty(json) == false)
        {
            try
            {
                var obj = _objectValueDeserializer.ToObject(ORiN3ValueType.ObjectArray, json);
                CreateRootNode(obj, canChangeRootObjectType);
            }
            catch
            {
                // Any failure while deserializing or building the tree falls back to the empty
                // root instead of failing the dialog.
                CreateRootNode(emptyArray, canChangeRootObjectType);
            }
        }
        else
        {
            CreateRootNode(emptyArray, canChangeRootObjectType);
        }

        SelectedElement = Root;
        // Refresh runs once the whole tree exists, pushing the root's computed properties to the
        // view and, through the shared callback, re-evaluating Complete.
        SelectedElement.Refresh();

        OnPropertyChanged(nameof(CanComplete));
    }

    private void OnPropertyChanged()
    {
        // Passed to every node as the shared callback, so any edit in the tree re-runs
        // CanComplete.
        CompleteCommand.NotifyCanExecuteChanged();
    }

    private IEnumerable<ObjectElement> GetAllObjectElements()
    {
        return GetAllObjectElements(Root);
    }

    private static IEnumerable<ObjectElement> GetAllObjectElements(ObjectElement element)
    {
        // Yields the tree depth-first in pre-order and lazily: for a root holding [a, [b]] the
        // order is root, a, the inner array, b.
        yield return element;

        foreach (var child in element.Children)
        {
            foreach (var item in GetAllObjectElements(child))
            {
                yield return item;
            }
        }
    }

    private void CreateRootNode(object obj, bool canChangeRootObjectType)
    {
        // Clearing first keeps Elements at one root, which Root's Single requires.
        Elements.Clear();
        // The serializer reports ObjectArray only for arrays, so that result is what selects the
        // array branch and makes the object[] cast below hold; any other type becomes a single
        // value root.
        var serialized = _objectValueSerializer.FromObject(obj);
        if (serialized.Type == ORiN3ValueType.ObjectArray)
        {
            var rootNode = new ObjectElement(_objectValueSerializer, _objectValueDeserializer, OnPropertyChanged, canChangeObjectType: canChangeRootObjectType)
            {
                ObjectType = ObjectType.Array,
            };
            Elements.Add(rootNode);
            ToTree(rootNode, (object[])obj);
        }
        else
        {
            // Setting ObjectType to Value first resets to Int32 "0"; the later ValueType and Value
            // assignments then overwrite that, in this order.
            Elements.Add(new ObjectElement(_objectValueSerializer, _objectValueDeserializer, OnPropertyChanged, canChangeObjectType: true)
            {
                ObjectType = ObjectType.Value,
                ValueType = serialized.Type,
                Value = serialized.Value,
            });
        }
    }

    private void ToTree(ObjectElement element, object[] obj)
    {
        foreach (var item in obj)
        {
            // Each item is classified by the type the serializer reports for it, which decides
            // between a nested array node and a value node.
            var serialized = _objectValueSerializer.FromObject(item);
            // ObjectArray again marks a nested array, which is recursed into with this element
            // as parent.
            if (serialized.Type == ORiN3ValueType.ObjectArray)
            {
                // array
                var child = new ObjectElement(_objectValueSerializer, _objectValueDeserializer, OnPropertyChanged, element)
                {
                    ObjectType = ObjectType.Array,
                };
                element.Children.Add(child);
                ToTree(child, (object[])item);
            }
            else
            {
                // value type
                element.Children.Add(new ObjectElement(_objectValueSerializer, _objectValueDeserializer, OnPropertyChanged, element)
                {
                    ObjectType = ObjectType.Value,
                    ValueType = serialized.Type,
                    Value = serialized.Value,
                });
            }
        }
    }

    private object FromTree()
    {
        return FromTree(Root);
    }

    /// <summary>
    /// A value root yields one deserialized object; an array node yields an object[] in child
    /// order, nesting an object[] for each array child, and an empty array yields an empty
    /// object[].
    /// </summary>
    private object FromTree(ObjectElement element)
    {
        if (element.IsValue)
        {
            return _objectValueDeserializer.ToObject(element.ValueType, element.Value);
        }
        else
        {
            var list = new List<object>();
            foreach (var child in element.Children)
            {
                if (child.ObjectType == ObjectType.Array)
                {
                    list.Add(FromTree(child));
                }
                else
                {
                    // Value children are deserialized inline with their own ValueType and text,
                    // the same conversion a value root gets.
                    list.Add(_objectValueDeserializer.ToObject(child.ValueType, child.Value));
                }
            }
            return list.ToArray();
        }
    }
}
