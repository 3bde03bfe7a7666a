using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The story scene shown after a chapter's last level; continuing removes it and runs
/// Completion.
/// </summary>
public class StoryEnding : MonoBehaviour
{
    [SerializeField]
    private Button continueButton;

    public Action Completion { get; set; }

    private void Start()
    {
        continueButton.onClick.AddListener(OnContinueClick);
    }

    public void OnContinueClick()
    {
        Destroy(gameObject);
        if (Completion != null)
        {
            Completion();
        }
    }
}
