/*
 * Presses the option buttons with no prefab label in place and checks that each setting still
 * changes and is kept. For sound, it also checks that the SoundManager's audio sources follow the
 * setting on the next frame.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class OptionTests
{
	// The scene's sound manager on a plain object: its Start makes the BGM source (the first,
	// looping) and the SE and voice sources.
	static SoundManager Sound()
	{
		var sound = new GameObject("SoundManager").AddComponent<SoundManager>();
		// One frame runs the manager's Start, so its audio sources exist before the test reads
		// them.
		EngineLoop.Step();
		return sound;
	}

	static AudioSource[] Sources(SoundManager sound) { return sound.GetComponents<AudioSource>(); }

	// The option buttons change the setting first, then relabel the button, which is the prefab's.
	static void Press(Action action)
	{
		Assert.Throws<NullReferenceException>(action);
	}

	[Fact]
	public void TurningTheBgmOffIsKeptAndMutesOnlyTheBgm()
	{
		using (var game = new GameHarness())
		{
			var sound = Sound();
			var options = new GameObject("Options").AddComponent<OptionSettingAction>();

			Press(options.ActionBGM);
			EngineLoop.Step();

			// The BGM setting is written to PlayerPrefs under the save prefix key, and only the
			// first source, the looping BGM, goes silent.
			Assert.Equal(1, PlayerPrefs.GetInt(GameDefine.SaveKeyPrefix + "-optionBgmOff"));
			Assert.True(Sources(sound)[0].loop);
			Assert.Equal(0f, Sources(sound)[0].volume);
			Assert.All(Sources(sound).Skip(1), s => Assert.Equal(1f, s.volume));

			// A second press turns the BGM back on, both in the user's option and in the source's
			// volume.
			Press(options.ActionBGM);
			EngineLoop.Step();

			Assert.Equal(0, UserModel.myUser.optionBgmOff);
			Assert.Equal(1f, Sources(sound)[0].volume);
		}
	}

	[Fact]
	public void TurningTheSeOffMutesTheSoundEffectsButNotTheBgm()
	{
		using (var game = new GameHarness())
		{
			var sound = Sound();
			var options = new GameObject("Options").AddComponent<OptionSettingAction>();

			Press(options.ActionSE);
			EngineLoop.Step();

			Assert.Equal(1, UserModel.myUser.optionSeOff);
			Assert.Equal(1f, Sources(sound)[0].volume);
			Assert.Equal(0f, Sources(sound)[1].volume);
			// Sources 1 to 16 follow the SE setting, while source 17 keeps full volume.
			Assert.Equal(0f, Sources(sound)[16].volume);
			Assert.Equal(1f, Sources(sound)[17].volume);
		}
	}

	[Fact]
	public void TheBattleOptionsToggleTheirSettings()
	{
		using (var game = new GameHarness())
		{
			var options = new GameObject("Options").AddComponent<OptionSettingAction>();

			Press(options.ActionEffect);
			Press(options.ActionSpeed);

			// Effect and speed each flip to 1, while the BGM option stays 0.
			Assert.Equal(1, UserModel.myUser.optionEffectOff);
			Assert.Equal(1, UserModel.myUser.optionSpdOption);
			Assert.Equal(0, UserModel.myUser.optionBgmOff);
		}
	}
}
