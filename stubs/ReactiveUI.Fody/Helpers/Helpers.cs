// Stand-in for the ReactiveUI.Fody package (not usable here): the runtime part of
// ReactiveUI.Fody.Helpers. The attributes only mark properties; the in-solution weaver
// (stubs/ReactiveUI.Fody/Weaver) rewrites them at build time:
//   [Reactive]             auto-property setter -> this.RaiseAndSetIfChanged(ref backingField, value, "Name")
//   [ObservableAsProperty] get-only auto-property getter -> value of the added
//                          ObservableAsPropertyHelper<T> field "$Name" (filled by ToPropertyEx);
//                          until then, the property's own backing field (initializer or default).
using System;
using System.Linq.Expressions;
using System.Reactive.Concurrency;
using System.Reflection;
using ReactiveUI;

namespace ReactiveUI.Fody.Helpers
{
    /// <summary>Makes an auto-property's setter raise ReactiveUI change notifications (woven).</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ReactiveAttribute : Attribute
    {
    }

    /// <summary>Makes a get-only auto-property return the value of the helper set by <see cref="ObservableAsPropertyExtensions.ToPropertyEx{TObj, TRet}"/> (woven).</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ObservableAsPropertyAttribute : Attribute
    {
    }

    public static class ObservableAsPropertyExtensions
    {
        /// <summary>
        /// Creates an <see cref="ObservableAsPropertyHelper{T}"/> for the given [ObservableAsProperty]
        /// property (ReactiveUI's ToProperty) and stores it in the "$Name" field the weaver added.
        /// </summary>
        public static ObservableAsPropertyHelper<TRet> ToPropertyEx<TObj, TRet>(
            this IObservable<TRet> item,
            TObj source,
            Expression<Func<TObj, TRet>> property,
            TRet initialValue = default,
            bool deferSubscription = false,
            IScheduler scheduler = null)
            where TObj : ReactiveObject
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (property == null) throw new ArgumentNullException(nameof(property));

            Expression body = property.Body;
            while (body is UnaryExpression unary && (unary.NodeType == ExpressionType.Convert || unary.NodeType == ExpressionType.ConvertChecked))
                body = unary.Operand;
            var propertyInfo = (body as MemberExpression)?.Member as PropertyInfo
                ?? throw new ArgumentException("Expression must be a property access, like x => x.Prop.", nameof(property));

            var fieldName = "$" + propertyInfo.Name;
            var field = propertyInfo.DeclaringType.GetField(fieldName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (field == null || field.FieldType != typeof(ObservableAsPropertyHelper<TRet>))
                throw new InvalidOperationException(
                    $"{propertyInfo.DeclaringType}.{propertyInfo.Name} has no woven field '{fieldName}': mark it [ObservableAsProperty] " +
                    "and import stubs/ReactiveUI.Fody/ReactiveUI.Fody.props in its project.");

            var result = item.ToProperty(source, property, initialValue, deferSubscription, scheduler);
            field.SetValue(source, result);
            return result;
        }
    }
}
