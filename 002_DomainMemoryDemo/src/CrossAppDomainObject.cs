using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting;

/// <summary>
/// Provides a remoting-type object that spans AppDomains for .NET 4.0.
/// </summary>
public abstract class CrossAppDomainObject : MarshalByRefObject, IDisposable
{
    private bool _disposed;

    /// <summary>
    /// Initializes a new instance of the <see cref="CrossAppDomainObject" /> class.
    /// </summary>
    /// <remarks>The first time a method is invoked on an instance of this object from another
    ///  AppDomain, it will be essentially "cloned" in that AppDomain. It may be only ONE Class for 
    ///  every AppDomain that calls it.</remarks>
    protected CrossAppDomainObject()
    {
    }

    /// <summary>
    /// Enumerates other MarshalByRefObjects nested within this object that will need to be disconnected
    /// </summary>
    /// <remarks>Within this property, 'yield return' the instances to disconnect.</remarks>
    protected virtual IEnumerable<MarshalByRefObject> NestedMarshalByRefObjects
    {
        // Empty by default. Derived classes that hold other MarshalByRefObjects must yield them
        // here, or those objects stay connected.
        get { yield break; }
    }

    /// <summary>
    /// Performs the actual disconnect on this object and the nested objects.
    /// </summary>
    private void Disconnect()
    {
        // Disconnects this object first. After that, proxies in other domains fail on their next
        // call.
        RemotingServices.Disconnect(this);
        foreach (var obj in NestedMarshalByRefObjects)
            RemotingServices.Disconnect(obj);
    }

    /// <summary>
    /// Overrides the Lifetime Service Initializer
    /// </summary>
    public sealed override object InitializeLifetimeService()
    {
        // Returning null designates an infinite lifetime
        return null;
    }

    /// <summary>
    /// Performs the Dispose() method to conclude garbage collection for the object.
    /// </summary>
    public void Dispose()
    {
        // Finalization is suppressed before disposing, so the finalizer cannot run Dispose(false)
        // later on the same object.
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    /// <summary>
    /// Generic Dispose method.  Must still call the base method when disposing in your derived classes.
    /// </summary>
    /// <param name="disposing">Set to true to dispose of local resources as well as unmanaged resources; false otherwise.</param>
    protected virtual void Dispose(bool disposing)
    {
        // Guards against repeated Dispose calls and against a finalizer running after an explicit
        // Dispose.
        if (_disposed) return;
        Disconnect();
        _disposed = true;
    }

    /// <summary>
    /// Destructor.  Only shuts down local resources (i.e. false is passed to Dispose() method).
    /// </summary>
    ~CrossAppDomainObject()
    {
        // Calls Disconnect from the finalizer thread. This needs the remoting infrastructure to
        // still be usable at that point.
        Dispose(false);
    }
}
