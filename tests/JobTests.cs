/*
 * Runs the scene end to end through its commands and frames. Xunit makes a new instance for each
 * test, so the field initializer gives each test a freshly loaded scene. The tests then check
 * positions, air, slot sprites, Animator values, the last sound played and the loaded scene. Place
 * runs the first frame, in which every Start is called, before moving the sub, so the new position
 * is set after Start has run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so the tests stay in this one class, which xunit runs one test at a time.
public class JobTests
{
    /// <summary>
    /// Load calls Engine.Reset, so nothing from an earlier test's frames remains.
    /// </summary>
    GameScene scene = GameScene.Load();

    // The first frame runs every Start; then the sub can be placed.
    void Place(float x, float y)
    {
        scene.Run(GameScene.FrameSeconds);
        scene.sub.transform.position = new Vector3(x, y, 0f);
    }

    object SubAnimation(string name) => scene.sub.GetComponent<Animator>().values[name];

    Image Slot(int index) => scene.slots[index].GetComponent<Image>();

    [Fact]
    public void SteeringPushesTheSubTurnsItAndTrailsBubbles()
    {
        // 0.5 s is 25 frames with the left axis held.
        scene.Command("left 0.5");
        Assert.True(scene.sub.transform.position.x < -0.1f);
        Assert.Equal(-1f, scene.sub.transform.localScale.x);
        Assert.True(scene.sub.bubbles.isPlaying);
        scene.Command("up 0.1");
        Assert.Equal(1f, SubAnimation("spinSpeed"));
        // One frame with no axis held turns the bubbles and the spin off again.
        scene.Command("wait 0.02");
        Assert.False(scene.sub.bubbles.isPlaying);
        Assert.Equal(0f, SubAnimation("spinSpeed"));
    }

    [Fact]
    public void WhenTheAirRunsOutTheSubSinksAndGameSceneLoadsAgain()
    {
        // 60.2 s is 3010 frames, just past the 60 s tank set in Build; the fade shows, but the
        // reload has not happened yet.
        scene.Command("wait 60.2");
        Submarine sunk = scene.sub;
        Assert.False(sunk.GetComponent<CircleCollider2D>().enabled);
        Assert.True(GameObject.Find("Fade").activeSelf);
        // Steering right while sinking leaves x at 0, and the sub drops below y = -1.
        scene.Command("right 1");
        Assert.Equal(0f, sunk.transform.position.x);
        Assert.True(sunk.transform.position.y < -1f);
        scene.Command("wait 1");
        // The reload has rebuilt the scene through sceneLoaded, so scene.sub is a new Submarine
        // with a full tank.
        Assert.NotSame(sunk, scene.sub);
        Assert.InRange(scene.sub.AirSupply, 0.99f, 1f);
    }

    [Fact]
    public void TheAirGaugeShowsTheAirLeft()
    {
        // 30 s out of the 60 s tank leaves half, within a 0.01 margin.
        scene.Command("wait 30");
        Assert.InRange(scene.airFill.fillAmount, 0.49f, 0.51f);
    }

    [Fact]
    public void AnAirBubbleAddsAirNeverPastAFullTankAndIsUsedUp()
    {
        Place(0f, 0f);
        scene.sub.AirSupply = 0.5f;
        // Starting at 0.5, the sub reaches the bubble at x = 2 and gains 0.25; the air drained
        // over 1.2 s brings the result into 0.72–0.75.
        scene.Command("right 1.2");
        Assert.InRange(scene.sub.AirSupply, 0.72f, 0.75f);
        Assert.Equal("BubblePickup", scene.sub.GetComponent<AudioSource>().lastPlayed.name);
        Assert.Null(GameObject.Find("Air Bubble"));
        scene = GameScene.Load();
        // In a fresh scene the tank is already full, so the bubble cannot raise the air past 1.
        scene.Command("right 1.2");
        Assert.InRange(scene.sub.AirSupply, 0.98f, 1f);
    }

    [Fact]
    public void AKeyFillsTheSlotOfItsStoneAndIsGone()
    {
        scene.Command("wait 0.2");
        // After 0.2 s the key has moved off y = 0, so it is animated.
        Assert.NotEqual(0f, GameObject.Find("Gold Key").transform.position.y);
        scene.Command("right 1.6");
        // Slot 2 is the Gold slot; a filled slot grows from 20 to 28.
        Assert.Equal("Gold", Slot(2).sprite.name);
        Assert.Equal(28f, Slot(2).rectTransform.sizeDelta.x);
        Assert.True(scene.sub.keys[2]);
        Assert.Equal("KeyPickup", scene.sub.GetComponent<AudioSource>().lastPlayed.name);
        Assert.Null(GameObject.Find("Gold Key"));
    }

    [Fact]
    public void AKeyWhoseSlotIsFullStaysWhereItIs()
    {
        Place(0f, 0f);
        // With the Gold slot already marked as full, the key is neither taken nor moved from x =
        // 4.
        scene.sub.keys[2] = true;
        scene.Command("right 1.6");
        Assert.Equal("Empty", Slot(2).sprite.name);
        Assert.Equal(4f, GameObject.Find("Gold Key").transform.position.x);
    }

    [Fact]
    public void TheKeyOfItsStoneOpensTheGateAfterTheStoneFades()
    {
        // Over 3.5 s the sub passes both keys and reaches the gate trigger, which uses up the Ruby
        // key: slot 3 returns to Empty at size 20.
        scene.Command("right 3.5");
        Assert.Equal("GateOpen", GameObject.Find("Gate Trigger").GetComponent<AudioSource>().lastPlayed.name);
        Assert.Equal("Empty", Slot(3).sprite.name);
        Assert.Equal(20f, Slot(3).rectTransform.sizeDelta.x);
        Assert.False(scene.sub.keys[3]);
        float alpha = 1f;
        // At most 300 frames (6 s) are run while the gate stands, and each frame checks that the
        // copied stone's alpha never rises.
        for (int frame = 0; frame < 300 && GameObject.Find("Ruby Gate") != null; frame++)
        {
            float now = GameObject.Find("Ruby Stone").GetComponent<SpriteRenderer>().color.a;
            Assert.True(now <= alpha, "the stone's alpha only falls");
            alpha = now;
            scene.Run(GameScene.FrameSeconds);
        }
        Assert.True(alpha < 0.1f);
        Assert.Null(GameObject.Find("Gate Trigger"));
        scene.Command("right 1");
        // Past x = 13 is beyond the 12.5 where the shut gate stops the sub.
        Assert.True(scene.sub.transform.position.x > 13f);
    }

    [Fact]
    public void WithoutItsKeyTheGateStaysShut()
    {
        Place(11f, 0f);
        // Without the Ruby key the sub stops where the two colliders meet: 14 minus 1 minus 0.5
        // gives 12.5, checked to one decimal.
        scene.Command("right 4");
        Assert.NotNull(GameObject.Find("Ruby Gate"));
        Assert.NotNull(GameObject.Find("Gate Trigger"));
        Assert.Equal(12.5f, scene.sub.transform.position.x, 1);
    }

    [Fact]
    public void AJellyfishChasesTheSubInRangeHitsItAndStopsWhenItLeaves()
    {
        scene.Command("wait 0.2");
        Assert.Equal(1f, scene.jellyfish.transform.localScale.x);
        // Placed at (10, -0.5), the sub is about 2.7 units from the jellyfish's starting point,
        // inside the sum of the range radius 3 and the sub's radius 0.5.
        Place(10f, -0.5f);
        scene.Run(0.1f);
        Assert.Equal(-1f, scene.jellyfish.transform.localScale.x);
        Assert.True(scene.jellyfish.playerInRange);
        Assert.False(scene.jellyfish.ripples.isPlaying);
        // Frames run until one hit lands; a jellyDamage of 0.2 plus a little drain leaves between
        // 0.75 and 0.8.
        for (int frame = 0; frame < 200 && scene.sub.AirSupply > 0.9f; frame++)
        {
            scene.Run(GameScene.FrameSeconds);
        }
        Assert.InRange(scene.sub.AirSupply, 0.75f, 0.8f);
        Assert.Equal(true, SubAnimation("SubHit"));
        // Sending the sub far away produces OnTriggerExit2D within a few frames; after 1.5 s the
        // jellyfish is back at x = 9, checked to three decimals.
        scene.sub.transform.position = new Vector3(0f, -10f, 0f);
        scene.Run(0.06f);
        Assert.False(scene.jellyfish.playerInRange);
        Assert.True(scene.jellyfish.ripples.isPlaying);
        scene.Run(1.5f);
        Assert.Equal(9f, scene.jellyfish.transform.position.x, 3);
    }

    [Fact]
    public void TheCameraFollowsTheSubSmoothlyAndKeepsItsZ()
    {
        scene.Command("right 1");
        // After one second the camera lags: it is past 0.5 but still at least half a unit behind
        // the sub.
        Assert.InRange(scene.cameraFollow.transform.position.x, 0.5f, scene.sub.transform.position.x - 0.5f);
        scene.Command("wait 3");
        // Three seconds later the camera has caught up to within one decimal of the sub's x.
        Assert.Equal(scene.sub.transform.position.x, scene.cameraFollow.transform.position.x, 1);
        Assert.InRange(scene.cameraFollow.transform.position.z, -10.1f, -9.9f);
    }

    [Fact]
    public void ThePauseMenuStopsTimeAndLeadsToTheMainMenu()
    {
        // With timeScale at 0, deltaTime is 0, but Update still reads the Pause button.
        scene.Command("pause");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("Resume", scene.eventSystem.currentSelectedGameObject.name);
        scene.Command("resume");
        Assert.False(scene.ui.pauseMenu.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        scene.Command("pause");
        // Asking for the main menu disables the Main Menu button, moves it to the Resume position
        // and selects Yes.
        scene.Command("menu");
        Assert.False(scene.ui.mainMenu.interactable);
        Assert.Equal(scene.ui.resume.transform.position, scene.ui.mainMenu.transform.position);
        Assert.Equal("Yes", scene.eventSystem.currentSelectedGameObject.name);
        scene.Command("no");
        // Answering No puts the button back at its offset of -20 below the menu.
        Assert.Equal(-20f, scene.ui.mainMenu.transform.position.y);
        Assert.False(scene.ui.yes.gameObject.activeSelf);
        scene.Command("menu");
        scene.Command("yes");
        // Leaving through Yes restores timeScale to 1 before MainMenu loads.
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("MainMenu", SceneManager.loadedScene);
    }

    [Fact]
    public void WhilePausedNothingMovesAndNoAirDrains()
    {
        scene.Command("pause");
        Vector3 at = scene.sub.transform.position;
        float air = scene.sub.AirSupply;
        // While paused, deltaTime is 0, so Engine.Frame runs no FixedUpdate and no physics step.
        scene.Command("right 1");
        Assert.Equal(at, scene.sub.transform.position);
        Assert.Equal(air, scene.sub.AirSupply);
    }

    [Fact]
    public void TouchingTheGoalLoadsTheMainMenuAfterTheFade()
    {
        // At x = 16 the sub overlaps the goal at 17, since the distance of 1 is less than the
        // combined radii of 1.5.
        Place(16f, 0f);
        scene.Run(1.3f);
        Assert.True(GameObject.Find("Fade").activeSelf);
        Assert.Equal("GameScene", SceneManager.loadedScene);
        // The load comes between 1.3 s and 1.5 s after touching the goal, once the fade is done.
        scene.Run(0.2f);
        Assert.Equal("MainMenu", SceneManager.loadedScene);
    }

    [Fact]
    public void QuitQuitsTheApplication()
    {
        // Quit has no button and only sets Application.isQuitting.
        scene.Command("quit");
        Assert.True(Application.isQuitting);
    }
}
