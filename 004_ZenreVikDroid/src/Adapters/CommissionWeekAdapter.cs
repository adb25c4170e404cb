/*
 * List adapter for commission weeks. Regular rows are created and initialized by delegates handed
 * to the base class, while drop-down rows come from a separate pair of delegates kept here.
 */
using Android.Views;
using ZenreVik.Core.ViewModels;
using ReactiveUI;
using System;
using System.Collections.ObjectModel;
using Quaranor.Core.Droid.Adapters;

namespace ZenreVik.Droid.Adapters
{
    public class CommissionWeekAdapter : ReactiveListAdapterReadOnlyObservableCollection<CommissionWeekItemViewModel>
    {
        readonly Func<CommissionWeekItemViewModel, ViewGroup, View> _dropdownViewCreator;
        readonly Action<CommissionWeekItemViewModel, View> _dropdownViewInitializer;

        public CommissionWeekAdapter(
            ReadOnlyObservableCollection<CommissionWeekItemViewModel> backingList,
            Func<CommissionWeekItemViewModel, ViewGroup, View> viewCreator,
            Func<CommissionWeekItemViewModel, ViewGroup, View> dropdownViewCreator,
            Action<CommissionWeekItemViewModel, View> viewInitializer = null,
            Action<CommissionWeekItemViewModel, View> dropdownViewInitializer = null)
            : base(backingList, viewCreator, viewInitializer)
        {
            _dropdownViewCreator = dropdownViewCreator;
            _dropdownViewInitializer = dropdownViewInitializer;
        }

        /// <summary>
        /// Reuses convertView when one is given and creates a view only when it is null. It then
        /// attaches the model to the view's host if that host is an IViewFor of this item type, and
        /// finally runs the optional initializer, so a recycled view is always rebound to the
        /// current position's model.
        /// </summary>
        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView;

            var model = this[position];
            if (view == null)
                view = _dropdownViewCreator(model, parent);

            if (view.GetViewHost() is IViewFor<CommissionWeekItemViewModel> castedViewHost)
                castedViewHost.ViewModel = model;

            _dropdownViewInitializer?.Invoke(model, view);

            return view;
        }
    }
}
