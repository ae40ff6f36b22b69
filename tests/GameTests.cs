/*
 * xUnit tests that rebuild the example scene before each test, drive it only through
 * Example.Command strings, and check the result through GameObject.Find, component fields, saved
 * PlayerPrefs and the captured console lines. Find sees only active objects, so Assert.Null on a
 * name means the object is hidden or gone. Console output goes into one StringWriter per test, so
 * sounds, shares and messages can be compared in order. Engine, Console and PlayerPrefs are static
 * and shared, which is why parallel runs are turned off for the assembly.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test loads the scene that example/ builds and plays it through the player's commands.
public class GameTests
{
	StringWriter output = new StringWriter ();

	/// <summary>
	/// xUnit makes a new instance for each test, so each one starts at the title with no saved
	/// progress; output is redirected before Build so that the menu music line is caught.
	/// </summary>
	public GameTests ()
	{
		Engine.Clear ();
		PlayerPrefs.DeleteAll ();
		Console.SetOut (output);
		Example.Build (640, 960);
	}

	static void Run (params string[] commands)
	{
		foreach (string c in commands) {
			Example.Command (c);
		}
	}

	// From the title into level N, past the paddles' first frame.
	static void Play (int level)
	{
		Run ("click StartButton", "click " + level, "wait 1");
	}

	static GameObject Find (string name)
	{
		return GameObject.Find (name);
	}

	static T Get<T> (string name)
	{
		return Find (name).GetComponent<T> ();
	}

	string[] Lines ()
	{
		return output.ToString ().Split ('\n', StringSplitOptions.RemoveEmptyEntries);
	}

	static float ClipX (int level)
	{
		// ButtonList starts at 0, so level N is element N - 1.
		return LevelChose.ButtonList [level - 1].levelstar.ClipRect.x;
	}

	[Fact]
	public void CameraFitsHeightFromTwoToThreeAndWidthWhenNarrower ()
	{
		// 640 by 960 is exactly 2:3 and expects FitHeight; 600 by 960 is narrower and expects
		// FitWidth.
		Assert.Equal (tk2dCameraResolutionOverride.AutoScaleMode.FitHeight, Get<tk2dCamera> ("Camera").resolutionOverride [0].autoScaleMode);
		Engine.Clear ();
		Example.Build (600, 960);
		Assert.Equal (tk2dCameraResolutionOverride.AutoScaleMode.FitWidth, Get<tk2dCamera> ("Camera").resolutionOverride [0].autoScaleMode);
	}

	[Fact]
	public void TitleStartShowsLevelSelectAndIntroductionHidesTitle ()
	{
		Run ("click StartButton");
		Assert.NotNull (Find ("Level_Chose"));
		Assert.Null (Find ("_Introduction"));
		Run ("click IntrodunctionButton");
		Assert.NotNull (Find ("_Introduction"));
		Assert.Null (Find ("StartLevel"));
		// The first line comes from the opening frame of Build, and the next two come from the two
		// button clicks.
		Assert.Equal (new [] { "play StartMusic", "play Click", "play Click" }, Lines ());
	}

	[Fact]
	public void MusicButtonsOnTitleAndHudFlipTheMusic ()
	{
		Run ("click MusicButton");
		Assert.False (GameControler.isMusicPlaying);
		Assert.True (AudioListener.pause);
		Assert.NotNull (Find ("rode_music"));
		Play (1);
		GameObject hudMark = Get<Level_Back> ("Level_Back").rode_music;
		Assert.True (hudMark.activeSelf);
		Run ("click Button_Music");
		Assert.True (GameControler.isMusicPlaying);
		Assert.False (AudioListener.pause);
		Assert.False (hudMark.activeSelf);
	}

	[Fact]
	public void LevelSelectUnlocksLevelsBelowLevelPassedWithStarsFromTheBestScore ()
	{
		// LevelPassed 23 leaves levels 1 to 23 open and level 24 locked; level 4 has no score,
		// which reads as 0 and expects the empty clip -1.
		PlayerPrefs.SetInt ("LevelPassed", 23);
		PlayerPrefs.SetInt ("score1", 49);
		PlayerPrefs.SetInt ("score2", 36);
		PlayerPrefs.SetInt ("score3", 2);
		PlayerPrefs.SetInt ("score22", 40);
		PlayerPrefs.SetInt ("score23", 40);
		Run ("click StartButton");
		// Levels 22 and 23 share a best score of 40 yet expect -0.3 and 0, so the star thresholds
		// differ from level to level.
		Assert.Equal (new [] { 0, -0.3f, -0.65f, -1, -0.3f, 0, -1 }, new [] { 1, 2, 3, 4, 22, 23, 24 }.Select (ClipX));
		Assert.Equal ("sprite 黄色关卡第二帧", Find ("23").GetComponentInChildren<tk2dSprite> ().Describe ());
		Assert.Equal ("sprite 未过关标识", Find ("24").GetComponentInChildren<tk2dSprite> ().Describe ());
		Assert.False (Find ("24").GetComponentInChildren<Renderer> ().enabled);
		Assert.True (LevelChose.ButtonList [23].IsLocked);
		Assert.Equal ("(2.5, -1.29, 0)", Find ("24").transform.position.ToString ());
	}

	[Fact]
	public void ChoosingAnUnlockedLevelLoadsItAndShowsTheHud ()
	{
		Run ("click StartButton", "click 1");
		Assert.Equal (1, GameControler.level_inview_chose);
		Assert.NotNull (Find ("Level_1(Clone)"));
		Assert.NotNull (Find ("Mouse_Concrol"));
		Assert.Null (Find ("Level_Chose"));
		Assert.Equal ("1", Get<tk2dTextMesh> ("level_text").text);
		Assert.Equal ("play Click", Lines ().Last ());
	}

	[Fact]
	public void ClickOnALockedLevelDoesNothing ()
	{
		Run ("click StartButton", "click 2");
		Assert.NotNull (Find ("Level_Chose"));
		Assert.Null (Find ("Level_2(Clone)"));
		Assert.Null (Find ("Level_Back"));
		// Only the menu music and the StartButton click are printed, because a locked level
		// returns before its click sound.
		Assert.Equal (2, Lines ().Length);
	}

	[Fact]
	public void HudCountsDownRestartsTheLevelAndGoesBackToMenu ()
	{
		Play (1);
		Run ("wait 2");
		Assert.Equal ("56", Get<tk2dTextMesh> ("score_text").text);
		GameObject level = Find ("Level_1(Clone)");
		Run ("click Button_restart", "wait 0.5");
		// Half a second into the restart, the screen is expected to be part way into its fade.
		Assert.InRange (Get<CameraFade> ("CameraFade").amount, 0.3f, 0.4f);
		Run ("wait 0.6");
		Assert.NotSame (level, Find ("Level_1(Clone)"));
		// The old clone has to be gone, not just joined by a new one.
		Assert.Single (Engine.Objects (), g => g.name == "Level_1(Clone)");
		Assert.Equal ("59", Get<tk2dTextMesh> ("score_text").text);
		Run ("wait 1", "click Button_BackToMenu");
		Assert.Null (Find ("Character"));
		Assert.Null (Find ("Level_Back"));
		Assert.NotNull (Find ("Level_Chose"));
		Assert.Equal ("play StartMusic", Lines ().Last ());
	}

	[Fact]
	public void BackToMenuIsIgnoredForTwoSecondsAfterARestart ()
	{
		Play (1);
		// 1.5 s after a restart the menu button still does nothing; at 2 s it works.
		Run ("click Button_restart", "wait 1.5", "click Button_BackToMenu");
		Assert.NotNull (Find ("Level_Back"));
		Assert.NotNull (Find ("Character"));
		Run ("wait 0.5", "click Button_BackToMenu");
		Assert.Null (Find ("Level_Back"));
	}

	[Fact]
	public void OnlyTheMouseCutsTheRope ()
	{
		Play (1);
		Run ("hit Rope Candy");
		Assert.Equal (float.PositiveInfinity, Get<FixedJoint> ("Candy").breakForce);
		Run ("hit Rope Mouse_Concrol");
		// Only the mouse hit lowers the joint's break force, and the rope outlives that command;
		// it is gone after 0.05 s, which is 4 frames.
		Assert.Equal (0.00000001f, Get<FixedJoint> ("Candy").breakForce);
		Assert.Equal ("play Cut_rope", Lines ().Last ());
		Assert.NotNull (Find ("Rope"));
		Run ("wait 0.05");
		Assert.Null (Find ("Rope"));
	}

	[Fact]
	public void PaddlesSwingOutAndBackLaunchingBodiesOnTheWayOut ()
	{
		Play (1);
		Get<Rigidbody> ("Candy").velocity = new Vector3 (5, 0, 0);
		Run ("hit Paddle Mouse_Concrol", "hit Paddle1 Mouse_Concrol", "hit Paddle Candy", "wait 0.17");
		Assert.Equal ("(6, 10, 0)", Get<Rigidbody> ("Candy").velocity.ToString ());
		// The two paddles swing opposite ways, about 45 degrees in 0.17 s, and are back at 0 half
		// a second later.
		Assert.InRange (Find ("Paddle").transform.eulerAngles.z, 40, 45);
		Assert.InRange (Find ("Paddle1").transform.eulerAngles.z, -45, -40);
		Run ("wait 0.5");
		Assert.Equal (0, Find ("Paddle").transform.eulerAngles.z);
		Assert.Equal (0, Find ("Paddle1").transform.eulerAngles.z);
	}

	[Fact]
	public void PaddleIgnoresTriggersForHalfASecondAndDoesNotLaunchOnTheWayBack ()
	{
		Play (1);
		// The candy hits 0.3 s into the swing, inside the half second the paddle ignores triggers,
		// so it gains no speed; a later mouse hit starts a new swing.
		Run ("hit Paddle Mouse_Concrol", "wait 0.3", "hit Paddle Candy", "wait 0.3");
		Assert.Equal (0, Find ("Paddle").transform.eulerAngles.z);
		Assert.Equal ("(0, 0, 0)", Get<Rigidbody> ("Candy").velocity.ToString ());
		Run ("hit Paddle Mouse_Concrol", "wait 0.1");
		Assert.True (Find ("Paddle").transform.eulerAngles.z > 0);
	}

	[Fact]
	public void CandyReachingTheCharacterWinsAndUnlocksTheNextLevel ()
	{
		PlayerPrefs.SetInt ("LevelPassed", 2);
		Play (2);
		Run ("wait 4", "hit Character Candy");
		// The wait 1 inside Play plus wait 4 gives 54 as level 2's best score, and LevelPassed
		// rises from 2 to 3.
		Assert.Equal (54, PlayerPrefs.GetInt ("score2"));
		Assert.Equal (3, PlayerPrefs.GetInt ("LevelPassed"));
		Assert.Null (Find ("Level_Back"));
		Assert.Null (Find ("Level_2(Clone)"));
		Assert.Null (Find ("Mouse_Concrol"));
		Run ("wait 4");
		Assert.Equal (new [] { 0.66f, 0.8f, 0.66f }, new [] { 1, 2, 3 }.Select (i => Find ("star_Show_" + i).transform.localScale.x));
		Assert.Equal ("54", Get<tk2dTextMesh> ("score").text);
		Assert.Equal ("54", Get<tk2dTextMesh> ("totalScore").text);
		// Skip(3) passes over the menu music and the two clicks that Play(2) caused.
		Assert.Equal (new [] { "play QZCJ", "play Star", "play Star", "play Star", "play Money", "play Money" }, Lines ().Skip (3));
		Assert.Equal (0, ClipX (2));
		// Rebuilding keeps PlayerPrefs, as a new session would, so level 3 is open on the new
		// level select.
		Engine.Clear ();
		Example.Build (640, 960);
		Run ("click StartButton");
		Assert.False (LevelChose.ButtonList [2].IsLocked);
	}

	[Fact]
	public void GameOverButtonsReplayGoOnShareAndReturnKeepingTheBestScore ()
	{
		Play (1);
		Run ("hit Character Candy", "click Replay");
		Assert.Null (Find ("_GameOver"));
		Assert.NotNull (Find ("Level_1(Clone)"));
		Run ("wait 10", "hit Character Candy", "wait 4");
		Assert.Equal ("58", Get<tk2dTextMesh> ("totalScore").text);
		Run ("click NextLevel");
		Assert.NotNull (Find ("Level_2(Clone)"));
		Assert.Equal ("2", Get<tk2dTextMesh> ("level_text").text);
		Run ("hit Character Candy", "click Cup");
		Assert.StartsWith ("share: 阿福爱糖果 | ", Lines ().Last ());
		Run ("click ReturnToMenu");
		Assert.Null (Find ("_GameOver"));
		Assert.NotNull (Find ("Level_Chose"));
		// Returning to the menu stops the win music before the menu music starts again.
		Assert.Equal (new [] { "stop QZCJ", "play StartMusic" }, Lines ().Skip (Lines ().Length - 2));
	}

	[Fact]
	public void NextAfterTheLastLevelSharesAndShowsTheTitle ()
	{
		PlayerPrefs.SetInt ("LevelPassed", 24);
		Play (24);
		Run ("click IntrodunctionButton", "hit Character Candy", "click NextLevel");
		Assert.Equal (24, PlayerPrefs.GetInt ("LevelPassed"));
		// More lines follow the share, so the share line is searched for rather than taken last.
		Assert.StartsWith ("share: 阿福爱糖果 | ", Lines ().Last (l => l.StartsWith ("share")));
		Assert.NotNull (Find ("StartLevel"));
		Assert.Null (Find ("_GameOver"));
		Assert.Null (Find ("Level_Back"));
	}

	[Fact]
	public void LevelPassedIsRaisedOnlyWhenHigher ()
	{
		PlayerPrefs.SetInt ("LevelPassed", 5);
		Play (1);
		Run ("hit Character Candy");
		// Winning level 1 must not lower a higher LevelPassed.
		Assert.Equal (5, PlayerPrefs.GetInt ("LevelPassed"));
	}

	[Fact]
	public void LevelSelectShareButtonSharesTheGame ()
	{
		Run ("click StartButton", "click Share_Btn");
		// The share stub joins title, text and url with " | ", so this is the whole request from
		// Share_Btn.
		Assert.Equal ("share: 阿福爱糖果 | 喔～萌化了，快来和我一起帮阿福得到糖果吧 ,http://app.example/app/C00000000 | http://download.example/apk/aitangguo.apk", Lines ().Last ());
	}

	[Fact]
	public void CameraChangeFadesThenClears ()
	{
		Run ("call Camera MyCameraChange", "wait 1");
		// call reaches MyCameraChange by name on the Camera object; the fade is expected about two
		// thirds dark after 1 s and cleared by 1.5 s.
		Assert.InRange (Get<CameraFade> ("CameraFade").amount, 0.6f, 0.7f);
		Run ("wait 0.5");
		Assert.Equal (0, Get<CameraFade> ("CameraFade").amount);
	}
}
