/*
 * Wraps a native acquisition object for client code. Most public methods forward straight to the
 * AcquisitionInternal held in m__Acq, while listener registration goes through three private
 * adapter objects. Each adapter registers itself once with the native acquisition when it is
 * constructed, keeps its own list of client listeners, and passes every native callback on to that
 * list. When the native side calls Closing on an adapter, the adapter forwards Closing to its
 * clients, empties its list, unregisters itself and records that, so its finalizer does not
 * unregister a second time.
 */
using System;
using System.Collections.Generic;

namespace ralsalio.prinora.api {

public class Acquisition
{	
	/// <summary>
	/// Turns the native per-item change notice into a list of ItemStateData and hands that same
	/// list instance to every registered client.
	/// </summary>
	private class LocalItemStateListener : ItemStateListenerInternal
	{
		public LocalItemStateListener(AcquisitionInternal acq)
		{
			m__Acq = acq;
			m__Listeners = new List<ItemStateListener>();
			m__Acq.RegisterItemStateListener(this);
			m__IsUnregistered = false;
		}

		~LocalItemStateListener()
		{ 
			if(!m__IsUnregistered) m__Acq.UnregisterItemStateListener(this); 
		}

		public override void StateChanged( BiometricItems i__ChangedItems )
		{
			List<ItemStateData> l = new List<ItemStateData>();
			// Item types are addressed by casting each index from 0 to GetNbItems()-1 to
			// BiometricItemType. For example, with three items where only index 1 is modified,
			// each client receives a one-element list holding type 1 and its new state.
			for(int i=0;i<i__ChangedItems.GetNbItems();i++)
			{
				if(i__ChangedItems.IsModified((BiometricItemType)i))
				{
					l.Add( new ItemStateData((BiometricItemType)i,i__ChangedItems.GetNewState((BiometricItemType)i)) );
				}
			}

			// Iterating a ToArray snapshot lets a client call Unregister from inside its own
			// callback without invalidating this loop. A client removed that way still receives
			// the current notice.
			foreach( ItemStateListener k in m__Listeners.ToArray() )
			{
				k.StateChanged(l);
			}
		}

		public override void Closing()
		{
			// Closing works from a copy for the same reason: a client may unregister itself during
			// its Closing call, which would otherwise change m__Listeners in the middle of the
			// enumeration.
			List<ItemStateListener> l = new List<ItemStateListener>();
			
			foreach(ItemStateListener m in m__Listeners)
			{
				l.Add(m);
			}

			foreach(ItemStateListener i in l)
			{
				i.Closing();
			}

			m__Listeners.Clear();
			m__Acq.UnregisterItemStateListener(this);
			m__IsUnregistered=true;
		}

		public void Add(ItemStateListener i) { 
			// Null is rejected with a plain Exception, but duplicates are not checked. A listener
			// added twice is called twice per notice and needs two Remove calls to be gone.
			if(i==null) { throw(new Exception("Couldn't add this item state listener : Its value is NULL")); }
			m__Listeners.Add(i); 
		}
		
		public void Remove(ItemStateListener i) { 
			if(i==null) { throw(new Exception("Couldn't remove this item state listener : Its value is NULL"));	}
			// Removing a listener that was never added leaves the list unchanged and raises
			// nothing.
			m__Listeners.Remove(i); 
		}

		private List<ItemStateListener> m__Listeners;
		private AcquisitionInternal m__Acq;
		private bool m__IsUnregistered;
	};

	/// <summary>
	/// Forwards acquisition-level state changes to clients. Its Add, Remove and Closing behave like
	/// those of the item-state adapter.
	/// </summary>
	private class LocalAcquisitionStateListener : AcquisitionStateListenerInternal
	{
		public LocalAcquisitionStateListener(AcquisitionInternal acq)
		{
			m__Acq = acq;
			m__Listeners = new List<AcquisitionStateListener>();
			m__Acq.RegisterAcquisitionStateListener(this);
			m__IsUnregistered = false;
		}

