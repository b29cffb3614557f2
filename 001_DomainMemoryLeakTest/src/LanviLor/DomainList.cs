using System;
using System.Collections.Generic; 

namespace LanviLor 
{ 
	/// <summary> 
	/// <para>
	/// This class contains a protected 'List of type T' that is stored on the local machine. 
	/// This class can be added to .NET Interop, Remoting & Web Services easily.
	/// </para>
	/// <para>
	/// Be sure that type T is serializable when using remoting.
	/// </para> 
	/// </summary>  
	[Serializable] 
	public class DomainList<T> : MarshalByRefObject, IDisposable 
	{ 
		/// <summary>
		/// Every public member reaches the elements only through this list, and failures are
		/// recorded in lastException rather than thrown to the caller.
		/// </summary>
		List<T> localStorage; 

		/// <summary> 
		/// ctor - Initializes a DomainList class instance. 
		/// </summary>  
		public DomainList() 
		{	 
			localStorage = new List<T>();
		} 

		/// <summary> 
		/// ctor - Initializes a DomainList class instance. Leases will not expire. 
		/// </summary>
		/// <param name="capacity">the initial capacity of the DomainList</param>
		public DomainList(int capacity)
		{
			localStorage = new List<T>(capacity);
		}

		/// <summary> 		
		/// Lease will not expire.
		/// </summary> 
		public override object InitializeLifetimeService()  
		{ 
			// A null lifetime service gives the remoting proxy an infinite lease, so the object
			// stays reachable across domains until it is disconnected or its domain unloads.
			return null; 
		} 

		#region IDisposable Members 
		/// <summary>  
		/// Any used memory in this class will be freed when this method is called.  
		/// </summary>  
		public void Dispose() 
		{ 
			Dispose(true); 
			// Suppressing finalization stops the finalizer from calling Dispose(false) again once
			// an explicit Dispose has run.
			GC.SuppressFinalize(this); 
		} 

		/// <summary> 
		/// Dispose(bool disposing) executes in two distinct scenarios.
		/// </summary> 
		/// <param name="disposing"> 
		/// If disposing equals true, the method has been called directly or 
		/// indirectly by a user's code. Managed and unmanaged resources 
		/// can be disposed. 
		/// If disposing equals false, the method has been called by the 
		/// runtime from inside the finalizer and you should not reference other 
		/// objects. Only unmanaged resources can be disposed. 
		/// </param> 
		private void Dispose(bool disposing) 
		{ 
			// The guard makes a second Dispose harmless; the list is cleared only on an explicit
			// call, never from the finalizer.
			if (!this.Disposed) 
			{ 
				if (disposing) 
				{ 
					// Dispose managed resources. 
					localStorage.Clear();
				}
			} 				
			this.Disposed = true; 
		} 

		private bool Disposed;
		#endregion IDisposable Members 

		/// <summary>  
		/// Destructor. Using the Dispose() ought to eliminate the need for this destructor.  
		/// </summary>  
		~DomainList() 
		{ 
			// Do not re-create Dispose clean-up code here. 
			Dispose(false); 
		} 

		#region Public Members 

		/// <summary>
		/// Each member that uses this field resets it on entry, so it describes only the most
		/// recent call.
		/// </summary>
		private System.Exception lastException = null;

		/// <summary> 
		/// Gets/Sets the number of elements that the internal list can contain 
		/// without resizing. Returns -1 if getting and failure ocurres.
		/// </summary> 
		public int Capacity
		{ 
			get 
			{ 
				int retVal = -1;
				try 
				{
					lastException = null; 				
					retVal = localStorage.Capacity;
				} 
				catch (System.Exception e) 
				{ 
					// The original exception is wrapped as the inner exception, and Source records
					// which member failed, because a caller in another domain sees only this
					// property.
					lastException = new System.Exception(e.Message, e);
					lastException.Source = "DomainList public int Capacity get";
				} 
				return retVal; 
			} 
			set 
			{ 
				try 
				{ 
					lastException = null; 
					localStorage.Capacity = value;
				} 
				catch (System.Exception e) 
				{ 
					lastException = new System.Exception(e.Message, e);
					lastException.Source = "DomainList public int Capacity set";
				} 
			} 
		}

