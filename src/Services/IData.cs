/*
 * A generic asynchronous store: add, update or delete items by string id, fetch one item, or fetch
 * all with an optional forced refresh.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zalvidex.Mobile.Services
{
    public interface IData<T>
    {
        Task<bool> AddItemAsync(T item);
        Task<bool> UpdateItemAsync(T item);
        Task<bool> DeleteItemAsync(string id);
        Task<T> GetItemAsync(string id);
        Task<IEnumerable<T>> GetItemsAsync(bool forceRefresh = false);
    }
}
