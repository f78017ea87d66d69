// Stands in for Prism.Mvvm.ViewModelLocationProvider (Prism 7.2): finds a view's view model type,
// first from the registrations (by the view's full type name), else by convention
// (X.Views.FooPage -> X.ViewModels.FooPageViewModel, X.Views.FooView -> X.ViewModels.FooViewModel,
// in the view's assembly), and builds it with the factory the application sets.
using System;
using System.Collections.Concurrent;

namespace Prism.Mvvm
{
    public static class ViewModelLocationProvider
    {
        private static readonly ConcurrentDictionary<string, Type> ViewModelTypes = new ConcurrentDictionary<string, Type>();

        private static Func<object, Type, object> _viewModelFactory = (view, type) => Activator.CreateInstance(type);

        public static void Register(string viewTypeName, Type viewModelType)
        {
            ViewModelTypes[viewTypeName] = viewModelType;
        }

        internal static void SetDefaultViewModelFactory(Func<object, Type, object> viewModelFactory)
        {
            _viewModelFactory = viewModelFactory;
        }

        /// <summary>Gives the view its view model through setBindingContext; nothing when none is found.</summary>
        internal static void AutoWireViewModelChanged(object view, Action<object, object> setBindingContext)
        {
            var viewModelType = GetViewModelType(view.GetType());
            if (viewModelType == null)
            {
                return;
            }

            setBindingContext(view, _viewModelFactory(view, viewModelType));
        }

        private static Type GetViewModelType(Type viewType)
        {
            if (ViewModelTypes.TryGetValue(viewType.ToString(), out var registered))
            {
                return registered;
            }

            var viewName = viewType.FullName;
            if (viewName == null)
            {
                return null;
            }

            viewName = viewName.Replace(".Views.", ".ViewModels.");
            var suffix = viewName.EndsWith("View") ? "Model" : "ViewModel";
            return viewType.Assembly.GetType(viewName + suffix);
        }
    }
}
