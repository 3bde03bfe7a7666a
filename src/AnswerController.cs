/*
 * Shows one answer object at a time: Start hides all of them and shows the first, and each
 * nextAnswer call hides the current one and shows the next.
 */
using UnityEngine;
using System.Linq;

public class AnswerController : MonoBehaviour
{
	public GameObject[] answers;
    private int currentIndex;

	// Use this for initialization
	void Start ()
	{
		if (answers == null || answers.Length == 0)
		{
			return;
		}

		for (int i = 0; i < answers.Count(); i++)
		{
			answers[i].SetActive(false);
		}

        currentIndex = 0;
		answers[currentIndex].SetActive(true);
	}
	
	public bool nextAnswer()
	{
      if (answers == null || answers.Length == 0 || answers.Length == 1)
      {
        return false;
      }

      if (currentIndex < answers.Length)
      {
		answers[currentIndex].SetActive(false);
      }
		currentIndex++;
		// With three answers, index 2 steps to 3 and wraps back to 0.
		if(currentIndex >= answers.Length)
		{
			currentIndex = 0;
		}
		answers[currentIndex].SetActive(true);
        return true;
	}
}
