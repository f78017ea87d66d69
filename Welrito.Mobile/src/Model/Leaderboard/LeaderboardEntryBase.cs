/*
 * Common bindable base for leaderboard rows, holding the tap command, a display scale of 1 that
 * subclasses may override, and a padding of 10 on the left and right.
 */
using System.Windows.Input;
using Prism.Mvvm;
using Xamarin.Forms;

namespace Welrito.Mobile.Model.Leaderboard
{
    public abstract class LeaderboardEntryBase : BindableBase, ILeaderboardEntry
    {
        public ICommand OnItemTappedCommand { get; }
        public virtual double Scale { get; } = 1;

        public Thickness Padding { get; set; } = new Thickness(10, 0, 10, 0);

        public LeaderboardEntryBase(ICommand onItemTappedCommand)
        {
            OnItemTappedCommand = onItemTappedCommand;
        }
    }
}
