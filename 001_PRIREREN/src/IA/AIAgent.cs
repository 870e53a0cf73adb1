/*
 * Base for the CPU agents: each holds the player it acts for and a tendance weight. LaunchProcess
 * stores the board rules manager and then runs the subclass's NextStep, returning its result
 * unchanged.
 */
namespace PRIREREN.IA
{


    public abstract class AIAgent
    {

        #region Protected Fields

        protected BoardRulesManager _boardRulesManager = null;
        protected Player _allegedPlayer = null;
        protected float _tendance = 0;

        #endregion Protected Fields

        #region Public Constructors

        public AIAgent(Player allegedPlayer, float tendance)
        {
            this._allegedPlayer = allegedPlayer;
            this._tendance = tendance;
        }

        #endregion Public Constructors

        #region Public Properties

        public Player AllegedPlayer
        {
            get { return _allegedPlayer; }
            set { _allegedPlayer = value; }
        }

        public float Tendance
        {
            get { return _tendance; }
            set { _tendance = value; }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// The subclasses' NextStep reads the manager stored here, so calling NextStep before this
        /// would find it null.
        /// </summary>
        public bool LaunchProcess(BoardRulesManager boardRulesManager)
        {
            this._boardRulesManager = boardRulesManager;
            return this.NextStep();
        }

        #endregion Public Methods

        #region Public Abstract Methods

        public abstract bool NextStep();

        #endregion Public Abstract Methods
    }
}
