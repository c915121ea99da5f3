using System.Collections.ObjectModel;
using AutoLoL.Entities;

namespace AutoLoL.Logic.Repositories
{
    /// <summary>
    /// Implemented both by ItemFactory and by the repository it hands calls to.
    /// </summary>
    public interface IItemRepository
    {
        Item GetByItemId(int itemId);
        ReadOnlyCollection<Item> GetAll();
    }
}
