using System.Collections.ObjectModel;
using AutoLoL.Entities;
using AutoLoL.Logic.Repositories;

namespace AutoLoL.Logic.Factories
{
    /// <summary>
    /// Hands every call to the repository set with SetRepository.
    /// </summary>
    public class SummonerSpellFactory : ISummonerSpellRepository
    {
        public static readonly SummonerSpellFactory Instance = new SummonerSpellFactory();

        /// <summary>
        /// SetRepository must run before any other call; until then every call throws a
        /// NullReferenceException.
        /// </summary>
        private ISummonerSpellRepository _repository;

        private SummonerSpellFactory()
        {
        }

        public void SetRepository(ISummonerSpellRepository repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// The mastery repository passes through unchanged; the spell repository links spells to
        /// its masteries.
        /// </summary>
        public SummonerSpell GetByName(string name, IMasteryRepository masteryRepository)
        {
            return _repository.GetByName(name, masteryRepository);
        }

        public ReadOnlyCollection<SummonerSpell> GetAll(IMasteryRepository masteryRepository)
        {
            return _repository.GetAll(masteryRepository);
        }
    }
}
