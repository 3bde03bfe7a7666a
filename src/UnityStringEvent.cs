/*
 * A non-generic UnityEvent subclass whose listeners each receive a single string.
 */
using UnityEngine;
using UnityEngine.Events;

public class UnityStringEvent : UnityEvent<string> { }
