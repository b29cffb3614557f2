using System;
using System.Collections.Generic;
using System.Runtime.Remoting;

/// <summary>
/// Cross application domain object.
/// </summary>
public abstract class CrossAppDomainObject : MarshalByRefObject, IDisposable
{
    /// <summary>
    /// True if current object has been disposed.
    /// </summary>
    private bool _disposed;

    /// <summary>
    /// Gets the marshal by reference objects nested in current object.
    /// </summary>
    protected virtual IEnumerable<MarshalByRefObject> NestedMarshalByRefObjects
    {
        get
        {
            // By default there are no nested objects. Subclasses override this to list objects
            // handed across the domain boundary, so they are disconnected too.
            yield break;
        }
    }

    /// <summary>
    /// Finalizes an instance of the <see cref="CrossAppDomainObject"/> class.
    /// </summary>
    ~CrossAppDomainObject() 
    { 
        // On the finalizer path the object still disconnects, unless Dispose already ran.
        this.Dispose(false); 
    }

    /// <summary>
    /// Disconnects the object from the remoting infrastructure.
    /// </summary>
    private void Disconnect()
    {
        // The null lease keeps the object alive indefinitely, so disconnecting is what ends remote
        // access and lets it be collected.
        RemotingServices.Disconnect(this);
        foreach (MarshalByRefObject mbro in NestedMarshalByRefObjects)
        {
            RemotingServices.Disconnect(mbro);
        }
    }

    /// <summary>
    /// Obtains a lifetime service object to control the lifetime policy for this instance.
    /// </summary>
    /// <returns>Null.</returns>
    /// <remarks>This method will prevent the object from disconnecting after some time has passed 
    /// or some number of calls have been made.</remarks>
    public sealed override object InitializeLifetimeService()
    {
        // force client's call to dispose, or keep-object-forever.
        return null;
    }

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    /// <remarks>Disconnects from .NET remoting infrastructure to enable garbage collection.</remarks>
    public void Dispose()
    {
        GC.SuppressFinalize(this);
        this.Dispose(true);
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources
    /// </summary>
    /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources</param>
    protected virtual void Dispose(bool disposing)
    {
        // Repeat calls do nothing. The flag is set only after Disconnect returns, so if Disconnect
        // throws, the flag stays unset.
        if (_disposed)
            return;

        this.Disconnect();
        _disposed = true;
    }
}