		~LocalAcquisitionStateListener()
		{ 
			if(!m__IsUnregistered) m__Acq.UnregisterAcquisitionStateListener(this); 
		}

		public override void StateChanged(AcquisitionState i__State)
		{
			// Uses the same snapshot pattern as the item adapter, and passes the AcquisitionState
			// value to each client unchanged.
			foreach( AcquisitionStateListener k in m__Listeners.ToArray() )
			{
				k.StateChanged(i__State);
			}
		}

		public override void Closing()
		{
			List<AcquisitionStateListener> l = new List<AcquisitionStateListener>();
			
			foreach(AcquisitionStateListener m in m__Listeners)
			{
				l.Add(m);
			}

			foreach(AcquisitionStateListener i in l)
			{
				i.Closing();
			}

			m__Listeners.Clear();
			m__Acq.UnregisterAcquisitionStateListener(this);
			m__IsUnregistered=true;
		}

		public void Add(AcquisitionStateListener i) { 
			if(i==null) { throw(new Exception("Couldn't add this acquisition state listener : Its value is NULL")); }
			m__Listeners.Add(i); 
		}
		
		public void Remove(AcquisitionStateListener i) { 
			if(i==null) { throw(new Exception("Couldn't remove this acquisition state listener : Its value is NULL"));	}
			m__Listeners.Remove(i); 
		}

		private List<AcquisitionStateListener> m__Listeners;
		private AcquisitionInternal m__Acq;
		private bool m__IsUnregistered;
	};

	/// <summary>
	/// Relays each live frame to clients with its descriptor, image and LiveData. Of the three
	/// adapters, this is the one whose list is locked.
	/// </summary>
	private class LocalLiveListener : LiveListenerInternal
	{
		public LocalLiveListener(AcquisitionInternal acq)
		{
			m__Acq = acq;
			m__Listeners = new List<LiveListener>();
			m__Acq.RegisterLiveListener(this);
			m__IsUnregistered = false;
		}
		
		~LocalLiveListener()
		{ 
			if(!m__IsUnregistered) m__Acq.UnregisterLiveListener(this); 
		}

		/// <summary>
		/// Listeners run in registration order, on whichever thread the native side calls back; they
		/// are taken from a copy made under the lock that Add and Remove hold.
		/// </summary>
		public override void Live(AcquisitionDescriptor i__CorrespondingItem, Image i__Image, LiveData liveData)
		{
			LiveListener[] l;
			// The lock is held only while copying, so client Live calls run outside it and can
			// call Add or Remove without blocking on this adapter.
			lock(m__Listeners) { l = m__Listeners.ToArray(); }
			foreach( LiveListener k in l )
			{
				k.Live( i__CorrespondingItem, i__Image, liveData );
			}
		}

		public override void Closing()
		{
			List<LiveListener> l = new List<LiveListener>();
			
			foreach(LiveListener m in m__Listeners)
			{
				l.Add(m);
			}

			foreach(LiveListener i in l)
			{
				i.Closing();
			}

			m__Listeners.Clear();
			m__Acq.UnregisterLiveListener(this);
			m__IsUnregistered=true;
		}

		public void Add(LiveListener i) { 
			if(i==null) { throw(new Exception("Couldn't add this log listener : Its value is NULL")); }
			lock(m__Listeners) { m__Listeners.Add(i); }
		}
		
		public void Remove(LiveListener i) { 
			if(i==null) { throw(new Exception("Couldn't remove this log listener : Its value is NULL"));	}
			lock(m__Listeners) { m__Listeners.Remove(i); }
		}

		private List<LiveListener> m__Listeners;	
		private AcquisitionInternal m__Acq;
		private bool m__IsUnregistered;
	};


