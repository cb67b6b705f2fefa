/*
 * Drives the main menu through the Play helper: each test writes a save as JSON, starts the game,
 * steps it with commands such as run, click, key and touch, then checks objects found by name, the
 * text printed by show and the save file read back from disk. Objects, behaviours and scenes come
 * from engine-wide state, so each Play sits in a using that restores the console and deletes its
 * save folder when the test ends.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests {
    [Fact]
    public void Start_loads_the_save_fades_from_white_and_shows_the_menu_after_the_splash() {
        using var play = new Play("{\"name\":\"Lobos\",\"musica\":true,\"sonido\":true}");
        // Half a second in, the splash is still up, so the fade and menu checks below see the
        // state before the splash ends.
        play.Do("run 0.5");
        Assert.True(Play.Named("SplashImage")[0].activeSelf);
        // Only the blue channel is compared, and it is enough: white has blue 1 and black has blue
        // 0.
        Assert.Equal(Color.white.b, Play.Find<LoadinScreen>().color.b);
        Assert.False(Play.Named("Fade")[0].activeSelf);

        // This brings the total to two seconds, which the assertions expect to be past the splash.
        string shown = play.Do("run 1.5", "show");
        Assert.False(Play.Named("SplashImage")[0].activeSelf);
        Assert.Contains("texts: TeamName=Lobos, Medals=0, Money=0", shown);
        // The trailing newline requires MainMenuUI to be the only panel on the panels line.
        Assert.Contains("panels: MainMenuUI\n", shown);
        Assert.Contains("music: MenuTheme, volume 1", shown);
        Assert.True(Play.Named("MainMenuUI")[0].GetComponent<Animator>().enabled);
    }

    /// <summary>
    /// With null, Play writes no file at all; the second case writes text that is not valid JSON.
    /// </summary>
    [Theory]
    [InlineData(null)]
    [InlineData("{not json")]
    public void A_missing_or_unreadable_save_starts_with_music_and_sound_on(string save) {
        using Play play = Play.Menu(save);
        DataSaved data = Play.Find<Manager>().dataSaved;
        Assert.True(data.musica && data.sonido);
        // With no readable save, the 100m best is expected to hold -1.
        Assert.Equal(-1, data.cienMetros);
        Assert.Contains("music: MenuTheme, volume 1", play.Do("show"));
    }

    [Fact]
    public void Main_menu_buttons_animate_sound_and_open_the_platform_screens() {
        using Play play = Play.Menu();
        play.Do("click Athlete");
        GameObject athlete = Play.Named("Athlete")[0];
        Assert.True(athlete.GetComponent<Animator>().GetBool("touch"));
        Assert.Equal("AthleteShout", athlete.GetComponent<AudioSource>().clip.name);
        Assert.True(athlete.GetComponent<AudioSource>().isPlaying);
        play.Do("click Tournaments", "click Shop");
        Assert.True(Play.Named("Tournaments")[0].GetComponent<AudioSource>().isPlaying);
        Assert.True(Play.Named("Shop")[0].GetComponent<AudioSource>().isPlaying);
        string shown = play.Do("click Achievements", "click Leaderboards");
        Assert.Contains("[social] achievements screen", shown);
        Assert.Contains("[social] leaderboards screen", shown);
        // Escape with no panel open is expected to quit and set Engine.quitting.
        Assert.Contains("[quit]", play.Do("key Escape"));
        Assert.True(Engine.quitting);
    }

    [Fact]
    public void Buttons_stay_silent_with_sound_off() {
        using Play play = Play.Menu("{\"musica\":true,\"sonido\":false}");
        // With sonido false, the buttons still animate but no AudioSource plays.
        play.Do("click Athlete", "click Play");
        Assert.True(Play.Named("Athlete")[0].GetComponent<Animator>().GetBool("touch"));
        Assert.False(Play.Named("Athlete")[0].GetComponent<AudioSource>().isPlaying);
        Assert.False(Play.Named("Play")[0].GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void A_game_button_counts_saves_reports_and_loads_its_race() {
        using Play play = Play.Menu();
        play.Do("click Play");
        Assert.True(Play.Named("GamesUI")[0].GetComponent<Animator>().GetBool("play"));
        string shown = play.Do("click 100m");
        // Saved reads the file back, so the count must already be written after one click.
        Assert.Equal(1, play.Saved.gamesCienMetros);
        // The analytics stub prints the status, then the two progression strings, here the event
        // name and the play count.
        Assert.Contains("[analytics] Start ClickCienMetros 1", shown);
        // The red channel of black is 0, so the loading screen has turned toward black after the
        // click.
        Assert.Equal(Color.black.r, Play.Find<LoadinScreen>().color.r);

        play.Do("run 2");
        Assert.Equal("100m", Play.ActiveScene);
        // The menu scene and the GameOver and Pause scenes stay loaded, with the race scene added
        // last and made active.
        Assert.Equal(new[] { "MainMenu", "GameOver", "Pause", "100m" },
            Enumerable.Range(0, UnityEngine.SceneManagement.SceneManager.sceneCount).Select(i => UnityEngine.SceneManagement.SceneManager.GetSceneAt(i).name));
        Assert.False(Play.Named("MainMenuUI")[0].activeSelf);
        Assert.False(Play.Named("GamesUI")[0].activeSelf);
        Assert.Contains("music: GameTheme", play.Do("show"));
    }

    [Fact]
    public void Back_closes_each_panel_and_the_back_key_then_quits() {
        using Play play = Play.Menu();
        // Each tuple names the button that opens a panel, the command that closes it and the
        // panel's object. Stats is closed with the Escape key rather than a button. Each command
        // is followed by run 1 before the panel's state is checked.
        foreach (var (open, back, panel) in new[] { ("Play", "click GamesBack", "GamesUI"), ("Options", "click OptionsBack", "OptionsUI"), ("Stats", "key Escape", "StatsUI") }) {
            play.Do("click " + open, "run 1");
            Assert.True(Play.Named(panel)[0].activeSelf);
            play.Do(back, "run 1");
            Assert.False(Play.Named(panel)[0].activeSelf);
        }
        Assert.Contains("[quit]", play.Do("key Escape"));
    }

    [Fact]
    public void Back_key_quits_after_returning_from_a_race() {
        using Play play = Play.Race("100m");
        // Race has already passed the countdown, so pausing and going back should land in MainMenu
        // after two seconds.
        play.Do("click PauseButton", "click PauseBack", "run 2");
        Assert.Equal("MainMenu", Play.ActiveScene);
        Assert.Contains("[quit]", play.Do("key Escape"));
    }

    [Fact]
    public void Options_toggles_are_saved_at_once_and_followed_by_music_sprites_and_sounds() {
        using Play play = Play.Menu();
        play.Do("click Options", "click Music");
        Assert.False(play.Saved.musica);
        string shown = play.Do("show");
        Assert.Contains("music: MenuTheme, volume 0", shown);
        Assert.Contains("Music=MusicOff, Sound=SoundOn", shown);

        play.Do("click Sound", "click Twitter");
        Assert.False(play.Saved.sonido);
        Assert.Contains("Music=MusicOff, Sound=SoundOff", play.Do("show"));
        Assert.False(Play.Named("Twitter")[0].GetComponent<AudioSource>().isPlaying);

        play.Do("click Music");
        Assert.True(play.Saved.musica);
        Assert.Contains("volume 1", play.Do("show"));

        // Substring(7) strips the seven-character "[open] " prefix from each printed line.
        string links = play.Do("click Twitter", "click Facebook", "click Instagram");
        Assert.Equal(new[] { "https://twitter.com/examplestudio", "https://www.facebook.com/examplestudio/", "https://www.instagram.com/examplestudio/" },
            links.Split('\n').Where(l => l.StartsWith("[open] ")).Select(l => l.Substring(7)));
    }

    [Fact]
    public void Stats_show_total_plays_whole_seconds_and_the_most_played_game() {
        using Play play = new Play("{\"gamesCienMetros\":1,\"gamesVallas\":3,\"gamesPiragua\":2,\"time\":75.9}");
        Play.Find<StatsManager>().updateStats();
        play.Do("run 2");
        Assert.Contains("GamesPlayed=6, TimePlayed=75s, FavouriteGame=Hurdles", play.Do("click Stats", "show"));
    }

    [Theory]
    [InlineData("{}", "GamesPlayed=0, TimePlayed=0s, FavouriteGame=None")]
    [InlineData("{\"gamesCienMetros\":2,\"gamesMaraton\":2}", "GamesPlayed=4, TimePlayed=0s, FavouriteGame=100m")]
    public void Stats_favourite_is_none_without_plays_and_the_earlier_game_on_a_tie(string save, string expected) {
        using Play play = Play.Menu(save);
        Assert.Contains(expected, play.Do("click Stats", "show"));
    }

    [Fact]
    public void Stats_count_a_play_made_since_the_panel_was_last_opened() {
        using Play play = Play.Menu();
        // Stats is opened once before the canoe race and again after returning from it, and the
        // play made in between must appear.
        play.Do("click Stats", "click StatsBack", "run 1", "click Play", "click Canoe", "run 2", "touch", "run 3.5",
            "click PauseButton", "click PauseBack", "run 2");
        Assert.Contains("GamesPlayed=1, TimePlayed=0s, FavouriteGame=Canoeing", play.Do("click Stats", "show"));
    }
}
