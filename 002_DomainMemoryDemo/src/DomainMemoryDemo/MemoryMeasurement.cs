/*
 * Takes before-and-after heap readings, each after a forced collection so only live objects count.
 * Start must come before Stop; the started flag makes Stop throw otherwise.
 */
using System;

namespace DomainMemoryDemo
{
    class MemoryMeasurement
    {
        private bool started = false;
        public MemoryMeasurement ()
        {
        }

        private long startingMemory;
        /// <summary>
        /// Returns the reading taken by Start.
        /// </summary>
        public long StartingMemory { get { return startingMemory; } }

        private long endingMemory;
        public long EndingMemory { get { return endingMemory; } }

        /// <summary>
        /// Returns a fresh reading without changing the stored start or end values.
        /// </summary>
        public long Collect ()
        {
            GC.Collect ();
            return GC.GetTotalMemory (true);
        }

        public void Start ()
        {
            GC.Collect ();
            startingMemory = GC.GetTotalMemory (true);
            started = true;
        }

        public void Stop ()
        {
            if (!started)
                throw new Exception ("Memory management is not active");
            GC.Collect ();
            endingMemory = GC.GetTotalMemory (true);
            started = false;
        }
    }
}