		/// <summary> 
		/// Gets the number of contained objects in the DomainList. 
		/// </summary>  
		public int Count 
		{ 
			get
			{ 
				int retVal = -1;
				try 
				{ 
					lastException = null; 
					retVal = localStorage.Count;
				} 
				catch (System.Exception e) 
				{ 
					lastException = new System.Exception(e.Message, e);
					lastException.Source = "DomainList public int Count";
				} 
				return retVal; 
			} 
		} 

		/// <summary> 
		/// Returns a value to indicate whether the application is running in the application's default domain. 
		/// Returns true if the running application is the default AppDomain for the process. 
		/// Success is indicated when LastException is set to null. 
		/// </summary>  
		public bool InDefaultDomain 
		{  
			get 
			{
				// True is returned on failure, so callers must check LastException to tell a
				// failure from a genuine default domain.
				bool retVal = true;
				try 
				{ 
					lastException = null; 
					retVal = AppDomain.CurrentDomain.IsDefaultAppDomain();	
				} 
				catch (System.Exception e) 
				{ 
					lastException = new System.Exception(e.Message, e);
					lastException.Source = "DomainList public bool InDefaultDomain";
				} 
				return retVal; 
			} 
		} 

		/// <summary> 
		/// Use this property to retrieve an Exception if one of the other public methods fails. 
		/// </summary>  
		public Exception LastException 
		{ 
			get{ return lastException; } 
		}

		/// <summary> 
		/// Adds a new element to the List. Returns the count value of the 
		/// internal list before the element is added. 
		/// Returns -1 if failure ocurs. 
		/// </summary>        
		public int Add(T element) 
		{ 
			lastException = null; 
			// Count is read before the try block so the return value is the index the new element
			// will occupy, e.g. 4 for a list that held 4 items.
			int retVal = localStorage.Count; 
			int newCount = retVal; 
			try 
			{ 
				localStorage.Add(element); 
				newCount = localStorage.Count;
				// List.Add always grows Count by one, so this check only fires if the list changes
				// in some unexpected way.
				if (newCount == retVal)
				{
					retVal = -1;
				} 
			} 
			catch (System.Exception e) 
			{ 
				lastException = new System.Exception(e.Message, e);
				lastException.Source = "DomainList public int Add(T element)";
				retVal = -1;
			} 
			return retVal; 
		} 

		/// <summary> 
		/// Adds a new range of elements to the end of the List. Returns the count value of the 
		/// internal list before the range of elements is added. 
		/// Returns -1 if failure ocurs. 
		/// </summary>        
		public int Add(List<T> elements) 
		{ 
			lastException = null; 
			int retVal;
			try 
			{ 
				retVal = localStorage.Count; 
				int thisCount = retVal;
				localStorage.AddRange(elements);
				// A null elements makes AddRange throw before this line, which leads to the catch
				// and a return of -1.
				thisCount += elements.Count;
				if (thisCount != localStorage.Count)
				{
					retVal = -1;
				}
			} 
			catch (System.Exception e) 
			{ 
				lastException = new System.Exception(e.Message, e);
				lastException.Source = "DomainList public int Add(List<T> elements)";
				retVal = -1;
			} 
			return retVal; 
		} 

		/// <summary> 
		/// Clears the contents of the list. 
		/// </summary>        
		public void Clear() 
		{ 
			lastException = null; 
			try 
			{ 
				localStorage.Clear();                
			} 
			catch (System.Exception e) 
			{ 
				lastException = new System.Exception(e.Message, e);
				lastException.Source = "DomainList public void Clear()";
			} 
		}

		/// <summary>
		/// Returns an enumerator that iterates through the DomainList . 
		/// </summary>
		public System.Collections.IEnumerator GetEnumerator()
		{ 
			// The iterator runs lazily in the caller's domain, and List<T> throws if the list is
			// modified while it is being enumerated.
			foreach(T item in localStorage) 
			{ 
				yield return item;
			} 
		}

		/// <summary> 
		/// Removes the item at the given index from the list. Success is true if the
		/// element is successfully removed.
		/// </summary> 
		public bool Remove(int index) 
		{ 
			bool success = false;
			lastException = null; 
			try 
			{ 
				localStorage.RemoveAt(index); 
				success = true;
			} 
			catch (System.Exception e) 
			{ 
				lastException = new System.Exception(e.Message, e);
				lastException.Source = "public bool Remove(int index)" + Environment.NewLine + "index value = " + index.ToString();
			} 
			return success; 
		} 

