/*
 * A non-generic UnityEvent subclass whose listeners each receive a single int.
 */
using UnityEngine.Events;

public class UnityIntEvent : UnityEvent<int> { }
