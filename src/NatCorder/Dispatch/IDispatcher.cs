/*
 * Dispatch takes an Action to run, and dispatchers are disposable through IDisposable.
 */
namespace NatCorder.Dispatch {

    using System;

    public interface IDispatcher : IDisposable {

        void Dispatch (Action action);
    }
}