		/// <summary> 
		/// Removes a given range from the List, starting at index startingNdx 
		/// and ending at index endingNdx. 
		/// </summary>  
		public bool Remove(int startingNdx, int endingNdx) 
		{ 
			bool success = false;
			lastException = null;             
			try 
			{ 				
				// Negative indices are rejected before swapping, so a negative value never becomes
				// the start of the range.
				if (startingNdx < 0 || endingNdx < 0) 
				{ 
					lastException = new System.IndexOutOfRangeException(@"Index out of range"); 
					lastException.Source = "DomainList public bool Remove(int startingNdx, int endingNdx)." + Environment.NewLine + "startingNdx value = " + startingNdx.ToString() + ", endingNdx value = " + endingNdx.ToString();
					return success;
				} 
				else 
				{ 
					if (endingNdx < startingNdx) 
					{ 
						int tmp = endingNdx; 
						endingNdx = startingNdx; 
						startingNdx = tmp; 
					} 
					// Indices are swapped first so this clamp only has to correct the larger one.
					// Example: Count 5, (7, 2) becomes (2, 7), then (2, 4), and RemoveRange
					// removes three elements.
					if (endingNdx >= localStorage.Count) 
					{ 
						// if we're here, the starting index is good, ending index needs to be fixed.
						endingNdx = localStorage.Count - 1; 
					} 
					// A start at or past Count still reaches RemoveRange, which throws there; the
					// catch below then reports it through LastException and returns false.
					localStorage.RemoveRange(startingNdx, endingNdx - startingNdx + 1); 
					success = true;
				} 

			} 
			catch (System.Exception e) 
			{ 
				lastException = new System.Exception(e.Message, e);
				lastException.Source = "DomainList public bool Remove(int startingNdx, int endingNdx)." + Environment.NewLine + "startingNdx value = " + startingNdx.ToString() + ", endingNdx value = " + endingNdx.ToString();
			} 
			return success; 
		}

		/// <summary> 
		/// Removes the element identified by text from the list. Returns true if item is removed.
		/// Returns false if item is not removed, or if failure occurs.
		/// </summary>
		public bool Remove(T text)
		{
			lastException = null;  
			bool success = false;
			try 
			{ 
				success = localStorage.Remove(text);
			} 
			catch (System.Exception e) 
			{ 
				lastException = new System.Exception(e.Message, e);  
				lastException.Source = "DomainList public bool Remove(T text)";
			} 
			return success; 
		} 

		/// <summary> 
		/// Same as Retrieve(int) method. Returns object if retrieval is successful.
		/// Returns the default value of T for failure detection.
		/// </summary> 
		public T this [int index] 
		{ 
			get 
			{  
				lastException = null; 
				try 
				{ 					
					// An out-of-range index returns default(T), which cannot be told apart from a
					// stored default value; check LastException instead.
					if (index < 0 || index > localStorage.Count - 1) 
					{ 
						lastException = new System.IndexOutOfRangeException(@"Index out of range");  
						lastException.Source = "DomainList public T this[int index] get. index = " + index.ToString();
					} 
					else 
					{ 
						return localStorage[index];
					} 
				} 
				catch (System.Exception e) 
				{ 
					lastException = new System.Exception(e.Message, e);  
					lastException.Source = "public T this[int index] get. index = " + index.ToString();
				} 
				return default(T);
			} 
			set 
			{ 
				lastException = null; 
				try 
				{ 					
					if (index < 0 || index > localStorage.Count - 1) 
					{ 
						lastException = new System.IndexOutOfRangeException(@"Index out of range");  
						lastException.Source = "DomainList public T this[int index] set. index = " + index.ToString();
					} 
					else 
					{ 
						localStorage[index] = value;
					} 
				} 
				catch (System.Exception e) 
				{ 
					lastException = new System.Exception(e.Message, e);  
					lastException.Source = "public T this[int index] set. index = " + index.ToString();
				} 
			} 			
		} 

