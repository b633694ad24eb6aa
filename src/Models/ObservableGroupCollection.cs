/*
 * Wraps one LINQ group as an observable collection of its items and also exposes the group's key,
 * for grouped list binding.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace Zalvidex.Mobile.Models
{
    public class ObservableGroupCollection<S, T> : ObservableCollection<T>
    {
        public ObservableGroupCollection(IGrouping<S, T> group) : base(group)
        {
            Key = group.Key;
        }

        public S Key { get; }
    }
}
