using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LanviLor;

namespace LanviLor {
    /// <summary>
    /// A list wrapper whose members never throw to the caller, except while enumerating. Each
    /// operation first resets LastException and then fills it on failure, so it only describes the
    /// most recent call. Read it straight after the call whose result looks wrong.
    /// </summary>
    [Serializable()]
    public class DomainListCD<T>: CrossAppDomainObject, IDisposable
    {
        #region Fields
        List<T> localStorage;

        bool _disposed;
        private Exception lastException;
        #endregion

        #region Construction& destruction

        public DomainListCD()
        {
            localStorage = new List<T>();
        }//DomainList

        /// <summary>
        /// Self written List<T>. All functions have error handling.
        /// </summary>
        /// <param name="capacity"></param>
        public DomainListCD(int capacity)
        {
            localStorage = new List<T>(capacity);
        }//DomainList
        /// <summary>
        /// Dispose object, object cannot be accessed any more
        /// </summary>
        /// <param name="_disposing"></param>
        protected override void Dispose(bool _disposing)
        {
            // The flag makes repeated calls, including the one from the finalizer after an
            // explicit Dispose, clear only once.
            if (_disposed) return;

            // The storage is cleared before the base dispose, and the flag is only set after the
            // base dispose returns.
            localStorage.Clear();


            base.Dispose(_disposing);
            _disposed = true;
        }//Dispose

        ~DomainListCD()
        {
            // Passes false, so the base dispose is told the call did not come from user code.
            Dispose(false);

        }//Destructor


        #endregion
        #region Properties


        /// <summary>
        /// Gets or sets Storage capacity of object.
        /// Returns -1 if failed and sets <see cref="LastException"/>.
        /// </summary>
        public int Capacity
        {
            get
            {
                // -1 is returned on failure, which is never a valid capacity.
                int C = -1;
                try
                {
                    lastException = null;
                    C = localStorage.Capacity;
                }
                catch (Exception ex)
                {
                    lastException = new Exception(ex.Message, ex);
                    lastException.Source = "DomainList public int Capacity get";
                }
                return C;
            }//get_Capacity

            set
            {
                try
                {
                    lastException = null;
                    // Setting a capacity below Count makes List throw. The error is recorded, and
                    // the capacity stays unchanged.
                    localStorage.Capacity = value;
                }
                catch (Exception ex)
                {
                    lastException = new Exception(ex.Message, ex);
                    lastException.Source = "DomainList public int Capacity set";
                }

            }//set_Capacity
        }//Capacity

        public int Count
        {
            get
            {
                // -1 is returned on failure, which is never a valid count.
                int C = -1;
                try
                {
                    lastException = null;
                    C = localStorage.Count;
                }
                catch (Exception ex)
                {
                    lastException = new Exception(ex.Message, ex);
                    lastException.Source = "DomainList public int Count";
                }
                return C;
            }
        }
        public bool InDefaultDomain
        {
            get
            {
                // Starts as true, so a failed check reports the default domain.
                bool isDefaultDomain = true;
                try
                {
                    lastException = null;
                    isDefaultDomain = AppDomain.CurrentDomain.IsDefaultAppDomain();
                }
                catch (Exception ex)
                {
                    lastException = new Exception(ex.Message, ex);
                    lastException.Source = "DomainList public bool InDefaultDomain";
                }
                return isDefaultDomain;
            }
        }
        /// <summary>
        /// returns last exception
        /// </summary>
        public Exception LastException { get { return lastException; } }

        #endregion
        #region Methods


