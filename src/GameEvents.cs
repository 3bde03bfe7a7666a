using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The game-wide events the screens raise and listen to, typed by what they carry.
/// </summary>
public static class GameEvents
{
    // Home
    public static UnityEvent HomeAnimEndEvent = new UnityEvent();

    // Wallet: the new coin count, heart count, and seconds until the next heart.
    public static UnityEvent<int> CoinChangeEvent = new UnityEvent<int>();
    public static UnityEvent<int> EnergyChangeEvent = new UnityEvent<int>();
    public static UnityEvent<int> EnergyCountDownChangeEvent = new UnityEvent<int>();

    // Game flow
    public static UnityEvent GameStartEvent = new UnityEvent();
    public static UnityEvent GameWinEvent = new UnityEvent();
    public static UnityEvent GameFailEvent = new UnityEvent();
    public static UnityEvent GameResumeEvent = new UnityEvent();
    /// <summary>Seconds added to the level clock.</summary>
    public static UnityEvent<float> GameAddTimeEvent = new UnityEvent<float>();
    /// <summary>Whole seconds left on the level clock.</summary>
    public static UnityEvent<int> GameCountDownEvent = new UnityEvent<int>();
    /// <summary>True when the relive dialog was left without spending a heart or watching an ad.</summary>
    public static UnityEvent<bool> ReliveTimerDialogResume = new UnityEvent<bool>();
    public static UnityEvent PlayHintVideoOnEndEvent = new UnityEvent();

    // Clicks on the picture: the matched answer's order, its position, or a miss.
    public static UnityEvent<int> ClickMatchedEvent = new UnityEvent<int>();
    public static UnityEvent<AnswerPosition> ClickMatchedPositionEvent = new UnityEvent<AnswerPosition>();
    public static UnityEvent ClickWrongEvent = new UnityEvent();

    // Picture zoom and pan, shared by the two copies of a picture.
    public static UnityEvent<float> ImageScaleEvent = new UnityEvent<float>();
    public static UnityEvent<Vector2> ImagePivotEvent = new UnityEvent<Vector2>();
    public static UnityEvent<Vector2> ImageAnchorEvent = new UnityEvent<Vector2>();

    // Daily challenge
    public static UnityEvent ChallengeFailEvent = new UnityEvent();
    public static UnityEvent ChallengeReviveEvent = new UnityEvent();
    public static UnityEvent ChallengeTimeOutEvent = new UnityEvent();
    /// <summary>Seconds left, never below 0.</summary>
    public static UnityEvent<float> ChallengeTimeLeftEvent = new UnityEvent<float>();
    /// <summary>The round's time limit in seconds.</summary>
    public static UnityEvent<float> ChallengeTimeLimitEvent = new UnityEvent<float>();

    // Photo editor: a picked picture's path, a compressed picture's path, an answer marked at a
    // point, and an answer removed by index.
    public static UnityEvent<string> PicSelectionEvent = new UnityEvent<string>();
    public static UnityEvent<string> ImageCompressedEvent = new UnityEvent<string>();
    public static UnityEvent<Vector2> AnswerBuildEvent = new UnityEvent<Vector2>();
    public static UnityEvent<int> AnswerRemoveEvent = new UnityEvent<int>();
}
