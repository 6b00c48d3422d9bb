/*
 * An abstract base for carried items that exposes a name, carry type and icon ID as read-only;
 * subclasses fill in the protected fields.
 */
namespace SkyDiveGame
{
    public abstract class Carryable
    {
        protected string name;
        protected CarryType carryType;
        protected int iconID;

        public string Name
        { get { return name; } }

        public CarryType CarryType
        { get { return carryType; } }

        public int IconID
        { get { return iconID; } }

    }
}
