using System;
using System.Collections.ObjectModel;
using AutoLoL.Entities;
using AutoLoL.Logic.Repositories;

namespace AutoLoL.Tests.Masteries
{
    /// <summary>
    /// A spell repository without spells (null): the real one loads WPF icons, which Mono cannot.
    /// </summary>
    public class NoSummonerSpells : ISummonerSpellRepository
    {
        public SummonerSpell GetByName(string name, IMasteryRepository masteryRepository)
        {
            throw new NotSupportedException();
        }

        public ReadOnlyCollection<SummonerSpell> GetAll(IMasteryRepository masteryRepository)
        {
            return null;
        }
    }
}
