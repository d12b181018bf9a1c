/*
 * Raises delegates and events of up to eight arguments after first taking a snapshot of the
 * delegate field. Each overload reads the field through Interlocked.CompareExchange with null as
 * both value and comparand. That call leaves the field as it was and returns its current value
 * behind a full memory barrier. Because the check and call use a local copy, a handler
 * unsubscribing on another thread in between cannot cause a NullReferenceException. A handler
 * removed just after the snapshot may still run once. With no subscribers nothing happens, and an
 * exception from one handler stops the remaining ones and reaches the caller.
 */
using System;
using System.Threading;

namespace PelraTro.Helpers
{
    public static class EventHelper
    {
        /// <summary>
        /// The delegate is passed by ref so the read sees the caller's field itself rather than a
        /// copy made at the call site.
        /// </summary>
        public static void RaiseEvent(ref Action eventDelegate)
        {
            Action handler = Interlocked.CompareExchange(ref eventDelegate, null, null);

            if (handler != null)
                handler();
        }

        /// <summary>
        /// One-argument form; the same argument goes to every subscribed handler.
        /// </summary>
        public static void RaiseEvent<TEventParam>(ref Action<TEventParam> eventDelegate, TEventParam eventParam)
        {
            Action<TEventParam> handler = Interlocked.CompareExchange(ref eventDelegate, null, null);

            if (handler != null)
                handler(eventParam);
        }

        /// <summary>
        /// The sender-plus-argument form, which LogServiceFactory uses for its OnTrace through
        /// OnFatal events.
        /// </summary>
        public static void RaiseEvent<TSender, TEventParam>(ref Action<TSender, TEventParam> eventDelegate,
            TSender sender, TEventParam eventParam)
        {
            Action<TSender, TEventParam> handler = Interlocked.CompareExchange(ref eventDelegate, null, null);

            if (handler != null)
                handler(sender, eventParam);
        }

        /// <summary>
        /// For standard EventHandler&lt;TEventArgs&gt; events; the constraint limits the argument
        /// type to EventArgs and its subclasses.
        /// </summary>
        public static void RaiseEvent<TEventArgs>(ref EventHandler<TEventArgs> eventHandler, object sender,
            TEventArgs eventArgs)
            where TEventArgs : EventArgs
        {
            EventHandler<TEventArgs> handler = Interlocked.CompareExchange(ref eventHandler, null, null);

            if (handler != null)
                handler(sender, eventArgs);
        }

        /// <summary>
        /// Same snapshot, check and invoke steps for the non-generic EventHandler.
        /// </summary>
        public static void RaiseEvent(ref EventHandler eventHandler, object sender, EventArgs eventArgs)
        {
            EventHandler handler = Interlocked.CompareExchange(ref eventHandler, null, null);

            if (handler != null)
                handler(sender, eventArgs);
        }


        /// <summary>
        /// The three- to eight-argument overloads repeat the same steps and differ only in arity.
        /// </summary>
        public static void RaiseEvent<TEventArgs1, TEventArgs2, TEventArgs3>(
            ref Action<TEventArgs1, TEventArgs2, TEventArgs3> eventDelegate, TEventArgs1 eventArgs1,
            TEventArgs2 eventArgs2, TEventArgs3 eventArgs3)
        {
            Action<TEventArgs1, TEventArgs2, TEventArgs3> handler =
                Interlocked.CompareExchange(ref eventDelegate, null, null);

            if (handler != null)
                handler(eventArgs1, eventArgs2, eventArgs3);
        }

        public static void RaiseEvent<TEventArgs1, TEventArgs2, TEventArgs3, TEventArgs4>(
            ref Action<TEventArgs1, TEventArgs2, TEventArgs3, TEventArgs4> eventDelegate, TEventArgs1 eventArgs1,
            TEventArgs2 eventArgs2, TEventArgs3 eventArgs3, TEventArgs4 eventArgs4)
        {
            Action<TEventArgs1, TEventArgs2, TEventArgs3, TEventArgs4> handler =
                Interlocked.CompareExchange(ref eventDelegate, null, null);

            if (handler != null)
                handler(eventArgs1, eventArgs2, eventArgs3, eventArgs4);
        }

