/*
 * Base for the CPU sub-controllers, holding their region and agent pairs; agents with exactly zero
 * tendance are never added.
 */
using System.Collections.Generic;

namespace PRIREREN.IA
{
    public abstract class SubCPUController
    {
        /// <summary>
        /// Subclasses must create this list; one region may appear in several pairs.
        /// </summary>
        protected List<KeyValuePair<int, AIAgent>> _subAgentsList; //regionID, AIAgent

        protected SubCPUController()
        {

        }

        protected void addIAAgent(int regionID, AIAgent agent)
        {
            if (agent.Tendance != 0f)
            {
                _subAgentsList.Add(new KeyValuePair<int, AIAgent>(regionID, agent));
            }
        }
    }
}
