using System.Collections.ObjectModel;
using AutoLoL.Entities;
using AutoLoL.Logic.Repositories;

namespace AutoLoL.Logic.Factories
{
    /// <summary>
    /// Hands every call to the repository set with SetRepository.
    /// </summary>
    public class ChampionFactory : IChampionRepository
    {
        /// <summary>
        /// The one shared instance; the private constructor keeps any other from being made.
        /// </summary>
        public static readonly ChampionFactory Instance = new ChampionFactory();

        /// <summary>
        /// SetRepository must run before any other call; until then this is null and every call
        /// throws a NullReferenceException.
        /// </summary>
        private IChampionRepository _repository;

        private ChampionFactory()
        {
        }

        public void SetRepository(IChampionRepository repository)
        {
            _repository = repository;
        }

        public Champion GetByName(string championName)
        {
            return _repository.GetByName(championName);
        }

        public ReadOnlyCollection<Champion> GetAll()
        {
            return _repository.GetAll();
        }

        public void SetSkins(Champion champion)
        {
            _repository.SetSkins(champion);
        }
    }
}
