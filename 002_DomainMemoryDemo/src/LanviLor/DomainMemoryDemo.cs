using System;
using System.Collections.Generic;
// ReSharper disable RedundantUsingDirective
// ReSharper restore RedundantUsingDirective
//for Domain example
using LanviLor;
//for Memory example
//for Threading example
/*for DLL functions
     * for extern declarations see http://msdn.microsoft.com/en-us/library/aa288468.aspx
     */
using System.Windows.Forms;


///<summary>
/// 
/// Class file containing all original classes and modifications to existing classes,
/// and all referenced classfiles written for DomainMemoryDemo . 
/// 
/// New classes / methods / technologies (in this class file):
///     1.)  CrossAppDomainObject Class, using AppDomain technology, inherited by DomainListCD
///     2.)  DomainListCD class, inherits CrossAppDomainObject
///     3.)  CpuTiming
///
///</summary>




namespace LanviLor
{
    // ReSharper disable RedundantDefaultMemberInitializer
    [Serializable]
    public class DomainListCD<T> : CrossAppDomainObject, IDisposable
    {
        /// <summary>
        /// Reached only through this instance, so cross-domain callers never hold the List itself.
        /// Each call runs in the domain that created the object.
        /// </summary>
        private readonly List<T> localStorage;
        private bool _disposed = false;
        /// <summary>
        /// Overwritten at the start of each call, so it describes only the most recent operation.
        /// Callers in several domains share this one value.
        /// </summary>
        private Exception lastException = null;

        public DomainListCD()
        {
            localStorage = new List<T>();
        }
        
        public DomainListCD( int capacity )
        {
            localStorage = new List<T>(capacity);
        }

        /// <summary>
        /// Clears the list before disconnecting from remoting. A second call returns early, so it
        /// is never cleared or disconnected twice.
        /// </summary>
        protected override void Dispose(bool _disposing) 
        {
            if (_disposed) return;           
            localStorage.Clear();
            base.Dispose(_disposing);
            _disposed = true;
        }

        /// <summary>
        /// When this runs from the finalizer, the list may already have been collected. The guard
        /// and the base class keep the call idempotent.
        /// </summary>
        ~DomainListCD()
        {
            Dispose(false);
        }

        public int Capacity
        {
            get
            {
                // -1 marks a failed read, because a real capacity is never negative.
                int retValue = -1;
                try
                {
                    lastException = null;
                    retValue = localStorage.Capacity;
                }
                catch (Exception ex)
                {
                    lastException = new Exception(ex.Message, ex);
                    lastException.Source = "DomainListCD public int Capacity get";
                }
                return retValue;
            }
            set
            {
                try
                {
                    lastException = null;
                    // Setting a value below Count makes List throw. That failure lands in
                    // LastException and the capacity is left unchanged.
                    localStorage.Capacity = value;
                }
                catch (Exception ex)
                {
                    lastException = new Exception(ex.Message, ex);
                    lastException.Source = "DomainListCD public int Capacity set";
                }
            }
        }

        public int Count
        {
            get 
            {
                int retValue = -1;
                try
                {
                    lastException = null;
                    retValue = localStorage.Count;
                }
                catch (Exception ex)
                {
                    lastException = new Exception(ex.Message, ex);
                    lastException.Source = "DomainListCD public int Count";
                }
                return retValue;
            }
        }

        public bool InDefaultDomain
        {
            get
            {
                var retValue = true;
                try
                {
                    lastException = null;
                    // When the domain cannot be queried, the result falls back to true.
                    retValue = AppDomain.CurrentDomain.IsDefaultAppDomain();
                }
                catch (Exception ex)
                {
                    lastException = new Exception(ex.Message, ex);
                    lastException.Source = "DomainListCD public bool InDefaultDomain";
                }
                return retValue;
            }
        }

        public Exception LastException
        {
            get { return lastException; }
        }

        #region  methods

        /// <summary>
        /// Adds a single element to the end of the List
        /// </summary>
        /// <param name="element">The T element being added.</param>
        /// <returns>The index position being added to.</returns>
        public int Add(T element)
        {
            lastException = null;
            // The index the new element will occupy, which equals the count before the add.
            // Example: with 3 items, Add returns 3.
            int retValue = localStorage.Count;
            int newMaxNdx = retValue;
            try
            {
                localStorage.Add(element);
                newMaxNdx = localStorage.Count;
                // If Count did not grow, the add failed, so -1 is returned even though nothing
                // threw.
                if (newMaxNdx == retValue) retValue = -1;
            }
            catch (Exception ex)
            {
                lastException = new Exception(ex.Message, ex);
                lastException.Source = "DomainListCD public int Add(T element)";
                retValue = -1;
            }
            return retValue;
        }

