/*
 * Abstract base for components with an initialization priority and an initialized flag that
 * subclasses set in Init; Sort orders by ascending priority and treats any null pair as equal.
 */
using UnityEngine;


[System.Serializable]
public abstract class ManagerBase : MonoBehaviour
{
	public int m_initializationPriority;

	protected bool m_initialized = false;

	public bool initialized { get { return m_initialized; } }
	public int initializationPriority { get { return m_initializationPriority; } }

	public abstract void Init ();

	public static int Sort (ManagerBase manager1, ManagerBase manager2)
	{
		if (manager1 == null || manager2 == null)
			return 0;

		return manager1.initializationPriority.CompareTo (manager2.initializationPriority);
	}
}
