// Stand-in for Prism.Forms (not served): delegate commands.
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Input;

namespace Prism.Commands
{
    public abstract class DelegateCommandBase : ICommand
    {
        public event EventHandler CanExecuteChanged;

        public abstract bool CanExecute(object parameter);

        public abstract void Execute(object parameter);

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Re-evaluates can-execute whenever the observed property of its owner changes.
        /// </summary>
        protected void Observe<T>(Expression<Func<T>> propertyExpression)
        {
            // Only a single property read on its owner is followed here, while Prism's
            // ObservesProperty also follows each object along a longer property path.
            var member = (MemberExpression)propertyExpression.Body;
            var owner = (INotifyPropertyChanged)Expression.Lambda(member.Expression).Compile().DynamicInvoke();
            owner.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == member.Member.Name)
                {
                    RaiseCanExecuteChanged();
                }
            };
        }
    }

    public class DelegateCommand : DelegateCommandBase
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        /// <summary>
        /// A null execute action is accepted here and fails only when run, while Prism's
        /// constructor throws ArgumentNullException.
        /// </summary>
        public DelegateCommand(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute ?? (() => true);
        }

        public override bool CanExecute(object parameter) => _canExecute();

        public override void Execute(object parameter) => _execute();

        public DelegateCommand ObservesProperty<T>(Expression<Func<T>> propertyExpression)
        {
            Observe(propertyExpression);
            return this;
        }
    }

    public class DelegateCommand<T> : DelegateCommandBase
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute ?? (_ => true);
        }

        public override bool CanExecute(object parameter) => _canExecute((T)parameter);

        public override void Execute(object parameter) => _execute((T)parameter);
    }
}