        /// <summary>
        /// Appends elements to the end of storage
        /// </summary>
        /// <param name="elements">Elements to be added to the <see cref="List"/> storage.</param>
        /// <returns>Returns the starting index position of new elements added to <see cref="List"/> storage.</returns>
        public int Add(List<T> elements)
        {
            lastException = null;
            int retValue;
            try
            {
                retValue = localStorage.Count;
                // A null list throws here and the method returns -1. An empty list returns the
                // current Count with nothing added.
                localStorage.AddRange(elements);
                // Example: with 5 items, adding 2 should give Count 7. Any other count makes the
                // method return -1.
                int expectedNewMaxNdx = retValue + elements.Count;
                if (expectedNewMaxNdx != localStorage.Count) retValue = -1;
            }
            catch (Exception ex)
            {
                lastException = new Exception(ex.Message, ex);
                lastException.Source = "DomainListCD public int Add(List<T> elements)";
                retValue = -1;
            }
            return retValue;
        }

        /// <summary>
        /// Removes the List storage contents.
        /// </summary>
        public void Clear()
        {
            lastException = null;
            try
            {
                localStorage.Clear();
            }
            catch (Exception ex)
            {
                lastException = new Exception(ex.Message, ex);
                lastException.Source = "DomainListCD public void Clear()";
            }


        }

        /// <summary>
        /// This method supports the foreach statement.
        /// </summary>
        /// <returns>System.Collections.IEnumerator</returns>
        public System.Collections.IEnumerator GetEnumerator()
        {
            // Iterates the live list, so changing the list during a foreach makes List throw. This
            // method records nothing in LastException.
            foreach (T item in localStorage)
            {
                yield return item;
            }

        }

        //method returns true if the index removal is successful
        //method returns false if the index removal is unsuccessful
        //on unsuccessful remove attempts,  lastException will have the reason


        /// <summary>
        /// Removes at the indicated index.
        /// </summary>
        /// <param name="index">Index value to be removed.</param>
        /// <returns>bool indicating success or failure.  If returned false, check LastException for details
        /// </returns>

        public bool Remove(int index)
        {
            bool retValue = false;
            lastException = null;
            try
            {
                // Shifts every later element down by one, so indexes the caller held after this
                // one become stale.
                localStorage.RemoveAt(index); 
                retValue = true;
            }
            catch (Exception ex)
            {
                lastException = new Exception(ex.Message, ex);
                lastException.Source = "public bool Remove(int index)" + Environment.NewLine
                    + "index value = " + index.ToString();
            }
            return retValue;
        }

        /// <summary>
        /// Removes the range inclusive of the identified index values.  May remove in forward or reverse index order.
        /// </summary>
        /// <param name="startingNdx">Starting index value for removal.</param>
        /// <param name="endingNdx">Ending index value for removal.</param>
        /// <returns>bool indicating success or failure.  If returned false, check LastException for details.</returns>
        public bool Remove(int startingNdx, int endingNdx)
        {
            bool retValue = false;
            lastException = null;
            try
            {
                
                // Negative indexes are rejected before the swap. A check after it could let a
                // negative end slip through.
                if (startingNdx < 0 || endingNdx < 0)
                {
                    lastException = new IndexOutOfRangeException("Index out of range");
                    lastException.Source = "DomainListCD public bool Remove(int startingNdx, int endingNdx)."
                        + Environment.NewLine
                        + "startingNdx value = " + startingNdx.ToString() + ", endingNdx value = " + endingNdx.ToString();
                    return retValue;
                }
                // The order of the bounds does not matter. For example, (5, 2) removes the same
                // items as (2, 5).
                if (endingNdx < startingNdx)
                {
                    int temp = endingNdx;
                    endingNdx = startingNdx;
                    startingNdx = temp;
                }
                // An end past the list is clipped to the last element. A start beyond Count still
                // fails in RemoveRange and is reported in LastException.
                if (endingNdx >= localStorage.Count)
                    endingNdx = localStorage.Count - 1;
                // The count is inclusive. Example: (2, 4) removes 3 elements at indexes 2, 3 and
                // 4.
                localStorage.RemoveRange(startingNdx, (endingNdx - startingNdx + 1));
                retValue = true;
            }
            catch (Exception ex)
            {
                lastException = new Exception(ex.Message, ex);
                lastException.Source = "DomainListCD public bool Remove(int startingNdx, int endingNdx)."
                        + Environment.NewLine
                        + "startingNdx value = " + startingNdx.ToString() + ", endingNdx value = " + endingNdx.ToString();

            }
            return retValue;
        }

