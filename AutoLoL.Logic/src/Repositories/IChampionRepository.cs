using System.Collections.ObjectModel;
using AutoLoL.Entities;

namespace AutoLoL.Logic.Repositories
{
    /// <summary>
    /// Implemented both by ChampionFactory and by the repository it hands calls to.
    /// </summary>
    public interface IChampionRepository
    {
        Champion GetByName(string championName);
        ReadOnlyCollection<Champion> GetAll();
        void SetSkins(Champion champion);
    }
}
