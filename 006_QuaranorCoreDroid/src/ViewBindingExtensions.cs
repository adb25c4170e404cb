using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Reactive.Linq;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;

namespace Quaranor.Core.Droid
{
    /// <summary>
    /// Bindings the screens share that ReactiveUI has no one-line form for.
    /// </summary>
    public static class ViewBindingExtensions
    {
        /// <summary>
        /// Shows a moment in the text view as the local short date and time, or nothing while it
        /// is null.
        /// </summary>
        public static IDisposable OneDateTimeOffsetStringBind<TView, TViewModel>(this TView view, TViewModel viewModel,
            Expression<Func<TViewModel, DateTimeOffset?>> viewModelProperty, Expression<Func<TView, TextView>> viewProperty)
            where TView : class, IViewFor<TViewModel>
            where TViewModel : class
        {
            var textView = viewProperty.Compile();
            return viewModel.WhenAnyValue(viewModelProperty)
                .Subscribe(moment => textView(view).Text = moment?.ToLocalTime().ToString("g") ?? string.Empty);
        }

        /// <summary>
        /// Rebinds the recycler's rows whenever the list changes.
        /// </summary>
        public static IDisposable BindList<TView, TViewModel, TItem>(this TView view, TViewModel viewModel,
            Expression<Func<TViewModel, ReadOnlyObservableCollection<TItem>>> list, RecyclerView recyclerView)
            where TView : class, IViewFor<TViewModel>
            where TViewModel : class
        {
            return viewModel.WhenAnyValue(list)
                .Select(items => items.ToObservableChangeSet<ReadOnlyObservableCollection<TItem>, TItem>())
                .Switch()
                .Subscribe(_ => recyclerView.GetAdapter()?.NotifyDataSetChanged());
        }
    }
}
