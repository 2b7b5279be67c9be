// Stand-in for the AR tracking plug-in, in the global namespace as the scripts use it. Nothing is
// tracked or drawn: a dataset is read from its XML file and gives one scene object with an
// ImageTargetBehaviour per image target, and the host's camera tells each target whether it is in
// view (TrackableBehaviour.SetInView). While the tracker runs, a target of an active dataset is
// TRACKED in view and NOT_FOUND out of it; a stopped tracker loses every target. The handlers hear
// of a change of status only, from UNKNOWN at first.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

public class TrackerManager
{
	static TrackerManager instance;

	readonly StateManager stateManager = new StateManager();
	readonly ImageTracker imageTracker = new ImageTracker();

	public static TrackerManager Instance
	{
		get { return instance ?? (instance = new TrackerManager()); }
	}

	public StateManager GetStateManager()
	{
		return stateManager;
	}

	public T GetTracker<T>() where T : Tracker
	{
		return imageTracker as T;
	}
}

public class StateManager
{
	internal readonly List<TrackableBehaviour> trackables = new List<TrackableBehaviour>();

	public IEnumerable<TrackableBehaviour> GetTrackableBehaviours()
	{
		return trackables.Where(tb => tb).ToArray();
	}
}

public abstract class Tracker
{
	public bool IsActive { get; protected set; }

	public abstract bool Start();

	public abstract void Stop();
}

public class ImageTracker : Tracker
{
	readonly List<DataSet> active = new List<DataSet>();

	public bool extendedTrackingPersisted;

	public override bool Start()
	{
		IsActive = true;
		foreach (TrackableBehaviour tb in TrackerManager.Instance.GetStateManager().GetTrackableBehaviours())
		{
			if (active.Contains(tb.dataSet))
			{
				tb.OnTrackerUpdate(tb.inView ? TrackableBehaviour.Status.TRACKED : TrackableBehaviour.Status.NOT_FOUND);
			}
		}
		return true;
	}

	public override void Stop()
	{
		if (!IsActive)
		{
			return;
		}
		IsActive = false;
		foreach (TrackableBehaviour tb in TrackerManager.Instance.GetStateManager().GetTrackableBehaviours())
		{
			tb.OnTrackerUpdate(TrackableBehaviour.Status.NOT_FOUND);
		}
	}

	public DataSet CreateDataSet()
	{
		return new DataSet();
	}

	public bool ActivateDataSet(DataSet dataSet)
	{
		if (!active.Contains(dataSet))
		{
			active.Add(dataSet);
		}
		return true;
	}

	public bool DeactivateDataSet(DataSet dataSet)
	{
		return active.Remove(dataSet);
	}

	public IEnumerable<DataSet> GetActiveDataSets()
	{
		return active;
	}

	public bool PersistExtendedTracking(bool on)
	{
		extendedTrackingPersisted = on;
		return true;
	}
}

public static class QCARUnity
{
	public enum StorageType
	{
		STORAGE_APP,
		STORAGE_APPRESOURCE,
		STORAGE_ABSOLUTE
	}
}

public class DataSet
{
	/// <summary>
	/// Reads the dataset's XML file, which needs its .dat beside it, and makes a scene object with
	/// an ImageTargetBehaviour (and the preview plane's renderer and filter) for each ImageTarget.
	/// </summary>
	public bool Load(string path, QCARUnity.StorageType storageType)
	{
		if (!File.Exists(path) || !File.Exists(Path.ChangeExtension(path, ".dat")))
		{
			return false;
		}
		foreach (XElement target in XDocument.Load(path).Descendants("ImageTarget"))
		{
			var go = new GameObject((string)target.Attribute("name"), typeof(MeshFilter), typeof(MeshRenderer));
			ImageTargetBehaviour itb = go.AddComponent<ImageTargetBehaviour>();
			itb.trackable = new ImageTarget((string)target.Attribute("name"));
			itb.dataSet = this;
			TrackerManager.Instance.GetStateManager().trackables.Add(itb);
		}
		return true;
	}
}

public interface Trackable
{
	string Name { get; }
}

public interface ExtendedTrackable : Trackable
{
	bool StartExtendedTracking();
}

public class ImageTarget : ExtendedTrackable
{
	public ImageTarget(string name)
	{
		Name = name;
	}

	public string Name { get; private set; }

	public bool extendedTracking;

	public bool StartExtendedTracking()
	{
		extendedTracking = true;
		return true;
	}
}

public interface ITrackableEventHandler
{
	void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
}

public abstract class TrackableBehaviour : MonoBehaviour
{
	public enum Status
	{
		NOT_FOUND = -1,
		UNKNOWN,
		UNDEFINED,
		DETECTED,
		TRACKED,
		EXTENDED_TRACKED
	}

	[System.NonSerialized] internal Trackable trackable;
	[System.NonSerialized] internal DataSet dataSet;
	[System.NonSerialized] readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();
	[System.NonSerialized] Status status = Status.UNKNOWN;
	[System.NonSerialized] internal bool inView;

	public Trackable Trackable
	{
		get { return trackable; }
	}

	public string TrackableName
	{
		get { return trackable != null ? trackable.Name : name; }
	}

	public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
	{
		handlers.Add(handler);
	}

	/// <summary>The host's camera gets this target in view or loses it.</summary>
	public void SetInView(bool seen)
	{
		inView = seen;
		ImageTracker tracker = TrackerManager.Instance.GetTracker<ImageTracker>();
		if (tracker.IsActive && tracker.GetActiveDataSets().Contains(dataSet))
		{
			OnTrackerUpdate(seen ? Status.TRACKED : Status.NOT_FOUND);
		}
	}

	/// <summary>The tracker gives this target a status; the handlers hear of a change only.</summary>
	public void OnTrackerUpdate(Status newStatus)
	{
		if (newStatus == status)
		{
			return;
		}
		Status previous = status;
		status = newStatus;
		foreach (ITrackableEventHandler handler in handlers.ToArray())
		{
			handler.OnTrackableStateChanged(previous, newStatus);
		}
	}
}

public class ImageTargetBehaviour : TrackableBehaviour
{
}

public static class QCARRuntimeUtilities
{
	/// <summary>The app runs as on the phone, with the AR plug-in on.</summary>
	public static bool IsQCAREnabled()
	{
		return true;
	}
}

public class WireframeBehaviour : MonoBehaviour
{
}

public class AndroidUnityPlayer
{
}
