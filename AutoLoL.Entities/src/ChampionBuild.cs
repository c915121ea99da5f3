using System;

namespace AutoLoL.Entities {
    public class ChampionBuild {
        public ChampionBuild() {
            Items = new Item[6];
            SummonerSpells = new SummonerSpell[2];
        }

        /// <summary>
        /// Guid.Empty until the build is saved for the first time.
        /// </summary>
        public Guid ChampionBuildId { get; set; }
        public string Title { get; set; }
        public Champion Champion { get; set; }
        public MasteryBuild MasteryBuild { get; set; }
        public Item[] Items { get; set; }
        public SummonerSpell[] SummonerSpells { get; set; }

        /// <summary>
        /// The guide in BBCode.
        /// </summary>
        public string Guide { get; set; }
    }
}
