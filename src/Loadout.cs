using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SkyDiveGame
{
    /// <summary>
    /// The player's carried gear. At most one firearm is held, and it always sits at index 0.
    /// </summary>
    internal class Loadout
    {
        //This is where we store all carried equipment that the player has access to. 
        
        protected List<Carryable> load;
        protected int activeItemIndex, maxItems;

        public Loadout(int maxItems)
        {
            this.maxItems = maxItems;

            activeItemIndex = 0;

            //make the list
            load = new List<Carryable>();
            
        }

        #region Accessors
        //Cycle through the blady thing, lazy accessors.
        public void Next()
        {
            // Stops at the last item instead of wrapping around.
            if (activeItemIndex < load.Count - 1)
            {
                activeItemIndex++;
            }
        }

        public void Prev()
        {
            if (activeItemIndex > 0)
            {
                activeItemIndex--;
            }
        }

        public void SelectItem(int index)
        {
            if (index >= 0 && index < load.Count)
            {
                activeItemIndex = index;
            }
        }

        //add an ite,
        public void Add(Carryable item)
        {
            // When the loadout is full, a new item is dropped silently, unless it replaces the
            // gun or restocks it as extra ammo, which does not grow the list.
            bool replacesOrRestocksGun = load.Count > 0 && load[0].CarryType == CarryType.Firearm &&
                (item.CarryType == CarryType.Firearm || ((Item)item).ItemID == ItemId.extraAmmo);
            if (load.Count >= maxItems && !replacesOrRestocksGun)
                return;
            else
            {
                if (item.CarryType == CarryType.Firearm) //Only one gun class
                {
                    if (load.Count == 0)
                        load.Add(item); //It's an entirely new gun, add it
                    else
                    {
                        // Replacing the gun keeps the item count the same.
                        if (load[0].CarryType == CarryType.Firearm)
                            load[0] = item; //We're already carrying a gun, destroy the old one and replace it with this one

                        else
                            load.Insert(0, item); //guns are always first on the list
                    }


                }
                else //its an item
                {
                    Item newItem = (Item)item;
                    // Extra ammo is only kept as an item when there is no gun. With a gun, it is
                    // used up straight away as three clips.
                    if (newItem.ItemID == ItemId.extraAmmo && load.Count > 0 && load[0].CarryType == CarryType.Firearm)
                    {
                        //restock the weapon
                        Gun gun = (Gun)load[0];

                        gun.Ammo += 3 * gun.ClipCapacity;
                    }
                    else
                    {
                        load.Add(item);
                    }

                }

            }
        }

        public Item UseActive()
        {
            // This indexes the list without a check, so it throws when the load is empty.
            if (load[activeItemIndex].CarryType == CarryType.Item)
            {
                Item toUse = (Item)load[activeItemIndex];

                // Extra ammo stays in the load and cannot be used.
                if (toUse.ItemID == ItemId.extraAmmo)
                    return null; //cant' use this

                //remove from load
                load.Remove(toUse);

                //reset the active index
                activeItemIndex = 0;

                return toUse;

            }

            return null;
        }
        
        #endregion

        public int ItemCapacity
        {
            get { return maxItems; }
            set { maxItems = value; }
        }

        public int ItemCount
        {
            get { return load.Count; }
        }

        public int ActiveItemIndex
        {
            get { return activeItemIndex; }
        }

        public Carryable ActiveItem
        {
            get
            {
                // This throws when the load is empty.
                return load[activeItemIndex];
            }
        }

        public Carryable ItemAt(int index)
        {
            // Only the upper bound is checked, so a negative index still throws.
            if (index < load.Count && load.Count > 0)
                return load[index];
            else
                return null;
        }

    }
}
