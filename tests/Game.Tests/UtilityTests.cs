/*
 * Checks three utilities without a server: TimerUtil writing to the UILabel on its own GameObject,
 * Util.UnpackFiles on a temporary zip holding one entry that climbs out with "../", and the
 * CheckKeyWord singleton once its list has loaded.
 */
using System;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The rules of the utilities the screens rest on: the countdown, unpacking a zip, the keyword check.</summary>
	public class UtilityTests
	{
		[Fact]
		public void ACountdownShowsItsTimeInTheFormAskedThenFinishes()
		{
			GameObject go = new GameObject("countdown", typeof(UILabel));
			UILabel label = go.GetComponent<UILabel>();
			TimerUtil timer = go.AddComponent<TimerUtil>();
			bool finished = false;
			timer.countDown(61, TimerUtil.ShowType.HH_MM);
			EngineLoop.Frame();
			// 61 seconds as hours:minutes reads 00:02, so a partial minute rounds up. 3725 seconds
			// as minutes:seconds reads 62:05, so minutes are not capped at 60.
			Assert.Equal("[b]00:02[/b]", label.text);
			timer.countDown(3725, TimerUtil.ShowType.MM_SS);
			EngineLoop.Frame();
			Assert.Equal("[b]62:05[/b]", label.text);
			timer.countDown(1, TimerUtil.ShowType.SS, args => finished = true);
			// One second in SS mode counts down to 0 and fires the callback.
			Assert.True(EngineLoop.RunUntil(() => finished, 10f));
			Assert.Equal("[b]0[/b]", label.text);
			UnityEngine.Object.DestroyImmediate(go);
		}

		[Fact]
		public void UnpackingWritesTheEntriesButNoneOutsideTheFolder()
		{
			string root = Path.Combine(Path.GetTempPath(), "unpack-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(root);
			string zip = Path.Combine(root, "bundle.zip");
			using (ZipOutputStream z = new ZipOutputStream(File.Create(zip)))
			{
				foreach (string name in new[] { "data/a.txt", "../escaped.txt" })
				{
					z.PutNextEntry(new ZipEntry(name));
					byte[] text = Encoding.UTF8.GetBytes(name);
					z.Write(text, 0, text.Length);
				}
			}
			Assert.True(Util.UnpackFiles(zip, Path.Combine(root, "out") + "/"));
			Assert.Equal("data/a.txt", File.ReadAllText(Path.Combine(root, "out", "data", "a.txt")));
			// "../escaped.txt" under out would land in root itself; the file must not be written
			// there.
			Assert.False(File.Exists(Path.Combine(root, "escaped.txt")));
		}

		[Fact]
		public void TheKeywordCheckRefusesAndMasksListedWords()
		{
			CheckKeyWord check = CheckKeyWord.Instance;
			// keyWords stays null until the list has loaded.
			Assert.True(EngineLoop.RunUntil(() => check.keyWords != null, 10f));
			Assert.False(check.checkKeyWord("我是GM"));
			Assert.True(check.checkKeyWord("钢铁雄狮"));
			// The two-letter word becomes three asterisks, so the mask length does not follow the
			// word's length.
			Assert.Equal("找***玩", check.checkAndReplaceKeyWord("找GM玩"));
		}
	}
}
