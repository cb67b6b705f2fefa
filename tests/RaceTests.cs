/*
 * Runs the game's races end to end through the Play helper: each test opens the menu or a race,
 * feeds scripted steps (clicks, key holds, touches, timed runs) to Do, and checks the text that Do
 * returns together with live objects found by name, tag or type. Tests cover the 100m, marathon,
 * hurdles and canoe races, pause and restart, best scores written to play.Saved, and scene helpers
 * such as the camera-following timer and the fading pier. The culture test puts the previous
 * CultureInfo back in a finally block.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests {
    /// <summary>
    /// Looked up again on every access, so after a restart or scene change it points at the player
    /// of the scene that is loaded now.
    /// </summary>
    static Transform Player => GameObject.FindGameObjectWithTag("Player").transform;

    [Fact]
    public void Hundred_metres_starts_on_touch_runs_with_four_ghosts_and_saves_its_best() {
        using Play play = Play.Menu();
        // The two seconds let the race scene load; the tutorial object stays until the first
        // touch.
        play.Do("click Play", "click 100m", "run 2");
        Assert.Single(Play.Named("Tuto"));
        Assert.Equal(4, Play.Named("Fantasma(Clone)").Length);
        play.Do("touch");
        Assert.Empty(Play.Named("Tuto"));
        play.Do("run 3.5");
        Assert.Contains("PauseBest=--", play.Do("show"));

        // Do returns the combined output of all its steps, so "show" here also reports the social
        // calls made during the ten-second run.
        string shown = play.Do("hold LeftArrow", "hold RightArrow", "run 10", "show");
        float score = Play.Find<Atletismo>().score;
        Assert.InRange(score, 3, 10);
        // The leaderboard value is the time in hundredths, truncated: a score of 4.567 is sent as
        // 456.
        Assert.Contains($"[social] score {(int)(score * 100)} to LEADERBOARD_100M_ID", shown);
        Assert.Contains("ACHIEVEMENT_100M_15S_ID", shown);
        Assert.Contains("ACHIEVEMENT_100M_10S_ID", shown);
        // ToString uses the current culture, so the Replace yields a comma either way, e.g. 4.5
        // becomes "4,50", to match the game-over text.
        string time = score.ToString("0.00").Replace('.', ',');
        Assert.Contains($"GameOverScore={time}, GameOverBest={time}", shown);
        Assert.Contains("panels: GameOverUI (play)", shown);
        Assert.Equal(score, play.Saved.cienMetros);
        Assert.True(Play.Named("NewRecord")[0].activeSelf);
        // Ghosts run toward negative y, so every ghost below -50 has also passed the finish.
        Assert.All(Play.Named("Fantasma(Clone)"), g => Assert.True(g.transform.position.y < -50));
    }

    [Fact]
    public void Ghosts_read_their_splits_with_periods_on_a_comma_decimal_locale() {
        CultureInfo culture = CultureInfo.CurrentCulture;
        // de-DE writes decimals with a comma; after six seconds the ghosts must still sit in the
        // same y band, and the finally block restores the culture even when an assertion throws.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try {
            using Play play = Play.Race("100m");
            play.Do("run 6");
            GameObject[] ghosts = Play.Named("Fantasma(Clone)");
            Assert.Equal(4, ghosts.Length);
            Assert.All(ghosts, g => Assert.InRange(g.transform.position.y, -200, -80));
        } finally {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void A_slower_run_keeps_the_old_best_and_earns_no_achievement() {
        using Play play = Play.Race("100m", "{\"musica\":true,\"sonido\":true,\"cienMetros\":3}");
        // With no input for 31 seconds the run still ends, but slower than the saved best.
        string shown = play.Do("run 31", "show");
        Assert.Contains("LEADERBOARD_100M_ID", shown);
        Assert.DoesNotContain("ACHIEVEMENT", shown);
        Assert.Contains("GameOverBest=3,00", shown);
        Assert.Equal(3, play.Saved.cienMetros);
        Assert.False(Play.Named("NewRecord")[0].activeSelf);

        // Restarting from game over reloads the scene: the tutorial returns and the best read from
        // the save is still 3.
        play.Do("click GameOverRestart", "run 2");
        Assert.Equal(3, Play.Find<Atletismo>().bestScore);
        Assert.Single(Play.Named("Tuto"));
    }

    [Fact]
    public void Taps_speed_the_runner_only_when_they_alternate() {
        using Play play = Play.Race("100m");
        Atletismo race = Play.Find<Atletismo>();
        // One tap lifts speed above the minimum; a second tap on the same side lowers it, and an
        // alternating tap raises it past the first value.
        play.Do("click Izq");
        float once = race.velocidad;
        Assert.True(once > race.velocidadMinima);
        play.Do("click Izq");
        Assert.True(race.velocidad < once);
        play.Do("click Der");
        Assert.True(race.velocidad > once);
    }

    [Fact]
    public void Marathon_runs_329_tiles_with_its_start_and_end_achievements() {
        using Play play = Play.Menu();
        Assert.Contains("ACHIEVEMENT_MARATON_START_ID", play.Do("click Play", "click Marathon", "run 2", "touch", "run 3.5"));
        // Counts 329 cloned track tiles, compared as 330 once one is added.
        Assert.Equal(330, Play.Named("PistaUnidad(Clone)").Length + 1);
        Assert.Equal(4, Play.Named("Fantasma(Clone)").Length);
        string shown = play.Do("hold LeftArrow", "hold RightArrow", "run 1800", "show");
        Assert.Contains("LEADERBOARD_MARATON_ID", shown);
        Assert.Contains("ACHIEVEMENT_MARATON_END_ID", shown);
        // Each tile spans 304 units, so finishing means y at or below -329 * 304 = -100016.
        Assert.True(Player.position.y <= -329 * 304);
        Assert.Equal(Play.Find<Maraton>().score, play.Saved.maraton);
    }

    [Fact]
    public void Hurdles_knock_down_an_unjumped_hurdle_clear_a_jumped_one_and_finish_at_110_metres() {
        using Play play = Play.Race("Hurdles");
        Vallas race = Play.Find<Vallas>();
        SpriteRenderer first = Play.Named("Valla0")[0].GetComponent<SpriteRenderer>(), second = Play.Named("Valla1")[0].GetComponent<SpriteRenderer>();

        // A short burst, then both keys released, so the runner reaches the first hurdle without
        // jumping and knocks it down.
        play.Do("hold LeftArrow", "hold RightArrow", "run 0.5", "release LeftArrow", "release RightArrow");
        play.Until(() => first.sprite.name == "VallaCaida");
        // Hitting a hurdle zeroes speed, and one 60 Hz frame later it is back at the minimum.
        Assert.Equal(0, race.velocidad);
        play.Do("run 0.0167");
        Assert.Equal(race.velocidadMinima, race.velocidad);

        play.Do("hold LeftArrow", "hold RightArrow", "run 0.3", "release LeftArrow", "release RightArrow");
        // Waits until the player is within 6 units of the second hurdle, then jumps; 0.3 s later
        // the player is 2 units past it, the hurdle still stands and speed stays above minimum
        // plus 10.
        play.Until(() => Player.position.y < second.transform.position.y + 6);
        play.Do("click Jump");
        Assert.True(race.saltando);
        play.Do("run 0.3");
        Assert.True(Player.position.y < second.transform.position.y - 2);
        Assert.Equal("Valla", second.sprite.name);
        Assert.True(race.velocidad > race.velocidadMinima + 10);
        play.Do("run 0.3");
        Assert.False(race.saltando);

        string shown = play.Do("hold LeftArrow", "hold RightArrow", "run 15");
        Assert.Contains("VALLAS_LEADERBOARD_ID", shown);
        // Eleven 30.6-unit sections put the finish at y = -336.6.
        Assert.True(Player.position.y <= -11 * 30.6f);
        Assert.Equal(race.score, play.Saved.vallas);
    }

    [Fact]
    public void Canoe_steers_with_its_pads_and_gains_speed_through_gates_over_twenty_laps() {
        using Play play = Play.Race("Canoe");
        PiraguaManager race = Play.Find<PiraguaManager>();
        // Holding the left pad for 0.3 s turns the boat past 15 and moves it to negative x;
        // holding the right pad brings the turn back near zero.
        play.Do("down Izq", "run 0.3");
        Assert.True(race.rot > 15);
        Assert.True(race.player.transform.position.x < 0);
        play.Do("up Izq", "down Der", "run 0.3", "up Der");
        Assert.InRange(race.rot, -0.1f, 0.1f);

        float last = race.speed;
        bool boosted = false;
        // The predicate is checked repeatedly; any speed rise of more than 2 since the last check
        // marks a gate boost, and the wait ends after lap 20 once play stops.
        string shown = play.Until(() => {
            boosted |= race.speed > last + 2;
            last = race.speed;
            return race.rondas == 20 && !race.playing;
        });
        Assert.True(boosted);
        Assert.Contains(Play.Named("Valla(Clone)"), g => g.GetComponent<AudioSource>().isPlaying && g.GetComponent<AudioSource>().clip.name == "Checkpoint");
        // Requires the character to be past y = 32 * 3 + 19 = 115.
        Assert.True(race.character.transform.position.y > 32 * 3 + 19);
        Assert.Contains("PIRAGUA_LEADERBOARD_ID", shown);
        Assert.Equal(race.score, play.Saved.piragua);
        Assert.True(Play.Named("NewRecord")[0].activeSelf);
    }

    [Fact]
    public void Canoe_crash_brakes_and_straightens_the_boat_and_the_bank_clamps_it() {
        using Play play = Play.Race("Canoe");
        PiraguaManager race = Play.Find<PiraguaManager>();
        // Quick left taps raise speed above minimum plus 10, and leaving the left pad down steers
        // the boat into a crash.
        play.Do("down Izq", "up Izq", "down Izq", "up Izq", "down Izq");
        Assert.True(race.speed > race.minSpeed + 10);
        play.Until(() => race.choque);
        Assert.True(race.rot > 30);
        Assert.InRange(race.speed, race.minSpeed, race.minSpeed + 2.5f);

        // Releasing the pad lets the crash end, after which both pads are usable again and the
        // turn is under 2.5.
        play.Do("up Izq");
        play.Until(() => !race.choque);
        Assert.True(race.controlIzq && race.controlDer);
        Assert.True(Math.Abs(race.rot) < 2.5f);

        // A short left turn, then five seconds with no input: the bank holds x at exactly -5.2 and
        // raises no crash.
        play.Do("down Izq", "run 0.2", "up Izq", "run 5");
        Assert.Equal(-5.2f, race.player.transform.position.x);
        Assert.False(race.choque);
    }

    [Theory]
    [InlineData("100m", "100m")]
    [InlineData("Marathon", "Maraton")]
    [InlineData("Hurdles", "Vallas")]
    [InlineData("Canoe", "Piragua")]
    public void Pause_resume_restart_and_back_to_the_menu_in_each_race(string button, string scene) {
        using Play play = Play.Race(button);
        // Kept as a UnityEngine.Object so that after the restart its bool conversion, false once
        // destroyed, shows the old manager was replaced.
        MonoBehaviour race = (MonoBehaviour)Play.Find<Manager>().actualManager;
        play.Do("click PauseButton");
        float y = Player.position.y;
        string shown = play.Do("run 1", "show");
        Assert.Contains("PauseUI (play)", shown);
        Assert.Contains("PauseBest=--", shown);
        // While paused the player does not move.
        Assert.Equal(y, Player.position.y);

        // Escape toggles pause: the first press resumes, the second pauses again.
        play.Do("key Escape", "run 0.5");
        Assert.True(Player.position.y != y);
        Assert.False(Play.Named("PauseUI")[0].GetComponent<Animator>().GetBool("play"));
        play.Do("key Escape");
        Assert.True(Play.Named("PauseUI")[0].GetComponent<Animator>().GetBool("play"));
        y = Player.position.y;
        play.Do("click Resume", "run 0.5");
        Assert.True(Player.position.y != y);

        play.Do("click PauseRestart", "run 2");
        Assert.Equal(scene, Play.ActiveScene);
        Assert.False(race);
        Assert.Single(Play.Named("Tuto"));

        // Going back to the menu must leave no timer under the camera and a positive saved time.
        play.Do("touch", "run 3.5", "click PauseButton", "click PauseBack", "run 2");
        Assert.Equal("MainMenu", Play.ActiveScene);
        Assert.Equal(0, Camera.main.transform.childCount);
        Assert.True(play.Saved.time > 0);
        shown = play.Do("show");
        // The trailing newline requires MainMenuUI to end the panels line, so no other panel is
        // listed after it.
        Assert.Contains("panels: MainMenuUI (play)\n", shown);
        Assert.Contains("music: MenuTheme", shown);
    }

    [Fact]
    public void Game_over_back_returns_to_the_menu() {
        using Play play = Play.Race("100m");
        play.Do("hold LeftArrow", "hold RightArrow", "run 10", "click GameOverBack", "run 2");
        Assert.Equal("MainMenu", Play.ActiveScene);
        Assert.Equal(0, Camera.main.transform.childCount);
        Assert.Contains("music: MenuTheme", play.Do("show"));
    }

    [Fact]
    public void Scene_helpers_follow_hand_on_fade_keep_and_count_frames() {
        using Play play = Play.Race("100m");
        // The race has no HUD object; the timer is parented to the camera, the Manager lives in
        // DontDestroyOnLoad, and the game-over canvas renders with the main camera.
        Assert.Empty(Play.Named("HUD"));
        Assert.Equal("timer", Camera.main.transform.GetChild(0).name);
        Assert.Equal("DontDestroyOnLoad", Play.Find<Manager>().gameObject.scene.name);
        Assert.Same(Camera.main, Play.Named("GameOverCanvas")[0].GetComponent<Canvas>().worldCamera);
        Assert.Contains("labels: 60 FPS", play.Do("run 2", "show"));
        // After two seconds the camera follows the player within 2 units on y and stays at x = 0.
        Assert.InRange(Camera.main.transform.position.y - Player.position.y, -2, 2);
        Assert.Equal(0, Camera.main.transform.position.x);

        using Play canoe = Play.Race("Canoe");
        GameObject pier = Play.Named("Salida")[0];
        // The pier starts with negative alpha while it fades in.
        Assert.True(pier.GetComponent<Renderer>().material.color.a < 0);
        // Waits for the pier's destruction, which Unity's bool conversion reports as false.
        canoe.Until(() => !pier);
        Assert.True(Player.position.y - pier.GetComponent<DestroyOnPosition>().awakePosition.y > 30);
    }
}
