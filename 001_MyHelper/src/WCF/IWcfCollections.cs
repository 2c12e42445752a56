/*
 * Declares a disposable contract whose implementers can be started and stopped.
 */
using System;

namespace MyHelper.WCF
{
    public interface IWcfCollections : IDisposable
    {
        void Stop();
        void Start();
    }
}
