using System.Collections.ObjectModel;
using AutoLoL.Entities;
using AutoLoL.Logic.Repositories;

namespace AutoLoL.Logic.Factories
{
    /// <summary>
    /// Hands every call to the repository set with SetRepository.
    /// </summary>
    public class ItemFactory : IItemRepository
    {
        /// <summary>
        /// The one shared instance; the private constructor keeps any other from being made.
        /// </summary>
        public static readonly ItemFactory Instance = new ItemFactory();

        /// <summary>
        /// SetRepository must run before any other call; until then every call throws a
        /// NullReferenceException.
        /// </summary>
        private IItemRepository _repository;

        private ItemFactory()
        {
        }

        public void SetRepository(IItemRepository repository)
        {
            _repository = repository;
        }

        public Item GetByItemId(int itemId)
        {
            return _repository.GetByItemId(itemId);
        }

        public ReadOnlyCollection<Item> GetAll()
        {
            return _repository.GetAll();
        }
    }
}
