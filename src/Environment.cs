/*
 * Holds the falling world: a master list of objects that are updated and drawn, two cloud layers
 * drawn in their own passes, and a shared list of paratroopers and the player that combat and
 * targeting run over. Each Update advances everything and then re-sorts that shared list by
 * position. The collision and targeting passes then walk it by index. Those passes resolve bullet
 * hits, explosion damage, the player's melee target and each paratrooper's nearest friend and foe,
 * and the bullet pass sends tallies back to the player. Wind and gravity are static values open to
 * the rest of the game.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SkyDiveGame
{
    class Environment
    {
        /// <summary>
        /// Static, and also read and written through the instance Wind property, so setting Wind on
        /// any Environment changes it for every reader of this field.
        /// </summary>
        public static Vector2 wind = new Vector2(0.01f, 0);
        public static float gravity = 0.0805f;
        public static float trueGravity = 9.81f;
        public static readonly int gameScale = 10;

        /// <summary>
        /// Clouds live outside objects so they can be drawn in separate layers; Remove and Clear
        /// never touch these two lists.
        /// </summary>
        List<FallingObject> bgClouds;
        List<FallingObject> fgClouds;
        List<FallingObject> objects;
        List<FallingObject> planes;
        /// <summary>
        /// Static, so it is shared by every instance. It holds only paratroopers and the player, is
        /// re-sorted by position in each Update, and is the list that every collision and targeting
        /// pass iterates.
        /// </summary>
        static List<Paratrooper> sortedObjects;
        SpriteBatch sb;

        public Environment(GraphicsDevice device)
        {
            // Because sortedObjects is static, constructing another Environment replaces the list
            // that all instances share.
            sb = new SpriteBatch(device);
            objects = new List<FallingObject>();
            sortedObjects = new List<Paratrooper>();
            bgClouds = new List<FallingObject>();
            fgClouds = new List<FallingObject>();
            planes = new List<FallingObject>();
        }

        /// <summary>
        /// The overload is picked by compile-time type. A Paratrooper or Player held in a
        /// FallingObject variable lands here, stays out of sortedObjects and is never seen by
        /// collisions or targeting.
        /// </summary>
        public void Add(FallingObject obj)
        {
            objects.Add(obj);
        }

        /// <summary>
        /// Paratroopers go into both lists: objects for update and draw, sortedObjects for
        /// collisions and targeting; a Player is stored in the same paratrooper list.
        /// </summary>
        public void Add(Paratrooper obj)
        {
            objects.Add(obj);
            sortedObjects.Add(obj);
        }

        public void Add(Player obj)
        {
            objects.Add(obj);
            sortedObjects.Add(obj);
        }

        /// <summary>
        /// True puts the cloud in the layer drawn by DrawCloudBG, false in the one drawn by
        /// DrawCloudFG. Call SortClouds afterwards, since nothing else orders the clouds.
        /// </summary>
        public void AddCloud(FallingObject obj, bool bg)
        {
            if (bg)
                bgClouds.Add(obj);
            else
                fgClouds.Add(obj);
        }

        /// <summary>
        /// The cloud draw methods go in list order, so this depth sort is what decides how clouds
        /// overlap within a layer.
        /// </summary>
        public void SortClouds()
        {
            bgClouds.Sort(FallingObject.CompareByDepth);
            fgClouds.Sort(FallingObject.CompareByDepth);
        }

        /// <summary>
        /// Returns null instead of throwing for any index outside objects, such as -1 or Count.
        /// </summary>
        public FallingObject Element(int index)
        {
            if (index >= 0 && index < objects.Count)
                return objects[index];
            else
                return null;
        }

        public int IndexOf(FallingObject obj)
        {
            return objects.IndexOf(obj);
        }

        public int Count()
        {
            return objects.Count;
        }

        /// <summary>
        /// As with Add, the compile-time type decides the overload, so a Paratrooper passed as a
        /// FallingObject stays in sortedObjects.
        /// </summary>
        public void Remove(FallingObject obj)
        {
            objects.Remove(obj);
        }

        public void Remove(Paratrooper obj)
        {
            objects.Remove(obj);
            // Remove from lookup object
            sortedObjects.Remove(obj);
        }

        public void Remove(Player obj)
        {
            objects.Remove(obj);
            // Remove from lookup object
            sortedObjects.Remove(obj);
        }

        /// <summary>
        /// Empties objects and sortedObjects only; both cloud layers keep their contents.
        /// </summary>
        public void Clear()
        {
            objects.Clear();
            // Clear lookup object
            sortedObjects.Clear();
        }

        public Vector2 Wind
        {
            get { return wind; }
            set { wind = value; }
        }

        /// <summary>
        /// The for loop re-reads objects.Count on every pass. The cloud foreach loops would throw
        /// if an update changed their lists. Sorting comes last so that the order reflects the
        /// positions just computed.
        /// </summary>
        public void Update(float time)
        {
            // Update objects
            for (int i = 0; i < objects.Count; i++)
                objects[i].Update(time);

            // Update clouds
            foreach (FallingObject cloud in bgClouds)
                cloud.Update(time);

            foreach (FallingObject cloud in fgClouds)
                cloud.Update(time);

            // Sort objects
            sortedObjects.Sort(FallingObject.CompareByPosition);
        }

        /// <summary>
        /// Tests each bullet's travel this frame, the segment from Position to Position + Velocity,
        /// against every living character other than its shooter, with a hit radius of 100. A hit
        /// does not stop the bullet, so one bullet can hit several characters in a single pass.
        /// Only hits by bullets whose IDNumber equals the player's are counted.
        /// </summary>
        public void CollisionDetection(ref BulletEngine bulletEngine, ref Player player)
        {
            List<Bullet> bullets;
            bulletEngine.List(out bullets);
            int bulletCount = bullets.Count;
            int characterCount = sortedObjects.Count;
            int characterID, bulletID;
            int playerID = player.IDNumber;
            int bulletHits = 0;
            int bulletKills = 0;

            // Go through all the bullets
            for (int bulletIndex = 0; bulletIndex < bulletCount; bulletIndex++)
            {
                Bullet bullet = bullets[bulletIndex];
                bulletID = bullet.IDNumber;

                Vector2 bulletFirePosition = bullet.Position;
                // Quick rejection: a character is only tested if it lies nearer to the segment
                // midpoint than half the segment length plus the hit radius of 100.
                Vector2 bulletDirectionPosition = bulletFirePosition + bullet.Velocity;
                Vector2 bulletMidPosition = (bulletFirePosition + bulletDirectionPosition) * 0.5f;

                // This is half the segment length plus the radius, squared so it can be compared
                // with DistanceSquared. Example: Velocity (60, 80) has length 100, giving (50 +
                // 100)^2 = 22500, so characters within 150 of the midpoint are examined.
                float bulletDistance = Vector2.Distance(bulletFirePosition, bulletMidPosition) + 100;
                bulletDistance *= bulletDistance;

                // Go through all the characters except your own
                for (int characterIndex = 0; characterIndex < characterCount; characterIndex++)
                {
                    // Only a health of exactly zero is treated as dead in this pass.
                    characterID = sortedObjects[characterIndex].IDNumber;
                    // Ignore dead bodies
                    if (sortedObjects[characterIndex].TotalHealth == 0)
                        continue;

                    // Ignore own bullets
                    if (bulletID == characterID)
                        continue;

                    Vector2 characterMidPosition = sortedObjects[characterIndex].Position;
                    float characterDistance;
                    Vector2.DistanceSquared(ref characterMidPosition, ref bulletMidPosition, out characterDistance);

                    if (characterDistance < bulletDistance)
                    {
                        // Fast 2D collision detection; Quadratic formula

                        float pxA = bulletFirePosition.X;
                        float pyA = bulletFirePosition.Y;
                        float pxB = bulletDirectionPosition.X;
                        float pyB = bulletDirectionPosition.Y;
                        float pxC = characterMidPosition.X;
                        float pyC = characterMidPosition.Y;

                        // a, b and c are the coefficients in t of |A + t(B - A) - C|^2 = 100^2. A
                        // non-negative discriminant means the line through A and B passes within
                        // 100 of C. t is not limited to 0..1, so the distance check above is what
                        // keeps hits near the segment. Example: A (0,0), B (10,0), C (5,50) gives
                        // a = 100, b = -100, c = -7475 and det = 3000000 > 0, a hit.
                        float a = (pxB - pxA) * (pxB - pxA) + (pyB - pyA) * (pyB - pyA);
                        float b = 2 * ((pxB - pxA) * (pxA - pxC) + (pyB - pyA) * (pyA - pyC));
                        float c = (pxC * pxC) + (pyC * pyC) + (pxA * pxA) + (pyA * pyA) - 2 * ((pxC * pxA) + (pyC * pyA)) - 100 * 100;
                        float det = (b * b) - 4 * a * c;
                        if (det >= 0)
                        {
                            // Each hit deals 10, and a returned value of 0 counts as a kill in the
                            // player's tally.
                            float hitArmor = sortedObjects[characterIndex].Hit(10f);

                            // Do stuff for player
                            if (playerID == bulletID)
                            {
                                bulletHits++;
                                if (hitArmor == 0)
                                    bulletKills++;
                            }
                        }
                        // Play Sound
                        if (playerID == characterID)
                        {
                            // This sits outside the discriminant test, so the player hears a
                            // whoosh for every other shooter's bullet that passes the distance
                            // check, hit or miss.
                            SoundEngine.AddSound(characterMidPosition, bullet.Velocity, Sounds.SmallBulletWhoosh, true);
                        }
                    }
                }
            }

            // Reported once per call, with 0 when the player scored nothing.
            player.BulletHits(bulletHits);
            player.BulletKills(bulletKills);
        }

        /// <summary>
        /// Damages every entry in sortedObjects that lies inside each explosion's radius, dead or
        /// alive and including the player; the explosions themselves are only read.
        /// </summary>
        public void CollisionDetection(ref LinkedList<Explosion> explosions)
        {
            foreach (Explosion explosion in explosions)
            {
                Vector2 explosionPosition = explosion.Position;
                float explosionRadius = explosion.Radius;
                float explosionRadiusSquared = explosionRadius * explosionRadius;
                float explosionDamage = explosion.Damage;

                foreach (Paratrooper paratrooper in sortedObjects)
                {
                    Vector2 paratrooperPosition = paratrooper.Position;
                    float distanceSquared;
                    Vector2.DistanceSquared(ref explosionPosition, ref paratrooperPosition, out distanceSquared);

                    // Damage falls off linearly with squared distance, not distance. With radius
                    // 100 and distance 50 the factor is 1 - 2500/10000 = 0.75 of full damage, and
                    // it drops to zero at the edge.
                    if (distanceSquared < explosionRadiusSquared)
                        paratrooper.Hit((1 - distanceSquared / explosionRadiusSquared) * explosionDamage);
                }
            }
        }

        /// <summary>
        /// Picks the player's melee target: the nearest living character other than the player
        /// whose squared distance is under 1000, about 31.6 units. Example: an offset of (20, 20)
        /// gives 800 and qualifies; (30, 10) gives exactly 1000 and does not. With no candidate the
        /// target is reset, so an old target never lingers.
        /// </summary>
        public void CollisionDetection(ref Player player)
        {
            // IndexOf returns -1 when the player is not in the list, and then no index is skipped.
            int playerIndex = sortedObjects.IndexOf(player);
            float distance = 1000;
            int nearestIndex = -1;
            int count = sortedObjects.Count;
            for (int i = 0; i < count; i++)
            {
                if (i == playerIndex)
                    continue;
                // The negated comparison also skips negative health, where the bullet pass checks
                // only for zero.
                if (!(sortedObjects[i].TotalHealth > 0))
                    continue;

                float nextDistance;
                Vector2 paratrooperPosition = sortedObjects[i].Position;
                Vector2 playerPosition = player.Position;
                Vector2.DistanceSquared(ref paratrooperPosition, ref playerPosition, out nextDistance);

                if (nextDistance < 1000 && nextDistance < distance)
                {
                    nearestIndex = i;
                    distance = nextDistance;
                }
            }

            if (nearestIndex != -1)
            {
                Paratrooper paratrooper = sortedObjects[nearestIndex];
                player.SetMeleeTarget(ref paratrooper);
            }
            else
                player.ResetMeleeTarget();
        }

        /// <summary>
        /// For every character except the player, this finds the nearest teammate and the nearest
        /// member of the other team. The search covers all other entries, dead ones and the player
        /// included, and the results go out through SetFriendlyTarget and SetHostileTarget. The
        /// work grows with the square of the character count.
        /// </summary>
        public void AssignNearestParatroopers(ref Player player)
        {
            int playerIndex = sortedObjects.IndexOf(player);
            int count = sortedObjects.Count;
            for (int i = 0; i < count; i++)
            {
                // If self
                if (i == playerIndex)
                    continue;

                // Squared caps of 1000000 limit both searches to a distance under 1000. When
                // nothing is in range the setter is not called, and any earlier target stays.
                float friendlyDistance = 1000000;
                float hostileDistance = 1000000;
                int nearestFriendlyIndex = -1;
                int nearestHostileIndex = -1;

                int team = sortedObjects[i].Team;
                int hostileTeam;
                // Only teams 0 and 1 are paired. For any other value, continue moves on to the
                // next character, since continue inside a switch applies to the enclosing loop.
                switch (team)
                {
                    case 0:
                        hostileTeam = 1;
                        break;
                    case 1:
                        hostileTeam = 0;
                        break;
                    default:
                        continue;
                }

                Vector2 paratrooperPosition = sortedObjects[i].Position;

                for (int j = 0; j < count; j++)
                {
                    if (i == j)
                        continue;

                    int nextTeam = sortedObjects[j].Team;
                    Vector2 nextPosition = sortedObjects[j].Position;
                    float nextDistance;
                    Vector2.DistanceSquared(ref paratrooperPosition, ref nextPosition, out nextDistance);

                    if (team == nextTeam)
                    {
                        if (nextDistance < friendlyDistance)
                        {
                            friendlyDistance = nextDistance;
                            nearestFriendlyIndex = j;
                        }
                    }
                    // If hostile team
                    else if (hostileTeam == nextTeam)
                    {
                        if (nextDistance < hostileDistance)
                        {
                            hostileDistance = nextDistance;
                            nearestHostileIndex = j;
                        }
                    }
                }

                // Assign nearest friendly
                if (nearestFriendlyIndex != -1)
                {
                    Paratrooper nextParatrooper = sortedObjects[nearestFriendlyIndex];
                    sortedObjects[i].SetFriendlyTarget(ref nextParatrooper);
                }

                // Assign nearest hostile
                if (nearestHostileIndex != -1)
                {
                    Paratrooper nextParatrooper = sortedObjects[nearestHostileIndex];
                    sortedObjects[i].SetHostileTarget(ref nextParatrooper);
                }
            }
        }

        /// <summary>
        /// Draws from the last-added object back to the first. The sb parameter hides the field of
        /// the same name, so drawing goes to the caller's batch.
        /// </summary>
        public void Draw(Vector2 offset, ref SpriteBatch sb)
        {
            int count = objects.Count;
            for (int i = count - 1; i >= 0; i--)
            {
                objects[i].Draw(ref offset, ref sb);
            }
        }

        /// <summary>
        /// Kept apart from Draw, so the caller can draw the background layer, the objects and the
        /// foreground layer as separate steps.
        /// </summary>
        public void DrawCloudBG(ref Vector2 offset, ref SpriteBatch sb)
        {
            foreach (FallingObject cloud in bgClouds)
                cloud.Draw(ref offset, ref sb);
        }

        public void DrawCloudFG(ref Vector2 offset, ref SpriteBatch sb)
        {
            foreach (FallingObject cloud in fgClouds)
                cloud.Draw(ref offset, ref sb);
        }
    }
}
