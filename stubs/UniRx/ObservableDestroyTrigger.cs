// Stand-in for UniRx.Triggers' ObservableDestroyTrigger, plain: holds what AddTo(component) registered and disposes it
// when its GameObject is destroyed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx.Triggers
{
    public class ObservableDestroyTrigger : MonoBehaviour
    {
        // Not copied by Instantiate: a copy starts with nothing registered.
        [NonSerialized]
        List<IDisposable> disposables;
        [NonSerialized]
        bool finished;

        internal void Add(IDisposable disposable)
        {
            if (finished)
            {
                disposable.Dispose();
                return;
            }
            if (disposables == null)
            {
                disposables = new List<IDisposable>();
            }
            disposables.Add(disposable);
        }

        void OnDestroy()
        {
            finished = true;
            List<IDisposable> toDispose = disposables;
            disposables = null;
            if (toDispose == null)
            {
                return;
            }
            foreach (IDisposable disposable in toDispose)
            {
                disposable.Dispose();
            }
        }
    }
}
