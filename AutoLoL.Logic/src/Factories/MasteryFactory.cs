using AutoLoL.Entities;
using AutoLoL.Logic.Repositories;

namespace AutoLoL.Logic.Factories
{
    /// <summary>
    /// Hands every call to the repository set with SetRepository.
    /// </summary>
    public class MasteryFactory : IMasteryRepository
    {
        /// <summary>
        /// The one shared instance, used wherever mastery builds are needed.
        /// </summary>
        public static readonly MasteryFactory Instance = new MasteryFactory();

        /// <summary>
        /// SetRepository must run before GetMasteryBuild, or the call throws a
        /// NullReferenceException.
        /// </summary>
        private IMasteryRepository _repository;

        private MasteryFactory()
        {
        }

        public void SetRepository(IMasteryRepository repository)
        {
            _repository = repository;
        }

        public MasteryBuild GetMasteryBuild()
        {
            return _repository.GetMasteryBuild();
        }
    }
}
