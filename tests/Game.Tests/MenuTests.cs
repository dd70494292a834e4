/*
 * Exercises the main menu reached from GameStartup: the first screen, the options panel, language
 * choice, help, and the Play button that loads Nivel1. Options are shown to persist across a
 * second Play.Start with keepPrefs. Controls are pressed by clicking their drawn rectangles
 * through Play.Click.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void StartOpensTheMainMenu()
	{
		CAventura game = Play.Start();

		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.True(game.Game.MenuActive);
		// The menu runs with time stopped. Clicking Play sets the time scale back to 1.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(game.MenuMusic.isPlaying);
		Assert.True(Play.Drawn("Version "));
		Assert.True(Play.Drawn("ButtonPlay"));
		Assert.True(Play.Drawn("ButtonOptions"));
		Assert.True(Play.Drawn("ButtonHelp"));
	}

	[Fact]
	public void OptionsAreSavedAndRestoredAtTheNextStart()
	{
		CAventura game = Play.Start();
		Play.Click("ButtonOptions");
		Assert.True(game.Game.OptionsActive);

		Play.Click("Mute");
		Play.Click("Music");
		// The sliders have no fixed label, so they are found by kind and clicked at a fraction of
		// their width. 0.9 sets the player rotate speed to 280 and the fast speed to 8 times that,
		// 2240. 0 sets the camera speed to its minimum.
		Play.Click(Engine.Controls.FindAll(c => c.kind == "Slider")[0].text, 0.9f);
		Play.Click(Engine.Controls.FindAll(c => c.kind == "Slider")[1].text, 0f);

		Assert.Equal(0f, AudioListener.volume);
		Assert.True(game.MenuMusic.mute);
		Assert.Equal(280f, game.Game.Options.PlayerRotateSpeed, 3);
		Assert.Equal(280f * 8, game.Game.Options.PlayerFastRotateSpeed, 3);
		Assert.Equal(game.Game.Options.CameraRotateMinSpeed, game.Game.Options.CameraRotateSpeed);

		Play.Click("ButtonPlay");
		Assert.False(game.Game.OptionsActive);

		// Starting again without deleting the prefs file must restore mute and the music choice.
		game = Play.Start(keepPrefs: true);
		Assert.True(game.Game.Options.Mute);
		Assert.False(game.Game.Options.Music);
		Assert.Equal(0f, AudioListener.volume);
		Assert.True(game.MenuMusic.mute);
	}

	[Fact]
	public void LanguageFollowsTheSystemAndTheToolbar()
	{
		CultureInfo culture = CultureInfo.CurrentUICulture;
		// The culture is changed only while Start runs and is restored in finally, so later tests
		// keep the host's culture.
		CultureInfo.CurrentUICulture = new CultureInfo("es-ES");
		CAventura game;
		try
		{
			game = Play.Start();
		}
		finally
		{
			CultureInfo.CurrentUICulture = culture;
		}
		Assert.Equal("SP", game.Game.Options.Language);
		Assert.Equal("Energía", game.TEXT_ENERGIA);
		Assert.Equal("Las Iglesias", game.Acts[6].Denominacion);

		Play.Click("ButtonOptions");
		// A click at a quarter of the toolbar's width lands on its left half, "English".
		Play.Click("English|Spanish", 0.25f);

		Assert.Equal("EN", game.Game.Options.Language);
		Assert.Equal("Energy", game.TEXT_ENERGIA);
		Assert.Equal("The Churches", game.Acts[6].Denominacion);
		Assert.Equal("Welcome, young wizard.", game.Acts[6].Objetivos[1].HablarConData.Texto[0]);
		Assert.Equal("Open the way", game.Acts[9].Objetivos[5].Descripcion);
		Assert.True(Play.Drawn("     Language"));
	}

	[Fact]
	public void HelpShowsTheHelpTexts()
	{
		CAventura game = Play.Start();
		Play.Click("ButtonHelp");

		Assert.True(game.Game.HelpActive);
		Assert.True(Play.Drawn("Help"));
		Assert.Contains(Engine.Controls, c => c.text != null && c.text.StartsWith("Move: arrow keys") && c.text.Contains("Pause: Escape\n"));

		Play.Click("ButtonPlay");
		Assert.False(game.Game.HelpActive);
		Assert.True(Play.Drawn("ButtonOptions"));
	}

	[Fact]
	public void PlayLoadsTheFirstLevelAndStartsIt()
	{
		CAventura game = Play.Start();
		Engine.RegisterLevel("Nivel1", () => Level.Build(game));

		Play.Click("ButtonPlay");

		Assert.Equal("Nivel1", Application.loadedLevelName);
		Assert.False(game.Game.MenuActive);
		Assert.False(game.Game.InGameActive);
		Assert.Equal(1f, Time.timeScale);
		// The in-game GUI turns on between frame 95 and frame 105 after loading.
		Engine.Step(95);
		Assert.False(game.Game.InGameActive);
		Engine.Step(10);
		Assert.True(game.Game.InGameActive);
	}
}
