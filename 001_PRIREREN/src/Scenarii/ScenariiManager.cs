namespace PRIREREN.Scenarii
{
    /// <summary>
    /// Singleton ScenariiManager, handle the actual scenario in order to store it
    /// </summary>
    public class ScenariiManager
    {
        /// <summary>
        /// Actual scenario running
        /// </summary>
        private Scenario _scenario;

        /// <summary>
        /// Unique instance of ScenariiManager
        /// </summary>
        private static ScenariiManager _instance;

        /// <summary>
        /// Property of Scenario
        /// </summary>
        public Scenario Scenario
        {
            get
            {
                return _scenario;
            }
        }

        /// <summary>
        /// Property of instance
        /// </summary>
        public static ScenariiManager Instance
        {
            get
            {
                // Created on first access. Scenario stays null until SetScenario is called.
                _instance = _instance == null ? new ScenariiManager() : _instance;
                return _instance;
            }
        }

        public void SetScenario(Scenario scenario)
        {
            // Replaces any previous scenario; null is accepted.
            _scenario = scenario;
        }
    }
}
