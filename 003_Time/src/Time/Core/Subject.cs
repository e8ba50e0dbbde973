/*
 * Implements an observer list that a subject notifies of its changes. subscribe and unsubscribe
 * manage a list of Observer references compared by identity, and notify calls update(this) on each
 * one unless the Silent flag is set in subjectState. The silence setter ties these together,
 * because switching silence off sends one catch-up notification. The observer list is excluded
 * from serialization and rebuilt empty after deserialization, and semiShallowCopy likewise gives a
 * clone its own empty list and a zeroed id, so observers never carry over to copies.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using TIME.Core.Metadata;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.Serialization;

namespace TIME.Core
{
    [Serializable]
    public class Subject : ISubject
    {
        #region Constants

        /// <summary>
        /// Starting capacity for the observer list, used by the constructor and after
        /// deserialization; the list can still grow past it.
        /// </summary>
        public const int INITIAL_OBSERVER_CAPACITY = 5;

        #endregion

        #region Variables

        [NonSerialized]
        [Ignore]
        protected IList<Observer> _observers;

        [Ignore]
        private SubjectState _subjectState;

        [NonSerialized]
        [Ignore]
        protected ObserverPersistentWrapper observerWrapper;

        #endregion

        #region Constructors

        public Subject()
        {
            _observers = new List<Observer>(INITIAL_OBSERVER_CAPACITY);
            observerWrapper = new ObserverPersistentWrapper(_observers);
            _subjectState = SubjectState.None;
        }

        #endregion

        #region Properties

        [Ignore]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected virtual ObserverPersistentWrapper ObserverWrapper
        {
            get {
                return observerWrapper;
            }
            set {
                this.observerWrapper = value;
                // Replacing the wrapper also swaps in its internal list, so _observers and the
                // wrapper stay paired.
                this._observers = this.observerWrapper.ObserverInternalList;
            }
        }

        [Ignore]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual IList<Observer> Observers
        {
          get {
            return _observers;
          }
          set {
            this._observers = value;
          }
        }

        [Browsable(false)]
        public virtual int ObserverCount
        {
            get {
                return _observers.Count;
            }
        }

        [Ignore]
        [Browsable(false)]
        public virtual bool silence {
          get {
            return (subjectState & SubjectState.Silent) != 0;
          }
          set
          {
            // Only a change from silent to audible triggers notify, so observers hear once about
            // changes made while silenced; the flag must be cleared first because notify does
            // nothing while Silent is set.
            if (this.silence && !value)
            {
              subjectState &= ~SubjectState.Silent;
              this.notify();
            }
            else
            if (value)
              subjectState |= SubjectState.Silent;
            else
              subjectState &= ~SubjectState.Silent;
          }
        }

        [Ignore]
        public virtual SubjectState subjectState {
            get {
                return this._subjectState;
            }
            set {
                this._subjectState = value;
            }
        }
        
        #endregion

        #region Methods

        protected virtual Subject semiShallowCopy()
        {//Note: this means that the created object does not refer to any registered observers.
            // MemberwiseClone copies every field, including the reference to this subject's
            // observer list, so the list and wrapper are replaced below to keep the clone's
            // subscriptions separate.
            Subject result = (Subject)this.MemberwiseClone();
            this.ResetId(result);
            result._observers = new List<Observer>();
            result.ObserverWrapper = new ObserverPersistentWrapper(result._observers);                    
            return result;
        }

        private void ResetId(Subject result)
        {

            // Looks for an instance member named id and sets it to 0, trying a non-public property
            // and a non-public field first; members absent on the runtime type are skipped.
            PropertyInfo thisPInfo = result.GetType().GetProperty("id", BindingFlags.NonPublic | BindingFlags.Instance);
            if(!(thisPInfo==null))
                thisPInfo.SetValue(result, 0, null);

            FieldInfo thisIdInfo = result.GetType().GetField("id", BindingFlags.NonPublic | BindingFlags.Instance);
            if (!(thisIdInfo == null))
                thisIdInfo.SetValue(result, 0);

            // The lookups without flags find public members, which the NonPublic flags above do
            // not match.
            thisPInfo = result.GetType().GetProperty("id"); 
            if(!(thisPInfo == null))
                thisPInfo.SetValue(result, 0, null);

            thisIdInfo = result.GetType().GetField("id");
            if(!(thisIdInfo == null))
                thisIdInfo.SetValue(result, 0);
        }

        public virtual void subscribe(Observer o)
        {
            // Membership is checked by reference, so subscribing the same observer twice leaves
            // one entry.
            if (!this.containsReference(o))
            {
                this.Observers.Add(o);
            }
        }

        public virtual void unsubscribe(Observer o)
        {
            if (this.containsReference(o))
            {
                this.removeReference(o);
            }
        }

        public virtual bool IsSubscribed(Observer o)
        {
            return this.containsReference(o);
        }

        public virtual void unsubscribeAll()
        {
            if (this._observers != null)
            {
                int count = _observers.Count;
                // Removes from the end so the remaining indices don't shift; the null check covers
                // a list that was set to null through the Observers setter.
                for (int i = count - 1; i >= 0; i--)
                {
                    this._observers.RemoveAt(i);
                }
            }
        }

        protected virtual bool containsReference(Object obj)
        {
            if (this._observers == null) return false;
            for (int i = 0; i < this._observers.Count; i++)
            {
                // Because obj is typed Object, == compares references here, so an Equals override
                // on an Observer is not used.
                if (this._observers[i] == obj)
                    return true;
            }
            return false;
        }

        protected virtual void removeReference(Object obj)
        {
            for (int i = 0; i < this._observers.Count; i++)
            {
                if (this._observers[i] == obj)
                {
                    this._observers.RemoveAt(i);
                }
            }
        }

        public virtual void notify()
        {
            if (!this.silence) {
                // Notifying stays set for the whole loop so code reached through update can see
                // that a broadcast is in progress; masking it off afterwards leaves the other
                // flags untouched.
                this.subjectState |= SubjectState.Notifying;
                // Count is re-read on each pass over the live list, and null entries are skipped.
                for (int i = 0; i < this._observers.Count; i++)
                {
                    if(this._observers[i] != null)
                        this._observers[i].update(this);
                }
                this.subjectState &= ~SubjectState.Notifying;
            }
        }

        [OnDeserialized]
        private void RestoreObservers(StreamingContext context)
        {
            // Both fields are NonSerialized and come back null; rebuilding them empty means a
            // deserialized subject starts with no subscribers.
            _observers = new List<Observer>(INITIAL_OBSERVER_CAPACITY);
            observerWrapper = new ObserverPersistentWrapper(_observers);
        }

        #endregion Methods
    }
}
