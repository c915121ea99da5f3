using System.Collections.ObjectModel;
using AutoLoL.Entities;

namespace AutoLoL.Logic.Repositories
{
    /// <summary>
    /// The mastery repository links each spell to the mastery that improves it.
    /// </summary>
    public interface ISummonerSpellRepository
    {
        SummonerSpell GetByName(string name, IMasteryRepository masteryRepository);
        ReadOnlyCollection<SummonerSpell> GetAll(IMasteryRepository masteryRepository);
    }
}
