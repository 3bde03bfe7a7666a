/*
 * Base for game modes: assigning a different session runs the mode's StartNewGameSession, and
 * blocking clicks also pauses the countdown flag that subclasses read each frame.
 */
using UnityEngine;

public class GameBaseMode : MonoBehaviour {

    private NewModeGameSession gameSession;
    public NewModeGameSession GameSession
    {
        get { return gameSession; }
        // Assigning the same session again does nothing, so setup runs once per distinct session.
        set
        {
            if (gameSession == value)
            {
                return;
            }
            gameSession = value;
            StartNewGameSession(value);
        }
    }

    protected bool isClickBlocked;
    protected bool isCountingDown;

    public virtual void StartNewGameSession(NewModeGameSession session)
    {

    }

    public virtual void StartGame()
    {

    }

    public virtual void BlockClick(bool isBlocked)
    {
        isCountingDown = !isBlocked;
        isClickBlocked = isBlocked;
    }

    public virtual NewModeAnswerPosition ShowHint()
    {
        return null;
    }

    public virtual void HideHint()
    {

    }
}
