using System;
using System.Collections.Generic;
using SdlDotNet.Graphics;

namespace sopcs
{
    /// <summary>
    /// Handles collision detection processes.
    /// </summary>
    public class CollisionHelper
    {
       public void DrawCollisionGround(InitSDL mySdl, DataContainer dataContainer)
        {
        }



        /// <summary>
        /// The objects in each cell of the world this frame, filled by AddToCollisionCheck.
        /// </summary>
        public static SortedDictionary<ComparablePoint, ObjectHolder> collisionMap = new SortedDictionary<ComparablePoint, ObjectHolder>();
        public static List<SWObject> collisionBottomList = new List<SWObject>();
        /// <summary>
        /// Runs once per frame, after objects are updated and the screen is redrawn. Every two
        /// objects that share a cell collide once; planes and bombs in the ground crash and burst.
        /// </summary>
        internal static void CheckForCollisions(InitSDL mySdl, DataContainer dataContainer)
        {
            var collided = new HashSet<Tuple<SWObject, SWObject>>();
            foreach (ObjectHolder holder in collisionMap.Values)
            {
                SWObject[] objs = { holder.one, holder.two, holder.three };
                for (int i = 0; i < objs.Length; i++)
                    for (int j = i + 1; j < objs.Length; j++)
                    {
                        if (objs[i] == null || objs[j] == null || objs[i] == objs[j] || !collided.Add(Tuple.Create(objs[i], objs[j])))
                            continue;
                        collided.Add(Tuple.Create(objs[j], objs[i]));
                        objs[i].docollision(objs[j]);
                        objs[j].docollision(objs[i]);
                    }
            }
            foreach (SWObject obj in collisionBottomList)
            {
                Plane plane = obj as Plane;
                if (plane != null)
                    plane.crash();
                else
                    ((Objects.Bomb)obj).hitground();
            }
            collisionMap.Clear();
            collisionBottomList.Clear();
        }

        /// <summary>
        /// Holds up to three objects for one map cell.
        /// </summary>
        public class ObjectHolder
        {
            public SWObject one;
            public SWObject two;
            public SWObject three;

            public ObjectHolder()
            {
                one = null;
                two = null;
                three = null;
            }
            //single
            public ObjectHolder(SWObject obj)
            {
                one = obj;
                two = null;
                three = null;
            }
            /// <summary>
            /// Fills the first free slot of three; a fourth push is dropped without notice.
            /// </summary>
            public void Push(SWObject o)
            {
                if (one == null)
                    one = o;
                else
                    if (two == null)
                        two = o;
                    else
                        if (three == null)
                            three = o;
            }
        }
    }
}
