using System.Collections.Generic;

namespace sopcs
{
    /// <summary>
    /// The objects of a level and its ground.
    /// </summary>
    public class DataContainer
    {
        public LinkedList<SWObject> ObjectList = new LinkedList<SWObject>();
        /// <summary>
        /// Ground height for each x of the world.
        /// </summary>
        public int[] ground;

        public void AddToObjectList(SWObject obj)
        {
            ObjectList.AddLast(obj);
        }

        public void ClearObjectList()
        {
            ObjectList.Clear();
        }

        /// <summary>
        /// Takes a copy, so the level's craters never reach the original.
        /// </summary>
        public void AssignGround(int[] original)
        {
            ground = (int[])original.Clone();
        }
    }
}