		/// <summary> 
		/// Retrieves the object at the given index. Returns object if successful. 
		/// Returns the default value of T for failure detection. 
		/// </summary>  
		public T Retrieve(int index) 
		{ 
			lastException = null; 
			try 
			{ 				
				if (index < 0 || index > localStorage.Count - 1) 
				{ 
					lastException = new System.IndexOutOfRangeException(@"Index out of range"); 
					lastException.Source = "DomainList public T Retrieve[int index]. index = " + index.ToString();
				} 
				else 
				{ 
					return localStorage[index];	
				} 
			} 
			catch (System.Exception e) 
			{ 
				lastException = new System.Exception(e.Message, e);  
				lastException.Source = "DomainList public T Retrieve[int index]. index = " + index.ToString();
			} 
			return default(T);
		} 

		/// <summary> 
		/// Retrieves a List of objects in the List, starting at index startingNdx 
		/// and ending at index endingNdx. Returns a List if successful. Otherwise returns a 
		/// new List. Sets LastException if failure occurs. use LastException != null for 
		/// failure detection. 
		/// </summary>  
		public List<T> Retrieve(int startingNdx, int endingNdx) 
		{ 
			lastException = null;             
			try 
			{ 				
				if (startingNdx < 0 || endingNdx < 0) 
				{ 
					lastException = new System.IndexOutOfRangeException(@"Index out of range");  
					lastException.Source = "DomainList public List<T> Retrieve(index1, index2). (" + startingNdx.ToString() + ", " + endingNdx.ToString() + ")";
					return new List<T>();
				} 
				else 
				{ 
					if (startingNdx > endingNdx) 
					{ 
						int tmp = startingNdx; 
						startingNdx = endingNdx; 
						endingNdx = tmp; 
					} 
					// Only a start strictly above Count returns empty here; a start equal to Count
					// falls through, the end clamps to Count - 1, the new List gets capacity 0 and
					// the loop adds nothing. Example: Count 3, (3, 5) becomes end 2 and an empty
					// list.
					if (startingNdx > localStorage.Count) 
					{ 
						// if we're here, both indices are too big.  			
						return new List<T>();	
					} 
					// On an empty list this clamps endingNdx to -1, which keeps the loop below
					// from running.
					if (endingNdx >= localStorage.Count - 1) 
					{ 
						// if we're here, ending index is too large
						endingNdx = localStorage.Count - 1;
					} 
					// After swapping and clamping, endingNdx - startingNdx + 1 is the exact
					// element count, e.g. (1, 9) on a list of 4 gives end 3 and capacity 3.
					List<T> range = new List<T>(endingNdx - startingNdx + 1); 
					for (int cnt = startingNdx; cnt <= endingNdx; cnt++) 
					{ 
						range.Add(localStorage[cnt]);                        
					} 
					return range;
				} 
			} 
			catch (System.Exception e) 
			{
				lastException = new System.Exception(e.Message, e);  
				lastException.Source = "public List<T> Retrieve(int startingNdx, int endingNdx)";
			} 
			return new List<T>();
		} 

		/// <summary>  
		/// Sorts the elements in the entire System.Collections.Generic.List using 
		/// the System.Collections.Generic.Comparer`1 generic interface.  
		/// Returns true if sort succeeds,
		/// or false if sort fails. 
		/// </summary>  
		public bool Sort()
		{
			lastException = null; 
			bool worked = true;
			try 
			{ 
				// Trimming first frees any unused capacity before the sort. Sort throws
				// InvalidOperationException when T has no default comparer, and that failure is
				// reported as false.
				localStorage.TrimExcess();
				localStorage.Sort();
			} 
			catch (System.Exception e) 
			{ 
				lastException = new System.Exception(e.Message, e);
				lastException.Source = "public bool Sort()";
				worked = false;
			} 
			return worked;
		} 

		/// <summary>
		///  Sets the capacity to the actual number of elements in 
		///  the List, if that number is less than a threshold value. 
		/// </summary> 
		public bool TrimExcess()
		{
			lastException = null; 
			bool success = true;
			try 
			{
				localStorage.TrimExcess();
			} 
			catch (System.Exception e) 
			{ 
				lastException = new System.Exception(e.Message, e);
				lastException.Source = "public bool TrimExcess()";
				success = false;
			}
			return success;
		}

		#endregion 
	} 
}
