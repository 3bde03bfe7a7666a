/*
 * A non-generic UnityEvent subclass whose listeners each receive a single bool.
 */
using UnityEngine;
using UnityEngine.Events;

public class UnityBoolEvent : UnityEvent<bool> { }