        /// <summary>
        /// Tries to add value to the end of the list.
        /// Monitors if value was added.
        /// If failed, value will not be added, will return -1 and <see cref="LastException"/> will be set
        /// </summary>
        /// <param name="element">Value to add.</param>
        /// <returns>Returns position that should indicate the index of added element.
        /// Returns -1 if failed to add and sets <see cref="LastException"/></returns>
        public int Add(T element)
        {
            lastException = null;
            // The count before the add is also the index the new element receives. For example, a
            // list of 3 items returns 3. If the count does not grow, the result becomes -1.
            int C = localStorage.Count;
            int newCount = C;
            try
            {
                localStorage.Add(element);
                newCount = localStorage.Count;
                if (newCount == C)
                {
                    C = -1;
                }
            }
            catch (Exception ex)
            {
                lastException = new Exception(ex.Message, ex);
                lastException.Source = "DomainList public int Add(T element)";
                C = -1;
            }
            
            return C;
        }
        /// <summary>
        /// Adds list of elements to the end of the list.
        /// </summary>
        /// <param name="elements">List of elements.</param>
        /// <returns>Result of adding.</returns>
        public int Add(List<T> elements)
        {
            lastException = null;
            int C;
            try
            {
                //This call is done to compare local storage count, before and after add operation.
                int count = C = localStorage.Count;

                localStorage.AddRange(elements);

                // Verifying against elements.Count only works if the input list is not changed
                // between AddRange and this line.
                count += elements.Count;

                //Verifying.
                if (count != localStorage.Count)
                {
                    C = -1;
                }

            }
            catch (Exception ex)
            {
                lastException = new Exception(ex.Message, ex);
                lastException.Source = "DomainList public int Add(List<T> elements)";
                C = -1;
            }


            return C;
        }
        /// <summary>
        /// Clears the list.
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
                lastException.Source = "DomainList public void Clear()";
            }
        }
        /// <summary>
        /// Gets the numerator for the list.
        /// </summary>
        /// <returns></returns>
        public IEnumerator GetEnumerator()
        {
            // Errors during enumeration are not caught or recorded. Changing the list while a
            // foreach runs makes the List enumerator throw to the caller.
            foreach(T d in localStorage)
            {
                yield return d;
            }
        }
        /// <summary>
        /// Removes a value located at a particular index.
        /// </summary>
        /// <param name="index"><see cref="Count"/> of values in a list that are behind the scenes</param>
        /// <returns></returns>
        public bool Remove(int index)
        {
            bool remResult = false;
            lastException = null;
            try
            {

                // An index outside 0..Count-1 makes RemoveAt throw. The error is recorded with the
                // index value, and false is returned.
                localStorage.RemoveAt(index);
                remResult = true;
            }
            catch (Exception ex)
            {
                lastException = new Exception(ex.Message, ex);
                lastException.Source = "public bool Remove(int index)" + Environment.NewLine +
                    "index value = " + index.ToString();
            }
            return remResult;
        }
        /// <summary>
        /// Removes range of values from a particular position.
        /// Normally there should't be full removal at once. Chunk removal should be a norm.
        /// </summary>
        /// <param name="startingNdx">Number of values counting from index=0</param>
        /// <param name="endingNdx">Number of values counting from index=0</param>
        /// <returns></returns>
        public bool Remove(int startingNdx, int endingNdx)
        {
            bool successDel = false;
            lastException = null;
            try
            {
                // Negative bounds are rejected before any swap or clamp. No other range check is
                // done here, so anything else reaches RemoveRange.
                if ((startingNdx < 0) || (endingNdx < 0))
                {
                    lastException = new IndexOutOfRangeException("Index out of range");
                    lastException.Source = "DomainList public bool Remove(int startingNdx, int endingNdx)." + Environment.NewLine +
                        "startingNdx value = " + startingNdx.ToString() + ", endingNdx value = " + endingNdx.ToString();
                    return successDel;
                }
                int tmp;
                // The bounds may be given in either order, and both ends are inclusive.
                if (endingNdx < startingNdx)
                {
                    tmp = endingNdx;
                    endingNdx = startingNdx;
                    startingNdx = tmp;
                }
                // The end is clamped to the last index. With 4 items, Remove(5, 2) becomes (2, 3)
                // and removes 2 items. A start equal to Count removes nothing and still returns
                // true. A start beyond Count makes RemoveRange throw, which returns false.
                if (endingNdx > localStorage.Count - 1)
                {
                    endingNdx = localStorage.Count - 1;
                }
                localStorage.RemoveRange(startingNdx, endingNdx - startingNdx + 1);
                successDel = true;
            }
            catch (Exception ex)
            {
                lastException = new Exception(ex.Message, ex);
                lastException.Source = "DomainList public bool Remove(int startingNdx, int endingNdx)." + Environment.NewLine +
                    "startingNdx value = " + startingNdx.ToString() + ", endingNdx value = " + endingNdx.ToString();
            }
            return successDel;
        }
        /// <summary>
        /// Removes the first occurrence of a value.
        /// </summary>
        /// <param name="text">Value to remove</param>
        /// <returns>returns true if removed</returns>
        public bool Remove(T text)
        {
            lastException = null;
            bool RemSucc = false;
            try
            {
                // The value is matched with the default equality comparer. A missing value returns
                // false while LastException stays null, which tells "not found" apart from a
                // failure.
                RemSucc = localStorage.Remove(text);
            }
            catch (Exception ex)
            {
                lastException = new Exception(ex.Message, ex);
                lastException.Source = "DomainList public bool Remove(T text)";
            }
            return RemSucc;
        }
        /// <summary>
        /// Returns a value from storage. if index was configured incorrectly - returns type default value.
        /// Sets and inside list flags for Last exception
        /// </summary>
        /// <param name="index">0 to <see cref="Count"/> of behind the scene arrays</param>
        /// <returns>value location index</returns>
        public T this[int index]
        {
            get
            {
                lastException = null;
                try
                {
                    // An out-of-range index returns default(T). For value types this cannot be
                    // told apart from a stored default, so check LastException.
                    if (index < 0 || index > localStorage.Count - 1)
                    {
                        lastException = new IndexOutOfRangeException("Index out of range");
                        lastException.Source = "DomainList public T this[int index] get. index = " + index.ToString();
                    }
                    else
                    {
                        return localStorage[index];
                    }
                }
                catch (Exception ex)
                {
                    lastException = new Exception(ex.Message, ex);
                    lastException.Source = "public T this[int index] get. index = " + index.ToString();
                }
                return default(T);//return default type
            }//get_index

            set
            {
                lastException = null;
                try
                {
                    // An out-of-range index leaves the list unchanged and only records the error.
                    if (index < 0 || index > localStorage.Count - 1)
                    {
                        lastException = new IndexOutOfRangeException("Index out of range");
                        lastException.Source = "DomainList public T this[int index] set. index = " + index.ToString();
                    }
                    else
                    {
                        localStorage[index] = value;

                    }
                }
                catch (Exception ex)
                {
                    lastException = new Exception(ex.Message, ex);
                    lastException.Source = "public T this[int index] set. index = " + index.ToString();
                }
            }//set_index
        }//this[int index...
        /// <summary>
        /// Retrieves single value at a particular position.
        /// </summary>
        /// <param name="index"></param>
        /// <returns>value at a particular position</returns>
        public T Retrieve(int index)
        {
            lastException = null;
            try
            {
                if ((index < 0) || (index > localStorage.Count - 1))
                {
                    lastException = new IndexOutOfRangeException("Index out of range");
                    lastException.Source = "DomainList public T Retrieve[int index]. index = " + index.ToString();
                    //default return executes
                }
                else
                {
                    return localStorage[index];
                }
            }
            catch (Exception ex)
            {
                lastException = new Exception(ex.Message, ex);
                lastException.Source = "DomainList public T Retrieve[int index]. index = " + index.ToString();
            }
            return default(T);
        }//Retrieve

        /// <summary>
        /// retrieves list of elements within a particular range.
        /// if the starting index lies beyond the list, returns empty list but does not set <see cref="LastException"/>
        /// </summary>
        /// <param name="startingNdx"></param>
        /// <param name="endingNdx"></param>
        /// <returns>list of elements. Empty and sets <see cref="LastException"/> if an index is negative</returns>
        public List<T> Retrieve(int startingNdx, int endingNdx)
        {
            lastException = null;
            try
            {
                if ((startingNdx < 0) || (endingNdx < 0))
                {
                    lastException = new IndexOutOfRangeException("Index out of range");
                    lastException.Source = "DomainList public List<T> Retrieve(index1, index2). (" +
                        startingNdx.ToString() + ", " + endingNdx.ToString() + ")";
                    return new List<T>();
                }
                if (startingNdx > endingNdx)
                {
                    int tmp = startingNdx;
                    startingNdx = endingNdx;
                    endingNdx = tmp;
                }
                // A start beyond Count returns an empty list and records no error, as the summary
                // states. A start equal to Count also returns empty, because the clamped end falls
                // below it and the loop does not run.
                if (startingNdx > localStorage.Count)
                {
                    return new List<T>();
                }
                // The end is clamped to the last index. With 4 items, Retrieve(10, 1) becomes (1,
                // 3) and returns 3 items. The returned list is a new list, so changing it does not
                // change the storage.
                if (endingNdx >= localStorage.Count - 1)
                {
                    endingNdx = localStorage.Count - 1;
                }
                // On an empty list, starting at 0, the end becomes -1 and the capacity 0, so an
                // empty list is returned.
                List<T> newList = new List<T>(endingNdx - startingNdx + 1);
                for (int i = startingNdx; i <= endingNdx; i++)
                {
                    newList.Add(localStorage[i]);
                }
                return newList;

            }
            catch (Exception ex)
            {
                lastException = new Exception(ex.Message, ex);
                lastException.Source = "public List<T> Retrieve(int startingNdx, int endingNdx)";
            }
            return new List<T>();
        }//Retrieve(x, y)

        /// <summary>
        /// Sorting of values.
        /// Cannot sort the complex datatype.
        /// </summary>
        /// <returns></returns>
        public bool Sort()
        {
            lastException = null;
            bool success = true;
            try
            {
                // Sort uses the default comparer for T. If T does not implement IComparable, it
                // throws, and false is returned.
                localStorage.TrimExcess();
                localStorage.Sort();
            }
            catch (Exception ex)
            {
                lastException = new Exception(ex.Message, ex);
                lastException.Source = "public bool Sort()";
                success = false;
            }
            return success;
        }
        /// <summary>
        /// Removes empty space from the stored information.
        /// </summary>
        /// <returns></returns>
        public bool TrimExcess()
        {
            lastException = null;
            bool result = true;
            try
            {
                localStorage.TrimExcess();
            }
            catch (Exception ex)
            {
                lastException = new Exception(ex.Message, ex);
                lastException.Source = "public bool TrimExcess()";
                result = false;
            }
            return result;
        }

        #endregion





    }//End DomainList
}
