/*
 * Dialog context built with a null base argument, carrying only a settable Title string.
 */
using UnityEngine;


public class LevelTransitionContext : DialogContext
{
    public LevelTransitionContext() : base(null)
    {
    }

    public string Title { get; set; }
}
