/*
 * A carryable inventory item whose constructor takes its display name and icon index from its
 * ItemId and clears the Used flag, which callers set later.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace SkyDiveGame
{
    public class Item : Carryable
    {
        protected ItemId itemId;
        protected bool used;

        public Item(ItemId itemId)
        {
            this.itemId = itemId;
            carryType = CarryType.Item;
            used = false;
            // extraAmmo and empty have no case, so name and iconID keep whatever Carryable gives
            // them.
            switch (itemId)
            {
                case ItemId.healthPack:
                    {
                        name = "Health Pack";
                        iconID = 0;
                        break;
                    }
                case ItemId.healthBoost:
                    {
                        name = "Health Boost";
                        iconID = 1;
                        break;
                    }
                case ItemId.forceField:
                    name = "Force Field";
                    iconID = 2;
                    break;
            }
        }

        public ItemId ItemID { get { return itemId; } }
        public bool Used { get { return used; } set { used = value; } }
    }   
}