	/// <summary>
	/// Internal, so only code in this assembly creates it. Each adapter registers with i__Acq
	/// inside its own constructor, so native callbacks can start reaching the adapters, whose
	/// client lists are still empty, before this constructor returns.
	/// </summary>
	internal Acquisition(AcquisitionInternal i__Acq, Core i__Core)
	{
		m__Core = i__Core;
		m__Acq = i__Acq;

		m__ItemStateListener = new LocalItemStateListener(i__Acq);
		m__AcquisitionStateListener = new LocalAcquisitionStateListener(i__Acq);		
		m__LiveListener = new LocalLiveListener(i__Acq);
	}

	/// <summary>
	/// Close only forwards to the native acquisition. The adapters are unregistered through their
	/// Closing callbacks or, if that never happened, in their finalizers.
	/// </summary>
	public void Close() { m__Acq.Close(); }

	public void RegisterItemStateListener(ItemStateListener i__ItemStateListener) {
		m__ItemStateListener.Add(i__ItemStateListener);
	}

	public void RegisterAcquisitionStateListener(AcquisitionStateListener i__AcquisitionStateListener) {
		m__AcquisitionStateListener.Add(i__AcquisitionStateListener);
	}

	public void RegisterLiveListener(LiveListener i__LiveListener) {
		m__LiveListener.Add(i__LiveListener);
	}

	public void UnregisterItemStateListener( ItemStateListener i__ItemStateListener) {
		m__ItemStateListener.Remove(i__ItemStateListener);
	}

	public void UnregisterAcquisitionStateListener( AcquisitionStateListener i__AcquisitionStateListener) {
		m__AcquisitionStateListener.Remove(i__AcquisitionStateListener);
	}

	public void UnregisterLiveListener( LiveListener i__LiveListener) {
		m__LiveListener.Remove(i__LiveListener);
	}

	public void StartOrContinue() { m__Acq.StartOrContinue(); }

	public void Abort() { m__Acq.Abort(); }

	public BiometricItemState GetItemState(BiometricItemType i__Type) { return m__Acq.GetItemState(i__Type); }

	public AcquisitionState GetAcquisitionState() { return m__Acq.GetAcquisitionState(); }

	public void CycleItemState( BiometricItemType i__Type ) { m__Acq.CycleItemState(i__Type); }

	public void SetItemAsPermanentlyUnavailable( BiometricItemType i__Type, bool i__IsUnavailable ) { m__Acq.SetItemAsPermanentlyUnavailable(i__Type,i__IsUnavailable); }

	public void SetItemAsTemporarlyUnavailable( BiometricItemType i__Type, bool i__IsUnavailable ) { m__Acq.SetItemAsTemporarlyUnavailable(i__Type,i__IsUnavailable); }

	public void BypassControls(AcquisitionDescriptor i__SelectedItems) { m__Acq.BypassControls(i__SelectedItems); }

	public void CaptureImage() { m__Acq.CaptureImage(); }

	public AcquisitionInformation GetAcquisitionInformation()  { return m__Acq.GetAcquisitionInformation(); }

	public string GetDeviceID() { return m__Acq.GetDeviceID(); }

	/// <summary>
	/// Returns the Core passed at construction rather than asking the native side.
	/// </summary>
	public Core GetCore() { return m__Core; }

	public bool HasCaptures(AcquisitionDescriptor i__AcquisitionDescriptor) { return m__Acq.HasCaptures(i__AcquisitionDescriptor); }

	public BiometricData[] GetBestCaptures(AcquisitionDescriptor i__SelectedItems) { return m__Acq.GetBestCaptures(i__SelectedItems); }

	public BiometricData[] GetAllCaptures(AcquisitionDescriptor i__SelectedItems) { return m__Acq.GetAllCaptures(i__SelectedItems); }

	private LocalItemStateListener m__ItemStateListener;
	private LocalAcquisitionStateListener m__AcquisitionStateListener;
	private LocalLiveListener m__LiveListener;
	private Core m__Core;
	private AcquisitionInternal m__Acq;
}

}