        public static void RaiseEvent<TEventArgs1, TEventArgs2, TEventArgs3, TEventArgs4, TEventArgs5>(
            ref Action<TEventArgs1, TEventArgs2, TEventArgs3, TEventArgs4, TEventArgs5> eventDelegate,
            TEventArgs1 eventArgs1, TEventArgs2 eventArgs2, TEventArgs3 eventArgs3, TEventArgs4 eventArgs4,
            TEventArgs5 eventArgs5)
        {
            Action<TEventArgs1, TEventArgs2, TEventArgs3, TEventArgs4, TEventArgs5> handler =
                Interlocked.CompareExchange(ref eventDelegate, null, null);

            if (handler != null)
                handler(eventArgs1, eventArgs2, eventArgs3, eventArgs4, eventArgs5);
        }

        public static void RaiseEvent<TEventArgs1, TEventArgs2, TEventArgs3, TEventArgs4, TEventArgs5, TEventArgs6>(
            ref Action<TEventArgs1, TEventArgs2, TEventArgs3, TEventArgs4, TEventArgs5, TEventArgs6> eventDelegate,
            TEventArgs1 eventArgs1, TEventArgs2 eventArgs2, TEventArgs3 eventArgs3, TEventArgs4 eventArgs4,
            TEventArgs5 eventArgs5, TEventArgs6 eventArgs6)
        {
            Action<TEventArgs1, TEventArgs2, TEventArgs3, TEventArgs4, TEventArgs5, TEventArgs6> handler =
                Interlocked.CompareExchange(ref eventDelegate, null, null);

            if (handler != null)
                handler(eventArgs1, eventArgs2, eventArgs3, eventArgs4, eventArgs5, eventArgs6);
        }

        public static void
            RaiseEvent<TEventArgs1, TEventArgs2, TEventArgs3, TEventArgs4, TEventArgs5, TEventArgs6, TEventArgs7>(
            ref Action<TEventArgs1, TEventArgs2, TEventArgs3, TEventArgs4, TEventArgs5, TEventArgs6, TEventArgs7>
                eventDelegate, TEventArgs1 eventArgs1, TEventArgs2 eventArgs2, TEventArgs3 eventArgs3,
            TEventArgs4 eventArgs4, TEventArgs5 eventArgs5, TEventArgs6 eventArgs6, TEventArgs7 eventArgs7)
        {
            Action<TEventArgs1, TEventArgs2, TEventArgs3, TEventArgs4, TEventArgs5, TEventArgs6, TEventArgs7> handler =
                Interlocked.CompareExchange(ref eventDelegate, null, null);

            if (handler != null)
                handler(eventArgs1, eventArgs2, eventArgs3, eventArgs4, eventArgs5, eventArgs6, eventArgs7);
        }

        /// <summary>
        /// Eight arguments is the largest arity offered here; a delegate with more parameters needs
        /// its own overload.
        /// </summary>
        public static void
            RaiseEvent<TEventArgs1, TEventArgs2, TEventArgs3, TEventArgs4, TEventArgs5, TEventArgs6, TEventArgs7,
                TEventArgs8>(
            ref
                Action<TEventArgs1, TEventArgs2, TEventArgs3, TEventArgs4, TEventArgs5, TEventArgs6, TEventArgs7,
                    TEventArgs8> eventDelegate, TEventArgs1 eventArgs1, TEventArgs2 eventArgs2, TEventArgs3 eventArgs3,
            TEventArgs4 eventArgs4, TEventArgs5 eventArgs5, TEventArgs6 eventArgs6, TEventArgs7 eventArgs7,
            TEventArgs8 eventArgs8)
        {
            Action<TEventArgs1, TEventArgs2, TEventArgs3, TEventArgs4, TEventArgs5, TEventArgs6, TEventArgs7, TEventArgs8> handler =
                Interlocked.CompareExchange(ref eventDelegate, null, null);

            if (handler != null)
                handler(eventArgs1, eventArgs2, eventArgs3, eventArgs4, eventArgs5, eventArgs6, eventArgs7, eventArgs8);
        }
    }
}
