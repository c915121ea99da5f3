namespace AutoLoL.Logic.Parsers
{
    /// <summary>
    /// Inibin key hashes. A key is the hash of the lower-cased text "section*name": h = h * 65599 + c
    /// over its characters, in uint (e.g. "Info*IconSquare" gives 3606610482).
    /// </summary>
    public static class InibinKeys
    {
        /// <summary>
        /// The skins' textures: "MeshSkin*Texture", then "MeshSkin1*Texture" to "MeshSkin9*Texture".
        /// </summary>
        public static readonly uint[] CHARACTER_MODEL_DDS_PATH_KEYS = new uint[]
        {
            2640183547, 664710616, 4206390233, 3453102554, 2699814875,
            1946527196, 1193239517, 439951838, 3981631455, 3228343776
        };

        /// <summary>
        /// The skins' meshes: "MeshSkin*SimpleSkin", then "MeshSkin1*SimpleSkin" to
        /// "MeshSkin9*SimpleSkin".
        /// </summary>
        public static readonly uint[] CHARACTER_MODEL_SKN_PATH_KEYS = new uint[]
        {
            769344815, 306040338, 525951185, 745862032, 965772879,
            1185683726, 1405594573, 1625505420, 1845416267, 2065327114
        };

        /// <summary>
        /// The items an item is built from: "Data*RecipeItem1" to "Data*RecipeItem4".
        /// </summary>
        public static readonly uint[] ITEM_BUILT_FROM_KEYS = new uint[]
        {
            973644272, 973644273, 973644274, 973644275
        };

        /// <summary>
        /// The items an item builds into: "Data*BuildsInto1" to "Data*BuildsInto4". These names are
        /// assumed, not read from the game's files; the values are their hashes, computed with the
        /// function above.
        /// </summary>
        public static readonly uint[] ITEM_BUILDS_INTO_KEYS = new uint[]
        {
            3730677516, 3730677517, 3730677518, 3730677519
        };

        /// <summary>
        /// A mastery's description for each level: "SpellData*Level1Desc" to "SpellData*Level4Desc".
        /// These names are assumed, not read from the game's files; the values are their hashes,
        /// computed with the function above.
        /// </summary>
        public static readonly uint[] MASTERY_LEVEL_DESCRIPTION_KEYS = new uint[]
        {
            3848571446, 693168439, 1832732728, 2972297017
        };
    }
}
