/*
 * Holds a bit mask of allowed player actions, one bit per Actions value. The constructor builds
 * five fixed masks, one per paratrooper falling state, and uses the working mask as scratch space
 * while doing so. Enable with a falling state later copies one of those masks in, and Enable,
 * Disable and IsEnabled on a single action then edit or test it.
 */
namespace SkyDiveGame
{
    class AvailableActions
    {
        int actionSet = 0; //running list of our flags
        int diveSet = 0;
        int freefallSet = 0;
        int freefallExtraSet = 0;
        int parachuteSet = 0;
        int parachuteExtraSet = 0;

        /// <summary>
        /// Each preset is built by clearing actionSet, setting bits, then copying the result out,
        /// so in every group the Enable calls must come after the clearing line.
        /// </summary>
        public AvailableActions()
        {
            actionSet = 0;
            Enable(Actions.Dive);
            diveSet = actionSet;

            actionSet = 0;
            Enable(Actions.Slow);
            Enable(Actions.Dive);
            Enable(Actions.UseOwnChute);
            freefallSet = actionSet;

            actionSet = 0;
            Enable(Actions.Slow);
            Enable(Actions.UseOwnChute);
            freefallExtraSet = actionSet;

            actionSet = 0;
            Enable(Actions.FireWeapon);
            Enable(Actions.Reload);
            Enable(Actions.Grab);
            Enable(Actions.UseOwnChute);
            Enable(Actions.Slow);
            parachuteSet = actionSet;

            // Holds the same five actions as parachuteSet.
            actionSet = 0;
            Enable(Actions.FireWeapon);
            Enable(Actions.Reload);
            Enable(Actions.Grab);
            Enable(Actions.UseOwnChute);
            Enable(Actions.Slow);
            parachuteExtraSet = actionSet;

            // Left empty, so IsEnabled is false for every action until Enable is called with a
            // falling state.
            actionSet = 0;
        }


        /// <summary>
        /// Enables a proper set of actions based on the passed in state
        /// </summary>
        /// <param name="fallState">An enum constant for the Paratrooper falling state</param>
        public void Enable(Paratrooper.FallingState fallState)
        {
            switch (fallState)
            {
                // Each state replaces the flags with its own preset.
                case Paratrooper.FallingState.Diving:
                    actionSet = diveSet;
                    break;
                case Paratrooper.FallingState.Freefall:
                    actionSet = freefallSet;
                    break;
                case Paratrooper.FallingState.FreefallExtra:
                    actionSet = freefallExtraSet;
                    break;
                case Paratrooper.FallingState.Parachute:
                    actionSet = parachuteSet;
                    break;
                case Paratrooper.FallingState.ParachuteExtra:
                    actionSet = parachuteExtraSet;
                    break;
                // A state not listed here leaves the current mask as it is.
                default:
                    break;
            }
        }

        public void Disable(Actions action)
        {
            actionSet &= ~(1 << ((int)action));
        }

        public void Enable(Actions action)
        {
            // An action with value 3 sets bit 8 (1 << 3). C# shift counts use only the low five
            // bits, so values of 32 and above would land on the bit of the value minus 32.
            actionSet |= (1 << ((int)action));
        }

        public bool IsEnabled(Actions action)
        {
            return ((actionSet & (1 << ((int)action))) != 0);
        }
    }
}
