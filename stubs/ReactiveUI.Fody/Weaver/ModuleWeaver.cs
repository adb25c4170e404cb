// Stand-in for the weaver inside the ReactiveUI.Fody package (not usable here).
// For every property of the module being built:
//   [Reactive] auto-property with a setter: the setter becomes
//       this.RaiseAndSetIfChanged(ref <Name>k__BackingField, value, "Name");
//   [ObservableAsProperty] get-only auto-property: a field
//       private ObservableAsPropertyHelper<T> $Name;
//     is added (ToPropertyEx stores the helper there) and the getter becomes
//       return $Name != null ? $Name.Value : <Name>k__BackingField;
//     (so before ToPropertyEx ran it gives the initializer's value, or default(T)).
using System.Collections.Generic;
using System.Linq;
using Fody;
using Mono.Cecil;
using Mono.Cecil.Cil;
using Mono.Cecil.Rocks;

public class ModuleWeaver : BaseModuleWeaver
{
    const string ReactiveAttributeName = "ReactiveUI.Fody.Helpers.ReactiveAttribute";
    const string ObservableAsPropertyAttributeName = "ReactiveUI.Fody.Helpers.ObservableAsPropertyAttribute";

    MethodReference _raiseAndSetIfChanged;   // IReactiveObjectExtensions.RaiseAndSetIfChanged<TObj, TRet>
    TypeReference _helperType;               // ObservableAsPropertyHelper<T>
    MethodReference _helperValueGetter;      // ObservableAsPropertyHelper<T>.get_Value

    public override IEnumerable<string> GetAssembliesForScanning()
    {
        yield return "ReactiveUI";
    }

    // The helpers assembly is needed at run time (ToPropertyEx).
    public override bool ShouldCleanReference => false;

    public override void Execute()
    {
        foreach (var type in ModuleDefinition.GetTypes().ToList())
        {
            foreach (var property in type.Properties)
            {
                if (HasAttribute(property, ReactiveAttributeName))
                    WeaveReactive(type, property);
                else if (HasAttribute(property, ObservableAsPropertyAttributeName))
                    WeaveObservableAsProperty(type, property);
            }
        }
    }

    static bool HasAttribute(PropertyDefinition property, string fullName) =>
        property.CustomAttributes.Any(a => a.AttributeType.FullName == fullName);

    FieldDefinition AutoPropertyBackingField(TypeDefinition type, PropertyDefinition property, string attribute)
    {
        var field = type.Fields.FirstOrDefault(f => f.Name == "<" + property.Name + ">k__BackingField");
        if (field == null || property.GetMethod == null || property.HasParameters)
        {
            WriteError($"[{attribute}] {type.FullName}.{property.Name}: only auto-properties are supported.", property.GetMethod ?? property.SetMethod);
            return null;
        }
        return field;
    }

    void WeaveReactive(TypeDefinition type, PropertyDefinition property)
    {
        var backingField = AutoPropertyBackingField(type, property, "Reactive");
        if (backingField == null) return;
        if (property.SetMethod == null)
        {
            WriteError($"[Reactive] {type.FullName}.{property.Name}: the property needs a setter (private is fine).", property.GetMethod);
            return;
        }
        if (property.SetMethod.IsStatic)
        {
            WriteError($"[Reactive] {type.FullName}.{property.Name}: static properties are not supported.", property.SetMethod);
            return;
        }

        if (_raiseAndSetIfChanged == null)
        {
            var extensions = FindTypeDefinition("ReactiveUI.IReactiveObjectExtensions");
            _raiseAndSetIfChanged = ModuleDefinition.ImportReference(
                extensions.Methods.Single(m => m.Name == "RaiseAndSetIfChanged" && m.GenericParameters.Count == 2 && m.Parameters.Count == 4));
        }

        var selfType = SelfType(type);
        var raise = new GenericInstanceMethod(_raiseAndSetIfChanged);
        raise.GenericArguments.Add(selfType);
        raise.GenericArguments.Add(property.PropertyType);

        var setter = property.SetMethod;
        setter.Body.Instructions.Clear();
        setter.Body.Variables.Clear();
        setter.Body.ExceptionHandlers.Clear();
        var il = setter.Body.GetILProcessor();
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(OpCodes.Ldflda, FieldOf(backingField, selfType));
        il.Emit(OpCodes.Ldarg_1);
        il.Emit(OpCodes.Ldstr, property.Name);
        il.Emit(OpCodes.Call, raise);
        il.Emit(OpCodes.Pop);
        il.Emit(OpCodes.Ret);
        setter.Body.InitLocals = false;
    }

    void WeaveObservableAsProperty(TypeDefinition type, PropertyDefinition property)
    {
        var backingField = AutoPropertyBackingField(type, property, "ObservableAsProperty");
        if (backingField == null) return;
        if (property.GetMethod.IsStatic)
        {
            WriteError($"[ObservableAsProperty] {type.FullName}.{property.Name}: static properties are not supported.", property.GetMethod);
            return;
        }

        if (_helperType == null)
        {
            var helper = FindTypeDefinition("ReactiveUI.ObservableAsPropertyHelper`1");
            _helperType = ModuleDefinition.ImportReference(helper);
            _helperValueGetter = ModuleDefinition.ImportReference(helper.Properties.Single(p => p.Name == "Value").GetMethod);
        }

        var helperOfT = _helperType.MakeGenericInstanceType(property.PropertyType);
        var helperField = new FieldDefinition("$" + property.Name, FieldAttributes.Private, helperOfT);
        type.Fields.Add(helperField);

        var valueGetter = new MethodReference(_helperValueGetter.Name, _helperValueGetter.ReturnType, helperOfT)
        {
            HasThis = _helperValueGetter.HasThis,
            ExplicitThis = _helperValueGetter.ExplicitThis,
            CallingConvention = _helperValueGetter.CallingConvention,
        };

        var selfType = SelfType(type);
        var getter = property.GetMethod;
        getter.Body.Instructions.Clear();
        getter.Body.Variables.Clear();
        getter.Body.ExceptionHandlers.Clear();
        var il = getter.Body.GetILProcessor();
        var hasHelper = il.Create(OpCodes.Callvirt, valueGetter);
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(OpCodes.Ldfld, FieldOf(helperField, selfType));
        il.Emit(OpCodes.Dup);
        il.Emit(OpCodes.Brtrue_S, hasHelper);
        il.Emit(OpCodes.Pop);
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(OpCodes.Ldfld, FieldOf(backingField, selfType));
        il.Emit(OpCodes.Ret);
        il.Append(hasHelper);
        il.Emit(OpCodes.Ret);
        getter.Body.InitLocals = false;
    }

    // The type as seen from inside itself: Foo, or Foo<T> for generic types.
    static TypeReference SelfType(TypeDefinition type) =>
        type.HasGenericParameters ? type.MakeGenericInstanceType(type.GenericParameters.ToArray()) : (TypeReference)type;

    static FieldReference FieldOf(FieldDefinition field, TypeReference selfType) =>
        selfType is GenericInstanceType ? new FieldReference(field.Name, field.FieldType, selfType) : (FieldReference)field;
}