        /// <summary>
        /// WARNING: Searches for the exact FIRST matching element in storage.  If this is
        /// not the desired occurance, you must use Remove( index ) instead.
        /// </summary>
        /// <param name="text">Identifies element to be removed.</param>
        /// <returns>True on successful removal, otherwise returns False.</returns>
        public bool Remove(T text)
        {
            lastException = null;
            bool retValue = false;
            try
            {
                // Returns false with no LastException when the item is not found. Equality comes
                // from the default comparer for T.
                retValue = localStorage.Remove(text);
            }
            catch (Exception ex)
            {
                lastException = new Exception(ex.Message, ex);
                lastException.Source = "DomainListCD public bool Remove(T text)";

            }
            return retValue;
        }


        public T this[int index]
        {
            get
            {
                // A bad index yields default(T) with LastException set. For value types, that
                // result cannot be told apart from a stored default value.
                lastException = null;
                try
                {
                    if (index < 0 || index > (localStorage.Count - 1))
                    {
                        lastException = new IndexOutOfRangeException("Index out of range");
                        lastException.Source = "DomainListCD public T this[int index] get. index = " + index.ToString();
                    }
                    else return localStorage[index];
                }
                catch (Exception ex)
                {
                    lastException = new Exception(ex.Message, ex);
                    lastException.Source = "public T this[int index] get. index = " + index.ToString();

                }
                return default(T);
            }
            set
            {
                lastException = null;
                try
                {
                    if (index < 0 || index > (localStorage.Count - 1))
                    {
                        lastException = new IndexOutOfRangeException("Index out of range");
                        lastException.Source = "DomainListCD public T this[int index] set. index = " + index.ToString();
                    }
                    else localStorage[index] = value;
                }
                catch (Exception ex)
                {
                    lastException = new Exception(ex.Message, ex);
                    lastException.Source = "public T this[int index] set. index = " + index.ToString();

                }
            }
        }

        /// <summary>
        /// Retrieves the element at the given index position.
        /// </summary>
        /// <param name="index">Index value of element to be retrieved.</param>
        /// <returns>T element.  If exceptions occur, returns default(T).</returns>
        public T Retrieve(int index)
        {
            lastException = null;
            try
            {
                if (index < 0 || index > (localStorage.Count - 1))
                {
                    lastException = new IndexOutOfRangeException("Index out of range");
                    lastException.Source = "DomainListCD public T Retrieve[int index]. index = " + index.ToString();
                }
                else return localStorage[index];
            }
            catch (Exception ex)
            {
                lastException = new Exception(ex.Message, ex);
                lastException.Source = "DomainListCD public T Retrieve[int index]. index = " + index.ToString();

            }
            return default(T);
        }

        /// <summary>
        /// Retrieves a segment of values starting and ending at the given index values.
        /// </summary>
        /// <param name="startingNdx">Starting index value to retrieve.</param>
        /// <param name="endingNdx">Ending index value to retrieve.</param>
        /// <returns>A <see cref="List"/> of T may be empty, but not null.</returns>
        /// <remarks>If exceptions occur, returns an empty <see cref="List"/> with
        /// .LastException holding the exception(s).</remarks>
        public System.Collections.Generic.List<T> Retrieve(int startingNdx, int endingNdx)
        {
            lastException = null;
            try
            {
                // Negative bounds give an empty list and an error. Other out-of-range cases are
                // clipped without recording an error.
                if (startingNdx < 0 || endingNdx < 0)
                {
                    lastException = new IndexOutOfRangeException("Index out of range");
                    lastException.Source = "DomainListCD public List<T> Retrieve(index1, index2). (" + startingNdx.ToString() + ", "
                        + endingNdx.ToString() + ")";
                    return new System.Collections.Generic.List<T>();
                }
                if (startingNdx > endingNdx)
                {
                    int temp = startingNdx;
                    startingNdx = endingNdx;
                    endingNdx = temp;
                }
                // A start equal to Count passes this check. The end is then clipped to Count - 1,
                // so the sized constructor gets a count of 0 and an empty list comes back.
                if (startingNdx > localStorage.Count) return new List<T>();
                // The end is clipped to the last element. Example: with Count 4, the range (1, 10)
                // returns the items at indexes 1 through 3.
                if (endingNdx >= localStorage.Count) endingNdx = localStorage.Count - 1;
                List<T> retList = new System.Collections.Generic.List<T>(endingNdx - startingNdx + 1);
                // Copies the elements into a new list, so callers in another domain get their own
                // list rather than a view of the storage.
                for (int i = startingNdx; i <= endingNdx; i++) retList.Add(localStorage[i]);
                return retList;
            }
            catch (Exception ex)
            {
                lastException = new Exception(ex.Message, ex);
                lastException.Source = "public List<T> Retrieve(int startingNdx, int endingNdx)";
            }
            return new System.Collections.Generic.List<T>();
        }

