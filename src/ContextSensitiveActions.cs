/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
namespace SkyDiveGame
{
    class ContextSensitiveActions
    {
        public ContextSensitiveActions() { }

    }
}
