using System.Windows.Input;
using ALROLIO.UI.Common;
using Xunit;

namespace ALROLIO.UI.Tests
{
    public class DelegateCommandTests
    {
        [Fact]
        public void CanExecute_FollowsThePredicate_AndRaiseCanExecuteChangedNotifies()
        {
            var allowed = false;
            var executed = 0;
            ICommand command = new DelegateCommand(() => executed++, () => allowed);
            var changed = 0;
            command.CanExecuteChanged += (s, e) => changed++;

            Assert.False(command.CanExecute(null));
            allowed = true;
            ((DelegateCommand)command).RaiseCanExecuteChanged();
            Assert.Equal(1, changed);
            Assert.True(command.CanExecute(null));
            command.Execute(null);
            Assert.Equal(1, executed);
        }

        [Fact]
        public void GenericCommand_PassesTheParameter_AndNullAsDefault()
        {
            int? seen = null;
            ICommand command = new DelegateCommand<int>(p => seen = p, p => p > 0);
            var changed = 0;
            command.CanExecuteChanged += (s, e) => changed++;

            Assert.True(command.CanExecute(2));
            Assert.False(command.CanExecute(null));
            command.Execute(3);
            ((DelegateCommand<int>)command).RaiseCanExecuteChanged();

            Assert.Equal(3, seen);
            Assert.Equal(1, changed);
        }
    }
}
