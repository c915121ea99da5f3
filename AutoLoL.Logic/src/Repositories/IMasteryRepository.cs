using AutoLoL.Entities;

namespace AutoLoL.Logic.Repositories
{
    public interface IMasteryRepository
    {
        /// <summary>
        /// A new build with every rank 0; each call gives a fresh instance.
        /// </summary>
        MasteryBuild GetMasteryBuild();
    }
}
