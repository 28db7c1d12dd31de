using TellaDor.Configuration;
using TellaDor.Services;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// Base of the HUD components that show or edit the exercise's parameters.
    /// </summary>
    public abstract class AbstractParametersHComponent : AbstractHComponent
    {
        [Inject]
        protected IConfiguration _configuration;
        [Inject]
        protected IContextService _context;
        protected ResultsParamDB _resultDB;

        /// <summary>
        /// Keeps the values chosen on the component before the exercise is accepted.
        /// </summary>
        public virtual void SaveParameters()
        {
        }
    }
}
