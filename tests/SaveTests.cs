/*
 * Checks that DataControl's save reaches PlayerPrefs.txt and that a new DataControl reads it back.
 * It also checks that SaveAndLoad.Load refuses data of a type from this assembly, such as Foreign,
 * with a SerializationException.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using UnityEngine;
using Xunit;

public class SaveTests {
	[Serializable]
	class Foreign {
		public int money = 1;
	}

	[Fact]
	public void SavedProgressIsReadBackByTheNextDataControl() {
		Game.Start();
		var dc = new GameObject("Saver").AddComponent<DataControl>();
		dc.data.money = 123456;
		dc.data.enemy_break[3] = 7;
		dc.data.chara[2] = true;
		dc.data.silent = true;
		dc.save(true);

		string copy = Directory.CreateTempSubdirectory().FullName;
		File.Copy(Path.Combine(Engine.DataDir, "PlayerPrefs.txt"), Path.Combine(copy, "PlayerPrefs.txt"));
		// Reading from a copy of the file in a new folder shows that the values come from what was
		// written; with silent set, the listener volume ends at 0.
		Engine.DataDir = copy;
		var loaded = new GameObject("Loader").AddComponent<DataControl>().data;

		Assert.Equal(123456, loaded.money);
		Assert.Equal(7, loaded.enemy_break[3]);
		Assert.True(loaded.chara[2]);
		Assert.True(loaded.silent);
		Assert.Equal(0, AudioListener.volume);
	}

	[Fact]
	public void AValueOfATypeFromAnotherAssemblyIsRefused() {
		Game.Start();
		SaveAndLoad.Save("MainData", new Foreign());
		Assert.Throws<SerializationException>(() => SaveAndLoad.Load<DataControl.Gamedata>("MainData"));
	}
}