        /// <summary>
        /// Sorts the internal <see cref="List"/>.
        /// </summary>
        /// <returns>True on success.  If false, check LastException.</returns>
        public bool Sort()
        {
            lastException = null;
            bool retValue = true;
            try
            {
                // Trims spare capacity before sorting. After a successful call, Capacity equals
                // Count.
                localStorage.TrimExcess();
                // Uses the default comparer. If T is not comparable, List throws, and the method
                // returns false with LastException set.
                localStorage.Sort();
            }
            catch (Exception ex)
            {
                lastException = new Exception(ex.Message, ex);
                lastException.Source = "public bool Sort()";
                retValue = false;
            }
            return retValue;

        }

        /// <summary>
        /// Sets the Capacity to the actual number of elements in the <see cref="List"/>.
        /// </summary>
        /// <returns>True on success.  If false, check LastException.</returns>
        public bool TrimExcess()
        {
            lastException = null;
            bool retValue = true;
            try
            {
                localStorage.TrimExcess();
            }
            catch (Exception ex)
            {
                lastException = new Exception(ex.Message, ex);
                lastException.Source = "public bool TrimExcess()";
                retValue = false;
            }
            return retValue;
        }

        #endregion
    }
    // ReSharper restore RedundantDefaultMemberInitializer

}

namespace DomainMemoryDemo
{
    /// <summary>
    /// Measures processor time between Start and Stop for the current AppDomain and, optionally,
    /// for one other domain. The values are read from AppDomain resource monitoring, which must
    /// already be enabled through AppDomain.MonitoringIsEnabled; otherwise reading the times
    /// throws.
    /// </summary>
    internal class CpuTiming
    {
        private readonly AppDomain appdomain;
        private TimeSpan startingLocalProcessorTime;
        private TimeSpan startingDomainProcessorTime;
        private TimeSpan endingLocalProcessorTime;
        private TimeSpan endingDomainProcessorTime;
        private bool started = false;

        /// <summary>
        /// Initializes a CPU timer.
        /// </summary>
        /// <param name="_appDomain">Pass null for timer of current AppDomain, otherwise pass a handle to the AppDomain of interest.</param>
        public CpuTiming(AppDomain _appDomain = null)
        {
            appdomain = _appDomain;
            // Zeroes all readings, so the time properties return zero before the first Start/Stop
            // pair.
            Reset();
        }

        /// <summary>
        /// Returns the amount of CPU time used by the tracked domain while timing was active.
        /// </summary>
        public TimeSpan DomainCpuTime
        {
            get
            {
                // Returns zero when no other domain was given, instead of a meaningless
                // difference.
                if (null == appdomain)
                    return new TimeSpan(0);
                // Valid only after Stop. While the timer is running, the ending reading still
                // holds its old value.
                return endingDomainProcessorTime - startingDomainProcessorTime;
            }
        }
        /// <summary>
        /// Returns the amount of CPU time used by the local process while timing was active.
        /// </summary>
        public TimeSpan LocalCpuTime
        {
            // The current domain is always sampled, whether or not another domain is being
            // tracked.
            get { return endingLocalProcessorTime - startingLocalProcessorTime; }
        }

        /// <summary>
        /// Sets the starting point for CPU usage for tracked AppDomains.
        /// </summary>
        public void Start()
        {
            started = true;
            // The other domain is read first and the current domain last. This keeps the current
            // domain's own overhead out of the start reading.
            if (null != appdomain) startingDomainProcessorTime = appdomain.TotalProcessorTime();
            startingLocalProcessorTime = AppDomain.CurrentDomain.TotalProcessorTime();
        }

        /// <summary>
        /// Resets the CPU timer to inactive and clears the CPU utilization of tracked timing.
        /// </summary>
        public void Reset()
        {
            startingLocalProcessorTime = new TimeSpan(0);
            startingDomainProcessorTime = new TimeSpan(0);
            endingLocalProcessorTime = new TimeSpan(0);
            endingDomainProcessorTime = new TimeSpan(0);
            started = false;
        }

        /// <summary>
        /// Stops tracking CPU usage.  Result can be viewed with DomainCpuTime.  Throws an exception if Start() has not first been performed.
        /// </summary>
        public void Stop()
        {
            // Stop without a matching Start throws, unlike the list class, which never throws.
            if (!started) throw new Exception("Cpu timer is not active");
            endingLocalProcessorTime = AppDomain.CurrentDomain.TotalProcessorTime();
            // The current domain was sampled first, in mirror order to Start, so the interval
            // brackets the tracked work.
            if (null != appdomain) endingDomainProcessorTime = appdomain.TotalProcessorTime();
            // Calling Stop twice in a row throws on the second call.
            started = false;
        }
    }

}
