using UnityEngine;

/// <summary>
/// Holds the lanes and the run's state, and drives the player through the intro.
/// </summary>
public class GameController : MBFenveno {

    /// <summary>
    /// X of each lane; lanes 0-2 are oncoming, 3-5 forward.
    /// </summary>
    public float[] streetLinesXPos = { -6.25f, -3.75f, -1.25f, 1.25f, 3.75f, 6.25f };
    public int currentLine = 3;
    public float startcarCrashSpeedBoost = 0.05f;
    [HideInInspector]
    public float carCrashSpeedBoost;
    public float gameplaySpeedHBoost = 0.5f;
    [HideInInspector]
    public float topSpeed;
    // Seconds of intro before the player takes over.
    public float introDuration = 2f;
    [HideInInspector]
    public bool gameOver;

    private void Start () {
        carCrashSpeedBoost = startcarCrashSpeedBoost;
        GetScriptPlayerCharater().InitPlayer(currentLine);
    }

    private void FixedUpdate () {
        PlayerCharater player = GetScriptPlayerCharater();
        if (!player || player.initiated)
            return;
        if (Time.time < introDuration)
            player.MovePlayer();
        else
            player.EnablePlayer();
    }

    public int GetNextLine (float axis) =>
        currentLine = Mathf.Clamp(currentLine + (axis < 0 ? -1 : 1), 0, streetLinesXPos.Length - 1);

    public void PlayerDeath () => gameOver = true;
}
