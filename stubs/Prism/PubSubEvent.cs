// Stand-in for Prism.Events (not served here): a small working event aggregator.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Prism.Events
{
    public enum ThreadOption
    {
        /// <summary>The subscriber runs on the thread that publishes.</summary>
        PublisherThread,
        /// <summary>The subscriber runs through the SynchronizationContext of the thread that
        /// subscribed, when that thread had one; otherwise on the publishing thread.</summary>
        UIThread,
        /// <summary>The subscriber runs on a thread-pool thread.</summary>
        BackgroundThread
    }

    public sealed class SubscriptionToken
    {
    }

    /// <summary>
    /// An event that carries a payload of type TPayload to its subscribers. Unless asked to keep
    /// it alive, a subscription holds its target weakly, so a collected subscriber drops out.
    /// </summary>
    public class PubSubEvent<TPayload>
    {
        private sealed class Subscription
        {
            public SubscriptionToken Token;
            public Action<TPayload> StrongAction;
            public WeakReference Target;
            public MethodInfo Method;
            public ThreadOption ThreadOption;
            public SynchronizationContext Context;
            public Predicate<TPayload> Filter;

            /// <summary>Returns null once a weakly held target has been collected.</summary>
            public Action<TPayload> GetAction()
            {
                if (StrongAction != null)
                    return StrongAction;
                object target = Target.Target;
                return target == null ? null : (Action<TPayload>)Delegate.CreateDelegate(typeof(Action<TPayload>), target, Method);
            }

            public bool Matches(Action<TPayload> action)
            {
                if (StrongAction != null)
                    return StrongAction == action;
                return Method == action.Method && ReferenceEquals(Target.Target, action.Target);
            }
        }

        private readonly List<Subscription> _subscriptions = new List<Subscription>();

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption = ThreadOption.PublisherThread, bool keepSubscriberReferenceAlive = false, Predicate<TPayload> filter = null)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));

            var subscription = new Subscription
            {
                Token = new SubscriptionToken(),
                ThreadOption = threadOption,
                Context = SynchronizationContext.Current,
                Filter = filter
            };
            // Static methods and lambdas closing over nothing have no target to hold weakly.
            if (keepSubscriberReferenceAlive || action.Target == null)
                subscription.StrongAction = action;
            else
            {
                subscription.Target = new WeakReference(action.Target);
                subscription.Method = action.Method;
            }

            lock (_subscriptions)
                _subscriptions.Add(subscription);
            return subscription.Token;
        }

        public void Unsubscribe(Action<TPayload> subscriber)
        {
            lock (_subscriptions)
            {
                Subscription found = _subscriptions.FirstOrDefault(s => s.Matches(subscriber));
                if (found != null)
                    _subscriptions.Remove(found);
            }
        }

        public void Publish(TPayload payload)
        {
            List<Subscription> current;
            lock (_subscriptions)
            {
                _subscriptions.RemoveAll(s => s.StrongAction == null && !s.Target.IsAlive);
                current = _subscriptions.ToList();
            }

            foreach (Subscription subscription in current)
            {
                Action<TPayload> action = subscription.GetAction();
                if (action == null)
                    continue;
                if (subscription.Filter != null && !subscription.Filter(payload))
                    continue;

                switch (subscription.ThreadOption)
                {
                    case ThreadOption.UIThread when subscription.Context != null:
                        subscription.Context.Post(_ => action(payload), null);
                        break;
                    case ThreadOption.BackgroundThread:
                        Task.Run(() => action(payload));
                        break;
                    default:
                        action(payload);
                        break;
                }
            }
        }
    }
}
