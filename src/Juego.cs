/// <summary>
/// A game, as the pause and game over panels and the ghosts read it.
/// </summary>
public interface Juego {
    float score { get; set; }

    /// <summary>
    /// -1 when there is no best score yet.
    /// </summary>
    float bestScore { get; }

    bool newRecord { get; }

    /// <summary>
    /// Time run since the start of the race.
    /// </summary>
    float deltaTime { get; }
}
