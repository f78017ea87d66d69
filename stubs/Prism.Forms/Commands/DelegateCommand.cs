// Stands in for Prism.Commands.DelegateCommand (Prism.Core 7.2): an ICommand over an action and an
// optional can-execute function; ObservesProperty re-evaluates CanExecute when a property changes.
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Input;

namespace Prism.Commands
{
    public abstract class DelegateCommandBase : ICommand
    {
        public event EventHandler CanExecuteChanged;

        public void RaiseCanExecuteChanged()
        {
            // Handlers run on the thread that calls this method. Prism's command posts the event
            // to the synchronization context it was created on.
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        bool ICommand.CanExecute(object parameter)
        {
            return CanExecute(parameter);
        }

        void ICommand.Execute(object parameter)
        {
            Execute(parameter);
        }

        protected abstract bool CanExecute(object parameter);

        protected abstract void Execute(object parameter);

        /// <summary>
        /// Watches the property of the expression (() => Owner.Property, or () => Property on this
        /// view model) on its owner's PropertyChanged.
        /// </summary>
        protected void ObservesPropertyInternal<T>(Expression<Func<T>> propertyExpression)
        {
            if (!(propertyExpression.Body is MemberExpression member))
            {
                throw new ArgumentException("The expression must name a property.", nameof(propertyExpression));
            }

            // The owner is evaluated once, when this is called, so a later replacement of it is
            // not followed. Prism's observer follows chains such as () => A.B and re-subscribes
            // when an inner object changes.
            var owner = member.Expression == null ? null : Expression.Lambda(member.Expression).Compile().DynamicInvoke();
            if (owner is INotifyPropertyChanged notifying)
            {
                var name = member.Member.Name;
                notifying.PropertyChanged += (sender, args) =>
                {
                    if (string.IsNullOrEmpty(args.PropertyName) || args.PropertyName == name)
                    {
                        RaiseCanExecuteChanged();
                    }
                };
            }
        }
    }

    public class DelegateCommand : DelegateCommandBase
    {
        private readonly Action _executeMethod;
        private readonly Func<bool> _canExecuteMethod;

        public DelegateCommand(Action executeMethod)
            : this(executeMethod, () => true)
        {
        }

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
        {
            _executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            _canExecuteMethod = canExecuteMethod ?? throw new ArgumentNullException(nameof(canExecuteMethod));
        }

        public void Execute()
        {
            _executeMethod();
        }

        public bool CanExecute()
        {
            return _canExecuteMethod();
        }

        public DelegateCommand ObservesProperty<T>(Expression<Func<T>> propertyExpression)
        {
            // Observing the same property twice adds a second handler here. Prism throws when a
            // property is already being observed.
            ObservesPropertyInternal(propertyExpression);
            return this;
        }

        protected override bool CanExecute(object parameter)
        {
            return CanExecute();
        }

        protected override void Execute(object parameter)
        {
            Execute();
        }
    }
}
